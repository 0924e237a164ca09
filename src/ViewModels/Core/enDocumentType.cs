/*
 * Document kinds pinned to explicit numbers that stay fixed if the members are reordered.
 */
namespace B2BAdmin.ViewModels.Core
{
    public enum enDocumentType
    {
        DOCUMENT_TYPE_INVOICE = 0,
        DOCUMENT_TYPE_ORDER = 6,
        DOCUMENT_TYPE_SUBSCRIPTION = 11,
        DOCUMENT_TYPE_CLAIMS = 1901
    }
}
