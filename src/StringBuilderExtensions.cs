using System.Text;

/// <summary>
/// Reads a StringBuilder's text.
/// </summary>
public static class StringBuilderExtensions
{
    public static string GarbageFreeString(this StringBuilder sb)
    {
        return sb.ToString();
    }
}
