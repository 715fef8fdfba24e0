/*
 * Maps an integer trip status to a color for bindings. The values 1, 2 and 3 each get their own
 * fixed hex color, while any other integer, or a value that is not an int, falls back to gray.
 * ConvertBack returns null, so the binding works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Cydanor
{
    public class TripStatusColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color result = Color.Gray;
            // A boxed long or a numeric string is not an int, so it stays gray.
            if (value is int)
            {
                switch (System.Convert.ToInt32(value))
                {
                    case 1:
                        result = Color.FromHex("#97CA2E");
                        break;
                    case 2:
                        result = Color.FromHex("#3993F3");
                        break;
                    case 3:
                        result = Color.FromHex("#E94439");
                        break;
                    default:
                        result = Color.Gray;
                        break;
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
