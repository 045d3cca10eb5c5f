/*
 * Identifies a processing method by its code name and is stored through DataContract with an empty
 * namespace. Equality and the hash use only that name, so two keys built from the same text are
 * interchangeable as dictionary keys.
 */
using System.Runtime.Serialization;

namespace ImageProcess;

[DataContract(Name = "ImageProcessMethodKey", Namespace = "")]
public class ImageProcessMethodKey
{
    [DataMember(Name = "MethodCodeName", IsRequired = true)] private readonly string _methodCodeName;

    public ImageProcessMethodKey(string methodCodeName)
    {
        _methodCodeName = methodCodeName;
    }

    public string MethodCodeName => _methodCodeName;

    protected bool Equals(ImageProcessMethodKey other)
    {
        return _methodCodeName == other._methodCodeName;
    }

    public override bool Equals(object obj)
    {
        if (obj is null) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The runtime types must match exactly, so an instance of a subclass never equals a base
        // key with the same name.
        if (obj.GetType() != GetType()) return false;
        return Equals((ImageProcessMethodKey)obj);
    }

    public override int GetHashCode()
    {
        // A key built with a null name throws here when it is hashed.
        return _methodCodeName.GetHashCode();
    }
}
