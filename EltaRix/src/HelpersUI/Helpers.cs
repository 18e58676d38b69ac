/*
 * Static helpers that seed, clear and query the application's XPO database, plus a few string and
 * path utilities. The database holds one user record: the first User row is read as that record.
 * CreateUser fills in its defaults and adds any missing reference data (currencies, fuzzy match
 * types, units, services), and ClearUserData deletes that data again. GetCustomerDefaultRate looks
 * up a price by scoring stored rates against the requested attributes, then scales it by a fuzzy
 * factor from a kit chosen through the same fallback chain that GetDefaultFuzzyKit uses. Methods
 * that open their own Session keep their work inside it, while the rate and kit lookups use the
 * caller's session.
 */
using EltaRix.Model;
using EltaRix.Model.Doc;
using EltaRix.Model.Enum;
using EltaRix.Model.Spr;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EltaRix.HelpersUI
{
    /// <summary>
    /// Various utilities for use within the program
    /// </summary>
    public static class Helpers
    {

        /// <summary>
        /// Returns the base directory of the current AppDomain, which is the folder the program's
        /// assemblies are resolved from, not the process's current working directory.
        /// </summary>
        public static string GetAppPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>
        /// Extension form of a null-or-whitespace test: null and empty strings count as whitespace,
        /// so both return true.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string theString)
        {
            // A null string skips the loop and falls through to the final true.
            if (null != theString)
            {
                // Stops at the first character that is not whitespace, so "  a" returns false
                // after three checks while "\t\n" scans to the end.
                foreach (char theChar in theString)
                {
                    if (!Char.IsWhiteSpace(theChar))
                        return false;
                }
            }

            // Reached for null, empty, or all-whitespace input.
            return true;
        }

        /// <summary>
        /// Shortens a string to at most maxLength characters by keeping its start, e.g. "abcdef"
        /// with 3 gives "abc" and "ab" with 3 gives "ab".
        /// </summary>
        public static string Truncate(this string value, int maxLength)
        {
            // Null and empty strings are returned unchanged, whatever maxLength is.
            if (string.IsNullOrEmpty(value)) return value;
            // A negative maxLength on a non-empty string fails the length test and reaches
            // Substring, which throws ArgumentOutOfRangeException.
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Removes the business data and currencies and resets the user's default references, while
        /// keeping the user record itself. It works in two committed steps inside one session:
        /// first the user is updated, then every listed type is deleted.
        /// </summary>
        public static void ClearUserData()
        {
            using var session = new Session();
            // Loads all User rows into memory and takes the first, which is the row the rest of
            // the program treats as the single user.
            var user = new XPQuery<User>(session).ToList().FirstOrDefault();
            if (user != null)
            {
                // These references on the user point at currency, fuzzy kit, tax and service
                // objects. Clearing and saving them first means the user row no longer refers to
                // the currency, kit and tax rows deleted below.
                user.Currency = null;
                user.DefaultFuzzyTypeSet = null;
                user.DefaultTax1 = null;
                user.DefaultTax2 = null;
                user.DefaultServiceType = null;
                user.Save();
            }
            // Commits the user changes before any deletion starts.
            session.CommitTransaction();
            try
            {
                // Physically removes objects already marked as deleted. Any exception here is
                // swallowed so that a failed purge does not stop the deletions that follow.
                session.PurgeDeletedObjects();
            }
            catch { }
            // Each call deletes every object of one type. The order puts invoices, quotes and
            // rates ahead of customers, language combinations ahead of languages, the fuzzy kit
            // ahead of fuzzy types, and units and currencies last.
            session.Delete(new XPQuery<Invoice>(session));
            session.Delete(new XPQuery<Quote>(session));
            session.Delete(new XPQuery<CustomerDefaultRate>(session));
            session.Delete(new XPQuery<DefaultPrice>(session));
            session.Delete(new XPQuery<Customer>(session));
            session.Delete(new XPQuery<LanguageCombination>(session));
            session.Delete(new XPQuery<Language>(session));
            session.Delete(new XPQuery<FuzzyTypeKit>(session));
            session.Delete(new XPQuery<FuzzyType>(session));
            session.Delete(new XPQuery<Tax>(session));
            session.Delete(new XPQuery<Unit>(session));
            session.Delete(new XPQuery<Currency>(session));
            // Commits all of the deletions above together.
            session.CommitTransaction();
        }

        /// <summary>
        /// Create the user account record in the database
        /// </summary>
        public static void CreateUser()
        {
            // Sets up the user record and the default reference data. Each currency, fuzzy type,
            // unit and service is looked up by name and created only if it is missing, so repeated
            // calls reuse those rows. The fuzzy kit and its details are the exception: they are
            // built fresh on every call.
            using (var session = new Session())
            {
                // Reuses the existing user if there is one; otherwise a new one is created in this
                // session.
                var user = new XPQuery<User>(session).FirstOrDefault();

                if (user == null)
                    user = new User(session);

                // These display and timer settings overwrite whatever the user had, on every call.
                user.SetInvoiceAccent = "Blue";
                user.SetInvoiceVariant = "Invoice v1";
                user.InvoiceNumberFormat = "{0:d4}";
                user.InvoiceSetSubscription = "Thank you for your business!";
                user.StopTimerInactivityMinutes = 10;
                user.Save();

                Currency currency;
                var currencyXp = new XPQuery<Currency>(session);
                // "USD" becomes the user's currency only when it is created here. If it already
                // exists, user.Currency is left as it was.
                var existingCurrency = currencyXp.FirstOrDefault(x => x.Name == "USD");
                if (existingCurrency == null)
                {
                    currency = new Currency(session);
                    currency.Id = Guid.NewGuid();
                    currency.Name = "USD";
                    currency.Symbol = "$";
                    // Assigned in memory only; it is persisted by the user.Save calls further
                    // down.
                    user.Currency = currency;
                    currency.Save();
                }

                existingCurrency = currencyXp.FirstOrDefault(x => x.Name == "EUR");
                if (existingCurrency == null)
                {
                    currency = new Currency(session);
                    currency.Id = Guid.NewGuid();
                    currency.Name = "EUR";
                    currency.Symbol = "€";
                    currency.Save();
                }

                existingCurrency = currencyXp.FirstOrDefault(x => x.Name == "GBP");
                if (existingCurrency == null)
                {
                    currency = new Currency(session);
                    currency.Id = Guid.NewGuid();
                    currency.Name = "GBP";
                    currency.Symbol = "£";
                    currency.Save();
                }

                //Set up default fuzzy match kit and set

                var fuzzy = new XPQuery<FuzzyType>(session);

                // Unlike the name lookups elsewhere in this method, a new kit named "Default" is
                // created on every call and replaces the user's default set. Earlier kits and
                // their details stay in the database.
                var defaultFuzzyKit = new FuzzyTypeKit(session);
                defaultFuzzyKit.Id = Guid.NewGuid();
                defaultFuzzyKit.Name = "Default";
                user.DefaultFuzzyTypeSet = defaultFuzzyKit;

                // The steps from here to the kit save repeat one pattern for each of the eleven
                // match bands: find or create the FuzzyType by name, then add a new kit detail
                // that carries its factor.
                var fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "No match");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "No match";
                    // "No match" and "No match/AT" both use sort order 1; the numbered bands that
                    // follow continue from 2.
                    fuzzyType.SortOrder = 1;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.New;
                    fuzzyType.Save();
                }

                // A detail links one fuzzy type to a percentage Factor. GetCustomerDefaultRate
                // computes rate * Factor / 100, so a factor of 100 keeps the full rate.
                var fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                fuzzyKit.Factor = 100;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "No match/AT");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "No match/AT";
                    fuzzyType.SortOrder = 1;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.NewAt;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                fuzzyKit.Factor = 100;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "50% - 74%");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "50% - 74%";
                    fuzzyType.SortOrder = 2;
                    // MatchValueMin and MatchValueMax give the inclusive percent range named by
                    // the band, here 50 to 74. Adjacent bands do not overlap (74 then 75).
                    fuzzyType.MatchValueMin = 50;
                    fuzzyType.MatchValueMax = 74;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.Fuzzy;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                fuzzyKit.Factor = 100;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "75% - 84%");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "75% - 84%";
                    fuzzyType.SortOrder = 3;
                    fuzzyType.MatchValueMin = 75;
                    fuzzyType.MatchValueMax = 84;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.Fuzzy;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                // A factor of 80 charges 80 percent of the base rate, e.g. 0.10 per word becomes
                // 0.08.
                fuzzyKit.Factor = 80;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "85% - 94%");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "85% - 94%";
                    fuzzyType.SortOrder = 4;
                    fuzzyType.MatchValueMin = 85;
                    fuzzyType.MatchValueMax = 94;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.Fuzzy;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                fuzzyKit.Factor = 80;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "95% - 99%");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "95% - 99%";
                    fuzzyType.SortOrder = 5;
                    fuzzyType.MatchValueMin = 95;
                    fuzzyType.MatchValueMax = 99;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.Fuzzy;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                // Matches of 95 to 99 percent are charged at half rate.
                fuzzyKit.Factor = 50;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "100%");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "100%";
                    fuzzyType.SortOrder = 6;
                    fuzzyType.MatchValueMin = 100;
                    fuzzyType.MatchValueMax = 100;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.Exact;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                // The 100% band and both repetition types share a factor of 30, e.g. a rate of
                // 0.10 becomes 0.03.
                fuzzyKit.Factor = 30;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "Cross-file repetitions");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "Cross-file repetitions";
                    fuzzyType.SortOrder = 7;
                    fuzzyType.MatchValueMin = 100;
                    fuzzyType.MatchValueMax = 100;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.CrossRepetitions;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                fuzzyKit.Factor = 30;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "Repetitions");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "Repetitions";
                    fuzzyType.SortOrder = 8;
                    fuzzyType.MatchValueMin = 100;
                    fuzzyType.MatchValueMax = 100;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.Repetitions;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                fuzzyKit.Factor = 30;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "Context Match");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "Context Match";
                    fuzzyType.SortOrder = 9;
                    fuzzyType.MatchValueMin = 100;
                    fuzzyType.MatchValueMax = 100;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.InContext;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                // Context and perfect matches have a factor of 0, which makes the computed price
                // zero.
                fuzzyKit.Factor = 0;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                fuzzyType = fuzzy.FirstOrDefault(x => x.Name == "Perfect Match");
                if (fuzzyType == null)
                {
                    fuzzyType = new FuzzyType(session);
                    fuzzyType.Id = Guid.NewGuid();
                    fuzzyType.Name = "Perfect Match";
                    fuzzyType.SortOrder = 10;
                    fuzzyType.MatchValueMin = 100;
                    fuzzyType.MatchValueMax = 100;
                    fuzzyType.Predefined = true;
                    fuzzyType.FuzzyTypeMatch = FuzzyTypeMatch.Perfect;
                    fuzzyType.Save();
                }

                fuzzyKit = new FuzzyTypeKitDetail(session);
                fuzzyKit.Id = Guid.NewGuid();
                fuzzyKit.FuzzyType = fuzzyType;
                fuzzyKit.Factor = 0;
                fuzzyKit.Save();
                defaultFuzzyKit.FuzzyTypeKitDetailCollection.Add(fuzzyKit);

                // The kit is saved only after all of its details have been added. Each detail was
                // already saved on its own when it was created.
                defaultFuzzyKit.Save();

                var unit = new XPQuery<Unit>(session);
                // "Words" is looked up or created first because it becomes the user's default unit
                // just below. The other units are only made sure to exist.
                var defaultUnit = unit.FirstOrDefault(x => x.Name == "Words");
                if (defaultUnit == null)
                {
                    defaultUnit = new Unit(session);
                    defaultUnit.Id = Guid.NewGuid();
                    defaultUnit.Name = "Words";
                    defaultUnit.Save();
                }

                // Saving here also persists the earlier in-memory assignments to the user, such as
                // the currency and the default fuzzy set.
                user.DefaultUnit = defaultUnit;
                user.Save();

                defaultUnit = unit.FirstOrDefault(x => x.Name == "Hours");
                if (defaultUnit == null)
                {
                    defaultUnit = new Unit(session);
                    defaultUnit.Id = Guid.NewGuid();
                    defaultUnit.Name = "Hours";
                    defaultUnit.Save();
                }

                defaultUnit = unit.FirstOrDefault(x => x.Name == "Flat rate");
                if (defaultUnit == null)
                {
                    defaultUnit = new Unit(session);
                    defaultUnit.Id = Guid.NewGuid();
                    defaultUnit.Name = "Flat rate";
                    defaultUnit.Save();
                }

                defaultUnit = unit.FirstOrDefault(x => x.Name == "Characters");
                if (defaultUnit == null)
                {
                    defaultUnit = new Unit(session);
                    defaultUnit.Id = Guid.NewGuid();
                    defaultUnit.Name = "Characters";
                    defaultUnit.Save();
                }

                // "Translation" is looked up or created first because it becomes the user's
                // default service type. The remaining services are only made sure to exist.
                var s = new XPQuery<Service>(session);
                var ts = s.FirstOrDefault(x => x.Name == "Translation");
                if (ts == null)
                {
                    ts = new Service(session);
                    ts.Id = Guid.NewGuid();
                    ts.Name = "Translation";
                    ts.Save();
                }

                user.DefaultServiceType = ts;
                user.Save();

                ts = s.FirstOrDefault(x => x.Name == "Proofreading");
                if (ts == null)
                {
                    ts = new Service(session);
                    ts.Id = Guid.NewGuid();
                    ts.Name = "Proofreading";
                    ts.Save();
                }

                ts = s.FirstOrDefault(x => x.Name == "DTP");
                if (ts == null)
                {
                    ts = new Service(session);
                    ts.Id = Guid.NewGuid();
                    ts.Name = "DTP";
                    ts.Save();
                }

                ts = s.FirstOrDefault(x => x.Name == "Editing");
                if (ts == null)
                {
                    ts = new Service(session);
                    ts.Id = Guid.NewGuid();
                    ts.Name = "Editing";
                    ts.Save();
                }
            }
        }


        /// <summary>
        /// Returns the price for the given attributes, or null when no rate applies.
        /// Customer-specific rates are searched first and the general default prices only if none
        /// qualify. The date takes part only in the year check.
        /// </summary>
        public static decimal? GetCustomerDefaultRate(Session session, Customer customer, Currency currency, FuzzyTypeKit fuzzyTypeSet, FuzzyType fuzzyType, Unit unit, Service workType, LanguageCombination languageCombination, Specialization workField, DateTime date)
        {
            // Treats implausibly old dates as unset; for example default(DateTime), which has year
            // 1, returns null.
            if (date.Year < 1800)
                return null;

            // No user record means there is no final fallback kit, so the method returns null.
            var user = new XPQuery<User>(session).FirstOrDefault();
            if (user == null)
                return null;

            // Both a work type and a customer are required. The work type's Id is read in the
            // filter below.
            if (workType == null || customer == null) return null;

            // All rates and default prices are loaded into memory, and the filtering and scoring
            // below run on these arrays.
            var customerRates = new XPQuery<CustomerDefaultRate>(session).ToArray();
            var defaultPrices = new XPQuery<DefaultPrice>(session).ToArray();

            // A factor of 100 means no discount. It stays at 100 when no fuzzy type is given or
            // the chosen kit has no detail for that type.
            var fuzzyFactor = 100m;
            // The kit is taken from the first non-null source in this order: the explicit
            // argument, the customer's default, the user's default, any kit named "Default", then
            // any kit at all.
            var fuzzyKit = fuzzyTypeSet;
            if (fuzzyKit == null)
                fuzzyKit = customer.DefaultFuzzyTypeSet;
            if (fuzzyKit == null)
                fuzzyKit = user.DefaultFuzzyTypeSet;
            if (fuzzyKit == null)
                fuzzyKit = new XPQuery<FuzzyTypeKit>(session).FirstOrDefault(x => x.Name == "Default");
            if (fuzzyKit == null)
                fuzzyKit = new XPQuery<FuzzyTypeKit>(session).FirstOrDefault();
            // Fuzzy types are matched by Id here, so an equal type loaded elsewhere still finds
            // its detail in the kit.
            if (fuzzyType != null && fuzzyKit != null)
            {
                var fuzzy = fuzzyKit.FuzzyTypeKitDetailCollection.FirstOrDefault(x => x.FuzzyType != null && x.FuzzyType.Id == fuzzyType.Id);
                if (fuzzy != null)
                    fuzzyFactor = fuzzy.Factor;
            }

            if (customer != null)
            {
                // Keeps this customer's rates that match at least one of four attributes: work
                // type by Id, unit, currency or language combination. Because && binds tighter
                // than ||, each pair is one alternative.
                var crates = customerRates
                    .Where(x => x.Customer == customer)
                    .Where(x => x.WorkType != null && x.WorkType.Id == workType.Id || x.Unit != null && x.Unit == unit || x.Currency != null && x.Currency == currency || x.LanguageCombination != null && x.LanguageCombination == languageCombination)
                    .ToList();

                if (crates.Count > 0)
                {
                    // Weights: currency 3, work type 2, and fuzzy type, unit and language pair 1
                    // each, for a maximum of 8. In this branch a null on both sides also counts as
                    // a match, e.g. a rate with no currency scores 3 when currency is null.
                    var scores = new Dictionary<CustomerDefaultRate, int>();
                    foreach (var candidate in crates)
                    {
                        var score = 0;
                        if (candidate.Currency == currency)
                            score = score + 3;
                        if (candidate.FuzzyType == fuzzyType)
                            score = score + 1;
                        if (candidate.WorkType == workType)
                            score = score + 2;
                        if (candidate.Unit == unit)
                            score = score + 1;
                        if (candidate.LanguageCombination == languageCombination)
                            score = score + 1;
                        
                        scores.Add(candidate, score);
                    }

                    // Highest score wins; on equal scores the order of the query results decides.
                    // Example: a rate matching work type, unit and language pair (2+1+1=4) beats
                    // one matching only the currency (3).
                    var rate = scores.OrderByDescending(x => x.Value).First().Key;
                    // A rate stored for the requested fuzzy type is used at full value, because
                    // the kit's discount would otherwise be applied twice.
                    if (rate.FuzzyType == fuzzyType)
                        fuzzyFactor = 100;
                    // Example: a rate of 0.12 with no fuzzy type, requested for a band whose kit
                    // factor is 80, returns 0.12 * 80 / 100 = 0.096. If the rate's own fuzzy type
                    // were that band, 0.12 would be returned.
                    return rate.RateValue * fuzzyFactor / 100;
                }
            }

            // Used only when no customer rate qualified. The filter is the same as for customer
            // rates except that the work type is compared with == rather than by Id. If nothing
            // matches, the method returns null.
            var defRates = defaultPrices.Where(x => x.WorkType != null && x.WorkType == workType || x.Unit != null && x.Unit == unit || x.Currency != null && x.Currency == currency || x.LanguageCombination != null && x.LanguageCombination == languageCombination).ToList();
            if (defRates.Count == 0)
                return null;

            var priceScores = new Dictionary<DefaultPrice, int>();
            foreach (var candidate in defRates)
            {
                var score = 0;
                // Unlike the customer branch, currency, work type, unit and language pair score
                // only when the stored value is non-null. Fuzzy type still scores on null == null.
                if (candidate.Currency != null && candidate.Currency == currency)
                    score = score + 3;
                if (candidate.FuzzyType == fuzzyType)
                    score = score + 1;
                if (candidate.WorkType != null && candidate.WorkType == workType)
                    score = score + 2;
                if (candidate.Unit != null && candidate.Unit == unit)
                    score = score + 1;
                if (candidate.LanguageCombination != null && candidate.LanguageCombination == languageCombination)
                    score = score + 1;

                priceScores.Add(candidate, score);
            }
            // Picks the highest score in the same way as the customer branch, and the same
            // full-value rule for the fuzzy type then applies.
            var price = priceScores.OrderByDescending(x => x.Value).First().Key;
            if (price.FuzzyType == fuzzyType)
                fuzzyFactor = 100;
            return price.RateValue * fuzzyFactor / 100;

        }

        /// <summary>
        /// Returns the fuzzy kit to use for a customer by the same fallback chain as the rate
        /// lookup: the customer's default, the user's default, a kit named "Default", then any kit.
        /// The result is null only when no kit exists at all. A null customer skips the first step.
        /// </summary>
        public static FuzzyTypeKit GetDefaultFuzzyKit(Session session, Customer customer)
        {
            FuzzyTypeKit fuzzyKit = null;
            if (customer != null)
                fuzzyKit = customer.DefaultFuzzyTypeSet;
            if (fuzzyKit != null)
                return fuzzyKit;

            // Reached when the customer is null or has no default set; with no user record this
            // step is skipped.
            var user = new XPQuery<User>(session).FirstOrDefault();
            if (user != null)
                fuzzyKit = user.DefaultFuzzyTypeSet;
            if (fuzzyKit != null)
                return fuzzyKit;

            fuzzyKit = new XPQuery<FuzzyTypeKit>(session).FirstOrDefault(x => x.Name == "Default");
            if (fuzzyKit != null)
                return fuzzyKit;

            // Last resort: the first kit in the database, whatever its name.
            fuzzyKit = new XPQuery<FuzzyTypeKit>(session).FirstOrDefault();
            return fuzzyKit;
        }

        /// <summary>
        /// Finds or creates the language pair for the given source and target ISO codes and returns
        /// its Id. Missing languages are created with the supplied names; names of existing
        /// languages are not changed.
        /// </summary>
        public static Guid GetLanguageCombination(string slName, string slIso, string tlName, string tlIso)
        {
            using (var session = new Session())
            {
                // Languages are matched by Iso on this in-memory list only, so the name arguments
                // play no part in lookup.
                var languages = session.QueryInTransaction<Language>().ToList();
                
                var language1 = languages.FirstOrDefault(x => x.Iso == slIso);
                
                if (language1 == null)
                {
                    language1 = new Language(session);
                    language1.Name = slName;
                    language1.Iso = slIso;
                    language1.Save();
                }

                // This lookup uses the list loaded above, so a language saved just now for the
                // source is not found here. The target is matched against the languages that
                // existed before the call.
                var language2 = languages.FirstOrDefault(x => x.Iso == tlIso);

                if (language2 == null)
                {
                    language2 = new Language(session);
                    language2.Name = tlName;
                    language2.Iso = tlIso;
                    language2.Save();
                }

                // Looks up the pair by the ISO codes of both ends rather than by the language
                // objects, so any stored languages carrying those codes match.
                var languageCombination = session.QueryInTransaction<LanguageCombination>().FirstOrDefault(x => x.LanguageSource != null && x.LanguageSource.Iso == slIso && x.LanguageTarget != null && x.LanguageTarget.Iso == tlIso);
                if (languageCombination == null)
                {
                    languageCombination = new LanguageCombination(session);
                    languageCombination.LanguageSource = language1;
                    languageCombination.LanguageTarget = language2;
                    languageCombination.Save();
                }

                // The Id is read from the found or new combination before the session is disposed.
                return languageCombination.Id;
            }
        }
    }
}
