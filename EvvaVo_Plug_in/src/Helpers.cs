using EltaRix.HelpersUI;
using EvvaVo_Plug_in.Forms;
using EvvaVo_Plug_in.ViewControllers;
using EvvaVo_Plug_in.WCF;
using DevExpress.Xpo;
using Newtonsoft.Json;
using Sdl.Core.Globalization;
using Sdl.Desktop.IntegrationApi;
using Sdl.ProjectAutomation.Core;
using Sdl.ProjectAutomation.FileBased;
using Sdl.TranslationStudioAutomation.IntegrationApi;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using TradosAnalysis = EvvaVo_Plug_in.WCF.TradosAnalysis;

namespace EvvaVo_Plug_in
{
    public static class Helpers
    {
        /// <summary>
        /// Wrapper for obtaining the connection between Trados plugin and EvvaVo in order to execute commands
        /// </summary>
        /// <returns>Actual instance of ITradosPluginResponder to perform available operations</returns>
        public static ITradosPluginResponder GetConnector()
        {
            try
            {
                // The named pipe has no transport security, and all three size limits are raised
                // to int.MaxValue so that large analysis payloads fit.
                var binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                binding.MaxReceivedMessageSize = int.MaxValue; // The maximum bytes allowed
                binding.MaxBufferPoolSize = int.MaxValue;
                binding.MaxBufferSize = int.MaxValue;

                // This address must match the endpoint that the main application hosts. The
                // channel is created on every call.
                var factory = new ChannelFactory<ITradosPluginResponder>(binding, new EndpointAddress("net.pipe://localhost/TradosPluginResponder/TradosPluginResponder"));
                var channel = factory.CreateChannel();

                // set up long running method timeout
                ((IContextChannel)channel).OperationTimeout = TimeSpan.FromMinutes(5);

                // This probe makes the call fail here if the application is not listening. That
                // failure turns into the message box and a null return, so every caller must check
                // for null.
                channel.CheckService();
                return channel;
            }

            catch (Exception)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("To use this function, main EvvaVo application must be installed and running. Please check that the application is running and try again.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return null;
            }
        }

        /// <summary>
        /// Create TradosPluginJobDomain instance with filled in project information.
        /// Only first target language is filled in
        /// </summary>
        /// <param name="project">Selected project</param>
        /// <param name="language"></param>
        /// <returns>Instance of valid job domain object filled in with project info</returns>
        public static TradosPluginJobDomain PrepareJob(FileBasedProject project, Language language)
        {
            var job = new TradosPluginJobDomain();

            ProjectInfo projectInfo = project.GetProjectInfo();

            job.Name = projectInfo.Name;
            job.TradosProjectId = projectInfo.Id.ToString();
            job.TradosProjectFile = project.FilePath;
            job.Date = projectInfo.CreatedAt;
            job.Term = projectInfo.DueDate;
            job.Notes = projectInfo.Description;

            var analyses = GetJobAnalysisDomain(project, language);
            // Analysis is left unset when no analysis list comes back. A list with no items still
            // serialises, as an empty JSON array.
            if (analyses != null) job.Analysis = JsonConvert.SerializeObject(analyses);

            job.SourceLanguage = new TradosPluginLanguageDomain()
            {
                Iso = projectInfo.SourceLanguage.IsoAbbreviation,
                LanguageName = projectInfo.SourceLanguage.EnglishName
            };
            // A null language means all targets. The job then lists every project target language,
            // while its analysis covers every language as well.
            if (language == null)
            {
                foreach (var cultureInfo in projectInfo.TargetLanguages)
                {
                    job.TargetLanguages.Add(
                        new TradosPluginLanguageDomain()
                        {
                            Iso = cultureInfo.IsoAbbreviation,
                            LanguageName = cultureInfo.EnglishName
                        });
                }
            }
            else
            {
                // A single language gets its name from DisplayName, while the all-targets branch
                // uses EnglishName. The names sent may therefore differ between the two paths.
                job.TargetLanguages.Add(
                        new TradosPluginLanguageDomain()
                        {
                            Iso = language.IsoAbbreviation,
                            LanguageName = language.DisplayName
                        });
            }
            
            return job;
        }

