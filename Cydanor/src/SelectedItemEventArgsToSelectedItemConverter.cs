using System;
using System.Globalization;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// A Xamarin binding converter to convert property object value to another object value.
    /// </summary>
    public class SelectedItemEventArgsToSelectedItemConverter : IValueConverter
    {
        /// <summary>
        /// Converts the object values.
        /// </summary>
        /// <returns>The converted object.</returns>
        /// <param name="value">The original object value.</param>
        /// <param name="targetType">The targeted object type.</param>
        /// <param name="parameter">Optional parameters.</param>
        /// <param name="culture">Evaluated culture for an object type.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a SelectedItemChangedEventArgs. Any other value, including null,
            // gives null here and the next line throws.
            var e = value as SelectedItemChangedEventArgs;
            return e.SelectedItem;
        }

        /// <summary>
        /// Converts another object value to another object value back again.
        /// </summary>
        /// <returns>The converted object to it's type back.</returns>
        /// <param name="value">The converted object value.</param>
        /// <param name="targetType">The original object type.</param>
        /// <param name="parameter">Optional parameters.</param>
        /// <param name="culture">Evaluated culture for an object type.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a binding that converts back through this converter throws.
            throw new NotImplementedException();
        }
    }
}
