/*
 * Document kinds with explicit numbers, matching the invoice, order and claims values of
 * enDocumentType.
 */
namespace B2BAdmin.ViewModels.Enums
{
    public enum DocumentTypes
    {
        Invoice = 0,
        Purchase_Order = 6,
        Claim = 1901
    }
}