        /// <summary>
        /// Get all files containing current project analysis
        /// </summary>
        /// <param name="project">Project to check analysis for</param>
        /// <param name="language"></param>
        /// <returns>Collection of actual files in project</returns>
        public static List<TradosAnalysisFile> GetJobAnalysisFiles(FileBasedProject project, Language language)
        {
            // Reports are looked for in the project's own folder, where Studio writes them.
            string pathRoot = Path.GetDirectoryName(project.FilePath);
            string pathReports = Path.Combine(pathRoot, "Reports");
            var collectionFiles = new List<TradosAnalysisFile>();
            
            // Check if Reports directory exists for current project
            if (Directory.Exists(pathReports))
            {
                // Collect all XML analysis files
                var files = Directory.GetFiles(pathReports, "Analyze*.xml");
                foreach (var path in files)
                {
                    // Add current analysis to a collection
                    var fi = new FileInfo(path);
                    var analysis = new TradosAnalysisFile
                    {
                        AnalysisFilePath = path,
                        AnalysisFileName = fi.Name,
                        FileDate = fi.CreationTime
                    };

                    // Only add analysis which corresponds with selected language
                    if (language != null && path.ToLower().Contains(language.IsoAbbreviation.ToLower()))
                        collectionFiles.Add(analysis);
                    else if (language == null)
                        collectionFiles.Add(analysis);
                }
            }

            // Returns an empty list when the Reports directory is absent.
            return collectionFiles;
        }

        /// <summary>
        /// Parse trados report file
        /// </summary>
        /// <param name="filePath">File path of trados report</param>
        /// <returns>Xml report structure formatted as TradosAnalysis object</returns>
        public static TradosAnalysis ParseJobAnalysisFile(string filePath)
        {
            var analysis = new TradosAnalysis();
            var fuzzies = new List<TradosAnalysisFuzzy>();

            var doc = new XmlDocument();
            doc.Load(filePath);

            var batchTotal = doc.SelectSingleNode("/task/batchTotal/analyse");
            // A file without /task/batchTotal/analyse yields an all-zero analysis rather than an
            // error.
            if (batchTotal == null) return analysis;

            foreach (XmlNode node in batchTotal.ChildNodes)
            {
                // Parse counters
                if (node.Attributes == null) continue;

                int iWords = 0;
                int iChars = 0;

                // Mandatory field: wordcount
                try
                {
                    // A missing or non-numeric words attribute leaves the count at zero, and the
                    // row is then skipped below.
                    iWords = Convert.ToInt32(node.Attributes["words"].Value);
                }
                catch (Exception) { }

                // Not mandatory field character count
                try
                {
                    // A missing characters attribute leaves chars at zero, but the row is still
                    // counted if it has words.
                    iChars = Convert.ToInt32(node.Attributes["characters"].Value);
                }
                catch (Exception) { }

                // If there are no words in line, skip it
                if (iWords == 0)
                {
                    // Rows with zero words add nothing, even when they carry characters.
                    continue;
                }

                // Parse according to row name in XML
                if (node.Name == "perfect" || node.Name == "inContextExact" || node.Name == "exact")
                {
                    analysis.ExactWords += iWords;
                    analysis.ExactChars += iChars;
                }
                else if (node.Name == "crossFileRepeated" || node.Name == "repeated")
                {
                    analysis.RepetitionsWords += iWords;
                    analysis.RepetitionsChars += iChars;
                }
                else if (node.Name == "new")
                {
                    analysis.NewWords += iWords;
                    analysis.NewChars += iChars;
                }
                else if (node.Name == "fuzzy")
                {
                    // Min and max are read without a null check. If they do parse, values that
                    // fail to convert become 0.
                    string strMin = node.Attributes["min"].Value;
                    string strMax = node.Attributes["max"].Value;

                    int min = 0;
                    int max = 0;
                    int.TryParse(strMin, out min);
                    int.TryParse(strMax, out max);

                    fuzzies.Add(new TradosAnalysisFuzzy
                    {
                        Min = min,
                        Max = max,
                        Chars = iChars,
                        Words = iWords
                    });
                }

                // Add fuzzies to main analysis object
                analysis.Fuzzies = fuzzies.ToArray();
            }

            return analysis;
        }

