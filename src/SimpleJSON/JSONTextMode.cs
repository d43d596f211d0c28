/*
 * Selects how JSON text is written, either Compact or Indent.
 */
namespace SimpleJSON
{
    public enum JSONTextMode
    {
        Compact,
        Indent
    }
}
