/*
 * A radio-button view: a single tap on the option grid sets the bound ISelectable's IsSelected to
 * true and, if it was not already selected, grows the selected image's height from zero. Read-only
 * mode disables both images and removes the tap handler. Checked, Text and TextColor are bindable
 * properties, and setting Checked in code also raises CheckedChanged.
 */
namespace Cydanor
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RadioButtonCtrl : ContentView
	{
		bool _isReadOnly;

		public RadioButtonCtrl()
		{
			InitializeComponent();
            initTapGestures();
		}

		public RadioButtonCtrl(bool readOnly)
		{
			InitializeComponent();
			_isReadOnly = readOnly;
			initTapGestures();
		}

		public bool IsReadOnly
        {
			set
			{
				_isReadOnly = value;
				initTapGestures();
			}
			get
			{
				return _isReadOnly;
			}
		}

		/// <summary>
		/// Clearing the recognizers first keeps repeated calls, from a constructor and then from
		/// the IsReadOnly setter, from stacking tap handlers. In read-only mode it returns with no
		/// handler attached.
		/// </summary>
		void initTapGestures()
		{
			imgUnselected.IsEnabled = !_isReadOnly;
			imgSelected.IsEnabled = !_isReadOnly;
			gridOption.GestureRecognizers.Clear();
			if (_isReadOnly)
            {
				return;
            }
			TapGestureRecognizer tap = new TapGestureRecognizer();
			tap.NumberOfTapsRequired = 1;
			tap.Tapped += (s, e) =>
			{
				var radioButton = this.BindingContext as ISelectable;
				// A missing or non-ISelectable binding context makes the tap do nothing.
				if (radioButton == null || _isReadOnly)
				{
					return;
				}
				var isSelected = radioButton.IsSelected;
				radioButton.IsSelected = true;
				if (!isSelected)
				{
					// The current height is the animation's target. For example, with a height of
					// 20, percent runs from 0 to 1 over 250 ms, so the height grows from 0 to 20.
					double width = imgSelected.HeightRequest;
					imgSelected.Animate(
						"appear",
						(percent) => {
							imgSelected.HeightRequest = width * percent;
						},
						0,
						250,
						Easing.Linear);
				}
			};
			gridOption.GestureRecognizers.Add(tap);
		}
		/// <summary>
		/// Checked是否已選
		/// </summary>
		public static readonly BindableProperty CheckedProperty =
			BindableProperty.Create<RadioButtonCtrl, bool>(p => p.Checked, false, BindingMode.TwoWay);

		public bool Checked
		{
			set
			{
				// CheckedChanged fires on every assignment through this setter, even when the
				// value is unchanged.
				SetValue(CheckedProperty, value);
				var handler = CheckedChanged;
				handler?.Invoke(this, new EventArgs<bool>(value));
			}

			get
			{
				return (bool)GetValue(CheckedProperty);
			}
		}
		public EventHandler<EventArgs<bool>> CheckedChanged;
		/// <summary>
		/// Text文字
		/// </summary>
		public static readonly BindableProperty TextProperty =
			BindableProperty.Create<RadioButtonCtrl, string>(p => p.Text, String.Empty, BindingMode.TwoWay);

		public string Text
		{
			set
			{
				SetValue(TextProperty, value);
			}

			get
			{
				return (string)GetValue(TextProperty);
			}
		}
		/// <summary>
		/// TextColor文字顏色
		/// </summary>
		public static readonly BindableProperty TextColorProperty =
			BindableProperty.Create<RadioButtonCtrl, Xamarin.Forms.Color>(p => p.TextColor, Xamarin.Forms.Color.Black, BindingMode.TwoWay);

		public Xamarin.Forms.Color TextColor
		{
			set
			{
				SetValue(TextColorProperty, value);
			}

			get
			{
				return (Xamarin.Forms.Color)GetValue(TextColorProperty);
			}
		}

		public int Id { get; set; }
	}
}
