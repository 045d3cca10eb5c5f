/*
 * Reference-counts one lazily built instance: CreateProperty builds it if absent, increments the
 * count and returns it with a disposable attached; disposing that handle decrements the count, and
 * at zero the instance is disposed and cleared so the next call builds anew.
 */
using System.Reactive.Disposables;

namespace ImageInterface
{
    /// <summary>
    /// 使い捨てのインスタンスしか生成されないにも関わらず、生成にコストがかかるインスタンスを
    /// シェアードリソースとして使いまわすためのクラス
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class Sharable<T> : IDisposable 
        where T:class, IDisposable
    {
        private readonly Func<T> _createProperty;
        private readonly Func<T, IDisposable, T> _attachDisposable;
        private T? _property = null;
        private int _count = 0;
        public Sharable(Func<T> createProperty , Func<T, IDisposable, T> attachDisposable)
        {
            _createProperty = createProperty;
            _attachDisposable = attachDisposable;
        }
        public T CreateProperty()
        {
            _property ??= _createProperty();
            _count++;
            // Example: two calls give count 2; disposing one handle leaves 1 and keeps the
            // instance, disposing the other reaches 0 and releases it.
            return _attachDisposable(_property, Disposable.Create(() =>
            {
                _count--;
                if(_count == 0)
                {
                    _property?.Dispose();
                    _property = null;
                }
            }));
        }
        public void Dispose()
        {
            _property?.Dispose();
        }
    }
}
