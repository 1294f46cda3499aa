/*
 * Builds the request's information form in code rather than markup. It has five white sections:
 * libellé, external code, request text, response and internal comment. Each section binds its
 * visibility, its read-only state and a required star to Personnalisation paths of the binding
 * context, and the star turns to the not-valid colour when its value fails TextRequiredConverter.
 * The enclosing frame hides only when all five Visible flags are false, and every text change goes
 * through MarquerModification.
 */
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.CustomControls;
using dotMorten.Xamarin.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention.FormDemandeIntervention;

namespace evrenix.mobility.Touch.ViewForms.DemandeIntervention.FormDemandeIntervention {
    public partial class FormDemandeInterventionInformations : ContentView {
        /// <summary>
        /// Set at the end of InitializeComponent and also registered by name; DescriptifCompteRendu
        /// holds the response section.
        /// </summary>
        private StackLayout Libelle;
        private StackLayout CodeExterne;
        private StackLayout DescriptifDemande;
        private StackLayout DescriptifCompteRendu;

        /// <summary>
        /// Builds the form in code; each field's visibility, required marker and read-only state
        /// bind to Personnalisation settings.
        /// </summary>
        private void InitializeComponent() {
            object Resource(string key) => Application.Current.Resources[key];

            Binding SourceBinding(string source, string converterKey) =>
                new Binding(Binding.SelfPath, converter: (IValueConverter)Resource(converterKey), source: source);

            StackLayout CreateSection(Thickness padding, string visiblePath) {
                var section = new StackLayout {
                    Orientation = StackOrientation.Vertical,
                    Padding = padding,
                    BackgroundColor = Color.White
                };
                section.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                return section;
            }

            StackLayout CreateHeader(params View[] views) {
                var header = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                foreach (var view in views) {
                    header.Children.Add(view);
                }
                return header;
            }

            Label CreateLegend(string text) {
                var legend = new Label { Style = (Style)Resource("formLegend") };
                legend.SetBinding(Label.TextProperty, SourceBinding(text, "ToUpperConverter"));
                return legend;
            }

            Label CreateRequiredMark(string requiredPath, string valuePath) {
                var mark = new Label {
                    Text = " *",
                    Style = (Style)Resource("formLegend")
                };
                mark.SetBinding(VisualElement.IsVisibleProperty, requiredPath);
                var notValidTrigger = new DataTrigger(typeof(Label)) {
                    Binding = new Binding(valuePath, converter: (IValueConverter)Resource("TextRequiredConverter")),
                    Value = "False"
                };
                notValidTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Resource("FormNotValidColor") });
                mark.Triggers.Add(notValidTrigger);
                return mark;
            }

            CustomBorderedEditor CreateEditor(string textPath, string placeholder, string readOnlyPath) {
                var editor = new CustomBorderedEditor {
                    IsTabStop = true,
                    FontFamily = (string)Resource("RegularFont"),
                    FontSize = (double)Resource("MediumTextSize"),
                    TextColor = Color.Black,
                    PlaceholderColor = Color.LightGray,
                    AutoSize = EditorAutoSizeOption.TextChanges
                };
                editor.SetBinding(Editor.TextProperty, textPath);
                editor.SetBinding(Editor.PlaceholderProperty, SourceBinding(placeholder, "UpperFirstCharConverter"));
                editor.SetBinding(InputView.IsReadOnlyProperty, readOnlyPath);
                return editor;
            }

