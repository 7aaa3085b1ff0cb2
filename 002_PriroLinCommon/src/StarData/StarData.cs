using System;
using System.Data;
using System.Xml.Serialization;
using PriroLin.Common.StarData.Interfaces;

namespace PriroLin.Common.StarData
{
    /// <summary>
    /// A star's number, position and intensity, read from a database row.
    /// </summary>
    [Serializable]
    public sealed class StarData : IStarLoc
    {
        [XmlAttribute]
        public int Star { get; set; }

        [XmlAttribute]
        public float X { get; set; }

        [XmlAttribute]
        public float Y { get; set; }

        [XmlAttribute]
        public float Intensity { get; set; }

        private StarData()
        {
        }

        /// <summary>
        /// The row must contain Star, X, Y and Intensity columns. A DBNull value makes the
        /// conversion throw.
        /// </summary>
        public StarData(DataRow dr)
        {
            Star = Convert.ToInt32(dr["Star"]);
            X = Convert.ToSingle(dr["X"]);
            Y = Convert.ToSingle(dr["Y"]);
            Intensity = Convert.ToSingle(dr["Intensity"]);
        }
    }
}
