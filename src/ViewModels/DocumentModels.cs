/*
 * Carries a document header with its totals and a list of line items, as plain auto-properties
 * with no calculation, so Subtotal, Total and each LineTotal hold whatever the sender set.
 * Validation is limited to the two [Required] Guid? members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace B2BAdmin.ViewModels
{
    public class DocumentModel
    {
        public Guid Uid { get; set; }
        /// <summary>
        /// Nullable, so a document without a number carries null rather than 0.
        /// </summary>
        public int? ID { get; set; }
        public short DocumentType { get; set; }
        public short DocumentState { get; set; }
        public string DocumentStateName { get; set; }
        public string DocumentStateColor { get; set; }
        public string ApplicationName { get; set; }
        public string Reference { get; set; }
        public DateTime Date { get; set; }
        public DateTime DueDate { get; set; }
        /// <summary>
        /// Only EndDate is nullable; Date, DueDate and CreateDate read as DateTime.MinValue when
        /// unset.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public DateTime CreateDate { get; set; }
        public string CreateUserName { get; set; }
        public string ClientName { get; set; }
        /// <summary>
        /// Guid? with [Required]: validation fails while it is null; on a plain Guid the attribute
        /// would always pass, since Guid.Empty is not null.
        /// </summary>
        [Required]
        public Guid? DocumentClientUid { get; set; }
        public string DocumentClientName { get; set; }
        public Guid? ClientSalesPersonUid { get; set; }
        public string ClientSalesPersonName { get; set; }
        [Required]
        public Guid? CurrencyUid { get; set; }
        public string CurrencyName { get; set; }
        public string BillAddress { get; set; }
        public string ShipAddress { get; set; }
        public string PaymentMethod { get; set; }
        public string ShippingMethod { get; set; }
        public string Note { get; set; }
        public string Mem { get; set; }
        public decimal Subtotal { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal DiscountValue { get; set; }
        public decimal Taxable { get; set; }
        public decimal NonTaxable { get; set; }
        public decimal SalesTax { get; set; }
        public decimal TaxAmount { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// Null until assigned, so a document may carry null rather than an empty list of items.
        /// </summary>
        public List<DocumentItemModel> DocumentItems { get; set; }
    }

    public class DocumentItemModel
    {
        public Guid? Uid { get; set; }
        public Guid GridTempUid { get; set; }
        public Guid SalesItemUid { get; set; }
        public string Identifier { get; set; }
        public string Name { get; set; }
        public byte[] Image { get; set; }
        public string ImageType { get; set; }
        public decimal Qty { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal DiscountPercentage { get; set; }
        public string DiscountString { get; set; }
        public decimal VatBase { get; set; }
        public decimal LineTotal { get; set; }
        public string Note { get; set; }
    }
}
