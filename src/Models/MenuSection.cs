/*
 * One menu section, made of a name, an icon and description text.
 */
namespace B2BAdmin50.Models
{
    #region using

    #endregion

    public class MenuSection
    {
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Description { get; set; }
    }
}
