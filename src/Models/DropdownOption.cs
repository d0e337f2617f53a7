/*
 * One dropdown entry: the value the dropdown stores and the text it shows.
 */
namespace RALBEDEX.Models;

public class DropdownOption
{
    public string Value { get; set; } = string.Empty;
    public string Text { get; set; } = string.Empty;
}
