using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData
{
	/// <summary>
	/// Short status of the player's own ship: the location plus temperature and fuel, sent with
	/// every movement update.
	/// </summary>
	[DataContract]
	public class PlayerStatusSelfPartial : PlayerStatusLocation, IPlayerStatusSelfPartial
	{
		#region Properties
		[DataMember(Order = 9)]
		public float Temperature { get; set; }

		[DataMember(Order = 10)]
		public float FuelLevel { get; set; }
		#endregion
	}
}
