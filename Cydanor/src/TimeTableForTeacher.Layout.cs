/*
 * Builds the timetable page in code: a navigation bar on top, a 20-unit spacer row, then a staff
 * timetable and a class timetable that share the same bottom grid cell, each shown or hidden by
 * its own bound flag. Both timetables come from one builder, which makes a bar of seven tappable
 * day cells and a period list with a fixed column header. The builder hands back the period grid
 * and list through out parameters. That lets InitializeComponent attach a row template and give
 * that template its parent controls.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Cydanor
{
    public partial class TimeTableForTeacher : ContentPage
    {
        /// <summary>
        /// Matched by index with DayIdPaths, and the day loops run over this array's length, so
        /// both arrays must keep seven entries in the same order.
        /// </summary>
        static readonly string[] DayLabels = { "Mon", "Tue", "Wed", "Thur", "Fri", "Sat", "Sun" };
        static readonly string[] DayIdPaths = { "MondayId", "TuesdayId", "WednesdayId", "ThurdayId", "FridayId", "SaturdayId", "SundayId" };

        static readonly Color DayBarColor = Color.FromRgb(122, 184, 58);
        static readonly Color PeriodsHeaderColor = Color.FromRgb(65, 65, 65);
        static readonly Color SeparatorColor = Color.FromRgb(146, 144, 145);

        /// <summary>
        /// The teacher and student views both go into row 2 of the same grid. The student view is
        /// added last, so it sits on top, and only the IsTeacherView and IsStudentView bindings
        /// decide which one shows. Each row template gets its parentValues only after its
        /// DataTemplate exists, because the template's own ItemTemplate is the first element of
        /// that array.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 20, 0, 0) : new Thickness(0);

            var layout = new Grid();
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            layout.RowDefinitions.Add(new RowDefinition { Height = 20 });
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var navBar = new HeaderNavBarView
            {
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            layout.Children.Add(navBar, 0, 0);

            // staff timetable
            var teacherView = CreateTimeTableView(
                "IsTeacherView",
                "SelectDayForTeacherCommand",
                new[] { "IsTMon", "IsTTue", "IsTWed", "IsTThus", "IsTFri", "IsTSat", "IsTSun" },
                "IsTeacherGrid",
                "StaffPeriodsList",
                new[] { "TimeImg.png", "SubjectImg.png", "SubjectImg.png" },
                new[] { "Time", "Class", "Subject" },
                out Grid staffGrid,
                out ListView staffList);

            var staffTemplate = new StaffRowTemplate { root = this };
            staffList.ItemTemplate = new DataTemplate(staffTemplate.LoadDataTemplate);
            staffTemplate.parentValues = new object[] { staffList.ItemTemplate, staffList, staffGrid, teacherView, layout, this };
            layout.Children.Add(teacherView, 0, 2);

            // class timetable
            var studentView = CreateTimeTableView(
                "IsStudentView",
                "SelectstudentDayCommand",
                new[] { "IsMon", "IsTue", "IsWed", "IsThus", "IsFri", "IsSat", "IsSun" },
                "IsStudentGrid",
                "StudentPeriodsList",
                new[] { "TimeImg.png", "SubjectImg.png", "StaffImg.png" },
                new[] { "Time", "Subject", "Staff" },
                out Grid studentGrid,
                out ListView studentList);

            var studentTemplate = new StudentRowTemplate { root = this };
            studentList.ItemTemplate = new DataTemplate(studentTemplate.LoadDataTemplate);
            studentTemplate.parentValues = new object[] { studentList.ItemTemplate, studentList, studentGrid, studentView, layout, this };
            layout.Children.Add(studentView, 0, 2);

            Content = layout;
        }

        /// <summary>
        /// Every path argument names a property on the page's binding context. dayHighlightPaths
        /// must hold at least seven entries, one per day in DayLabels order, or the loop indexing
        /// throws. columnImages must be at least as long as columnTitles.
        /// </summary>
        Grid CreateTimeTableView(string isVisiblePath, string dayCommandPath, string[] dayHighlightPaths,
            string isGridVisiblePath, string itemsSourcePath, string[] columnImages, string[] columnTitles,
            out Grid periodsGrid, out ListView periodsList)
        {
            var view = new Grid();
            view.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            // Row 0 holds the day bar at a fixed 44 units, and row 1 holds the period grid at its
            // natural height.
            view.RowDefinitions.Add(new RowDefinition { Height = 44 });
            view.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var days = new Grid { Padding = new Thickness(20, 0, 20, 0) };
            for (int day = 0; day < DayLabels.Length; day++)
            {
                days.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            for (int day = 0; day < DayLabels.Length; day++)
            {
                var highlight = new CachedImage
                {
                    Source = "highlightday.png",
                    BackgroundColor = Color.Transparent
                };
                // The highlight and the day label share a cell. The label is added after it, so
                // the text draws over the highlight image.
                highlight.SetBinding(VisualElement.IsVisibleProperty, dayHighlightPaths[day]);
                days.Children.Add(highlight, day, 0);

                var dayLabel = new Label
                {
                    Text = DayLabels[day],
                    TextColor = Color.White,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                var dayTap = new TapGestureRecognizer();
                dayTap.SetBinding(TapGestureRecognizer.CommandProperty, dayCommandPath);
                // The command parameter is bound, not fixed, so the same command receives whatever
                // id the binding context exposes for that day.
                dayTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, DayIdPaths[day]);
                dayLabel.GestureRecognizers.Add(dayTap);
                days.Children.Add(dayLabel, day, 0);
            }

            var dayBar = new Frame
            {
                Margin = new Thickness(20, 0, 20, 0),
                BackgroundColor = DayBarColor,
                HasShadow = false,
                CornerRadius = 6,
                Padding = new Thickness(0),
                Content = days
            };
            view.Children.Add(dayBar, 0, 0);

            periodsGrid = new Grid
            {
                Margin = new Thickness(20, 20, 20, 0),
                RowSpacing = 0
            };
            periodsGrid.SetBinding(VisualElement.IsVisibleProperty, isGridVisiblePath);
            periodsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // RecycleElement reuses row cells while scrolling, so the row templates set in
            // InitializeComponent must take all per-row content from bindings.
            periodsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                HasUnevenRows = true,
                Header = CreatePeriodsHeader(columnImages, columnTitles),
                Footer = new Grid()
            };
            periodsList.SetBinding(ListView.ItemsSourceProperty, itemsSourcePath);
            periodsGrid.Children.Add(periodsList, 0, 0);

            view.Children.Add(periodsGrid, 0, 1);
            return view;
        }

        static Grid CreatePeriodsHeader(string[] columnImages, string[] columnTitles)
        {
            var header = new Grid();
            // This resource must exist in the application's resource dictionary and hold an
            // OnPlatform<GridLength>, or the cast fails.
            header.RowDefinitions.Add(new RowDefinition { Height = (OnPlatform<GridLength>)Application.Current.Resources["HeightTimetableList"] });

            var titles = new Grid
            {
                Style = (Style)Application.Current.Resources["TimeTableButtonViewDetailHeight"],
                BackgroundColor = PeriodsHeaderColor
            };
            // Nine columns: 2-unit separators at even indices 0 through 8, Period at column 1, and
            // three title slots at columns 3, 5 and 7.
            titles.ColumnDefinitions.Add(new ColumnDefinition { Width = 2 });
            titles.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            titles.ColumnDefinitions.Add(new ColumnDefinition { Width = 2 });
            titles.ColumnDefinitions.Add(new ColumnDefinition { Width = 120 });
            titles.ColumnDefinitions.Add(new ColumnDefinition { Width = 2 });
            titles.ColumnDefinitions.Add(new ColumnDefinition { Width = 100 });
            titles.ColumnDefinitions.Add(new ColumnDefinition { Width = 2 });
            titles.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titles.ColumnDefinitions.Add(new ColumnDefinition { Width = 2 });

            AddSeparator(titles, 0);
            titles.Children.Add(CreateTitleLabel("Period"), 1, 0);

            // The column layout fits exactly three titles, which is what both callers pass. For i
            // = 0, 1 and 2, the separators land at columns 2, 4 and 6, and the titles at columns
            // 3, 5 and 7.
            for (int i = 0; i < columnTitles.Length; i++)
            {
                AddSeparator(titles, 2 + 2 * i);

                var title = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                title.Children.Add(new CachedImage
                {
                    Source = columnImages[i],
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 10,
                    WidthRequest = 10,
                    VerticalOptions = LayoutOptions.Center
                });
                title.Children.Add(CreateTitleLabel(columnTitles[i]));
                titles.Children.Add(title, 3 + 2 * i, 0);
            }

            // Closes the header with the last separator, since the loop only places separators to
            // the left of each title.
            AddSeparator(titles, 8);

            header.Children.Add(titles, 0, 0);
            return header;
        }

        static Label CreateTitleLabel(string text)
        {
            return new Label
            {
                Text = text,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
        }

        /// <summary>
        /// Separators always go in row 0, the only row the header title grid uses.
        /// </summary>
        static void AddSeparator(Grid grid, int column)
        {
            var separator = new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = SeparatorColor,
                HeightRequest = 30
            };
            grid.Children.Add(separator, column, 0);
        }
    }
}
