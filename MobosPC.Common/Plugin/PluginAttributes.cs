using System;

namespace MobosPC.Common.Plugin
{
    /// <summary>Marks the type of a DLL that implements IMobosPCFormPlugin.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MobosPCFormPluginAttribute : Attribute
    {
    }

    /// <summary>Marks the type of a DLL that implements IMobosPCBrandingPlugin.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MobosPCBrandingPluginAttribute : Attribute
    {
    }
}
