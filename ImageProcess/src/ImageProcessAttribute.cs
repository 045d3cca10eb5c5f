/*
 * Marks a process method with a resource key for its group name and, optionally, one for its
 * variant's parameter name, and resolves both keys to display text when asked.
 */
using ImageDebuggerResource.Properties;
using System;

namespace ImageProcess;

public class ImageProcessAttribute(string methodGroupDisplayNameKey,
    string methodParametersNameKey) : Attribute
{
    private readonly string _methodGroupDisplayNameKey = methodGroupDisplayNameKey;
    private readonly string _methodParametersNameKey = methodParametersNameKey;
    
    public ImageProcessAttribute(string methodGroupDisplayNameKey)
        : this(methodGroupDisplayNameKey, "")
    {
    }

    public ImageProcessMethodDisplayNames GetMethodDisplayNames()
    {
        // A missing group resource throws InvalidOperationException, while a missing parameter
        // resource falls back to an empty name.
        return new ImageProcessMethodDisplayNames(
            Resources.ResourceManager.GetString(_methodGroupDisplayNameKey)
            ?? throw new InvalidOperationException(),
            Resources.ResourceManager.GetString(_methodParametersNameKey)
            ?? "");
    }
}
