/*
 * Returns white for a boolean true and a fixed hex color for anything else, including false, null
 * or non-boolean values; ConvertBack always returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Cydanor
{
    public class BoolToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && System.Convert.ToBoolean(value))
            {
                return Color.White;
            }
            return Color.FromHex("#EEEEEE");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
