/*
 * Holds the two supported culture names as language-region constant strings.
 */
namespace ImageDebuggerResource;

public static class CultureNames
{
    public const string English = "en-US";
    public const string Japanese = "ja-JP";
}
