using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.IO;
using System.Linq;
using EltaRix.HelpersUI;
using EltaRix.Reports;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using EltaRix.Model;

namespace EltaRix
{
  public static class Initializer
  {
    public static string ConnectionStringReports;

    // This should be initialized first in boot - initializes the database with the datalayer and such:
    public static void Initialize()
    {
      var DBFileName = "baccsdbl.sdf";

      // NEW IN 2.5.0

      // get common application data folder
      string docPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

      // The common-data location is used only when the database file already exists there. This
      // folder is never created here.
      string EvvaVoFolder = Path.Combine(docPath, "EvvaVo");
      string newDBPath = Path.Combine(EvvaVoFolder, DBFileName);

      // if the new database doesn't exist, it may be placed on the previous location (Documents/EvvaVo/TradosDatabase/baccsdbl.sdf):
      if (File.Exists(newDBPath) == false)
      {
        // Otherwise the database lives under Personal\EvvaVo\TradosDatabase, whose folders are
        // created if missing. A first run therefore always creates the file there.
        string personalFolderPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        string oldEvvaVoFolderPath = Path.Combine(personalFolderPath, "EvvaVo");
        if (Directory.Exists(oldEvvaVoFolderPath) == false) Directory.CreateDirectory(oldEvvaVoFolderPath);

        oldEvvaVoFolderPath = Path.Combine(oldEvvaVoFolderPath, "TradosDatabase");
        if (Directory.Exists(oldEvvaVoFolderPath) == false) Directory.CreateDirectory(oldEvvaVoFolderPath);

        newDBPath = Path.Combine(oldEvvaVoFolderPath, DBFileName);
      }

      // we want to set the connection string for DevExpress Reports addon
      ConnectionStringReports = cpSQLCEProvider.GetConnectionString(newDBPath);

      // DatabaseAndSchema creates the file and tables when absent. ConnectionStringReports must
      // already be set, because ReportStorage.GetData rewrites report data sources with it.
      XpoDefault.DataLayer = XpoDefault.GetDataLayer(ConnectionStringReports, AutoCreateOption.DatabaseAndSchema);

      // A parameterless Session binds to XpoDefault.DataLayer, so it must come after that is
      // assigned.
      var session = new Session();
      List<User> users = session.Query<User>().ToList();

      // No users created, ask for information about user
      if (users.Count == 0)
      {
        Helpers.CreateUser();
      }

      // Ensure that reports are set up to the correct version
      var user = session.Query<User>().FirstOrDefault();
      // If there is still no user after the creation step, no templates are seeded and no defaults
      // are set.
      if (user != null)
      {
        UpdateDatabase(session, user);
      }
    }

    // Stores the predefined report templates and the user's default templates
    private static void UpdateDatabase(Session session, User user)
    {
      // ====== OLD: ======
      var predefinedQuery = session.Query<ReportTemplate>().Where(x => x.Predefined == true);
      // Predefined templates are matched by name. An existing row is reused, but its Contents are
      // overwritten from the compiled layout on every start.
      ReportTemplate invoice_v1 = predefinedQuery.FirstOrDefault(x => x.Name == "Invoice v1");
      if (invoice_v1 == null)
      {
        invoice_v1 = new ReportTemplate(session);
        invoice_v1.Name = "Invoice v1";
      }

      var invoiceReport_v1 = new EltaRix.Reports.Invoice_v1();
      using (var stream = new MemoryStream())
      {
        invoiceReport_v1.SaveLayout(stream);
        stream.Position = 0;
        invoice_v1.Contents = stream.ToArray();
      }

      invoice_v1.Predefined = true;
      invoice_v1.EntityType = EntityType.Invoice;
      invoice_v1.Save();
      // ==================

      // ====== SHOW (NEW) ======
      ReportTemplate invoice_v2 = predefinedQuery.FirstOrDefault(x => x.Name == "Invoice v2");
      if (invoice_v2 == null)
      {
        invoice_v2 = new ReportTemplate(session);
        invoice_v2.Name = "Invoice v2";
      }

      var invoiceReport_v2 = new EltaRix.Reports.Invoice_v2();
      using (var stream = new MemoryStream())
      {
        invoiceReport_v2.SaveLayout(stream);
        stream.Position = 0;
        invoice_v2.Contents = stream.ToArray();
      }

      invoice_v2.EntityType = EntityType.Invoice;

      // NEW REPORT TEMPLATE SYSTEM: v2.0.0:
      invoice_v2.Predefined = true;
      invoice_v2.Save();

      // ====== SHOW (NEW) ======
      ReportTemplate quote = predefinedQuery.FirstOrDefault(x => x.Name == "Quote v1");
      if (quote == null)
      {
        quote = new ReportTemplate(session);
        quote.Name = "Quote v1";
      }

      var quoteReport = new EltaRix.Reports.Quote();
      using (var stream = new MemoryStream())
      {
        quoteReport.SaveLayout(stream);
        stream.Position = 0;
        quote.Contents = stream.ToArray();
      }

      quote.EntityType = EntityType.Quote;

      // NEW REPORT TEMPLATE SYSTEM: v2.0.0:
      quote.Predefined = true;
      quote.Save();

      // Update User
      if (user == null) return;

      // Only blank settings get defaults, so a user's own choices survive. The values must match
      // the template names stored above.
      if (Helpers.IsNullOrWhiteSpace(user.QuoteTemplate))
        user.QuoteTemplate = "Quote v1";
      if (Helpers.IsNullOrWhiteSpace(user.SetInvoiceVariant))
        user.SetInvoiceVariant = "Invoice v1";

      user.Save();
    }

    // Logs all occuring errors
    public static void LogException(Exception ex)
    {
      // Null is ignored.
      if (ex == null) return;

      string docPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      // The log path is always under Personal, wherever the database was found.
      string file = Path.Combine(docPath, "EvvaVo", "TradosDatabase", "errorLog.txt");
      string log = "New exception entry: " + DateTime.Now.ToString("G");
      log += Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace;
      // Only one level of inner exception is written.
      if (ex.InnerException != null)
      {
        log += Environment.NewLine + Environment.NewLine + "Inner exception:" + Environment.NewLine + ex.InnerException.Message + Environment.NewLine + ex.InnerException.StackTrace;
      }
      log += Environment.NewLine + Environment.NewLine + "======================================================================" + Environment.NewLine + Environment.NewLine;

      try
      {
        // Any failure to write the log is swallowed, so logging never throws to the caller. The
        // folder is missing when the database was found in the common application data folder.
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.AppendAllText(file, log);
      }
      catch (Exception)
      {
      }
    }


  }
}
