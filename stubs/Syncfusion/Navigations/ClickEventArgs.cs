// Stand-in for Syncfusion.Blazor.Navigations.ClickEventArgs: the toolbar item that was clicked.
namespace Syncfusion.Blazor.Navigations
{
    public class ClickEventArgs
    {
        public ItemModel Item { get; set; }
        public bool Cancel { get; set; }
    }
}
