/*
 * Data carriers for sales items and their attributes, groups, prices, currencies, warehouses and
 * sales lists, plus request shapes for editing sales lists. Only Attributes, ProductImages and
 * Images start as empty lists; every other list or array is null until set. Identifiers appear
 * both as Guid and as strings such as UidString and CurrencyUidString, and the string forms are
 * not checked to parse as Guids. Validation comes only from [Required] on a few names and
 * identifiers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace B2BAdmin.ViewModels
{
    public class SalesItemModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
        public string Identifier { get; set; }
        public string Description { get; set; }
        public string AuthorName { get; set; }
        public string GroupName { get; set; }
        public Guid? MasterUid { get; set; }
        public string MasterName { get; set; }
        public Guid? MeasureUnitUid { get; set; }
        public string MeasureUnitName { get; set; }
        public bool IsActive { get; set; }
        public int OnHand { get; set; }
        /// <summary>
        /// Starts as an empty list, so attributes can be added without a null check unless a caller
        /// assigns null.
        /// </summary>
        public List<SalesItemAttributeValueModel> Attributes { get; set; } = new List<SalesItemAttributeValueModel>();
    }

    public class SalesItemAttributeValueModel
    {
        /// <summary>
        /// Uid and AttributeUid may be null, while SalesItemUid is a plain Guid that reads as
        /// Guid.Empty when unset.
        /// </summary>
        public Guid? Uid { get; set; }
        public Guid SalesItemUid { get; set; }
        public Guid? AttributeUid { get; set; }
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
    }

    public class AttributeDefinitionModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
        public string AttributeDefinitionType { get; set; }
        public bool Active { get; set; }
        public int Order { get; set; }
        public bool Filter { get; set; }
        public int FilterOrder { get; set; }
        public bool FilterMultiSelect { get; set; }
        public bool Specification { get; set; }
        public int SpecificationOrder { get; set; }
    }

    public class SalesItemBasicInfoModel
    {
        public Guid? Uid { get; set; }
        /// <summary>
        /// Only Name is required here; in SalesItemEditModel both Name and Identifier are.
        /// </summary>
        [Required]
        public string Name { get; set; }
        public string Identifier { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Strings, not Guids, so nothing here checks that each entry parses as a Guid.
        /// </summary>
        public string[] selectedAuthors { get; set; }
        public Guid? MeasureUnitId { get; set; }
        public bool IsActive { get; set; }
        public List<byte[]> ProductImages { get; set; } = new List<byte[]>();
    }

    public class SalesItemEditModel
    {
        public Guid? Uid { get; set; }
        public Guid? MasterSalesItemUid { get; set; }
        [Required]
        public string Name { get; set; }
        [Required]
        public string Identifier { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Plain Guid, unlike the Guid? in SalesItemBasicInfoModel, so an unset unit reads as
        /// Guid.Empty and passes any null check.
        /// </summary>
        public Guid MeasureUnitId { get; set; }
        /// <summary>
        /// Null until assigned, unlike Images below, which starts empty.
        /// </summary>
        public string[] CheckedNodes { get; set; }
        public bool IsActive { get; set; }
        public List<ImageUploadModel> Images { get; set; } = new List<ImageUploadModel>();
    }

    public class ImageUploadModel
    {
        public string ImageName { get; set; }
        public string ImageType { get; set; }
        public byte[] Image { get; set; }
    }

    public class BsAuthorModel
    {
        public string UidString { get; set; }
        public string Name { get; set; }
    }

    public class MeasureUnitModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
    }

    public class SalesItemGroupModel
    {
        /// <summary>
        /// Groups link to their parent through ParentUidString; IsParent is stored separately and
        /// nothing here keeps it in step with those links.
        /// </summary>
        public string UidString { get; set; }
        public string ParentUidString { get; set; }
        public string Name { get; set; }
        public bool IsParent { get; set; }
    }

    public class SalesItemGroupGridModel
    {
        public Guid Uid { get; set; }
        public string SalesGroupName { get; set; }
        public string SalesGroupDescription { get; set; }
        public string MetaTitle { get; set; }
        public string MetaDescription { get; set; }
        public bool Active { get; set; }
        public byte[] Image { get; set; }
        public string ImageType { get; set; }
    }

    public class SalesItemPriceModel
    {
        public Guid? Uid { get; set; }
        public Guid SalesItemUid { get; set; }
        public Guid? SalesPriceGroupUid { get; set; }
        public string SalesPriceGroupName { get; set; }
        public short? ItemPriceTypeId { get; set; }
        /// <summary>
        /// Price and ItemPriceTypeId may be null; ValidFrom and ValidTo may not, so unset dates
        /// read as DateTime.MinValue.
        /// </summary>
        public decimal? Price { get; set; }
        public Guid? CurrencyUid { get; set; }
        public string CurrencyName { get; set; }
        public string CurrencyFormat { get; set; }
        /// <summary>
        /// Plain int, 0 when unset; CurrencyFormat is a string with no check on its content.
        /// </summary>
        public int CurrencyDecimals { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
    }

    public class SalesPriceGroupModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
        public string CurrencyUidString { get; set; }
        public string CurrencyName { get; set; }
        public string ExternalUid { get; set; }
        public int Type { get; set; }
        public bool isActive { get; set; }
        /// <summary>
        /// A plain flag: nothing in this model keeps isDefault true on only one group, and the same
        /// holds for CurrencyModel.
        /// </summary>
        public bool isDefault { get; set; }
    }

    public class CurrencyModel
    {
        public Guid? Uid { get; set; }
        public string Name { get; set; }
        public string Iso { get; set; }
        public string Format { get; set; }
        public int Decimals { get; set; }
        public bool isDefault { get; set; }
        public int Order { get; set; }
    }

    public class WarehouseModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
        public string ExternalWarehouseID { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public bool Active { get; set; }
    }

    public class WarehouseSalesItemModel
    {
        public Guid Uid { get; set; }
        public Guid? WarehouseUid { get; set; }
        public string WarehouseName { get; set; }
        /// <summary>
        /// Quantity is decimal, whereas SalesItemModel.OnHand is an int, so moving a value between
        /// them needs an explicit conversion.
        /// </summary>
        public decimal Quantity { get; set; }
    }

    public class SalesListModel
    {
        public Guid Uid { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// A stored count, not computed from any list here, so it can differ from the items
        /// actually listed.
        /// </summary>
        public int SalesItemCount { get; set; }
        public string TypeUidString { get; set; }
        public string TypeName { get; set; }
        public bool Active { get; set; }
    }

    public class SalesListItemModel
    {
        public Guid? Uid { get; set; }
        public string SalesItemIdentifier { get; set; }
        public string SalesItemName { get; set; }
        public int Order { get; set; }
    }

    public class CommandAddSalesItemsToList
    {
        public Guid SalesListUid { get; set; }
        /// <summary>
        /// Carries whole SalesItemModel objects, whereas CommandCreateSalesList carries only Guids;
        /// both lists are null until assigned.
        /// </summary>
        public List<SalesItemModel> SelectedSalesItems { get; set; }
    }

    public class CommandCreateSalesList
    {
        public string SalesListName { get; set; }
        public List<Guid> SalesItemUids { get; set; }
    }

    public class CommandUpdateSalesListName
    {
        public Guid SalesListUid { get; set; }
        public string SalesListName { get; set; }
    }

    public class KeyValueModel
    {
        /// <summary>
        /// Id is a string, so any key type has to be converted to text to fit.
        /// </summary>
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
