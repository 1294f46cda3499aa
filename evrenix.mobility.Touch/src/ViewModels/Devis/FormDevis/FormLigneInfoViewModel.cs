/*
 * Drives the form for an information-only line of a quote, the kind Create builds with the ObjInfo
 * line type. Init hands the line to the base view model, shows its designation as Libelle, flags
 * the form as modified when creating, and starts LoadPersonnalisation. LoadPersonnalisation picks
 * read-only mode from the quote status, then loads field settings on a background task. Submit
 * validates the form, writes it back to the line, copies Libelle into Designation, saves and
 * navigates back. The quote used for the status test is read once, in the constructor, from
 * DevisFactory.
 */
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.UIKit.Dialogs;
using dao;
using data;
using static data.Referentiel;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Reflection;
using static ZenriVan.Data.Referentiel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Devis.FormDevis
{
    public class FormLigneInfoViewModel : LigneDevisViewModel
    {
        /// <summary>
        /// Set only when the background work in LoadPersonnalisation finishes, so later calls
        /// return before the status check and keep the read-only state decided the first time.
        /// </summary>
        private bool _persoLoaded = false;
        private bool _hasModification = false;
        /// <summary>
        /// Null when DevisFactory's Persistent object is not a dao.Devis; the status code then
        /// compares as null and LoadPersonnalisation makes the form read-only.
        /// </summary>
        private dao.Devis _devis;
        public bool HasModificationFormulaire
        {
            get => _hasModification;
            set => SetProperty(ref _hasModification, value);
        }

        public ICommand SubmitCommand { get; set; }

        public ICommand LoadCommand { get; set; }

        public FormLigneInfoViewModel() : base()
        {
            SubmitCommand = new Command(Submit);
            
            _devis = DevisFactory.Factory.Persistent as dao.Devis;
        }
        /// <summary>
        /// The task returned is the base Init task only; LoadPersonnalisation is started but not
        /// awaited, so field settings may still be loading when the caller resumes.
        /// </summary>
        public virtual Task Init(LigneDevis ligneDevis, bool toCreate = false)
        {
            var task = base.Init(ligneDevis);
            BindToView();
            Title = Trad.ligne_info;
            HasModificationFormulaire = toCreate;

            LoadPersonnalisation();

            return task;
        }

        public async void LoadPersonnalisation()
        {
            if (_persoLoaded) return;

            Personnalisation.ReadOnly = false;
            
            // The form stays editable only when the status is CodeCree, or CodeEnvoye with the
            // sent-quote option on. Convert.ToBoolean on the option text reads null as false and
            // throws on text other than true or false.
            if (_devis?.Statut?.Code != ZenriVan.Data.Referentiel.Statuts.Devis.CodeCree && !(_devis?.Statut?.Code == ZenriVan.Data.Referentiel.Statuts.Devis.CodeEnvoye && Convert.ToBoolean(ConfigurationManagerAccess.Manager.GetPersonnalisation("option.vente.autoriserModifDevisEnvoye"))))
            {
                Personnalisation.ReadOnly = true;
                HasModificationFormulaire = false;
            }

            await Task.Run(() =>
            {
                var dico = new Dictionary<string, string>();

                foreach (var prop in typeof(ModelLigneDevis).GetRuntimeProperties())
                {
                    var propertyName = prop.Name;
                    // Strips a trailing Id so the key matches the field name, for example a
                    // property ArticleId is keyed as Article.
                    if (propertyName.EndsWith("Id"))
                    {
                        propertyName = propertyName.Substring(0, propertyName.Length - 2);
                    }

                    // Without an entity every key maps to an empty string, and a null property
                    // value also becomes an empty string.
                    dico[propertyName] = Entity is null ? string.Empty : prop.GetValue(Entity.Model)?.ToString() ?? string.Empty;
                }

                var perso = LoadPersonnalisation("LigneDevis", dico, "");
                Personnalisation.Load(perso);
                // Applied after Load so these settings win over whatever the loaded
                // personnalisation says for Libelle and Article.
                Personnalisation.Libelle.Required = true;
                Personnalisation.Libelle.ReadOnly = false;
                Personnalisation.Article.Required = false;

                _persoLoaded = true;
            });
        }

        public override void BindToView()
        {
            base.BindToView();
            // Keeps the Libelle set by the base binding when Designation is empty, otherwise shows
            // Designation; Submit writes the two back in step.
            Libelle = string.IsNullOrEmpty(Entity.Designation) ? Libelle : Entity.Designation;
        }

        private void Submit()
        {
            IsLoading = true;
            try
            {
                if (!CheckMandatory())
                {
                    Toast.Show(Toast.EBadge.ERROR, Trad.erreur_validation_message.UpperFirstChar());
                    return;
                }
                BindToEntity();
                Entity.Designation = Entity.Libelle;
                var success = Entity.Save();

                if (success)
                {
                    Toast.Show(Toast.EBadge.INFO, Trad.modifications_enregistrees.UpperFirstChar());
                    AbstractAppManager.Instance.Back(true);
                }

                // Reset only when the save succeeds, so a failed save stays flagged as
                // unsaved afterwards.
                if (success) HasModificationFormulaire = false;
            }
            catch (Exception ex)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.ligne_devis_non_enregistre.UpperFirstChar());
            }
            finally
            {
                IsLoading = false;
            }
        }

        public void Create(dao.Devis devis = null)
        {
            var ligneDevis = DomainObjectFactory.NewObject<LigneDevis>();
            ligneDevis.Entete = devis;
            ligneDevis.TypeLigne = data.Referentiel.CodeLibelles.TypeLigneDevis.ObjInfo;
            DevisFactory.Factory.LoadLignes();
            // LoadLignes refreshes the list first, so with 3 lines loaded the new line gets
            // NumeroOrdre 4.
            ligneDevis.NumeroOrdre = DevisFactory.Factory.LignesData.Count + 1;
            Init(ligneDevis, true);
        }
    }
}
