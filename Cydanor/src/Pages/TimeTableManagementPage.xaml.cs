/*
 * Builds in code a list cell for one timetable row: a grid of four bound labels between thin grey
 * dividers, with a grey line underneath. CreateTimetableRowCell lays out the grid and calls the
 * two static helpers to place each divider and label in its column. FindTimetableResource supplies
 * the row's style and height.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Cydanor.Pages
{
    public partial class TimeTableManagementPage : ContentPage
    {
        private static readonly Color TimetableLineColor = Color.FromRgb(146, 144, 145);

        private ViewCell CreateTimetableRowCell()
        {
            var rowGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindTimetableResource("TimeTableButtonViewDetailHeight")
            };

            // The resource must be an OnPlatform<GridLength>, so the row height can differ per
            // platform.
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = (OnPlatform<GridLength>)FindTimetableResource("HeightTimetableList") });

            // Even columns are 2-unit divider strips. Star columns share what is left in the ratio
            // 1.4:1:1. At 400 units wide, 340 remain after the 10 divider units and the 50-unit
            // column, so Time gets 140 and the last two get 100 each.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });

            rowGrid.Children.Add(CreateTimetableDivider(0));
            // Labels bind to the cell's binding context by property name, so each list item needs
            // PeriodName, Time, SubjectCode and MentorName.
            rowGrid.Children.Add(CreateTimetableLabel("PeriodName", 1, true));
            rowGrid.Children.Add(CreateTimetableDivider(2));
            rowGrid.Children.Add(CreateTimetableLabel("Time", 3, false));
            rowGrid.Children.Add(CreateTimetableDivider(4));
            rowGrid.Children.Add(CreateTimetableLabel("SubjectCode", 5, true));
            rowGrid.Children.Add(CreateTimetableDivider(6));
            rowGrid.Children.Add(CreateTimetableLabel("MentorName", 7, true));
            rowGrid.Children.Add(CreateTimetableDivider(8));

            var bottomLine = new BoxView
            {
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = TimetableLineColor
            };

            // Zero spacing keeps the bottom line flush under the grid, so it acts as the separator
            // between rows.
            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            rowLayout.Children.Add(rowGrid);
            rowLayout.Children.Add(bottomLine);

            // Each call returns new views, so cells share only the static line colour.
            return new ViewCell { View = rowLayout };
        }

        private static BoxView CreateTimetableDivider(int column)
        {
            var divider = new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = TimetableLineColor,
                HeightRequest = 40
            };
            Grid.SetRow(divider, 0);
            Grid.SetColumn(divider, column);
            return divider;
        }

        private static Label CreateTimetableLabel(string bindingPath, int column, bool alignStart)
        {
            var label = new Label
            {
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            // When alignStart is false, the label keeps its default horizontal options and fills
            // its column. The text is still start-aligned.
            if (alignStart)
            {
                label.HorizontalOptions = LayoutOptions.Start;
            }
            label.SetBinding(Label.TextProperty, bindingPath);
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            return label;
        }

        private object FindTimetableResource(string key)
        {
            object value;
            // Page resources are checked first, so they win over an application resource with the
            // same key. When neither has the key, null is returned.
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }
}
