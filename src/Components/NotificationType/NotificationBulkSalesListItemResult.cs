namespace B2BAdmin50.Components.NotificationType
{
    /// <summary>
    /// The result of a bulk import of sales-list items, shown as the image import's is.
    /// </summary>
    public class NotificationBulkSalesListItemResult : NotificationBulkImageResult
    {
    }
}
