using System;
using System.Globalization;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Maps the server's int flags to bool: 1 is true, anything else (0, null, not a number) is
    /// false. Back, true gives 1 and false 0, so a TwoWay binding such as the attendance check box
    /// (StudentDetails.IsPresent) writes the same encoding the post sends.
    /// </summary>
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            try
            {
                return System.Convert.ToInt64(value, culture) == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? 1 : 0;
        }
    }
}
