/*
 * Immutable holder for one category of processing methods: its display name, its sort order and
 * its method array, which Methods returns as the same array instance.
 */
namespace ImageProcess;

public class ImageProcessMethodGroup
{
    private readonly string _categoryDisplayName;
    private readonly int _order;
    private readonly ImageProcessMethod[] _methods;

    public ImageProcessMethodGroup(string categoryDisplayName, int order, ImageProcessMethod[] methods)
    {
        _categoryDisplayName = categoryDisplayName;
        _methods = methods;
        _order = order;
    }

    public string CategoryDisplayName => _categoryDisplayName;

    public int Order => _order;

    public ImageProcessMethod[] Methods => _methods;
}
