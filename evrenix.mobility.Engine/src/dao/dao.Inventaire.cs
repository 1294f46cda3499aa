/*
 * Represents an inventory record that stores ids for an establishment, a status, a sub-status and
 * a store, and turns each id into its object through DomainObjectFactory on the first read, then
 * caches it. Load fills the fields straight from a ModelInventaire rather than through the
 * setters, then calls AfterLoad. Each reference setter keeps the id field, the ModifiedProperty
 * entry and the cached object in step. StatutId maps to a coarse InventaireState, and the
 * piece-count properties run a new SQLite query on every read, so the progress values always
 * reflect the detail table at that moment.
 */
using dao;
using data;
using System;
using Boolean = System.Boolean;
using Newtonsoft.Json.Linq;
using SQLite;
using StringBuilder = System.Text.StringBuilder;

namespace dao
{
	public class Inventaire : DomainObject
	{
		private string _imputationEtablissementId;
		private dao.Etablissement _imputationEtablissement;
		private string _statutId;
		private dao.Statut _statut;
		private string _sousStatutId;
		private dao.SousStatut _sousStatut;
		private String _description;
		private String _refExterne;
		private String _numero;
		private DateTime _dateTransfert;
		private string _magasinId;
		private dao.Magasin _magasin;

		/// <summary>
		/// Chains to the id constructor with an empty string.
		/// </summary>
		public Inventaire()
			:this("")
        {
		}

        public Inventaire(string id) : base(id)
        {
        }

        public Inventaire(ModelBase model) : base(model)
        {
        }

        public string ImputationEtablissementId { get { return _imputationEtablissementId; } }
		public dao.Etablissement ImputationEtablissement
		{
			get {
				// The lookup runs only when nothing is cached and an id exists, so a null id
				// returns null without calling the factory.
				if (_imputationEtablissement == null && _imputationEtablissementId != null)
				{ _imputationEtablissement = (dao.Etablissement) DomainObjectFactory.GetObject(Inventaire.ETABLISSEMENT,_imputationEtablissementId); }
				return _imputationEtablissement;
			}
			set {
				// This comparison reads the getter, so a set can first load the current object
				// through the factory; assigning the current value does nothing.
				if (value != this.ImputationEtablissement)
				{
					// A non-null value's GetUniqueId is written to the id field, the
					// ModifiedProperty entry and the change event before SetValue stores the
					// object itself.
					if (value != null) { 
						_imputationEtablissementId = value.GetUniqueId();
						ModifiedProperty["ImputationEtablissementId"] = value.GetUniqueId();
						OnPropertyChange("ImputationEtablissementId", value.GetUniqueId());
						this.SetValue(ref _imputationEtablissement, value, "ImputationEtablissement");
					} else
					{ 
						// Clearing nulls the id and records null in ModifiedProperty, so the
						// removal is tracked like any other change.
						_imputationEtablissementId = null;
						ModifiedProperty["ImputationEtablissementId"] = null;
						OnPropertyChange("ImputationEtablissement", null);
						this.SetValue(ref _imputationEtablissement, value, "ImputationEtablissement");
					}
				}
			}
		}
		public string StatutId { get { return _statutId; } }
		public dao.Statut Statut
		{
			get {
				if (_statut == null && _statutId != null)
				{ _statut = (dao.Statut) DomainObjectFactory.GetObject(Inventaire.STATUT,_statutId); }
				return _statut;
			}
			set {
				// Same pattern as the establishment setter, with the object property named by the
				// STATUT constant.
				if (value != this.Statut)
				{
					if (value != null) { 
						_statutId = value.GetUniqueId();
						ModifiedProperty["StatutId"] = value.GetUniqueId();
						OnPropertyChange("StatutId", value.GetUniqueId());
						this.SetValue(ref _statut, value, Inventaire.STATUT);
					} else
					{ 
						_statutId = null;
						ModifiedProperty["StatutId"] = null;
						OnPropertyChange(Inventaire.STATUT, null);
						this.SetValue(ref _statut, value, Inventaire.STATUT);
					}
				}
			}
		}
		public string SousStatutId { get { return _sousStatutId; } }
		public dao.SousStatut SousStatut
		{
			get {
				if (_sousStatut == null && _sousStatutId != null)
				{ _sousStatut = (dao.SousStatut) DomainObjectFactory.GetObject(Inventaire.SOUSSTATUT,_sousStatutId); }
				return _sousStatut;
			}
			set {
				// The sub-status is set on its own, and nothing here ties it to the chosen Statut.
				if (value != this.SousStatut)
				{
					if (value != null) { 
						_sousStatutId = value.GetUniqueId();
						ModifiedProperty["SousStatutId"] = value.GetUniqueId();
						OnPropertyChange("SousStatutId", value.GetUniqueId());
						this.SetValue(ref _sousStatut, value, Inventaire.SOUSSTATUT);
					} else
					{ 
						_sousStatutId = null;
						ModifiedProperty["SousStatutId"] = null;
						OnPropertyChange(Inventaire.SOUSSTATUT, null);
						this.SetValue(ref _sousStatut, value, Inventaire.SOUSSTATUT);
					}
				}
			}
		}
		public String Description
		{
			get { return _description; }
			set { this.SetValue(ref _description, value, "Description"); }
		}
		public String RefExterne
		{
			get { return _refExterne; }
			set { this.SetValue(ref _refExterne, value, "RefExterne"); }
		}
		public String Numero
		{
			get { return _numero; }
			set { this.SetValue(ref _numero, value, "Numero"); }
		}
		public DateTime DateTransfert
		{
			get { return _dateTransfert; }
			set { this.SetValue(ref _dateTransfert, value, "DateTransfert"); }
		}
		public string MagasinId { get { return _magasinId; } }
		public dao.Magasin Magasin
		{
			get {
				if (_magasin == null && _magasinId != null)
				{ _magasin = (dao.Magasin) DomainObjectFactory.GetObject(Inventaire.MAGASIN,_magasinId); }
				return _magasin;
			}
			set {
				// Changing the store follows the same id, ModifiedProperty, event and SetValue
				// order as the other references.
				if (value != this.Magasin)
				{
					if (value != null) { 
						_magasinId = value.GetUniqueId();
						ModifiedProperty["MagasinId"] = value.GetUniqueId();
						OnPropertyChange("MagasinId", value.GetUniqueId());
						this.SetValue(ref _magasin, value, Inventaire.MAGASIN);
					} else
					{ 
						_magasinId = null;
						ModifiedProperty["MagasinId"] = null;
						OnPropertyChange(Inventaire.MAGASIN, null);
						this.SetValue(ref _magasin, value, Inventaire.MAGASIN);
					}
				}
			}
		}

