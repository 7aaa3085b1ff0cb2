/*
 * Holds the header of one message for XML transfer. It also derives a display weight from its read
 * flag and, like the full message type, returns its time stamp in local time.
 */
using System;
using System.Xml.Serialization;
using PriroLin.Common.GalaxyData.Interfaces;

namespace PriroLin.Common.GalaxyData
{
	[Serializable]
	public sealed class MessageHeader : IMessageHeader
	{
		private DateTime _timeStamp;

		/// <summary>
		/// Private, so code outside the class must use the full constructor, while XmlSerializer
		/// can still create instances.
		/// </summary>
		private MessageHeader() //for XML serializer
		{ }


		public MessageHeader(int messageId, string subject, string from, MessageType type, bool markedAsRead, DateTime timeStamp)
		{
			MessageId = messageId;
			Subject = subject;
			From = from;
			Type = type;
			MarkedAsRead = markedAsRead;
			TimeStamp = timeStamp;
		}

		#region Properties
		[XmlAttribute]
		public int MessageId { get; set; }

		[XmlAttribute]
		public string Subject { get; set; }

		[XmlAttribute]
		public string From { get; set; }

		[XmlAttribute]
		public MessageType Type { get; set; }

		[XmlAttribute]
		public bool MarkedAsRead { get; set; }

		[XmlAttribute]
		public DateTime TimeStamp
		{
			get { return _timeStamp.ToLocalTime(); }
			set { _timeStamp = value; }
		}

		[XmlIgnore]
		public string ReadWeight
		{
			// Unread messages give "Bold" and read ones give "Normal". XmlIgnore keeps this
			// derived, setter-less value out of the XML.
			get { return (MarkedAsRead) ? "Normal" : "Bold"; }
		}
		#endregion
	}
}
