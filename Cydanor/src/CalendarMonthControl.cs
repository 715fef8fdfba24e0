using System.Linq;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Month grid built on CalendarControl: the ItemsSource days (Monday first, 42 of them) are
    /// laid out seven to a week with ItemTemplate, one week per row when Orientation is Horizontal
    /// (per column when Vertical). Tapping a day selects it (ISelectable) and runs Command with
    /// the day, as CalendarControl does.
    /// </summary>
    public class CalendarMonthControl : CalendarControl
    {
        const int DaysInWeek = 7;

        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create("Orientation", typeof(StackOrientation), typeof(CalendarMonthControl), StackOrientation.Horizontal);

        public static readonly BindableProperty SpacingProperty =
            BindableProperty.Create("Spacing", typeof(double), typeof(CalendarMonthControl), 0d);

        public static readonly BindableProperty ForeColorProperty =
            BindableProperty.Create("ForeColor", typeof(Color), typeof(CalendarMonthControl), Color.Default);

        public static readonly BindableProperty TodayDateColorProperty =
            BindableProperty.Create("TodayDateColor", typeof(Color), typeof(CalendarMonthControl), Color.Default);

        public StackOrientation Orientation
        {
            get { return (StackOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public double Spacing
        {
            get { return (double)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        /// <summary>
        /// Kept for the page's XAML; the day template sets its own text colours, so neither
        /// ForeColor nor TodayDateColor changes how a day looks.
        /// </summary>
        public Color ForeColor
        {
            get { return (Color)GetValue(ForeColorProperty); }
            set { SetValue(ForeColorProperty, value); }
        }

        public Color TodayDateColor
        {
            get { return (Color)GetValue(TodayDateColorProperty); }
            set { SetValue(TodayDateColorProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            // base raises PropertyChanged first, so CalendarControl's own "Orientation" handler
            // runs before the weeks are laid out again here.
            base.OnPropertyChanged(propertyName);
            if (propertyName == OrientationProperty.PropertyName
                || propertyName == SpacingProperty.PropertyName
                || propertyName == ItemTemplateProperty.PropertyName)
            {
                SetItems();
            }
        }

        /// <summary>
        /// Rebuilds the weeks from scratch. Nothing is built until both ItemsSource and
        /// ItemTemplate are set.
        /// </summary>
        protected override void SetItems()
        {
            // Weeks stack across the days' direction: rows of days one under another.
            ItemsStackLayout.Orientation = Orientation == StackOrientation.Horizontal
                ? StackOrientation.Vertical
                : StackOrientation.Horizontal;
            ItemsStackLayout.Spacing = Spacing;
            ItemsStackLayout.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            StackLayout week = null;
            var index = 0;
            foreach (var item in ItemsSource)
            {
                if (index % DaysInWeek == 0)
                {
                    week = new StackLayout
                    {
                        Orientation = Orientation,
                        Spacing = Spacing,
                        Padding = new Thickness(0)
                    };
                    ItemsStackLayout.Children.Add(week);
                }

                var view = GetItemView(item);
                if (view != null)
                {
                    week.Children.Add(view);
                }
                index++;
            }

            // As in CalendarControl: the first day already flagged IsSelected (today) becomes
            // SelectedItem.
            SelectedItem = ItemsSource.OfType<ISelectable>().FirstOrDefault(x => x.IsSelected);
        }
    }
}
