/*
 * Grid of ClientDirrection records for one client that builds a localized address-type dropdown on
 * initialization and passes the client id to the base grid through HeaderData.
 */
using B2BAdmin.Models;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

using B2BAdmin50.Localization;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;


using System.Collections.Generic;
using System;

namespace B2BAdmin50.Components.Clients;


public partial class ClientDirrectionsGrid : BaseGridComponent<B2BAdmin.Models.ClientDirrection>
{
    [Parameter] public Guid ClientId { get; set; }

    [Parameter]
    public string ApiAddUrl { get; set; }

    List<AdrsType> dropdownData;

    protected async override System.Threading.Tasks.Task OnInitializedAsync()
    {
        // Ids are the strings "0" and "1", and the names are read from Local once, during
        // initialization.
        dropdownData = new List<AdrsType>
        {
            new AdrsType(){TypeId= "0",TypeName= Local["DOCUMENT_TYPE_BILLING_ADDRESS"].ToString()},
            new AdrsType(){TypeId= "1",TypeName= Local["DOCUMENT_TYPE_SHIPPING_ADDRESS"].ToString()},
        };
        await base.OnInitializedAsync();
        // Runs only after base initialization finishes and stores the Guid in its string form.
        HeaderData["ClientId"] = ClientId.ToString();
    }

    internal class AdrsType
    {
        public string TypeId { get; set; }
        public string TypeName { get; set; }
    }
}
