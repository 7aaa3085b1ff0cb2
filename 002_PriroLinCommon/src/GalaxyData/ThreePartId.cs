/*
 * ThreePartId is a serializable number, handle and name triple with a readable text form.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.GalaxyData
{
    [DataContract()]
    public sealed class ThreePartId
    {

        public ThreePartId()
        {
        }

        /// <summary>
        /// Null handle or name arguments are stored as given; only the default constructor
        /// guarantees empty strings.
        /// </summary>
        public ThreePartId(int number, string handle, string name)
        {
            Number = number;
            Handle = handle;
            Name = name;
        }

        [DataMember(Order = 0)]
        public int Number { get; set; }

        [DataMember(Order = 1)]
        public string Handle { get; set; } = string.Empty;

        [DataMember(Order = 2)]
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// For example, (7, "AB", "Name") formats as "7 - AB - Name".
        /// </summary>
        public override string ToString()
        {
            return $"{Number} - {Handle} - {Name}";
        }
    }
}
