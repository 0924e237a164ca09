/*
 * Plain data carriers for configuration screens: payment and shipping methods, store settings,
 * key-value interface settings, authors, structured content and file-upload results. Every member
 * is an auto-property with no logic, so values are held exactly as assigned. Nothing is checked
 * except where a DataAnnotations attribute asks a validator to. Reference-typed members, lists
 * included, stay null until a caller sets them, and DateTime members default to DateTime.MinValue.
 * InventoryGridViewModel differs from the rest: it is static, so its one value is shared across
 * the whole process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace B2BAdmin.ViewModels
{
    public class PaymentMethodModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ExternalPaymentProcessor { get; set; }
        /// <summary>
        /// Nothing here keeps Order values unique or in range, so two entries may share one.
        /// </summary>
        public int Order { get; set; }
        public bool isActive { get; set; }
        public decimal DiscountValue { get; set; }
        public bool ShowForClient { get; set; }
        public bool ShowForPerson { get; set; }
    }

    public class ShippingMethodModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool NeedsPayment { get; set; }
        public int Order { get; set; }
        public bool isActive { get; set; }
    }

    public class BSConfigModel
    {
        public Guid Uid { get; set; }
        public Guid ClientUid { get; set; }
        public Guid ApplicationId { get; set; }
        public string ApplicationName { get; set; }
        public string NewUserMailText { get; set; }
        public string OrderedMailText { get; set; }
        public string OrderSentMailText { get; set; }
        public string NewUserFromMail { get; set; }
        public string OrderedFromMail { get; set; }
        public string OrderSentFromMail { get; set; }
        public int BookPerPageCount { get; set; }
        public string NoBookMessage { get; set; }
        public string ForgotPasswordMailText { get; set; }
        public string ForgotPasswordMailSubject { get; set; }
        public string OrderedBccMail { get; set; }
        public string DefaultCountry { get; set; }
        public string OrderPaymentDeclinedSubject { get; set; }
        public string OrderPaymentDeclinedBody { get; set; }
        public bool ShowEditorNameInBasket { get; set; }
        public string DisabledBasketMessage { get; set; }
        public bool IsBasketActive { get; set; }
        public bool UseWebStock { get; set; }
        public string CommentMail { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime LastClientImportDate { get; set; }
    }

    public class InterfaceConfigModel
    {
        public Guid Uid { get; set; }
        /// <summary>
        /// Both key and value are strings, so any typed setting is held in text form and has to be
        /// parsed by whoever reads it.
        /// </summary>
        public string configKey { get; set; }
        public string configValue { get; set; }
        public bool isActive { get; set; }
        public DateTime CreateDate { get; set; }
        public int Order { get; set; }
    }

    public class InterfaceConfigurationModel
    {
        public string Url { get; set; }
        /// <summary>
        /// No initializer: Warehouses and PriceLists are null until assigned, so iterating them
        /// needs a null check first.
        /// </summary>
        public List<string> Warehouses { get; set; }
        public List<string> PriceLists { get; set; }
        public string B2BPriceList { get; set; }
        public string B2CPriceList { get; set; }
        public string MasterSalesItemAttribute { get; set; }
        public string OrderDocument { get; set; }
        public bool StockByWarehouses { get; set; }
        public bool SyncAttributes { get; set; }
    }

    public class AutorModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool isActive { get; set; }
        /// <summary>
        /// The image is kept as raw bytes, and its type is a separate string in ImageType rather
        /// than anything derived from the bytes.
        /// </summary>
        public byte[] AutorImage { get; set; }
        public string ImageType { get; set; }
    }

    public class StructuredContentTypeModel
    {
        public Guid uid { get; set; }
        public string name { get; set; }
        public int structured_content_type { get; set; }
        public string ApplicationName { get; set; }
    }

    public class StructuredContentHeaderModel
    {
    }

    public class NewStructureContentNewsModel
    {
        public Guid Uid { get; set; }
        public Guid TypeUid { get; set; }
        /// <summary>
        /// [Required] makes validation fail when Name is null, empty or only whitespace; no other
        /// member of this class is validated.
        /// </summary>
        [Required]
        public string Name { get; set; }
        public string Description { get; set; }
        public string Content { get; set; }
        public string CustomLink { get; set; }
        public byte[] Image { get; set; }
        public string ImageType { get; set; }
        public DateTime From { get; set; }
        /// <summary>
        /// To is nullable while From is not: an unset From reads as DateTime.MinValue, an unset To
        /// as null.
        /// </summary>
        public DateTime? To { get; set; }
        public bool Active { get; set; }
    }

    public class FileUploadResult
    {
        /// <summary>
        /// Holds entity objects from B2BAdmin.Models rather than view models; all three lists are
        /// null until assigned.
        /// </summary>
        public List<B2BAdmin.Models.SalesItem> foundItems { get; set; }
        public List<Guid> notFoundUids { get; set; }
        public List<string> notFoundIdentifiers { get; set; }
    }

    public class ODataV4Result
    {
    }

    public static class InventoryGridViewModel
    {
        /// <summary>
        /// Static auto-property: one value for the whole process, shared by every caller rather
        /// than held per instance.
        /// </summary>
        public static string apiSettings { get; set; }
    }
}
