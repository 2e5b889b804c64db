/*
 * Reads Data\Fans.xml from the current working directory and turns each Fan element under the root
 * into a FAN. Its scalar settings, default outlet velocities, SpMapping rows and Class rows are
 * copied in, then initReader is called and the fan is appended to the returned list. Every call
 * rereads the file and builds new FAN objects. All attributes go through one lookup helper and
 * then int.Parse or double.Parse, so a missing attribute or non-numeric text aborts the whole load
 * with an exception.
 */
using System;
using System.Collections;
using System.Xml;

namespace TestApp
{
    /// <summary>
    /// Creates the FANs listed in Data\Fans.xml, one per Fan element, with their settings and
    /// table rows, and loads each one's data file.
    /// </summary>
    public class FanCatalog
    {
        public static ArrayList Load()
        {
            ArrayList fans = new ArrayList();
            XmlDocument doc = new XmlDocument();
            // The backslash path is relative to the working directory, not to the executable's
            // folder.
            doc.Load(System.IO.Directory.GetCurrentDirectory() + @"\Data\Fans.xml");

            // List order follows document order, and MainForm indexes fans by combo-box position.
            foreach (XmlNode fanNode in doc.DocumentElement.SelectNodes("Fan"))
            {
                FAN fan = new FAN();
                fan.type = Attribute(fanNode, "type");
                fan.dataFileName = Attribute(fanNode, "dataFile");
                fan.RPMStart = int.Parse(Attribute(fanNode, "rpmStart"));
                fan.RPMEnd = int.Parse(Attribute(fanNode, "rpmEnd"));
                fan.CFMPercentagePlus = double.Parse(Attribute(fanNode, "cfmPlus"));
                fan.CFMPercentageMinus = double.Parse(Attribute(fanNode, "cfmMinus"));
                fan.SPPercentagePlus = double.Parse(Attribute(fanNode, "spPlus"));
                fan.SPPercentageMinus = double.Parse(Attribute(fanNode, "spMinus"));
                // The text is split on spaces with empty entries dropped, so "1500  2000" gives
                // two values and an empty attribute gives none.
                foreach (string ov in Attribute(fanNode, "defaultOV").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    fan.defaultOV.Add(int.Parse(ov));
                }

                foreach (XmlNode row in fanNode.SelectNodes("SpMapping"))
                {
                    SpMappingsRowEntry spMappingsRow = new SpMappingsRowEntry();
                    spMappingsRow.MinSP = double.Parse(Attribute(row, "minSP"));
                    spMappingsRow.MaxSP = double.Parse(Attribute(row, "maxSP"));
                    spMappingsRow.Size = int.Parse(Attribute(row, "size"));
                    fan.spMappingsRows.Add(spMappingsRow);
                }

                foreach (XmlNode row in fanNode.SelectNodes("Class"))
                {
                    ClassEntry classEntry = new ClassEntry();
                    classEntry.size = int.Parse(Attribute(row, "size"));
                    classEntry.class1RPMMax = int.Parse(Attribute(row, "class1"));
                    classEntry.class2RPMMax = int.Parse(Attribute(row, "class2"));
                    classEntry.class3RPMMax = int.Parse(Attribute(row, "class3"));
                    classEntry.class4RPMMax = int.Parse(Attribute(row, "class4"));
                    fan.classesRows.Add(classEntry);
                }

                fan.initReader();
                fans.Add(fan);
            }
            return fans;
        }

        private static string Attribute(XmlNode node, string name)
        {
            // A missing attribute makes the indexer return null, so .Value throws.
            return node.Attributes[name].Value;
        }
    }
}
