/*
 * Turns Trados Studio analysis results and time-tracker minutes for the selected projects into
 * billing lines (CalculationItem) for a customer. PrepareAnalysisCalculations finds each selected
 * project among the open Studio projects by file path and reads its analysis files. Depending on
 * the mode, it emits one line per match category through FillCountData, or one weighted line per
 * file after scaling each category with AverageByFuzzy. Each project's lines are merged by fuzzy
 * type, language pair, unit and work type, and time entries are appended as hour lines. All
 * lookups go through the one UnitOfWork passed in, so the returned lines reference objects from
 * that session.
 */
using EltaRix.Model;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;
using EltaRix.NonPersistent;
using DevExpress.Xpo;
using Sdl.ProjectAutomation.Core;
using Sdl.TranslationStudioAutomation.IntegrationApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Sdl.Core.Globalization;
using Sdl.Desktop.IntegrationApi;
using DevExpress.XtraEditors;
using Language = Sdl.Core.Globalization.Language;

namespace EltaRix.HelpersUI
{
    /// <summary>
    /// Stateless helpers; every call builds its own lists and reads Studio and the database afresh.
    /// </summary>
    public static class HelpersAnalysisCalculations
    {
        /// <summary>
        /// mode 0 emits per-category counts and mode 1 emits weighted totals; any other mode adds
        /// no analysis lines. includeTimeTrackerMode 0 gives analysis only, 1 gives analysis plus
        /// time, and 2 gives time only. sourceUnitMode 0 counts words, 1 counts characters and 2
        /// counts their sum. conversionFactor only applies when convertIntoUnit is set. The result
        /// is the grouped list across all projects, with Sort numbered from 1 in the order lines
        /// were added.
        /// </summary>
        public static List<CalculationItem> PrepareAnalysisCalculations(UnitOfWork unitOfWork, Model.Spr.Customer customer, FuzzyTypeKit fuzzyScheme,
            List<TradosProjectDomain> selectedProjects, int mode, int includeTimeTrackerMode, int sourceUnitMode = 0, Guid? charsUnitId = null, Guid? convertIntoUnit = null, decimal conversionFactor = 1)
        {
            List<CalculationItem> items = new List<CalculationItem>();
            List<CalculationItem> groupedItems = new List<CalculationItem>();

            // Asks the running Studio host for its projects controller; if none is available, an
            // error box is shown and an empty list is returned.
            ProjectsController projectsController = Sdl.Desktop.IntegrationApi.ApplicationHost<Sdl.TranslationStudioAutomation.IntegrationApi.Internal.SdlTradosStudioApplication>.Application.GetController<Sdl.TranslationStudioAutomation.IntegrationApi.ProjectsController>();
            if (projectsController == null)
            {
                XtraMessageBox.Show("Can't retrieve list of Studio projects.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return items;
            }
            // Materialised once so that every selected project is matched against the same
            // snapshot.
            List<Sdl.ProjectAutomation.FileBased.FileBasedProject> studioProjects = projectsController.GetAllProjects().ToList();

            // The customer's or global default kit stands in when none is given, and the result
            // may still be null. Counts mode tolerates that, but weighted mode stops on it.
            if (fuzzyScheme == null) fuzzyScheme = Helpers.GetDefaultFuzzyKit(unitOfWork, customer);

            foreach (TradosProjectDomain project in selectedProjects)
            {
                // Selected projects are matched to Studio projects by exact file path. A project
                // Studio no longer lists is skipped silently, together with its time entries.
                Sdl.ProjectAutomation.FileBased.FileBasedProject studioProject = studioProjects.FirstOrDefault(x => x.FilePath == project.FilePath);
                if (studioProject == null) continue;

                ProjectInfo projectInfo = studioProject.GetProjectInfo();

                // Each returned entry pairs one target language with its statistics, and entries
                // whose statistics are null are skipped below.
                List<TradosAnalysis> analysisFiles = HelpersAnalysisFiles.GetMostInitialAnalysisByProject(studioProject);

                // Modes 0 and 1 read the analysis, while mode 2 skips straight to grouping and
                // time entries.
                if (includeTimeTrackerMode < 2) 
                {
                    foreach (TradosAnalysis analysisFile in analysisFiles)
                    {
                        TradosAnalysisStatistics analysis = analysisFile.Analysis;
                        if (analysis != null)
                        {
                            //Counts mode
                            if (mode == 0)
                            {
                                // Counts are divided by the conversion factor and truncated, not
                                // rounded. For example, 1010 words with factor 250 give
                                // (int)(4.04) = 4 units. A factor of 0 falls back to 1 so the
                                // division cannot fail.
                                decimal multiplier = 1m;
                                if (convertIntoUnit != null) multiplier = conversionFactor;
                                if (multiplier == 0) multiplier = 1m;

                                // Each call adds at most one line, since FillCountData drops zero
                                // quantities. Fuzzy bands pass their Min and Max so the line can
                                // be tied to the matching fuzzy type.
                                if (sourceUnitMode == 0)
                                {
                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.New.Words / multiplier), FuzzyTypeMatch.New,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.Exact.Words / multiplier), FuzzyTypeMatch.Exact,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.InContextExact.Words / multiplier), FuzzyTypeMatch.InContext,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.Perfect.Words / multiplier), FuzzyTypeMatch.Perfect,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.Repetitions.Words / multiplier), FuzzyTypeMatch.Repetitions,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit);

                                    foreach (TradosAnalysisStatisticsFuzzy fuzzyAnalysis in analysis.Fuzzy)
                                    {
                                        FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(fuzzyAnalysis.Words / multiplier), FuzzyTypeMatch.Fuzzy,
                                            projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, fuzzyAnalysis.Min, fuzzyAnalysis.Max, convertIntoUnit);
                                    }
                                }
                                else if (sourceUnitMode == 1)
                                {
                                    // Character counts fall back to charsUnitId when no conversion
                                    // unit is given, so they are not labelled with the user's
                                    // default word unit.
                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.New.Characters / multiplier), FuzzyTypeMatch.New,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.Exact.Characters / multiplier), FuzzyTypeMatch.Exact,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.InContextExact.Characters / multiplier), FuzzyTypeMatch.InContext,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.Perfect.Characters / multiplier), FuzzyTypeMatch.Perfect,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(analysis.Repetitions.Characters / multiplier), FuzzyTypeMatch.Repetitions,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    foreach (TradosAnalysisStatisticsFuzzy fuzzyAnalysis in analysis.Fuzzy)
                                    {
                                        FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(fuzzyAnalysis.Characters / multiplier), FuzzyTypeMatch.Fuzzy,
                                            projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, fuzzyAnalysis.Min, fuzzyAnalysis.Max, convertIntoUnit ?? charsUnitId);
                                    }
                                }
                                else if (sourceUnitMode == 2)
                                {
                                    // Words and characters are summed per category before the
                                    // division. For example, 200 words plus 1000 characters with
                                    // factor 1 give 1200.
                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)((analysis.New.Words + analysis.New.Characters) / multiplier), FuzzyTypeMatch.New,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)((analysis.Exact.Words + analysis.Exact.Characters) / multiplier), FuzzyTypeMatch.Exact,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)((analysis.InContextExact.Words + analysis.InContextExact.Characters) / multiplier), FuzzyTypeMatch.InContext,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)((analysis.Perfect.Words + analysis.Perfect.Characters) / multiplier), FuzzyTypeMatch.Perfect,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)((analysis.Repetitions.Words + analysis.Repetitions.Characters) / multiplier), FuzzyTypeMatch.Repetitions,
                                        projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, convertIntoUnit ?? charsUnitId);

                                    foreach (TradosAnalysisStatisticsFuzzy fuzzyAnalysis in analysis.Fuzzy)
                                    {
                                        FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)((fuzzyAnalysis.Characters + fuzzyAnalysis.Words) / multiplier), FuzzyTypeMatch.Fuzzy,
                                            projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, fuzzyAnalysis.Min, fuzzyAnalysis.Max, convertIntoUnit ?? charsUnitId);
                                    }
                                }
                            }
                            //Weighted words mode
                            else if (mode == 1)
                            {
                                // Weighted mode cannot run without a kit. It shows the error and
                                // returns at once, which ends processing for every remaining
                                // project.
                                if (fuzzyScheme == null)
                                {
                                    XtraMessageBox.Show("Can't determine default fuzzy type scheme. Please specify default scheme either in the plug-in settings or in the customer editing form.", "Error.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return items;
                                }

                                decimal multiplier = 1m;
                                if (convertIntoUnit != null) multiplier = conversionFactor;
                                if (multiplier == 0) multiplier = 1m;

                                // Accumulates the weighted value of every category for this one
                                // analysis file. Each term is already rounded to an integer by
                                // AverageByFuzzy.
                                int countValue = 0;

                                if (sourceUnitMode == 0)
                                {
                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.New.Words, FuzzyTypeMatch.New);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.Exact.Words, FuzzyTypeMatch.Exact);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.InContextExact.Words, FuzzyTypeMatch.InContext);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.Perfect.Words, FuzzyTypeMatch.Perfect);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.Repetitions.Words, FuzzyTypeMatch.Repetitions);

                                    foreach (TradosAnalysisStatisticsFuzzy fuzzyAnalysis in analysis.Fuzzy)
                                    {
                                        // Each band is weighted by the kit detail with the same
                                        // Min and Max. A band with no such detail counts at full
                                        // weight.
                                        countValue += AverageByFuzzy(fuzzyScheme, fuzzyAnalysis.Words, FuzzyTypeMatch.Fuzzy, fuzzyAnalysis.Min, fuzzyAnalysis.Max);
                                    }
                                }
                                else if (sourceUnitMode == 1)
                                {
                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.New.Characters, FuzzyTypeMatch.New);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.Exact.Characters, FuzzyTypeMatch.Exact);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.InContextExact.Characters, FuzzyTypeMatch.InContext);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.Perfect.Characters, FuzzyTypeMatch.Perfect);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.Repetitions.Characters, FuzzyTypeMatch.Repetitions);

                                    foreach (TradosAnalysisStatisticsFuzzy fuzzyAnalysis in analysis.Fuzzy)
                                    {
                                        countValue += AverageByFuzzy(fuzzyScheme, fuzzyAnalysis.Characters, FuzzyTypeMatch.Fuzzy, fuzzyAnalysis.Min, fuzzyAnalysis.Max);
                                    }
                                }
                                else if (sourceUnitMode == 2)
                                {
                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.New.Characters + analysis.New.Words, FuzzyTypeMatch.New);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.Exact.Characters + analysis.Exact.Words, FuzzyTypeMatch.Exact);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.InContextExact.Characters + analysis.InContextExact.Words, FuzzyTypeMatch.InContext);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.Perfect.Characters + analysis.Perfect.Words, FuzzyTypeMatch.Perfect);

                                    countValue += AverageByFuzzy(fuzzyScheme, analysis.Repetitions.Characters + analysis.Repetitions.Words, FuzzyTypeMatch.Repetitions);

                                    foreach (TradosAnalysisStatisticsFuzzy fuzzyAnalysis in analysis.Fuzzy)
                                    {
                                        countValue += AverageByFuzzy(fuzzyScheme, fuzzyAnalysis.Characters + fuzzyAnalysis.Words, FuzzyTypeMatch.Fuzzy, fuzzyAnalysis.Min, fuzzyAnalysis.Max);
                                    }
                                }

                                // Weighted mode gives one line per analysis file with no match
                                // category. Each category is weighted and rounded first, and the
                                // sum is then divided by the multiplier and truncated. Words keep the
                                // user's unit unless converted, as in counts mode.
                                FillCountData(unitOfWork, items, projectInfo, fuzzyScheme, (int)(countValue / multiplier), null, projectInfo.SourceLanguage, analysisFile.TargetLanguage, project.PONumber, 0, 0, sourceUnitMode == 0 ? convertIntoUnit : convertIntoUnit ?? charsUnitId);

                            }
                        }
                    }
                }

                //GROUP Items
                foreach (var itemGroup in items.OrderBy(x => x.Sort).GroupBy(x => new { x.FuzzyType, x.LanguagePair, x.Unit, x.WorkType }))
                {
                    // The groups come from a non-empty source and so always have a first item.
                    // Description, project id and name are taken from the lowest-Sort line in the
                    // group.
                    CalculationItem firstItem = itemGroup.FirstOrDefault();
                    if (firstItem == null) continue;

                    // Sort continues from lines already added for earlier projects, so numbering
                    // runs across the whole result. Lines with equal keys are summed; for example,
                    // 120 and 80 become one line of 200.
                    groupedItems.Add(new CalculationItem()
                    {
                        Sort = groupedItems.Count + 1,
                        FuzzyType = itemGroup.Key.FuzzyType,
                        Description = firstItem.Description,
                        LanguagePair = itemGroup.Key.LanguagePair,
                        TradosProjectId = firstItem.TradosProjectId,
                        Quantity = itemGroup.Sum(x => x.Quantity),
                        Unit = itemGroup.Key.Unit,
                        TradosProjectName = firstItem.TradosProjectName,
                        WorkType = itemGroup.Key.WorkType
                    });
                }
                // Each project's lines are grouped once, so none is billed again with the next project.
                items.Clear();

                // Time entries are added after grouping and are never merged. Each TotalMins entry
                // becomes its own line, even when several share a service and language pair.
                if (includeTimeTrackerMode > 0)
                {
                    foreach (TradosProjectDomainTime item in project.TotalMins)
                    {
                        CalculationItem newItem = new CalculationItem();
                        newItem.FuzzyType = null;
                        newItem.Sort = groupedItems.Count + 1;
                        newItem.TradosProjectId = projectInfo.Id;
                        newItem.TradosProjectName = projectInfo.Name;
                        newItem.Description = projectInfo.Name;
                        if (!Helpers.IsNullOrWhiteSpace(project.PONumber)) newItem.Description += " / " + project.PONumber;
                        // Minutes become hours rounded to two decimals. For example, 90 minutes
                        // gives 1.5 and 100 minutes gives 1.67.
                        newItem.Quantity = Math.Round((decimal)item.TotalMins / 60, 2);
                        // Picks the first unit whose name contains "hour" in any letter case. If
                        // none matches, the line has no unit.
                        Unit unit = unitOfWork.Query<Unit>().FirstOrDefault(x => x.Name.ToLower().Contains("hour"));
                        if (unit != null) newItem.Unit = unit;

                        // Service and language pair are reloaded by id into this unitOfWork, so
                        // the line holds objects from the same session as the analysis lines.
                        if (item.ServiceType != null) newItem.WorkType = unitOfWork.GetObjectByKey<Service>(item.ServiceType.Id);
                        if (item.LanguagePair != null) newItem.LanguagePair = unitOfWork.GetObjectByKey<LanguageCombination>(item.LanguagePair.Id);
                        groupedItems.Add(newItem);
                    }
                }
            }
            // Holds grouped analysis lines and time lines for every matched project, in project
            // order.
            return groupedItems;
        }
        /// <summary>
        /// Scales a count by the percentage Factor of the first kit detail for the category. Fuzzy
        /// bands must match on both Min and Max.
        /// </summary>
        private static int AverageByFuzzy(FuzzyTypeKit kit, int count, FuzzyTypeMatch fuzzyMatch, int matchMin = 0, int matchMax = 0)
        {
            // Details with no fuzzy type are ignored here, as they are in FillCountData.
            IEnumerable<FuzzyTypeKitDetail> details = kit.FuzzyTypeKitDetailCollection.Where(x => x.FuzzyType != null && x.FuzzyType.FuzzyTypeMatch == fuzzyMatch);
            FuzzyTypeKitDetail item = null;
            if (fuzzyMatch == FuzzyTypeMatch.Fuzzy)
            {
                item = details.FirstOrDefault(x => x.FuzzyType.MatchValueMin == matchMin && x.FuzzyType.MatchValueMax == matchMax);
            }
            else
            {
                item = details.FirstOrDefault();
            }
            if (item != null)
            {
                // Factor is a percentage, and Math.Round with its default rounds midpoints to
                // even. For example, 1000 at 30 gives 300, 5 at 50 gives 2 and 7 at 50 gives 4.
                return (int)Math.Round(count * item.Factor / 100, 0);
            }
            // When the kit has no matching detail, the count passes through unweighted instead of
            // dropping to zero.
            return count;

        }
        /// <summary>
        /// Builds one billing line and appends it to result, with Sort set to its position. A null
        /// fuzzyMatch, as used by weighted mode, leaves the line without a fuzzy type.
        /// </summary>
        private static void FillCountData(UnitOfWork unitOfWork, List<CalculationItem> result, ProjectInfo pi, FuzzyTypeKit fuzzyScheme, int quantity, FuzzyTypeMatch? fuzzyMatch,
            Language source, Language target, string po, int matchMin = 0, int matchMax = 0, Guid? unitId = null)
        {
            // Zero quantities add no line, so empty categories and counts truncated to zero by the
            // conversion never appear.
            if (quantity == 0) return;

            // Defaults come from the first User the query returns. Reload refreshes it from the
            // data store so that edits to its defaults made elsewhere are picked up.
            User user = unitOfWork.Query<User>().FirstOrDefault();
            CalculationItem item = new CalculationItem();
            item.FuzzyType = null;
            item.Sort = result.Count + 1;
            item.TradosProjectId = pi.Id;
            item.TradosProjectName = pi.Name;
            item.Description = pi.Name;
            if (!Helpers.IsNullOrWhiteSpace(po)) item.Description += " / " + po;
            item.Quantity = quantity;
            if (user != null)
            {
                user.Reload();
                item.WorkType = user.DefaultServiceType;
                item.Unit = user.DefaultUnit;
            }

            // An explicit unit id overrides the user's default unit, but only when the object
            // exists in this session.
            if (unitId != null)
            {
                Unit unit = unitOfWork.GetObjectByKey<Unit>(unitId);
                if (unit != null) item.Unit = unit;
            }

            if (fuzzyMatch != null)
            {
                if (fuzzyScheme != null)
                {
                    // For New, a NewAt detail is also accepted, and whichever of the two comes
                    // first in the kit wins.
                    if (fuzzyMatch.Value == FuzzyTypeMatch.New)
                    {
                        FuzzyTypeKitDetail fuzzyTypeDetail = fuzzyScheme.FuzzyTypeKitDetailCollection.FirstOrDefault(x => x.FuzzyType != null && (x.FuzzyType.FuzzyTypeMatch == FuzzyTypeMatch.New || x.FuzzyType.FuzzyTypeMatch == FuzzyTypeMatch.NewAt));
                        if (fuzzyTypeDetail != null) item.FuzzyType = fuzzyTypeDetail.FuzzyType;
                    }
                    else if (fuzzyMatch.Value == FuzzyTypeMatch.Fuzzy || fuzzyMatch.Value == FuzzyTypeMatch.FuzzyInternal)
                    {
                        // The first try needs the kit band to equal the analysis band exactly.
                        FuzzyTypeKitDetail fuzzyTypeDetail_Fuzzy = fuzzyScheme.FuzzyTypeKitDetailCollection.FirstOrDefault(x => x.FuzzyType != null && x.FuzzyType.FuzzyTypeMatch == fuzzyMatch && x.FuzzyType.MatchValueMin == matchMin && x.FuzzyType.MatchValueMax == matchMax);
                        if (fuzzyTypeDetail_Fuzzy != null)
                        {
                            item.FuzzyType = fuzzyTypeDetail_Fuzzy.FuzzyType;
                        }
                        else
                        {
                            // The second try accepts a kit band lying inside the analysis band.
                            // For example, analysis 75–84 accepts a kit band 75–79 but not 70–84.
                            fuzzyTypeDetail_Fuzzy = fuzzyScheme.FuzzyTypeKitDetailCollection.FirstOrDefault(x => x.FuzzyType != null && x.FuzzyType.FuzzyTypeMatch == fuzzyMatch && x.FuzzyType.MatchValueMin >= matchMin && x.FuzzyType.MatchValueMax <= matchMax);
                            if (fuzzyTypeDetail_Fuzzy != null)
                            {
                                item.FuzzyType = fuzzyTypeDetail_Fuzzy.FuzzyType;
                            }
                        }
                    }
                    else
                    {
                        FuzzyTypeKitDetail fuzzyTypeDetail = fuzzyScheme.FuzzyTypeKitDetailCollection.FirstOrDefault(x => x.FuzzyType != null && x.FuzzyType.FuzzyTypeMatch == fuzzyMatch);
                        if (fuzzyTypeDetail != null) item.FuzzyType = fuzzyTypeDetail.FuzzyType;
                    }
                }

                // When the kit gives nothing, or there is no kit, any stored fuzzy type of the
                // same match kind is used. For Fuzzy this still needs the exact band, while
                // FuzzyInternal takes the first of its kind.
                if (item.FuzzyType == null)
                {
                    IQueryable<FuzzyType> query = unitOfWork.Query<FuzzyType>().Where(x => x.FuzzyTypeMatch == fuzzyMatch);

                    if (fuzzyMatch == FuzzyTypeMatch.Fuzzy)
                    {
                        item.FuzzyType = query.FirstOrDefault(x => x.MatchValueMin == matchMin && x.MatchValueMax == matchMax);
                    }
                    else
                    {
                        item.FuzzyType = query.FirstOrDefault();
                    }
                }
            }

            // Source and target are resolved by display name and ISO code. Guid.Empty means no
            // combination was found, and the line then keeps no language pair.
            Guid langCombinationId = Helpers.GetLanguageCombination(source.DisplayName, source.IsoAbbreviation, target.DisplayName, target.IsoAbbreviation);
            if (langCombinationId != Guid.Empty)
            {
                LanguageCombination langCombination = unitOfWork.GetObjectByKey<LanguageCombination>(langCombinationId, true);
                if (langCombination != null)
                {
                    item.LanguagePair = langCombination;
                }
            }

            // The line is added even when the fuzzy type, unit or language pair could not be
            // resolved. Grouping then treats the nulls as part of its key.
            result.Add(item);
        }
    }
}
