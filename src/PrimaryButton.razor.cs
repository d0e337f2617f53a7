/*
 * Button component that takes text, a disabled flag, an icon name and a click callback.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace RALBEDEX.Components
{
    public partial class PrimaryButton
    {
        [Parameter]
        public string? Text { get; set; }
        [Parameter]
        public bool? Disabled { get; set; }
        [Parameter]
        public string? IconName { get; set; } = null;
        [Parameter]
        public EventCallback<MouseEventArgs> OnClickCallback { get; set; } = EventCallback<MouseEventArgs>.Empty;
        /// <summary>
        /// True only when a caller supplied a handler. The default Empty callback has no delegate,
        /// so this is false without one.
        /// </summary>
        private bool PreventDefault => OnClickCallback.HasDelegate;
    }
}
