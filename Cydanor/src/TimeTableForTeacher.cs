/*
 * Builds the item template for a teacher's timetable list. Each row is a one-row grid of four
 * bound text columns (period name, time, classification name, subject code) framed by thin
 * separator columns, with a horizontal line beneath it. The style and row height are looked up by
 * key, first in this object's resources and then in the application's.
 */
using Xamarin.Forms;

namespace Cydanor
{
	public partial class TimeTableForTeacher
	{
		private static readonly Color TimeTableLineColor = Color.FromHex("#929091");

		// Item template of the timetable list: one row per period.
		private DataTemplate CreateTimeTableItemTemplate()
		{
			// The factory runs once for each cell the list creates, so every row gets its own
			// fresh set of views.
			return new DataTemplate(() =>
			{
				var grid = new Grid
				{
					VerticalOptions = LayoutOptions.Center,
					Style = (Style)FindStaticResource("TimeTableButtonViewDetailHeight")
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = (OnPlatform<GridLength>)FindStaticResource("HeightTimetableList") });
				// Narrow 2-unit columns alternate with content columns of 50, 120 and 100 units,
				// and a star column takes the remaining width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2) });

				// Separators sit at even indices 0–8 and labels at odd indices 1–7. Adding or
				// moving a column means updating these indices together with the definitions
				// above.
				grid.Children.Add(CreateColumnSeparator(0));
				grid.Children.Add(CreateTimeTableLabel("PeriodName", 1, true));
				grid.Children.Add(CreateColumnSeparator(2));
				// Time alone keeps the label's default horizontal layout option; its text is still
				// start-aligned.
				grid.Children.Add(CreateTimeTableLabel("Time", 3, false));
				grid.Children.Add(CreateColumnSeparator(4));
				grid.Children.Add(CreateTimeTableLabel("ClassificationName", 5, true));
				grid.Children.Add(CreateColumnSeparator(6));
				grid.Children.Add(CreateTimeTableLabel("SubjectCode", 7, true));
				grid.Children.Add(CreateColumnSeparator(8));

				var stack = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					Spacing = 0
				};
				stack.Children.Add(grid);
				// This 2-unit line under the grid separates one row from the next.
				stack.Children.Add(new BoxView
				{
					HeightRequest = 2,
					VerticalOptions = LayoutOptions.FillAndExpand,
					BackgroundColor = TimeTableLineColor
				});

				return new ViewCell { View = stack };
			});
		}

		private static BoxView CreateColumnSeparator(int column)
		{
			var separator = new BoxView
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				BackgroundColor = TimeTableLineColor,
				HeightRequest = 1
			};
			Grid.SetRow(separator, 0);
			Grid.SetColumn(separator, column);
			return separator;
		}

		private static Label CreateTimeTableLabel(string path, int column, bool alignStart)
		{
			var label = new Label
			{
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.Black
			};
			if (alignStart)
			{
				label.HorizontalOptions = LayoutOptions.Start;
			}
			// The path is resolved against each row's binding context, which is its list item.
			label.SetBinding(Label.TextProperty, path);
			Grid.SetRow(label, 0);
			Grid.SetColumn(label, column);
			return label;
		}

		private object FindStaticResource(string key)
		{
			object value;
			// Local resources are checked first, so they win over an application entry with the
			// same key. Null is returned when neither has the key.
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
