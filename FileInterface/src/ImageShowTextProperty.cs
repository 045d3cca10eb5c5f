using ReactiveUtility;

namespace FileInterface;

/// <summary>
/// A named item the user can show or hide (a footer text or a thumbnail); it does not own its
/// properties.
/// </summary>
public class ImageShowTextProperty(IReadonlyReactiveProperty<string> name, IReactiveProperty<bool> showProperty)
{
    public IReadonlyReactiveProperty<string> Name => name;

    public IReactiveProperty<bool> ShowProperty => showProperty;
}
