/*
 * Declares a named aspect ratio used as a layout target.
 */
namespace GridLayout
{
    public interface ITargetAspect
    {
        double Aspect { get; }
        string Name { get; }
    }
}
