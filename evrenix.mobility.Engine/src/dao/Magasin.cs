/*
 * Holds a record with a code and two links to Etablissement objects. Each link is stored as an id
 * and resolved to an object on first read through DomainObjectFactory. The link setters keep the
 * id field, its ModifiedProperty entry and the cached object in step, and raise change notices.
 * Load instead fills every backing field straight from a ModelMagasin without going through the
 * setters.
 */
using System;

namespace dao
{
    public class Magasin : DomainObject
    {
        public Magasin():this("")
        {
        }

        public Magasin(String id) : base(id)
        {
        }

        public Magasin(data.ModelBase model) : base(model)
        {

        }

        private String _code; 
        public string Code { 
            get{
                return this._code;
            } set
            {
                this.SetValue<string>(ref _code, value, "Code");
            }
        }

        private String _imputationEtablissementId;
        /// <summary>
        /// Read-only, so the id changes only through the ImputationEtablissement setter or Load,
        /// which keeps it matched with the object the getter resolves.
        /// </summary>
        public String ImputationEtablissementId
        {
            get{
                return _imputationEtablissementId;
            }
        }

        private Etablissement _imputationEtablissement; 
        public Etablissement ImputationEtablissement { 
            get{
                // The factory is called at most once per cached object: a cached object skips it,
                // and a null id returns null with no lookup.
                if(_imputationEtablissement == null && _imputationEtablissementId != null){
                    _imputationEtablissement = (Etablissement) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETABLISSEMENT, _imputationEtablissementId);
                }
                return _imputationEtablissement;
            } set{
                // Comparing with the getter rather than the field resolves a pending id first, so
                // assigning the object the id already points to makes no change and raises
                // nothing.
                if(value != this.ImputationEtablissement)
                {
                if(value != null){
                    // The id field, the ModifiedProperty entry under the id name and the change
                    // notice all take the same GetUniqueId value before the object itself is
                    // stored.
                    _imputationEtablissementId = value.GetUniqueId();
                    ModifiedProperty["ImputationEtablissementId"] = value.GetUniqueId();
                    OnPropertyChange("ImputationEtablissementId", value.GetUniqueId());
                    this.SetValue<Etablissement>(ref _imputationEtablissement, value, "ImputationEtablissement");
                } else{
                    // Clearing nulls the id as well as the cached object, so the next read returns
                    // null without a factory lookup.
                    _imputationEtablissementId =  null;
                    ModifiedProperty["ImputationEtablissementId"] = null;
                    OnPropertyChange("ImputationEtablissement", null );
                    this.SetValue<Etablissement>(ref _imputationEtablissement, value, "ImputationEtablissement");
                }
                }
            }    
        }

        private String _lieuDeLivraisonId;
        public String LieuDeLivraisonId
        {
            get{
                return _lieuDeLivraisonId;
            }
        }

        private Etablissement _lieuDeLivraison; 
        /// <summary>
        /// Follows the same id-plus-lazy-object rules as ImputationEtablissement, with its own id
        /// field and ModifiedProperty key.
        /// </summary>
        public Etablissement LieuDeLivraison { 
            get{
                if(_lieuDeLivraison == null && _lieuDeLivraisonId != null){
                    _lieuDeLivraison = (Etablissement) DomainObjectFactory.GetObject(ZenriVan.Data.ShapeType.ETABLISSEMENT, _lieuDeLivraisonId);
                }
                return _lieuDeLivraison;
            } set{
                if(value != this.LieuDeLivraison)
                {
                if(value != null){
                    _lieuDeLivraisonId = value.GetUniqueId();
                    ModifiedProperty["LieuDeLivraisonId"] = value.GetUniqueId();
                    OnPropertyChange("LieuDeLivraisonId", value.GetUniqueId());
                    this.SetValue<Etablissement>(ref _lieuDeLivraison, value, "LieuDeLivraison");
                } else{
                    // Clearing nulls the id and the cached object together, so a later read does
                    // not fetch the old link again.
                    _lieuDeLivraisonId =  null;
                    ModifiedProperty["LieuDeLivraisonId"] = null;
                    OnPropertyChange("LieuDeLivraison", null );
                    this.SetValue<Etablissement>(ref _lieuDeLivraison, value, "LieuDeLivraison");
                }
                }
            }    
        }

        public override void Load(data.ModelBase modelBase)
        {
            // base.Load runs first; the explicit cast then throws InvalidCastException if the
            // model is not a ModelMagasin.
            base.Load(modelBase);
            data.ModelMagasin obj = (data.ModelMagasin) modelBase;
            // Fields are written directly rather than through the setters, so loading adds no
            // ModifiedProperty entries and raises no change notices.
            this._code = obj.Code;
            this._imputationEtablissementId = obj.ImputationEtablissementId;
            // Only ids are copied here; a link object not yet cached is fetched from the factory
            // on its next read.
            this._lieuDeLivraisonId = obj.LieuDeLivraisonId;    
            this._dateCreation = obj.DateCreation;
            this._dateModif = obj.DateModif;
            this._dateDerniereSynchro = obj.DateDerniereSynchro;
            this._id = obj.Id;
            this._libelle = obj.Libelle;
            this._userModifId = obj.UserModifId;
            this._userCreationId = obj.UserCreationId;
            this._actif = obj.Actif;
            this._uniqueId = obj.UniqueId;
            // AfterLoad receives the model only after every field has been copied.
            AfterLoad(obj);
        }

        


    }
}
