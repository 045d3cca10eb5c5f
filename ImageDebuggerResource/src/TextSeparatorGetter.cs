/*
 * Joins a base name and a value name with a separator from the resource strings, where the text
 * "Empty" means no separator.
 */
using System;
using System.Linq;

namespace ImageDebuggerResource
{
    public static class TextSeparatorGetter
    {
        public static string GetSeparator()
        {
            string value = Properties.Resources.DataKey_Text_DataNameSeparator;
            if (value.Equals("Empty"))
            {
                return "";
            }
            else
            {
                return value;
            }
        }

        public static string GetName(string baseName, string valueName)
        {
            // A null or empty base returns the value name alone, without a leading separator.
            if (String.IsNullOrEmpty(baseName)) return valueName;

            return String.Join(
                TextSeparatorGetter.GetSeparator(), baseName, valueName);
        }
    }
}
