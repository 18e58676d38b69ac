/*
 * Plain in-memory shapes for a project record and its time totals; nothing here is persisted. Each
 * TradosProjectDomainTime holds the minutes for one service and language pair.
 */
using System;
using System.Collections.Generic;

namespace EltaRix.NonPersistent
{
   
    public class TradosProjectDomain
    {
        public TradosProjectDomain()
        {
            // Starting with an empty list keeps TotalMins non-null unless a caller replaces it.
            TotalMins = new List<TradosProjectDomainTime>();
        }

        public Guid Id { get; set; }
        public string FilePath { get; set; }
        public string PONumber { get; set; }
        public Guid? CustomerId { get; set; }
        public List<TradosProjectDomainTime> TotalMins { get; set; }
    }

    public class TradosProjectDomainTime
    {
        public Model.Spr.Service ServiceType { get; set; }
        public Model.Spr.LanguageCombination LanguagePair { get; set; }
        public int TotalMins { get; set; }
    }
}
