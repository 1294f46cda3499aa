using System;
using System.Collections.Generic;
using data;

namespace dao
{
    /// <summary>
    /// Business object over ModelRelArticleEtablissement.
    /// </summary>
    public class RelArticleEtablissement : DomainObject
    {
        public RelArticleEtablissement() : this("") { }
        public RelArticleEtablissement(string id) : base(id) { }
        public RelArticleEtablissement(ModelBase model) : base(model) { }


        /// <summary>
        /// Copies the stored values into the backing fields, so loading records no modification;
        /// linked objects are fetched from their ids on first read. AfterLoad comes last.
        /// </summary>
        public override void Load(ModelBase modelBase)
        {
            base.Load(modelBase);
            ModelRelArticleEtablissement model = (ModelRelArticleEtablissement)modelBase;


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
