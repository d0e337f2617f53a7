/*
 * Panel component parameters: an optional header, an icon name and the child content it wraps, all
 * of them nullable.
 */
using Microsoft.AspNetCore.Components;

namespace RALBEDEX.Components
{
    public partial class InterfacePanel
    {
        [Parameter]
        public string? Header { get; set; }
        [Parameter]
        public RenderFragment? ChildContent { get; set; }
        [Parameter]
        public string? IconName { get; set; }
    }
}
