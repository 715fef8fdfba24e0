using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Cydanor
{
    /// <summary>
    /// Non-scrolling list for use inside a list row: stacks one view per ItemsSource item, built
    /// from ItemTemplate with the item as its BindingContext. All items are built at once, so it
    /// suits short lists such as an exam's subjects.
    /// </summary>
    public class VerticalListView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(VerticalListView), null,
                propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(VerticalListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((VerticalListView)bindable).BuildItems());

        public static readonly BindableProperty IsChildTapEnableProperty =
            BindableProperty.Create("IsChildTapEnable", typeof(bool), typeof(VerticalListView), true);

        public VerticalListView()
        {
            Orientation = StackOrientation.Vertical;
            Spacing = 0;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Whether item views take taps. False makes them input-transparent, so a tap goes to what
        /// holds the list (e.g. the surrounding ListView row). Read when the items are built.
        /// </summary>
        public bool IsChildTapEnable
        {
            get { return (bool)GetValue(IsChildTapEnableProperty); }
            set { SetValue(IsChildTapEnableProperty, value); }
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (VerticalListView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
            {
                oldCollection.CollectionChanged -= list.OnCollectionChanged;
            }
            if (newValue is INotifyCollectionChanged newCollection)
            {
                newCollection.CollectionChanged += list.OnCollectionChanged;
            }
            list.BuildItems();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildItems();
        }

        void BuildItems()
        {
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }

            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                // A ViewCell template is unwrapped to its View; other content that is not a View is
                // skipped.
                var view = content as View ?? (content as ViewCell)?.View;
                if (view == null)
                {
                    continue;
                }

                view.BindingContext = item;
                view.InputTransparent = !IsChildTapEnable;
                Children.Add(view);
            }
        }
    }
}
