/*
 * Negates a bool for one-way WPF bindings; ConvertBack throws, so a two-way binding through it
 * fails when writing back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SettingsEditor.Converters
{
    [ValueConversion(typeof(bool), typeof(bool))]
    public class InverseBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value throws from the unboxing cast.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
