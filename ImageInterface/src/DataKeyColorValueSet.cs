/*
 * Bundles five DataKeys for one summary key: a gray key, plus R, G, B and A keys derived by
 * appending channel ids. All five can be prefixed at once. Each set owns its keys and one extra
 * disposable, and a prefixed set takes ownership of the set it came from.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUtility;

namespace ImageInterface;

public class DataKeyColorValueSet : IDisposable
{
    private readonly IImageSummaryKey _summaryKey;
    private readonly DataKey _gray;
    private readonly DataKey _r;
    private readonly DataKey _g;
    private readonly DataKey _b;
    private readonly DataKey _a;
    private readonly IDisposable _disposable;

    public static DataKeyColorValueSet Create(IImageSummaryKey summaryKey)
    {
        // This name property feeds all five keys. It is also passed as the set's disposable, so
        // disposing the set releases it after the keys.
        var name = summaryKey.Name.ToProperty();
        var gray = new DataKey(summaryKey.Id, name);
        // The id becomes the summary id followed by "R", and the display name becomes the summary
        // name, the separator, then "R".
        var r = gray.AddAfter("R", new ReactiveProperty<string>("R"));
        var g = gray.AddAfter("G", new ReactiveProperty<string>("G"));
        var b = gray.AddAfter("B", new ReactiveProperty<string>("B"));
        var a = gray.AddAfter("A", new ReactiveProperty<string>("A"));
        return new DataKeyColorValueSet(summaryKey, gray, r, g, b, a, name);
    }

    private DataKeyColorValueSet(IImageSummaryKey summaryKey, DataKey gray, DataKey r, DataKey g, DataKey b, DataKey a,
        IDisposable disposable)
    {
        _summaryKey = summaryKey;
        _gray = gray;
        _r = r;
        _g = g;
        _b = b;
        _a = a;
        _disposable = disposable;
    }

    public IImageSummaryKey SummaryKey => _summaryKey;

    public DataKey Gray => _gray;

    public DataKey R => _r;

    public DataKey G => _g;

    public DataKey B => _b;

    public DataKey A => _a;

    public DataKeyColorValueSet AddBeforeWithDispose(string id, IReadonlyReactiveProperty<string> name,
        bool disposeName)
    {
        var summaryKey = _summaryKey;
        // Passing false stops the five new keys from disposing name. Instead the composite below
        // disposes this source set first, then name when disposeName is true.
        var gray = _gray.AddBefore(id, name, false);
        var r = _r.AddBefore(id, name, false);
        var g = _g.AddBefore(id, name, false);
        var b = _b.AddBefore(id, name, false);
        var a = _a.AddBefore(id, name, false);
        return new DataKeyColorValueSet(summaryKey, gray, r, g, b,
            a, new CompositeDisposable(this, disposeName ? name : Disposable.Empty));
    }

    public void Dispose()
    {
        // Keys go first, because their merged names are built on the properties that _disposable
        // releases.
        _gray.Dispose();
        _r.Dispose();
        _g.Dispose();
        _b.Dispose();
        _a.Dispose();
        _disposable.Dispose();
    }
}
