/*
 * Defines an attribute with no members, usable only as a marker.
 */
using System;

namespace ImageProcess
{
    public class ImageReferenceAttribute : Attribute
    {
    }
}
