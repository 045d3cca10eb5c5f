/*
 * Pairs the current path property with the reactive split ratio used by single-view allocation, so
 * both travel to BindAllocate as one argument.
 */
using ControlExtensions;
using ReactiveUtility;

namespace ImageDebugger;

public class SingleAllocateProperties<TPath> where TPath : class
{
    public SingleAllocateProperties(CurrentPathProperty<TPath> currentPathProperty,
        IReactiveProperty<GridSplitRatio> singleSplitRatio)
    {
        CurrentPathProperty = currentPathProperty;
        SingleSplitRatio = singleSplitRatio;
    }

    public CurrentPathProperty<TPath> CurrentPathProperty { get; }

    public IReactiveProperty<GridSplitRatio> SingleSplitRatio { get; }
}
