/*
 * Domain object whose only value of its own is the int ImputationDirecteAutorisee. That value is
 * set through SetValue and filled by Load from a ModelSectionBudgetaire, together with the shared
 * DomainObject fields.
 */
using tools;
using data;
using Newtonsoft.Json;

namespace dao
{
    public class SectionBudgetaire : DomainObject
    {

        public SectionBudgetaire() : this("")
        {
        }

        public SectionBudgetaire(string id) : base(id)
        {
        }

        public SectionBudgetaire(data.ModelBase model) : base(model)
        {
        }

        #region Propriétés
        private int _imputationDirecteAutorisee;

        public int ImputationDirecteAutorisee
        {
            get => _imputationDirecteAutorisee;
            // Any int is stored as given; no range is checked.
            set => SetValue(ref _imputationDirecteAutorisee, value, "ImputationDirecteAutorisee");
        }
        #endregion

        /// <summary>
        /// Load copies the single field of its own, then reassigns the shared base fields from the
        /// model before AfterLoad. A model of another type fails at the cast.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelSectionBudgetaire model = (ModelSectionBudgetaire)modelBase;

            _imputationDirecteAutorisee = model.ImputationDirecteAutorisee;
            _dateCreation = model.DateCreation;
            _dateModif = model.DateModif;
            _dateDerniereSynchro = model.DateDerniereSynchro;
            _id = model.Id;
            _libelle = model.Libelle;
            _userModifId = model.UserModifId;
            _userCreationId = model.UserCreationId;
            _actif = model.Actif;
            _uniqueId = model.UniqueId;
            AfterLoad(model);
        }
    }
}
