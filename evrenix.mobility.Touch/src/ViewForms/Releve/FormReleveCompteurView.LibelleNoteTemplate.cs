/*
 * Builds a white, padded vertical layout with two labels bound to Libelle and Note. Each label's
 * visibility and text come from its own binding, and its style comes from named resources looked
 * up on the page first, then on the application.
 */
using evrenix.mobility.Touch.ViewModels;
using evrenix.mobility.Touch.ViewModels.Releve;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Releve 
{
    public partial class FormReleveCompteurView : ContentPage
	{
		/// <summary>
		/// Null when the binding context is not this view model type.
		/// </summary>
		FormReleveCompteurViewModel _viewModel => BindingContext as FormReleveCompteurViewModel;

		private void SetExperimentalFlags()
		{
			Device.SetFlags(new[] { "CarouselView_Experimental", "IndicatorView_Experimental" });
		}

		private object FindResource(string key)
		{
			// Page resources take precedence; a key missing from both dictionaries makes the
			// application indexer throw.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			return Application.Current.Resources[key];
		}

		private View LoadLibelleNoteTemplate()
		{
			var layout = new StackLayout
			{
				Padding = new Thickness(10d),
				Spacing = 5d,
				BackgroundColor = Color.White
			};

			var libelleLabel = new Label();
			// Libelle drives both visibility and text, each through a different converter.
			libelleLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Libelle", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
			libelleLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
			libelleLabel.SetBinding(Label.TextProperty, new Binding("Libelle", converter: (IValueConverter)FindResource("ToUpperConverter")));
			libelleLabel.TextColor = (Color)FindResource("Candy2");
			// Direct casts throw if a resource holds another type.
			libelleLabel.FontSize = (double)FindResource("MediumTextSize");
			libelleLabel.FontFamily = (string)FindResource("SemiBoldFont");
			layout.Children.Add(libelleLabel);

			var noteLabel = new Label();
			noteLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Note", converter: (IValueConverter)FindResource("StringEmptyBooleanConverter")));
			noteLabel.TextColor = Color.Black;
			noteLabel.FontSize = (double)FindResource("DefaultTextSize");
			noteLabel.FontFamily = (string)FindResource("RegularFont");
			// Note is shown unconverted, unlike the upper-cased Libelle.
			noteLabel.SetBinding(Label.TextProperty, new Binding("Note"));
			layout.Children.Add(noteLabel);

			return layout;
		}
    }
}
