/*
 * Attribute holding a parameter's default enum value, stored as object.
 */
using System;

namespace ImageProcess;

public class ImageEnumParameterAttribute(object enumValue) : Attribute
{
    private readonly object _enumValue = enumValue;

    public object EnumValue => _enumValue;
}
