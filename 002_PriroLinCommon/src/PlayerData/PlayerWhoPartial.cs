using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData
{
	/// <summary>
	/// Represents a shorthand player - used for distress channels and such.
	/// </summary>
	[DataContract]
	public class PlayerWhoPartial : IPlayerWhoPartial
	{
		#region Properties

		/// <summary>
		/// Gets or sets the ship number identifier.
		/// </summary>
		[DataMember(Order = 0)]
		public int Id { get; set; }

		/// <summary>
		/// Gets or sets the handle identifier.
		/// </summary>
		[DataMember(Order = 1)]
		public string Handle { get; set; }

		/// <summary>
		/// Gets or sets the player title identifier.
		/// </summary>
		[DataMember(Order = 2)]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the player is online.
		/// </summary>
		[DataMember(Order = 3)]
		public bool IsOnline { get; set; }

		#endregion
	}
}
