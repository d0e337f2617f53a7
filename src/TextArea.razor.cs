/*
 * Renders a multi-line text input bound to a string, with an optional label and inline size and
 * resize styling. The Width, Height and Resizable setters turn each parameter into a CSS fragment
 * when it is set. BuildRenderTree joins those fragments with Style on every render, and the value
 * is written back only on the change event.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace RALBEDEX.Components;

public class TextArea : InputBase<string>
{
    private const string ScopeAttribute = "b-czgt88286j";

    [Parameter]
    public string? Id { get; set; }

    [Parameter]
    public string? Label { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter]
    public bool? Required { get; set; }
    /// <summary>
    /// Starts true with an empty ResizeCSS, so resizing keeps the browser default until Resizable
    /// is passed.
    /// </summary>
    private bool? _Resizable = true;
    private string ResizeCSS = "";
    private string WidthCSS = "";
    private string HeightCSS = "";
    private string? _Width;
    private string? _Height;

    [Parameter]
    public string? Width { 
        get
        {
           return _Width;
        }
        set
        {
            _Width = value;
            WidthCSS = $"width: {value};";
        }
    }

    [Parameter]
    public string? Height {
        get
        {
           return _Height;
        }
        set
        {
            _Height = value;
            HeightCSS = $"height: {value};";
        }
    }

    [Parameter]
    public bool? Resizable {
        get
        {
           return _Resizable;
        }
        set
        {
            _Resizable = value;

            // Only true keeps resizing; both false and null add resize: none.
            if(value == true)
            {
                ResizeCSS = "";
            }
            else
            {
                ResizeCSS = "resize: none;";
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

        builder.OpenElement(10, "textarea");
        builder.AddAttribute(11, "id", Id);
        builder.AddAttribute(12, "class", CssClass);
        // For Width 300px and Resizable false this gives resize: none; width: 300px; followed by
        // Style, so Style comes last and its declarations win for the same property.
        builder.AddAttribute(13, "style", $"{ResizeCSS} {WidthCSS} {HeightCSS} {Style}");
        builder.AddAttribute(14, "value", BindConverter.FormatValue(CurrentValue));
        // The change event fires when the edited text is committed, unlike the per-keystroke
        // binding in TextField. SetUpdatesAttributeName tells the renderer that this event updates
        // value, which keeps the DOM and the render tree in step.
        builder.AddAttribute(15, "onchange", EventCallback.Factory.CreateBinder(this, value => { CurrentValue = value; }, CurrentValue));
        builder.SetUpdatesAttributeName("value");
        builder.AddAttribute(16, ScopeAttribute);
        builder.CloseElement();
        builder.AddMarkupContent(17, $"\r\n<br {ScopeAttribute}>");
    }

    protected override bool TryParseValueFromString(string value, out string result, out string validationErrorMessage)
    {
        result = value;
        validationErrorMessage = null;
        return true;
    }
}
