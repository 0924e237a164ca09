/*
 * Entities for catalogue items with their comments, images and price groups, written as plain
 * properties.
 */
using System;

namespace B2BAdmin.Models
{
    public class SalesItem
    {
        public Guid uid { get; set; }
        public string identifier { get; set; }
        public string name { get; set; }
        public string sales_description { get; set; }
        public string default_group_name { get; set; }
        public bool has_children { get; set; }
        /// <summary>
        /// Null when the item has no master item; when set, it holds another item's uid.
        /// has_children is a separate flag and is not computed from these links here.
        /// </summary>
        public Guid? master_sales_item_uid { get; set; }
    }

    public class SalesItemComment
    {
        public Guid uid { get; set; }
        public SalesItem SalesItem { get; set; }
        public DateTime date { get; set; }
        public string comment { get; set; }
        public int rate { get; set; }
        public int state { get; set; }
        public string reply_comment { get; set; }
    }

    public class SalesItemImage
    {
        public Guid uid { get; set; }
        /// <summary>
        /// An image can carry its bytes, a source string in Imagesrc, or both. order is a plain int
        /// with no range check.
        /// </summary>
        public byte[] image { get; set; }
        public string image_type { get; set; }
        public string Imagesrc { get; set; }
        public string TYPE { get; set; }
        public int order { get; set; }
    }

    public class SalesPriceGroup
    {
        public Guid uid { get; set; }
        public string name { get; set; }
    }
}
