using CrystalDecisions.CrystalReports.Engine;

namespace SelneVel.CrystalReport
{
    /// <summary>
    /// The confirmation of a drive moved to a location (VoznjaStockPotrdilo.rpt), filled from
    /// parameters only.
    /// </summary>
    public class VoznjaStockPotrdilo : ReportClass
    {
        public VoznjaStockPotrdilo()
        {
            ResourceName = "VoznjaStockPotrdilo.rpt";
        }
    }
}
