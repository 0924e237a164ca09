/*
 * Renders one menu section whose header selects it through the shared menu service. It shows its
 * items only when it is the selected section, or when nothing is selected and it is the first. On
 * initialization it finds or registers its entry by Name and keeps that list position as Id. It
 * then follows the service's OnChange, so every section re-renders when the selection moves, and
 * Dispose ends that subscription.
 */
namespace B2BAdmin50.Components.NavigationMenu
{
    #region using

    using B2BAdmin50.Helpers;
    using B2BAdmin50.Models;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using System;
    #endregion

    /// <summary>
    /// One menu section: registered with the menu service, its header selects it and only the
    /// selected section (the first while none is) shows its items.
    /// </summary>
    public class NavigationMenuSection : ComponentBase, IDisposable
    {
        [Parameter] public string Name { get; set; }
        [Parameter] public string Icon { get; set; }
        [Parameter] public string Description { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Inject] IMenuService MenuService { get; set; }

        private int Id { get; set; }

        protected override void OnInitialized()
        {
            // Sections with the same Name share one entry and one Id, so they expand and collapse
            // together.
            Id = MenuService.GetMenuSections().FindIndex(s => s.Name == Name);
            if (Id < 0)
            {
                MenuService.AddMenuSections(new MenuSection { Name = Name, Icon = Icon, Description = Description });
                Id = MenuService.GetMenuSections().Count - 1;
            }
            MenuService.OnChange += Changed;
        }

        /// <summary>
        /// The event can fire outside this component's render context, so the re-render is
        /// marshalled through InvokeAsync.
        /// </summary>
        private void Changed() => InvokeAsync(StateHasChanged);

        public void Dispose() => MenuService.OnChange -= Changed;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            var selected = MenuService.GetSelectedSection();
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "menu-section");
            builder.OpenElement(2, "a");
            builder.AddAttribute(3, "class", "menu-section-header");
            builder.AddAttribute(4, "title", Description);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create(this, () => MenuService.SelectSection(Id)));
            builder.AddMarkupContent(6, $"<i class=\"bx {Icon}\"></i> ");
            builder.AddContent(7, Name);
            builder.CloseElement();
            // A negative selection means none is chosen; for example, selected -1 shows only the
            // section whose Id is 0.
            if (selected == Id || (selected < 0 && Id == 0))
                builder.AddContent(8, ChildContent);
            builder.CloseElement();
        }
    }
}
