using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using PriroLin.Common.GalaxyData;

namespace PriroLin.Common.GalaxyData
{
    [Serializable]
    public sealed class ColorsList
    {
        [XmlArray]
        public List<ColorItem> ColorItems { get; set; }

        public ColorsList()
        {
            ColorItems = new List<ColorItem>();
        }

        /// <summary>
        /// Removes entries with the same object ids and Type from ColorItems itself, then writes the XML. Because
        /// of this, calling it changes the in-memory list as well as the file.
        /// </summary>
        public void Serialize(string filename)
        {
            // Remove duplicates prior to serializing
            List<int[]> seenKeys = new List<int[]>();

            // Walking backwards keeps RemoveAt from shifting entries not yet visited. When
            // duplicates occur, the later one in the list is kept.
            for (int i = ColorItems.Count - 1; i >= 0; i--)
            {
                int[] key = new int[3];
                key[0] = ColorItems[i].ColorItemObjectId;
                key[1] = (byte)ColorItems[i].Type;
                key[2] = ColorItems[i].ColorItemObjectId2;

                if (seenKeys.Exists(seenKey => { return ((seenKey[0] == key[0]) && (seenKey[1] == key[1]) && (seenKey[2] == key[2])); }))
                {
                    // Duplicate
                    ColorItems.RemoveAt(i);
                }
                else
                {
                    // New
                    seenKeys.Add(key);
                }
            }

            // Serialize
            XmlSerializer serializer = new XmlSerializer(GetType());

            // Passing false overwrites any existing file instead of appending to it.
            using (TextWriter tw = new StreamWriter(filename, false))
            {
                serializer.Serialize(tw, this);
            }
        }

        public void LoadFromFile(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(GetType());

            using (TextReader tr = new StreamReader(filename))
            {
                // Replaces the whole list with the file's contents rather than merging them.
                ColorItems = ((ColorsList)serializer.Deserialize(tr)).ColorItems;
            }
        }
    }
}
