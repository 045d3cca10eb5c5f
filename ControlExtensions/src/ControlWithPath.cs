/*
 * Pairs a UI element with a path object and gives the pair value equality. Two instances are equal
 * only when their runtime types match and both the element and the path compare equal. The hash
 * combines the same two values, so equal pairs hash alike.
 */
namespace ControlExtensions;

public class ControlWithPath<TPath>
	where TPath: class
{
	private readonly System.Windows.UIElement _uiElement;
	private readonly TPath _path;

	public ControlWithPath(System.Windows.UIElement uiElement, TPath path)
	{
		_uiElement = uiElement;
		_path = path;
	}

	public System.Windows.UIElement UiElement => _uiElement;

	public TPath Path => _path;

	protected bool Equals(ControlWithPath<TPath> other)
	{
		return _uiElement.Equals(other._uiElement) && _path.Equals(other.Path);
	}

	public override bool Equals(object? obj)
	{
		if (obj is null) return false;
		if (ReferenceEquals(this, obj)) return true;
		if (obj.GetType() != this.GetType()) return false;
		return Equals((ControlWithPath<TPath>)obj);
	}

	public override int GetHashCode()
	{
		return HashCode.Combine(_uiElement, _path);
	}
}
