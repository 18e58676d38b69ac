/*
 * Quote states, labelled through the DevExpress.Xpo DisplayName attribute; the Cancelled member is
 * displayed with the spelling Canceled.
 */
using System;
using DevExpress.Xpo;

namespace EltaRix.Model.Enum {
    public enum QuoteStatus {
        [DisplayName("Prepare")]
        Prepare,

        [DisplayName("Sent")]
        Sent,

        [DisplayName("Accepted")]
        Accepted,

        [DisplayName("Canceled")]
        Cancelled
    }
}
