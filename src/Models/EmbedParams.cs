/*
 * Groups an embed type, a list of embeddable reports and a Power BI EmbedToken.
 */
namespace B2BAdmin50.Models
{
    #region using

    using Microsoft.PowerBI.Api.Models;
    using System;
    using System.Collections.Generic;
    #endregion

    public class EmbedParams
    {
        public string Type { get; set; }
        public List<EmbedReport> EmbedReport { get; set; }
        public EmbedToken EmbedToken { get; set; }
    }
}
