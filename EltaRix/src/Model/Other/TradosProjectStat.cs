/*
 * Stores one set of Trados word and character counts as a persistent DevExpress XPO record owned
 * by a TradosProjectDb. Each count pair (words and characters) covers one match category: new,
 * exact, in-context exact, perfect and repetition. Fuzzy-match counts live in separate
 * TradosProjectStatFuzzy child records reached through an association collection. Every setter
 * goes through SetPropertyValue, so the owning Session sees each change and writes it on commit.
 */
using DevExpress.Xpo;
using System;
using System.ComponentModel;

namespace EltaRix.Model.Other
{
    /// <summary>
    /// XPBaseObject brings no key of its own, which is why Id is declared explicitly below.
    /// </summary>
    public class TradosProjectStat : XPBaseObject
    {
        /// <summary>
        /// The record belongs to the given Session, which tracks its changes and is the one that
        /// loads and saves it.
        /// </summary>
        public TradosProjectStat(Session session) : base(session) { }

        Guid fId;
        /// <summary>
        /// Key(true) makes XPO generate the Guid itself when a new record is first saved, so
        /// callers do not assign Id.
        /// </summary>
        [Key(true)]
        [Browsable(false)]
        public Guid Id
        {
            get { return fId; }
            // SetPropertyValue stores the value and raises a change notification, which marks the
            // object as modified in its session.
            set { SetPropertyValue(nameof(Id), ref fId, value); }
        }

        TradosProjectDb fTradosProjectDb;
        /// <summary>
        /// Browsable(false) hides the parent link from property grids, and Association pairs it
        /// with the parent's child collection so XPO keeps both ends in step.
        /// </summary>
        [Browsable(false)]
        [Association]
        public TradosProjectDb TradosProjectDb
        {
            get { return fTradosProjectDb; }
            set { SetPropertyValue(nameof(TradosProjectDb), ref fTradosProjectDb, value); }
        }

        DateTime fDate;
        [DevExpress.Xpo.DisplayName("Date of creation")]
        public DateTime Date
        {
            get { return fDate; }
            set { SetPropertyValue(nameof(Date), ref fDate, value); }
        }

        /// <summary>
        /// Every count is a plain int that reads as zero until it is set.
        /// </summary>
        int fNewWords;
        [DevExpress.Xpo.DisplayName("New words")]
        public int NewWords
        {
            get { return fNewWords; }
            set { SetPropertyValue(nameof(NewWords), ref fNewWords, value); }
        }

        int fNewCharacters;
        [DevExpress.Xpo.DisplayName("New characters")]
        public int NewCharacters
        {
            get { return fNewCharacters; }
            set { SetPropertyValue(nameof(NewCharacters), ref fNewCharacters, value); }
        }

        int fExactWords;
        [DevExpress.Xpo.DisplayName("Exact words")]
        public int ExactWords
        {
            get { return fExactWords; }
            set { SetPropertyValue(nameof(ExactWords), ref fExactWords, value); }
        }

        int fExactCharacters;
        [DevExpress.Xpo.DisplayName("Exact characters")]
        public int ExactCharacters
        {
            get { return fExactCharacters; }
            set { SetPropertyValue(nameof(ExactCharacters), ref fExactCharacters, value); }
        }

        int fInContextExactWords;
        [DevExpress.Xpo.DisplayName("In-context exact words")]
        public int InContextExactWords
        {
            get { return fInContextExactWords; }
            set { SetPropertyValue(nameof(InContextExactWords), ref fInContextExactWords, value); }
        }

        int fInContextExactCharacters;
        [DevExpress.Xpo.DisplayName("In-context exact characters")]
        public int InContextExactCharacters
        {
            get { return fInContextExactCharacters; }
            set { SetPropertyValue(nameof(InContextExactCharacters), ref fInContextExactCharacters, value); }
        }

        int fPerfectWords;
        [DevExpress.Xpo.DisplayName("Perfect words")]
        public int PerfectWords
        {
            get { return fPerfectWords; }
            set { SetPropertyValue(nameof(PerfectWords), ref fPerfectWords, value); }
        }

        int fPerfectCharacters;
        [DevExpress.Xpo.DisplayName("Perfect characters")]
        public int PerfectCharacters
        {
            get { return fPerfectCharacters; }
            set { SetPropertyValue(nameof(PerfectCharacters), ref fPerfectCharacters, value); }
        }

        int fRepetitionsWords;
        [DevExpress.Xpo.DisplayName("Repetition words")]
        public int RepetitionsWords
        {
            get { return fRepetitionsWords; }
            set { SetPropertyValue(nameof(RepetitionsWords), ref fRepetitionsWords, value); }
        }

        int fRepetitionCharacters;
        [DevExpress.Xpo.DisplayName("Repetition characters")]
        public int RepetitionCharacters
        {
            get { return fRepetitionCharacters; }
            set { SetPropertyValue(nameof(RepetitionCharacters), ref fRepetitionCharacters, value); }
        }

        [Association]
        [DevExpress.Xpo.DisplayName("Fuzzy matches")]
        public XPCollection<TradosProjectStatFuzzy> TradosProjectStatFuzzyCollection
        {
            // GetCollection loads the linked fuzzy rows on demand and, with no setter, rows are
            // added or removed through the returned collection.
            get { return GetCollection<TradosProjectStatFuzzy>(nameof(TradosProjectStatFuzzyCollection)); }
        }
    }
}
