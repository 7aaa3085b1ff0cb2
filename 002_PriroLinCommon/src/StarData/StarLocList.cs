/*
 * Holds a galaxy id, its soft-start time and the list of star locations, and saves or loads all
 * three as one XML file through XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace PriroLin.Common.StarData
{
    [Serializable]
    public sealed class StarLocList
    {
        [XmlAttribute]
        public int GalaxyId { get; set; }

        [XmlAttribute]
        public DateTime GalaxySoftStart { get; set; }

        [XmlArray]
        public List<StarLoc> StarLocs { get; set; }

        /// <summary>
        /// StarLocs stays null here until it is set or loaded from a file.
        /// </summary>
        public StarLocList()
        {
        }

        public StarLocList(int galaxyId, DateTime galaxySoftStart, List<StarLoc> starLocs)
        {
            GalaxyId = galaxyId;
            GalaxySoftStart = galaxySoftStart;
            StarLocs = starLocs;
        }

        public void Serialize(string filename)
        {
            // The false argument on the writer below overwrites any existing file instead of
            // appending to it.
            XmlSerializer serializer = new XmlSerializer(GetType());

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
                // The values are read into a separate instance and then copied onto this one, so
                // the list reference is replaced, not merged.
                StarLocList starLocList = (StarLocList)serializer.Deserialize(tr);
                GalaxyId = starLocList.GalaxyId;
                GalaxySoftStart = starLocList.GalaxySoftStart;
                StarLocs = starLocList.StarLocs;
            }
        }
    }
}
