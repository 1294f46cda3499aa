/*
 * Edits one complementary property value whose kind (string, text, date, integer, decimal,
 * boolean, enumeration or id) comes from the linked property description. BindToView copies the
 * stored value into view state: it builds a label with its unit, splits the date into DateView and
 * TimeView, and builds a pick list for code-label or enumeration formats. The setters of
 * ValeurItem, ItemIndex, DateView and TimeView write the user's choice back into the value fields.
 * BindToEntity creates the underlying ProprieteValeur only when the value is non-empty for its
 * kind, then binds to it. Setting the modification flag sends a "saveComplements" message, and the
 * flag is cleared when the intervention form answers, but only between MessageSubscribe and
 * MessageUnsubscribe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using core;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Intervention;
using dao;
using data;
using Xamarin.Forms;
using static data.Referentiel;
using System.ComponentModel;

namespace evrenix.mobility.Touch.ViewModels.Complements
{
    public class FormComplementsViewModel : ProprieteValeurViewModel
    {
        #region proprietes
        public List<FormComplementsViewModel> Owner 
        { 
            get { return _owner; }
            set { SetProperty(ref _owner, value);
            }
        }
        /// <summary>
        /// La propriété est obligatoire.
        /// </summary>
        public bool Required
        {
            get { return _obligatoire; }
            set
            {
                SetProperty(ref _obligatoire, value);
            }
        }
        /// <summary>
        /// La propriété est obligatoire si la classe terminale possède cette propriété.
        /// </summary>
        public bool RequiredIfCompleted
        {
            get { return _obligatoireSiTerminal; }
            set
            {
                SetProperty(ref _obligatoireSiTerminal, value);
            }
        }
        /// <summary>
        /// La propriété soit obligatoire.
        /// </summary>
        public bool RequiredOrRequiredIfCompleted
        {
            get
            {
                return Required || RequiredIfCompleted;
            }
        }

        private bool _obligatoire;
        private bool _obligatoireSiTerminal;

        private bool _inputTransparent;
        public bool InputTransparent
        {
            get { return _inputTransparent; }
            set
            {
                SetProperty(ref _inputTransparent, value);
            }
        }

        private bool _readOnly;
        public bool ReadOnly
        {
            get { return _readOnly; }
            set
            {
                SetProperty(ref _readOnly, value);
            }
        }

        public RelPropriete RelPropriete { get; set; }

        private ModelItem _valeurItem;
        public ModelItem ValeurItem
        {
            get { return _valeurItem; }
            set
            {
                // Clearing the item clears both the string and the id value. Otherwise the item's
                // Id goes into ValeurId for id-coded properties and into ValeurString for the
                // rest.
                if (value == null)
                {
                    ValeurString = "";
                    ValeurId = "";
                }
                else if (DescriptionModel.Entity.TypePropriete.Code == CodeLibelles.TypePropriete.CodeId)
                {
                    ValeurId = value.Id;
                }
                else
                {
                    ValeurString = value.Id;
                }
                SetProperty(ref _valeurItem, value);
            }
        }

        private int _itemIndex;
        public int ItemIndex
        {
            get { return _itemIndex; }
            set
            {
                // This only acts when the index really changes. A negative index clears both
                // values. An index inside Items copies that item's Id and Title. An index past the
                // end, or a null Items, leaves the values as they were.
                if (SetProperty(ref _itemIndex, value))
                {
                    if (value < 0)
                    {
                        ValeurString = "";
                        ValeurId = "";
                    }
                    else if (this.Items != null && value < this.Items.Count)
                    {
                        ValeurId = this.Items[value].Id;
                        ValeurString = this.Items[value].Title;
                    }
                }
            }
        }

        private ObservableCollectionFast<ModelItem> items;

        public ObservableCollectionFast<ModelItem> Items
        {
            get { return items; }
            set { SetProperty(ref items, value); }
        }

        public ProprieteDescriptionViewModel DescriptionModel { get; }

        private DateTime _date;
        public DateTime DateView 
        {
            get => _date;
            set {
                SetProperty(ref _date, value);
                // The picked day is combined with the current time when time is editable, and with
                // midnight otherwise. For example, a day D with _time 14:30 gives D at 14:30:00.
                if (CanEditTime)
                {
                    ValeurDate = new DateTime(_date.Year, _date.Month, _date.Day, _time.Hours, _time.Minutes, _time.Seconds);
                }
                else
                {
                    ValeurDate = new DateTime(_date.Year, _date.Month, _date.Day);
                }
            }
        }

        private TimeSpan _time;
        public TimeSpan TimeView
        {
            get => _time;
            set
            {
                SetProperty(ref _time, value);
                // This keeps the date part of ValeurDate and replaces only its time. When time is
                // not editable, the stored value is not changed.
                if(CanEditTime) ValeurDate = ValeurDate.Date + value;
            }
        }

        private string _valeurIntegerView;

        public bool DateIsNull
        {
            // Any date on or before 1 January 1900 counts as no date, and that includes
            // DateTime.MinValue.
            get => DateView <= new DateTime(1900, 1, 1);
        }

        private List<FormComplementsViewModel> _owner;
        private bool _hasModificationComplements;

        public bool HasModificationComplements
        {
            get { return _hasModificationComplements; }
            set {
                SetProperty(ref _hasModificationComplements, value);
                // Only setting the flag to true sends the save message. Clearing it, as the
                // saveComplementsDone handler does, sends nothing.
                if (value)
                {
                    NotifyModificationComplements(); }
                }
        }

        private bool _canEditTime;

        public bool CanEditTime
        {
            get { return _canEditTime; }
            set { SetProperty(ref _canEditTime, value); }
        }
        private string _header;

        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }


        #endregion

        #region Constructors
        public FormComplementsViewModel() :base()
        {
            DescriptionModel = new ProprieteDescriptionViewModel();
        }

        public override Task Init(ProprieteValeur dao)
        {
            DescriptionModel.Init(dao.Description);
            return base.Init(dao);
        }

        public Task Init(ProprieteDesc dao, ProprieteValeur proprieteValeur = null)
        {
            DescriptionModel.Init(dao);
            return base.Init(proprieteValeur);
        }


        #endregion

        #region Methods

        private bool _isHeader;

        public bool IsHeader 
        {
            get { return _isHeader; }
            set { SetProperty(ref _isHeader, value); }
        }
        void NotifyModificationComplements()
        {
            MessagingCenter.Send(this, "saveComplements");
        }

        public void MessageSubscribe()
        {
            // The subscription is keyed on this instance. Each MessageSubscribe needs a matching
            // MessageUnsubscribe.
            MessagingCenter.Subscribe<FormInterventionViewModel>(this, "saveComplementsDone", (sender) =>
            {
                HasModificationComplements = false;
            });
        }

        public void MessageUnsubscribe()
        {
            MessagingCenter.Unsubscribe<FormInterventionViewModel>(this, "saveComplementsDone");
        }
        public override void BindToView()
        {
            DescriptionModel.BindToView();
            // The base binding only runs when a stored value entity already exists.
            if (Entity != null) { base.BindToView(); }

            // The stored date is read once. TimeView is set before DateView because the DateView
            // setter combines the date with _time; in the other order the old time would be used.
            var valeurDate = ValeurDate;
            TimeView = valeurDate.TimeOfDay;
            DateView = valeurDate.Date;

            Libelle = DescriptionModel.Libelle;
            if (!string.IsNullOrEmpty(DescriptionModel.UniteTechniqueLibelle))
            {
                Libelle = Libelle + " (" + DescriptionModel.UniteTechniqueLibelle + ")";
            }
            // For id properties that are not code-label lists, the entity's Libelle replaces
            // ValeurId when it is not empty.
            if(DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjId && !DescriptionModel.Entity.Format.StartsWith("CODELIBELLE|"))
            {
                ValeurId = string.IsNullOrEmpty(Entity?.Libelle) ? ValeurId : Entity.Libelle;
            }

            if (DescriptionModel.Entity.Format.StartsWith("CODELIBELLE|"))
            {
                // A format such as "CODELIBELLE|X" gives the class code "X" in strs[1]. Only
                // active records of that class are listed.
                var strs = DescriptionModel.Entity.Format.Split('|');
                var code = strs[1];
                var filtre = new Filtre("CodeLibelle");
                filtre.AddFiltreAttribute("Classe", code + "!"); // commence tel que =
                filtre.AddFiltreAttribute("Actif", true);

                // The blank first entry lets the user clear the choice.
                var list = new List<ModelItem>() { new ModelItem() { Id = "", Title = "" } };
                var mObj = DataManager.Offline.GetObjects<DomainObject>(filtre).Select(arg => new ModelItem(arg));
                list.AddRange(mObj);

                if (!string.IsNullOrEmpty(ValeurId))
                {
                    // If the current id is not among the active records, it is fetched by id and
                    // appended so it can still be shown. If it cannot be found either, ValeurItem
                    // becomes null and the index becomes -1, and both of these clear the values.
                    if (!list.Any(arg => arg.Id == ValeurId))
                    {
                        var c = DataManager.Offline.GetObject<DomainObject>("CodeLibelle", ValeurId);
                        if (c != null) list.Add(new ModelItem(c));
                    }
                    ValeurItem = list.FirstOrDefault(x => x.Id == ValeurId);
                    ItemIndex = list.FindIndex(x => x.Id == ValeurId);
                }

                Items = new ObservableCollectionFast<ModelItem>(list);
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjEnum)
            {
                // Enumeration choices are split on ';' and trimmed, with Id equal to Title. For
                // example, "A; B" gives "", "A" and "B", so the value "B" selects index 2.
                var strs = DescriptionModel.Entity.Format.Split(';');
                var list = new List<ModelItem>() { new ModelItem() { Id = "", Title = "-" } };
                list.AddRange(strs.Select(arg => new ModelItem() { Id = arg.Trim(), Title = arg.Trim() }));
                Items = new ObservableCollectionFast<ModelItem>(list);

                if (!string.IsNullOrEmpty(ValeurString))
                {
                    ValeurItem = list.FirstOrDefault(x => x.Id == ValeurString);
                    ItemIndex = list.FindIndex(x => x.Id == ValeurString);
                }
            }
        }

        /// <summary>
        /// This does nothing when an entity already exists. Otherwise it creates a new
        /// ProprieteValeur tied to the persistent object and to this description. An optional type
        /// that is not given leaves its id null. persistent must not be null, because its unique id
        /// and shape type are read from it.
        /// </summary>
        private void CreateEntity(DomainObject persistent, dao.CodeLibelle typeEntite, dao.CodeLibelle typeElementParc = null, ElementPerspective elementPerspective = null)
        {
            if (Entity == null)
            {
                _dao = DomainObjectFactory.NewObject<ProprieteValeur>();
                _dao.Persistent = persistent;
                _dao.Description = DescriptionModel.Entity;
                Entite = typeEntite?.Id;
                TypeElementParc = typeElementParc?.Id;
                ElementPerspective = elementPerspective?.Id;
                Identifiant = persistent.GetUniqueId();
                Shapetype = persistent.ShapeType;
                Description = DescriptionModel.Entity.Id;
            }
        }

        /// <summary>
        /// Emptiness is decided by kind: an empty string for string, text, enumeration and id; year
        /// 1901 or earlier for dates; zero for numbers; false for booleans. Any other kind is never
        /// empty.
        /// </summary>
        public bool IsEmpty()
        {
            if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjString)
            {
                if (string.IsNullOrEmpty(ValeurString)) { return true; }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjText)
            {
                if (string.IsNullOrEmpty(ValeurTexte)) { return true; }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjDate)
            {
                if (ValeurDate.Year <= 1901) { return true; }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjInt)
            {
                if (ValeurInt == 0) { return true; }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjDecimal)
            {
                if (ValeurDecimal == 0m) { return true; }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjBool)
            {
                if (!ValeurBool) { return true; }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjEnum)
            {
                if (string.IsNullOrEmpty(ValeurString)) { return true; }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjId)
            {
                if (string.IsNullOrEmpty(ValeurId)) { return true; }
            }
            return false;
        }


        /// <summary>
        /// This uses the same per-kind test as IsEmpty to decide whether a new entity is needed, so
        /// empty values create nothing.
        /// </summary>
        public void BindToEntity(DomainObject persistent, dao.CodeLibelle typeEntite = null, dao.CodeLibelle typeElementParc = null, ElementPerspective elementPerspective = null)
        {
            if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjString)
            {
                if (!string.IsNullOrEmpty(ValeurString))
                {
                    CreateEntity(persistent, typeEntite, typeElementParc, elementPerspective);
                }
            }

            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjText)
            {
                if (!string.IsNullOrEmpty(ValeurTexte))
                {
                    CreateEntity(persistent, typeEntite, typeElementParc, elementPerspective);
                }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjDate)
            {
                // When the date part is MinValue, the time is reset to zero. The value is still
                // treated as empty, so no entity is created for it.
                if (ValeurDate.Date.Equals(DateTime.MinValue))
                {
                    TimeView = TimeSpan.Zero;
                }
                if (ValeurDate.Year > 1901)
                {
                    CreateEntity(persistent, typeEntite, typeElementParc, elementPerspective);
                }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjInt)
            {
                if (ValeurInt != 0)
                {
                    CreateEntity(persistent, typeEntite, typeElementParc, elementPerspective);
                }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjDecimal)
            {
                if (ValeurDecimal != 0)
                {
                    CreateEntity(persistent, typeEntite, typeElementParc, elementPerspective);
                }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjBool)
            {
                if (ValeurBool)
                {
                    CreateEntity(persistent, typeEntite, typeElementParc, elementPerspective);
                }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjEnum)
            {
                if (!string.IsNullOrEmpty(ValeurString))
                {
                    CreateEntity(persistent, typeEntite, typeElementParc, elementPerspective);
                }
            }
            else if (DescriptionModel.Entity.TypePropriete == CodeLibelles.TypePropriete.ObjId)
            {
                if (!string.IsNullOrEmpty(ValeurId))
                {
                    CreateEntity(persistent, typeEntite, typeElementParc, elementPerspective);
                }
            }


            // This also runs for an entity that already existed, even if its value is now empty.
            // That lets a cleared value reach the stored entity.
            if (Entity != null)
            {
                BindToEntity();
                // This keeps the display label set in BindToView from counting as a modification.
                Entity.ModifiedProperty.Remove("Libelle");
            }
        }
        #endregion
    }


    /// <summary>
    /// Groups the form items under one heading. Items returns the list itself so that a grouped
    /// list can bind to it.
    /// </summary>
    public class FormComplementsCategorieViewModel : List<FormComplementsViewModel>
    {
        public string Heading { get; set; }
        public List<FormComplementsViewModel> Items => this;
    }

}
