
/*
 * Holds the localized singular and plural names for a path kind, with factories for files and
 * folders that read both texts from resources.
 */
namespace ImageDebugger;
using ImageDebuggerResource.Properties;

public class PathTypeName
{
    readonly string _singleName;
    readonly string _multipleName;

    private PathTypeName(string singleName, string multipleName)
    {
        _singleName = singleName;
        _multipleName = multipleName;
    }

    public string SingleName => _singleName;
    public string MultipleName => _multipleName;

    /// <summary>
    /// Each access builds a new instance, so two reads are not the same reference.
    /// </summary>
    public static PathTypeName ForFile => 
        new(Resources.Text_PathTypeFileSingle, Resources.Text_PathTypeFileMulti);

    public static PathTypeName ForFolder => 
        new(Resources.Text_PathTypeFolderSingle, Resources.Text_PathTypeFolderMulti);
}
