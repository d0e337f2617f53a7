/*
 * A component whose only input is its error text, which is empty by default.
 */
using Microsoft.AspNetCore.Components;

namespace RALBEDEX.Components
{
    public partial class ErrorMessage
    {
        [Parameter]
        [EditorRequired]
        public string ErrorText { get; set; } = string.Empty;
    }
}
