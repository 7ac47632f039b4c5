/*
 * Sets up log4net from the application configuration and applies any UI culture override read from
 * options.ini in the working directory. It then records the product name as Global.AppName and
 * runs the main window until it closes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using log4net.Config;

namespace Tiger
{
    static class Program
    {
        /// <summary>
        /// The start: logging, the language chosen in options.ini (unless "Auto"), then the main
        /// window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            XmlConfigurator.Configure();

            string language = T1Lib.IniFile.IniReadString(Path.Combine(Environment.CurrentDirectory, "options.ini"), "Language", "Override", "Auto");
            if (language != "Auto")
            {
                // An unknown culture name makes the CultureInfo constructor throw, which ends
                // start-up before the window opens.
                CultureInfo culture = new CultureInfo(language);
                Thread.CurrentThread.CurrentUICulture = culture;
                Language.Culture = culture;
            }

            Global.AppName = Application.ProductName;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
