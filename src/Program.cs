/*
 * Reads the user and customer from config.xml beside the exe into UserInfo, then opens the
 * delivery-note form named by the first argument. Any other name, or no argument, exits with code
 * 2.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace WmsApp
{
    public static class Program
    {
        /// <summary>Signs in the user of config.xml and runs the screen named by args[0]: ElviRo or Torrofen.</summary>
        [STAThread]
        public static void Main(string[] args)
        {
            var doc = new XmlDocument();
            doc.Load(Application.StartupPath + "\\config.xml");
            // A key is read from the value attribute of the config element whose key attribute
            // matches. A missing key does not throw: the value of a newly created, detached
            // attribute is read instead.
            Func<string, string> value = key => (doc.SelectSingleNode("/configs/config[@key='" + key + "']/@value") ?? doc.CreateAttribute("value")).Value;
            UserInfo.UserName = value("userName");
            UserInfo.RealName = value("realName");
            UserInfo.CustomerCode = value("customerCode");
            UserInfo.CustomerName = value("customerName");
            string screen = args.Length > 0 ? args[0] : "";
            // The match is case-sensitive.
            if (screen != "ElviRo" && screen != "Torrofen")
            {
                Console.Error.WriteLine("usage: WmsApp.exe ElviRo|Torrofen");
                Environment.Exit(2);
            }
            // Visual styles must be enabled before any control is created, and the form below
            // creates its controls in its constructor.
            Application.EnableVisualStyles();
            Application.Run(screen == "ElviRo" ? (Form)new ElviRoSendPrintForm() : new TorrofenSendPrintForm());
        }
    }
}