		/// <summary>
		/// Repopulates this object from a stored model row, assigning fields directly.
		/// </summary>
		public override void Load(data.ModelBase modelBase)
		{
			base.Load(modelBase);
			// The explicit cast throws InvalidCastException if the model is not a ModelInventaire.
			ModelInventaire model = (ModelInventaire)modelBase;
			// Only ids are copied here, and the related objects are fetched by the getters when
			// their cache is empty.
			_imputationEtablissementId = model.ImputationEtablissementId;
			_statutId = model.StatutId;
			_sousStatutId = model.SousStatutId;
			_description = model.Description;
			_refExterne = model.RefExterne;
			_numero = model.Numero;
			_dateTransfert = model.DateTransfert;
			_magasinId = model.MagasinId;
			// The common ModelBase fields are copied again from the model after base.Load.
			_dateCreation = ((data.ModelBase)model).DateCreation;
			_dateModif = ((data.ModelBase)model).DateModif;
			_dateDerniereSynchro = ((data.ModelBase)model).DateDerniereSynchro;
			_id = ((data.ModelBase)model).Id;
			_libelle = ((data.ModelBase)model).Libelle;
			_userModifId = ((data.ModelBase)model).UserModifId;
			_userCreationId = ((data.ModelBase)model).UserCreationId;
			_actif = ((data.ModelBase)model).Actif;
			_uniqueId = ((data.ModelBase)model).UniqueId;
			// AfterLoad runs last, so it sees every field already filled.
			AfterLoad(model);
        }

        public data.Enums.InventaireState InventaireState
        {
            get
            {
                // For example, both "INVPREPARE" and "INVCREE" give NOT_STARTED, while a null or
                // unlisted status id falls to the default and gives UNKNOWN.
                switch (StatutId)
                {
                    case "INVPREPARE":
                        return data.Enums.InventaireState.NOT_STARTED;
                    case "INVCREE":
                        return data.Enums.InventaireState.NOT_STARTED;
                    case "INVENCOURS":
                        return data.Enums.InventaireState.RUNNING;
                    case "INVTERMINE":
                        return data.Enums.InventaireState.ENDED;
                    case "INVSOLDE":
                        return data.Enums.InventaireState.ENDED;
                    default:
                        return data.Enums.InventaireState.UNKNOWN;
                }
            }
        }


        public int PieceTotalQuantity
        {
            // Counts the detail rows for this inventory. Single quotes in the id are doubled so it
            // stays inside the SQL literal, and a null Id is matched as an empty string.
            get => SQLiteToolbox.Instance.GetDatabaseGenericValue<int>("SELECT COUNT(1) FROM SQLiteModelDetailInventaire WHERE InventaireId = '" + (this.Id ?? string.Empty).Replace("'", "''") + "'");
        }

        public int PieceCheckedQuantity
        {
            // Same count, limited to rows whose Valide column equals '1', so it counts a subset of
            // PieceTotalQuantity's rows.
            get => SQLiteToolbox.Instance.GetDatabaseGenericValue<int>("SELECT COUNT(1) FROM SQLiteModelDetailInventaire WHERE InventaireId = '" + (this.Id ?? string.Empty).Replace("'", "''") + "' AND Valide = '1'");
        }

        public string FormattedProgressQuantity
        {
            // Each read runs both queries; 3 checked of 10 rows gives "3/10".
            get => $"{PieceCheckedQuantity}/{PieceTotalQuantity}";
        }

        public float CalculatedProgress
        {
            get
            {
                // This guard avoids dividing by zero when the inventory has no rows. Otherwise the
                // result is a fraction, for example 3 checked of 12 gives 0.25; the total is
                // queried twice here.
                if (PieceTotalQuantity != 0)
                {
                    return ((float) PieceCheckedQuantity) / PieceTotalQuantity;
                } else return 0;
            }
        }
    }
}
