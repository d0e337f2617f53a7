/*
 * One radio button choice: the value it stores and the text it shows.
 */
namespace RALBEDEX.Models;

public class RadioGroupOption
{
    public string Value { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
}
