/*
 * Data shapes named with the Calculus_ prefix, each a set of auto-properties with no behavior.
 * Every identifier is held as a string, and numbers and dates are nullable. A missing value
 * therefore reads as null rather than zero or DateTime.MinValue, and code using these classes must
 * test for it.
 */
using System;

namespace B2BAdmin.ViewModels
{
    public class Calculus_CenovnikArtUslModel
    {
        public string PriceListIdentifier { get; set; }
        public string ItemIdentifier { get; set; }
        public string ItemName { get; set; }
        /// <summary>
        /// If Price is null, lifted arithmetic such as Price * 2 gives null, not 0.
        /// </summary>
        public decimal? Price { get; set; }
    }

    public class Calculus_DajAkcijskiPopustModel
    {
        public string SalesItemIdentifier { get; set; }
        public decimal? Discount { get; set; }
        /// <summary>
        /// Lifted comparisons with null are false, so with ValidTo null a check like now &lt;=
        /// ValidTo fails rather than meaning open-ended.
        /// </summary>
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
        public string ClientName { get; set; }
        public string ActionType { get; set; }
    }

    public class Calculus_DajUslovePlacanjaModel
    {
        public string ClientIdentifier { get; set; }
        public decimal? Discount { get; set; }
        public string GroupName { get; set; }
        /// <summary>
        /// This is an int?, while Calculus_ZaduzenjeKomitenataModel has a DueDate of type
        /// DateTime?; the two are not interchangeable.
        /// </summary>
        public int? DueDate { get; set; }
        public string SalesPriceGroupName { get; set; }
    }

    public class Calculus_GrupaArtUslModel
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string ParentName { get; set; }
        public string ParentId { get; set; }
        /// <summary>
        /// Nullable, so a row without Level reads as null, and ordering with the default comparer
        /// puts null before 0.
        /// </summary>
        public int? Level { get; set; }
    }

    public class Calculus_GrupeKomitentaModel
    {
        public string ClientIdentifier { get; set; }
        public string ClientName { get; set; }
        public string GroupIdentifier { get; set; }
        public string GroupName { get; set; }
        public string GroupType { get; set; }
        public string Vrsta { get; set; }
    }

    public class Calculus_PodaciArtiklaModel
    {
        public string ID { get; set; }
        public string Identifer { get; set; }
        public string Name { get; set; }
        public string Barcode { get; set; }
        public string MeasureUnit { get; set; }
        public decimal? Package { get; set; }
        public string PackageMeasureUnit { get; set; }
        public decimal? VAT { get; set; }
        public string Author { get; set; }
        public decimal? NetWeight { get; set; }
        public decimal? GrossWeight { get; set; }
        public decimal? TransportWeight { get; set; }
        public string WeightMeasure { get; set; }
        public string Importer { get; set; }
        public string CountryOfOrigin { get; set; }
        public string CountryOfImport { get; set; }
        public string CatalogNumber { get; set; }
        public string Location { get; set; }
        public int? WarrantyPeriod { get; set; }
        public string GroupID { get; set; }
        public string GroupIdentifer { get; set; }
        public string GroupName { get; set; }
        public string Varioation { get; set; }
        public int? LifeTime { get; set; }
        /// <summary>
        /// Being bool?, OnAction cannot be used directly in an if; OnAction == true treats null as
        /// false.
        /// </summary>
        public bool? OnAction { get; set; }
        public string ActionPriceList { get; set; }
        public string Description { get; set; }
        public decimal? Volume { get; set; }
        public string VolumeUM { get; set; }
        public decimal? Weight { get; set; }
        public string WeightUM { get; set; }
    }

    public class Calculus_PodaciKomitentaModel
    {
        public string ClientID { get; set; }
        public string Identifier { get; set; }
        public string Name { get; set; }
        public string City { get; set; }
        /// <summary>
        /// Discount is decimal?, so Discount ?? 0 is needed before arithmetic if null is to count
        /// as no discount.
        /// </summary>
        public decimal? Discount { get; set; }
    }

    public class Calculus_PodaciKomitentaOstaloModel
    {
        public string ItemId { get; set; }
        public string ItemIdentifier { get; set; }
        public string ParentClientId { get; set; }
    }

    public class Calculus_PodaciOrgJedModel
    {
        public string ExternaId { get; set; }
        public string Name { get; set; }
    }

    public class Calculus_StanjeArtiklaModel
    {
        public string WarehouseIdentifier { get; set; }
        public string ItemIdentifier { get; set; }
        public string ItemName { get; set; }
        public string UnitMeasure { get; set; }
        /// <summary>
        /// Lifted arithmetic spreads null: Qty 10 minus a null Reserve gives null, not 10, so each
        /// term needs ?? 0 first.
        /// </summary>
        public decimal? Qty { get; set; }
        public decimal? Reserve { get; set; }
        public decimal? Loan { get; set; }
    }

    public class Calculus_TipoviCenovnikaModel
    {
        public string Identifier { get; set; }
        public string Name { get; set; }
    }

    public class Calculus_VrednostiSvojstavaArtiklaModel
    {
        public string ID { get; set; }
        public string ItemIdentifier { get; set; }
        public string ItemName { get; set; }
        public string AttributeName { get; set; }
        public string AttributeValue { get; set; }
        public string UM { get; set; }
    }

    /// <summary>
    /// Holds a single Name, unlike Calculus_VrednostiSvojstavaArtiklaModel, which pairs an item
    /// with AttributeName and AttributeValue.
    /// </summary>
    public class Calculus_VrednostiSvojstavaModel
    {
        public string Name { get; set; }
    }

    public class Calculus_VrstaDokumentaModel
    {
        public string Prefix { get; set; }
        public string Name { get; set; }
    }

    public class Calculus_ZaduzenjeKomitenataModel
    {
        public string CientID { get; set; }
        public string ClientName { get; set; }
        public string DocumentNumber { get; set; }
        /// <summary>
        /// A DateTime?, so comparing it with a date while it is null yields false for &lt;, &gt;
        /// and ==.
        /// </summary>
        public DateTime? DueDate { get; set; }
        public decimal? Debt { get; set; }
        /// <summary>
        /// Debt and ToPay are separate nullable amounts, and nothing here keeps one in step with
        /// the other.
        /// </summary>
        public decimal? ToPay { get; set; }
        public string Type { get; set; }
    }
}
