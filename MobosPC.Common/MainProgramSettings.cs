using System.Configuration;

namespace MobosPC.Common
{
    /// <summary>
    /// Holds the program's settings file, so that shared code reads the same settings.
    /// </summary>
    public class MainProgramSettings
    {
        public static MainProgramSettings defaultInstance = new MainProgramSettings();

        public ApplicationSettingsBase settingsFile;
    }
}
