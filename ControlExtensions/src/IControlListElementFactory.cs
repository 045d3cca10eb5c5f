namespace ControlExtensions;

public interface IControlListElementFactory<T>
{
    T CreateCopy(int index, T source);

    T CreateNew(int index, T currentLast);

    T CreateDefault(int index);
}
