// Stand-in for Crystal Reports for .NET: only the members SelneVel calls. The report renderer
// and the printer are not rebuilt; PrintReport writes what it would print as text lines to
// standard output.
using System;
using System.Collections.Generic;
using System.Data;
using CrystalDecisions.ReportAppServer.ClientDoc;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportObject
    {
        public ReportObject(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class TextObject : ReportObject
    {
        public TextObject(string name, string text) : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }
    }

    public class ReportObjects
    {
        private readonly Dictionary<string, ReportObject> _objects = new Dictionary<string, ReportObject>();

        public ReportObject this[string name] => _objects[name];

        public IEnumerable<ReportObject> All => _objects.Values;

        public void Add(ReportObject reportObject)
        {
            _objects.Add(reportObject.Name, reportObject);
        }
    }

    public class ReportDefinition
    {
        public ReportObjects ReportObjects { get; } = new ReportObjects();
    }

    /// <summary>
    /// Base of the report classes: keeps the data source, the parameter values and the
    /// report's objects that the printing writes out.
    /// </summary>
    public class ReportClass : IDisposable
    {
        public ReportClass()
        {
            ReportClientDocument = new ReportClientDocument(this);
        }

        public virtual string ResourceName { get; set; }
        public DataSet DataSource { get; private set; }
        public Dictionary<string, object> ParameterValues { get; } = new Dictionary<string, object>();
        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();
        public ReportClientDocument ReportClientDocument { get; }

        public void SetDataSource(DataSet dataSet)
        {
            DataSource = dataSet;
        }

        /// <summary>
        /// Accepts any name and overwrites an earlier value for it; Crystal Reports'
        /// ReportDocument.SetParameterValue throws for a name the report does not define.
        /// </summary>
        public void SetParameterValue(string name, object value)
        {
            ParameterValues[name] = value;
        }

        /// <summary>
        /// Releases nothing, unlike Crystal Reports' ReportDocument.Dispose, which closes the
        /// loaded report and frees its engine resources.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace CrystalDecisions.ReportAppServer.ClientDoc
{
    public class ReportClientDocument
    {
        public ReportClientDocument(CrystalReports.Engine.ReportClass report)
        {
            PrintOutputController = new Controllers.PrintOutputController(report);
        }

        public Controllers.PrintOutputController PrintOutputController { get; }
    }
}

namespace CrystalDecisions.ReportAppServer.Controllers
{
    public class PrintReportOptions
    {
        public string PrinterName { get; set; }
    }

    /// <summary>Stand-in for the printer: writes the report's content to standard output.</summary>
    public class PrintOutputController
    {
        private readonly CrystalReports.Engine.ReportClass _report;

        public PrintOutputController(CrystalReports.Engine.ReportClass report)
        {
            _report = report;
        }

        public void PrintReport(PrintReportOptions options)
        {
            Console.WriteLine("[" + options.PrinterName + "] " + _report.ResourceName);
            foreach (CrystalReports.Engine.ReportObject reportObject in _report.ReportDefinition.ReportObjects.All)
                if (reportObject is CrystalReports.Engine.TextObject textObject)
                    Console.WriteLine(textObject.Name + ": " + textObject.Text);
            foreach (KeyValuePair<string, object> parameter in _report.ParameterValues)
                Console.WriteLine(parameter.Key + " = " + parameter.Value);
            if (_report.DataSource != null)
                foreach (System.Data.DataTable table in _report.DataSource.Tables)
                    foreach (System.Data.DataRow row in table.Rows)
                        Console.WriteLine(string.Join(" | ", row.ItemArray));
        }
    }
}
