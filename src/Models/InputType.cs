/*
 * Kinds of input a text field renders, written into its type attribute by name.
 */
namespace RALBEDEX.Models;

public enum InputType
{
    Text,
    Password,
    Email,
    Number,
    Search,
    Tel,
    Url
}
