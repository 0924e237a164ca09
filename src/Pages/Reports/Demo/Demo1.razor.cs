/*
 * Code-behind for the routable page at /analitic/demo/demo1, which holds two lists of Games.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using B2BAdmin50.Components;
using Newtonsoft.Json;

namespace B2BAdmin50.Pages.Reports.Demo
{
    [Route("/analitic/demo/demo1")]
    public partial class Demo1 : BaseComponent
    {
        /// <summary>
        /// Starts as null until assigned.
        /// </summary>
        List<Games> LocalData;
        List<Games> LocalData1;
    }
}
