namespace MobosPC.Common.Printing
{
    /// <summary>
    /// The printing preferences a form keeps between prints.
    /// </summary>
    public class PrintingPreferences
    {
    }
}
