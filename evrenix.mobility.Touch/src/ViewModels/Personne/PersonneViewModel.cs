/*
 * Edits one person, either an existing one or a new one prefilled from the object it is created
 * for, and saves it. Init creates the person if needed, then initialises the base and loads it,
 * and starts the field customisation on a background task without awaiting it. Submit goes through
 * Save, and only a save that returns true invokes the caller's callback and navigates back. The
 * park element found through the parent object is kept in _parc and exposed through Parc.
 */
using core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using tools;
using Xamarin.Forms;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Essentials;
using data;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;

namespace evrenix.mobility.Touch.ViewModels.Personne
{
    public class PersonneViewModel  : evrenix.mobility.Touch.ViewModels.PersonneViewModel
    {
        public enum EPagePersonne
        {
            Infos,
            Form
        }

        private ObservableCollectionFast<dao.CodeLibelle> _civlites = new ObservableCollectionFast<dao.CodeLibelle>();
        public ObservableCollectionFast<dao.CodeLibelle> CiviliteDataSource
        {
            get
            {
                return _civlites;
            }
            set
            {
                _civlites = value;
                OnPropertyChanged("CiviliteDataSource");
            }
        }
        private dao.ElementParc _parc = null;
        public dao.ElementParc Parc
        {
            get
            {
                return _parc;
            }
        }

        private bool _roleVisible = false;
        public bool RoleVisible
        {
            get { return _roleVisible; }
            set { SetProperty(ref _roleVisible, value); }
        }

        /// <summary>
        /// Read-only only when the "droit.relusager.modifier" flag is false; if the flag is absent
        /// it defaults to true, so the role stays editable.
        /// </summary>
        public bool RoleReadonly
            {
            get
            {
                return !core.ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.relusager.modifier", true);
            }
        }

        public ActionCallBack<object> CallBack
        {
            get; private set;
        }

        #region commands

        public ICommand SubmitCommand
        {
            get;
            private set;
        }
                

        #endregion

        #region View model

        public PersonneViewModel()
        {
            SubmitCommand = new Command(Submit);
        }

        /// <summary>
        /// A null person is replaced by one built from parentObject. CallBack is assigned only
        /// after the unawaited customisation load has started, and the returned task is just
        /// base.Init's.
        /// </summary>
        public virtual Task Init(dao.Personne personne, ActionCallBack<object> callback, dao.DomainObject parentObject = null)
        {
            if (personne == null) personne = Create(parentObject);
            Task res = base.Init(personne);
            Load(false);
            LoadPersonnalisation();
            CallBack = callback;
            return res;
        }

        /// <summary>
        /// On a worker thread, maps each ModelPersonne property name to its value in Entity.Model
        /// as text, using "" when there is no entity or the value is null. It then loads field
        /// rules from that map.
        /// </summary>
        public async Task LoadPersonnalisation()
        {
            await Task.Run(() =>
            {
                Dictionary<string, string> values = new Dictionary<string, string>();
                IEnumerable<PropertyInfo> propertys = typeof(ModelPersonne).GetRuntimeProperties();
                foreach (PropertyInfo pInfo in typeof(ModelPersonne).GetRuntimeProperties())
                {
                    string pName = pInfo.Name;
                    // A trailing Id is dropped, so "CiviliteId" is keyed as "Civilite". If both
                    // names exist, whichever is enumerated later overwrites the other.
                    if (pName.EndsWith("Id"))
                    {
                        pName = pName.Substring(0, pName.Length - 2);
                    }
                    values[pName] = ((Entity != null) ? (pInfo.GetValue(Entity.Model)?.ToString() ?? "") : "");
                }
                Personnalisation.ReadOnly = false;

                List<PersonnalisationModel> perso = LoadPersonnalisation("Personne", values);
                Personnalisation.Load(perso);
                // Applied after Load, so the loaded rules cannot make these fields optional or
                // make Etablissement editable.
                Personnalisation.Nom.Required = true;
                Personnalisation.Civilite.Required = true;
                Personnalisation.Etablissement.Required = true;
                Personnalisation.Etablissement.ReadOnly = true;
                RaisePropertyChange("Personnalisation");
            });
        }

        /// <summary>
        /// An Intervention or DemandeIntervention gives its Parc, and an ElementParc is used
        /// itself. A null parent or any other type leaves _parc unchanged.
        /// </summary>
        public void LoadRelUsager(dao.DomainObject parentObject)
        {
            if (parentObject is dao.Intervention)
            {
                dao.Intervention inter = parentObject as dao.Intervention;

                _parc = inter.Parc;
            }
            else if (parentObject is dao.DemandeIntervention)
            {
                dao.DemandeIntervention di = parentObject as dao.DemandeIntervention;

                _parc = di.Parc;
            }
            else if (parentObject is dao.ElementParc)
            {
                
                _parc = parentObject as dao.ElementParc;

            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Etablissement comes from Devis.Client, or from the Adresse of the other three types. All
        /// of them except Devis also set _parc. A null or unknown parent yields a blank contact.
        /// </summary>
        protected virtual dao.Personne Create(dao.DomainObject parentObject)
        {
            dao.Personne unContact = DomainObjectFactory.NewObject<dao.Personne>();

            if (parentObject is dao.Devis)
            {
                dao.Devis devis = (dao.Devis)parentObject;
                unContact.Etablissement = devis.Client;
            }
            else if (parentObject is dao.Intervention)
            {
                dao.Intervention inter = (dao.Intervention)parentObject;
                unContact.Etablissement = inter.Adresse;

                _parc = inter.Parc;
            }
            else if (parentObject is dao.DemandeIntervention)
            {
                dao.DemandeIntervention di = (dao.DemandeIntervention)parentObject;
                unContact.Etablissement = di.Adresse;

                _parc = di.Parc;
            }
            else if (parentObject is dao.ElementParc)
            {
                dao.ElementParc eb = (dao.ElementParc)parentObject;
                unContact.Etablissement = eb.Adresse;

                _parc = eb;
            }            

            return unContact;
        }



        #endregion
        #region Command code

        /// <summary>
        /// IsLoading stays raised while Save runs on a worker thread and is cleared in finally even
        /// if Save throws. The exception then reaches this catch through await and is shown as a
        /// toast.
        /// </summary>
        private async void Submit()
        {
            try
            {
                await Task.Run(() =>
                {
                    IsLoading = true;
                    try
                    {
                        if (Save())
                        {
                            CallBack?.Invoke(Entity);
                            AbstractAppManager.Instance.Back( true);
                         }
                    }
                    finally
                    {
                        IsLoading = false;
                    }
                });
            }
            catch (Exception ex)
            {
                Toast.Show(Toast.EBadge.error_noico, ex.Message);
            }
        }

        /// <summary>
        /// Returns false when a mandatory field is missing (after a toast), when nothing changed
        /// after BindToEntity, or when Entity.Save fails. In each of these cases Submit neither
        /// calls back nor navigates.
        /// </summary>
        public virtual bool Save()
        {
            if (CheckMandatory() == false)
            {
                Toast.Show(Toast.EBadge.error_noico, Cultures.Trad.erreur_validation_message.UpperFirstChar());
                return false;
            }

            bool SaveRslt = false;
            this.BindToEntity();

            if (Entity.HaveChanged)
            {
                SaveRslt = Entity.Save();
            }
            return SaveRslt;
        }

        #endregion

    }
}
