/*
 * A Picker with an added bindable string Image property that defaults to empty.
 */
using Xamarin.Forms;

namespace Cydanor
{
    public class CustomPickerIcon : Picker
    {
        public static readonly BindableProperty ImageProperty =
        BindableProperty.Create(nameof(Image), typeof(string), typeof(CustomPickerIcon), string.Empty);

        public string Image
        {
            // The accessors go through ImageProperty, so bindings and styles can set it.
            get => (string)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }


    }
}
