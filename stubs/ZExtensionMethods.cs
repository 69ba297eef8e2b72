// Stand-in for Z.ExtensionMethods (not served): the two string extensions the tool calls.
using System;

public static class ZExtensionMethods
{
    public static string ReplaceByEmpty(this string text, params string[] values)
    {
        foreach (var value in values)
        {
            if (!string.IsNullOrEmpty(value)) text = text.Replace(value, "");
        }
        return text;
    }

    public static string[] Split(this string text, string separator, StringSplitOptions options)
        => text.Split(new[] { separator }, options);
}
