/*
 * Renders a single-line input bound to a string, with an optional label, and pushes every
 * keystroke into CurrentValue through the input event. The Autocomplete setter maps its flag to
 * the on or off attribute text when the parameter is set, and the render reads that text back.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using RALBEDEX.Models;

namespace RALBEDEX.Components;

public class TextField : InputBase<string>
{
    private const string ScopeAttribute = "b-am57257px1";

    /// <summary>
    /// Stays off unless Autocomplete is passed as true; false and null also give off.
    /// </summary>
    private string _Autocomplete = "off";
    private bool? _AutocompleteEnabled;


    [Parameter]
    public string Id { get; set; }

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public bool? Required { get; set; }

    [Parameter]
    public InputType? Type { get; set; }

    [Parameter]
    public bool? Autocomplete { 
        get
        {
           return _AutocompleteEnabled;
        }
        set
        {
            _AutocompleteEnabled = value;

            if(value == true)
            {
                _Autocomplete = "on";
            }
            else
            {
                _Autocomplete = "off";
            }
        }
    }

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

        builder.OpenElement(10, "input");
        builder.AddAttribute(11, "id", Id);
        builder.AddAttribute(12, "class", CssClass);
        builder.AddAttribute(13, "style", Style);
        // A null Type or Required leaves its attribute out, and a false Required is omitted as
        // well, so the browser then uses a text input without the required constraint.
        builder.AddAttribute(14, "type", Type);
        builder.AddAttribute(15, "autocomplete", _Autocomplete);
        builder.AddAttribute(16, "required", Required);
        builder.AddAttribute(17, "value", BindConverter.FormatValue(CurrentValue));
        // Unlike TextArea, this binds on input, so validation and the bound value update on each
        // keystroke.
        builder.AddAttribute(18, "oninput", EventCallback.Factory.CreateBinder(this, value => { CurrentValue = value; }, CurrentValue));
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(19, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(20, $"\r\n<br {ScopeAttribute}>");
    }

    /// <summary>
    /// Passes the text through unchanged and never reports a parse error.
    /// </summary>
    protected override bool TryParseValueFromString(string value, out string result, out string validationErrorMessage)
    {
        result = value;
        validationErrorMessage = null;
        return true;
    }
}
