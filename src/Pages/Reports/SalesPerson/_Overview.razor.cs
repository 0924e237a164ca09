/*
 * Maps the sales-person overview route to a page whose whole output is the BySalesPerson report
 * component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;

namespace B2BAdmin50.Pages.Reports.SalesPerson;

[Route("/Analytic/SalesPerson/Overview")]
public class _Overview : ComponentBase {
    [Inject] IStringLocalizer<B2BAdmin50.Localization.Admin> Local { get; set; }
    [Inject] IConfiguration Configuration { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        // Opened at sequence number 0 and closed right away, so the report gets no parameters.
        builder.OpenComponent<B2BAdmin50.Components.Reports.BySalesPerson>(0);
        builder.CloseComponent();
    }
}
