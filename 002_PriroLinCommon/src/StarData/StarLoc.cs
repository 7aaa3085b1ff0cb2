using System;
using System.Data;
using System.Xml.Serialization;
using PriroLin.Common.StarData.Interfaces;

namespace PriroLin.Common.StarData
{
	/// <summary>
	/// A class representing a star location object on the galaxy map.
	/// </summary>
	[Serializable]
	public sealed class StarLoc : IStarLoc
	{
		// Private default constructor to enforce XMLSerialization constructor use.
		// ReSharper disable UnusedMember.Local
		// ReSharper disable UnusedPrivateMember
		private StarLoc() { }
		// ReSharper restore UnusedPrivateMember
		// ReSharper restore UnusedMember.Local

		/// <summary>
		/// Instantiates a new StarLoc object.
		/// </summary>
		/// <param name="star">Star</param>
		/// <param name="inX">X Location</param>
		/// <param name="inY">Y Location</param>
		public StarLoc( Int32 star, double inX, double inY )
		{
			Star = star;
			// Coordinates are narrowed to float, which loses precision beyond about seven
			// significant digits.
			X = (float)inX;
			Y = (float)inY;
		}

		/// <summary>
		/// Instantiates a new StarLoc object from a datarow.
		/// </summary>
		/// <param name="dr">A data row.</param>
		public StarLoc( DataRow dr )
		{
			Star = Convert.ToInt32( dr["Star"] );
			// Convert.ToSingle throws on a DBNull column, as do the other conversions here.
			X = Convert.ToSingle( dr["X"] );
			Y = Convert.ToSingle( dr["Y"] );
		}

		#region Properties

		/// <summary>
		/// The star id.
		/// </summary>
		[XmlAttribute]
		public Int32 Star { get; set; }

		/// <summary>
		/// Star Map X Axis Location
		/// </summary>
		[XmlAttribute]
		public float X { get; set; }

		/// <summary>
		/// Star Map Y Axis Location
		/// </summary>
		[XmlAttribute]
		public float Y { get; set; }
		#endregion

		/// <summary>
		/// Displays the ISS star ID in string form.
		/// </summary>
		/// <returns>Star ID</returns>
		public override string ToString()
		{
			// Only the star id is shown; the coordinates are left out of the text.
			return Star.ToString();
		}
	}
}
