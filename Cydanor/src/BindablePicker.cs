/*
 * Extends Picker so its list and selection can be bound. Changing the items source rebuilds the
 * displayed strings from each element's ToString. A selection made in the control is written back
 * to SelectedItem as the chosen string. Setting SelectedItem moves SelectedIndex to the matching
 * string. On iOS the write-back waits until the picker loses focus; on other platforms it follows
 * every index change.
 */
using System;
using System.Collections;
using Xamarin.Forms;

namespace Cydanor
{
    public class BindablePicker : Picker
    {

        /// <summary>
        /// One-way binding, so the source feeds the picker; the change callback casts both old and
        /// new values to IEnumerable before rebuilding the items.
        /// </summary>
        public static BindableProperty ItemsSourceProperty = BindableProperty.Create(
            propertyName: "ItemsSource",
            returnType: typeof(IEnumerable),
            declaringType: typeof(BindablePicker),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldvalue, newvalue) => OnItemsSourceChanged(bindable, (IEnumerable)oldvalue, (IEnumerable)newvalue));

        public static BindableProperty SelectedItemProperty = BindableProperty.Create(
            propertyName: "SelectedItem",
            returnType: typeof(object),
            declaringType: typeof(BindablePicker),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: OnSelectedItemChanged);

        public BindablePicker()
        {
            // iOS writes the selection back only when the picker loses focus; other platforms
            // write it back on every SelectedIndexChanged.
            if (Device.OS == TargetPlatform.iOS)
            {
                Unfocused += OnUnfocused;
            }
            else
            {
                SelectedIndexChanged += OnSelectedIndexChanged;
            }
        }

        private void OnUnfocused(object sender, FocusEventArgs e)
        {
            // Unfocused is handled only once focus is really gone, and then takes the same path as
            // an index change.
            if (!IsFocused)
            {
                this.OnSelectedIndexChanged(sender, e);
            }
        }

        public int FontSize { get; set; }
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)base.GetValue(ItemsSourceProperty); }
            set { base.SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return base.GetValue(SelectedItemProperty); }
            set { base.SetValue(SelectedItemProperty, value); }
        }
        private static void OnItemsSourceChanged(BindableObject bindable, IEnumerable oldvalue, IEnumerable newvalue)
        {
            var picker = bindable as BindablePicker;

            // Clearing first means a null source leaves an empty picker rather than the previous
            // items.
            picker.Items.Clear();
            if (newvalue != null)
            {
                foreach (var value in newvalue)
                {
                    picker.Items.Add(value.ToString());
                }
            }
        }
        private void OnSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            // An index outside the item range, such as -1 for no selection, maps to a null
            // SelectedItem.
            if (this.SelectedIndex < 0 || this.SelectedIndex > Items.Count - 1)
            {
                this.SelectedItem = null;
            }
            else
            {
                // The stored value is the display string, not the source object: with items "A"
                // and "B" and index 1, SelectedItem becomes "B". That set re-enters
                // OnSelectedItemChanged, which sets SelectedIndex to IndexOf("B"), which is 1
                // again.
                this.SelectedItem = this.Items[this.SelectedIndex];
            }
        }

        private static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var picker = bindable as BindablePicker;
            // A null value leaves the current index unchanged, while a string not in Items gives
            // IndexOf -1 and clears the selection.
            if (newvalue != null)
            {
                picker.SelectedIndex = picker.Items.IndexOf(newvalue.ToString());
            }
        }

    }
}
