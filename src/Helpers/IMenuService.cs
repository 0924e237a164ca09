/*
 * Contract for the shared menu: sections are kept in a list, a selection is an index into it, and
 * OnChange serves subscribers.
 */
namespace B2BAdmin50.Helpers
{
    #region using

    using B2BAdmin50.Models;
    using System;
    using System.Collections.Generic;
    #endregion

    public interface IMenuService
    {
        void AddMenuSections(MenuSection Section);
        List<MenuSection> GetMenuSections();
        void SelectSection(int Id);
        int GetSelectedSection();
        event Action OnChange;
    }
}
