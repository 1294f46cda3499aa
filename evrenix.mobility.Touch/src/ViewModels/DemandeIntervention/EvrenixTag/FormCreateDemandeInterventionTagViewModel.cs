/*
 * Creates a new intervention request, or takes one that is passed in. Its state lives in the base
 * view model's Entity and in the date/time view properties. The user picks an equipment element
 * either through the tree picker or by scanning a barcode, and AssignParc copies its stop data
 * into the form. Submit checks mandatory fields and date order, fills the maintenance type,
 * requester and stop time, saves the entity and its photos, and replaces the "created" status with
 * the configured default. After saving, it either opens the complements page with this same
 * instance or goes straight to ContinuerSubmit. SaveComplements, called from that complements
 * page, ends in ContinuerSubmit too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using Xamarin.Essentials;
using service;
using tools;
using dao;
using data;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Complements;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.DemandeIntervention;
using evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag;
using evrenix.mobility.Touch.ViewForms.DemandeIntervention.EvrenixTag.FormDemandeInterventionTag;
using evrenix.mobility.Touch.ViewForms.Parc;
using System.Windows.Input;
using Xamarin.Forms;
using evrenix.mobility.Touch.ViewModels.Parc;
using evrenix.mobility.UIKit.Dialogs;
using engine;

namespace evrenix.mobility.Touch.ViewModels.DemandeIntervention.EvrenixTag
{
    using CodeLibelle = dao.CodeLibelle;
    /// <summary>
    /// Both the creation form and the complements page use this view model as their BindingContext,
    /// so the fields set while the first page is open are still there on the second.
    /// </summary>
    public class FormCreateDemandeInterventionTagViewModel : FormDemandeInterventionTag.FormDemandeInterventionTagViewModel
    {
        /// <summary>
        /// Set while Submit runs so the view can show a busy state, and reset before the entity is
        /// saved.
        /// </summary>
        private bool _isSubmitting = false;
        private bool _isParcVisible = false;
        private bool _hasModifications = false;
        /// <summary>
        /// Both this field and the next are set in Init from the default-status personalization
        /// option.
        /// </summary>
        private bool _buttonIconVisibility = false;
        private string _buttonName = "";
        /// <summary>
        /// Set by AssignParc and cleared by ClearParc. It stays null until an equipment element is
        /// chosen.
        /// </summary>
        private ElementParc _parcEntity = null;
        private ObservableCollection<MediaModel> _takenPicturesDataSource = new ObservableCollection<MediaModel>();
        private ObservableCollectionFast<FormComplementsViewModel> _complementsDataSource = new ObservableCollectionFast<FormComplementsViewModel>();
        private bool _isComplementsObligatoire = false;
        private bool _hasModificationComplements = false;
        private bool _isComplementsLoading = false;
        private List<ModelItem> _natureTechniqueDataSource = new List<ModelItem>();

        private TimeSpan _heureArret;
        private DateTime _dateArret;
        private TimeSpan _heureArretParc;
        private DateTime _dateArretParc;
        private DateTime _dateDebutDemandeView = default(DateTime);
        private DateTime _dateFinDemandeView = default(DateTime);
        private TimeSpan _heureDebutDemandeView = default(TimeSpan);
        private TimeSpan _heureFinDemandeView = default(TimeSpan);
        private bool _isAlerteArretVisible = false;
        private bool _isAlerteArretDateHeureEnabled = true;
        private bool _isAlerteArretDateHeureVisible = false;
        private bool _alerteArretParc = false;

        /// <summary>
        /// Always true. ContinuerSubmit passes it to the detail view model it opens.
        /// </summary>
        public override bool CreationMode { get => true; }
        public bool IsSubmitting { get { return _isSubmitting; } set { SetProperty(ref _isSubmitting, value); } }
        public ICommand AddParcCommand { get; set; }
        public ICommand ScanParcCommand { get; set; }
        public ICommand ClearParcCommand { get; set; }
        public ICommand SaveComplementsCommand { get; private set; }

        public bool IsParcVisible { get => _isParcVisible; set => SetProperty(ref _isParcVisible, value); }
        public bool HasModifications { get => _hasModifications; set => SetProperty(ref _hasModifications, value); }
        public bool ButtonIconVisibility { get => _buttonIconVisibility; set => SetProperty(ref _buttonIconVisibility, value); }
        public string ButtonName { get => _buttonName; set => SetProperty(ref _buttonName, value); }
        public ElementParc ParcEntity { get => _parcEntity; set => SetProperty(ref _parcEntity, value); }
        public bool IsComplementsObligatoire { get => _isComplementsObligatoire; set => SetProperty(ref _isComplementsObligatoire, value); }
        /// <summary>
        /// Each command wraps a private method. Saving complements from the command always shows
        /// the success toast.
        /// </summary>
        public FormCreateDemandeInterventionTagViewModel()
        {
            AddParcCommand = new Command(AddParc);
            ScanParcCommand = new Command(ScanParc);
            ClearParcCommand = new Command(ClearParc);
            SaveComplementsCommand = new Command(() => SaveComplements(true));
        }

        /// <summary>
        /// When no entity is given, a new one is built on a background thread by Create. base.Init
        /// must run before BindToView because BindToView reads Entity. For example, when the option
        /// equals "DIENVOYEE", the icon is shown and the label reads envoyer; any other value,
        /// including empty, hides the icon and uses enregistrer.
        /// </summary>
        public virtual async void Init(dao.DemandeIntervention dao)
        {
            if (dao == null)
            {
                dao = await Create();
            }
            Title = Trad.demande_itv.UpperFirstChar();
            ButtonIconVisibility = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.statutDefautDI") == "DIENVOYEE";
            ButtonName = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.statutDefautDI") == "DIENVOYEE" ? Trad.envoyer : Trad.enregistrer;
            base.Init(dao);
            BindToView();
        }

        /// <summary>
        /// Splits the start and end timestamps into separate date and time parts for the pickers.
        /// With a null Entity they fall back to DateTime.MinValue and zero. Empty nature or
        /// priority codes show the "select" placeholder text instead of a label.
        /// </summary>
        public override void BindToView()
        {
            base.BindToView();
            DateDebutDemandeView = Entity?.DebutDemande.Date ?? DateTime.MinValue;
            HeureDebutDemandeView = Entity?.DebutDemande.TimeOfDay ?? TimeSpan.Zero;

            DateFinDemandeView = Entity?.FinDemande.Date ?? DateTime.MinValue;
            HeureFinDemandeView = Entity?.FinDemande.TimeOfDay ?? TimeSpan.Zero;
            NatureTechniqueLibelle = string.IsNullOrEmpty(NatureTechnique) ? Trad.select_nature_technique.UpperFirstChar() : NatureTechniqueLibelle;
            PrioriteLibelle = string.IsNullOrEmpty(Priorite) ? Trad.select_priorite.UpperFirstChar() : PrioriteLibelle;
        }

        /// <summary>
        /// Runs on a background thread and builds a name-to-value map from every runtime property
        /// of ModelDemandeIntervention. That map drives the field-level personalization loaded into
        /// Personnalisation. Any exception returns false and leaves what was loaded so far
        /// unchanged.
        /// </summary>
        private async Task<bool> LoadPersonnalisation()
        {
            return await Task.Run(() =>
            {
                try
                {
                    Personnalisation.ReadOnly = false;
                    Dictionary<String, String> param = new Dictionary<String, String>();
                    foreach (var attribute in (typeof(ModelDemandeIntervention)).GetRuntimeProperties())
                    {
                        String attrName = attribute.Name;
                        // A trailing "Id" is removed, so for example a property named "ParcId"
                        // becomes the key "Parc".
                        if (attrName.EndsWith("Id"))
                        {
                            attrName = attrName.Substring(0, attrName.Length - 2);
                        }
                        // Values are read from Entity.Model as strings. A null entity or a null
                        // value gives "". If two properties map to the same key, the one
                        // enumerated later overwrites the earlier one.
                        param[attrName] = Entity != null ? attribute.GetValue(Entity.Model)?.ToString() ?? "" : "";
                    }
                    var list = LoadPersonnalisation("DemandeIntervention", param, "");
                    Personnalisation.Load(list);
                    return true;
                }
                catch
                {
                    return false;
                }
            });
        }

        /// <summary>
        /// Load runs first. The next two calls start background tasks, and their results are not
        /// used here.
        /// </summary>
        public void LoadData()
        {
            Load(false);
            LoadPersonnalisation();
            LoadPriorites();
        }

        /// <summary>
        /// Returns the priority code/label list, read from Sync on a background thread.
        /// </summary>
        public async Task<List<CodeLibelle> > LoadPriorites()
        {
            return await Task<List<CodeLibelle> >.Run(() => Sync.GetCodesLibelle(SCodeClasse.CL_PRIORITE_ITV));
        }

        /// <summary>
        /// Resets the element ID, label and entity together with every stop-alert flag, so no stop
        /// warning stays visible once the element is removed.
        /// </summary>
        private void ClearParc()
        {
            this.Parc = string.Empty;
            ParcLibelle = string.Empty;
            IsParcVisible = false;
            ParcEntity = null;
            IsAlerteArretDateHeureVisible = false;
            IsAlerteArretVisible = false;
            AlerteArretParc = false;
            AlerteArret = false;
        }

        /// <summary>
        /// Returns false and changes nothing when parc is null. Otherwise it copies the element
        /// into the form and always returns true.
        /// </summary>
        private bool AssignParc(ElementParc parc)
        {
            if (parc != null)
            {
                // When online, the market rate and its date are refreshed from the server before
                // they are copied. Offline, the values already in the element are used.
                if (EvrenixServices.CanConnect)
                {
                    Filtre f = new Filtre("ElementParc");
                    f.AddFiltreAttribute("CodeParc", parc.CodeParc);
                    var list = DataManager.Online.GetObjects(f).OfType<ElementParc>().Where(x => x == parc);
                    if (list.Any())
                    {
                        var p = list.First() as ElementParc;
                        parc.TauxMarche = p.TauxMarche;
                        parc.DateTauxMarche = p.DateTauxMarche;
                    }
                }

                ParcEntity = parc;
                this.Parc = parc.Id;
                ParcLibelle = parc.Libelle;
                // A market rate of exactly 0 turns the stop alert on, and any other value turns it
                // off.
                AlerteArretParc = parc.TauxMarche == 0 ? true : false;
                AlerteArret = AlerteArretParc;
                DateArretView = parc.DateTauxMarche.Date;
                HeureArretView = parc.DateTauxMarche.TimeOfDay;
                // The element's own stop date and time are also kept apart from the editable view
                // values. Submit uses them as the earliest stop time it will accept.
                DateArretParc = DateArretView;
                HeureArretParc = HeureArretView;
                IsAlerteArretVisible = true;
                IsAlerteArretDateHeureVisible = true;
                // The stop date and time are shown but cannot be edited once an element is
                // assigned.
                IsAlerteArretDateHeureEnabled = false;


                // For example, a label "Pompe" with appellation "P1" is shown as "Pompe (P1)".
                if (!string.IsNullOrEmpty(ParcEntity.Appellation))
                {
                    ParcLibelle += string.Format(" ({0})", ParcEntity.Appellation);
                }

                IsParcVisible = !string.IsNullOrEmpty(this.Parc);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the equipment tree picker with ParcSelected as its selection callback. The page
        /// push is sent to the main thread.
        /// </summary>
        private void AddParc()
        {
            ArboParcViewModel vm = new ArboParcViewModel();
            vm.Init(null, null, null, null, null, true, false, false, ParcSelected, null, Trad.intervention.ToUpper(), Trad.selection_parc.UpperFirstChar());
            ArboParcView view = new ArboParcView { BindingContext = vm };
            Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
        }

        /// <summary>
        /// Permet de vérifier si on peut saisir une DI sur le parc
        /// </summary>
        private bool ParcSelected(DomainObject entity)
        {
            // The callback expects the picked DomainObject to be an ElementParc.
            ElementParc parc = entity as ElementParc;

            // Selection is accepted only when all of these hold: the element does not forbid
            // interventions, its code is present and does not end in "0000", and its type is
            // present and is not the "sur adresse" type. For example, a code ending in "0000" is
            // refused.
            if (!parc.InterdireSaisieITV && parc.CodeParc != null && !parc.CodeParc.EndsWith("0000") && parc.TypeElementParc != null && parc.TypeElementParc.Code != (data.Referentiel.CodeLibelles.TypeElementParc.CodeSurAdresse)) //on peut saisir une DI sur l'élément de parc
            {
                // Assigning the element and leaving the picker are queued on the main thread, so
                // true is returned before they run.
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                {
                    AssignParc(parc);
                    AbstractAppManager.Instance.Back(true);
                });
                return true;
            }
            else // on ne peut pas saisir de DI sur l'élément de parc
            {
                UserDialogs.Instance.Toast(Trad.creation_di_interdite.UpperFirstChar());
                return false;
            }
        }

        /// <summary>
        /// On a virtual device, a fixed CODABAR value is sent straight to OnScannerParc. On real
        /// hardware, the scanner callback passes on the scanned content and format. Both paths run
        /// OnScannerParc through BackgroundWork.
        /// </summary>
        private void ScanParc()
        {
            if (DeviceInfo.DeviceType == DeviceType.Virtual)
            {
                AppManagerAccess.Manager.BackgroundWork(() =>
                {
                    OnScannerParc("0010005M00020001", "CODABAR");
                });
            }
            else
            {
                AppManagerAccess.Manager.Scanner(
                    (string content, string barcodeFormat) =>
                    {
                        AppManagerAccess.Manager.BackgroundWork(() =>
                        {
                            OnScannerParc(content, barcodeFormat);
                        });
                    }, null
                );
            }
        }

        /// <summary>
        /// QR_CODE and CODABAR are handled here, CODE_39, CODE_128 and EAN_13 go to Scanner2DParc,
        /// and any other format returns false. Any exception is logged as FATAL and the method
        /// returns false.
        /// </summary>
        private bool OnScannerParc(string contents, string format)
        {
            try
            {
                if (format == "QR_CODE" || format == "CODABAR")
                {
                    // lire l'objet DomainObject
                    DomainObject obj;
                    // Content containing "ShapeType" is read as a serialized object. Only an
                    // ElementParc is looked up, by its Id and with the second argument set to
                    // true. Any other shape falls through to the false return below without a
                    // message.
                    if (contents.Contains("ShapeType")) // si c'est un json qui contient l'objet
                    {
                        obj = DomainObjectFactory.GetObject(contents);
                        if (obj != null)
                        {
                            if (obj.ShapeType == "ElementParc")
                            {
                                Diagnostic.Log(Diagnostic.ELevelLog.INFO, "OnScannerResult", "Scan sur parc", null, true);

                                ElementParc p = ParcFactory.Factory.RechercheParc(obj.Id, true);
                                if (p != null)
                                {
                                    AssignParc(p);
                                    return true;
                                }
                                Diagnostic.Log(Diagnostic.ELevelLog.WARN, "OnScannerResult", $"Le parc {obj.Id} n'a pas été récupéré", null, true);
                                UserDialogs.Instance.Toast(Trad.erreur_parc_non_recupere.UpperFirstChar());
                                return false;
                            }
                        }
                        else
                        {
                            Diagnostic.Log(Diagnostic.ELevelLog.WARN, "OnScannerResult", $"Entité non récupérable", null, true);
                            UserDialogs.Instance.Toast($"{Trad.entite_non_traitee_appli.UpperFirstChar()} : {contents}");
                        }
                        return false;
                    }

                    // code barre numérique
                    if (string.IsNullOrEmpty(contents)) return false;
                    // Plain content is used directly as the code for the lookup, with the second
                    // argument set to false.
                    ElementParc parc = ParcFactory.Factory.RechercheParc(contents, false);
                    if (parc != null)
                    {
                        AssignParc(parc);
                        return true;
                    }
                    Diagnostic.Log(Diagnostic.ELevelLog.WARN, "OnScannerResult", "Le parc n'a pas été récupéré", null, true);
                    UserDialogs.Instance.Toast(Trad.erreur_parc_non_recupere.UpperFirstChar());
                    return false;
                }
                else if ((format == "CODE_39" || format == "CODE_128" || format == "EAN_13") && !string.IsNullOrEmpty(contents)) //code 2D
                {
                    Scanner2DParc(contents);
                }
            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.FATAL, "OnScannerResult", ex.StackTrace, ex, true);
            }
            return false;
        }

        /// <summary>
        /// The content is first tried as a serialized object and its Id is used when present.
        /// Otherwise the raw content is taken as the code. When nothing is found, the toast is
        /// raised on the main thread.
        /// </summary>
        protected void Scanner2DParc(string contents)
        {
            DomainObject dom = DomainObjectFactory.GetObject(contents);
            string code = (dom != null && !string.IsNullOrEmpty(dom.Id)) ? dom.Id : contents;
            ElementParc d = ParcFactory.Factory.RechercheParc(code, false);
            if (d != null)
            {
                AssignParc(d);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() => UserDialogs.Instance.Toast(Trad.code_non_reconnu.UpperFirstChar()));
            }
        }

        /// <summary>
        /// If the cast throws, the fresh empty CodeLibelle is kept and its Id is stored. A null
        /// argument casts to null, which sets a null code and the placeholder label.
        /// </summary>
        public override bool SelectNature_Callback(object o)
        {
            CodeLibelle dao = DomainObjectFactory.NewObject<CodeLibelle>();
            try
            {
                dao = (CodeLibelle)o;
            }
            catch (Exception ex)
            {
                Diagnostic.Log(Diagnostic.ELevelLog.WARN, nameof(SelectNature_Callback), ex.Message, ex, true);
            }
            NatureTechnique = dao?.Id;
            NatureTechniqueLibelle = string.IsNullOrEmpty(dao?.Libelle ?? "") ? Trad.select_nature_technique.UpperFirstChar() : dao?.Libelle;
            return true;
        }

        /// <summary>
        /// A null argument clears the code. A non-null argument that is not a CodeLibelle leaves
        /// the current code as it is. The form is marked as modified in every case.
        /// </summary>
        public override bool SelectPriorite_Callback(object o)
        {
            if (o == null)  Priorite = string.Empty;
            CodeLibelle dao = DomainObjectFactory.NewObject<CodeLibelle>();
            if (o is CodeLibelle)
            {
                dao = o as CodeLibelle;
                Priorite = dao.Id;
            }
            PrioriteLibelle = string.IsNullOrEmpty(Priorite) ? Trad.select_priorite.UpperFirstChar() : dao.Libelle;
            HasModifications = true;
            return true;
        }

        /// <summary>
        /// Nothing is saved, and no navigation happens, when the mandatory complements check fails.
        /// ContinuerSubmit runs even when the complements list is null.
        /// </summary>
        public void SaveComplements(Boolean showToast = true)
        {
            if (!CheckMandatoryComplements(true)) return;

            // enregistrement
            if (ComplementsDataSource != null)
            {
                // The loop works on a copy of the list, so changes to the bound collection during
                // saving do not disturb it.
                foreach (FormComplementsViewModel vm in ComplementsDataSource.ToList())
                {
                    // Header rows carry no value and are skipped. Every other row is bound to
                    // Entity, and only rows with modified properties are saved.
                    if (vm.IsHeader) continue;

                    vm.BindToEntity(Entity);
                    if (vm.Entity != null && vm.Entity.ModifiedProperty.Count > 0)
                    {
                        // Object-reference properties are skipped unless their format contains
                        // "CODELIBELLE|".
                        if(vm.Entity.Description?.TypeProprieteId == data.Referentiel.CodeLibelles.TypePropriete.ObjId.Id && vm.Entity.Description?.Format?.Contains("CODELIBELLE|") != true)
                        {
                            continue;
                        }
                        vm.Entity.Save();
                    }
                }
                HasModificationComplements = false;
                if (showToast)
                {
                    Toast.Show(Toast.EBadge.SUCCESS, Trad.modifications_enregistrees.UpperFirstChar());
                }
            }
            ContinuerSubmit();
        }

        /// <summary>
        /// Builds the new request on a background thread: start time set to now, the factory's
        /// default maintenance type (or CORR when there is none), and the "created" status. The
        /// entity is registered as the factory's persistent object.
        /// </summary>
        private async Task<dao.DemandeIntervention> Create()
        {
            return await Task.Run<dao.DemandeIntervention>(() =>
            {
                global::dao.DemandeIntervention dao = DomainObjectFactory.NewObject<global::dao.DemandeIntervention>();
                dao.DebutDemande = DateTime.Now;
                dao.TypeMaintenance = DemandeInterventionFactory.Factory.getTypeMaintenanceDefaut();
                if (dao.TypeMaintenance == null)
                {
                    dao.TypeMaintenance = data.Referentiel.CodeLibelles.TypeMaintenance.ObjCORR;
                }
                dao.Statut = data.Referentiel.Statuts.DemandeIntervention.ObjCreee;
                ((BaseFactory)DemandeInterventionFactory.Factory).Persistent = dao;
                return dao;
            });
        }

        /// <summary>
        /// Checks only the fields that the loaded personalization marks as required. An end date
        /// with a year of 1901 or earlier counts as empty, so DateTime.MinValue (year 1) fails.
        /// </summary>
        private bool CheckMandatory()
        {
            if (Personnalisation.Libelle.Required && string.IsNullOrEmpty(Libelle)) return false;
            if (Personnalisation.DescriptifDemande.Required && string.IsNullOrEmpty(DescriptifDemande)) return false;
            if (Personnalisation.NatureTechnique.Required && string.IsNullOrEmpty(NatureTechnique)) return false;
            if (Personnalisation.Priorite.Required && string.IsNullOrEmpty(Priorite)) return false;
            if (Personnalisation.FinDemande.Required && FinDemande.Year <= 1901) return false;
            return true;
        }

        /// <summary>
        /// Steps in order: validate, copy the view into Entity, override the fields, save, attach
        /// photos, apply the default status, then move on to complements or the detail page. Each
        /// validation failure clears the busy flag and shows an error toast.
        /// </summary>
        protected override async Task<bool> Submit()
        {
            MainThread.BeginInvokeOnMainThread(() => IsSubmitting = true);
            if (!CheckMandatory())
            {
                MainThread.BeginInvokeOnMainThread(() => IsSubmitting = false);
                Toast.Show(Toast.EBadge.ERROR, Trad.erreur_validation_message.UpperFirstChar());
                return false;
            }

            // Applies only when both dates are set. For example, a start on the 12th with an end
            // on the 10th is refused.
            if (!EvrenixUtils.IsEmpty(DateDebutDemandeView) && !EvrenixUtils.IsEmpty(DateFinDemandeView))
            {
                if (DateDebutDemandeView > DateFinDemandeView && !EvrenixUtils.IsEmpty(DateFinDemandeView))
                {
                    MainThread.BeginInvokeOnMainThread(() => IsSubmitting = false);
                    Toast.Show(Toast.EBadge.ERROR, Trad.erreur_date_debut_superior_date_fin.UpperFirstChar());
                    return false;
                }
            }

            // The entered stop time may not be earlier than the element's stop time. On the same
            // day the times are compared: with the element at 10:00, an entry of 09:30 is refused.
            if(!EvrenixUtils.IsEmpty(DateArretView) && !EvrenixUtils.IsEmpty(DateArretParc))
            {
                if (DateArretView < DateArretParc)
                {
                    MainThread.BeginInvokeOnMainThread(() => IsSubmitting = false);
                    Toast.Show(Toast.EBadge.ERROR, Trad.erreur_date_arret_superior_date_arret_bo.UpperFirstChar());
                    return false;
                }

                if (DateArretView == DateArretParc)
                {
                    if (HeureArretView < HeureArretParc)
                    {
                        MainThread.BeginInvokeOnMainThread(() => IsSubmitting = false);
                        Toast.Show(Toast.EBadge.ERROR, Trad.erreur_date_arret_superior_date_arret_bo.UpperFirstChar());
                        return false;
                    }
                }
            }

            // Must come before the overrides below, or binding would overwrite them.
            BindToEntity();

            // get type/sous-type de maintenance par codes ex: typemaintenance = CM ou NP ; sousTypeMaintenance= CM.12.0
            string codeType = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.typeMaintenanceDI");
            // Only the first two dot-separated parts are used. For "CM.12", the type key is the
            // type class plus "#CM" and the sub-type key is the sub-type class plus "#12". For
            // "CM", only the type is set.
            if (!string.IsNullOrEmpty(codeType))
            {
                var tab = codeType.Split(new Char[] { '.' });
                Entity.TypeMaintenance = DomainObjectFactory.GetObject<CodeLibelle>(SCodeClasse.CL_TYPE_MAINTENANCE + "#" + tab[0]);
                if(tab.Length > 1)
                {
                    string codeSousType = tab[1];
                    if (!string.IsNullOrEmpty(codeSousType))
                    {
                        Entity.SousTypeMaintenance = DomainObjectFactory.GetObject<CodeLibelle>(SCodeClasse.CL_SUB_TYPE_MAINTENANCE + "#"+ codeSousType);
                    }
                }
            }
            // If the code lookup fails, or no type was set, CORR is used and the sub-type is
            // cleared so the two stay consistent.
            if (Entity.TypeMaintenance == null)
            {
                Entity.TypeMaintenance = data.Referentiel.CodeLibelles.TypeMaintenance.ObjCORR;
                Entity.SousTypeMaintenance = null;
            }
            if (Entity.Demandeur == null) Entity.Demandeur = Sync.Engine.CurrentUser;
            Entity.CodeParc = Entity.Parc?.CodeParc;
            // The date part comes from the date picker and the time from the time picker. For
            // example, a picked day with 14:30 becomes that day at 14:30.
            Entity.DateHeureMarcheArret = DateArretView;
            Entity.DateHeureMarcheArret = Entity.DateHeureMarcheArret.Date.Add(HeureArretView);
            MainThread.BeginInvokeOnMainThread(() => IsSubmitting = false);
            // When saving fails, the method returns false and skips the photos, status and
            // navigation.
            if (Entity.Save())
            {
                ((BaseFactory)DemandeInterventionFactory.Factory).Persistent = Entity;

                // photos jointes
                foreach (MediaModel model in TakenPicturesDataSource)
                {
                    // Each photo in TakenPicturesDataSource is attached to the saved request.
                    DemandeInterventionFactory.Factory.AjouterPhoto(Entity, model.Path, string.Empty, false, true);
                }

                // en création de demande
                if (Entity.GetUniqueId().Contains("-") && Entity.StatutId == data.Referentiel.Statuts.DemandeIntervention.CodeCreee)
                {
                    // récupérer le statut de configuration par défaut
                    string statutDefautId = ConfigurationManagerAccess.Manager.GetPersonnalisation("option.intervention.statutDefautDI");
                    // An empty option falls back to the "sent" status code. A code that resolves
                    // to no status falls back to the "sent" status object.
                    if(string.IsNullOrEmpty(statutDefautId)) // par défaut => demande envoyée
                    {
                        statutDefautId = data.Referentiel.Statuts.DemandeIntervention.CodeEnvoyee;
                    }
                    Statut statut = StatutHelper.GetObject(statutDefautId); 
                    if(statut == null)
                    {
                        statut = data.Referentiel.Statuts.DemandeIntervention.ObjEnvoyee;
                    }
                    Entity.Statut = statut;
                    Entity.SousStatut = null;
                    // The second save runs only when the status change actually changed the
                    // entity.
                    if (Entity.HaveChanged) Entity.Save();
                }

                // chargement des compléments s'ils n'ont pas encore été générés
                if ((ComplementsDataSource?.Count ?? 0) == 0)
                {
                    // Complements are loaded only once, so values already entered are kept if
                    // Submit runs again.
                    await LoadComplements();
                }

                // redirection vers les compléments si contrôles == false
                if (!CheckMandatoryComplements(false))
                {
                    // This flag makes Back refuse to leave until the complements are saved.
                    IsComplementsObligatoire = true;
                    Title = Trad.complements;
                    // The creation page is removed when it is on top of the stack, so going back
                    // from the complements page does not return to it.
                    if (Application.Current.MainPage.Navigation.NavigationStack.Last() is FormCreateDemandeInterventionTagView)
                    {
                        Application.Current.MainPage.Navigation.RemovePage(Application.Current.MainPage.Navigation.NavigationStack.Last());
                    }
                    // This same instance is bound, so SaveComplements there reads Entity and then
                    // calls ContinuerSubmit.
                    FormComplementsDemandeInterventionTagView view = new FormComplementsDemandeInterventionTagView { BindingContext = this };
                    Device.BeginInvokeOnMainThread(async () => await App.CurrentPage.Navigation.PushAsync(view));
                }
                else
                {
                    ContinuerSubmit();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the detail page for the saved entity in creation mode, then removes the entry
        /// second from the top of the navigation stack so the detail page takes the place of the
        /// page below it. It always returns true.
        /// </summary>
        protected async Task<bool> ContinuerSubmit()
        {
            Toast.Show(Toast.EBadge.SUCCESS, Trad.demande_enregistre.UpperFirstChar());
            FicheDemandeInterventionTagViewModel vm = new FicheDemandeInterventionTagViewModel();
            vm.Init(Entity, CreationMode);
            FicheDemandeInterventionTagView view = new FicheDemandeInterventionTagView();
            view.BindingContext = vm;
            Device.BeginInvokeOnMainThread(() => {
                App.CurrentPage?.Navigation?.PushAsync(view);
                App.CurrentPage?.Navigation.RemovePage(App.CurrentPage?.Navigation.NavigationStack[App.CurrentPage.Navigation.NavigationStack.Count - 2]);
            });
                
            return true;
        }

        /// <summary>
        /// While mandatory complements are pending, leaving is blocked with an error toast.
        /// Otherwise the base behaviour runs.
        /// </summary>
        protected override void Back()
        {
            if (IsComplementsObligatoire)
            {
                Toast.Show(Toast.EBadge.ERROR, Trad.error_saisie_complements_obligatoire.UpperFirstChar());
                return;
            }
            base.Back();
        }
    }
}
