/*
 * View model for one meter reading. The inherited Persistent holds a HistoriqueCompteurMesure or,
 * at report level, a RapportReleve. Value properties delegate to the reading. Their getters fall
 * back to empty, zero, false, null or DateTime.MinValue when Persistent is not a reading, while
 * their setters write to it directly and need one. Related objects are reached through the reading
 * and excluded from JSON, and serialized output uses ids, labels and freshly built child models in
 * their place. The history, instruction, anomaly, report and place lists start empty in the
 * constructor and are filled by callers.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using dao;
using data;

using core;
using service;
using tools;

namespace evrenix.mobility.Touch
{
    public class ReleveCompteurModel : ModelItem
    {
        #region Propriétés selection - seulement sur mobile
        /// <summary>
        /// Set by callers for display; not derived from ReleveCompteurPrecedent.
        /// </summary>
        public string InfosRelevePrecedent { get; set; }
        public string InfosValeurRelevePrecedent { get; set; }
        public string InfosDateRelevePrecedent { get; set; }
        #endregion

        public bool CompteurRenouveleSaisi { get; set; }
        public string Unite { get; set; }
        public List<string> Consignes { get; private set; }
        public string ConsigneRelevage { get; set; }

        public decimal BorneMin { get; set; }
        public decimal BorneMax { get; set; }

        public bool ConformiteObligatoire { get; set; }

        public string Conformite { 
            get => ReleveCompteur != null ? ReleveCompteur.Conformite : string.Empty; 
            set => ReleveCompteur.Conformite = value; 
        }

        public int Conforme { 
            get => ReleveCompteur != null ? ReleveCompteur.Conforme : 0; 
            set => ReleveCompteur.Conforme = value; 
        }

        public decimal ValeurLue {
            get => ReleveCompteur != null ? ReleveCompteur.ValeurLue : decimal.Zero;
            set => ReleveCompteur.ValeurLue = value;
        }
        /// <summary>
        /// Stores a yes/no state in ValeurLue: true writes 1 and false writes 0, and any value of 1
        /// or more reads back as true, e.g. 2.5 gives true and 0.5 gives false.
        /// </summary>
        public bool EtatLu {
            get => ReleveCompteur != null ? ReleveCompteur.ValeurLue >= 1 : false;
            set => ReleveCompteur.ValeurLue = value ? 1 : 0;
        }

        /// <summary>
        /// The cast gives both branches of the conditional the type bool?; null here means no
        /// reading is wrapped.
        /// </summary>
        public bool? ValeurVide { 
            get => ReleveCompteur != null ? ReleveCompteur.ValeurVide : (bool?)null;
            set => ReleveCompteur.ValeurVide = value;
        }
        public DateTime ValeurDate { 
            get => ReleveCompteur != null ? ReleveCompteur.ValeurDate : DateTime.MinValue;
            set => ReleveCompteur.ValeurDate = value;
        }
        public int ValeurInt { 
            get => ReleveCompteur != null ? ReleveCompteur.ValeurInt : 0;
            set => ReleveCompteur.ValeurInt = value;
        }
        public int ValeurEnum { 
            get => ReleveCompteur != null ? ReleveCompteur.ValeurEnum : 0;
            set => ReleveCompteur.ValeurEnum = value;
        }
        public decimal ValeurDecimal { 
            get => ReleveCompteur != null ? ReleveCompteur.ValeurDecimal : decimal.Zero;
            set => ReleveCompteur.ValeurDecimal = value;
        }
        public bool ValeurBool { 
            get => ReleveCompteur != null ? ReleveCompteur.ValeurBool : false;
            set => ReleveCompteur.ValeurBool = value;
        }
        public string ValeurString { 
            get => ReleveCompteur != null ? ReleveCompteur.ValeurString : ""; 
            set => ReleveCompteur.ValeurString = value;
        }
        public string Lieu { 
            get => ReleveCompteur != null ? ReleveCompteur.Lieu : "";
            set => ReleveCompteur.Lieu = value;
        }
        public string MatriculeAppareil { 
            get => ReleveCompteur != null ? ReleveCompteur.MatriculeAppareil : "";
            set => ReleveCompteur.MatriculeAppareil = value;
        }

        public DateTime DateReleve { 
            get => ReleveCompteur != null ? ReleveCompteur.DateHeure : DateTime.MinValue;
            set => ReleveCompteur.DateHeure = value;
        }
        /// <summary>
        /// Plain stored value, unlike DateReleve, which reads and writes the reading's DateHeure.
        /// </summary>
        public DateTime DateReleveLibre { 
            get; 
            set;
        }

        public bool ReleveFait { 
            get => ReleveCompteur != null ? ReleveCompteur.ReleveFait : false;
            set => ReleveCompteur.ReleveFait = value;
        }

        /// <summary>
        /// The neighbour readings are excluded from JSON, so only their ids are exposed; empty when
        /// there is no neighbour.
        /// </summary>
        public string RelevePrecedentId { 
            get => ReleveCompteurPrecedent != null ? ReleveCompteurPrecedent.GetUniqueId() : string.Empty;
        }
        public string ReleveSuivantId { 
            get => ReleveCompteurSuivant != null ? ReleveCompteurSuivant.GetUniqueId() : string.Empty;
        }

        public bool Signe {
            get => RapportReleve != null ? RapportReleve.Signe : false;
        }
        /// <summary>
        /// Returns the report's full name with a dark green '(Signé)' HTML suffix when signed, e.g.
        /// 'Rapport A' becomes 'Rapport A &lt;font color='darkgreen'&gt;(Signé)&lt;/font&gt;'. The
        /// result contains markup, so it must be shown by a view that renders HTML.
        /// </summary>
        public string Categorie {
            get {
                if (RapportReleve != null)
                {
                    string categ = RapportReleve.NomComplet;
                    if (RapportReleve.Signe)
                    {
                        categ += " <font color='darkgreen'>(Signé)</font>";
                    }
                    return categ;
                } else
                {
                    return string.Empty;
                }
            }
        }
        public string CategorieTag
        {
            get => RapportReleve != null ? RapportReleve.GetUniqueId() : string.Empty;
        }
        public string CategorieDescription
        {
            get => RapportReleve != null ? RapportReleve.ComplementAdresse : string.Empty;
        }

        public string CodeNatureReleve {
            get {
                // Both the reading and its nature must be present; if either is missing the code
                // is empty.
                if (ReleveCompteur != null && ReleveCompteur.NatureReleve != null)
                {
                    return ReleveCompteur.NatureReleve.Id; 
                } else
                    return "";
            }
        }

        /// <summary>
        /// Builds a new RapportReleveModel on every read, so changes to its own lists, such as
        /// TypesRapport, are not kept between reads. Edits through its delegating properties still
        /// reach the shared report.
        /// </summary>
        public RapportReleveModel Rapport
        {
            get
            {
                if (ReleveCompteur != null && ReleveCompteur.Rapport != null)
                {
                    return new RapportReleveModel(ReleveCompteur.Rapport);
                } else
                    return null;
            }
        }

        /// <summary>
        /// Also a fresh wrapper on each read, built around the reading's anomaly.
        /// </summary>
        public AnomalieReleveModel AnomalieReleve
        {
            get
            {
                if (ReleveCompteur != null && ReleveCompteur.AnomalieReleve != null)
                {
                    return new AnomalieReleveModel(ReleveCompteur.AnomalieReleve);
                } else 
                    return null;
            }
        }

        [JsonIgnore]
        public override DomainObject Persistent { get => base.Persistent; set => base.Persistent = value; }
        /// <summary>
        /// Falls back to Persistent as RapportReleve when no reading is wrapped, so a report-level
        /// row still yields Signe, Categorie and CategorieTag.
        /// </summary>
        [JsonIgnore]
        public RapportReleve RapportReleve { get => ReleveCompteur != null ? ReleveCompteur.Rapport : Persistent as RapportReleve; }
        /// <summary>
        /// The 'as' cast makes every delegating getter return its default when Persistent is a
        /// report or null.
        /// </summary>
        [JsonIgnore]
        public HistoriqueCompteurMesure ReleveCompteur { get => Persistent as HistoriqueCompteurMesure; }
        [JsonIgnore]
        public HistoriqueCompteurMesure ReleveCompteurPrecedent { get => ReleveCompteur != null ? ReleveCompteur.RelevePrecedent : null; }
        [JsonIgnore]
        public HistoriqueCompteurMesure ReleveCompteurSuivant { get => ReleveCompteur != null ? ReleveCompteur.ReleveSuivant : null; }
        [JsonIgnore]
        public Intervention Intervention { get => ReleveCompteur != null ? ReleveCompteur.Intervention : null; }
        [JsonIgnore]
        public CompteurMesure Compteur { get => ReleveCompteur != null ? ReleveCompteur.CompteurMesure : null; }
        [JsonIgnore]
        public ProprieteDesc ProprieteDesc { get => ReleveCompteur != null ? ReleveCompteur.ProprieteDesc : null; }

        public List<ReleveCompteurModel> Historique { get; private set; }
        public List<AnomalieReleveModel> Anomalies {  get; private set; }
        public List<RapportReleveModel> Rapports { get; private set; }
        public List<string> Lieux { get; private set; }

        #region constructor
        /// <summary>
        /// The lists have private setters, so these instances are the only ones and are filled in
        /// place.
        /// </summary>
        public ReleveCompteurModel() : base()
        {
            Historique = new List<ReleveCompteurModel>();
            Consignes = new List<string>();
            Anomalies = new List<AnomalieReleveModel>();
            Rapports = new List<RapportReleveModel>();
            Lieux = new List<string>();
        }
        #endregion
    }
}
