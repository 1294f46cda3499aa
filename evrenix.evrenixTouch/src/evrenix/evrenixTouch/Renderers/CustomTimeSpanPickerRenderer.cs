using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.ComponentModel;
using System.Linq;
using core;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(evrenix.mobility.Touch.CustomControls.CustomTimeSpanPicker), typeof(evrenix.evrenixTouch.Renderers.CustomTimeSpanPickerRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
	public class CustomTimeSpanPickerRenderer : ViewRenderer<mobility.Touch.CustomControls.CustomTimeSpanPicker, EditText>
	{
		AlertDialog _dialog;

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomTimeSpanPickerRenderer"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		public CustomTimeSpanPickerRenderer(Context context) : base(context)
		{
		}

		/// <summary>
		/// Handles changes to the underlying element.
		/// </summary>
		/// <param name="e">The <see cref="ElementChangedEventArgs{TElement}" /> instance containing the event data.</param>
		protected override void OnElementChanged(ElementChangedEventArgs<mobility.Touch.CustomControls.CustomTimeSpanPicker> e)
		{
			base.OnElementChanged(e);
			SetNativeControl(new EditText(Forms.Context));

			if (Control != null && e.NewElement != null)
			{


				Control.Click += OnPickerClick;
				Control.Text = tools.EvrenixUtils.DurationToString(Element.Time);

				Control.SetTextSize(ComplexUnitType.Dip, (float)Element.FontSize + 2);
				// With no key listener, typing can't edit the text. It only changes through the
				// dialog.
				Control.KeyListener = null;
				Control.FocusChange += OnPickerFocusChange;
				Control.Enabled = Element.IsEnabled;
				Control.SetHintTextColor(Element.TitleColor.ToAndroid());
				Control.SetTextColor(Element.TextColor.ToAndroid());
			}
		}

		/// <summary>
		/// Handles the <see cref="E:PickerClick" /> event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		void OnPickerClick(object sender, EventArgs e)
		{
			this.ShowTimeSpanPicker();
		}

		/// <summary>
		/// Handles changes to the underlying element's properties.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == "Time")
				SetTimeSpan(Element.Time);
			if (e.PropertyName == "TextColor")
				Control.SetTextColor(Element.TextColor.ToAndroid());
		}

		/// <summary>
		/// Called when [picker focus change].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="Android.Views.View.FocusChangeEventArgs"/> instance containing the event data.</param>
		void OnPickerFocusChange(object sender, Android.Views.View.FocusChangeEventArgs e)
		{
			if (e.HasFocus)
			{
				this.ShowTimeSpanPicker();
			}
		}

		/// <summary>
		/// Shows the dialog.
		/// </summary>
		void ShowTimeSpanPicker()
		{
			// Days are folded into hours so the picker can go past 23, e.g. 1 day 3 h opens at 27
			// hours. Seconds are dropped.
			CreateTimeSpanDialog(Element.Time.Hours + (Element.Time.Days * 24), Element.Time.Minutes);
		}

		void SetTimeSpan(TimeSpan time)
		{
			Control.Text = tools.EvrenixUtils.DurationToString(time);

			// Writing Element.Time raises a "Time" change that calls SetTimeSpan again. The second
			// pass sets the same value, so no further change is raised.
			Element.Time = time;
		}

		/// <summary>
		/// Creates and shows the time span dialog.
		/// </summary>
		void CreateTimeSpanDialog(int hours, int minutes)
		{

			Android.Views.View view = ((LayoutInflater)Context.GetSystemService("layout_inflater")).Inflate(evrenix.evrenixTouch.Resource.Layout.TimePickerDialog, null);

			NumberPicker HoursNumberPicker = (NumberPicker)view.FindViewById(evrenix.evrenixTouch.Resource.Id.HoursNumberPicker);

			// Allows durations up to 999 hours.
			HoursNumberPicker.MaxValue = 999;
			HoursNumberPicker.MinValue = 0;
			HoursNumberPicker.Value = hours;


			NumberPicker MinutesNumberPicker = (NumberPicker)view.FindViewById(evrenix.evrenixTouch.Resource.Id.MinutesNumberPicker);
			// Twelve five-minute steps: 0, 5, … 55.
			int[] values = new int[12];
			for (int index = 0; index < values.Length; index++)
			{
				values[index] = (index * 5);
			}

			var valuesstring = values.Select(a => a.ToString()).ToArray();

			// The displayed labels must cover every index from MinValue to MaxValue (0..11), one
			// label per step.
			MinutesNumberPicker.SetDisplayedValues(valuesstring);
			MinutesNumberPicker.MaxValue = values.Length - 1;
			MinutesNumberPicker.MinValue = 0;
			// Minutes map to a step index by integer division, e.g. 37 min gives index 7, which
			// shows 35, and confirming saves 35.
			MinutesNumberPicker.Value = minutes / 5;

			var builder = new AlertDialog.Builder(Context).SetView(view);

			_dialog = builder.Create();


			_dialog.SetButton(mobility.Touch.Cultures.Trad.valider.UpperFirstChar(), (sender, e) =>
			{
				// The step index is turned back into minutes, e.g. index 7 gives 35. An hour count
				// such as 27 becomes 1 day 3 h in the TimeSpan.
				SetTimeSpan(new TimeSpan(HoursNumberPicker.Value, MinutesNumberPicker.Value * 5, 0));


			});


			_dialog.SetButton2(mobility.Touch.Cultures.Trad.annuler.UpperFirstChar(), (sender, e) =>
			{

				_dialog.Cancel();
			});
			_dialog.Show();
		}

		/// <summary>
		/// Unhooks the control events, releases the dialog and disposes the renderer.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged</param>
		protected override void Dispose(bool disposing)
		{
			// Handlers were only attached when the control was created, so they are unhooked only
			// then.
			if (Control != null)
			{
				Control.Click -= OnPickerClick;
				Control.FocusChange -= OnPickerFocusChange;
				if (_dialog != null)
				{
					_dialog.Hide();
					_dialog.Dispose();
					_dialog = null;
				}
			}

			base.Dispose(disposing);
		}
	}
}
