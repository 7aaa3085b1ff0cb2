using System;
using System.Runtime.Serialization;

namespace PriroLin.Common.PlayerData
{
	/// <summary>
	/// Where a ship is heading and how fast.
	/// </summary>
	[DataContract]
	public sealed class NavigationTarget
	{
		/// <summary>
		/// Leaves NavType at its default and both numbers at 0 rather than NaN.
		/// </summary>
		public NavigationTarget()
		{ }

		/// <summary>
		/// Passing false leaves NavType at its default and both numbers at 0 rather than NaN.
		/// </summary>
		public NavigationTarget(bool clear)
		{
			if (clear)
				ClearTarget();
		}

		#region Properties

		[DataMember(Order = 0)]
		public NavType NavType { get; set; }

		/// <summary>
		/// A star id, a planet letter's character code, or a heading in gradians, as NavType says.
		/// </summary>
		[DataMember(Order = 1)]
		public float TargetId { get; set; }

		[DataMember(Order = 2)]
		public float Velocity { get; set; }
		#endregion

		#region Methods
		public void ClearTarget()
		{
			NavType = NavType.None;
			// NaN marks no target; compare with float.IsNaN, as NaN never equals itself.
			TargetId = Velocity = Single.NaN;
		}
		#endregion
	}
}
