using System;
using System.Globalization;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Gives the opposite of a bool, both ways. A value that is not a bool counts as false, so it
    /// gives true.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool && (bool)value);
        }
    }
}
