/*
 * View model for filling in or creating a reading report (RapportReleve), built on
 * RapportReleveViewModel. Create builds a new report for an intervention and report type, prefills
 * its signatory, then calls Init in creation mode. Init sets the title, starts loading the
 * personalisation rules and pushes the entity to the view with BindToView. Submit checks mandatory
 * fields, copies the view back with BindToEntity and saves. For a new report under a valid licence
 * it also generates reading records, then navigates. The _creationMode flag set by Init decides
 * what Submit and Cancel do with navigation.
 */
using AsyncAwaitBestPractices.MVVM;
using evrenix.mobility.Engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using service;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Linq;
using System.Reflection;
using core;
using StringExtensions = core.StringExtensions;
using System;
using engine;
using static engine.Sync;

namespace evrenix.mobility.Touch.ViewModels.Releve
{
    using CodeLibelle = dao.CodeLibelle;
    using Intervention = dao.Intervention;
    public class FormRapportReleveViewModel : RapportReleveViewModel
    {
        /// <summary>
        /// Licence code passed to EvrenixServices.IsValid in Submit; reading records are generated
        /// for a new report only when it is valid.
        /// </summary>
        private const string LICENCE_CRAM = "AA82";

        /// <summary>
        /// Set by Init; when true, HasModifications starts true, and both Submit and Cancel leave
        /// the page.
        /// </summary>
        private bool _creationMode = false;

        private bool _hasModificationFormulaire = false;
        /// <summary>
        /// Goes through SetProperty so the view is notified; cleared after a successful save or a
        /// cancel.
        /// </summary>
        public bool HasModifications
        {
            get => _hasModificationFormulaire;
            set { SetProperty(ref _hasModificationFormulaire, value); }
        }

        public ICommand SubmitCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public FormRapportReleveViewModel() : base()
        {
            SubmitCommand = new AsyncCommand(Submit);
            CancelCommand = new Command(Cancel);
        }

        public Task Init(RapportReleve rapportReleve, bool creationMode = false)
        {
            // The base task is handed back to the caller rather than awaited, so the steps below
            // run without waiting for it.
            var task = base.Init(rapportReleve);
            _creationMode = creationMode;
            if (_creationMode)
                HasModifications = true;

            // Falls back to the translated report label with its first letter uppercased when the
            // report has no type or the type has no label.
            Title = rapportReleve.TypeRapportReleve?.Libelle ?? Trad.rapport.UpperFirstChar();

            // Neither call is awaited; the personalisation rules finish loading on a background
            // task after Init returns.
            Load(false);
            LoadPersonnalisation();

            BindToView();

            return task;
        }

        /// <summary>
        /// The read-only state follows Signe and is set before the background work starts. Each
        /// ModelRapportReleve property becomes a form entry keyed by its name without a trailing
        /// "Id". The entry holds the model's value as a string, or empty when Entity or the value
        /// is null.
        /// </summary>
        protected virtual async Task<bool> LoadPersonnalisation()
        {
            Personnalisation.ReadOnly = Signe;
            var result = await Task.Run(() =>
            {
                Dictionary<string, string> form = new Dictionary<string, string>();

                foreach (var item in typeof(data.ModelRapportReleve).GetRuntimeProperties())
                {
                    string name = item.Name;
                    if (name.EndsWith("Id"))
                    {
                        // For example "InterventionId" becomes "Intervention"; a property named
                        // just "Id" becomes the empty key.
                        name = name.Substring(0, name.Length - 2);
                    }
                    // If two properties reduce to the same key, such as "Type" and "TypeId", the
                    // one reflected later overwrites the earlier.
                    form[name] = Entity != null ? item.GetValue(Entity.Model)?.ToString() ?? string.Empty : string.Empty;
                }

                var persoList = LoadPersonnalisation("RapportReleve", form, "");

                Personnalisation.Load(persoList);

                // Applied after the loaded rules, so CheckMandatory in Submit always needs a
                // signatory name.
                Personnalisation.NomSignataire.Required = true;
                return true;
            });
            return result;
        }

        protected override void ProcessPersonnalisation(List<PersonnalisationModel> personnalisation, bool modelReadonly, IDictionary<string, string> form)
        {
            base.ProcessPersonnalisation(personnalisation, modelReadonly, form);
        }


        /// <summary>
        /// Returns false when validation or saving fails, otherwise true after navigating. The
        /// finally block clears IsLoading even if a step throws.
        /// </summary>
        private async Task<bool> Submit()
        {
            try
            {
                IsLoading = true;

                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.rouge, Trad.erreur_validation_message.UpperFirstChar());
                    return false;
                }

                BindToEntity();

