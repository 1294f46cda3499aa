/*
 * Drives the form that creates a new parc element, from field setup through saving and navigation.
 * Init sets the title and starts LoadPersonnalisation, which builds a property-name to value map
 * from the entity's model, loads the server field rules for the declare operation, and then forces
 * visibility, read-only and required flags by element type. Submit checks required fields, rejects
 * an Appellation already present offline, binds the form into Entity, saves it, copies the model
 * element's property values onto it, saves complements, increments the parent's child count,
 * broadcasts a refresh and opens the new element's sheet. Create builds a new element from a model
 * element and then calls Init, so its prefilled fields reach the form. ComplementsDataSource is
 * loaded lazily by both SaveComplements and Submit when empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using evrenix.mobility.Touch.Cultures;
using dao;
using data;
using core;
using Xamarin.Essentials;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Complements;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Forms;
using static data.Referentiel;

namespace evrenix.mobility.Touch.ViewModels.Parc.FormParc {

    /// <summary>
    /// ViewModel base pour la déclaration d'un parc
    /// </summary>
    public class FormDeclarerParcViewModel : FormParcViewModel {

        /// <summary>
        /// Re-entry guard for Submit: set once validation starts and cleared before each return
        /// that follows, so repeated taps while a submission is running return false at once.
        /// </summary>
        private bool _isSubmiting = false;

        public FormDeclarerParcViewModel() { }
        /// <summary>
        /// Calls base.Init before LoadPersonnalisation so the element passed in is in place when
        /// personalisation reads Entity; the returned task is the base one, and the personalisation
        /// load runs on its own.
        /// </summary>
        public override Task Init(ElementParc dao) {
            Task task = base.Init(dao);
            Title = Trad.creer_equipement.UpperFirstChar();
            LoadPersonnalisation();
            return task;
        }
        
        protected override async Task<bool> LoadPersonnalisation() {
            // Charge la personnalisation
            bool res = await Task.Run(() => {
                var data = new Dictionary<string, string>();
                // Each runtime property of ModelElementParc becomes one entry; with no Entity
                // every value is the empty string, and a null property value also gives the empty
                // string.
                foreach (var property in typeof(ModelElementParc).GetRuntimeProperties()) {
                    string name = property.Name;
                    // On remet l'appelation attendu par le service coté srv.
                    if (name.EndsWith("Id")) name = name.Substring(0, name.Length - "Id".Length);
                    data[name] = (Entity != null) ? property.GetValue(Entity.Model)?.ToString() ?? "" : "";
                }
                
                // The form is made editable before the loaded field rules are applied, so those
                // rules and the overrides below start from an editable state.
                Personnalisation.ReadOnly = false;
                
                // Personalisation must be called before, because external properties are fill after in Entity.AfterLoadReference
                List<PersonnalisationModel> personnalisationFields = LoadPersonnalisation("ElementParc", data, "operation.declarerElementParc.enregistrer");
                Personnalisation.Load(personnalisationFields);

                // When an Article is set, the manufacturer reference and manufacturer are locked
                // and no longer required, since they come with the article.
                if(!string.IsNullOrEmpty(this.Article)) {
                    Personnalisation.ReferenceFabricant.ReadOnly = true;
                    Personnalisation.ReferenceFabricant.Required = false;

                    Personnalisation.Fabricant.ReadOnly = true;
                    Personnalisation.Fabricant.Required = false;
                }

                return true;
            });
            // Base default configurations

            if (res) {
                // Without an entity, a personalisation or an element type, none of the defaults
                // below are applied and the method reports failure.
                if (Entity == null || Personnalisation == null || Entity.TypeElementParc == null) return false;

                if (Entity != null && Entity?.TypeElementParc != null) {
                    // Address and "Sur..." element types have no serial number, manufacturer
                    // reference or installed quantity, so those fields are hidden, locked and made
                    // optional.
                    if (Entity.TypeElementParc.Code.Equals(CodeLibelles.TypeElementParc.CodeSurAdresse) ||
                        Entity.TypeElementParc.Code.Equals(CodeLibelles.TypeElementParc.CodeAdresse) ||
                        Entity.TypeElementParc.Code.Equals(CodeLibelles.TypeElementParc.CodeSurTech) ||
                        Entity.TypeElementParc.Code.Equals(CodeLibelles.TypeElementParc.CodeSurTechTypeEvrenix) ||
                        Entity.TypeElementParc.Code.Equals(CodeLibelles.TypeElementParc.CodeSurTechTypeUser)) {
                        Personnalisation.NumeroSerie.Visible = false;
                        Personnalisation.NumeroSerie.ReadOnly = true;
                        Personnalisation.NumeroSerie.Required = false;
                        
                        Personnalisation.ReferenceFabricant.Visible = false;
                        Personnalisation.ReferenceFabricant.ReadOnly = true;
                        Personnalisation.ReferenceFabricant.Required = false;

                        Personnalisation.QuantiteInstallee.Visible = false;
                        Personnalisation.QuantiteInstallee.ReadOnly = true;
                        Personnalisation.QuantiteInstallee.Required = false;
                    }
                }

                // These defaults apply to every element type and run after the Article block, so
                // Fabricant ends hidden, read-only and required whatever that block set.
                Personnalisation.NoteModele.ReadOnly = false;
                
                Personnalisation.Fournisseur.Visible = false;
                Personnalisation.Fournisseur.ReadOnly = true;
                Personnalisation.Fournisseur.Required = true;
                
                Personnalisation.Fabricant.Visible = false;
                Personnalisation.Fabricant.ReadOnly = true;
                Personnalisation.Fabricant.Required = true;
                
                Personnalisation.Libelle.Required = true;
                
                Personnalisation.NumeroImmo.Visible = false;
                Personnalisation.NumeroImmo.Required = false;
                Personnalisation.NumeroImmo.ReadOnly = true;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads complements first if the list is empty, then binds each non-header complement to
        /// Entity with its type and family before saving; unlike the spare-part form, it saves
        /// every bound complement without checking for modified properties.
        /// </summary>
        public async Task SaveComplements() {

            if ((ComplementsDataSource?.Count ?? 0) == 0) {
                await LoadComplements();
            }

            if (ComplementsDataSource != null) {
                foreach (FormComplementsViewModel complement in ComplementsDataSource.ToList()) {

                    if (complement.IsHeader) continue;

                    // Associer le complément (dao.ProprieteValeur) avec l'objet en cours de modification/création 
                    // on enregistre directement le nouveau compléments
                    complement.BindToEntity(Entity, null, Entity?.TypeElementParc, Entity?.PerspectiveFamille);
                    if (complement.Entity != null) {
                        // pour les propriétés ObjId, seules celles au format CODELIBELLE| sont enregistrées
                        if (complement.Entity.Description?.TypeProprieteId == CodeLibelles.TypePropriete.ObjId.Id
                            && complement.Entity.Description?.Format?.Contains("CODELIBELLE|") != true) continue;
                        complement.Entity.Save();
                    }
                }
            }   
        }

        /// <summary>
        /// Only these six fields are checked; each counts as missing when its personalisation marks
        /// it required and the form value is null or empty, and the first missing one fails the
        /// whole check.
        /// </summary>
        private bool CheckMandatory() {
            if (Personnalisation.Appellation.Required && string.IsNullOrEmpty(Appellation)) return false;
            if (Personnalisation.Note.Required && string.IsNullOrEmpty(Note)) return false;
            if (Personnalisation.NoteModele.Required && string.IsNullOrEmpty(NoteModele)) return false;
            if (Personnalisation.NumeroSerie.Required && string.IsNullOrEmpty(NumeroSerie)) return false;
            if (Personnalisation.ReferenceFabricant.Required && string.IsNullOrEmpty(ReferenceFabricant)) return false;
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;

            return true;
        }

        protected override async Task<bool> Submit() {
            // empeche de spammer le bouton créer
            if (_isSubmiting) return false;
            _isSubmiting = true;

            // IsLoading is bound to the UI, so it is changed through the main thread both here and
            // on each exit below.
            MainThread.BeginInvokeOnMainThread(() => IsLoading = true);
            if (!CheckMandatory()) {
                Toast.Show(Toast.EBadge.Error, Trad.erreur_validation_message.UpperFirstChar());
                MainThread.BeginInvokeOnMainThread(() => IsLoading = false);
                _isSubmiting = false;
                return false;
            }
            
            // Check appellation not already exist
            Filtre appellationFiltre = new Filtre("ElementParc");
            // The offline store is queried for an existing ElementParc with this Appellation; any
            // match stops the submission before anything is written.
            appellationFiltre.AddFiltreAttribute("Appellation", Appellation + "!");
            bool hasParcWithAppellation = data.DataManager.Offline.Has(appellationFiltre, 1);
            if(hasParcWithAppellation) {
                MainThread.BeginInvokeOnMainThread(() => IsLoading = false);
                Toast.Show(Toast.EBadge.Error, Trad.erreur_appellation_parc_deja_existante);
                _isSubmiting = false;
                return false;
            }

            // Copies the form values into Entity; it must run before the save below, otherwise the
            // saved element would lack the user's input.
            BindToEntity();

            // Récupérère les complément qu'on associera au parc (ils seront enregistrés aprés le nouveau parc)
            var complements = new Dictionary<string, FormComplementsViewModel>();
            if ((ComplementsDataSource?.Count ?? 0) == 0) {
                await LoadComplements();
            }
            if (ComplementsDataSource != null) {
                foreach (FormComplementsViewModel complement in ComplementsDataSource.ToList()) {
                    if (complement.IsHeader) {
                        continue;
                    } else complements[complement.DescriptionModel.Code] = complement;
                }
            }
            await Task.Run(async () => {
                // Enregistre le nouveau parc
                if (Entity.HaveChanged) Entity.Save();

                // duplique les propriétés du modèles dans le parc
                if (ComplementsDataSource.Count > 0) {
                    // Only a new element created from a model gets copies: each ProprieteValeur
                    // stored for the model id is cloned with every value field, its description
                    // and its type, then attached to this element's unique id and shape type.
                    if (Entity.ToCreate && Entity.ElementParcModeleId != null) {
                        // Single quotes in the model id are doubled before it is placed inside the
                        // quoted SQL literal.
                        string query = "SELECT * FROM SQLiteModelProprieteValeur WHERE Shapetype = 'ElementParc' AND Identifiant = '" + Entity.ElementParcModeleId.ToString().Replace("'", "''") + "'";
                        List<DomainObject> listeComplementsModel = AbstractSQLOfflineDataManager.Instance.ToolBox.QueryRows("ProprieteValeur", query).ToList();
                        foreach (ProprieteValeur propVal in listeComplementsModel) {
                            ProprieteValeur complement = DomainObjectFactory.NewObject<ProprieteValeur>();
                            complement.Identifiant = Entity.GetUniqueId();
                            complement.Shapetype = Entity.ShapeType;

                            complement.ValeurString = propVal.ValeurString;
                            complement.ValeurInt = propVal.ValeurInt;
                            complement.ValeurBool = propVal.ValeurBool;
                            complement.ValeurId = propVal.ValeurId;
                            complement.ValeurDecimal = propVal.ValeurDecimal;
                            complement.ValeurDate = propVal.ValeurDate;
                            complement.ValeurTexte = propVal.ValeurTexte;

                            complement.Description = propVal.Description;
                            complement.TypeElementParc = propVal.TypeElementParc;
                            complement.Save();

                        }
                    }

                    SaveComplements();
                }

            });


            // Update le père (son nombre de fils)
            await Task.Run(() => {
                // The parent record is reloaded from the offline store, marked as needing its
                // children reloaded, and appended back with its child count raised.
                if (!string.IsNullOrEmpty(Entity.PereId)) {
                    ElementParc pere = DataManager.Offline.GetObject<ElementParc>("ElementParc", Entity.PereId);
                    if (pere != null) {
                        pere.FilsLoaded = false;
                        (pere.Model as ModelElementParc).FilsCount = (pere.FilsCount < 0) ? 1 : pere.FilsCount + 1;
                        DataManager.Offline.Append("ElementParc", pere);
                    }
                }
            });
            
            // Listeners of "refresh_ELEMENT_PARC" are told a parc element was created so they can
            // reload their lists.
            MessagingCenter.Send((ViewModelBase)this, "refresh_ELEMENT_PARC");

            MainThread.BeginInvokeOnMainThread(() => IsLoading = false);

            string libelleAppellation = Entity.Libelle.UpperFirstChar() + " (" + Entity.Appellation + ")";
            Toast.Show(Toast.EBadge.Success, string.Format(Trad.succes_creation_parc.UpperFirstChar(), libelleAppellation));

            // The element is read back from the offline store; if found, its sheet replaces this
            // form, otherwise an error toast points to the log and the form is closed.
            var parc = DataManager.Offline.GetObject<ElementParc>("ElementParc", Entity.GetUniqueId());
            if (parc != null) {
                AbstractAppManager.Instance.PresentContentPageAndRemoveCurrentPage<FicheParcViewModel>(parc, true);
            } else {
                Toast.Show(Toast.EBadge.Error, evrenix.mobility.Engine.Cultures.Trad.erreur_creation_parc_consulter_journal.UpperFirstChar() ?? "");
                Back();
            }

            _isSubmiting = false;
            return true;
        }

        /// <summary>
        /// Returns without doing anything unless the parent is an ElementParc; the new element
        /// becomes ObjReparable when the parent is either reparable type, otherwise ObjTechMachine.
        /// </summary>
        public async void Create(DomainObject parentObject) {
            if (!(parentObject is ElementParc)) return;


            ElementParc parentParcModele = parentObject as ElementParc;
            

            ElementParc parc = DomainObjectFactory.NewObject<ElementParc>();
            if (parentParcModele.TypeElementParc != null && (parentParcModele.TypeElementParc == CodeLibelles.TypeElementParc.ObjReparable || parentParcModele.TypeElementParc == CodeLibelles.TypeElementParc.ObjReparableTypeUser)) {
                parc.TypeElementParc = CodeLibelles.TypeElementParc.ObjReparable;
            } else {
                parc.TypeElementParc = CodeLibelles.TypeElementParc.ObjTechMachine;
            }
            // The parent and address come from the element currently held by the parc factory, not
            // from the model passed in; the address is copied only when that element exists.
            parc.Pere = ParcFactory.Factory.Entity;
            if (ParcFactory.Factory.Entity != null) parc.Adresse = ParcFactory.Factory.Entity.Adresse;

            // Préremplir datasource pour éviter déclanchage vers le srv
            if (parentParcModele != null) {
                parc.Libelle = parentParcModele.Libelle;
                parc.NoteModele = parentParcModele.NoteModele;
                parc.Note = parentParcModele.Note;
                // The model id links the new element to its model, which Submit uses to copy the
                // model's property values after the first save.
                parc.ElementParcModeleId = parentParcModele.Id;
                parc.ReferenceFabricant = parentParcModele.ReferenceFabricant;
                parc.Fabricant = parentParcModele.Fabricant;
                parc.FilsCount = 9999;
            }
            await Init(parc);
        }
    }
}
