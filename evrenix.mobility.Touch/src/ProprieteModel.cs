/*
 * Presents one property descriptor and its value for editing. The ProprieteDesc held as Persistent
 * supplies the type and format, while Valeur holds the typed value slots. The getters fall back to
 * defaults when either object is missing. LibelleEntite turns a stored id into a readable label by
 * looking up the entity named in Format.
 */
using System;
using core;
using dao;
using evrenix.mobility.Touch.Extensions;
using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    public class ProprieteModel : ModelItem
    {
        [JsonIgnore]
        public ProprieteDesc ProprieteDesc
        {
            get
            {
                return Persistent != null ? (ProprieteDesc)Persistent : null;
            }
        }

        [JsonIgnore]
        public ProprieteValeur Valeur { get; set; }

        public string Categorie { get; set; }

        public string TypePropriete
        {
            get
            {
                // Needs TypePropriete to be set on any descriptor present. Without a descriptor
                // the result is empty.
                return ProprieteDesc != null ? ProprieteDesc.TypePropriete.Code : string.Empty;
            }
        }

        public string Format
        {
            get
            {
                return ProprieteDesc != null ? ProprieteDesc.Format : string.Empty;
            }
            set
            {
                // A write without a descriptor is ignored. Otherwise it goes into the descriptor
                // held in Persistent.
                if (ProprieteDesc != null)
                    ProprieteDesc.Format = value;
            }
        }

        public bool Obligatoire { get; set; }

        public DateTime ValeurDate
        {
            get
            {
                return Valeur != null ? Valeur.ValeurDate : DateTime.MinValue;
            }

            // Every value setter writes straight into Valeur, so Valeur must be assigned before
            // any write.
            set
            {
                Valeur.ValeurDate = value;
            }
        }

        public string ValeurDateString
        {
            get
            {
                // DateTime.MinValue means no date and gives an empty string. Other dates use the
                // sortable "s" pattern, yyyy-MM-ddTHH:mm:ss.
                return ValeurDate == DateTime.MinValue ? "" : ValeurDate.ToString("s");
            }
        }

        public int ValeurInt
        {
            get
            {
                return Valeur != null ? Valeur.ValeurInt : 0;
            }

            set
            {
                Valeur.ValeurInt = value;
            }
        }

        /// <summary>
        /// Uses the same ValeurString slot as ValeurString, so writing either one changes both.
        /// </summary>
        public string ValeurEnum
        {
            get
            {
                return Valeur != null ? Valeur.ValeurString : string.Empty;
            }

            set
            {
                Valeur.ValeurString = value;
            }
        }

        public decimal ValeurDecimal
        {
            get
            {
                return Valeur != null ? Valeur.ValeurDecimal : 0.0M;
            }

            set
            {
                Valeur.ValeurDecimal = value;
            }
        }

        public bool ValeurBool
        {
            get
            {
                return Valeur != null ? Valeur.ValeurBool : false;
            }

            set
            {
                Valeur.ValeurBool = value;
            }
        }

        public string ValeurString
        {
            get
            {
                return Valeur != null ? Valeur.ValeurString : "";
            }

            set
            {
                Valeur.ValeurString = value;
            }
        }

        public string ValeurTexte
        {
            get
            {
                return Valeur != null ? Valeur.ValeurTexte : "";
            }

            set
            {
                Valeur.ValeurTexte = value;
            }
        }

        public string ValeurId
        {
            get
            {
                return Valeur != null ? Valeur.ValeurId : "";
            }
        }

        public string LibelleEntite
        {
            get
            {
                // Only a non-empty ValeurId is resolved. The first '|' segment of Format names the
                // entity, so "PERSONNE|..." selects a Personne lookup.
                if (!string.IsNullOrEmpty(ValeurId))
                {
                    // With no descriptor, Format is empty, the segment is empty and the id is
                    // returned unchanged.
                    String entite = Format.Split('|')[0];
                    if (entite == "CODELIBELLE")
                    {
                        // A lookup that finds nothing falls back to showing the raw id.
                        CodeLibelle codelibelle = DomainObjectFactory.GetObject<CodeLibelle>(ValeurId);
                        return codelibelle?.Libelle ?? ValeurId;
                    }
                    else if (entite == "PERSONNE")
                    {
                        Personne persone = DomainObjectFactory.GetObject<Personne>(ValeurId);
                        return persone?.Libelle ?? ValeurId;
                    }
                    else return ValeurId;
                }
                return "";
            }
        }
    }
}
