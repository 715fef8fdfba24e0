/*
 * Shows a bindable collection of menu items as a grid of tappable image buttons. Setting
 * ItemsSource clears the grid and builds one cell per item, placed row by row from NoOfColumns,
 * with the item as the cell's binding context. Tapping a cell passes that item to the bound
 * Command. ImageHeight and NoOfColumns are read only while cells are built, so they must be set
 * before ItemsSource to take effect.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Cydanor
{
	public class MenuControl : Grid
	{
		public static readonly BindableProperty ImageHeightProperty = BindableProperty.Create<MenuControl, int>(p => p.ImageHeight, 50, BindingMode.TwoWay, null);

		/// <summary>
		/// A new Command value is subscribed to and checked at once through OnCommandChanged.
		/// </summary>
		public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(MenuControl), null, BindingMode.TwoWay, null, (bo, o, n) => { ((MenuControl)bo).OnCommandChanged(); });

		/// <summary>
		/// A changed parameter re-runs the CanExecute check against the current Command.
		/// </summary>
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(MenuControl), null, BindingMode.TwoWay, null,
			(bindable, oldvalue, newvalue) =>
			{
				((MenuControl)bindable).CommandCanExecuteChanged(bindable, EventArgs.Empty);
			});

		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create<MenuControl, IEnumerable>(view => view.ItemsSource, default(IEnumerable), BindingMode.OneWay, null, (bindableObject, oldValue, newValue) => ((MenuControl)bindableObject).ItemsSourceChanged(bindableObject, oldValue, newValue));
		
		public MenuControl ()
		{
			CreateView ();
		}

		public int NoOfColumns { get; set; }

		public int ImageHeight
		{
			get { return (int)GetValue(ImageHeightProperty); }
			set { SetValue(ImageHeightProperty, value); }
		}

		void OnCommandChanged ()
		{
			if (Command != null) {
				Command.CanExecuteChanged += CommandCanExecuteChanged;
				CommandCanExecuteChanged (this, EventArgs.Empty);
			}
		}
		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		/// <summary>
		/// Shared handler for Command changes, CommandParameter changes and the command's own
		/// CanExecuteChanged event; it calls CanExecute with the current CommandParameter.
		/// </summary>
		void CommandCanExecuteChanged (object sender, EventArgs eventArgs)
		{
			ICommand cmd = Command;
			if (cmd != null) {
				cmd.CanExecute (CommandParameter);
			}
		}

		void CreateView ()
		{
			Padding = new Thickness (10);
			VerticalOptions = LayoutOptions.FillAndExpand;
			HorizontalOptions = LayoutOptions.FillAndExpand;
			ColumnSpacing = 0;
			RowSpacing = 0;
		}

		/// <summary>
		/// When isexpanded is true, the cell spans two columns starting at Columnindex.
		/// </summary>
		CustomViewCell CreateCell (int Rowindex, int Columnindex, bool isexpanded)
		{
			var outergrid = new CustomViewCell ();
			Grid.SetColumn (outergrid, Columnindex);
			Grid.SetRow (outergrid, Rowindex);
			if (isexpanded) {
				Grid.SetColumnSpan (outergrid, 2);
			}
			outergrid.BackgroundColor = Color.Transparent;
			outergrid.RowDefinitions.Add (new RowDefinition () {
				Height = GridLength.Auto
			});
			outergrid.Padding = new Thickness (0);

			MenuButtonView menuButtonView = new MenuButtonView();

			TapGestureRecognizer tap = new TapGestureRecognizer();
			tap.Tapped += (sender, e) =>
			{
				// The binding context is read at tap time, so it sees the MenuItem assigned after
				// this method returns.
				if (Command != null)
				{
					Command.Execute(outergrid.BindingContext);
				}

			};
			
			// Relies on MenuButtonView containing a CachedImage named imgIcon.
			CachedImage imgIcon = menuButtonView.FindByName<CachedImage>("imgIcon");
			imgIcon.DownsampleToViewSize = true;
			imgIcon.HeightRequest = ImageHeight;

			menuButtonView.GestureRecognizers.Add(tap);
		
			outergrid.Children.Add(menuButtonView);

			return outergrid;
		}

		public IEnumerable ItemsSource
		{
			get { return (IEnumerable)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		void ItemsSourceChanged(BindableObject bindableObject, object oldValue, object newValue)
		{
			if (bindableObject != null)
			{
				MenuControl parentLayout = bindableObject as MenuControl;
				
				// Children are cleared even when the new value is null, so setting ItemsSource to
				// null empties the menu.
				parentLayout.Children.Clear();
				
				if (newValue != null && newValue != oldValue)
				{
					// ItemsSource must be an ObservableCollection<MenuItem>, or this cast throws.
					foreach (MenuItem generator in (ObservableCollection<MenuItem>)newValue)
					{
						int index = ((ObservableCollection<MenuItem>)newValue).IndexOf(generator);
						// NoOfColumns must be nonzero, or this throws. With 3 columns, index 4
						// gives column 1 and row 4 / 3 = 1.
						int col = index % NoOfColumns;
						bool isexpanded = false;
						
						var outergrid = CreateCell (((ObservableCollection<MenuItem>)newValue).IndexOf(generator) / NoOfColumns, col, isexpanded);
						outergrid.BindingContext = generator;
						parentLayout.RowDefinitions.Add(new RowDefinition()
						{
							Height = GridLength.Auto
						});
						parentLayout.Children.Add(outergrid);
					}
				}
			}
		}

		/// <summary>
		/// Each access builds a new command. It shrinks the control to 0.8 and back over 50 ms per
		/// step, then runs Command with CommandParameter rather than a menu item.
		/// </summary>
		ICommand TransitionCommand =>
            new Command(async () =>
            {
                    AnchorX = 0.48;
                    AnchorY = 0.48;
                    await this.ScaleTo(0.8, 50, Easing.Linear);
                    await this.ScaleTo(1, 50, Easing.Linear);
							
                    if (Command != null)
                    {
                        Command.Execute(CommandParameter);
                    }
            });
	}
}
