/// <summary>The tool's shared module.</summary>
public static class Module1
{
    /// <summary>Hands back the hidden text as it is given; nothing is decoded.</summary>
    public static string SERT(string text, int key) => text;

    /// <summary>The form's browser, for GetList and ScrollAndNextPage.</summary>
    public static Obsalin.Browser Browser;
}
