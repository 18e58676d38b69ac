// Stand-in for DevExpress XtraReports (see README): no renderer is rebuilt. A report is its display
// name, its data source and its extensions, and its layout is that, written as XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DevExpress.Xpo;

namespace DevExpress.XtraReports.UI
{
    public class XtraReport : IDisposable
    {
        public string DisplayName { get; set; }
        public object DataSource { get; set; }
        public Dictionary<string, string> Extensions { get; } = new Dictionary<string, string>();

        public void SaveLayout(Stream stream)
        {
            var layout = new XElement("XtraReport", new XAttribute("DisplayName", DisplayName ?? ""),
                Extensions.Select(e => new XElement("Extension", new XAttribute("Name", e.Key), new XAttribute("Value", e.Value))));
            if (DataSource is XPObjectSource source)
                layout.Add(new XElement("XPObjectSource",
                    new XAttribute("EntityType", source.EntityType == null ? "" : source.EntityType.FullName + ", " + source.EntityType.Assembly.GetName().Name),
                    new XAttribute("ConnectionString", source.ConnectionString ?? "")));
            layout.Save(stream);
        }

        public void LoadLayout(Stream stream)
        {
            var layout = XElement.Load(stream);
            DisplayName = (string)layout.Attribute("DisplayName");
            Extensions.Clear();
            foreach (var extension in layout.Elements("Extension"))
                Extensions[(string)extension.Attribute("Name")] = (string)extension.Attribute("Value");
            var source = layout.Element("XPObjectSource");
            DataSource = source == null ? null : new XPObjectSource
            {
                EntityType = Type.GetType((string)source.Attribute("EntityType")),
                ConnectionString = (string)source.Attribute("ConnectionString")
            };
        }

        /// <summary>The stand-in holds nothing to release.</summary>
        public void Dispose() { }
    }

    /// <summary>A report placed inside another one, RootReport.</summary>
    public class XRSubreport
    {
        public XtraReport RootReport { get; set; }
    }
}

namespace DevExpress.XtraReports.Extensions
{
    using System.ComponentModel;
    using DevExpress.XtraReports.UI;

    /// <summary>Where the designer loads and saves layouts by URL; one extension is registered for all designers.</summary>
    public abstract class ReportStorageExtension
    {
        /// <summary>The extension registered for all designers and reports.</summary>
        public static ReportStorageExtension Registered { get; private set; }

        public static void RegisterExtensionGlobal(ReportStorageExtension extension) => Registered = extension;

        public abstract bool CanSetData(string url);
        public abstract bool IsValidUrl(string url);
        public abstract byte[] GetData(string url);
        public abstract void SetData(XtraReport report, string url);
        public abstract string GetNewUrl();
        public abstract string SetNewData(XtraReport report, string defaultUrl);
        public abstract bool GetStandardUrlsSupported(ITypeDescriptorContext context);
        public abstract string[] GetStandardUrls(ITypeDescriptorContext context);
    }
}
