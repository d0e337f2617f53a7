/*
 * Wraps ChildContent in a div stretched over its positioned ancestor, with the chosen Theme as its
 * class so style rules for that theme apply to everything inside.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace RALBEDEX.Components;

public class ThemeController : ComponentBase
{
    [Parameter]
    [EditorRequired]
    public Themes Theme { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // Theme has no null state; when unset it is Light, the enum's zero value.
        builder.AddAttribute(1, "class", Theme);
        builder.AddAttribute(2, "style", "position: absolute; top: 0px; bottom: 0px; left: 0px; right: 0px;");
        builder.AddAttribute(3, "b-34xv7edcka");
        builder.AddContent(4, ChildContent);
        builder.CloseElement();
    }

    public enum Themes
    {
        Light,
        Dark
    }
}
