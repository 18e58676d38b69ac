using EltaRix.Model;
using DevExpress.Data.Filtering;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.Extensions;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Xpo;
using EltaRix;
using System;

namespace EltaRix
{
  /// <summary>
  /// Report designer storage backed by ReportTemplate rows. The listed items are only user
  /// templates (Predefined false).
  /// </summary>
  public class ReportStorage : ReportStorageExtension
  {
    XPCollection<ReportTemplate> items;

    UnitOfWork Session
    {
      // The cast holds because the constructor only accepts a UnitOfWork.
      get { return (UnitOfWork)items.Session; }
    }

    // check out constructor for Session
    public ReportStorage(UnitOfWork session)
    {
      items = new XPCollection<ReportTemplate>(session, new BinaryOperator("Predefined", false));
    }

    string storageID;

    public ReportTemplate FindItem(string name)
    {
      // Searches all templates by name, predefined ones included, unlike Items.
      return Session.FindObject<ReportTemplate>(new BinaryOperator("Name", name));
    }

    public XPCollection<ReportTemplate> Items
    {
      get
      {
        return items;
      }
    }

    // Checks if its a valid name
    public override bool CanSetData(string url)
    {
      return true;
    }

    // Checks if name has been set
    public override bool IsValidUrl(string url)
    {
      return !string.IsNullOrEmpty(url);
    }

    // Retrieve report from the database (given the name)
    public override byte[] GetData(string url)
    {
      // An unknown name returns an empty array.
      ReportTemplate item = FindItem(url);
      if (item != null)
      {
        // The layout is loaded and saved back so its XPObjectSource points at the current database
        // path. If loading fails, the stored bytes are returned unchanged.
        using XtraReport tempRep = new XtraReport();
        using (MemoryStream stream = new MemoryStream(item.Contents))
        {
          stream.Position = 0;
          try
          {
            tempRep.LoadLayout(stream);

            // Set the datasource to current path
            if (tempRep.DataSource is XPObjectSource)
            {
              var osource = (XPObjectSource)tempRep.DataSource;
              osource.ConnectionString = Initializer.ConnectionStringReports;
            }

            using (MemoryStream outputStream = new MemoryStream())
            {
              tempRep.SaveLayout(outputStream);
              item.Contents = outputStream.ToArray();
              item.Save();

              // A nødvendig før ved layout updates. NB - kan overskrive custom modifications av reportene
              return item.Contents;
            }
          }
          catch (Exception)
          {
            return item.Contents;
          }
        }
      }
      return new byte[0];
    }

    public override void SetData(XtraReport report, string url)
    {
      ReportTemplate item = FindItem(url);
      if (item != null)
        item.Contents = GetBuffer(report);
      else
      {
        // The new row is committed first so it gets an Id. That Id is written into the StorageID
        // extension before serializing, so the stored layout carries its own id.
        item = new ReportTemplate(Session);
        item.Name = url;
        item.EntityType = (report.DataSource as XPObjectSource)?.EntityType == typeof(EltaRix.Model.Doc.Quote) ? EntityType.Quote : EntityType.Invoice;

        // -----------
        Session.CommitChanges();
        report.Extensions["StorageID"] = item.Id.ToString();
        item.Contents = GetBuffer(report);
        // ------------
      }
      Session.CommitChanges();
      // Reloaded so Items and the URL lists include a newly added row.
      items.Reload();
    }

    // Format the report to a binary format for storage
    byte[] GetBuffer(XtraReport report)
    {
      using (MemoryStream stream = new MemoryStream())
      {
        report.SaveLayout(stream);
        return stream.ToArray();
      }
    }

    // Method used to create a brand new report (not currently available in EvvaVo however)
    public override string GetNewUrl()
    {
      using StorageEditorForm dlg = CreateForm();
      dlg.textBox1.Enabled = false;
      if (dlg.ShowDialog() == DialogResult.OK)
        return dlg.textBox1.Text;
      else
        return string.Empty;
    }

    // Used when updating report layout
    StorageEditorForm CreateForm()
    {
      StorageEditorForm form = new StorageEditorForm();
      foreach (string url in GetUrls())
        form.listBox1.Items.Add(url);
      return form;
    }

    // Used for updating report layout
    public override string SetNewData(XtraReport report, string defaultUrl)
    {
      using StorageEditorForm dlg = CreateForm();
      dlg.textBox1.Text = defaultUrl;
      dlg.listBox1.Enabled = false;
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        string url = dlg.textBox1.Text;
        // The name must be non-empty and not already stored: neither among the listed user
        // templates nor a predefined template's name, which the list does not show.
        if (!string.IsNullOrEmpty(url) && !dlg.listBox1.Items.Contains(url) && FindItem(url) == null)
        {
          TypeDescriptor.GetProperties(typeof(XtraReport))["DisplayName"].SetValue(report, url);
          SetData(report, url);
          return url;
        }
        else
          MessageBox.Show("Incorrect report name", "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
      }
      return string.Empty;
    }

    public override bool GetStandardUrlsSupported(ITypeDescriptorContext context)
    {
      return true;
    }

    public override string[] GetStandardUrls(ITypeDescriptorContext context)
    {
      if (context != null && context.Instance is XRSubreport)
      {
        XRSubreport subReport = context.Instance as XRSubreport;
        // For a subreport, the root report's StorageID is remembered so CanPassId drops it from
        // the list and a report cannot embed itself.
        if (subReport.RootReport != null &&
            subReport.RootReport.Extensions.TryGetValue("StorageID", out storageID))
        {
          List<string> urls = GetUrlsCore(CanPassId);
          return urls.ToArray();
        }
      }
      return GetUrls();
    }

    private bool CanPassId(string id)
    {
      return id != storageID;
    }

    private string[] GetUrls()
    {
      return GetUrlsCore(null).ToArray();
    }

    private List<string> GetUrlsCore(Predicate<string> method)
    {
      List<string> urls = new List<string>();
      // Reloaded because the Printing templates page deletes rows through its own unit of work.
      items.Reload();
      foreach (ReportTemplate item in Items)
        if (method == null || method(item.Id.ToString()))
          urls.Add(item.Name);
      return urls;
    }
  }
}
