/*
 * Represents a link between a Document and a Fichier, holding ordering, note and display flags
 * plus the file's bytes and local name. Each end of the link is stored as a unique id string, and
 * the object is resolved lazily. Setting the object keeps the id, the ModifiedProperty entry and
 * the change notifications in step. Load fills every field from a data.ModelRelDocumentFichier and
 * then runs AfterLoad, which turns null names into empty strings. During synchronisation
 * PrepareState reads a file from the update directory and, when it exists, queues an "enregistrer"
 * operation carrying its bytes and name.
 */
using System;

namespace dao
{
	public class RelDocumentFichier : DomainObject
	{
		private string _identifiant;
		private string _shapetype;
		private int _numeroOrdre;
		private string _note;
		private bool _vuEnDeporte;
	
		/// <summary>
		/// The id string is the stored form of the link; _document is only a cache filled on the
		/// first read of Document.
		/// </summary>
		private string _documentId;
		private Document _document;
	
		private string _fichierId;
		private Fichier _fichier;
	
		private byte[] _binaryData;
		private string _nomFichierLocal;

		/// <summary>
		/// Load does not copy _nomFichier, so after a load it is empty until set.
		/// </summary>
		private string _nomFichier;

		/// <summary>
		/// When true, PrepareState sends the file of an already existing link again.
		/// </summary>
		private bool _updateFichier;
		public RelDocumentFichier()
			: this("")
		{
		}
		
		public RelDocumentFichier(string id)
			: base(id)
		{
		}
		
		public RelDocumentFichier(data.ModelBase model) : base(model)
		{
		}
		
		public string Identifiant {
			get { return _identifiant; }
			set { SetValue<string>(ref _identifiant, value, "Identifiant"); }
		}
		public string Shapetype {
			get { return _shapetype; }
			set { SetValue<string>(ref _shapetype, value, "Shapetype"); }
		}
		public int NumeroOrdre {
			get { return _numeroOrdre; }
			set { SetValue<int>(ref _numeroOrdre, value, "NumeroOrdre"); }
		}
		public string Note {
			get { return _note; }
			set { SetValue<string>(ref _note, value, "Note"); }
		}
		public bool VuEnDeporte {
			get { return _vuEnDeporte; }
			set { SetValue<bool>(ref _vuEnDeporte, value, "VuEnDeporte"); }
		}
	
		public string DocumentId {
			get { return _documentId; }
		}
		public Document Document {
			get {
				// The lookup through DomainObjectFactory runs only when nothing is cached and an
				// id is known; with a null id the property returns null without a lookup.
				if (_document == null && _documentId != null) {
					_document = (Document)(DomainObjectFactory.GetObject(DOCUMENT, _documentId));
				}
				return _document;
			}
			set {
				// The comparison reads the Document getter, so it may load the current document
				// first; assigning the instance already held does nothing.
				if (value != Document) {
					if(value!=null) {
						// The id is written both to the field and to ModifiedProperty under
						// "DocumentId", so the change is tracked by its id as well as by the
						// object.
						_documentId = value.GetUniqueId();
						ModifiedProperty["DocumentId"] = value.GetUniqueId();

						OnPropertyChange("DocumentId", value.GetUniqueId());
						SetValue<Document>(ref _document, value, DOCUMENT);
					}
					else {
						// Clearing the link stores null in the id field and in ModifiedProperty,
						// so the removal is recorded as a change rather than skipped.
						_documentId = null;
						ModifiedProperty["DocumentId"] = null;

						OnPropertyChange(DOCUMENT, null);
						SetValue<Document>(ref _document, value, DOCUMENT);
					}
				}
			}
		}
		
		
		public string FichierId {
			get { return _fichierId; }
		}
		public Fichier Fichier {
			get {
				if (_fichier == null && _fichierId != null) {
					_fichier = (Fichier)(DomainObjectFactory.GetObject(FICHIER, _fichierId));
				}
				return _fichier;
			}
			set {
				if (value != Fichier) {
					if(value!=null) {
						// Same pattern as Document: a Fichier with unique id "F1" sets FichierId
						// and ModifiedProperty["FichierId"] to "F1" before SetValue stores the
						// object.
						_fichierId = value.GetUniqueId();
						ModifiedProperty["FichierId"] = value.GetUniqueId();

						OnPropertyChange("FichierId", value.GetUniqueId());
						SetValue<Fichier>(ref _fichier, value, FICHIER);
					}
					else {
						_fichierId = null;
						ModifiedProperty["FichierId"] = null;

						OnPropertyChange(FICHIER, null);
						SetValue<Fichier>(ref _fichier, value, FICHIER);
					}
				}
			}
		}
		
		public byte[] BinaryData {
			get { return _binaryData; }
			set { SetValue<byte[]>(ref _binaryData, value, "BinaryData"); }
		}
		
