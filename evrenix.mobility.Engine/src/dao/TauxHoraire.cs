/*
 * Domain object holding a code, an order number, a boolean Astreinte and a reference to an
 * Article, kept as a unique-id string beside a lazily resolved object. Load copies these values
 * and the shared base fields from a ModelTauxHoraire, then calls AfterLoad. The ArticlePrestation
 * getter resolves the id through DomainObjectFactory on first read. Its setter updates the id, the
 * ModifiedProperty entry and the change notification together.
 */
using data;

namespace dao
{
    public class TauxHoraire : DomainObject
    {
        private string _code;
        private int _numeroOrdre;
        private bool _astreinte;
        private string _articlePrestationId;
        private Article _articlePrestation;

        public TauxHoraire() : this("") { }

        public TauxHoraire(string id) : base(id) { }

        public TauxHoraire(ModelBase model) : base(model) { }
        
        public string Code
        {
            get => _code;
            set => this.SetValue(ref _code, value);
        }

        public int NumeroOrdre
        {
            get => _numeroOrdre;
            set => this.SetValue(ref _numeroOrdre, value);
        }

        public bool Astreinte
        {
            get => _astreinte;
            set => this.SetValue(ref _astreinte, value);
        }

        public string ArticlePrestationId
        {
            get => _articlePrestationId;
            // **Note : aucun setter
        }

        public Article ArticlePrestation
        {
            get
            {
                // Looked up once under the ARTICLE key and cached, and a null id gives null
                // without a lookup.
                if (_articlePrestation == null && _articlePrestationId is not null)
                    _articlePrestation = (Article)DomainObjectFactory.GetObject(ARTICLE, _articlePrestationId);
                return _articlePrestation;
            }
            set
            {
                // Reading the getter first loads the current article, so assigning the same one
                // returns early with nothing recorded.
                if (value == ArticlePrestation)
                    return;
                if (value != null)
                {
                    _articlePrestationId = value.GetUniqueId();
                    ModifiedProperty[@"ArticlePrestationId"] = value.GetUniqueId();
                    OnPropertyChange(@"ArticlePrestationId", value.GetUniqueId());
                    SetValue(ref _articlePrestation, value);
                }
                else
                {
                    // Clearing the id keeps the getter from fetching the old article again.
                    _articlePrestationId = null;
                    ModifiedProperty[@"ArticlePrestationId"] = null;
                    OnPropertyChange(@"ArticlePrestation", null);
                    SetValue(ref _articlePrestation, value);
                }
            }

        }

        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            var model = (ModelTauxHoraire)modelBase;
            _code = model.Code;
            _numeroOrdre = model.NumeroOrdre;
            _astreinte = model.Astreinte;
            // Only the id is loaded, and the Article object is resolved later by the getter.
            _articlePrestationId = model.ArticlePrestationId;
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
