/*
 * Contract for a shared breadcrumb trail, set and read as a list of BreadcrumbPages, with OnChange
 * for subscribers.
 */
namespace B2BAdmin50.Helpers
{
    #region using

    using B2BAdmin50.Models;
    using System;
    using System.Collections.Generic;
    #endregion

    public interface IBreadcrumbService
    {
        void SetBreadcrumbPath(List<BreadcrumbPages> Pages);
        List<BreadcrumbPages> GetBreadcrumbPaths();
        event Action OnChange;
    }
}
