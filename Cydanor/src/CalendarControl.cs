/*
 * Shows one view per ItemsSource item, created from ItemTemplate, in a horizontal scroll strip,
 * and keeps single selection among items that implement ISelectable. Setting ItemsSource rebuilds
 * the child views and sets SelectedItem to the first item already marked selected. Tapping an item
 * runs SelectedCommand, which marks the item, updates SelectedItem and then forwards the item to
 * Command. Each SelectedItem change goes through SetSelectedItem, which sets IsSelected on every
 * item and raises SelectedItemChanged. ActualElementIndex is shared by the page indicators, the
 * scroll handler and the auto-scroll loop, which advances it every five seconds.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cydanor
{
    public class CalendarControl : Grid
    {
        protected StackLayout PagingStackLayout;
        protected ScrollView ScrollView;
        protected readonly ICommand SelectedCommand;
        protected readonly StackLayout ItemsStackLayout;
        /// <summary>
        /// Set when the strip is scrolled to an offset that is not a whole item width; the
        /// auto-scroll loop then waits an extra five seconds and clears it.
        /// </summary>
        protected bool Wait;
        /// <summary>
        /// True while one pass of the auto-scroll loop runs, so a second call made during an await
        /// sees true and returns at once. Each pass resets it to false, so the loop repeats without
        /// end.
        /// </summary>
        private bool _isScrollAutomaticInitialized = false;

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create<CalendarControl, ICommand>(c => c.Command, null, BindingMode.OneWay);
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create<CalendarControl, IEnumerable>(p => p.ItemsSource, default(IEnumerable),
                BindingMode.TwoWay, propertyChanged: ItemsSourceChanged);

        public static readonly BindableProperty SelectedItemProperty =
                            BindableProperty.Create<CalendarControl, object>(p => p.SelectedItem, null,
                                BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create<CalendarControl, DataTemplate>(p => p.ItemTemplate, default(DataTemplate),
                BindingMode.OneWay);

        public CalendarControl()
        {
            ScrollView = new ScrollView() { Orientation = ScrollOrientation.Horizontal };
            var itemsStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            ItemsStackLayout = itemsStackLayout;
            ScrollView.Content = ItemsStackLayout;
            Children.Add(ScrollView);

            // Each item's tap gesture sends its own item here; items that are not ISelectable are
            // ignored.
            SelectedCommand = new Command<object>(item =>
            {
                if (item is not ISelectable itemToSelect)
                {
                    return;
                }

                SetSelected(itemToSelect);
                // The base SetSelected always sets IsSelected to true, so SelectedItem becomes the
                // tapped item; an override that leaves it false clears SelectedItem instead.
                SelectedItem = itemToSelect.IsSelected ? itemToSelect : null;

                if (Command != null && Command.CanExecute(null))
                {
                    Command.Execute(item);
                }
            });

            // Keeps the item stack's direction matched to the ScrollView's orientation when a
            // property named Orientation is reported changed.
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "Orientation")
                {
                    ItemsStackLayout.Orientation = ScrollView.Orientation == ScrollOrientation.Horizontal
                        ? StackOrientation.Horizontal
                        : StackOrientation.Vertical;
                }
            };
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public int ItemsCount => ItemsStackLayout.Children.Count;

        protected virtual void SetSelected(ISelectable selectable)
        {
            selectable.IsSelected = true;
        }

        /// <summary>
        /// Indexes the children directly, so ActualElementIndex must be between 0 and ItemsCount -
        /// 1 or this getter throws.
        /// </summary>
        public View ActualElement => ItemsStackLayout.Children[ActualElementIndex];
        public int ActualElementIndex { get; set; }
        public bool ScrollToStartOnSelected { get; set; }
        public event EventHandler SelectedItemChanged;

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

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        private static void ItemsSourceChanged(BindableObject bindable, IEnumerable oldValue, IEnumerable newValue)
        {
            var sun = (CalendarControl)bindable;
            sun.SetItems();
        }

        protected virtual void SetItems()
        {
            // Clearing first means a null ItemsSource leaves the control empty.
            ItemsStackLayout.Children.Clear();
            if (ItemsSource == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                var view = GetItemView(item);
                // Template content that is not a View is skipped, so ItemsCount can be lower than
                // the number of source items.
                if (view != null)
                {
                    ItemsStackLayout.Children.Add(view);
                }
            }

            // Null when no item is already selected; the assignment runs OnSelectedItemChanged,
            // which deselects every other item.
            SelectedItem = ItemsSource.OfType<ISelectable>().FirstOrDefault(x => x.IsSelected);
        }

        protected virtual View GetItemView(object item)
        {
            // ItemTemplate must be set before items arrive, otherwise this call throws.
            var content = ItemTemplate.CreateContent();
            if (content is not View view)
            {
                return null;
            }

            view.BindingContext = item;

            // One recognizer instance is shared by the view and all nested children, so a tap
            // anywhere inside the item selects it.
            var gesture = new TapGestureRecognizer { Command = SelectedCommand, CommandParameter = item };
            AddGesture(view, gesture);
            return view;
        }

        /// <summary>
        /// Only Layout&lt;View&gt; containers, such as StackLayout or Grid, are searched for child
        /// views.
        /// </summary>
        protected void AddGesture(View view, TapGestureRecognizer gesture)
        {
            view.GestureRecognizers.Add(gesture);
            if (view is not Layout<View> viewLayout)
            {
                return;
            }

            foreach (var child in viewLayout.Children)
            {
                AddGesture(child, gesture);
            }
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var sun = (CalendarControl)bindable;
            if (newValue == oldValue)
            {
                return;
            }

            // When SelectedItem is cleared, the old item is passed on, so it keeps its own
            // IsSelected value while every other item is deselected.
            sun.SetSelectedItem((newValue as ISelectable) ?? (oldValue as ISelectable));
        }

        protected virtual void SetSelectedItem(ISelectable selectedItem)
        {
            foreach (var itemsViewItem in ItemsSource.OfType<ISelectable>())
            {
                // An item stays selected only if it is the passed item and that item is itself
                // selected. For example, if A is tapped, A stays true and B and C become false.
                itemsViewItem.IsSelected = selectedItem != null && itemsViewItem == selectedItem && selectedItem.IsSelected;
            }

            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual async void ScrollAutomaticAsync()
        {
            while (!_isScrollAutomaticInitialized)
            {
                _isScrollAutomaticInitialized = true;

                if (Wait)
                {
                    Wait = false;
                    await Task.Delay(5000);
                }

                // The indicator shows the current index before the five-second delay; the index is
                // then advanced and the strip scrolls to it.
                SetActivePage();

                await Task.Delay(5000);
                ActualElementIndex++;
                await ScrollToActualAsync();

                _isScrollAutomaticInitialized = false;
            }
        }

        private async Task ScrollToActualAsync()
        {
            // The index wraps only on reaching exactly ItemsCount. With 3 items it goes 2, 3, then
            // back to 0.
            if (ActualElementIndex == ItemsCount)
            {
                ActualElementIndex = 0;
            }

            if (ActualElementIndex < 0)
            {
                ActualElementIndex = 0;
            }

            // Scrolls without animation to the element's left edge. Errors are swallowed, such as
            // ActualElement throwing when there are no items.
            try
            {
                await ScrollView.ScrollToAsync(ActualElement.X, 0, false);
            }
            catch
            {

            }
        }

        /// <summary>
        /// PagingStackLayout must be non-null here. This resets the index and adds one 10x10 white
        /// box per item view.
        /// </summary>
        protected virtual void SetPagination()
        {
            ActualElementIndex = 0;
            PagingStackLayout.Children.Clear();
            for (int i = 0; i < ItemsCount; i++)
            {
                BoxView box = new BoxView
                {
                    BackgroundColor = Color.White,
                    WidthRequest = 10,
                    HeightRequest = 10
                };
                PagingStackLayout.Children.Add(box);
            }
        }

        /// <summary>
        /// Paints every indicator white and then the current one red; index or cast errors are
        /// caught and ignored.
        /// </summary>
        protected virtual void SetActivePage()
        {
            try
            {
                for (var i = 0; i < ItemsCount; i++)
                {
                    (PagingStackLayout.Children[i] as BoxView).BackgroundColor = Color.White;
                }

                (PagingStackLayout.Children[ActualElementIndex] as BoxView).BackgroundColor = Color.Red;
            }
            catch
            {
            }
        }

        private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // With items 100 wide, ScrollX 250 leaves a remainder of 50, so Wait is set.
            if (e.ScrollX % ItemsStackLayout.Children.First().Width != 0 && !Wait)
            {
                Wait = true;
            }

            for (int i = 1; i < ItemsCount; i++)
            {
                double previusElementWidth = ItemsStackLayout.Children[i - 1].X;
                double currentElementWidth = i == ItemsCount ? ItemsCount : ItemsStackLayout.Children[i].X;

                if (e.ScrollX >= previusElementWidth && e.ScrollX <= currentElementWidth)
                {
                    // With item X values 0, 100 and 200, ScrollX 150 falls in [100,200] and gives
                    // index 1. ScrollX 100 matches the edge and gives index 1 as well.
                    ActualElementIndex = e.ScrollX == currentElementWidth ? i : i - 1;
                    SetActivePage();
                }
            }
        }
    }
}
