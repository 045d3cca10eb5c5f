/*
 * Attribute tagging a function class with a resource key for its category name and an integer
 * order; the classes here use 1, 10, 11 and 32.
 */
using ImageDebuggerResource.Properties;

namespace ImageProcess;

public class ImageProcessCategoryAttribute(string categoryDisplayKey, int order) : Attribute
{
    private readonly string _categoryDisplayKey = categoryDisplayKey;
    private readonly int _order = order;

    public string CategoryDisplayName =>
        Resources.ResourceManager.GetString(_categoryDisplayKey)
        ?? throw new InvalidOperationException();

    public int Order => _order;
}
