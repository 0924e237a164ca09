/*
 * Settings and reference entities for the platform: a flat PlatformConfiguration with display,
 * stock, mail, login and front-end options, plus shipping price ranges, warehouses and structured
 * content headers with their type.
 */
using System;

namespace B2BAdmin.Models
{
    /// <summary>
    /// Each option is a separate property that stays false, zero or null until set, and no option
    /// depends on another inside this class.
    /// </summary>
    public class PlatformConfiguration
    {
        public string DefaultLoginRedirectPage { get; set; }
        public string DefaultMobileLoginRedirectPage { get; set; }
        public bool REDIRECT { get; set; }
        public string SiteTemplate { get; set; }
        public string SiteSkin { get; set; }
        public bool ShowOnlyItemsOnStock { get; set; }
        /// <summary>
        /// A plain int with no range check, so negative values are accepted here.
        /// </summary>
        public int MinimumStockToShow { get; set; }
        public bool ShowPropertyOnList { get; set; }
        public bool ActionDiscountInList { get; set; }
        /// <summary>
        /// listImgSize and detailsImgSize are ints with no units or limits given in this class.
        /// </summary>
        public int listImgSize { get; set; }
        public int detailsImgSize { get; set; }
        public bool ClientAccountMoviements { get; set; }
        public string BCCMail { get; set; }
        public string CCMail { get; set; }
        public bool MailToCreator { get; set; }
        public bool MailToAgent { get; set; }
        public string MailBody { get; set; }
        public string MailSubject { get; set; }
        public bool ApplySalesRulesOnlyPuchasePage { get; set; }
        public bool DisclamerForClient { get; set; }
        public int MaxDevicesPerUser { get; set; }
        public string MaxDevicesPerUserAlertMail { get; set; }
        public string MaxDevicesPerUserMessage { get; set; }
        public int LoginNotification { get; set; }
        public string TOMail { get; set; }
        public int LoginNotificationBCCMail { get; set; }
        public bool LoginNotificationMailToAgent { get; set; }
        public string DefaultGroupDescription { get; set; }
        public bool ShowGroupDescriptionOnlyFirstPage { get; set; }
        public string FrontConfigurationSellerman { get; set; }
        public string FrontConfiguration { get; set; }
        public string TitlePrefix { get; set; }
        public bool SEO { get; set; }
        public string ItemType { get; set; }
        public int ExportSalesInterval { get; set; }
        public string CustomCSS { get; set; }
    }

    public class SiteSettings
    {
    }

    public class ShippingMethod
    {
    }

    /// <summary>
    /// One price band per currency and shipping method. from and to are plain decimals with no
    /// check that from is below to. Whether the bounds are inclusive is left to the code that
    /// matches an amount against them.
    /// </summary>
    public class ShippingMethodPriceRange
    {
        public Guid uid { get; set; }
        public Guid currency_uid { get; set; }
        public Guid terms_shipping_method_uid { get; set; }
        public decimal from { get; set; }
        public decimal to { get; set; }
        public decimal price { get; set; }
        public decimal base_price { get; set; }
        public bool active { get; set; }
        public string tag { get; set; }
        /// <summary>
        /// discount and discount_threshold sit next to price and base_price as independent stored
        /// values; nothing here combines them.
        /// </summary>
        public decimal discount { get; set; }
        public decimal discount_threshold { get; set; }
    }

    public class Warehouse
    {
        public Guid uid { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Links the local uid to the id the warehouse has in the external system.
        /// </summary>
        public string ExternalWarehouseID { get; set; }
    }

    public class StructuredContentType
    {
        public int structured_content_type { get; set; }
    }

    public class StructuredContentHeader
    {
        public Guid uid { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public bool is_active { get; set; }
        public DateTime content_date { get; set; }
        /// <summary>
        /// Nullable, unlike content_date, so a header can exist with no expiry date set.
        /// </summary>
        public DateTime? expire_date { get; set; }
        public StructuredContentType Type { get; set; }
    }
}
