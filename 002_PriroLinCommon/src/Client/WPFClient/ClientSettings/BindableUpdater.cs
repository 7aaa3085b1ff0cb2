using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PriroLin.Common.Client.WPFClient.ClientSettings
{
    /// <summary>
    /// This class is a simple wrapper for all the client preferences that simply provides the bindable capabilities.
    /// </summary>
    public abstract class BindableUpdater<T> : INotifyPropertyChanged
    {
        /// <summary>A handler for whenever a property changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Update method that transfers all values from the passed in newValues to this instance.
        /// </summary>
        /// <param name="newValues">An instance with the values to apply.</param>
        public void Update(T newValues)
        {
            // Uses the runtime type, so the properties of the derived settings class are
            // enumerated, including Id.
            foreach (var prop in GetType().GetProperties())
            {
                // Matches properties by name on the source. A property the source lacks, or whose
                // value is null, is left unchanged.
                var newValue = newValues?.GetType()?.GetProperty(prop.Name)?.GetValue(newValues);
                // Value types always come through boxed and non-null, so only reference-typed
                // properties can be skipped here.
                if (newValue != null)
                    prop.SetValue(this, newValue);
            }
        }

        /// <summary>
        /// A method that, when called, will return a shallow clone of the instance to serve as a backup/rollback.
        /// </summary>
        public T RollbackClone()
        {
            // MemberwiseClone also copies the PropertyChanged delegate, so the clone raises events
            // to the same subscribers.
            return (T)MemberwiseClone();
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name when a setter calls this with no
        /// argument.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // No-op when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
