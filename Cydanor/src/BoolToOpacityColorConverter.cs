/*
 * Turns a boolean binding value into a color. The converter parameter, when it is not blank, is
 * read as a hex color: true keeps its alpha and any other value halves it. With no usable
 * parameter, true gives red and anything else gives green. ConvertBack ignores its input and
 * returns true.
 */
using System;
using Xamarin.Forms;

namespace Cydanor
{
    public class BoolToOpacityColorConverter : IValueConverter
    {
        public BoolToOpacityColorConverter()
        { }
       
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Boolean && System.Convert.ToBoolean(value))
            {
                return (parameter != null && !string.IsNullOrWhiteSpace(parameter.ToString())) ? Color.FromHex(parameter.ToString()).MultiplyAlpha(1.0) : Color.Red;
            } 

            // This branch covers false, null and any non-Boolean value.
            return (parameter != null && !string.IsNullOrWhiteSpace(parameter.ToString())) ? Color.FromHex(parameter.ToString()).MultiplyAlpha(0.5) : Color.Green;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            return true;
        }
    }
}
