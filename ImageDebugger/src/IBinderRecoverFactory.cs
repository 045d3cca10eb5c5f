/*
 * Creates a recover object that can later rebuild a main window binder.
 */
namespace ImageDebugger;

public interface IBinderRecoverFactory
{
    ICompareBinderRecover CreateRecover();
}
