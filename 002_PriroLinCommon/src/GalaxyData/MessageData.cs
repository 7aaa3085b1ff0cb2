/*
 * Carries one message together with its header fields. It is built either by the XML serializer,
 * through the empty constructor and the property setters, or from a database row through the
 * DataRow constructor. Most scalar values become XML attributes, while Subject and Message become
 * elements. The time stamp is stored as given and converted to local time only when it is read.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using PriroLin.Common.GalaxyData.Interfaces;

namespace PriroLin.Common.GalaxyData
{
	[Serializable]
	public sealed class MessageData : IMessageHeader
	{
		/// <summary>
		/// Holds the time stamp exactly as it was set; only the getter converts it.
		/// </summary>
		private DateTime _timeStamp;

		public MessageData() //for XML serializer
		{ }

		/// <summary>
		/// Column names differ from some property names: FromString feeds From and FromInt feeds
		/// FromId. ToShipNumber is not read from the row, so it stays 0.
		/// </summary>
		public MessageData(DataRow dr)
		{
			MessageId = Convert.ToInt32(dr["MessageId"]);
			MarkedAsRead = Convert.ToBoolean(dr["MarkedAsRead"]);
			TimeStamp = Convert.ToDateTime(dr["TimeStamp"]);
			From = Convert.ToString(dr["FromString"]);
			FromId = Convert.ToInt32(dr["FromInt"]);
			Subject = Convert.ToString(dr["Subject"]);
			MessageType = Convert.ToByte(dr["MessageType"]);
			Message = Convert.ToString(dr["Message"]);
			SelectedResult = Convert.ToInt32(dr["SelectedResult"]);
			SelectedResultNote = Convert.ToString(dr["SelectedResultNote"]);
            TeamId = Convert.ToInt32(dr["TeamId"]);
		}

		#region Properties
		[XmlAttribute]
		public int MessageId { get; set; }

		[XmlAttribute]
		public int ToShipNumber { get; set; }

		[XmlAttribute]
		public byte MessageType { get; set; }

		[XmlElement]
		public string Message { get; set; }

		[XmlAttribute]
		public int SelectedResult { get; set; }

		[XmlAttribute]
		public string SelectedResultNote { get; set; }

        [XmlAttribute]
        public int TeamId { get; set; }
		#endregion

        #region Interface implementation
		[XmlAttribute]
		public bool MarkedAsRead { get; set; }

		[XmlAttribute]
		public string From { get; set; }

		[XmlAttribute]
		public int FromId { get; set; }

		[XmlElement]
		public string Subject { get; set; }

		[XmlAttribute]
		public DateTime TimeStamp
		{
			// A Local value comes back unchanged, while an Unspecified one is treated as UTC and
			// shifted; converting on every read keeps the stored value intact.
			get { return _timeStamp.ToLocalTime(); }
			set { _timeStamp = value; }
		}
        #endregion
	}
}
