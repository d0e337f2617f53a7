/*
 * Renders a string-valued form input as an optional label and a list of clickable option rows,
 * each showing an SVG circle icon and its text. Clicking a row or pressing Enter on it writes that
 * option's value to CurrentValue, which InputBase passes on to the bound value and the edit
 * context. The event callback then re-renders the component, and each row picks its icon by
 * comparing its value with CurrentValue. Values need no parsing, so text is taken as is.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using RALBEDEX.Models;

namespace RALBEDEX.Components;

public class RadioGroup : InputBase<string>
{
    /// <summary>
    /// Added as an attribute to every emitted element, including those inside the icon markup
    /// strings, so style rules keyed on it reach all of them.
    /// </summary>
    private const string ScopeAttribute = "b-zb3uahmxd1";

    /// <summary>
    /// The selected icon draws the outer ring plus a filled inner circle of radius 10, while the
    /// unselected icon below has only the ring; each colour falls back to the value given inside
    /// var() when its CSS variable is unset.
    /// </summary>
    private const string SelectedIconMarkup = $"<div class=\"radio-icon\" {ScopeAttribute}><svg viewBox=\"0 0 32 32\" height=\"16\" width=\"16\" {ScopeAttribute}><circle style=\"stroke: var(--border-color, white); fill: var(--field-bg-color, white); stroke-width: 2;\" cx=\"16\" cy=\"16\" r=\"15\" {ScopeAttribute}></circle>\r\n                            <circle style=\"fill: var(--accent-color, blue)\" cx=\"16\" cy=\"16\" r=\"10\" {ScopeAttribute}></circle></svg></div>\r\n                    ";

    private const string UnselectedIconMarkup = $"<div class=\"radio-icon\" {ScopeAttribute}><svg viewBox=\"0 0 32 32\" height=\"16\" width=\"16\" {ScopeAttribute}><circle style=\"stroke: var(--border-color, white); fill: var(--field-bg-color, white); stroke-width: 2;\" cx=\"16\" cy=\"16\" r=\"15\" {ScopeAttribute}></circle></svg></div>\r\n                    ";

    ElementReference RadioGroupBox;


    [Parameter]
    public string Id { get; set; }

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public bool? Required { get; set; }

    [Parameter]
    public bool? Inline { get; set; }

    [Parameter]
    [EditorRequired]
    public List<RadioGroupOption> Options { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!string.IsNullOrWhiteSpace(Label))
        {
            builder.OpenElement(0, "label");
            builder.AddAttribute(1, "for", Id);
            if (Required == true)
            {
                builder.AddAttribute(2, "class", "required");
            }
            builder.AddAttribute(3, ScopeAttribute);
            builder.AddContent(4, Label);
            builder.CloseElement();
            builder.AddMarkupContent(5, $"<br {ScopeAttribute}>");
        }

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "id", Id);
        builder.AddAttribute(12, "class", "radio-group");
        if (Inline == true)
        {
            builder.AddAttribute(13, "style", "display: flex; flex-direction: row;");
        }
        builder.AddAttribute(14, "tabindex", "0");
        builder.AddAttribute(15, ScopeAttribute);
        builder.AddElementReferenceCapture(16, element => RadioGroupBox = element);

        // Options must be set, since a null list throws here; if two options share a value, both
        // show as selected.
        foreach (var item in Options)
        {
            bool selected = item.Value == CurrentValue;

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "radio-item");
            // Each loop iteration has its own item, so each handler sets the value of the row it
            // belongs to.
            builder.AddAttribute(19, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SetNewValue(item.Value)));
            builder.AddAttribute(20, "tabindex", "0");
            builder.AddAttribute(21, "onkeydown", EventCallback.Factory.Create<KeyboardEventArgs>(this, e => CheckKeyPressRadioItem(e, item.Value)));
            builder.AddAttribute(22, ScopeAttribute);
            builder.AddMarkupContent(23, selected ? SelectedIconMarkup : UnselectedIconMarkup);
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "class", "radio-text");
            builder.AddAttribute(26, ScopeAttribute);
            builder.AddContent(27, item.Text);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    private void SetNewValue(string value)
    {
        CurrentValue = value;
    }

    private void CheckKeyPressRadioItem(KeyboardEventArgs e, string value)
    {
        // Code names the physical key, so both the main and the keypad Enter keys select the row;
        // any other key does nothing.
        if(e.Code == "Enter" || e.Code == "NumpadEnter")
        {
            SetNewValue(value);
        }
    }

    protected override bool TryParseValueFromString(string value, out string result, out string validationErrorMessage)
    {
        result = value;
        validationErrorMessage = null;
        return true;
    }
}
