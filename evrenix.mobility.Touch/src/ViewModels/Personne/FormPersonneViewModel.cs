/*
 * Edits a person's form and, when the person is shown under an equipment item, the role that links
 * them to it. Init runs the base setup, then looks up the existing link for this person and
 * equipment item in offline data and copies its role into Role and RoleLibelle. SelectRole builds
 * the role list through LoadRoles and opens a picker. The picker reports the choice back through
 * SelectRole_Callback, which updates Role, the link and the modified flag. Save then writes,
 * deletes or creates the link from that state.
 */
using service;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using dao;
using data;
using core;
using evrenix.mobility.UIKit.Dialogs;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.CodeLibelle;
using evrenix.mobility.Touch.ViewModels.Common;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using engine;

namespace evrenix.mobility.Touch.ViewModels.Personne
{
    public class FormPersonneViewModel : PersonneViewModel
    {
        #region [Attributs]
        private bool _hasModificationFormulaire = false;
        int _civiliteIndex = -1;
        List<ModelItem> _listRoles = new List<ModelItem>();
        #endregion

        #region [Properties]
        public bool HasModificationFormulaire
        {
            get => _hasModificationFormulaire;
            set => SetProperty(ref _hasModificationFormulaire, value);
        }

        /// <summary>
        /// Setting an index of 0 or more also copies that entry's Id into Civilite, so the index
        /// must lie within CiviliteDataSource; -1 leaves Civilite as it was.
        /// </summary>
        public int CiviliteIndex
        {
            get => _civiliteIndex;
            set
            {
                SetProperty(ref _civiliteIndex, value);
                if (value >= 0)
                {
                    Civilite = CiviliteDataSource[value].Id;
                }
            }
        }

        RelUsager _relUsager = null;

        public RelUsager RelUsager
        {
            get => _relUsager;
            set => SetProperty(ref _relUsager, value);
        }

        string _role = string.Empty;

        public string Role
        {
            get => _role;
            set => SetProperty(ref _role, value);
        }

        string _roleLibelle = string.Empty;

        public string RoleLibelle
        {
            get => _roleLibelle;
            set => SetProperty(ref _roleLibelle, value);
        }
        #endregion

        #region [Commands properties]

        public ICommand SelectRoleCommand { get; set; }

        #endregion

        #region [Constructor]
        public FormPersonneViewModel()
        {
            SelectRoleCommand = new Command(SelectRole);
        }
        #endregion

        #region [Method]