        /// <summary>
        /// Internal function used for getting current job's analysis data structure based on output files
        /// </summary>
        /// <param name="project">Reference to FileBasedProject object that we will use as the source for the analysis</param>
        /// <returns>List of <see cref="TradosAnalysis"/> objects with related analysis data</returns>
        public static List<TradosAnalysis> GetJobAnalysisDomain(FileBasedProject project, Sdl.Core.Globalization.Language language)
        {
            // Obtain analysis objects from the project's analysis files
            List<EltaRix.HelpersUI.TradosAnalysis> analyses = HelpersAnalysisFiles.GetMostInitialAnalysisByProject(project);
            var pi = project.GetProjectInfo();
            string sourceLang = pi.SourceLanguage.IsoAbbreviation;

            // We have to prepare our data in a format acceptable by our ITradosPluginResponder class - CreateJob function
            List<TradosAnalysis> result = new List<TradosAnalysis>();
            if (analyses != null)
            {
                foreach (var tradosAnalysis in analyses)
                {
                    // When a language is given, analyses for every other target are skipped.
                    // Passing null keeps all of them, so one result entry is built per distinct
                    // target language.
                    if (language != null && tradosAnalysis.TargetLanguage.IsoAbbreviation != language.IsoAbbreviation)
                        continue;
                    // Obtain the analysis object (one per target language)
                    var analysisObject =
                        result.FirstOrDefault(x => x.SourceLanguage.Iso == sourceLang &&
                                                   x.TargetLanguage.Iso == tradosAnalysis.TargetLanguage.IsoAbbreviation);
                    if (analysisObject == null)
                    {
                        // Fill in languages
                        analysisObject = new TradosAnalysis();
                        analysisObject.SourceLanguage = new TradosPluginLanguageDomain()
                        {
                            Iso = sourceLang,
                            LanguageName = pi.SourceLanguage.DisplayName
                        };
                        analysisObject.TargetLanguage = new TradosPluginLanguageDomain()
                        {
                            Iso = tradosAnalysis.TargetLanguage.IsoAbbreviation,
                            LanguageName = tradosAnalysis.TargetLanguage.DisplayName
                        };
                        result.Add(analysisObject);
                    }
                    // Update counters in analysis object according to
                    var counts = tradosAnalysis.Analysis;
                    // In-context exact and perfect matches are added to the context counters
                    analysisObject.ContextChars += counts.InContextExact.Characters + counts.Perfect.Characters;
                    analysisObject.ContextWords += counts.InContextExact.Words + counts.Perfect.Words;
                    analysisObject.ExactChars += counts.Exact.Characters;
                    analysisObject.ExactWords += counts.Exact.Words;
                    analysisObject.NewChars += counts.New.Characters;
                    analysisObject.NewWords += counts.New.Words;
                    analysisObject.RepetitionsChars += counts.Repetitions.Characters;
                    analysisObject.RepetitionsWords += counts.Repetitions.Words;
                    // Handle fuzzy sums, per target language
                    List<TradosAnalysisFuzzy> collectionFuzzies = (analysisObject.Fuzzies ?? new TradosAnalysisFuzzy[0]).ToList();
                    if (counts.Fuzzy.Any())
                    {
                        foreach (var fuzzyCountData in counts.Fuzzy)
                        {
                            // Find or create TradosAnalysisFuzzy
                            TradosAnalysisFuzzy fuzzy = collectionFuzzies
                                .FirstOrDefault(
                                    x => x.Min == fuzzyCountData.Min &&
                                         x.Max == fuzzyCountData.Max);
                            if (fuzzy == null)
                            {
                                fuzzy = new TradosAnalysisFuzzy();
                                fuzzy.Max = fuzzyCountData.Max;
                                fuzzy.Min = fuzzyCountData.Min;
                                collectionFuzzies.Add(fuzzy);
                            }
                            fuzzy.Chars += fuzzyCountData.Characters;
                            fuzzy.Words += fuzzyCountData.Words;
                        }
                    }
                    analysisObject.Fuzzies = collectionFuzzies.ToArray();
                }
            }

            return result;
        }

        #region Actions execution