            // Frame hidden when none of the fields is visible
            var frame = new Frame {
                Style = (Style)Resource("roundedFrame"),
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 10)
            };
            var hiddenTrigger = new MultiTrigger(typeof(Frame));
            hiddenTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Personnalisation.Libelle.Visible"), Value = "False" });
            hiddenTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Personnalisation.DescriptifDemande.Visible"), Value = "False" });
            hiddenTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Personnalisation.Reponse.Visible"), Value = "False" });
            hiddenTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Personnalisation.CodeExterne.Visible"), Value = "False" });
            hiddenTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Personnalisation.CommentaireInterne.Visible"), Value = "False" });
            hiddenTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            frame.Triggers.Add(hiddenTrigger);

            var rootStack = new StackLayout { Orientation = StackOrientation.Vertical };

            // Libelle
            var libelleSection = CreateSection(new Thickness(20, 10, 20, 5), "Personnalisation.Libelle.Visible");
            libelleSection.Children.Add(CreateHeader(
                CreateLegend(Trad.libelle),
                CreateRequiredMark("Personnalisation.Libelle.Required", "Libelle")));

            var libelleBox = new CustomAutoSuggestBox {
                IsTabStop = true,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            libelleBox.SetValue(AutoSuggestBox.TextMemberPathProperty, "Libelle");
            libelleBox.SetValue(CustomAutoSuggestBox.MaxLengthProperty, 60);
            libelleBox.SetValue(CustomAutoSuggestBox.IsTextPredictionEnabledProperty, true);
            libelleBox.SetBinding(CustomAutoSuggestBox.IsInCreationModeProperty, "CreationMode");
            libelleBox.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.Libelle.ReadOnly", converter: (IValueConverter)Resource("NegateBooleanConverter")));
            libelleBox.SetValue(AutoSuggestBox.PlaceholderTextColorProperty, Color.LightGray);
            libelleBox.FontFamily = (string)Resource("RegularFont");
            libelleBox.FontSize = (double)Resource("MediumTextSize");
            libelleBox.SetValue(AutoSuggestBox.TextColorProperty, Color.Black);
            libelleBox.SetBinding(AutoSuggestBox.TextProperty, "Libelle");
            libelleBox.SetValue(AutoSuggestBox.DisplayMemberPathProperty, "Libelle");
            libelleBox.SetBinding(AutoSuggestBox.PlaceholderTextProperty, SourceBinding(Trad.libelle_di_placeholder, "UpperFirstCharConverter"));
            libelleBox.TextChanged += Libelle_TextModified;
            libelleBox.SuggestionChosen += Libelle_SuggestionChosen;
            var libelleReadOnlyTrigger = new DataTrigger(typeof(CustomAutoSuggestBox)) {
                Binding = new Binding("Personnalisation.Libelle.ReadOnly"),
                Value = "True"
            };
            libelleReadOnlyTrigger.Setters.Add(new Setter { Property = AutoSuggestBox.TextColorProperty, Value = Color.LightGray });
            libelleBox.Triggers.Add(libelleReadOnlyTrigger);
            libelleSection.Children.Add(libelleBox);
            rootStack.Children.Add(libelleSection);

            // Code externe
            var codeExterneSection = CreateSection(new Thickness(20, 10, 20, 5), "Personnalisation.CodeExterne.Visible");
            codeExterneSection.Children.Add(CreateHeader(
                CreateLegend(Trad.code_externe),
                CreateRequiredMark("Personnalisation.CodeExterne.Required", "CodeExterne")));

            var codeExterneEntry = new CustomBorderedEntry {
                MaxLength = 15,
                IsTextPredictionEnabled = true,
                BackgroundColor = Color.White,
                FontFamily = (string)Resource("RegularFont"),
                FontSize = (double)Resource("MediumTextSize"),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                PlaceholderColor = Color.LightGray
            };
            codeExterneEntry.SetBinding(VisualElement.IsEnabledProperty, new Binding("Personnalisation.CodeExterne.ReadOnly", converter: (IValueConverter)Resource("NegateBooleanConverter")));
            codeExterneEntry.SetBinding(Entry.TextProperty, "CodeExterne");
            codeExterneEntry.SetBinding(Entry.PlaceholderProperty, SourceBinding(Trad.code_externe_placeholder, "UpperFirstCharConverter"));
            codeExterneEntry.TextChanged += CodeExterne_TextModified;
            var codeExterneReadOnlyTrigger = new DataTrigger(typeof(CustomBorderedEntry)) {
                Binding = new Binding("Personnalisation.CodeExterne.ReadOnly"),
                Value = "True"
            };
            codeExterneReadOnlyTrigger.Setters.Add(new Setter { Property = Entry.TextColorProperty, Value = Color.LightGray });
            codeExterneEntry.Triggers.Add(codeExterneReadOnlyTrigger);
            codeExterneSection.Children.Add(codeExterneEntry);
            rootStack.Children.Add(codeExterneSection);

            // Descriptif de la demande
            var descriptifDemandeSection = CreateSection(new Thickness(20, 5), "Personnalisation.DescriptifDemande.Visible");
            descriptifDemandeSection.Children.Add(CreateHeader(
                CreateLegend(Trad.demande),
                CreateRequiredMark("Personnalisation.DescriptifDemande.Required", "DescriptifDemande")));
            var descriptifDemandeEditor = CreateEditor("DescriptifDemande", Trad.demande_placeholder, "Personnalisation.DescriptifDemande.ReadOnly");
            descriptifDemandeEditor.TextChanged += DescriptifDemande_TextChanged;
            descriptifDemandeSection.Children.Add(descriptifDemandeEditor);
            rootStack.Children.Add(descriptifDemandeSection);

            // Reponse
            var reponseSection = CreateSection(new Thickness(20, 5), "Personnalisation.Reponse.Visible");
            reponseSection.Children.Add(CreateHeader(
                CreateLegend(Trad.reponse),
                CreateRequiredMark("Personnalisation.Reponse.Required", "Reponse")));
            var reponseEditor = CreateEditor("Reponse", Trad.reponse, "Personnalisation.Reponse.ReadOnly");
            reponseEditor.TextChanged += Reponse_TextChanged;
            reponseSection.Children.Add(reponseEditor);
            rootStack.Children.Add(reponseSection);

            // Commentaire interne
            var commentaireInterneSection = CreateSection(new Thickness(20, 5), "Personnalisation.CommentaireInterne.Visible");
            commentaireInterneSection.Children.Add(CreateHeader(CreateLegend(Trad.commentaire_interne)));
            var commentaireInterneEditor = CreateEditor("CommentaireInterne", Trad.commentaire_interne, "Personnalisation.CommentaireInterne.ReadOnly");
            commentaireInterneEditor.TextChanged += CommentaireInterne_TextChanged;
            commentaireInterneSection.Children.Add(commentaireInterneEditor);
            rootStack.Children.Add(commentaireInterneSection);

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Libelle", libelleSection);
            if (libelleSection.StyleId == null) {
                libelleSection.StyleId = "Libelle";
            }
            nameScope.RegisterName("CodeExterne", codeExterneSection);
            if (codeExterneSection.StyleId == null) {
                codeExterneSection.StyleId = "CodeExterne";
            }
            nameScope.RegisterName("DescriptifDemande", descriptifDemandeSection);
            if (descriptifDemandeSection.StyleId == null) {
                descriptifDemandeSection.StyleId = "DescriptifDemande";
            }
            nameScope.RegisterName("DescriptifCompteRendu", reponseSection);
            if (reponseSection.StyleId == null) {
                reponseSection.StyleId = "DescriptifCompteRendu";
            }
            this.Libelle = libelleSection;
            this.CodeExterne = codeExterneSection;
            this.DescriptifDemande = descriptifDemandeSection;
            this.DescriptifCompteRendu = reponseSection;

            frame.Content = rootStack;
            this.Content = frame;
        }

        /// <summary>
        /// Each edit of a field marks the form as modified, so leaving it asks before losing the input.
        /// </summary>
        private void MarquerModification() {
            // Only a FormDemandeInterventionViewModel context is flagged; any other or null
            // context leaves edits unrecorded.
            if (BindingContext is FormDemandeInterventionViewModel vm)
                vm.HasModificationFormulaire = true;
        }

        private void Libelle_TextModified(object sender, AutoSuggestBoxTextChangedEventArgs e) {
            MarquerModification();
        }

        /// <summary>
        /// When the chosen item is not a domain object, its ToString text is used instead.
        /// </summary>
        private void Libelle_SuggestionChosen(object sender, AutoSuggestBoxSuggestionChosenEventArgs e) {
            // The chosen suggestion's libellé becomes the text, and through its binding the request's Libelle.
            ((AutoSuggestBox)sender).Text = (e.SelectedItem as dao.DomainObject)?.Libelle ?? e.SelectedItem?.ToString();
            MarquerModification();
        }

        private void CodeExterne_TextModified(object sender, TextChangedEventArgs e) {
            MarquerModification();
        }

        private void DescriptifDemande_TextChanged(object sender, TextChangedEventArgs e) {
            MarquerModification();
        }

        private void Reponse_TextChanged(object sender, TextChangedEventArgs e) {
            MarquerModification();
        }

        private void CommentaireInterne_TextChanged(object sender, TextChangedEventArgs e) {
            MarquerModification();
        }
    }
}
