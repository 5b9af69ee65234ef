/*
 * Starts the application. It fixes the UI culture to English, turns on visual styles and the
 * DevExpress skin, and encrypts the database user and password in the configuration file if they
 * are still plain text. It then copies the settings into the shared InterFormCommunication
 * singleton, decrypting those two values, and runs the main form. One SettingsProtector instance
 * serves both the encrypting and the decrypting step. The config file is rewritten before
 * LansarenSettings is first touched, so the settings read afterwards hold the encrypted values.
 */
using System;
using System.Windows.Forms;
using SelneVel.SubForms;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using MobosPC.Common;

namespace SelneVel
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // začni aplikacijo v anleškem jeziku
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en");

            // začetek šifrirnaja-dešifriranja podatkov v nastavitveni datoteki
            SettingsProtector prot = new SettingsProtector();
            // These calls come before anything that builds a form, because
            // SetCompatibleTextRenderingDefault must run before any window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SkinManager.EnableFormSkins();
            UserLookAndFeel.Default.SetSkinStyle("DevExpress Style");
            // A missing node is skipped, and any exception from loading, querying or saving the
            // file is swallowed, so startup continues with the file as it was.
            try
            {
                // popravi šifrirane parametre povezave v nastavitveni datoteki
                bool settingsEdited = false;
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                // The path is the executable's location with .config appended, e.g. App.exe gives
                // App.exe.config.
                xmlDoc.Load(System.Reflection.Assembly.GetExecutingAssembly().Location + ".config");
                System.Xml.XmlNode xmlNode = xmlDoc.SelectSingleNode("//applicationSettings//SelneVel.LansarenSettings//setting[@name='DatabaseUID']//value");
                if (xmlNode != null)
                {
                    // The [cryptData] prefix marks an already encrypted value, so only plain text
                    // is encrypted and later starts leave it unchanged.
                    if (!xmlNode.InnerText.StartsWith("[cryptData]"))
                    {
                        xmlNode.InnerText = prot.EncrpytString(xmlNode.InnerText);
                        settingsEdited = true;
                    }
                }
                xmlNode = xmlDoc.SelectSingleNode("//applicationSettings//SelneVel.LansarenSettings//setting[@name='DatabasePWD']//value");
                if (xmlNode != null && !xmlNode.InnerText.StartsWith("[cryptData]"))
                {
                    xmlNode.InnerText = prot.EncrpytString(xmlNode.InnerText);
                    settingsEdited = true;
                }
                // The file is written back only when at least one of the two values changed.
                if(settingsEdited) xmlDoc.Save(System.Reflection.Assembly.GetExecutingAssembly().Location + ".config");
            }
            catch (Exception)
            {
                // nastavitvene datoteke ni v formatu ali pa še niso zašifrirane
            }


            // When the flag is set, Upgrade carries over user settings from the previous version;
            // clearing the flag and saving makes later starts skip this step.
            if (LansarenSettings.Default.userSettingsUpgrade)
            {
                // na novo verzijo aplikacije, je treba posodobiti nastavitvene datoteke
                LansarenSettings.Default.Upgrade();
                LansarenSettings.Default.userSettingsUpgrade = false;
                LansarenSettings.Default.Save();
            }

            // nastavi uporabniške nastavitve
            MainProgramSettings.defaultInstance.settingsFile = LansarenSettings.Default;
            InterFormCommunication.Singleton.PollBaseName = MainProgramSettings.defaultInstance.settingsFile["pollBaseName"].ToString();
            InterFormCommunication.Singleton.ScriptAnketaName = MainProgramSettings.defaultInstance.settingsFile["scriptAnketaName"].ToString();
            InterFormCommunication.Singleton.DatabaseDSN = MainProgramSettings.defaultInstance.settingsFile["DatabaseDSN"].ToString();
            // User and password stay encrypted in the settings and are decrypted only into the
            // singleton.
            InterFormCommunication.Singleton.DatabaseUID = prot.DecryptString(MainProgramSettings.defaultInstance.settingsFile["DatabaseUID"].ToString());
            InterFormCommunication.Singleton.DatabasePWD = prot.DecryptString(MainProgramSettings.defaultInstance.settingsFile["DatabasePWD"].ToString());
            // The trailing backslash lets callers append file names directly, e.g. C:\App becomes
            // C:\App\.
            InterFormCommunication.Singleton.ProgramLocation = Application.StartupPath + "\\";

            // dodaj filter za upravljanje s podatkovnico tipkovnici
            Application.AddMessageFilter(new BarcodeScannerFilter());

            // zaženi aplikacijo
            Application.Run(new MainForm());
        }
    }
}
