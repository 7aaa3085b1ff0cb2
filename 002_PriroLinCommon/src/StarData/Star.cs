using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace PriroLin.Common.StarData
{
    /// <summary>
    /// A star's number, position and intensity. Stored locally (table Star) and sent by the
    /// server.
    /// </summary>
    [DataContract]
    public sealed class Star : IStar
    {
        /// <summary>
        /// The star number given by the server, so the database does not generate it.
        /// </summary>
        [DataMember(Order = 0)]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        [DataMember(Order = 1)]
        public float X { get; set; }

        [DataMember(Order = 2)]
        public float Y { get; set; }

        [DataMember(Order = 3)]
        public float Intensity { get; set; }
    }
}
