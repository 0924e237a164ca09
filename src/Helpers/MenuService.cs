/*
 * Keeps menu sections and the selected section id in memory. It raises OnChange after each added
 * section or new selection so listeners can refresh.
 */
namespace B2BAdmin50.Helpers
{
    #region using

    using B2BAdmin50.Models;
    using Microsoft.Extensions.Localization;
    using System.Collections.Generic;
    #endregion

    public class MenuService : IMenuService
    {
        public void AddMenuSections(Models.MenuSection Section)
        {
            _allSection.Add(Section);
            MenuDataChanged();
        }

        public List<MenuSection> GetMenuSections()
        {
            return _allSection;
        }

        public void SelectSection(int Id)
        {
            System.Console.WriteLine($"SelectSection Id: {Id}");
            _sectionId = Id;
            MenuDataChanged();
        }

        public int GetSelectedSection()
        {
            return _sectionId;
        }

        private List<MenuSection> _allSection { get; set; } = new List<MenuSection>();
        /// <summary>
        /// A value of -1 means nothing is selected yet. SelectSection accepts any int without
        /// checking it against the list.
        /// </summary>
        private int _sectionId = -1;
        public event System.Action OnChange;

        private void MenuDataChanged() => OnChange?.Invoke();
    }
}
