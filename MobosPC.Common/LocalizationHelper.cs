/*
 * Keeps one ResourceManager per assembly; GetString gives the caller's default when the key is
 * absent or the resource table cannot be found, instead of a missing-resource exception.
 */
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace MobosPC.Common
{
    /// <summary>
    /// Reads an assembly's strings from its Properties.Resources for the current UI culture.
    /// </summary>
    public class LocalizationHelper
    {
        private readonly ResourceManager _resources;

        public LocalizationHelper(Assembly assembly)
        {
            // For an assembly named SelneVel the base name is SelneVel.Properties.Resources.
            _resources = new ResourceManager(assembly.GetName().Name + ".Properties.Resources", assembly);
        }

        public string GetString(string key, string defaultValue)
        {
            try
            {
                return _resources.GetString(key, CultureInfo.CurrentUICulture) ?? defaultValue;
            }
            catch (MissingManifestResourceException)
            {
                return defaultValue;
            }
        }
    }
}
