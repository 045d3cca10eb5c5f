namespace ControlExtensions;

public interface ICancellableProperty
{
    void BackToPrevious();
}
