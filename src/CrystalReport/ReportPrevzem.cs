using CrystalDecisions.CrystalReports.Engine;

namespace SelneVel.CrystalReport
{
    /// <summary>
    /// The receipt report (ReportPrevzem.rpt): the table "Tabela" of PodatkovniSet and the
    /// parameters PrintReportPrevzem sets. Its caption "Opomba" becomes "Plomba:" for type 10001.
    /// </summary>
    public class ReportPrevzem : ReportClass
    {
        public ReportPrevzem()
        {
            ResourceName = "ReportPrevzem.rpt";
            ReportDefinition.ReportObjects.Add(new TextObject("Opomba", "Opomba:"));
        }
    }
}
