/*
 * Converts Baseline objects to and from XML with XmlSerializer. It also exports the application's
 * current baseline to a named file under a fresh identity.
 */
using System.IO;
using Jalrerel.PluginSDK;
using Jalrerel.PluginSDK.DataModel;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Xsl;

namespace Jalrerel.ReportDomain
{
    public class BaselineLoader
    {
        public BaselineLoader()
        {
        }

        /// <summary>
        /// Reading rejects any DTD and resolves no external resources. The reader is disposed once
        /// deserialization returns.
        /// </summary>
        public static Baseline LoadBaseline(Stream input)
        {
			XmlSerializer ser = new XmlSerializer(typeof(Baseline));
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(input, settings))
                return (Baseline) ser.Deserialize(reader);
        }

        public static void SaveBaseline(Stream output, Baseline baseline)
        {
            XmlSerializer ser = new XmlSerializer(typeof(Baseline));
            // Serialization holds the baseline's monitor, so code that locks the same object
            // cannot change it while it is being written.
            lock (baseline)
                ser.Serialize(output, baseline);
        }

		public static void SaveCurrentBaseline(IJalrerelApplication app, string fileName)
		{
			app.Data.RequestExtendedSysInfo();
			FileStream outStream = File.Create(fileName);
            string oldName = app.Data.CurrentBaseline.Name;
            string oldDesc = app.Data.CurrentBaseline.Description;
            string oldGUID = app.Data.CurrentBaseline.GUID;
            // The exported copy gets a new GUID and takes its name and description from the file
            // name; for example, "runs/Fast.xml" gives "Fast". The old values are put back after
            // writing, so the current baseline keeps its identity.
            app.Data.CurrentBaseline.NewGuid();
            app.Data.CurrentBaseline.Name = Path.GetFileNameWithoutExtension(fileName);
            app.Data.CurrentBaseline.Description = Path.GetFileNameWithoutExtension(fileName);
            SaveBaseline(outStream, app.Data.CurrentBaseline);
            app.Data.CurrentBaseline.Name = oldName;
            app.Data.CurrentBaseline.Description = oldDesc;
            app.Data.CurrentBaseline.GUID = oldGUID;
            app.Data.SaveCurrentBaseline();
			outStream.Close();
		}
    }
}
