/*
 * Turns Report objects into files by serializing them to XML and running XSLT stylesheets over the
 * result. BuildReport is the single conversion step. GenerateEntireReport fans it out across
 * threads: one thread builds the combined detail and summary reports, and one thread per baseline
 * writes that baseline's files into freshly emptied folders. Worker threads cannot throw to the
 * caller, so they store a caught exception in a shared field, which the caller rethrows after
 * joining every thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Jalrerel.PluginSDK;
using Jalrerel.PluginSDK.DataModel;
using System.IO.Compression;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

namespace Jalrerel.ReportDomain
{
    public class ReportBuilder
    {
        /// <summary>
        /// Any worker thread that fails writes its exception here. When several fail, whichever
        /// assignment lands last is the one rethrown.
        /// </summary>
        Exception ex;
        IJalrerelApplication app;

        public ReportBuilder()
        {
        }

        public static void BuildReport(IJalrerelApplication app, Report r, string transform, string destination)
        {
            app.WriteLog("BuildReport: " + transform + " " + destination);

            // Writing placeholder text first checks that the destination is writable and marks it
            // as in progress. An IOException is retried after a one-second pause, and the third
            // failure becomes an ApplicationException.
            for (int i = 0; i < 3; ++i)
            {
                try
                {
                    File.WriteAllText(destination, JalreRelSR.DownloadStarted);
                }
                catch (IOException e)
                {
                    app.WriteLog(e.ToString());
                    if (i == 2)
                        throw new System.ApplicationException("Unable to write to: " + destination + ".  Please try again later.");
                    System.Threading.Thread.Sleep(1000);
                    continue;
                }
                break;
            }

            // The intermediate XML goes under LocalPath with a name derived from the destination's
            // hash code, so concurrent builds for different destinations normally use different
            // files. The same name serves as the transform input and in the final delete.
            FileStream outStream = File.Create(app.LocalPath + "/report_" + destination.GetHashCode().ToString() + ".xml");
            SaveReport(outStream, r);
            outStream.Close();
            System.Xml.Xsl.XslCompiledTransform xform = new System.Xml.Xsl.XslCompiledTransform();
            // Stylesheets are loaded relative to the process working directory, not LocalPath.
            xform.Load(Environment.CurrentDirectory + JalreRelConstants.REPORT_PATH + transform);
            xform.Transform(app.LocalPath + "/report_" + destination.GetHashCode().ToString() + ".xml", destination);

            if (destination.ToLower().EndsWith(".html")) // couldn't find a shorter/safer way to test for the filename extension
            {
                string btnPath = Path.GetDirectoryName(destination) + "/button.png";
                // An existing button image is left alone and a failed copy is ignored, so a
                // missing image does not fail the report.
                if (!File.Exists(btnPath))
                {
                    try
                    {
                        File.Copy(Environment.CurrentDirectory + JalreRelConstants.REPORT_PATH + "/img/button.png", btnPath, true);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
            File.Delete(app.LocalPath + "/report_" + destination.GetHashCode().ToString() + ".xml");
        }

        /// <summary>
        /// Uses the same XML handling as baseline loading: DTDs are rejected and no external
        /// resources are resolved.
        /// </summary>
        public static Report LoadReport(Stream input)
        {
            XmlSerializer ser = new XmlSerializer(typeof(Report));
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            using (XmlReader reader = XmlReader.Create(input, settings))
                return (Report)ser.Deserialize(reader);
        }

        public static void SaveReport(Stream output, Report r)
        {
            XmlSerializer ser = new XmlSerializer(typeof(Report));
            lock (r)
                ser.Serialize(output, r);
        }

        private void GenerateAllReport()
        {
            try
            {
                // Builds the combined detail and summary reports, then writes the raw report XML
                // as tresults.xml. Any exception is kept in ex for GenerateEntireReport to
                // rethrow.
                ReportBuilder.BuildReport(app, app.Data.CurrentReport, JalreRelConstants.TRANSFORM_DETAIL, app.LocalPath + "/" + JalreRelConstants.REPORT_DETAIL_FILE);
                ReportBuilder.BuildReport(app, app.Data.CurrentReport, JalreRelConstants.TRANSFORM_SUMMARY, app.LocalPath + "/" + JalreRelConstants.REPORT_SUMMARY_FILE);
                FileStream detailed = File.Create(app.LocalPath + "/tresults.xml");
                SaveReport(detailed, app.Data.CurrentReport);
                detailed.Close();
            }
            catch (Exception e)
            {
                ex = e;
            }
        }

        private void GenerateReport(object ob)
        {
            // The thread argument must be a Baseline. The detail page is built before any grade
            // rows are added. The summary HTML and CSV then carry only the current report's rows
            // whose BaselineGUID equals this baseline's GUID.
            Baseline baseline = (Baseline)ob;
            try
            {
                Report singleReport = new Report();
                singleReport.Baselines.Add(baseline);
                ReportBuilder.BuildReport(app, singleReport, JalreRelConstants.TRANSFORM_DETAIL, app.LocalPath + "/Participation Detailed/" + baseline.Name + ".html");


                foreach (SystemGradeCalculation sgc in app.Data.CurrentReport.SystemGrades)
                {
                    if (sgc.BaselineGUID.Equals(baseline.GUID))
                    {
                        singleReport.SystemGrades.Add(sgc);
                    }
                }

                ReportBuilder.BuildReport(app, singleReport, JalreRelConstants.TRANSFORM_SUMMARY, app.LocalPath + "/Participation Summary/" + baseline.Name + ".html");
                ReportBuilder.BuildReport(app, singleReport, JalreRelConstants.TRANSFORM_SUMMARY_CSV, app.LocalPath + "/Participation Summary/" + baseline.Name + "_" + JalreRelConstants.REPORT_SUMMARY_CSV);
            }
            catch (Exception e)
            {
                ex = e;
            }
        }

        public static void GenerateEntireReport(IJalrerelApplication app)
        {
            ReportBuilder rb = new ReportBuilder();
            rb.app = app;
            rb.ex = null;
            Thread main = new Thread(rb.GenerateAllReport);
            // Worker threads copy the caller's culture and UI culture, so culture-dependent
            // formatting in the workers matches the caller.
            main.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            main.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            main.Start();

            // The per-baseline folders are emptied and recreated before any per-baseline thread
            // starts, since those threads write into them. The combined-report thread, already
            // running, writes only directly under LocalPath.
            if (!Directory.Exists(app.LocalPath + "/Participation Detailed"))
            {
                Directory.CreateDirectory(app.LocalPath + "/Participation Detailed");
            }
            else
            {
                Directory.Delete(app.LocalPath + "/Participation Detailed", true);
                Directory.CreateDirectory(app.LocalPath + "/Participation Detailed");
            }
            if (!Directory.Exists(app.LocalPath + "/Participation Summary"))
            {
                Directory.CreateDirectory(app.LocalPath + "/Participation Summary");
            }
            else
            {
                Directory.Delete(app.LocalPath + "/Participation Summary", true);
                Directory.CreateDirectory(app.LocalPath + "/Participation Summary");
            }

            List<Thread> threads = new List<Thread>();
            foreach (Baseline baseline in app.Data.CurrentReport.Baselines)
            {
                Thread t = new Thread(rb.GenerateReport);
                t.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                t.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                t.Start(baseline);
                threads.Add(t);
            }
            foreach (Thread t in threads)
            {
                t.Join();
            }

            // Every thread is joined before ex is checked, so a failure surfaces only after all
            // reports have finished.
            main.Join();
            if (rb.ex != null)
                throw rb.ex;
        }
    }
}
