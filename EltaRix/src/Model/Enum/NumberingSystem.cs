/*
 * Selects how numbers are assigned; Sequential is labelled Global, and PerClientCode is labelled
 * per customer code.
 */
using System.ComponentModel.DataAnnotations;

namespace EltaRix.Model.Enum {
    public enum NumberingSystem {
        [Display(Name = "Global")]
        Sequential,

        [Display(Name = "Per customer code")]
        PerClientCode
    }
}
