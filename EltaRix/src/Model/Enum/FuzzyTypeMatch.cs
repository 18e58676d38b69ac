/*
 * Names nine match categories; declaration order fixes their default integer values, 0 to 8.
 */
using System;

namespace EltaRix.Model.Enum {
    public enum FuzzyTypeMatch {
        New,
        Fuzzy,
        Repetitions,
        CrossRepetitions,
        InContext,
        Exact,
        Perfect,
        NewAt,
        FuzzyInternal
    }
}
