/*
 * Builds the list-cell layout for one fee summary row. The layout is a grid of thin gray separator
 * columns between star-width columns that hold bound text and a View button, with a gray line
 * along the bottom. The page's resources are searched for styles before the application's. The
 * button forwards clicks to the owning page together with the row's bound item.
 */
namespace Cydanor {
    using System.Collections.Generic;
    using Xamarin.Forms;
    
    
    public partial class FeeSummaryReportForManagementPage : ContentPage {
        
        private sealed partial class FeeRowTemplate {
            
            /// <summary>
            /// Owning page; it must be set before LoadDataTemplate runs, because that method
            /// subscribes root.ViewClick and would throw a NullReferenceException if this were
            /// null.
            /// </summary>
            internal FeeSummaryReportForManagementPage root;
            
            /// <summary>
            /// Creates a new cell on each call, so each row gets its own controls whose bindings
            /// resolve against that row's item.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();
                
                var rootGrid = new Grid {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0)
                };
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                
                var rowGrid = new Grid {
                    RowSpacing = 0,
                    BackgroundColor = Color.White,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0)
                };
                Grid.SetRow(rowGrid, 0);
                // Row 0 has zero height and row 2 is 1.5 units tall for the bottom line, so
                // separators spanning all three rows reach the full cell height while only row 1
                // sizes to its content.
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.5) });
                // Even columns get width 1 and odd columns get Star. That gives six 1-unit
                // separator columns (0, 2, 4, 6, 8, 10) and five content columns that split the
                // remaining width equally.
                for (int column = 0; column < 11; column++) {
                    rowGrid.ColumnDefinitions.Add(new ColumnDefinition {
                        Width = column % 2 == 0 ? new GridLength(1) : GridLength.Star
                    });
                }
                
                rowGrid.Children.Add(CreateSeparator(0));
                rowGrid.Children.Add(CreateValueLabel("ClassificationName", 1, TextAlignment.Start));
                rowGrid.Children.Add(CreateSeparator(2));
                rowGrid.Children.Add(CreateValueLabel("Total", 3, TextAlignment.End));
                rowGrid.Children.Add(CreateSeparator(4));
                rowGrid.Children.Add(CreateValueLabel("Paid", 5, TextAlignment.End));
                rowGrid.Children.Add(CreateSeparator(6));
                rowGrid.Children.Add(CreateValueLabel("Due", 7, TextAlignment.End));
                rowGrid.Children.Add(CreateSeparator(8));
                
                var viewButton = new Button {
                    Text = "View",
                    TextColor = Color.White,
                    BackgroundColor = new Color(0.5607843399047852, 0.772549033164978, 0.2862745225429535, 1),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(viewButton, 1);
                Grid.SetColumn(viewButton, 9);
                // The handler receives the button, and the "." binding sets its CommandParameter
                // to the whole item bound to this cell, which lets the page tell which row was
                // tapped.
                viewButton.Clicked += root.ViewClick;
                viewButton.SetBinding(Button.CommandParameterProperty, ".");
                viewButton.SetValue(Button.BorderRadiusProperty, 10);
                // If the key is found in neither dictionary, FindResource returns null and the
                // button is left with no style.
                viewButton.Style = (Style)FindResource("FeeButtonViewDetailHeight");
                // Only iOS (12) and Android (8) get explicit sizes.
                viewButton.FontSize = new OnPlatform<double> {
                    Platforms = {
                        new On { Platform = new List<string> { "iOS" }, Value = 12.0 },
                        new On { Platform = new List<string> { "Android" }, Value = 8.0 }
                    }
                };
                rowGrid.Children.Add(viewButton);
                
                rowGrid.Children.Add(CreateSeparator(10));
                
                // Lies in row 2 and spans all 11 columns to draw the row's bottom border.
                var bottomLine = new BoxView { BackgroundColor = Color.Gray };
                Grid.SetRow(bottomLine, 2);
                Grid.SetColumn(bottomLine, 0);
                Grid.SetColumnSpan(bottomLine, 11);
                rowGrid.Children.Add(bottomLine);
                
                rootGrid.Children.Add(rowGrid);
                cell.View = rootGrid;
                return cell;
            }
            
            /// <summary>
            /// Spans rows 0 to 2 so the vertical line runs the whole height of the row grid.
            /// </summary>
            private static BoxView CreateSeparator(int column) {
                var separator = new BoxView { BackgroundColor = Color.Gray };
                Grid.SetRow(separator, 0);
                Grid.SetRowSpan(separator, 3);
                Grid.SetColumn(separator, column);
                return separator;
            }
            
            /// <summary>
            /// Binds to the given property path on the cell's data item and places the label in the
            /// content row.
            /// </summary>
            private Label CreateValueLabel(string path, int column, TextAlignment alignment) {
                var label = new Label();
                Grid.SetRow(label, 1);
                Grid.SetColumn(label, column);
                label.SetBinding(Label.TextProperty, path);
                label.Style = (Style)FindResource("FeeCalenderListData");
                label.HorizontalTextAlignment = alignment;
                return label;
            }
            
            /// <summary>
            /// Checks the page's resource dictionary first, so a page-level entry overrides an
            /// application-level entry with the same key.
            /// </summary>
            private object FindResource(string key) {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                // Callers cast this to Style, and the cast of a null reference succeeds, so a
                // missing key never throws here.
                return null;
            }
        }
    }
}
