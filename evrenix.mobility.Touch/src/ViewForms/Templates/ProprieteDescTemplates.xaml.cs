/*
 * Connects the keyed data templates of a compiled XAML resource dictionary to loaders built in
 * code, and holds the change handlers that its value controls raise. Each handler reads the
 * control's binding context as a FormReleveLibreViewModel. It compares the control's new value
 * with the matching Valeur field of that view model's Entity. Only when they differ does it
 * publish a value-changed message through MessagingCenter, with the view model as sender.
 */
using System;
using System.Globalization;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProprieteDescTemplates : Xamarin.Forms.ResourceDictionary
    {
        public ProprieteDescTemplates()
        {
            // InitializeComponent must run first because it loads the dictionary entries that the
            // indexer lookups below read. A missing key makes the indexer throw.
            InitializeComponent();
            // Runs before the integer loader is assigned, since that line reads IntegerTemplate.
            CreateIntegerTemplate();
            // Each value field is built in code, from the loaders the pieces of this class hold.
            ((IDataTemplate)this["proprieteDesc-bool-template"]).LoadTemplate = new BooleanFieldTemplate { parentValues = new object[] { this } }.LoadDataTemplate;
            ((IDataTemplate)this["proprieteDesc-int-template"]).LoadTemplate = IntegerTemplate.CreateContent;
            ((IDataTemplate)this["proprieteDesc-decimal-template"]).LoadTemplate = LoadDecimalTemplate;
            ((IDataTemplate)this["proprieteDesc-string-template"]).LoadTemplate = new StringFieldTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate;
            ((IDataTemplate)this["proprieteDesc-text-template"]).LoadTemplate = new TextFieldTemplate { root = this }.LoadDataTemplate;
            ((IDataTemplate)this["proprieteDesc-datetime-template"]).LoadTemplate = CreateDateTimeTemplate;
            ((IDataTemplate)this["proprieteDesc-enum-template"]).LoadTemplate = new EnumFieldTemplate { parentValues = new object[] { this }, root = this }.LoadDataTemplate;
        }

        private void NotifyChanges(ViewModels.Releve.FormReleveLibreViewModel vm)
        {
            // A null view model sends nothing. Subscribers receive this only with this exact
            // message string and the FormReleveLibreViewModel sender type.
            if (vm != null) Xamarin.Forms.MessagingCenter.Send(vm, "prorieteDesc_ValueChanged");
        }

        void OnModificationSwitch(object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            var sw = (Xamarin.Forms.Switch)sender;
            var bindingContext = sw.BindingContext as ViewModels.Releve.FormReleveLibreViewModel;
            var currentEntity = bindingContext?.Entity;
            // Toggling to the value the entity already holds, as happens when the binding sets it,
            // sends nothing.
            if (currentEntity != null && e.Value != currentEntity.ValeurBool) NotifyChanges(bindingContext);
        }

        void OnModificationText(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var modified = false;
            var sw = sender as Xamarin.Forms.InputView;
            var bindingContext = sw.BindingContext as ViewModels.Releve.FormReleveLibreViewModel;
            var currentEntity = bindingContext?.Entity;
            if (currentEntity != null)
            {
                // ClassId, set on each input, selects which entity field the text is compared
                // with. Any other id leaves modified false.
                switch (sw.ClassId)
                {
                    case "decimal":
                        // Si certains tests sur les formats du numéro que l'on tente de saisir si bon
                        var candidateDecimal = e.NewTextValue.Replace(" ", string.Empty).Replace(",", ".");
                        if (decimal.TryParse(candidateDecimal, NumberStyles.Any, CultureInfo.InvariantCulture, out var d))
                            modified = d != currentEntity.ValeurDecimal;
                        break;

                    case "integer":
                        // Same clean-up, but int.TryParse uses the current culture and integer
                        // style. So "1 234" gives 1234, while "12,5" becomes "12.5", fails to
                        // parse and sends nothing.
                        var candidateInt = e.NewTextValue.Replace(" ", string.Empty).Replace(",", ".");
                        if (int.TryParse(candidateInt, out var i)) modified = i != currentEntity.ValeurInt;
                        break;

                    case "string":
                        modified = e.NewTextValue != currentEntity.ValeurString;
                        break;

                    case "texte":
                        modified = e.NewTextValue != currentEntity.ValeurTexte;
                        break;
                }
            }
            else
            {
                // On a affaire à un libellé simple suite à une réaffectation du Content du TextView
                if (sw.IsFocused) modified = true;
            }
            // With no entity, only text changed in a focused control counts. If the binding
            // context is not the view model at all, NotifyChanges drops the call.
            if (modified) NotifyChanges(bindingContext);
        }

        void OnModificationTime(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var sw = sender as Xamarin.Forms.TimePicker;
            var bindingContext = sw.BindingContext as ViewModels.Releve.FormReleveLibreViewModel;
            var currentEntity = bindingContext?.Entity;
            // Other picker property changes are ignored. Only the time of day is compared, not the
            // date part of ValeurDate.
            if (currentEntity != null && e.PropertyName == "Time")
            {
                if (sw.Time != currentEntity.ValeurDate.TimeOfDay) NotifyChanges(bindingContext);
            }
        }

        void OnModificationDate(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var sw = sender as CustomControls.CustomNullableDatePicker;
            var bindingContext = sw.BindingContext as ViewModels.Releve.FormReleveLibreViewModel;
            var currentEntity = bindingContext?.Entity;
            if (e.PropertyName == "NullableDate")
            {
                // Only the day is compared. Clearing the picker makes NullableDate null, which
                // never equals the stored date, so clearing sends a message.
                if (currentEntity != null && currentEntity.ValeurDate.Date != sw.NullableDate?.Date) NotifyChanges(bindingContext);
            }
        }

        void OnModificationEnum(object sender, EventArgs e)
        {
            var pk = sender as Xamarin.Forms.Picker;
            var bindingContext = pk.BindingContext as ViewModels.Releve.FormReleveLibreViewModel;
            var currentEntity = bindingContext?.Entity;
            // Runs only with a loaded item list and a real selection, since SelectedIndex is -1
            // when nothing is chosen.
            if (currentEntity != null && pk.Items?.Count > 0 && pk.SelectedIndex > -1)
            {
                // The selected item is read only by the second test below. That test notifies even
                // when the text matches, if the chosen item has the undefined-value key and its
                // title equals the stored string ignoring case.
                var current = pk.SelectedItem as core.ModelItem;
                // Soit on a réellement changé
                if (currentEntity?.ValeurString != pk.Items[pk.SelectedIndex])
                {
                    NotifyChanges(bindingContext);
                }
                else if (current.Id == ViewModels.Releve.FormReleveLibreViewModel.KEY_VALEUR_NON_DEFINIE &&
                    currentEntity?.ValeurString?.ToLower() == current.Title.ToLower())
                {
                    // soit on a pas touché mais c'était null avant (cas spécifique)
                    NotifyChanges(bindingContext);
                }
            }
        }
    }
}
