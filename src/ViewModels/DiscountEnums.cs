/*
 * Discount kind, price basis and audience; each first member is the zero default that a new wizard
 * model starts with.
 */
namespace B2BAdmin.ViewModels
{
    public enum DiscountType
    {
        ListDiscount,
        OrderTotalDiscount,
        AmountDiscount
    }

    public enum DiscountPriceType
    {
        FullPrice,
        SalesPrice
    }

    public enum DiscountUsageType
    {
        RegistrovaniB2C,
        SviB2C,
        SamoB2B,
        OdabraniKomitenti
    }
}
