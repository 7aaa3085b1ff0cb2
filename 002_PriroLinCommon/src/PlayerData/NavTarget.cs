using System;
using System.Xml.Serialization;

namespace PriroLin.Common.PlayerData
{
	/// <summary>
	/// Where a ship is heading and how fast.
	/// </summary>
	[Serializable]
	public sealed class NavTarget
	{
		private NavTarget() //for XML serializer
		{ }

		/// <summary>
		/// Passing false leaves NavType at its default and both numbers at 0 rather than NaN.
		/// </summary>
		public NavTarget(bool clear)
		{
			if (clear)
				ClearTarget();
		}

		#region Properties

		[XmlAttribute]
		public NavType NavType { get; set; }

		[XmlAttribute]
		public float TargetId { get; set; }

		[XmlAttribute]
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
