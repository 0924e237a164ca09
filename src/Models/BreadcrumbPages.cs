/*
 * One breadcrumb entry: a display name and the URI it links to.
 */
namespace B2BAdmin50.Models
{
    #region using

    #endregion

    public class BreadcrumbPages
    {
        public string Name { get; set; }
        public string Uri { get; set; }
    }
}
