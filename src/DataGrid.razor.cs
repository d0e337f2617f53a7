/*
 * Turns a list of items into header and row strings for display, and keeps a shared column width
 * in step with the grid container's size. Whenever parameters are set, T's public properties are
 * read by reflection: each property name becomes a formatted header, and each item's values become
 * one row of strings. If T has no public properties, a single column holds each item's ToString.
 * After the first render, a resize observer on the container recomputes the width through JS
 * interop on every size change, and disposal deregisters that observer.
 */
using BlazorObservers.ObserverLibrary.JsModels;
using BlazorObservers.ObserverLibrary.Services;
using BlazorObservers.ObserverLibrary.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using RALBEDEX.Models;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

namespace RALBEDEX.Components
{
    public partial class DataGrid<T> : IAsyncDisposable
    {
        [Parameter]
        [EditorRequired]
        public List<T> Data { get; set; }
        [Parameter]
        public string? Label { get; set; }
        [Parameter]
        public string? Id { get; set; }
        [Parameter]
        public string MaxHeight { get; set; } = "auto";
        [Parameter]
        public string MinWidth { get; set; } = "400px";
        [Parameter]
        public bool Resizable { get; set; }

        private List<string> Headers = new();
        private List<List<string>> Values = new();
        private ElementReference GridContainer;
        private string CellWidth = "";
        private BoundingClientRect GridBounds = new();

        protected async override void OnParametersSet()
        {
            // Fresh lists on every parameter set, so rows from an earlier Data value never pile up
            // with the new ones.
            Headers = new();
            Values = new();

            if (Data != null && Data.Count > 0)
            {
                Console.WriteLine(Data[0]);
            }

            // Headers and every row are filled by walking this same array, so cell i of each row
            // lines up with header i.
            PropertyInfo[] Properties = typeof(T).GetProperties();
            if (Properties.Count() > 0)
            {
                foreach (var prop in Properties)
                {
                    Headers.Add(FormatHeaders(prop.Name));
                }

                if (Data != null && Data.Count() > 0)
                {
                    // Points at the row that was just appended, so the inner loop fills that row
                    // and no other.
                    int index = 0;
                    foreach (var item in Data)
                    {
                        Values.Add(new());
                        foreach (var prop in Properties)
                        {
                            var value = prop.GetValue(item, null);
                            // A null property value shows as an empty cell instead of failing on
                            // ToString.
                            string strValue = "";
                            if (value != null)
                            {
                                strValue = value.ToString();
                            }
                            Values[index].Add(strValue);
                        }
                        index++;
                    }
                }
            }
            else 
            {
                // With no properties to split into columns, the type's full name becomes the only
                // header.
                Headers.Add(typeof(T).ToString());
                int index = 0;
                // A null Data is treated as an empty list, which leaves a header with no rows.
                foreach (var item in Data ?? new())
                {
                    Values.Add(new());
                    Values[index].Add(item.ToString());
                    index++;
                }
            }
        }


        [Inject]
        private ResizeObserverService ResizeService { get; set; }
        [Inject]
        IJSRuntime JSRuntime { get; set; }

        private ResizeTask? TaskReference;

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // GridContainer only refers to a real element after rendering, so registration waits
            // until then and happens only once.
            if (firstRender)
            {
                TaskReference = await ResizeService.RegisterObserver(async (JsResizeObserverEntry[] entries) =>
                {
                    await UpdateColumnSizes();
                }, GridContainer);

                // Sizes the columns right away instead of waiting for the first resize event.
                await UpdateColumnSizes();
            }
        }

        public async Task UpdateColumnSizes()
        {
            Console.WriteLine("Setting column widths");
            // Calls a page-level JS function by this name, which has to exist or the call throws.
            GridBounds = await JSRuntime.InvokeAsync<BoundingClientRect>("MyDOMGetBoundingClientRect", GridContainer);
            // Splits the container width evenly across the columns after reserving 11 px. For
            // example, 811 px with 4 headers gives (811-11)/4 = 200, so the result is "width:
            // 200px".
            CellWidth = "width: " + (int)Math.Round((GridBounds.Width-11) / Headers.Count()) + "px";
            // Goes through InvokeAsync because this also runs from the observer callback, which
            // may be outside the renderer's context.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Splits PascalCase, camelCase and underscores into words, then title-cases them. For
        /// example, "firstName" becomes "first Name" and then "First Name", and "HTMLParser"
        /// becomes "HTML Parser" because ToTitleCase leaves all-caps words unchanged. The input
        /// must not be empty, since index 0 is read unconditionally.
        /// </summary>
        public string FormatHeaders(string stringValue)
        {
            // Twice the length leaves room for the inserted spaces without the buffer growing.
            StringBuilder newString = new(stringValue.Length * 2);

            // Always do the first letter
            newString.Append(stringValue[0]);

            // Do the rest of the formatting
            for (int i = 1; i < stringValue.Length; i++)
            {
                if (char.IsUpper(stringValue[i]))
                {
                    // A space goes before an uppercase letter that follows a lowercase letter, or
                    // before the last capital of an acronym when a lowercase letter comes next.
                    // This keeps runs like "HTML" together.
                    if (
                        (stringValue[i - 1] != ' ' && !char.IsUpper(stringValue[i - 1])) // add space if last character wasn't upper and wasn't space
                        || 
                        (char.IsUpper(stringValue[i - 1])// Add space if last character was upper and this character is last upper and not between
                        && (i < stringValue.Length - 1 && !char.IsUpper(stringValue[i + 1])))
                        )
                    {
                        newString.Append(' ');
                    }
                    
                    newString.Append(stringValue[i]);
                } 
                else if (stringValue[i] == '_')
                {
                    newString.Append(' ');
                } else
                {
                    newString.Append(stringValue[i]);
                }
            }

            // Do the title formatting
            stringValue = newString.ToString();
            // A fixed en-US culture makes the casing the same whatever the current culture is.
            stringValue = new CultureInfo("en-US", false).TextInfo.ToTitleCase(stringValue);

            return stringValue;
        }

        /// <summary>
        /// Receives the rectangle returned by the JS call, with one property for each DOMRect
        /// field.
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

        public async ValueTask DisposeAsync()
        {
            // Stays null if the component is disposed before its first render, so there is nothing
            // to deregister then.
            if (TaskReference is not null)
            {
                await ResizeService.DeregisterObserver(TaskReference);
            }
        }
    }
}
