/// <summary>
/// Stands in for the lookup of hidden strings (a table that is not part of the sources): it
/// returns no text.
/// </summary>
internal static class t
{
    public static string rf(int id)
    {
        return string.Empty;
    }
}
