using System;
using System.Xml.Serialization;
using PriroLin.Common.PlayerData.Interfaces;

namespace PriroLin.Common.PlayerData
{
	/// <summary>
	/// Short snapshot of the player's own ship, made by copying each field from another status.
	/// </summary>
	[Serializable]
	public sealed class PlayerStatusSelfShort : IPlayerStatusSelfShort, IPlayerStatusLocation
	{
		/// <summary>
		/// Private, so code outside only builds one by copying; the XML serializer still reaches
		/// it.
		/// </summary>
		private PlayerStatusSelfShort() //for XML serializer
		{ }

		/// <summary>
		/// Copies every member of the interface, so a new member must be added here too or it stays
		/// at its default.
		/// </summary>
		public PlayerStatusSelfShort(IPlayerStatusSelfShort pss)
		{
			ShipNumber = pss.ShipNumber;
			ShipType = pss.ShipType;
			X = pss.X;
			Y = pss.Y;
			Direction = pss.Direction;
			Velocity = pss.Velocity;
			InStar = pss.InStar;
			OnPlanet = pss.OnPlanet;
			FuelLevel = pss.FuelLevel;
			Temperature = pss.Temperature;
		}

		#region Properties
		[XmlAttribute]
		public int ShipNumber { get; set; }

		[XmlAttribute]
		public int ShipType { get; set; }

		[XmlAttribute]
		public float X { get; set; }

		[XmlAttribute]
		public float Y { get; set; }

		[XmlAttribute]
		public float Direction { get; set; }

		[XmlAttribute]
		public float Velocity { get; set; }

		[XmlAttribute]
		public int InStar { get; set; }

		[XmlAttribute]
		public int OnPlanet { get; set; }

		[XmlAttribute]
		public float FuelLevel { get; set; }

		[XmlAttribute]
		public float Temperature { get; set; }
		#endregion
	}
}
