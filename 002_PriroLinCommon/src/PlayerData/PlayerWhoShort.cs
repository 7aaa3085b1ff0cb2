using System;
using System.Xml.Serialization;
using PriroLin.Common.PlayerData.Interfaces;

namespace PriroLin.Common.PlayerData
{
	/// <summary>
	/// Represents a shorthand player - used for distress channels and such.
	/// </summary>
	[Serializable]
	public sealed class PlayerWhoShort : IPlayerWhoShort
	{
		// Private default constructor to enforce XMLSerialization constructor use.
		// ReSharper disable UnusedMember.Local
		// ReSharper disable UnusedPrivateMember
		private PlayerWhoShort()
		{
			// ReSharper restore UnusedPrivateMember
			// ReSharper restore UnusedMember.Local
		}

		/// <summary>
		/// Instantiates a new PlayerWhoShort object.
		/// </summary>
		/// <param name="shipNumber">Ship number of the player.</param>
		/// <param name="handle">Handle of the player.</param>
		/// <param name="title">Title of the player.</param>
		/// <param name="isOnline">Is the player online.</param>
		public PlayerWhoShort( int shipNumber, string handle, string title, bool isOnline )
		{
			// Values are taken as given, with no checks, so a null handle or title is stored as
			// null.
			ShipNumber = shipNumber;
			Handle = handle;
			Title = title;
			IsOnline = isOnline;
		}

		/// <summary>
		/// Instanties a new PlayerWhoShort object.
		/// </summary>
		/// <param name="pw">A player IPlayerWhoShort object.</param>
		/// <param name="isOnline">If the player is online.</param>
		public PlayerWhoShort( IPlayerWhoShort pw, bool isOnline )
		{
			// The handle and title strings are copied from pw by reference, and the online flag
			// comes from the argument rather than from pw. A null pw throws here.
			ShipNumber = pw.ShipNumber;
			Handle = pw.Handle;
			Title = pw.Title;
			IsOnline = isOnline;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the ship number identifier.
		/// </summary>
		[XmlAttribute]
		public int ShipNumber { get; set; }

		/// <summary>
		/// Gets or sets the handle identifier.
		/// </summary>
		[XmlAttribute]
		public string Handle { get; set; }

		/// <summary>
		/// Gets or sets the player title identifier.
		/// </summary>
		[XmlAttribute]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the player is online.
		/// </summary>
		[XmlAttribute]
		public bool IsOnline { get; set; }

		#endregion

	}
}
