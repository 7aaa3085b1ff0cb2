/*
 * Makes a generic Dictionary readable and writable by XmlSerializer. Each entry is written as an
 * Item element holding a Key element and a Value element, each filled by a type-specific
 * XmlSerializer. ReadXml expects exactly that layout inside the wrapper element, which WriteXml
 * leaves for the caller to write.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace PriroLin.Common
{
	[Serializable]
	public class SerializableDictionary<TKey, TVal> : Dictionary<TKey, TVal>, IXmlSerializable
	{
		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(XmlReader reader)
		{
			// An empty wrapper such as <X/> has no items; reading past it adds nothing.
			if (reader.IsEmptyElement)
			{
				reader.Read();
				return;
			}
			if (!reader.Read())
				throw new XmlException("Error in Deserialization of Dictionary");
			// Runs until the wrapper's end tag; any child other than Item/Key/Value in that order
			// makes a ReadStartElement call throw.
			while (reader.NodeType != XmlNodeType.EndElement)
			{
				var keySerializer = new XmlSerializer(typeof(TKey));
				var valSerializer = new XmlSerializer(typeof(TVal));

				reader.ReadStartElement("Item");
				reader.ReadStartElement("Key");
				var k = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadStartElement("Value");
				var v = (TVal)valSerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadEndElement();
				// Existing entries are not cleared, and a duplicate key makes Add throw.
				Add(k, v);
				// Skips whitespace between items, so the loop condition sees the next element or
				// the end tag.
				reader.MoveToContent();
			}
			// Consumes the wrapper's end tag so the outer reader continues after the dictionary.
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			foreach (var key in Keys)
			{
				var keySerializer = new XmlSerializer(typeof(TKey));
				var valSerializer = new XmlSerializer(typeof(TVal));

				writer.WriteStartElement("Item");
				writer.WriteStartElement("Key");
				keySerializer.Serialize(writer, key);
				writer.WriteEndElement();
				writer.WriteStartElement("Value");
				valSerializer.Serialize(writer, this[key]);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
	}
}
