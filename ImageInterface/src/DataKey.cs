/*
 * Identifies a piece of data by a sequence of id parts and a reactive display name. Keys are
 * extended by prefixing or appending parts. Each new key merges the display names with the
 * resource separator and takes ownership of the disposables it is handed.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using ReactiveUtility;
using ImageDebuggerResource;

namespace ImageInterface;

public class DataKey : IDisposable
{
    private readonly string[] _ids;

    private readonly string _id;

    private readonly IReadonlyReactiveProperty<string> _name;

    private readonly IDisposable _disposable;

    public DataKey(string id, IReadonlyReactiveProperty<string> name) : this([id], name, Disposable.Empty)
    {
    }

    public DataKey(string[] ids, IReadonlyReactiveProperty<string> name, IDisposable disposable)
    {
        _ids = ids;
        // Parts are concatenated with no separator, and equality and hashing use only this string,
        // so ["ab","c"] and ["a","bc"] are equal.
        _id = string.Join("", ids);
        _name = name;
        _disposable = disposable;
    }

    public IReadonlyReactiveProperty<string> Name => _name;

    public string Id => _id;

    public DataKey AddAfter(string id, IReadonlyReactiveProperty<string> name)
    {
        // The new key disposes the merged name and always the appended name; this key's own name
        // stays with this key.
        return new DataKey(_ids.Concat([id]).ToArray(),
            ToJoinProperty(_name, name), name);
    }

    public DataKey AddBefore(string id, IReadonlyReactiveProperty<string> name, bool disposeName)
    {
        // The new key disposes the passed name only when disposeName is true.
        return new DataKey([id, .._ids],
            ToJoinProperty(name, _name), disposeName ? name : Disposable.Empty);
    }

    private IReadonlyReactiveProperty<string> ToJoinProperty(IReadonlyReactiveProperty<string> before,
        IReadonlyReactiveProperty<string> after)
    {
        return before.MergeReadonlyReactiveProperty(after,
            (s1, s2) => string.Join(ImageDebuggerResource.TextSeparatorGetter.GetSeparator(),(string[]) [s1, s2]));
    }

    public void Dispose()
    {
        _name.Dispose();
        _disposable.Dispose();
    }

    protected bool Equals(DataKey other)
    {
        return _id == other._id;
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        if (obj.GetType() != GetType()) return false;
        return Equals((DataKey)obj);
    }

    public override int GetHashCode()
    {
        return _id.GetHashCode();
    }
}
