/*
 * Mirrors a person record between its local SQLite row and data.ModelPersonne, covering contact,
 * address, geocoding, counter, date and photo fields. SQLiteConverter casts the given model, calls
 * the base converter, then copies each specific property into this row. SQLServerConverter runs
 * the same steps the other way, writing this row into the given model. The two property lists must
 * stay in step: a property copied one way but not the other is lost on a round trip.
 */
using System;

namespace SQLite
{
    //SQLite Model
    public class SQLiteModelPersonne : SQLiteModelBase
    {
        #region SpecificProperties
        public string Code { get; set; }
        public string Nom { get; set; }
        public string Prenom { get; set; }
        /// <summary>
        /// Each Id string here is copied as given, null included; these converters neither load nor
        /// check the record it names.
        /// </summary>
        public string CiviliteId { get; set; }
        public string Email { get; set; }
        public string TelephonePortable { get; set; }
        public string TelephoneBureau { get; set; }
        public string TelephoneDomicile { get; set; }
        /// <summary>
        /// Utilisateur and Ressource are independent flags, and the converters accept any
        /// combination of the two, both false included.
        /// </summary>
        public bool Utilisateur { get; set; }
        public bool Ressource { get; set; }
        public string EtablissementId { get; set; }
        public string MagasinDefautId { get; set; }
        public string ServiceEquipePreferentielId { get; set; }
        public string ZoneAstreintePreferentielId { get; set; }
        public string TauxHoraireId { get; set; }
        public string ProfilId { get; set; }
        public string GroupeUtilisateurId { get; set; }
        public string ArticlePrestationId { get; set; }
        /// <summary>
        /// FonctionCode and FonctionId are stored side by side and copied separately, so nothing
        /// here keeps them consistent with each other.
        /// </summary>
        public string FonctionCode { get; set; }
        public string FonctionId { get; set; }
        public string Adresse1 { get; set; }
        public string Adresse2 { get; set; }
        public string Adresse3 { get; set; }
        public string CodePostal { get; set; }
        public string Ville { get; set; }
        /// <summary>
        /// Latitude and Longitude are decimal, so a person with no position reads 0 rather than
        /// null; QualiteGeocodage is a plain int with no range enforced here.
        /// </summary>
        public decimal Latitude { get; set; }
        public decimal Longitude { get; set; }
        public int QualiteGeocodage { get; set; }
        /// <summary>
        /// NbErreurMDP is an int copied as is; nothing here increments, resets or caps it.
        /// </summary>
        public int NbErreurMDP { get; set; }
        /// <summary>
        /// Both DateTime fields hold DateTime.MinValue when never set, and that value is carried
        /// through unchanged in both directions.
        /// </summary>
        public DateTime DateErreurMDP { get; set; }
        public DateTime DateChangementMDP { get; set; }
        /// <summary>
        /// Photo holds bytes inside the row itself, while PhotoPath is a separate string; the two
        /// are copied independently, so either may be null while the other is set.
        /// </summary>
        public byte[] Photo { get; set; }
        public string PhotoPath { get; set; }
        #endregion

        #region overrides
        //Convert SQLServer Model into SQLiteModel
        public override void SQLiteConverter(data.ModelBase sqlServerChildObject)
        {
            // The cast precedes the base call, so a model of another type throws
            // InvalidCastException with this row still untouched.
            data.ModelPersonne element = (data.ModelPersonne)sqlServerChildObject;
            base.SQLiteConverter(sqlServerChildObject);
            this.Code = element.Code;
            this.Nom = element.Nom;
            this.Prenom = element.Prenom;
            this.CiviliteId = element.CiviliteId;
            this.Email = element.Email;
            this.TelephonePortable = element.TelephonePortable;
            this.TelephoneBureau = element.TelephoneBureau;
            this.TelephoneDomicile = element.TelephoneDomicile;
            this.Utilisateur = element.Utilisateur;
            this.Ressource = element.Ressource;
            this.EtablissementId = element.EtablissementId;
            this.MagasinDefautId = element.MagasinDefautId;
            this.ServiceEquipePreferentielId = element.ServiceEquipePreferentielId;
            this.ZoneAstreintePreferentielId = element.ZoneAstreintePreferentielId;
            this.TauxHoraireId = element.TauxHoraireId;
            this.ProfilId = element.ProfilId;
            this.GroupeUtilisateurId = element.GroupeUtilisateurId;
            this.ArticlePrestationId = element.ArticlePrestationId;
            this.FonctionCode = element.FonctionCode;
            this.FonctionId = element.FonctionId;
            this.Adresse1 = element.Adresse1;
            this.Adresse2 = element.Adresse2;
            this.Adresse3 = element.Adresse3;
            this.CodePostal = element.CodePostal;
            this.Ville = element.Ville;
            this.Latitude = element.Latitude;
            this.Longitude = element.Longitude;
            this.QualiteGeocodage = element.QualiteGeocodage;
            this.NbErreurMDP = element.NbErreurMDP;
            this.DateErreurMDP = element.DateErreurMDP;
            this.DateChangementMDP = element.DateChangementMDP;
            // This assignment passes the array reference and copies no bytes itself.
            this.Photo = element.Photo;
            this.PhotoPath = element.PhotoPath;
        }

        //Convert SQLiteModel into SQLServer Model
        public override void SQLServerConverter(data.ModelBase sqlServerChildObject)
        {
            // Same order as SQLiteConverter: cast, base converter, then specific fields, so a
            // wrong model type fails before the target is written.
            data.ModelPersonne element = (data.ModelPersonne)sqlServerChildObject;
            base.SQLServerConverter(sqlServerChildObject);
            element.Code = this.Code;
            element.Nom = this.Nom;
            element.Prenom = this.Prenom;
            element.CiviliteId = this.CiviliteId;
            element.Email = this.Email;
            element.TelephonePortable = this.TelephonePortable;
            element.TelephoneBureau = this.TelephoneBureau;
            element.TelephoneDomicile = this.TelephoneDomicile;
            element.Utilisateur = this.Utilisateur;
            element.Ressource = this.Ressource;
            element.EtablissementId = this.EtablissementId;
            element.MagasinDefautId = this.MagasinDefautId;
            element.ServiceEquipePreferentielId = this.ServiceEquipePreferentielId;
            element.ZoneAstreintePreferentielId = this.ZoneAstreintePreferentielId;
            element.TauxHoraireId = this.TauxHoraireId;
            element.ProfilId = this.ProfilId;
            element.GroupeUtilisateurId = this.GroupeUtilisateurId;
            element.ArticlePrestationId = this.ArticlePrestationId;
            element.FonctionCode = this.FonctionCode;
            element.FonctionId = this.FonctionId;
            element.Adresse1 = this.Adresse1;
            element.Adresse2 = this.Adresse2;
            element.Adresse3 = this.Adresse3;
            element.CodePostal = this.CodePostal;
            element.Ville = this.Ville;
            element.Latitude = this.Latitude;
            element.Longitude = this.Longitude;
            element.QualiteGeocodage = this.QualiteGeocodage;
            element.NbErreurMDP = this.NbErreurMDP;
            element.DateErreurMDP = this.DateErreurMDP;
            element.DateChangementMDP = this.DateChangementMDP;
            // As in SQLiteConverter, only the reference to the byte array is handed over on this
            // line.
            element.Photo = this.Photo;
            element.PhotoPath = this.PhotoPath;
        }
        #endregion
    }
}
