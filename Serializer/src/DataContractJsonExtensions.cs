/*
 * Reads and writes objects as indented UTF-8 JSON through DataContractJsonSerializer. The
 * path-based methods open the file and hand its stream to the stream-based ones. The defaulting
 * overload turns a missing file or any read or parse failure into the caller's fallback value.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;

namespace Serializer;

public static class DataContractJsonExtensions
{
    public static void SerializeJson(object value, string path)
    {
        // FileMode.Create truncates an existing file, so a shorter document leaves no stale
        // trailing bytes.
        using (var fileStream = new FileStream(path, FileMode.Create, FileAccess.Write))
        {
            SerializeJsonToStream(value, fileStream);
        }
    }

    public static void SerializeJsonToStream(object value, Stream stream)
    {
        // With ownsStream true, disposing the writer also closes the caller's stream.
        using (var jsonWriter = JsonReaderWriterFactory.CreateJsonWriter(stream, Encoding.UTF8, ownsStream: true, indent: true))
        {
            // The serializer is built from the runtime type, so a null value throws here.
            var jsonSerializer = new DataContractJsonSerializer(value.GetType());
            jsonSerializer.WriteObject(jsonWriter, value);
        }
    }

    public static T DeserializeJson<T>(string path, T defaultValue)
    {
        // A missing file skips the read entirely, and the catch below covers every other failure.
        if (!File.Exists(path))
        {
            return defaultValue;
        }

        try
        {
            return DeserializeJson<T>(path);
        }
        catch (Exception)
        {
            return defaultValue;
        }
    }

    public static T DeserializeJson<T>(string path)
    {
        using (var fileStream = File.OpenRead(path))
        {
            return DeserializeJsonFromStream<T>(fileStream);
        }
    }

    public static T DeserializeJsonFromStream<T>(Stream stream)
    {
        // Max quotas lift the reader's size and depth limits for large documents.
        using (var jsonReader = JsonReaderWriterFactory.CreateJsonReader(stream, XmlDictionaryReaderQuotas.Max))
        {
            var jsonSerializer = new DataContractJsonSerializer(typeof(T));
            return (T)jsonSerializer.ReadObject(jsonReader);
        }
    }
}
