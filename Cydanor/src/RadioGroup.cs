using System.Collections;
using System.Collections.Specialized;
using System.Reflection;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Row (or column, per Orientation) of radio options, one per ItemsSource item: an image
    /// (OnImg when the item is SelectedItem, else OffImg) and a label with the item's text. Tapping
    /// an option makes its item SelectedItem, which binds TwoWay by default. No option is chosen
    /// until SelectedItem is set or an option is tapped.
    /// </summary>
    public class RadioGroup : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(RadioGroup), null,
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create("SelectedItem", typeof(object), typeof(RadioGroup), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((RadioGroup)bindable).UpdateImages());

        public static readonly BindableProperty DisplayPathProperty =
            BindableProperty.Create("DisplayPath", typeof(string), typeof(RadioGroup), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RadioGroup)bindable).BuildOptions());

        public static readonly BindableProperty OnImgProperty =
            BindableProperty.Create("OnImg", typeof(string), typeof(RadioGroup), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RadioGroup)bindable).UpdateImages());

        public static readonly BindableProperty OffImgProperty =
            BindableProperty.Create("OffImg", typeof(string), typeof(RadioGroup), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RadioGroup)bindable).UpdateImages());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Name of the item property whose value is shown. Null, empty or "." shows the item itself
        /// (the bus pages list plain strings; their XAML binds this to "{Binding .}", which cannot
        /// become a string, so it stays null).
        /// </summary>
        public string DisplayPath
        {
            get { return (string)GetValue(DisplayPathProperty); }
            set { SetValue(DisplayPathProperty, value); }
        }

        public string OnImg
        {
            get { return (string)GetValue(OnImgProperty); }
            set { SetValue(OnImgProperty, value); }
        }

        public string OffImg
        {
            get { return (string)GetValue(OffImgProperty); }
            set { SetValue(OffImgProperty, value); }
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var group = (RadioGroup)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= group.OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += group.OnCollectionChanged;
            }
            group.BuildOptions();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildOptions();
        }

        /// <summary>
        /// Rebuilds every option; each keeps its item as BindingContext.
        /// </summary>
        void BuildOptions()
        {
            Children.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                var option = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    Padding = new Thickness(5, 0),
                    BindingContext = item
                };
                option.Children.Add(new Image { HeightRequest = 24, WidthRequest = 24, VerticalOptions = LayoutOptions.Center });
                option.Children.Add(new Label { Text = GetDisplayText(item), VerticalOptions = LayoutOptions.Center });

                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => SelectedItem = item;
                option.GestureRecognizers.Add(tap);

                Children.Add(option);
            }

            UpdateImages();
        }

        void UpdateImages()
        {
            foreach (var child in Children)
            {
                var option = child as StackLayout;
                if (option == null || option.Children.Count == 0)
                {
                    continue;
                }

                var image = (Image)option.Children[0];
                image.Source = Equals(option.BindingContext, SelectedItem) ? OnImg : OffImg;
            }
        }

        string GetDisplayText(object item)
        {
            if (item == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(DisplayPath) || DisplayPath == ".")
            {
                return item.ToString();
            }

            var property = item.GetType().GetRuntimeProperty(DisplayPath);
            var value = property != null ? property.GetValue(item) : item;
            return value?.ToString() ?? string.Empty;
        }
    }
}
