using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PriroLin.Client.Classes;

/// <summary>
/// An entry of a combo box whose items show Text and bind their IsEnabled to the entry's.
/// </summary>
public interface IComboBoxBinder
{
    string Text { get; }
    bool IsEnabled { get; set; }
}

/// <summary>
/// A comparison offered by the planet library filters. IsEnabled raises PropertyChanged, so a
/// comparison switched off for the chosen attribute greys out in the open list.
/// </summary>
public class PlanetFilterActionBinder(string text, bool isEnabled) : IComboBoxBinder, INotifyPropertyChanged
{
    private bool _isEnabled = isEnabled;

    public event PropertyChangedEventHandler PropertyChanged;

    public string Text { get; } = text;

    public bool IsEnabled
    {
        get => _isEnabled;
        set
        {
            _isEnabled = value;
            OnPropertyChanged();
        }
    }

    private void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

/// <summary>
/// A planet attribute offered by the planet library filters: the PlanetLibraryData property it
/// reads and that property's type, which decides how the typed value is parsed and compared.
/// </summary>
public sealed class PlanetFilterBinder(string text, bool isEnabled, Type type, string propertyName) : PlanetFilterActionBinder(text, isEnabled)
{
    public Type Type { get; } = type;

    public string PropertyName { get; } = propertyName;
}
