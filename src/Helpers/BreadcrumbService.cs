/*
 * Holds the current breadcrumb trail in memory and raises OnChange whenever a new trail is set, so
 * subscribers can read it again through GetBreadcrumbPaths.
 */
namespace B2BAdmin50.Helpers
{
    #region using

    using B2BAdmin50.Models;
    using Microsoft.Extensions.Localization;
    using System;
    using System.Collections.Generic;
    #endregion

    public class BreadcrumbService : IBreadcrumbService
    {
        private List<BreadcrumbPages> _allPaths { get; set; }

        public void SetBreadcrumbPath(List<BreadcrumbPages> Pages)
        {
            Console.WriteLine("SetBreadcrumbPath() 2");
            // The caller's list is kept by reference, not copied. GetBreadcrumbPaths returns null
            // until the first call.
            _allPaths = Pages;
            BreadcrumbDataChanged();
        }

        public List<BreadcrumbPages> GetBreadcrumbPaths()
        {
            return _allPaths;
        }

        public event Action OnChange;

        private void BreadcrumbDataChanged() => OnChange?.Invoke();
    }
}
