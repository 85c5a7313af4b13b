using MonoMac.AppKit;

using System;
using System.IO;
using MonoMac.ObjCRuntime;
using System.Globalization;
using System.Threading;
using ZenleRex.TaxEngine;

namespace ElbeNor
{
    /// <summary>
    /// Entry point: loads Sparkle, fixes number formatting, then runs the Cocoa loop with a crash
    /// report as the last resort.
    /// </summary>
    class MainClass
    {
        static void Main(string[] args)
        {
            // Get Frameworks path
            DirectoryInfo s = Directory.GetParent(Directory.GetParent(AppDomain.CurrentDomain.BaseDirectory).ToString());
            // BaseDirectory ends in a separator, so two GetParent calls are needed to step up one
            // folder to where Frameworks sits beside it.
            string sparklePath = s + "/Frameworks/Sparkle.Framework/Sparkle";
            // The dlopen result is not checked, so a missing Sparkle framework does not stop
            // startup here.
            Dlfcn.dlopen(sparklePath, 0);

            try
            {
                // Make sure that decimals are written to file locale nonspecific
                var invCul = new NumberFormatInfo();
                // Fixed separators make a stored amount such as 1234.5 always read back as 1234.5,
                // whatever the user's region is.
                invCul.NumberDecimalSeparator = ".";
                invCul.NumberGroupSeparator = String.Empty;
                invCul.NumberDecimalDigits = 2;
                var cultureInfo = CultureInfo.CreateSpecificCulture("en-US");
                cultureInfo.NumberFormat = invCul;
                System.Threading.Thread.CurrentThread.CurrentUICulture = cultureInfo;
                // The culture is set only on this thread, so other threads keep the system culture
                // unless they set it themselves.
                System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;

                // Message File Dependancy, must come before logfile creation
                ZenleRex.TaxEngine.TaxEngineNLS.InitAllMessages();
            }
            catch (Exception){}

            // Make sure to catch all unhandled exceptions and write to late crash report
            try
            {
                // Init must come before Main, which only returns or throws when the application
                // ends.
                NSApplication.Init();
                NSApplication.Main(args);
            }
            catch (Exception exc)
            {
                string content = exc.Message + "\n\n";
                content += exc.StackTrace;

                DateTime today = System.DateTime.Now;
                // The name joins day, hour, minute and second, each padded to two digits, so
                // 1 12:03:04 gives "01120304".
                String crashReport = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                     Path.DirectorySeparatorChar + "StudioTaxCrashReport" + today.Day.ToString("00") + today.Hour.ToString("00") +
                                     today.Minute.ToString("00") + today.Second.ToString("00") + ".txt";

                StreamWriter sw = File.CreateText(crashReport);
                sw.Write(content);
                sw.Close();
            }
        }
    }
}
