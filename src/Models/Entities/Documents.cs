/*
 * Data shapes for document states and document types, plus the enDocumentStateType enum in
 * B2BAdmin.Common. The classes hold only auto-properties, and the DocumentType flags default to
 * false.
 */
using System;

namespace B2BAdmin.Models
{
    public class DocumentState
    {
        public Guid uid { get; set; }
        public Guid? client_uid { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Stored as a short, so comparing it with an int-based enum such as enDocumentStateType
        /// needs an explicit cast.
        /// </summary>
        public short type { get; set; }
        public string TypeName { get; set; }
        public string color { get; set; }
    }

    public class DocumentType
    {
        public Guid uid { get; set; }
        public string Name { get; set; }
        public string TypeName { get; set; }
        public short document_type { get; set; }
        public string Code { get; set; }
        public DateTime CreateDate { get; set; }
        public short DocumentOwner { get; set; }
        public bool Active { get; set; }
        public bool CanPay { get; set; }
        public bool HasAttachments { get; set; }
        public bool IsInventory { get; set; }
        public bool CanCreateItem { get; set; }
        public bool CanAssignNumber { get; set; }
        public bool HasReferences { get; set; }
        public bool CanCreate { get; set; }
        public bool ManageStock { get; set; }
        public bool CanEdit { get; set; }
        public bool ShowInputLote { get; set; }
        public bool ShowSelectLote { get; set; }
        public bool ShowInputPrice { get; set; }
        public bool CanInputMeasureUnit { get; set; }
        public bool AllowDescription { get; set; }
    }
}

namespace B2BAdmin.Common
{
    /// <summary>
    /// The values are not contiguous; casting another integer such as 2 still succeeds and yields
    /// an unnamed value, so Enum.IsDefined is needed to reject it.
    /// </summary>
    public enum enDocumentStateType
    {
        Open = 0,
        InProgress = 1,
        Canceled = 4,
        Closed = 7,
        Rejected = 12
    }
}
