/*
 * Builds a section of label, article, store and designation blocks in code, inside one rounded
 * frame. Each block binds its visibility, required asterisk and read-only state to
 * Personnalisation entries on the inherited BindingContext. The entry and editor bind Libelle and
 * Designation, whose Text bindings are two-way by default. They also raise the OnLibelleChanged
 * and Designation_TextChanged handlers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using AsyncAwaitBestPractices;
using evrenix.mobility.Engine;

namespace evrenix.mobility.Touch.ViewForms.Achat.FormDemandeArticle

{
	public partial class FormDemandeArticleLibelleMagasin : ContentView
	{
		/// <summary>
		/// Holds the label block, whose visibility follows Personnalisation.Libelle.Visible.
		/// </summary>
		private StackLayout Nature;
		/// <summary>
		/// Label input, capped at 40 characters.
		/// </summary>
		private CustomBorderedEntry LibelleResponse;

		public FormDemandeArticleLibelleMagasin()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds the section in code; every binding resolves against the inherited BindingContext.
		/// The frame collapses to zero height, margin and visibility only when all four Visible
		/// flags are false. The store row needs IsDA false and the designation block needs IsDA
		/// true, so they never show together. Trigger values are compared as the strings "True" or
		/// "False".
		/// </summary>
		private void InitializeComponent()
		{
			Frame frame = new Frame();
			frame.Style = (Style)Application.Current.Resources["roundedFrame"];
			frame.Padding = new Thickness(0);
			frame.Margin = new Thickness(0, 0, 0, 10);

			MultiTrigger DisplayTrigger = new MultiTrigger(typeof(Frame))
			{
				Conditions =
				{
					new BindingCondition
					{
						Binding = new Binding("Personnalisation.Libelle.Visible"),
						Value = "False"
					},
					new BindingCondition
					{
						Binding = new Binding("Personnalisation.Article.Visible"),
						Value = "False"
					},
					new BindingCondition
					{
						Binding = new Binding("Personnalisation.Magasin.Visible"),
						Value = "False"
					},
					new BindingCondition
					{
						Binding = new Binding("Personnalisation.Designation.Visible"),
						Value = "False"
					},

				},
				Setters =
				{
					new Setter
					{
						Property = Frame.HeightRequestProperty,
						Value = 0d
					},
                    new Setter
                    {
                        Property = Frame.MarginProperty,
                        Value = new Thickness(0)
                    },
					new Setter
					{
						Property = Frame.IsVisibleProperty,
						Value = false
					},
                    new Setter
					{
						Property = Frame.HeightRequestProperty,
						Value = 0d
                    },
				},
			};
			frame.Triggers.Add(DisplayTrigger);

            StackLayout LibelleLayout = new StackLayout();
            LibelleLayout.Orientation = StackOrientation.Vertical;
            LibelleLayout.Spacing = 0;
            LibelleLayout.Padding = new Thickness(0);

			#region libelle
                Nature = new StackLayout();
                Nature.Orientation = StackOrientation.Vertical;
                Nature.HorizontalOptions = LayoutOptions.FillAndExpand;
                Nature.Padding = new Thickness(20,10);
                Nature.BackgroundColor = Color.White;
                Nature.Spacing = 5;
                Nature.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.Libelle.Visible"));

                StackLayout titleLayoutLibelle = new StackLayout();
                titleLayoutLibelle.Orientation = StackOrientation.Horizontal;
                titleLayoutLibelle.HorizontalOptions = LayoutOptions.FillAndExpand;
            
                Label LibelleTitle = new Label();
                LibelleTitle.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["ToUpperConverter"], source: Trad.libelle));
                LibelleTitle.Style = (Style)Application.Current.Resources["formLegend"];
            
                titleLayoutLibelle.Children.Add(LibelleTitle);
                
                Label asterisk = new Label();
                asterisk.Text = "* ";
                asterisk.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.Libelle.Required"));
                asterisk.Style = (Style)Application.Current.Resources["formLegend"];
                
                DataTrigger libelleValidTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("Libelle", converter: (IValueConverter)Application.Current.Resources["StringEmptyBooleanConverter"]),
                    Value = "False",
                };
                libelleValidTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Application.Current.Resources["FormNotValidColor"]

                });
                asterisk.Triggers.Add(libelleValidTrigger);
                titleLayoutLibelle.Children.Add(asterisk);
                
                Nature.Children.Add(titleLayoutLibelle);                
            
                LibelleResponse = new CustomBorderedEntry();
                LibelleResponse.FontFamily = (string)Application.Current.Resources["RegularFont"];
                LibelleResponse.FontSize = (double)Application.Current.Resources["MediumTextSize"];
                LibelleResponse.TextColor = Color.Black;
                LibelleResponse.PlaceholderColor = Color.LightGray;
                LibelleResponse.SetBinding(Entry.TextProperty, new Binding("Libelle"));
                LibelleResponse.Keyboard = Keyboard.Text;
                LibelleResponse.MaxLength = 40;
                LibelleResponse.SetBinding(InputView.IsReadOnlyProperty, new Binding("Personnalisation.Libelle.ReadOnly"));
                LibelleResponse.SetBinding(Entry.PlaceholderProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Trad.libelle));
                LibelleResponse.TextChanged += OnLibelleChanged;

                DataTrigger nomDisabledTrigger = new DataTrigger(typeof(Entry))
                {
                    Binding = new Binding("Personnalisation.Libelle.ReadOnly"),
                    Value = "True",
                };
                
                nomDisabledTrigger.Setters.Add(new Setter
                {
                    Property = Entry.TextColorProperty,
                    Value = Color.LightGray
                });

                LibelleResponse.Triggers.Add(nomDisabledTrigger);

                Nature.Children.Add(LibelleResponse);

                LibelleLayout.Children.Add(Nature);

                BoxView libelleSeparator = new BoxView();
                libelleSeparator.SetBinding(BoxView.IsVisibleProperty, new Binding("Personnalisation.Libelle.Visible"));
                libelleSeparator.HeightRequest = 1;
                libelleSeparator.HorizontalOptions = LayoutOptions.FillAndExpand;
                libelleSeparator.BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"];
                LibelleLayout.Children.Add(libelleSeparator);
            #endregion

            #region article
                StackLayout ArticleFrame = new StackLayout();
                ArticleFrame.Orientation = StackOrientation.Vertical;
                ArticleFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
                ArticleFrame.Padding = new Thickness(20,10);
                ArticleFrame.BackgroundColor = Color.White;
                ArticleFrame.Spacing = 5;
                ArticleFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.Article.Visible"));
            
                StackLayout titleLayoutArticle = new StackLayout();
                titleLayoutArticle.Orientation = StackOrientation.Horizontal;
                titleLayoutArticle.HorizontalOptions = LayoutOptions.FillAndExpand;
            
                Label ArticleTitle = new Label();
                ArticleTitle.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["ToUpperConverter"], source: Trad.article));
                ArticleTitle.Style = (Style)Application.Current.Resources["formLegend"];
            
                titleLayoutArticle.Children.Add(ArticleTitle);

                Label articleRequiredAsterisk = new Label();
                articleRequiredAsterisk.Text = "* ";
                articleRequiredAsterisk.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.Article.Required"));
                articleRequiredAsterisk.Style = (Style)Application.Current.Resources["formLegend"];

                DataTrigger articleValidTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ArticleLibelle", converter: (IValueConverter)Application.Current.Resources["StringEmptyBooleanConverter"]),
                    Value = "False",
                };
                articleValidTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Application.Current.Resources["FormNotValidColor"]

                });
                articleRequiredAsterisk.Triggers.Add(articleValidTrigger);

                titleLayoutArticle.Children.Add(articleRequiredAsterisk);
                ArticleFrame.Children.Add(titleLayoutArticle);

                Label articleLabel = new Label();
                articleLabel.SetBinding(Label.TextProperty, new Binding("ArticleLibelle"));
                articleLabel.FontFamily = (string)Application.Current.Resources["RegularFont"];
                articleLabel.TextColor = Color.LightGray;
                articleLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                articleLabel.FontSize = (double)Application.Current.Resources["MediumTextSize"];
                ArticleFrame.Children.Add(articleLabel);

                LibelleLayout.Children.Add(ArticleFrame);

                BoxView articleSeparator = new BoxView();
                articleSeparator.SetBinding(BoxView.IsVisibleProperty, new Binding("Personnalisation.Article.Visible"));
                articleSeparator.HeightRequest = 1;
                articleSeparator.HorizontalOptions = LayoutOptions.FillAndExpand;
                articleSeparator.BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"];
                LibelleLayout.Children.Add(articleSeparator);
            #endregion

            #region Magasin
                CustomTappedStackLayout MagasinLayout = new CustomTappedStackLayout();
                MagasinLayout.Orientation = StackOrientation.Horizontal;
                MagasinLayout.Padding = new Thickness(20,10);
                MagasinLayout.SetBinding(CustomTappedStackLayout.CommandProperty, new Binding("SelectMagasinCommand"));
                MagasinLayout.BackgroundColor = Color.White;
                MagasinLayout.Spacing = 0;
                MagasinLayout.TappedBackgroundColor = (Color)Application.Current.Resources["GrisClair4"];
                MagasinLayout.IsVisible = false;
                MagasinLayout.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.Magasin.ReadOnly", converter: (IValueConverter)Application.Current.Resources["NegateBooleanConverter"]));

                MultiTrigger DisplaymagasinTrigger = new MultiTrigger(typeof(StackLayout))
                {
                    Conditions =
                    {
						new BindingCondition
					    {
							Binding = new Binding("IsDA"),
							Value = "False"
					    },
                        new BindingCondition
                        {
                            Binding = new Binding("Personnalisation.Magasin.Visible"),
                            Value = "True"
                        },

                    },
                    Setters =
                    {
                        new Setter
                        {
                            Property = VisualElement.IsVisibleProperty,
                            Value = true
                        }
                    },
                };
                MagasinLayout.Triggers.Add(DisplaymagasinTrigger);

                StackLayout nomMagasinLayout = new StackLayout();
                nomMagasinLayout.Orientation = StackOrientation.Vertical;
                nomMagasinLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                nomMagasinLayout.Spacing = 5;

                StackLayout titleLayoutMagasin = new StackLayout();
                titleLayoutMagasin.Orientation = StackOrientation.Horizontal;
                titleLayoutMagasin.HorizontalOptions = LayoutOptions.FillAndExpand;
            
                Label MagasinTitle = new Label();
                MagasinTitle.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["ToUpperConverter"], source: Trad.magasin));
                MagasinTitle.Style = (Style)Application.Current.Resources["formLegend"];
            
                titleLayoutMagasin.Children.Add(MagasinTitle);

                Label magasinRequiredAsterisk = new Label();
                magasinRequiredAsterisk.Text = "* ";
                magasinRequiredAsterisk.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.Magasin.Required"));
                magasinRequiredAsterisk.Style = (Style)Application.Current.Resources["formLegend"];

                DataTrigger magasinValidTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MagasinLibelle", converter: (IValueConverter)Application.Current.Resources["StringEqualToPlaceholderBooleanConverter"], converterParameter: new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Trad.select_magasin)),
                    Value = "True",
                };
                magasinValidTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Application.Current.Resources["FormNotValidColor"]
                });
                magasinRequiredAsterisk.Triggers.Add(magasinValidTrigger);

                titleLayoutMagasin.Children.Add(magasinRequiredAsterisk);

                nomMagasinLayout.Children.Add(titleLayoutMagasin);

                Label NomMagasinSelect = new Label();
                NomMagasinSelect.SetBinding(Label.TextProperty, new Binding("MagasinLibelle"));
                NomMagasinSelect.FontFamily = (string)Application.Current.Resources["RegularFont"];
                NomMagasinSelect.TextColor = Color.Black;
                NomMagasinSelect.HorizontalOptions = LayoutOptions.FillAndExpand;
                NomMagasinSelect.FontSize = (double)Application.Current.Resources["MediumTextSize"];

                DataTrigger emptymagasinTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("Personnalisation.Magasin.ReadOnly"),
                    Value = "True",
                };

                emptymagasinTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Color.LightGray
                });

                NomMagasinSelect.Triggers.Add(emptymagasinTrigger);

                DataTrigger emptyMagasinLibelleTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("MagasinLibelle", converter: (IValueConverter)Application.Current.Resources["StringEqualToPlaceholderBooleanConverter"], converterParameter: new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Trad.select_magasin)),
                    Value = "True",
                };
                emptyMagasinLibelleTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Color.LightGray
                });

                NomMagasinSelect.Triggers.Add(emptyMagasinLibelleTrigger);
                nomMagasinLayout.Children.Add(NomMagasinSelect);

                MagasinLayout.Children.Add(nomMagasinLayout);

                Label chevronRightExpander = new Label();
                chevronRightExpander.Style = (Style)Application.Current.Resources["fa-angle-right"];
                chevronRightExpander.TextColor = Color.LightGray;
                chevronRightExpander.HorizontalOptions = LayoutOptions.End;
                chevronRightExpander.Margin = new Thickness(0);
                chevronRightExpander.VerticalOptions = LayoutOptions.Center;
                MagasinLayout.Children.Add(chevronRightExpander);

                LibelleLayout.Children.Add(MagasinLayout);

                BoxView magasinSeparator = new BoxView();
                magasinSeparator.SetBinding(BoxView.IsVisibleProperty, new Binding("Personnalisation.Magasin.Visible"));
                magasinSeparator.HeightRequest = 1;
                magasinSeparator.HorizontalOptions = LayoutOptions.FillAndExpand;
                magasinSeparator.BackgroundColor = (Color)Application.Current.Resources["LightGrayEvrenix"];
                LibelleLayout.Children.Add(magasinSeparator);
            #endregion

            #region Designation
                StackLayout DesignationLayout = new StackLayout();
                DesignationLayout.Orientation = StackOrientation.Vertical;
                DesignationLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
                DesignationLayout.Padding = new Thickness(20,10);
                DesignationLayout.BackgroundColor = Color.White;
                DesignationLayout.Spacing = 5;
                DesignationLayout.IsVisible = false;

                MultiTrigger DisplayDesignationTrigger = new MultiTrigger(typeof(StackLayout))
                {
                    Conditions =
                    {
                        new BindingCondition
                        {
                            Binding = new Binding("IsDA"),
                            Value = "True"
                        },
                        new BindingCondition
                        {
                            Binding = new Binding("Personnalisation.Designation.Visible"),
                            Value = "True"
                        },
                    },
                    Setters =
                    {
                        new Setter
                        {
                            Property = VisualElement.IsVisibleProperty,
                            Value = true
                        }
                    },
                };
                DesignationLayout.Triggers.Add(DisplayDesignationTrigger);

                StackLayout titleLayoutDesignation = new StackLayout();
                titleLayoutDesignation.Orientation = StackOrientation.Horizontal;
                titleLayoutDesignation.HorizontalOptions = LayoutOptions.FillAndExpand;

                Label DesignationTitle = new Label();
                DesignationTitle.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["ToUpperConverter"], source: Trad.designation));
                DesignationTitle.Style = (Style)Application.Current.Resources["formLegend"];
            
                titleLayoutDesignation.Children.Add(DesignationTitle);

                Label designationRequiredAsterisk = new Label();
                designationRequiredAsterisk.Text = "* ";
                designationRequiredAsterisk.SetBinding(VisualElement.IsVisibleProperty, new Binding("Personnalisation.Designation.Required"));
                designationRequiredAsterisk.Style = (Style)Application.Current.Resources["formLegend"];

                DataTrigger designationValidTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("Designation", converter: (IValueConverter)Application.Current.Resources["StringEmptyBooleanConverter"]),
                    Value = "False",
                };
                designationValidTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Application.Current.Resources["FormNotValidColor"]

                });
                designationRequiredAsterisk.Triggers.Add(designationValidTrigger);

                titleLayoutDesignation.Children.Add(designationRequiredAsterisk);

                DesignationLayout.Children.Add(titleLayoutDesignation);

                CustomBorderedEditor DesignationResponse = new CustomBorderedEditor();
                DesignationResponse.IsTabStop = true;
                DesignationResponse.SetBinding(Editor.TextProperty, new Binding("Designation"));
                DesignationResponse.SetBinding(Editor.PlaceholderProperty, new Binding(".", converter: (IValueConverter)Application.Current.Resources["UpperFirstCharConverter"], source: Trad.designation));

                DesignationResponse.FontFamily = (string)Application.Current.Resources["RegularFont"];
                DesignationResponse.FontSize = (double)Application.Current.Resources["MediumTextSize"];
                DesignationResponse.TextColor = Color.Black;
                DesignationResponse.AutoSize = EditorAutoSizeOption.TextChanges;
                DesignationResponse.PlaceholderColor = Color.LightGray;
                DesignationResponse.SetBinding(InputView.IsReadOnlyProperty, new Binding("Personnalisation.Designation.ReadOnly"));
                DesignationResponse.TextChanged += Designation_TextChanged;

                DesignationLayout.Children.Add(DesignationResponse);
                LibelleLayout.Children.Add(DesignationLayout);
            #endregion

            frame.Content = LibelleLayout;
            Content = frame;
        }
    }
}
