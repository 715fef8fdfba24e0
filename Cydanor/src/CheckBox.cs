using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Check box with an optional caption: a box followed by Text in TextColor. A tap anywhere on
    /// it flips Ischecked (not while IsEnabled is false); Ischecked binds TwoWay by default, so the
    /// view model follows the tap. Not Xamarin.Forms.CheckBox, which has IsChecked and no text.
    /// </summary>
    public class CheckBox : ContentView
    {
        readonly Xamarin.Forms.CheckBox box;
        readonly Label textLabel;

        public static readonly BindableProperty IscheckedProperty =
            BindableProperty.Create("Ischecked", typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).box.IsChecked = (bool)newValue);

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(CheckBox), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).UpdateText());

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create("TextColor", typeof(Color), typeof(CheckBox), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((CheckBox)bindable).textLabel.TextColor = (Color)newValue);

        public CheckBox()
        {
            box = new Xamarin.Forms.CheckBox { VerticalOptions = LayoutOptions.Center };
            // A change made on the box itself (the platform control) is passed on to Ischecked;
            // setting the same value again does nothing, so the two never loop.
            box.CheckedChanged += (sender, e) => Ischecked = e.Value;

            textLabel = new Label { VerticalOptions = LayoutOptions.Center, IsVisible = false };

            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                Padding = new Thickness(0),
                Children = { box, textLabel }
            };

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) =>
            {
                if (IsEnabled)
                {
                    Ischecked = !Ischecked;
                }
            };
            GestureRecognizers.Add(tap);

            // The inner box follows this view's IsEnabled, so a disabled check box cannot be
            // ticked through it either.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == IsEnabledProperty.PropertyName)
                {
                    box.IsEnabled = IsEnabled;
                }
            };
        }

        public bool Ischecked
        {
            get { return (bool)GetValue(IscheckedProperty); }
            set { SetValue(IscheckedProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        void UpdateText()
        {
            // The caption is shown only when there is text; the attendance rows use the box alone.
            textLabel.Text = Text;
            textLabel.IsVisible = !string.IsNullOrEmpty(Text);
        }
    }
}