        /// <summary>
        /// Returns the base Init task without awaiting it, after the link lookup below has run
        /// synchronously. The role lookup happens only when both a person and a parent object are
        /// given; otherwise Role stays empty.
        /// </summary>
        public Task Init(dao.Personne personne, ActionCallBack<object> callback, bool toCreate = false, DomainObject parentObject = null)
        {
            Title = !string.IsNullOrEmpty(Entity?.NomComplet) ? Entity?.NomComplet : Trad.interlocuteur.UpperFirstChar();
            Task t = base.Init(personne, callback, parentObject);
            HasModificationFormulaire = Entity.ToCreate || Entity.GetUniqueId().Contains("-");
            
            if (personne != null && parentObject != null)
            {
                LoadRelUsager(parentObject);
                // The link is found by filtering on the person's unique id and the equipment
                // item's id; with no match RelUsager stays null, and Save may create a link later.
                Filtre filtre = new Filtre("RelUsager");
                filtre.AddFiltreAttribute("Usager", personne.GetUniqueId());
                filtre.AddFiltreAttribute("ElementParc", Parc?.GetUniqueId());
                RelUsager = DataManager.Offline.GetObject<RelUsager>(filtre);
                // A link without a role shows the translated "select a role" prompt instead of an
                // empty label.
                if(RelUsager?.RoleUsager != null)
                {
                    Role = RelUsager.RoleUsagerId;
                    RoleLibelle = RelUsager.RoleUsager.Libelle ?? String.Empty;
                }
                else
                {
                    RoleLibelle = Trad.select_role.UpperFirstChar();
                }
            }
            // RoleVisible is only switched on here, never off. It needs an equipment item and
            // either the modify right, which defaults to true when unset, or a role already
            // present.
            if (Parc != null && (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.relusager.modifier", true) || !String.IsNullOrEmpty(Role))) RoleVisible = true;
            return t;
        }

        /// <summary>
        /// Permet de charger les civilites
        /// </summary>
        public async Task LoadCivilites()
        {
            // Loads only when the source exists and is still empty, so a later call does nothing.
            // The matching index is found while copying: if Civilite matches the third code,
            // CiviliteIndexTemp ends at 2. With no match or a null Civilite it stays -1, and with
            // duplicate ids the last match wins.
            await Task.Run(() =>
            {
                if (CiviliteDataSource != null && CiviliteDataSource.Count == 0)
                {
                    int CiviliteIndexTemp = -1;
                    List<dao.CodeLibelle> civiliteDataSourceTemp = new List<dao.CodeLibelle>();

                    foreach (dao.CodeLibelle item in Sync.GetCodesLibelle(SCodeClasse.CL_CIVILITE))
                    {
                        civiliteDataSourceTemp.Add(item);

                        if (Civilite != null && Civilite == item.Id)
                        {
                            CiviliteIndexTemp = civiliteDataSourceTemp.Count - 1;
                        }
                    }

                    // The source is replaced before the index is set because the CiviliteIndex
                    // setter reads CiviliteDataSource[value].
                    CiviliteDataSource = new ObservableCollectionFast<dao.CodeLibelle>(civiliteDataSourceTemp);
                    CiviliteIndex = CiviliteIndexTemp;
                }
            });
        }

        /// <summary>
        /// Being async void, callers cannot await it or catch its exceptions; IsLoading brackets
        /// the list building and the picker call on a worker thread.
        /// </summary>
        public async void SelectRole()
        {
            await Task.Run(() =>
            {
                // With no role set (null, or empty as the form starts), choosing one means
                // creating a link, which needs the "new" right.
                if (string.IsNullOrEmpty(Role) && !ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.relusager.nouveau", true))
                {
                    Toast.Show(Toast.EBadge.Error, Trad.avertissement_droit_nouveau_role.UpperFirstChar());
                    return;
                }

                IsLoading = true;

                // Wait blocks the worker thread until _listRoles has been rebuilt, so the picker
                // receives the current list.
                LoadRoles().Wait();

                AbstractAppManager.Instance.PresentContentPage<SelectionCodeLibelleViewModel>(Trad.role, _listRoles, new ActionCallBack<object>(SelectRole_Callback), string.IsNullOrEmpty(Role), true);

                IsLoading = false;
            });
        }

        /// <summary>
        /// Returns true only when the chosen Id differs from Role. A null argument casts to null,
        /// which clears Role and shows the prompt text. Copying the role onto the link lets Save
        /// act on it: a null role there sends Save down its delete branch.
        /// </summary>
        public bool SelectRole_Callback(object o)
        {
            dao.CodeLibelle role = DomainObjectFactory.NewObject<dao.CodeLibelle>();
            try
            {
                role = (dao.CodeLibelle)o;
            }
            catch (Exception)
            {
            }

            if (role?.Id != Role)
            {
                Role = role?.Id ?? null;
                // An empty or missing label falls back to the translated "select a role" prompt.
                RoleLibelle = role != null && role.Libelle != null && role?.Libelle != "" ? role?.Libelle : Trad.select_role.UpperFirstChar();

                if (RelUsager != null) RelUsager.RoleUsager = role;
                HasModificationFormulaire = true;
                
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clears and refills the shared _listRoles on every call, so repeated picks never see
        /// doubled entries.
        /// </summary>
        public async Task LoadRoles()
        {
            await Task.Run(() =>
            {
                List<dao.CodeLibelle> roles = Sync.GetCodesLibelle(SCodeClasse.CL_ROLE_USAGER_PARC);

                _listRoles.Clear();

                // An entry with an empty Id lets the user clear the role; it is offered only with
                // the delete right, which defaults to true.
                if (ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("droit.relusager.supprimer", true)) _listRoles.Add(new ModelItem() { Id = "", Title = Trad.picker_clear_value_title.UpperFirstChar() });
                
                foreach (dao.CodeLibelle item in roles)
                {
                    // Focused is true for the entry whose Id equals the current role.
                    _listRoles.Add(new ModelItem(item)
                    {
                        Tag = item.GetUniqueId(),
                        Title = item.Libelle,
                        Focused = item?.Id == _role
                    });
                }

            });
        }

        public override bool Save()
        {
            bool t = base.Save();
            // A failed base.Save alone does not stop here; the early return needs CheckMandatory
            // to fail as well.
            if (!t && !CheckMandatory()) return false;

            // A form that its check refuses saves no link. Otherwise an existing link that has
            // changed is saved, or deleted if its role was cleared. A new link is created only
            // when there was none, a role is chosen and an equipment item is known. The link
            // result overrides the result of base.Save.
            if (RelUsager != null && RelUsager.HaveChanged)
            {
                if (RelUsager.RoleUsager != null)
                    t = RelUsager.Save();
                else
                    t = RelUsager.Delete(String.Empty);
            }
            else if (!String.IsNullOrEmpty(Role) && RelUsager == null && Parc != null)
            {
                // The role is loaded by its Id, and the new link ties the equipment item, this
                // person and that role together.
                dao.CodeLibelle role = DomainObjectFactory.GetObject<dao.CodeLibelle>(Role);
                RelUsager newRel = DomainObjectFactory.NewObject<RelUsager>();
                newRel.ElementParc = Parc;
                newRel.Usager = Entity;
                newRel.RoleUsager = role;
                t = newRel.Save();
            }
            return t;
        }

        #endregion
    }
}
