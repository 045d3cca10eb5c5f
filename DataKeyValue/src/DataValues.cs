/*
 * Wraps a dictionary from data key to displayed value and exposes that same dictionary instance.
 */
using ImageInterface;

namespace DataKeyValue;

public class DataValues(Dictionary<DataKey, DataValue> dictionary)
{
  private readonly Dictionary<DataKey, DataValue> _dictionary = dictionary;

  public Dictionary<DataKey, DataValue> Dictionary => _dictionary;
}
