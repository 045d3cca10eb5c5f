/*
 * Marker interface over a reference-typed item; it declares no members.
 */
namespace ControlExtensions;

public interface ISingleSelect<TItem>
where TItem : class
{
}
