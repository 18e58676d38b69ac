/*
 * Checks how HelpersAnalysisCalculations.PrepareAnalysisCalculations turns the analysis reports of
 * Studio projects into billing lines. Each test builds a project file with the Project helper. It
 * then calls the preparation through Lines, varying the count mode, time mode, unit mode and fuzzy
 * scheme. The expected results are one line per match category in counts mode and one line per
 * project in weighted mode. The time modes are expected to add an hours line built from the
 * project's tracked minutes. All tests share the "Database" collection, so they see the units,
 * services and match types that the started database holds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using EltaRix.HelpersUI;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;
using EltaRix.NonPersistent;
using Xunit;

namespace Tests
{
    /// <summary>HelpersAnalysisCalculations.PrepareAnalysisCalculations on stand-in Studio projects.</summary>
    [Collection("Database")]
    public class BillingLineTests
    {
        /// <summary>
        /// Passes null as the second argument and the Characters unit's id as the last one. The
        /// conversion test instead passes null in that position and adds a target unit and a size.
        /// </summary>
        static List<CalculationItem> Lines(UnitOfWork uow, int mode, int timeMode, int unitMode, FuzzyTypeKit scheme, params TradosProjectDomain[] projects) =>
            HelpersAnalysisCalculations.PrepareAnalysisCalculations(uow, null, scheme, projects.ToList(), mode, timeMode, unitMode,
                uow.Query<Unit>().First(x => x.Name == "Characters").Id);

        /// <summary>
        /// The PO number reaches each line's description as "name / PO-7", which the description
        /// assertions rely on.
        /// </summary>
        static TradosProjectDomain Project(string name) =>
            new TradosProjectDomain { FilePath = StudioProjects.Create(name, StudioProjects.Report, "de-DE"), PONumber = "PO-7" };

        [Fact]
        public void CountsModeGivesALinePerCategoryWithTheSchemesTypes()
        {
            using (var uow = new UnitOfWork())
            {
                // Mode, time mode and unit mode are all 0 and no scheme is given, so the lines are
                // word counts with no hours.
                var lines = Lines(uow, 0, 0, 0, null, Project("Counts"));

                // ToDictionary also fails the test if two lines share a match type name.
                var byType = lines.ToDictionary(x => x.FuzzyType.Name, x => x.Quantity);
                Assert.Equal(new Dictionary<string, decimal> { ["No match"] = 100, ["100%"] = 30, ["Context Match"] = 20, ["Perfect Match"] = 10,
                    ["Repetitions"] = 20, ["50% - 74%"] = 8, ["75% - 84%"] = 12, ["95% - 99%"] = 40 }, byType);
                Assert.All(lines, x => Assert.Equal("Counts / PO-7", x.Description));
                Assert.All(lines, x => Assert.Equal("Words", x.Unit.Name));
                Assert.All(lines, x => Assert.Equal("Translation", x.WorkType.Name));
                Assert.Equal("en-US", lines[0].LanguagePair.LanguageSource.Iso);
                Assert.Equal("de-DE", lines[0].LanguagePair.LanguageTarget.Iso);
            }
        }

        [Fact]
        public void LaterAnalysisReportsAreNotBilled()
        {
            using (var uow = new UnitOfWork())
            {
                var project = Project("Reanalysed");
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(project.FilePath), "Reports", "Analyze Files en-US_de-DE 2.xml"),
                    StudioProjects.Report.Replace("new words='100'", "new words='1'"));

                // The second report cuts new words to 1 but is ignored, so the quantity stays the
                // 100 of the first report.
                Assert.Equal(100, Lines(uow, 0, 0, 0, null, project).Single(x => x.FuzzyType.Name == "No match").Quantity);
            }
        }

        [Fact]
        public void WeightedModeGivesOneLineWithTheSchemesFactors()
        {
            using (var uow = new UnitOfWork())
            {
                // Single fails unless all categories fold into exactly one line. The expected sum
                // leaves out Perfect Match and Context Match, which weigh nothing here, so the
                // total is 153.
                var line = Lines(uow, 1, 0, 0, null, Project("Weighted")).Single();

                // 100 new + 30 exact at 30% + 20 repetitions at 30% + 8 + 12 at 80% + 40 at 50%.
                Assert.Equal(100 + 9 + 6 + 8 + 10 + 20, line.Quantity);
                // A weighted line covers several categories, so it carries no match type.
                Assert.Null(line.FuzzyType);
            }
        }

        [Fact]
        public void CharactersBothUnitsAndConversion()
        {
            using (var uow = new UnitOfWork())
            {
                var project = Project("Characters");
                // Unit mode 1 counts characters: the No match category holds 500 characters
                // against its 100 words.
                var characters = Lines(uow, 0, 0, 1, null, project);
                Assert.Equal(500, characters.Single(x => x.FuzzyType.Name == "No match").Quantity);
                Assert.All(characters, x => Assert.Equal("Characters", x.Unit.Name));

                // Unit mode 2 adds words and characters together: 500 + 100 gives 600.
                var both = Lines(uow, 0, 0, 2, null, project);
                Assert.Equal(600, both.Single(x => x.FuzzyType.Name == "No match").Quantity);

                var flatRate = uow.Query<Unit>().First(x => x.Name == "Flat rate");
                // The eighth argument is null here, and the last two give the unit to convert into
                // and its size of 250 characters.
                var converted = HelpersAnalysisCalculations.PrepareAnalysisCalculations(uow, null, null, new List<TradosProjectDomain> { project }, 0, 0, 1, null, flatRate.Id, 250);
                // 500 characters make 2 pages of 250; 200 characters of 95% - 99% make none.
                Assert.Equal(2, converted.Single(x => x.FuzzyType.Name == "No match").Quantity);
                // A category that converts to zero units yields no line at all.
                Assert.DoesNotContain(converted, x => x.FuzzyType.Name == "95% - 99%");
                Assert.All(converted, x => Assert.Same(flatRate, x.Unit));
            }
        }

        [Fact]
        public void TimeTrackerModesAddHourLines()
        {
            using (var uow = new UnitOfWork())
            {
                var project = Project("Timed");
                var proofreading = uow.Query<Service>().First(x => x.Name == "Proofreading");
                // The 95 proofreading minutes become the hours line: 95 / 60 is 1.583, kept as
                // 1.58.
                project.TotalMins.Add(new TradosProjectDomainTime { ServiceType = proofreading, TotalMins = 95 });

                // Time mode 1 appends the hours line after the eight count lines, so it is the
                // last of nine.
                var withCounts = Lines(uow, 0, 1, 0, null, project);
                Assert.Equal(9, withCounts.Count);
                var hours = withCounts.Last();
                Assert.Equal(1.58m, hours.Quantity);
                Assert.Equal("Hours", hours.Unit.Name);
                Assert.Same(proofreading, hours.WorkType);

                // Time mode 2 gives the hours line alone.
                Assert.Equal(1.58m, Lines(uow, 0, 2, 0, null, project).Single().Quantity);
            }
        }

        [Fact]
        public void EachSelectedProjectGivesItsLinesOnceAndUnlistedProjectsAreSkipped()
        {
            using (var uow = new UnitOfWork())
            {
                // No file is created at this path, so this project has no report to read.
                var unlisted = new TradosProjectDomain { FilePath = Path.Combine(Path.GetTempPath(), "Gone.sdlproj") };
                var lines = Lines(uow, 1, 0, 0, null, Project("First"), unlisted, Project("Second"));

                // Lines follow the input order, and the missing project contributes nothing.
                // Weighted mode keeps one line per project.
                Assert.Equal(new[] { "First / PO-7", "Second / PO-7" }, lines.Select(x => x.Description));
            }
        }

        [Fact]
        public void CategoryMissingFromTheSchemeTakesAStoredTypeOfThatCategory()
        {
            using (var uow = new UnitOfWork())
            {
                // The scheme holds a single no-match type at factor 100 and no exact-match type.
                var scheme = new FuzzyTypeKit(uow) { Name = "New words only" };
                scheme.FuzzyTypeKitDetailCollection.Add(new FuzzyTypeKitDetail(uow) { FuzzyType = uow.Query<FuzzyType>().First(x => x.Name == "No match/AT"), Factor = 100 });
                uow.CommitChanges();

                // The 30 exact-match words still get their own line, which the quantity picks out.
                var exact = Lines(uow, 0, 0, 0, scheme, Project("Fallback")).Single(x => x.Quantity == 30);
                Assert.Equal(FuzzyTypeMatch.Exact, exact.FuzzyType.FuzzyTypeMatch);
            }
        }
    }
}
