/*
 * Plain property bags, with no logic, that carry rows of an external system's data: product
 * attributes and categories, clients and their balances, price and discount rows, document headers
 * with their items, exchange rates, products, prices, stock per warehouse, sales people,
 * warehouses and a sync log. Every identifier is a string, including links such as ClientId or
 * ProductId. Every number and date is nullable, so a missing source value stays null instead of
 * becoming zero or DateTime.MinValue. Nothing here checks that a referenced id exists or that
 * related values agree; that is left to the code that fills or reads these objects.
 */
using System;

namespace B2BAdmin.ViewModels
{
    /// <summary>
    /// One attribute of one product as a name/value pair. A product with several attributes needs
    /// several instances sharing the same ProductId.
    /// </summary>
    public class Pantheon_AtributtesModel
    {
        public string ProductId { get; set; }
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
    }

    /// <summary>
    /// Ties a client id to a day count and a percentage. Both are nullable, so a row may carry
    /// either, both or neither.
    /// </summary>
    public class Pantheon_CassascontoModel
    {
        public string Client { get; set; }
        public int? Days { get; set; }
        public decimal? Percent { get; set; }
    }

    /// <summary>
    /// ParentCategory holds another category's ID as a string, so a tree is built only by matching
    /// these strings. Nothing here stops a category from naming itself or a parent that does not
    /// exist.
    /// </summary>
    public class Pantheon_CategoryDefinitionModel
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ParentCategory { get; set; }
        public string Tip { get; set; }
    }

    /// <summary>
    /// BrojDana, Discount and PostotakPoreza are nullable, so a client can arrive without these
    /// figures; readers must handle null rather than assume zero.
    /// </summary>
    public class Pantheon_ClientDataModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Address { get; set; }
        public string Zip { get; set; }
        public string City { get; set; }
        public string Status { get; set; }
        public string ValutaKupca { get; set; }
        public int? BrojDana { get; set; }
        public decimal? Discount { get; set; }
        public string OIB { get; set; }
        public string Platitelj { get; set; }
        public decimal? PostotakPoreza { get; set; }
        public string SalesPersonId { get; set; }
    }

    public class Pantheon_ClientMovementsModel
    {
        public string Id { get; set; }
        public string DocumentId { get; set; }
        public string ClientId { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? DocumentDueDate { get; set; }
        public string DocumentNumber { get; set; }
        public string Currency { get; set; }
        public decimal? Credit { get; set; }
        public decimal? Debit { get; set; }
        /// <summary>
        /// Balance is stored as received and is not computed from Credit and Debit here, so the
        /// three can disagree if the source sends them that way.
        /// </summary>
        public decimal? Balance { get; set; }
    }

    /// <summary>
    /// Price and the three Rabat values are all nullable and independent of each other; no order
    /// for applying them is encoded in this class.
    /// </summary>
    public class Pantheon_ClientPricegroupModel
    {
        public string ClientId { get; set; }
        public string ProductId { get; set; }
        public string CurrencyId { get; set; }
        public decimal? Price { get; set; }
        public decimal? Rabat1 { get; set; }
        public decimal? Rabat2 { get; set; }
        public decimal? Rabat3 { get; set; }
    }

    /// <summary>
    /// A discount row per client and category, with Type as a free string and up to three nullable
    /// amounts.
    /// </summary>
    public class Pantheon_ClientRabateModel
    {
        public string ClientId { get; set; }
        public string CategoryId { get; set; }
        public string Type { get; set; }
        public decimal? Anrebate { get; set; }
        public decimal? Anrebate2 { get; set; }
        public decimal? Anrebate3 { get; set; }
    }

    public class Pantheon_DocumentHeaderModel
    {
        public string Id { get; set; }
        public string ClientId { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? DocumentDueDate { get; set; }
        public string Number { get; set; }
        public string SalesPersonId { get; set; }
        public string WarehouseId { get; set; }
    }

    /// <summary>
    /// Items point to a header only through DocumentId, and nothing enforces that a header with
    /// that Id exists.
    /// </summary>
    public class Pantheon_DocumentItemModel
    {
        public string Id { get; set; }
        public string DocumentId { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public DateTime? DocumentDate { get; set; }
        public decimal? Qty { get; set; }
        public decimal? PurchaseUnitPrice { get; set; }
        public decimal? UnitPrice { get; set; }
        /// <summary>
        /// TotalPrice and Tax are stored values, not derived from Qty and UnitPrice, so Qty 2 and
        /// UnitPrice 5 do not guarantee a TotalPrice of 10.
        /// </summary>
        public decimal? TotalPrice { get; set; }
        public decimal? Tax { get; set; }
    }

    public class Pantheon_ExchangeRateModel
    {
        public string CurrencyId { get; set; }
        public DateTime? Date { get; set; }
        /// <summary>
        /// A rate per currency and date. Both keys are nullable, so a row without a Date cannot be
        /// placed in date order.
        /// </summary>
        public decimal? ExcangeRate { get; set; }
    }

    /// <summary>
    /// A second header shape that carries its own totals. Value and ValueVat are stored side by
    /// side, and no computation links them to VAT here.
    /// </summary>
    public class Pantheon_PantheonDokumentiHeadModel
    {
        public string Id { get; set; }
        public string Doc { get; set; }
        public string ClientId { get; set; }
        public string Type { get; set; }
        public string ClientGoodReceiver { get; set; }
        public decimal? Discount { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? DocumentDueDate { get; set; }
        public decimal? VAT { get; set; }
        public string DocumentName { get; set; }
        public string SalesPerson { get; set; }
        public decimal? Value { get; set; }
        public decimal? ValueVat { get; set; }
        public string WarehouseId { get; set; }
    }

    /// <summary>
    /// Unlike the other item class, this one has no field naming its header, so the object does not
    /// record which header it belongs to.
    /// </summary>
    public class Pantheon_PantheonDokumentiItemModel
    {
        public string Id { get; set; }
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public decimal? Anqty { get; set; }
        public decimal? UnitPrice { get; set; }
        public decimal? Discount1 { get; set; }
        public decimal? Discount2 { get; set; }
        public decimal? Discount3 { get; set; }
        public decimal? Value { get; set; }
        public decimal? DiscountValue { get; set; }
        public decimal? VATBase { get; set; }
        public decimal? VAT { get; set; }
    }

    /// <summary>
    /// CategoryId and CategoryId2 allow two independent category links. When set, MasterProductId
    /// holds another product's Id as a string.
    /// </summary>
    public class Pantheon_ProductdataModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Ean { get; set; }
        public string Barcode { get; set; }
        public string MeasureUnit { get; set; }
        public string Description { get; set; }
        public string MasterProductId { get; set; }
        public string CategoryId { get; set; }
        public string CategoryId2 { get; set; }
        public string Vrsta { get; set; }
        public decimal? KolGrupno { get; set; }
        public string JmGrupno { get; set; }
    }

    public class Pantheon_ProductpriceModel
    {
        public string Id { get; set; }
        public string PriceGroupId { get; set; }
        public string CurrencyIso { get; set; }
        public string ProductId { get; set; }
        public decimal? Price { get; set; }
    }

    /// <summary>
    /// Stock and Available are separate nullable figures per product and warehouse, and neither is
    /// derived from the other.
    /// </summary>
    public class Pantheon_ProductstockModel
    {
        public string WarehouseId { get; set; }
        public string ProductId { get; set; }
        public decimal? Stock { get; set; }
        public decimal? Available { get; set; }
    }

    public class Pantheon_SalesPersonModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// One entry per sync run, holding the procedure and target names and a free-text Result.
    /// CreateDate is nullable like the other dates.
    /// </summary>
    public class Pantheon_SyncLogModel
    {
        public string Uid { get; set; }
        public DateTime? CreateDate { get; set; }
        public string Sproc { get; set; }
        public string TargetTable { get; set; }
        public string Result { get; set; }
    }

    public class Pantheon_WarehousesModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
