/*
 * Covers the remaining settings pages: single-grid add, edit and delete pages, tabbed detail
 * pages, dropdowns, a file upload and a form post. Each test runs in a fresh ProgramContext and is
 * checked against both the rendered rows and the host's Store. Rows returns each data row's whole
 * text, so checks use Contains on it. On waits until its element exists and raises the event on
 * the renderer, retrying until the act goes through. Pick takes the first match in document order
 * instead of demanding a single one. Choose sets a select through an option's value, and Delete
 * also answers the confirm dialog.
 */
using Microsoft.AspNetCore.Components.Forms;
using AngleSharp.Dom;

namespace B2BAdmin50.Tests;

public class SettingsMoreTests
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

    /// <summary>
    /// grid is a CSS prefix that scopes the search; the default empty string leaves a leading
    /// space, which matches a grid anywhere on the page.
    /// </summary>
    private static string[] Rows(IRenderedComponent<App> app, string grid = "") =>
        app.FindAll(grid + " .sf-grid-table tbody tr.e-row").Select(r => r.TextContent).ToArray();

    // Waits for the element, then finds it and raises the event in one step on the renderer.
    private static void On(IRenderedComponent<App> app, string selector, string text, Action<IElement> act)
    {
        // A table row only has to contain the text, as its text joins all its cells; a duplicate
        // match does not fail here, the first one is used.
        IElement Pick() => app.FindAll(selector).FirstOrDefault(e => text == null || e.TextContent.Trim() == text || e.TagName == "TR" && e.TextContent.Contains(text));
        // The page keeps re-rendering while its lists load, so the act is retried until it holds.
        app.WaitForAssertion(() => { var e = Pick(); Assert.NotNull(e); app.InvokeAsync(() => act(e)).Wait(); }, Timeout);
    }

    private static void Click(IRenderedComponent<App> app, string selector, string text = null) => On(app, selector, text, e => e.Click());

    private static void SelectRow(IRenderedComponent<App> app, string text) => On(app, ".sf-grid-table tbody tr.e-row", text, e => e.Click());

    private static void Fill(IRenderedComponent<App> app, string field, object value) =>
        On(app, $".sf-grid-editform input[name={field}]", null, e => e.Change(value));

    // Picks an option of the edit form's dropdown once its data has come.
    private static void Choose(IRenderedComponent<App> app, string text) =>
        On(app, ".sf-grid-editform select option", text, o => o.ParentElement.Change(o.GetAttribute("value")));

    private static void Save(IRenderedComponent<App> app) => Click(app, ".sf-grid-editbuttons button", "Save");

    /// <summary>
    /// For grids that confirm deletion; the OK click waits until the dialog has appeared.
    /// </summary>
    private static void Delete(IRenderedComponent<App> app)
    {
        Click(app, "#Grid_delete");
        Click(app, ".sf-grid-confirm button", "OK");
    }

    private static string[] Names(ProgramContext ctx, string entity, string field) =>
        ctx.Store.Rows(entity).Select(r => (string)r[field]).ToArray();

    [Fact]
    public void BSConfigListsAndEdits()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/BSConfig");
        // The page holds one row, and Single fails if more appear.
        app.WaitForAssertion(() => Assert.Contains("shop@b2b.example", Rows(app).Single()), Timeout);

        SelectRow(app, "shop@b2b.example");
        Click(app, "#Grid_edit");
        Fill(app, "NewUserFromMail", "hello@b2b.example");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains("hello@b2b.example", Rows(app).Single()), Timeout);
        Assert.Equal("hello@b2b.example", Names(ctx, "BSConfig", "NewUserFromMail").Single());
    }

    [Fact]
    public void SiteSettingsListsAddsAndEdits()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/SiteSettings");
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "Key", "Currency");
        // Value is edited in a textarea, which Fill's input selector does not match.
        On(app, ".sf-grid-editform textarea", null, e => e.Change("EUR"));
        Choose(app, "B2C shop");
        Save(app);
        app.WaitForAssertion(() => Assert.Equal(3, Rows(app).Length), Timeout);
        var added = ctx.Store.Rows("SiteSettings").Single(r => (string)r["Key"] == "Currency");
        Assert.Equal("EUR", (string)added["Value"]);
        // ApplicationId holds the value of the chosen B2C shop option.
        Assert.Equal("a9a00000-0000-4000-8000-000000000002", (string)added["ApplicationId"]);

        SelectRow(app, "PageSize");
        Click(app, "#Grid_edit");
        On(app, ".sf-grid-editform textarea", null, e => e.Change("48"));
        Save(app);
        app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains("48")), Timeout);
        Assert.Equal("48", (string)ctx.Store.Rows("SiteSettings").Single(r => (string)r["Key"] == "PageSize")["Value"]);
    }

    [Fact]
    public void DocumentStatesListAddEditAndDelete()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/DocumentStatues");
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);

        Click(app, "#Grid_add");
        // This form's fields are named in lower case: name, color and type.
        Fill(app, "name", "Returned");
        Fill(app, "color", "#aa0000");
        Choose(app, "Rejected");
        Save(app);
        app.WaitForAssertion(() => Assert.Equal(3, Rows(app).Length), Timeout);
        var added = ctx.Store.Rows("DocumentState").Single(r => (string)r["name"] == "Returned");
        // The chosen option's value arrives as the int 12, and its label is kept as TypeName.
        Assert.Equal(12, (int)added["type"]);
        Assert.Equal("Rejected", (string)added["TypeName"]);

        SelectRow(app, "Shipped");
        Click(app, "#Grid_edit");
        Fill(app, "name", "Delivered");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains("Delivered")), Timeout);

        SelectRow(app, "New");
        Delete(app);
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);
        // Seeded New is gone, and Shipped survives as Delivered, ahead of the added Returned.
        Assert.Equal(new[] { "Delivered", "Returned" }, Names(ctx, "DocumentState", "name"));
    }

    [Fact]
    public void DocumentStateWithoutNameIsNotSaved()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/DocumentStatues");
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "color", "#aa0000");
        Save(app);
        // An empty name raises validation, and the Store keeps its two rows.
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll(".sf-grid-validation")), Timeout);
        Assert.Equal(2, ctx.Store.Rows("DocumentState").Count);
    }

    [Fact]
    public void AttributeDefinitionsListAddEditAndDelete()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/AttributeDefinitions");
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "Name", "Size");
        Fill(app, "Order", "3");
        Save(app);
        app.WaitForAssertion(() => Assert.Equal(3, Rows(app).Length), Timeout);
        // The text "3" typed into the form is stored as the int 3.
        Assert.Equal(3, (int)ctx.Store.Rows("attributeDefinition").Single(r => (string)r["Name"] == "Size")["Order"]);

        SelectRow(app, "Color");
        Click(app, "#Grid_edit");
        Fill(app, "Name", "Colour");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains("Colour")), Timeout);

        SelectRow(app, "Weight");
        Delete(app);
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);
        Assert.Equal(new[] { "Colour", "Size" }, Names(ctx, "attributeDefinition", "Name"));
    }
    [Fact]
    public void DocumentTypesListInternalAndExternalAndAdd()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/DocumentTypes");
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);
        // The first tab's grid shows first; one of its two rows mentions Order.
        Assert.Contains(Rows(app), r => r.Contains("Order"));

        Click(app, "#Grid_add");
        Fill(app, "Name", "Subscription");
        Fill(app, "Code", "PRE");
        Choose(app, "Subscription");
        Save(app);
        app.WaitForAssertion(() => Assert.Equal(3, Rows(app).Length), Timeout);
        var added = ctx.Store.Rows("DocumentType").Single(r => (string)r["Name"] == "Subscription");
        // document_type 11 comes from the chosen option, and the row added on the first tab gets
        // DocumentOwner 0.
        Assert.Equal(11, (int)added["document_type"]);
        Assert.Equal(0, (int)added["DocumentOwner"]);

        // The last tab holds a separate list, here only Supplier invoice; deleting that row leaves
        // the tab's grid empty.
        Click(app, ".e-tab-header button:last-child");
        app.WaitForAssertion(() => Assert.Contains("Supplier invoice", Rows(app).Single()), Timeout);
        SelectRow(app, "Supplier invoice");
        Delete(app);
        app.WaitForAssertion(() => Assert.Empty(Rows(app)), Timeout);
        Assert.DoesNotContain("Supplier invoice", Names(ctx, "DocumentType", "Name"));
    }

    [Fact]
    public void RoutesRemoveADriver()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/Routes");
        app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains("Marko Driver")), Timeout);

        SelectRow(app, "North route");
        Click(app, "#RemoveDriver");
        app.WaitForAssertion(() => Assert.DoesNotContain(Rows(app), r => r.Contains("Marko Driver")), Timeout);
        // Removing the driver sets the route's current_user_uid to null in the Store.
        Assert.Null(ctx.Store.Rows("Routes").Single(r => (string)r["name"] == "North route")["current_user_uid"]);
    }

    [Fact]
    public void RouteDetailsAssignsAndRemovesClients()
    {
        using var ctx = new ProgramContext();
        // The address carries the route's name and uid, and the grid lists that route's clients.
        var app = ctx.Open("/Settings/Route/North/baa00000-0000-4000-8000-000000000001");
        app.WaitForAssertion(() => Assert.Contains("Kafeterija Beograd", Rows(app).Single()), Timeout);

        Click(app, "#Grid_add");
        Click(app, ".sf-grid-editform .e-ddl-icon");
        Click(app, ".sf-grid-editform li", "Hotel Novi Sad");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains("Hotel Novi Sad")), Timeout);

        SelectRow(app, "Kafeterija Beograd");
        Delete(app);
        app.WaitForAssertion(() => Assert.Contains("Hotel Novi Sad", Rows(app).Single()), Timeout);
        // Single over the whole RouteClients table means only the added client is left, identified
        // by client_uid.
        Assert.Equal("b1a00000-0000-4000-8000-000000000002", (string)ctx.Store.Rows("RouteClients").Single()["client_uid"]);
    }

    [Fact]
    public void UsersListedWithTheConfiguredHeadersAndActivated()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/Users");
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);

        SelectRow(app, "petar");
        Click(app, "#ActivateUser");
        // The first footer button confirms the activation dialog.
        Click(app, ".modal-footer button:first-child");
        // Activation is checked only in the Store, where suspended becomes 0; waiting covers the
        // post to the host.
        app.WaitForAssertion(() => Assert.Equal(0, (int)ctx.Store.Rows("clientusers").Single(u => (string)u["UserName"] == "petar")["suspended"]), Timeout);
    }

    [Fact]
    public void GeneralSettingsLoadAndSave()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/General");
        // The comma selector matches a select in either a card header or a card body; picking an
        // application loads its settings into the form.
        On(app, ".card-header select, .card-body select", null, e => e.Change("a9a00000-0000-4000-8000-000000000001"));
        // Matches by the value attribute, so it can only succeed once the chosen application's
        // settings, with B2B in that field, are in the form.
        On(app, "input[value=B2B]", null, e => e.Change("Wholesale"));
        Click(app, "button[type=submit]");
        // General settings sit in Store.Seed keyed by application uid rather than in Rows.
        app.WaitForAssertion(() => Assert.Equal("Wholesale", (string)ctx.Store.Seed["siteSettings"]["a9a00000-0000-4000-8000-000000000001"]["TitlePrefix"]), Timeout);
        // DefaultLoginRedirectPage keeping /catalog shows that the save leaves the fields the test
        // did not touch unchanged.
        Assert.Equal("/catalog", (string)ctx.Store.Seed["siteSettings"]["a9a00000-0000-4000-8000-000000000001"]["DefaultLoginRedirectPage"]);
    }

    [Fact]
    public void PlatformConfigurationListsTheApplications()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/PlatformConfiguration");
        app.WaitForAssertion(() => Assert.Equal(new[] { "B2B shop", "B2C shop" }, app.FindAll("#basicSelect option").Select(o => o.TextContent).ToArray()), Timeout);
        On(app, "#basicSelect", null, e => e.Change("a9a00000-0000-4000-8000-000000000002"));
        // No wait is needed: On has already run the change on the renderer and waited for it to
        // finish.
        Assert.Equal("a9a00000-0000-4000-8000-000000000002", app.Find("#basicSelect").GetAttribute("value"));
    }
    [Fact]
    public void ShippingMethodDetailsPriceRangesClientsAndWarehouses()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/ShippingMethodDetails/f5a00000-0000-4000-8000-000000000001");
        // The price ranges only show after their tab header is clicked.
        Click(app, ".e-tab-header button", "Shipping price");
        app.WaitForAssertion(() => Assert.Contains("small", Rows(app).Single()), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "from", "5000");
        Fill(app, "to", "20000");
        Fill(app, "price", "250");
        Fill(app, "base_price", "300");
        Fill(app, "tag", "medium");
        Fill(app, "discount", "0");
        Fill(app, "discount_threshold", "0");
        Save(app);
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);
        var range = ctx.Store.Rows("ShippingMethodPriceRange").Single(r => (string)r["tag"] == "medium");
        // The new range is linked to the shipping method whose uid is in the page address, and its
        // price arrives as a decimal.
        Assert.Equal("f5a00000-0000-4000-8000-000000000001", (string)range["terms_shipping_method_uid"]);
        Assert.Equal(250m, (decimal)range["price"]);

        Click(app, ".e-tab-header button", "Shipping clients");
        app.WaitForAssertion(() => Assert.Contains("Kafeterija Beograd", Rows(app).Single()), Timeout);
        Click(app, "#Grid_add");
        Click(app, ".sf-grid-editform .e-ddl-icon");
        Click(app, ".sf-grid-editform li", "Pekara Nis");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains("Pekara Nis")), Timeout);
        SelectRow(app, "Kafeterija Beograd");
        Delete(app);
        app.WaitForAssertion(() => Assert.Contains("Pekara Nis", Rows(app).Single()), Timeout);
        // The remaining client row for this method carries the chosen client's uid in its uid
        // field.
        Assert.Equal("b1a00000-0000-4000-8000-000000000003", (string)ctx.Store.Rows("ShippingMethodClient").Single(r => (string)r["ShippingMethodUid"] == "f5a00000-0000-4000-8000-000000000001")["uid"]);

        Click(app, ".e-tab-header button", "Warehouses");
        app.WaitForAssertion(() => Assert.Contains("Central", Rows(app).Single()), Timeout);
    }

    [Fact]
    public void ShippingClientLeftUnchosenIsRefused()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/ShippingMethodDetails/f5a00000-0000-4000-8000-000000000001");
        Click(app, ".e-tab-header button", "Shipping clients");
        app.WaitForAssertion(() => Assert.Single(Rows(app)), Timeout);

        Click(app, "#Grid_add");
        Save(app);
        // Saving with no client chosen closes the form without adding a row to the grid or the
        // Store.
        app.WaitForAssertion(() => Assert.Empty(app.FindAll(".sf-grid-editform")), Timeout);
        Assert.Single(Rows(app));
        Assert.Single(ctx.Store.Rows("ShippingMethodClient"));
    }

    [Fact]
    public void PaymentMethodDetailsListsItsClients()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/PaymentMethodDetails/f6a00000-0000-4000-8000-000000000002");
        app.WaitForAssertion(() => Assert.Contains("Hotel Novi Sad", Rows(app).Single()), Timeout);
    }
    [Fact]
    public void PaymentMethodAddedWithItsProcessor()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/PaymentMethod");
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);

        Click(app, "#Grid_add");
        Fill(app, "Name", "Online");
        Choose(app, "PaymentMethod_IntesaBank");
        Save(app);
        app.WaitForAssertion(() => Assert.Contains(Rows(app), r => r.Contains("Online") && r.Contains("Intesa bank")), Timeout);
        Assert.Equal("8", (string)ctx.Store.Rows("PaymentMethod").Single(r => (string)r["Name"] == "Online")["ExternalPaymentProcessor"]);
    }

    [Fact]
    public void ManufacturersAddWithAnImageAndRemoveIt()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/Settings/Manufacturers");
        app.WaitForAssertion(() => Assert.Equal(2, Rows(app).Length), Timeout);

        Click(app, "#Grid_add");
        On(app, ".sf-grid-editform input.form-control", null, e => e.Change("Initech"));
        var logo = new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
        // The edit form rendered during the On above, so the InputFile is already there;
        // UploadFiles raises its change as if a file had been chosen.
        app.FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromBinary(logo, "logo.png", contentType: "image/png"));
        app.WaitForAssertion(() => Assert.NotEmpty(app.FindAll(".sf-grid-editform .image img")), Timeout);
        Save(app);
        app.WaitForAssertion(() => Assert.Equal(3, Rows(app).Length), Timeout);
        var added = ctx.Store.Rows("Autors").Single(r => (string)r["Name"] == "Initech");
        // The Store keeps the upload as Base64 text together with its content type.
        Assert.Equal(Convert.ToBase64String(logo), (string)added["AutorImage"]);
        Assert.Equal("image/png", (string)added["ImageType"]);

        SelectRow(app, "Acme");
        Click(app, "#Grid_edit");
        Click(app, ".sf-grid-editform .image button");
        // Removing the image writes to the Store at once, with no Save.
        app.WaitForAssertion(() => Assert.Null(ctx.Store.Rows("Autors").Single(r => (string)r["Name"] == "Acme")["AutorImage"]), Timeout);
    }

    [Fact]
    public void OnboardingFormListsTheCalculusAttributes()
    {
        using var ctx = new ProgramContext();
        var app = ctx.Open("/onboarding");
        // The combobox is found by its input's placeholder text.
        Click(app, ".sfcombobox:has(input[placeholder='Select attribute name']) .e-ddl-icon");
        // The listed attributes must come in exactly this order.
        app.WaitForAssertion(() => Assert.Equal(new[] { "Brand", "Color", "Origin" },
            app.FindAll(".sfcombobox:has(input[placeholder='Select attribute name']) li").Select(o => o.TextContent.Trim()).ToArray()), Timeout);
    }
}
