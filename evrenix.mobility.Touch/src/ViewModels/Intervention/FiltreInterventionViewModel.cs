/*
 * Lets the user choose which intervention, task and reading statuses to show, keeping each choice
 * as a delimited string of status codes. Init loads a saved local filter, picked by whether the
 * main or the sub-intervention list is being filtered, or falls back to having every code
 * selected. LoadData then turns those strings into grouped switch items whose checked state is a
 * substring test. ChangeFilterCommand toggles a code in the matching string through reflection,
 * and SubmitFilterCommand saves the filter, passes the combined strings to the callback given to
 * Init and navigates back. Init must run before LoadData, since LoadData reads the strings Init
 * fills.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;
using core;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using data;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    [SelectionModal]
    public class FiltreInterventionViewModel : ViewModelBase
    {
        /// <summary>
        /// Storage keys of the saved local filter; Init and SubmitFilter pick one by
        /// _isItvPrincipale, so the main and sub-intervention lists keep separate filters.
        /// </summary>
        public static string ID_FILTRE_ITV = "filtreLocalInterventionViewModel";
        public static string ID_FILTRE_SOUS_ITV = "filtreLocalSousInterventionViewModel";

        public static string ID_TACHE_A_FAIRE => Referentiel.Statuts.TacheIntervention.CodeAFaire;

        public static string ID_TACHE_FAIT => Referentiel.Statuts.TacheIntervention.CodeFait;

        public static string ID_TACHE_NON_FAIT => Referentiel.Statuts.TacheIntervention.CodeNonFait;

        /// <summary>
        /// Intervention and reading codes are fixed literals, while task codes come from the
        /// reference data; ChangeFilter routes a code to its string by the code's prefix.
        /// </summary>
        public static string ID_ITV_NON_TERM => "ITVNONTERMIN";

        public static string ID_ITV_TERM => "ITVTERMIN";

        public static string ID_RELEVE_FAIT => "RELEVEFAIT";

        public static string ID_RELEVE_NON_FAIT => "RELEVENONFAIT";

        private ObservableCollectionFast<FiltreModel> _filtreDataSource = new ObservableCollectionFast<FiltreModel>();

        /// <summary>
        /// Init overwrites this, and its parameter defaults to false.
        /// </summary>
        private bool _isItvPrincipale = true;

        private ActionCallBack<string> _callBack;
        public string FiltreIntervention { get; set; }
        public string FiltreTache { get; set; }
        public string FiltreReleve { get; set; }
        /// <summary>
        /// Only read here, as the fourth comma-separated part of the string sent to the callback.
        /// </summary>
        public string FiltreTypeTache { get; set; }
        public Filtre FiltreLocal { get; set; }
        public ObservableCollectionFast<FiltreModel> FiltreDataSource { get => _filtreDataSource; set => SetProperty(ref _filtreDataSource, value); }
        public ICommand SubmitFilterCommand { get; private set; }
        public ICommand ChangeFilterCommand { get; private set; }
        public FiltreInterventionViewModel()
        {
            SubmitFilterCommand = new Xamarin.Forms.Command(SubmitFilter);
            ChangeFilterCommand = new Xamarin.Forms.Command<string>(ChangeFilter);
        }

        public System.Threading.Tasks.Task Init(ActionCallBack<string> callback, bool isItvPrincipale = false)
        {
            var task = base.Init();

            _isItvPrincipale = isItvPrincipale;
            // A saved filter supplies all three strings; its attributes are indexed directly by
            // the names SubmitFilter writes.
            FiltreLocal = DomainObjectFactory.GetLocalFiltre(_isItvPrincipale ? ID_FILTRE_ITV : ID_FILTRE_SOUS_ITV);
            if (FiltreLocal != null)
            {
                FiltreIntervention = FiltreLocal.Attributes["intervention_statuts"].Value;
                FiltreTache = FiltreLocal.Attributes["taches_statuts"].Value;
                FiltreReleve = FiltreLocal.Attributes["releves_statuts"].Value;
            }
            else
            {
                // The defaults select every code, joined by "|"; for sub-interventions the
                // intervention group is not shown, so its string starts empty.
                FiltreIntervention = _isItvPrincipale ? ID_ITV_NON_TERM + "|" + ID_ITV_TERM : string.Empty;
                FiltreTache = ID_TACHE_A_FAIRE + "|" + ID_TACHE_FAIT + "|" + ID_TACHE_NON_FAIT;
                FiltreReleve = ID_RELEVE_NON_FAIT + "|" + ID_RELEVE_FAIT;
            }
            
            Title = Trad.filtre.UpperFirstChar();
            _callBack = callback;

            return task;
        }

        public void LoadData()
        {
            List<FiltreModel> items = new List<FiltreModel>();

            // Each item's Id is the code that ChangeFilter receives; Check is true when the
            // current string contains that code.
            var dataItv = new FiltreModel
            {
                new ModelItem { SubTitle="SWITCH", Tag=this, Title=Trad.non_terminees.UpperFirstChar(), Check=FiltreIntervention.Contains(ID_ITV_NON_TERM), Id = ID_ITV_NON_TERM},
                new ModelItem { SubTitle="SWITCH", Tag=this, Title=Trad.terminees.UpperFirstChar(), Check=FiltreIntervention.Contains(ID_ITV_TERM), Id = ID_ITV_TERM},
            };
            dataItv.Heading = Trad.ask_afficher_itvs.UpperFirstChar();
            // The intervention group is built in every case but added only for the main list.
            if (_isItvPrincipale)
                items.Add(dataItv);

            var dataTask = new FiltreModel
            {
                new ModelItem { SubTitle="SWITCH", Tag=this, Title=Trad.a_faire_tache.UpperFirstChar(), Check=FiltreTache.Contains(ID_TACHE_A_FAIRE), Id = ID_TACHE_A_FAIRE},
                new ModelItem { SubTitle="SWITCH", Tag=this, Title=Trad.faites.UpperFirstChar(), Check=FiltreTache.Contains(ID_TACHE_FAIT), Id = ID_TACHE_FAIT},
                new ModelItem { SubTitle="SWITCH", Tag=this, Title=Trad.non_faites.UpperFirstChar(), Check=FiltreTache.Contains(ID_TACHE_NON_FAIT), Id = ID_TACHE_NON_FAIT},
            };
            dataTask.Heading = Trad.ask_afficher_taches.UpperFirstChar();
            items.Add(dataTask);


            var dataReleve = new FiltreModel
            {
                new ModelItem { SubTitle="SWITCH", Tag=this, Title=Trad.a_faire_releve.UpperFirstChar(), Check=FiltreReleve.Contains(ID_RELEVE_NON_FAIT), Id = ID_RELEVE_NON_FAIT},
                new ModelItem { SubTitle="SWITCH", Tag=this, Title=Trad.fait_releve.UpperFirstChar(), Check=FiltreReleve.Contains(ID_RELEVE_FAIT), Id = ID_RELEVE_FAIT},
            };
            dataReleve.Heading = Trad.ask_afficher_releves.UpperFirstChar();
            items.Add(dataReleve);

            FiltreDataSource = new ObservableCollectionFast<FiltreModel>(items);
        }

        void SubmitFilter()
        {
            if (FiltreLocal == null)
            {
                FiltreLocal = new Filtre(nameof(Intervention))
                {
                    Id = _isItvPrincipale ? ID_FILTRE_ITV : ID_FILTRE_SOUS_ITV
                };
            }
            // Blank strings are stored as "()" rather than as empty values.
            FiltreLocal.AddFiltreAttribute("intervention_statuts", string.IsNullOrWhiteSpace(FiltreIntervention) ? "()" : FiltreIntervention);
            FiltreLocal.AddFiltreAttribute("taches_statuts", string.IsNullOrWhiteSpace(FiltreTache) ? "()" : FiltreTache);
            FiltreLocal.AddFiltreAttribute("releves_statuts", string.IsNullOrWhiteSpace(FiltreReleve) ? "()" : FiltreReleve);
            DataManager.AppData.SaveFiltre(FiltreLocal);

            // The callback gets the raw strings, not the "()" placeholders, joined by commas in
            // the order intervention, task, reading, task type.
            _callBack(FiltreIntervention + "," + FiltreTache + "," + FiltreReleve + "," + FiltreTypeTache);

            AbstractAppManager.Instance.Back(true);
        }

        void ChangeFilter(string id)
        {
            if (!string.IsNullOrEmpty(id))
            {
                var stringProp = string.Empty;
                // "ITVTASK" must be tested before "ITV", because task codes with that prefix would
                // otherwise also match the intervention branch.
                if (id.StartsWith("ITVTASK"))
                {
                    stringProp = nameof(FiltreTache);
                }
                else if (id.StartsWith("ITV"))
                {
                    stringProp = nameof(FiltreIntervention);
                }
                else
                {
                    stringProp = nameof(FiltreReleve);
                }
                
                // The property is looked up by name on the runtime type, so the three names chosen
                // above must stay public string properties.
                var prop = GetType().GetProperty(stringProp);
                

                if (prop != null)
                {
                    var valProp = (string) prop.GetValue(this);

                    if (valProp == null)
                        return;

                    // A code that makes up the whole string clears it.
                    if (valProp == id)
                    {
                        valProp = "";
                    }
                    else
                    {
                        var indexOf = valProp.IndexOf(id);
                        if (indexOf >= 0)
                        {
                            // The removed span is the code plus one separator: the separator
                            // before it when the code ends the string, and the one after it
                            // otherwise. For "ITVNONTERMIN|ITVTERMIN" and id "ITVTERMIN", indexOf
                            // is 13 and 22 - 9 = 13, so 10 characters from index 12 are removed,
                            // leaving "ITVNONTERMIN". For id "ITVNONTERMIN", 13 characters from
                            // index 0 are removed, leaving "ITVTERMIN".
                            valProp = (indexOf == valProp.Length - id.Length)
                                ? valProp.Remove(valProp.IndexOf(id) - 1, id.Length + 1)
                                : valProp.Remove(valProp.IndexOf(id), id.Length + 1);
                        }
                        else
                        {
                            // A code that is not found is appended, which switches it on.
                            valProp += "," + id;
                        }
                    }

                    prop.SetValue(this, valProp);
                }

            }
        }

        /// <summary>
        /// One titled group of switch items; Filtres exposes the list itself under a property name.
        /// </summary>
        public class FiltreModel : List<ModelItem>
        {
            public string Heading { get; set; }
            public List<ModelItem> Filtres => this;
        }
    }
}