                if (Entity.Save())
                {
                    if (Entity.ToCreate && service.EvrenixServices.IsValid(LICENCE_CRAM))
                    {
                        Filtre filtreReleves = new Filtre("HistoriqueCompteurMesure");
                        filtreReleves.AddFiltreAttribute("Rapport", Entity.GetUniqueId());
                        // Has with 1 checks whether any reading already points to this report; if
                        // one does, nothing is generated, so repeated saves do not duplicate
                        // readings.
                        if (!DataManager.Offline.Has(filtreReleves, 1))
                        {
                            // Loaded once before the loop and used below to give each reading a
                            // device number by its nature.
                            List<DomainObject> listRelNatureRelevePersonne = DataManager.Offline.GetObjects<DomainObject>(Filtres.GetRelNatureRelevePersonneFiltre(), 0);
                            int _incrementOrdre = 1;

                            var listReleveSaisieLibre = engine.Sync.Engine.GetReleveSaisieLibre();
                            List<DomainObject> listAttribut = new List<DomainObject>();
                            foreach (ProprieteDesc item in listReleveSaisieLibre)
                            {
                                // Items with an empty note are always kept. A note holding the
                                // AvecRapportInactif tag excludes the item. A note holding a
                                // RapportReleve element keeps the item only when its text contains
                                // the report type code.
                                if (!string.IsNullOrEmpty(item.NatureReleve.Note))
                                {
                                    System.Text.RegularExpressions.Match mNoteRapportInactif = System.Text.RegularExpressions.Regex.Match(item.NatureReleve.Note, "<AvecRapportInactif/>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                    if (mNoteRapportInactif.Success)
                                    {
                                        continue;
                                    }
                                    System.Text.RegularExpressions.Match mCodeRapport = System.Text.RegularExpressions.Regex.Match(item.NatureReleve.Note, "<RapportReleve>(.*)</RapportReleve>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                                    if (mCodeRapport.Success)
                                    {
                                        // The inner text is trimmed and uppercased, then tested as
                                        // a substring: with "AB;CD" a type code "CD" keeps the
                                        // item.
                                        string listCodeRapport = mCodeRapport.Groups[1].Value.Trim().ToUpper();
                                        if (!listCodeRapport.Contains(Entity.TypeRapportReleve.Code))
                                        {
                                            continue;
                                        }
                                    }
                                }
                                listAttribut.Add(item);
                            }

                            foreach (ProprieteDesc typeReleve in listAttribut)
                            {
                                HistoriqueCompteurMesure releve = DomainObjectFactory.NewObject<HistoriqueCompteurMesure>();
                                releve.ProprieteDesc = typeReleve;
                                releve.NatureReleve = typeReleve.NatureReleve;
                                releve.DateHeure = DateTime.Now;
                                releve.Intervention = Entity.Intervention;
                                releve.Rapport = Entity;
                                // Order numbers run 1, 2, 3… in the order the kept items were
                                // listed.
                                releve.NumeroOrdre = _incrementOrdre++;
                                // The first link with the same nature sets the device number; with
                                // no match it stays unset.
                                foreach (RelNatureRelevePersonne relPersonne in listRelNatureRelevePersonne)
                                {
                                    if (relPersonne.Nature == releve.NatureReleve)
                                    {
                                        releve.MatriculeAppareil = relPersonne.MatriculeAppareil;
                                        break;
                                    }
                                }
                                releve.Save();
                            }
                        }
                    }
                    // Reached after any successful save, whether or not readings were generated.
                    HasModifications = false;
                    Toast.Show(Toast.EBadge.vert, Trad.modifications_enregistrees.UpperFirstChar());
                }
                else
                { 
                    Toast.Show(Toast.EBadge.rouge, Trad.rapport_non_enregistre.UpperFirstChar());
                    return false;
                }

                // A new report returns to the list page when that was the previous page. Otherwise
                // the current page is replaced by the list for the report type code, or an empty
                // code when null. An edited report always goes back.
                if (_creationMode)
                {
                    if (App.PreviousPage is evrenix.mobility.Touch.ViewForms.Releve.ListeRapportRelevesView)
                    {
                        AbstractAppManager.Instance.Back(true);
                    }
                    else
                    {
                        AbstractAppManager.Instance.PresentContentPageAndRemoveCurrentPage<ListeRapportRelevesViewModel>(Entity.TypeRapportReleve.Code ?? string.Empty);
                    }
                }
                else
                    AbstractAppManager.Instance.Back(true);
            }
            finally
            {
                IsLoading = false;
            }
            return true;
        }

        /// <summary>
        /// Rebinding from the entity drops unsaved edits; in edit mode the page stays open.
        /// </summary>
        private void Cancel()
        {
            BindToView();
            HasModifications = false;
            if (_creationMode)
                AbstractAppManager.Instance.Back(true);
        }

        /// <summary>
        /// Returns false and creates nothing when either argument is null.
        /// </summary>
        public bool Create(Intervention intervention, CodeLibelle typeRapport)
        {
            bool result = false;
            if (intervention != null && typeRapport != null)
            {
                RapportReleve releve = DomainObjectFactory.NewObject<RapportReleve>();
                releve.Intervention = intervention;
                releve.DateCreation = DateTime.Now;
                releve.TypeRapportReleve = typeRapport;

                Filtre filtreRapportReleve = new Filtre("RapportReleve");
                filtreRapportReleve.AddFiltreAttribute("Intervention", intervention.GetUniqueId());
                filtreRapportReleve.AddFiltreAttribute("TypeRapportReleve", typeRapport.GetUniqueId());

                // When the first-name setting is on (default true), the signatory is copied from
                // the requester only for the first report of this type on the intervention.
                // Otherwise the name is Trad.num followed by the existing count plus one. For
                // example, two existing reports give Trad.num then "3".
                if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("personnalisation.rapportReleve.prenomSignataire.visible", true))
                {
                    if (releve.Intervention.Demandeur != null)
                    {
                        if (!DataManager.Offline.Has(filtreRapportReleve, 1))
                        {
                            releve.NomSignataire = releve.Intervention.Demandeur.Nom;
                            releve.PrenomSignataire = releve.Intervention.Demandeur.Prenom;
                            releve.ComplementAdresse = releve.Intervention.Demandeur.Adresse3;
                        }
                    }
                }
                else
                {
                    releve.NomSignataire = Trad.num + (DataManager.Offline.GetCount(filtreRapportReleve) + 1).ToString();
                }
                // Not awaited, so Create returns true before the base initialisation finishes.
                Init(releve, true);

                result = true;
            }
            return result;
        }
    }
}
