/*
 * Converts a ListView item into a row background color, giving alternating white and pink rows by
 * the item's position in the items of the ListView passed as the parameter.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor
{
    public class AlternateColor : IValueConverter
    {
        public object Convert(object value,Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return Color.White;

            // Index 0 is white and index 1 is pink. An item that is not found gives -1, and -1 % 2
            // is -1, so it is pink.
            var itemIndex = ((ListView)parameter).ItemsSource.Cast<object>().ToList().IndexOf(value);
            return (itemIndex % 2 == 0 ? Color.White : Color.FromRgb(248,174,174));
        }

        public object ConvertBack(object value,Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported, because converting back throws.
            throw new NotImplementedException();
        }
    }
}
