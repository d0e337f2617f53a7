/*
 * Progress bar component whose Percent setter also derives the display title.
 */
using Microsoft.AspNetCore.Components;
using System.Text.Json;

namespace RALBEDEX.Components
{
    public partial class ProgressBar
    {
        [Parameter]
        public string? Id { get; set; }
        [Parameter]
        public string? Label { get; set; }
        private float _Percent; // max and min are 0 - 100 percent
        [Parameter]
        [EditorRequired]
        public float Percent { 
            get { 
                return _Percent; 
            } 
            // The title caps at "100%" for any value of 100 or more, so 150 shows "100%" while
            // 42.5 shows "42.5%" (decimal separator per current culture). The stored percent
            // itself is not clamped, and values below 0 pass through unchanged.
            set {
                _Percent = value;
                
                if (value < 100)
                {
                    Title = value.ToString() + "%";
                }
                else
                {
                    Title = "100%";
                }
            }
        }
        string? Title;
    }
}
