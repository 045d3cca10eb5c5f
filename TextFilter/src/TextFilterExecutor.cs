namespace TextFilter;

/// <summary>
/// The filter typed into a filter box: words split by white space, each of which must occur in a
/// name, ignoring case. Null, empty or blank text lets every name pass.
/// </summary>
public class TextFilterExecutor
{
    private readonly string[] _words;

    public TextFilterExecutor(string? text)
    {
        _words = (text ?? "").Split((char[]?)null, StringSplitOptions.RemoveEmptyEntries);
    }

    public bool GetBool(string name) => _words.All(w => name.Contains(w, StringComparison.OrdinalIgnoreCase));
}
