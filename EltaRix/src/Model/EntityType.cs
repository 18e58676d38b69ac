/*
 * Distinguishes the two entity kinds: invoices and quotes.
 */
namespace EltaRix.Model {
    public enum EntityType {
        Invoice,
        Quote
    }
}
