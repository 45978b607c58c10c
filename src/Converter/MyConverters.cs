/*
 * Provides two one-way WPF value converters as shared static instances for XAML bindings to
 * reference; each reads the bound value as an int using the binding's culture and returns display
 * text.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DCS_100.Converter
{
    public static class MyConverters
    {
        /// <summary>
        /// Volume level (0..30) to the text under its dial.
        /// </summary>
        public static readonly IValueConverter VolumeValueConverter = new VolumeLabelConverter();

        /// <summary>
        /// Seconds to m:ss, e.g. 125 to "2:05".
        /// </summary>
        public static readonly IValueConverter TimeToStringConverter = new SecondsToTimeConverter();

        private class VolumeLabelConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Convert.ToInt32 rounds a double to the nearest integer, halves to even, so 12.5
                // shows as "12" and 13.5 as "14".
                return System.Convert.ToInt32(value, culture).ToString(culture);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // Bindings using this converter must be one-way; writing a value back throws.
                throw new NotSupportedException();
            }
        }

        private class SecondsToTimeConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                int seconds = System.Convert.ToInt32(value, culture);
                // Minutes are not folded into hours: 3600 gives "60:00", and 59 gives "0:59".
                return string.Format(culture, "{0}:{1:00}", seconds / 60, seconds % 60);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
