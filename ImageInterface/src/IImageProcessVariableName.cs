/*
 * Exposes two string names for one variable, one for display and one for code.
 */
namespace ImageInterface
{
    public interface IImageProcessVariableName
    {
        string DisplayName { get; }
        string CodeName { get; }
    }
}
