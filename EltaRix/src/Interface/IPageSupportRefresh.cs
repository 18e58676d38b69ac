/*
 * Contract for pages that refresh their view and expose a Guid and a clone flag.
 */
using System;

namespace EltaRix.Interface {
    public interface IPageSupportRefresh {
        void RefreshView();
        Guid CurrentId { get; set; }
        bool Clone { get; set; }
    }
}
