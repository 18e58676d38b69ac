/*
 * Payment and delivery states of an invoice; DataAnnotations Display names give readable labels
 * such as Partially paid, and declaration order fixes the values 0 to 5.
 */
using System.ComponentModel.DataAnnotations;

namespace EltaRix.Model.Enum {
    public enum InvoiceStatus {
        [Display(Name = "Created")]
        Created,

        [Display(Name = "Sent")]
        Sent,

        [Display(Name = "Partially paid")]
        PartiallyPaid,

        [Display(Name = "Paid")]
        Paid,

        [Display(Name = "Partially rejected")]
        PartiallyRejected,

        [Display(Name = "Rejected")]
        Rejected

    }
}
