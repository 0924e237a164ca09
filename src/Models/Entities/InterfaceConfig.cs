/*
 * Defines the choices and the single settings object used to connect to an external ERP and to
 * sync products, groups, clients, stock and orders from it. It also holds small id/name pairs for
 * lookups. Validation is declarative: [Required] marks the fields a form must fill before the
 * settings are accepted, and everything else is optional.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace B2BAdmin.ViewModels.Config
{
    /// <summary>
    /// The three ERP kinds that ErpType can select.
    /// </summary>
    public enum ErpTypeEnum { Calculus, Logik, Pantheon }

    public enum ProductSyncTypeEnum { All, Group, PriceList, Attribute }

    public enum SyncGroupTypeEnum { ERP, Attributes, OneAttributeNames }

    public enum ClientSyncTypeEnum { All, Group }

    public class InterfaceConfig
    {
        /// <summary>
        /// ErpType and the other required enums are nullable, so "nothing chosen yet" is null,
        /// which [Required] rejects. A non-nullable enum would always hold a value and would pass.
        /// </summary>
        [Required]
        public ErpTypeEnum? ErpType { get; set; }
        /// <summary>
        /// On strings, [Required] also rejects empty and whitespace-only values, because empty
        /// strings are not allowed by default.
        /// </summary>
        [Required]
        public string ErpUri { get; set; }
        [Required]
        public string ErpUsername { get; set; }
        [Required]
        public string ErpPassword { get; set; }
        [Required]
        public ProductSyncTypeEnum? ProductSyncType { get; set; }
        public string SalesItemClassificationAttrName { get; set; }
        public string SalesItemClassificationAttrValue { get; set; }
        public List<string> CustomPriceList { get; set; }
        public string SalesItemActiveAttribute { get; set; }
        public string MasterSalesItemAttributeName { get; set; }
        [Required]
        public SyncGroupTypeEnum? SyncGroupType { get; set; }
        [Required]
        public string Level1AttributeName { get; set; }
        public string Level2AttributeName { get; set; }
        public string Level3AttributeName { get; set; }
        [Required]
        public string GroupTreeAttributeName { get; set; }
        public string B2C_PriceListId { get; set; }
        public string B2B_PriceListId { get; set; }
        public bool ShowPricesWithVAT { get; set; }
        /// <summary>
        /// On a list, [Required] only checks for null, so an empty list of warehouse ids still
        /// passes validation.
        /// </summary>
        [Required]
        public List<string> SelectedWarehouseIds { get; set; }
        public bool StockByWarehouse { get; set; }
        public bool SyncAttributes { get; set; }
        public bool ShowOnlyItemsOnStock { get; set; }
        public bool BuyProductNotOnStock { get; set; }
        public bool ShowOnlyItemsWithImage { get; set; }
        /// <summary>
        /// Unlike the sync choices above, ClientSyncType is not required and may stay null.
        /// </summary>
        public ClientSyncTypeEnum? ClientSyncType { get; set; }
        public string ClientSyncGroupId { get; set; }
        public string OrderDocumentTypeId { get; set; }
        public string OrderEmail { get; set; }
        public string OrderWarehouseId { get; set; }
        public bool SyncInvoices { get; set; }
        public string DeliveryOptions { get; set; }
        public string PaymentOptions { get; set; }
    }

    public class Calculus_TipoviCenovnika
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class Calculus_VrstaDokumenta
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }

    public class Calculus_GrupeKomitenta
    {
        public string GroupIdentifier { get; set; }
        public string GroupName { get; set; }
    }

    public class Calculus_PodaciOrgJed
    {
        public int? ID { get; set; }
        public string Name { get; set; }
    }

    public class Calculus_VrednostiSvojstavaArtikla
    {
    }
}
