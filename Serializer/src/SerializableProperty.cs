/*
 * Keeps a value in a JSON file and exposes it as a reactive property. The constructor seeds the
 * property from the file or the default, and each Save writes the file and then publishes what
 * reading it back yields.
 */
using System;
using System.IO;
using ReactiveUtility;

namespace Serializer;

public class SerializableProperty<T> : IDisposable
{
    private readonly string _folderPath;
    private readonly string _fileName;
    private readonly T _defaultValue;
    private readonly ReactiveProperty<T> _property;

    public SerializableProperty(string folderPath, string fileName, T defaultValue)
    {
        _folderPath = folderPath;
        _fileName = fileName;
        _defaultValue = defaultValue;
        _property = new ReactiveProperty<T>(Load());
    }

    public void Save(T value)
    {
        // FileMode.Create will not create missing folders, so the directory must exist before
        // writing.
        if (!Directory.Exists(_folderPath))
        {
            Directory.CreateDirectory(_folderPath);
        }

        DataContractJsonExtensions.SerializeJson(value, Path.Combine(_folderPath, _fileName));
        // Reloading stores the value as it comes back from disk, or the default if it cannot be
        // read back.
        _property.SetValue(Load());
    }

    private T Load()
    {
        return DataContractJsonExtensions.DeserializeJson(Path.Combine(_folderPath, _fileName), _defaultValue);
    }

    public IReadonlyReactiveProperty<T> Property => _property;

    public void Dispose()
    {
        _property.Dispose();
    }
}
