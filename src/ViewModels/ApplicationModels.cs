/*
 * View models for applications, their page paths, per-application key/value settings and licence
 * details. [Required] marks the fields a path form must fill.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace B2BAdmin.ViewModels
{
    public class AspnetApplicationModel
    {
        public Guid ApplicationId { get; set; }
        public string ApplicationName { get; set; }
    }

    public class AspnetPathModel
    {
        public Guid PathId { get; set; }
        public Guid ApplicationId { get; set; }
        public string ApplicationName { get; set; }
        /// <summary>
        /// PageName and Path are the only validated fields; [Required] rejects null, empty and
        /// whitespace strings for both.
        /// </summary>
        [Required]
        public string PageName { get; set; }
        [Required]
        public string Path { get; set; }
        public string CustomRedirect { get; set; }
        /// <summary>
        /// OrderNo is a plain int with no uniqueness or range check here.
        /// </summary>
        public int OrderNo { get; set; }
        public bool VisibleInMenu { get; set; }
        public string MasterTemplate { get; set; }
        public string SearchTitle { get; set; }
        public string TitleFormat { get; set; }
        public string Description { get; set; }
        public bool CanCache { get; set; }
        public bool AnonymousAccess { get; set; }
    }

    public class SiteSettingsModel
    {
        public Guid Uid { get; set; }
        public Guid ApplicationId { get; set; }
        public string ApplicationName { get; set; }
        /// <summary>
        /// Settings are free-form string pairs per application, so any typing of Value is up to the
        /// reader.
        /// </summary>
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class LicenceInfo
    {
        public string PackageName { get; set; }
        public int TotalUsers { get; set; }
        public int TotalOrders { get; set; }
        /// <summary>
        /// Applications may be null until filled; each application with its domain is its own
        /// entry.
        /// </summary>
        public List<LicenceInfoApplications> Applications { get; set; }
    }

    public class LicenceInfoApplications
    {
        public string ApplicationName { get; set; }
        public string Domain { get; set; }
    }
}
