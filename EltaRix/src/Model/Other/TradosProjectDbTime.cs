/*
 * Records one block of tracked work on a project, with its service type and language pair. The
 * DateStart, DateEnd and Duration setters form a chain. Setting either date while DateEnd has a
 * value recomputes Duration in whole minutes, and setting Duration then recomputes the parent
 * project's TotalTime. Every step is skipped while XPO is loading, saving, invalidating or
 * deleting the object, so stored values are read back unchanged. DurationTime formats the raw span
 * between the two dates for display.
 */
using DevExpress.Xpo;
using System;
using System.Linq;
using DevExpress.Xpo.Metadata;
using EltaRix.Model.Spr;
using EltaRix.Model.Doc;
using EltaRix.Model.Enum;

namespace EltaRix.Model.Other
{
    /// <summary>
    /// With optimistic locking off, no lock column is checked, so concurrent saves of the same
    /// entry do not raise lock conflicts and the last save wins.
    /// </summary>
    [OptimisticLocking(false)]
    public class TradosProjectDbTime : XPBaseObject
    {
        public TradosProjectDbTime(Session session) : base(session) { }
        private Guid fId;
        [Key(true)]
        public Guid Id { get => fId; set => SetPropertyValue("Id", ref fId, value); }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            this.Id = XpoDefault.NewGuid();
        }

        private TradosProjectDb fProject;
        [Association, DisplayName("Project")]
        public TradosProjectDb Project { get => fProject; set => SetPropertyValue("Project", ref fProject, value); }


        private Service fServiceType;
        [Association]
        [DisplayName("Service type")]
        public Service ServiceType { get => fServiceType; set => SetPropertyValue("ServiceType", ref fServiceType, value); }

        private LanguageCombination fLanguagePair;
        [Association, DisplayName("Language")]
        public LanguageCombination LanguagePair { get => fLanguagePair; set => SetPropertyValue("LanguagePair", ref fLanguagePair, value); }

        private DateTime fDateStart;
        [DisplayName("Start time")]
        public DateTime DateStart
        {
            get { return fDateStart; }
            set
            {
                SetPropertyValue("DateStart", ref fDateStart, value);
                // The new start is used directly, because fDateStart has already been set.
                // Example: end 11:29:40 minus start 10:00:00 gives 89.67 minutes, which becomes
                // 90. Math.Round rounds halves to even, so 88.5 gives 88.
                if (DateEnd.HasValue && !IsLoading && !IsSaving && !IsInvalidated && !IsDeleted)
                {
                    Duration = (int)Math.Round((DateEnd.Value - value).TotalMinutes, 0);
                    
                }
           }
        }

        private DateTime? fDateEnd;
        [DisplayName("End time")]
        public DateTime? DateEnd
        {
            get { return fDateEnd; }
            set
            {
                SetPropertyValue("DateEnd", ref fDateEnd, value);
                // Setting DateEnd to null leaves Duration at its previous value.
                if (value.HasValue && !IsLoading && !IsSaving && !IsInvalidated && !IsDeleted)
                {
                    Duration = (int)Math.Round((value.Value - DateStart).TotalMinutes, 0);

                }
            }
        }

        private int fDuration;
        [DisplayName("Duration, minutes")]
        public int Duration
        {
            get { return fDuration; }
            set {
                SetPropertyValue("Duration", ref fDuration, value);

                // Setting Project itself does not run this sum, so a project's total only changes
                // when some entry's Duration is set.
                if (!IsLoading && !IsSaving && !IsInvalidated && !IsDeleted && Project != null)
                {
                    // This entry's new Duration is already stored before the sum runs, so the
                    // total includes it if the entry is in the project's collection. Example:
                    // entries of 30, 45 and 90 give TotalTime 165.
                    Project.TotalTime = Project.TradosProjectDbTimeCollection.Sum(x => x.Duration);
                }
            }
        }
        public string DurationTime
        {
            get
            {
                // The "hh" custom format shows only the hours component (0–23), so a 25-hour span
                // prints as 01:00:00. A negative span prints without a sign.
                if (!DateEnd.HasValue)
                    return string.Empty;
                else
                    return (DateEnd.Value - DateStart).ToString(@"hh\:mm\:ss");
            }
        }
    }
}
