/*
 * Attached to an Entry, rewrites its Text on every change so that it keeps only digits and at most
 * three characters.
 */
using System.Linq;
using Xamarin.Forms;

namespace Cydanor
{
	public class DecimalPlaceValidatorBehavior : Behavior<Entry>
	{
		
		protected override void OnAttachedTo(Entry entry)
		{
			entry.TextChanged += OnEntryTextChanged;
			base.OnAttachedTo(entry);
		}

		protected override void OnDetachingFrom(Entry entry)
		{
			entry.TextChanged -= OnEntryTextChanged;
			base.OnDetachingFrom(entry);
		}

		static void OnEntryTextChanged(object sender, TextChangedEventArgs args)
		{
			if (!string.IsNullOrWhiteSpace(args.NewTextValue))
			{
				// Only the last character is dropped when a non-digit appears. For example, "12a"
				// becomes "12", and "1234" passes the digit check and is then cut to "123".
				bool isValid = args.NewTextValue.ToCharArray().All(x => char.IsDigit(x));
				((Entry)sender).Text = isValid ? args.NewTextValue : args.NewTextValue.Remove(args.NewTextValue.Length - 1);
				if (args.NewTextValue.Length > 3)
				{
					((Entry)sender).Text = args.NewTextValue.Substring(0, 3);
				}
			}
		}
	}
}
