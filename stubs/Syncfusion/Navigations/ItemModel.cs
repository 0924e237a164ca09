// Stand-in for Syncfusion.Blazor.Navigations.ItemModel: a custom toolbar item.
namespace Syncfusion.Blazor.Navigations
{
    public class ItemModel
    {
        public string Id { get; set; }
        public string Text { get; set; }
        public string TooltipText { get; set; }
        public string PrefixIcon { get; set; }
        public bool Disabled { get; set; }
    }
}
