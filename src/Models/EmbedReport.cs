/*
 * Describes one report to embed: its Guid id, name, embed URL and dataset id as text.
 */
namespace B2BAdmin50.Models
{
    #region using

    using System;
    #endregion

    public class EmbedReport
    {
        public Guid ReportId { get; set; }

        public string ReportName { get; set; }

        public string EmbedUrl { get; set; }

        public string DatasetId { get; set; }
    }
}
