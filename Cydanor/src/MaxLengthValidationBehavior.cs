/*
 * Attached to an Entry, cuts its text to MaxLength characters whenever a change reaches that
 * length. For example, with MaxLength 5, "abcdef" becomes "abcde". With the default of 0, any
 * non-null text is emptied.
 */
using Xamarin.Forms;

namespace Cydanor
{
	public class MaxLengthValidationBehavior : Behavior<Entry>
	{
		public static readonly BindableProperty MaxLengthProperty =
			BindableProperty.Create("MaxLength", typeof(int), typeof(MaxLengthValidationBehavior), 0);

		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}

		protected override void OnAttachedTo(Entry bindable)
		{
			bindable.TextChanged += bindable_TextChanged;
		}

		void bindable_TextChanged(object sender, TextChangedEventArgs e)
		{
			// When the length equals MaxLength, Substring returns the same text, so Text is set to
			// its current value.
			if (e.NewTextValue != null && e.NewTextValue.Length >= MaxLength)
			{
				((Entry)sender).Text = e.NewTextValue.Substring(0, MaxLength);
			}
		}

		protected override void OnDetachingFrom(Entry bindable)
		{
			bindable.TextChanged -= bindable_TextChanged;
		}
	}
}
