// Stand-in for the host's plug-in SDK: converts script strings to and from typed values.
using System;
using System.Globalization;

namespace XHEPluginsCommon
{
    public static class StringObjectConverter
    {
        public static T convert_from_string<T>(string value)
        {
            if (value == null || typeof(T) == typeof(string))
            {
                return (T)(object)value;
            }
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        public static string convert_to_string(object value)
        {
            if (value is bool flag)
            {
                return flag ? "true" : "false";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
