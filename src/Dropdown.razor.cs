/*
 * A string input built on InputBase<string> that shows its own option menu instead of a native
 * select. Opening the menu first measures the box through JS interop so the menu can be
 * positioned. Choosing an option writes CurrentValue, which feeds InputBase's change notification
 * and validation, and then hides the menu. Enter keys do the same as clicks for keyboard users.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using RALBEDEX.Models;

namespace RALBEDEX.Components
{
    public partial class Dropdown : InputBase<string>
    {
        [Parameter]
        public string? Id { get; set; }
        [Parameter]
        public string? Label { get; set; }
        [Parameter]
        public string? Style { get; set; }
        [Parameter]
        public bool? Required { get; set; } = null;
        [Parameter]
        [EditorRequired]
        public List<DropdownOption> Options { get; set; }
        [Inject]
        IJSRuntime JSRuntime { get; set; }

        private ElementReference DropdownBox;
        private BoundingClientRect DropdownBoxBounds = new();
        private string ShowMenu = "hidden";

        /// <summary>
        /// Every string is accepted as it is, so this component never produces a parse error.
        /// </summary>
        protected override bool TryParseValueFromString(string value, out string result, out string validationErrorMessage)
        {
            result = value;
            validationErrorMessage = null;
            return true;
        }

        /// <summary>
        /// Opening waits for the measurement and then re-renders explicitly, so bounds and
        /// visibility appear together. Closing only flips the flag.
        /// </summary>
        private async void SetShowMenu()
        {
            if (ShowMenu == "hidden")
            {
                DropdownBoxBounds = await JSRuntime.InvokeAsync<BoundingClientRect>("MyDOMGetBoundingClientRect", DropdownBox);
                ShowMenu = "visible";
                await InvokeAsync(StateHasChanged);
            } else
            {
                ShowMenu = "hidden";
            }
        }

        private void SetNewValue(string value)
        {
            // Setting CurrentValue, rather than the field, raises ValueChanged and notifies any
            // EditContext.
            CurrentValue = value;
            ShowMenu = "hidden";
        }

        private void CheckKeyPressDropdown(KeyboardEventArgs e)
        {
            // e.Code names the physical key, so the main Enter key and the numpad Enter key are
            // checked separately.
            if (e.Code == "Enter" || e.Code == "NumpadEnter")
            {
                SetShowMenu();
            }
        }

        private void CheckKeyPressDropdownItem(KeyboardEventArgs e, string value)
        {
            if (e.Code == "Enter" || e.Code == "NumpadEnter")
            {
                SetNewValue(value);
            }
        }

        /// <summary>
        /// A separate nested type with the same shape as DataGrid's, used to receive the measured
        /// bounds.
        /// </summary>
        public class BoundingClientRect
        {
            public double X { get; set; }
            public double Y { get; set; }
            public double Width { get; set; }
            public double Height { get; set; }
            public double Top { get; set; }
            public double Right { get; set; }
            public double Bottom { get; set; }
            public double Left { get; set; }
        }
    }
}