        /// <summary>
        /// Check whether exactly one Trados' project is selected and returns it
        /// </summary>
        /// <returns></returns>
        public static FileBasedProject CheckSelectedProject()
        {
            // Get selected projects
            var pc = SdlTradosStudio.Application.GetController<ProjectsController>();
            if (pc == null) return null;
            var selected = pc.SelectedProjects;

            // Zero or several selected projects are both rejected with the same message. A missing
            // controller returns null without any message.
            if (selected == null || selected.Count() != 1)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("Please select exactly one project to continue.",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            return selected.First();
        }

        /// <summary>
        /// Generic method for executing create quote command. It gathers all the available information
        /// from selected project and presents a user-form for filling in EvvaVo required information.
        /// </summary>
        public static void ExecuteCreateQuoteAction()
        {
            // The connection is checked before the project selection, so the user sees the
            // connection message first.
            ITradosPluginResponder manager = Helpers.GetConnector();
            if (manager == null ) return;

            var selected = Helpers.CheckSelectedProject();
            if (selected == null) return;

            var frm = new QuoteForm();

            // Add target language combo support - all + languages from project
            frm.comboLanguages.Items.Add(new TradosPluginLanguageDomain() {Iso = string.Empty, LanguageName = "All"});

            var targetLangs = selected.GetProjectInfo().TargetLanguages;
            foreach (var targetLang in targetLangs)
            {
                frm.comboLanguages.Items.Add(
                    new TradosPluginLanguageDomain() {Iso = targetLang.IsoAbbreviation, LanguageName = targetLang.DisplayName});
            }
            // "All" is the preselected entry.
            frm.comboLanguages.SelectedIndex = 0;

            // Execute method for creating a new quote if user indeed wishes to do so
            var dialogResult = frm.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                Language langObj = null;
                if (frm.comboLanguages.SelectedItem is TradosPluginLanguageDomain)
                {
                    TradosPluginLanguageDomain lang = (TradosPluginLanguageDomain)frm.comboLanguages.SelectedItem;
                    // An empty ISO code, meaning "All", leaves langObj null. A single quote then
                    // covers all target languages.
                    if (!String.IsNullOrWhiteSpace(lang.Iso)) langObj = new Language(lang.Iso);
                }

                var job = Helpers.PrepareJob(selected, langObj);
                // Currency, customer and project are set only when an item of the expected type is
                // selected. Otherwise the job keeps its default values.
                if (frm.comboCurrency.SelectedIndex >= 0 &&
                    frm.comboCurrency.SelectedItem is TradosPluginCurrencyDomain)
                    job.CurrencyId = (frm.comboCurrency.SelectedItem as TradosPluginCurrencyDomain).Id;
                if (frm.comboCustomer.SelectedIndex >= 0 &&
                    frm.comboCustomer.SelectedItem is TradosPluginCustomerDomain)
                {
                    job.CustomerId = (frm.comboCustomer.SelectedItem as TradosPluginCustomerDomain).Id;
                    job.CustomerName = (frm.comboCustomer.SelectedItem as TradosPluginCustomerDomain).Name;
                }
                if (frm.comboProjects.SelectedIndex >= 0 && frm.comboProjects.SelectedItem is TradosPluginProjectDomain)
                {
                    job.ProjectId = (frm.comboProjects.SelectedItem as TradosPluginProjectDomain).Id;
                }
                // The result is a key/value pair. Key reports success, and Value holds the error
                // text shown to the user.
                var result = manager.CreateQuote(JsonConvert.SerializeObject(job));
                // Check if operation was successfully completed
                if (result.Key)
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(
                        "Quote has been successfully created! Please switch to EvvaVo to view quote editing form and finish importing analysis.", "Success",
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    DevExpress.XtraEditors.XtraMessageBox.Show(
                        "There were errors during quote creation:" + Environment.NewLine + Environment.NewLine +
                        result.Value, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Generic method for executing create job command. It gathers all the available information
        /// from selected project and presents a user-form for filling in EvvaVo required information.
        /// </summary>
        public static void ExecuteCreateJobAction()
        {
            ITradosPluginResponder manager = Helpers.GetConnector();
            if (manager == null) return;

            var selected = Helpers.CheckSelectedProject();
            if (selected == null) return;

            var pi = selected.GetProjectInfo();

            // Show user-form
            var frm = new JobForm();

	        // Add target language combo support - all + languages from project
	        frm.comboLanguages.Items.Add(new TradosPluginLanguageDomain() {Iso = string.Empty, LanguageName = "All" });

			var targetLangs = selected.GetProjectInfo().TargetLanguages;
            foreach (var targetLang in targetLangs)
            {
                frm.comboLanguages.Items.Add(
                    new TradosPluginLanguageDomain()
                    {
	                    Iso = targetLang.IsoAbbreviation,
	                    LanguageName = targetLang.DisplayName
                    });
            }
            frm.comboLanguages.SelectedIndex = 0;

            // Preset due date
            DateTime? deadline = selected.GetProjectInfo().DueDate;
            // Without a project due date, the pickers keep their default values, and those values
            // are then sent as the job term.
            if (deadline.HasValue)
            {
                frm.dateDeadline.Value = deadline.Value.Date;
                frm.dateDeadlineTime.Value = deadline.Value;
            }

            // Execute method for creating a new job if user indeed wishes to do so
            var dialogResult = frm.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
	            // The date picker supplies the day and the time picker supplies the time of day.
	            var newDate = frm.dateDeadline.Value.Date + frm.dateDeadlineTime.Value.TimeOfDay;

				// The Trados project is updated only when the chosen deadline differs. The project
				// file is therefore written back before any job is created.
				if (newDate != pi.DueDate)
	            {
		            pi.DueDate = newDate;
					selected.UpdateProject(pi);
	            }

                // Determine target languages
                List<Language> jobLanguages = new List<Language>();
	            // Index 0 is "All": one job is created for each project target language.
	            if (frm.comboLanguages.SelectedIndex == 0)
	            {
		            foreach (var lang in selected.GetProjectInfo().TargetLanguages)
		            {
			            jobLanguages.Add(lang);
		            }
	            }
	            else
	            {
		            var targetLangObj = (TradosPluginLanguageDomain) frm.comboLanguages.SelectedItem;
		            // If the ISO code cannot be turned into a Language, the list stays empty. No
		            // job is created, and the summary then shows 0 success and 0 fail.
		            try
		            {
			            Language lang = new Language(targetLangObj.Iso);
			            jobLanguages.Add(lang);
		            }
		            catch
		            {
		            }
	            }

                // Create job in EvvaVo
                int countSuccess = 0;
                int countFail = 0;
                StringBuilder sb = new StringBuilder();

                // Each language is sent as a separate CreateJob call. A failure for one language
                // does not stop the rest, and all outcomes are gathered for one summary.
                foreach (Language jobLanguage in jobLanguages)
                {
                    var job = Helpers.PrepareJob(selected, jobLanguage);
                    // The term is taken from the form rather than the project due date copied by
                    // PrepareJob.
                    job.Term = frm.dateDeadline.Value.Date + frm.dateDeadlineTime.Value.TimeOfDay;
                    if (frm.comboCurrency.SelectedIndex >= 0 &&
                        frm.comboCurrency.SelectedItem is TradosPluginCurrencyDomain)
                    {
                        job.CurrencyId = (frm.comboCurrency.SelectedItem as TradosPluginCurrencyDomain).Id;
                    }
                    if (frm.comboCustomer.SelectedIndex >= 0 &&
                        frm.comboCustomer.SelectedItem is TradosPluginCustomerDomain)
                    {
                        job.CustomerId = (frm.comboCustomer.SelectedItem as TradosPluginCustomerDomain).Id;
                        job.CustomerName = (frm.comboCustomer.SelectedItem as TradosPluginCustomerDomain).Name;
                    }
                    if (frm.comboField.SelectedIndex >= 0 && frm.comboField.SelectedItem is TradosPluginFieldDomain)
                    {
                        job.FieldId = (frm.comboField.SelectedItem as TradosPluginFieldDomain).Id;
                    }

                    if (frm.comboProjects.SelectedIndex >= 0 &&
                        frm.comboProjects.SelectedItem is TradosPluginProjectDomain)
                    {
                        job.ProjectId = (frm.comboProjects.SelectedItem as TradosPluginProjectDomain).Id;
                    }

                    var result = manager.CreateJob(JsonConvert.SerializeObject(job));
                    // Check if operation was successfully completed
                    if (result.Key)
                    {
                        countSuccess++;
                        sb.AppendLine(jobLanguage.DisplayName + ": success");
                    }
                    else
                    {
                        countFail++;
                        sb.AppendLine(jobLanguage.DisplayName + ": failed (" + result.Value + ")");
                    }
                }

                DevExpress.XtraEditors.XtraMessageBox.Show(String.Format("Finished to create job(s) with the following results ({0} success and {1} fail):", countSuccess, countFail) + Environment.NewLine + sb.ToString() + Environment.NewLine + Environment.NewLine + 
                    "Please switch to EvvaVo window to finish job creation process.", "Operation results",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Generic method for executing invoice creation. It will check whether selected project is
        /// already connected to EvvaVo base, and will initiate operation only after user has selected one of the options:
        /// 1) if job does not exist, create a new job in EvvaVo
        /// 2) if job exists, but is not connected to the project - link the job and project
        /// 3) if job is already linked to the project - nothing is done
        /// </summary>
        public static void ExecuteCreateInvoiceAction()
        {
            ITradosPluginResponder manager = Helpers.GetConnector();
            if (manager == null) return;

            var selected = Helpers.CheckSelectedProject();
            if (selected == null) return;

            ProjectInfo pi = selected.GetProjectInfo();
            string projectId = pi.Id.ToString();
            string filePath = selected.FilePath;

            // Check if job exists
            bool exists = manager.JobExists(projectId);
            if (!exists)
            {
                DialogResult dialogResultQuestion =
                    DevExpress.XtraEditors.XtraMessageBox.Show(
                        "To create an invoice, a translation job should exist in EvvaVo for the selected project, but it has not been found. Would you like to create a new translation job (Yes), or to link selected project with existing translation job (No), or to abort operation (Cancel)?",
                        "Action required", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                // Create new job
                if (dialogResultQuestion == DialogResult.Yes)
                {
                    // Execute create job action
                    try
                    {
                        // The job-creation flow is run as a separate action, and the invoice is
                        // not created on this path. An exception from the action is shown.
                        SdlTradosStudio.Application.ExecuteAction<CreateJobAction>();
                    }
                    catch (Exception ex)
                    {
                        DevExpress.XtraEditors.XtraMessageBox.Show("There was an error during job creation:" + Environment.NewLine + Environment.NewLine +
                            ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    
                    return;
                }
                // Link job
                else if (dialogResultQuestion == DialogResult.No)
                {
                    var frm = new JobList();
                    // If the job list dialog is cancelled, no link is made and no invoice is
                    // requested.
                    DialogResult dr = frm.ShowDialog();
                    if (dr == DialogResult.OK)
                    {
                        manager.LinkProjectWithJob(frm.SelectedId, projectId, filePath);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }

            // Create invoice
            var result = manager.CreateInvoice(projectId);
            
            // Check if operation was successfully completed
            if (result.Key)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    "New invoice has been successfully created. Please switch to EvvaVo window to finish invoice creation. If all the information is correct, click Save and then Print to view generated invoice.", "Success",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(
                    "There was an error during invoice creation. EvvaVo returned the following response:" + Environment.NewLine + Environment.NewLine +
                    result.Value, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        /// <summary>
        /// Wrapper for executing create invoice within main EvvaVo program
        /// </summary>
        public static void ExecuteCreateInvoiceInAction()
        {
            // Both controllers are required, and a missing one silently ends the action.
            var projects = SdlTradosStudio.Application.GetController<ProjectsController>();
            var mc = SdlTradosStudio.Application.GetController<ManagementController>();
            if (projects == null || mc == null) return;

            // Activate controller if not yet done
            if (mc.viewContent == null) mc.Activate();

            // Get ID's for each project selected
            Session session = new Session();
            var tradosProjects = new List<EltaRix.NonPersistent.TradosProjectDomain>();
            foreach (var selectedProject in projects.SelectedProjects)
            {
                // Projects are matched to records by file path. Selected projects without a stored
                // record are skipped, and if none match, the error message is shown instead of the
                // editor.
                var projectDb = session.Query<EltaRix.Model.Other.TradosProjectDb>().FirstOrDefault(x => x.FilePath == selectedProject.FilePath);
                if (projectDb == null) continue;
                var tradosProject = new EltaRix.NonPersistent.TradosProjectDomain
                {
                    Id = projectDb.Id,
                    FilePath = selectedProject.FilePath,
                    PONumber = projectDb.PONumber
                };
                if (projectDb.Customer != null)
                    tradosProject.CustomerId = projectDb.Customer.Id;

                // Group project time domains collection
                var groupByService = projectDb.TradosProjectDbTimeCollection.GroupBy(x => new { Service = x.ServiceType, Language = x.LanguagePair });
                foreach (var group in groupByService)
                {
                    tradosProject.TotalMins.Add(new EltaRix.NonPersistent.TradosProjectDomainTime()
                    {
                        ServiceType = group.Key.Service,
                        LanguagePair = group.Key.Language,
                        TotalMins = group.Sum(x => x.Duration)
                    });
                }

                tradosProjects.Add(tradosProject);
            }
            session.Dispose();

            if (tradosProjects.Any())
            {
                // Check if the page already exists
                var pageInvoice =
                    mc.viewContent.navigationFrame1.Pages.FirstOrDefault(x => x.Name == "pageInvoiceEdit");
                // The editor page is created only once and then reused. Its Name is the key for
                // finding it on later calls.
                if (pageInvoice == null)
                {
                    // Initialize page (using EvvaVo methods)
                    var view = new EltaRix.Views.InvoiceEdit();
                    view.Tag = tradosProjects;
                    view.BaseTradosProjects = tradosProjects;
                    pageInvoice = EltaRix.Views.MainView.Navigator.AddPage(view);
                    pageInvoice.Name = "pageInvoiceEdit";
                    pageInvoice.ControlName = "InvoiceEdit";
                }

                // Set collection as page tag and switch to it
                pageInvoice.Tag = tradosProjects;
                EltaRix.Views.MainView.Navigator.SelectedPage = pageInvoice;
                // Activating after the page is selected brings the management view, with the
                // editor showing, to the front.
                mc.Activate();
                mc.viewContent.Focus();
            }
            else
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("To create an invoice, please select at least one project first", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Wrapper for executing create quote within main EvvaVo program
        /// </summary>
        public static void ExecuteCreateQuoteInAction()
        {
            var projects = SdlTradosStudio.Application.GetController<ProjectsController>();
            var mc = SdlTradosStudio.Application.GetController<ManagementController>();
            if (projects == null || mc == null) return;

            // Activate controller if not yet done
            if (mc.viewContent == null) mc.Activate();

            // Get ID's for each project selected
            Session session = new Session();
            var tradosProjects = new List<EltaRix.NonPersistent.TradosProjectDomain>();
            foreach (var selectedProject in projects.SelectedProjects)
            {
                // Same file-path matching as the invoice action. No customer id is copied here.
                var projectDb = session.Query<EltaRix.Model.Other.TradosProjectDb>().FirstOrDefault(x => x.FilePath == selectedProject.FilePath);
                if (projectDb == null) continue;
                var tradosProject = new EltaRix.NonPersistent.TradosProjectDomain
                {
                    Id = projectDb.Id,
                    FilePath = selectedProject.FilePath,
                    PONumber = projectDb.PONumber
                };
                // Group project time domains collection
                var groupByService = projectDb.TradosProjectDbTimeCollection.GroupBy(x => new { Service = x.ServiceType, Language = x.LanguagePair });
                foreach (var group in groupByService)
                {
                    tradosProject.TotalMins.Add(new EltaRix.NonPersistent.TradosProjectDomainTime()
                    {
                        ServiceType = group.Key.Service,
                        LanguagePair = group.Key.Language,
                        TotalMins = group.Sum(x => x.Duration)
                    });
                }

                tradosProjects.Add(tradosProject);
            }
            session.Dispose();

            if (tradosProjects.Any())
            {
                // Check if the page already exists
                var pageQuote =
                    mc.viewContent.navigationFrame1.Pages.FirstOrDefault(x => x.Name == "pageQuoteEdit");
                // The quote editor page is created once and found again by its name,
                // pageQuoteEdit.
                if (pageQuote == null)
                {
                    // Initialize page (using EvvaVo methods)
                    var view = new EltaRix.Views.QuoteEdit();
                    view.Tag = tradosProjects;
                    view.BaseTradosProjects = tradosProjects;
                    pageQuote = EltaRix.Views.MainView.Navigator.AddPage(view);
                    pageQuote.Name = "pageQuoteEdit";
                    pageQuote.ControlName = "QuoteEdit";
                }

                // Set collection as page tag and switch to it
                pageQuote.Tag = tradosProjects;
                EltaRix.Views.MainView.Navigator.SelectedPage = pageQuote;
                mc.Activate();
                mc.viewContent.Focus();
            }
            else
            {
                DevExpress.XtraEditors.XtraMessageBox.Show("To create a quote, please select at least one project first", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
