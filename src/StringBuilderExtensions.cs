using System.Text;

public static class StringBuilderExtensions
{
    /// <summary>
    /// The builder's current text.
    /// </summary>
    public static string GarbageFreeString(this StringBuilder sb)
    {
        return sb.ToString();
    }
}
