/*
 * Builds the list rows of the timetable page in code. The constructor hides the navigation bar and
 * gives both lists an item template. The staff template is a one-row grid with four bound labels
 * between thin separator columns, followed by a horizontal rule. Styles and sizes come from
 * FindResource, which looks in the page's resources first and then in the application's.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using FactoryLib;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace Cydanor.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TimeTableManagementPage : ContentPage
    {
		private static readonly Color SeparatorColor = Color.FromRgb(146, 144, 145);

		public TimeTableManagementPage()
		{
			InitializeComponent();
			Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			studentList.ItemTemplate = new DataTemplate(CreateTimetableRowCell);
			staffList.ItemTemplate = CreateTimetableItemTemplate();
 		}

		public async Task GetTimeTable(string StaffCode, string CourseCode, string PeriodCode, string SessionCode)
        {
			try
            {
            }
			catch (Exception ex)
			{
				throw ex;
			}
        }

		private DataTemplate CreateTimetableItemTemplate()
		{
			// The lambda runs once for each cell, so the resources are looked up again every time
			// a row is created.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.Center,
					Style = (Style)FindResource("TimeTableButtonViewDetailHeight")
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = (OnPlatform<GridLength>)FindResource("HeightTimetableList") });

				var widthConverter = new GridLengthTypeConverter();
				// The labels sit at the odd indexes 1, 3, 5 and 7. The "2" widths at the even
				// indexes 0 to 8 are the separator columns. The starred widths share the leftover
				// space 1.4 : 1 : 1 among Time, ClassificationName and SubjectCode.
				foreach (var width in new[] { "2", "50", "2", "1.4*", "2", "*", "2", "*", "2" })
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)widthConverter.ConvertFromInvariantString(width) });
				}

				grid.Children.Add(CreateColumnSeparator(), 0, 0);
				grid.Children.Add(CreateCellLabel("PeriodName", true), 1, 0);
				grid.Children.Add(CreateColumnSeparator(), 2, 0);
				grid.Children.Add(CreateCellLabel("Time", false), 3, 0);
				grid.Children.Add(CreateColumnSeparator(), 4, 0);
				grid.Children.Add(CreateCellLabel("ClassificationName", true), 5, 0);
				grid.Children.Add(CreateColumnSeparator(), 6, 0);
				grid.Children.Add(CreateCellLabel("SubjectCode", true), 7, 0);
				grid.Children.Add(CreateColumnSeparator(), 8, 0);

				var layout = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0
				};
				layout.Children.Add(grid);
				layout.Children.Add(new BoxView
				{
					HeightRequest = 2,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = SeparatorColor
				});

				// Wrapping the stack in one ViewCell makes the grid and the 2-unit rule below it a
				// single list item.
				return new ViewCell { View = layout };
			});
		}

		private static BoxView CreateColumnSeparator()
		{
			return new BoxView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = SeparatorColor
			};
		}

		private static Label CreateCellLabel(string bindingPath, bool alignStart)
		{
			var label = new Label
			{
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.Black
			};
			// When alignStart is false the label keeps its default Fill options, so the Time label
			// stretches across its column.
			if (alignStart)
			{
				label.HorizontalOptions = LayoutOptions.Start;
			}
			label.SetBinding(Label.TextProperty, bindingPath);
			return label;
		}

		private object FindResource(string key)
		{
			// An entry in the page's own dictionary wins over an application entry with the same
			// key.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value;
			}
			object applicationValue = null;
			// The null-conditional operators leave applicationValue null when there is no current
			// application or no application resources, so a missing key returns null.
			Application.Current?.Resources?.TryGetValue(key, out applicationValue);
			return applicationValue;
		}
    }
}