		public string NomFichierLocal {
			get { return _nomFichierLocal; }
			set { SetValue<string>(ref _nomFichierLocal, value, "NomFichierLocal"); }
		}

		public override void Load(data.ModelBase modelBase) 
		{
			// base.Load runs first, then every field, base-class fields included, is copied from
			// the model; the cast throws InvalidCastException if another model type is passed.
			base.Load(modelBase);
			data.ModelRelDocumentFichier model = (data.ModelRelDocumentFichier)modelBase;
			this._identifiant = model.Identifiant;
			this._shapetype = model.Shapetype;
			this._numeroOrdre = model.NumeroOrdre;
			this._note = model.Note;
			this._vuEnDeporte = model.VuEnDeporte;
			this._documentId = model.DocumentId;
			this._fichierId = model.FichierId;
			this._binaryData = model.BinaryData;
			this._nomFichierLocal = model.NomFichierLocal;
			this._dateCreation = model.DateCreation;
			this._dateModif = model.DateModif;
			this._dateDerniereSynchro = model.DateDerniereSynchro;
			this._id = model.Id;
			this._libelle = model.Libelle;
			this._userModifId = model.UserModifId;
			this._userCreationId = model.UserCreationId;
			this._actif = model.Actif;
			this._uniqueId = model.UniqueId;

			// AfterLoad must follow the copies because it normalises the names just loaded.
			AfterLoad(model);
		}
		
		public DomainObject Persistent { get; set; }
		
		public DomainObject Tag { get; set; }
		
		public override void AfterLoad (data.ModelBase model)
		{
			base.AfterLoad (model);

			// Empty strings keep the name checks and the Path.Combine call in PrepareState from
			// receiving null.
			if (_nomFichierLocal == null) { _nomFichierLocal = ""; }
			if (_nomFichier == null) { _nomFichier = ""; }
		}

		public bool EstFichierSignature
		{
			get { 
				// The name comes from the linked Fichier first, then from NomFichierLocal, then
				// from NomFichier; reading Fichier may trigger a factory lookup.
				var nomFichier = Fichier?.Nom;
				
				if (string.IsNullOrEmpty(nomFichier))
				{
					nomFichier = NomFichierLocal;
				}

				if (string.IsNullOrEmpty(nomFichier))
				{
					nomFichier = NomFichier;
				}

				// Both checks are case-sensitive: "signature_01.png" gives true, while
				// "Signature.png" or "signature.jpg" give false.
				if (!string.IsNullOrEmpty(nomFichier) && nomFichier.StartsWith("signature") && nomFichier.EndsWith("png"))
				{
					return true;
				}
				return false; 
			}
		}

		public string NomFichier
		{
			get { return _nomFichier; }
			set { SetValue<string>(ref _nomFichier, value, "NomFichier"); }
		}

		public bool UpdateFichier
		{
			get { return _updateFichier; }
			set { SetValue<bool>(ref _updateFichier, value, "UpdateFichier"); }
		}

		/// <summary>
		/// Display state of the link on this device (kept when the link is copied); not stored.
		/// </summary>
		public int State { get; set; }

		internal override void PrepareState(ref data.ModificationState state)
		{
			base.PrepareState(ref state);

			// Only new links, or existing ones flagged by UpdateFichier, send file content.
			if(ToCreate || UpdateFichier)
			{
				// A new link reads the file named by NomFichierLocal. An existing link reads "in_"
				// plus the Fichier unique id plus the extension of its name: unique id "F1" with
				// name "plan.pdf" gives "in_F1.pdf". This branch needs Fichier to resolve to an
				// object.
				string path = ToCreate ? System.IO.Path.Combine(core.AppManagerAccess.Manager.UpdateDirectory, NomFichierLocal) : System.IO.Path.Combine(core.AppManagerAccess.Manager.UpdateDirectory, "in_" + this.Fichier.GetUniqueId() + System.IO.Path.GetExtension(this.Fichier.Nom));

				// When the file is absent, nothing is queued and no error is raised.
				if (System.IO.File.Exists(path))
				{
					byte[] data = tools.Tools.File.ReadAllBytes(path);
					// The operation name is built from the state's operation type: a type "X"
					// gives "operation.X.enregistrer".
					data.OperationState operation = new data.OperationState("operation." + state.OperationType + ".enregistrer");
					tools.EvrenixUtils.AddParametre(operation, "fichier", data);
					// A new link sends NomFichier passed through GetValideFileName; an existing
					// link sends the stored Fichier name unchanged.
					tools.EvrenixUtils.AddParametre(operation, "nomFichier", ToCreate ? tools.Tools.GetValideFileName(NomFichier) : this.Fichier.Nom);
					
					state.Operations.Add(operation);				
				}
			}
		}
	}
}
