/*
 * View model for a meter entry that wraps either a CompteurMesure or a ProprieteDesc (a free
 * reading) through the Persistent object inherited from EditModel. The derived getters use safe
 * 'as' casts to test which of the two Persistent holds. When neither matches, they fall back to
 * empty strings or zero, and a free reading supplies only Libelle. The settable properties below
 * carry display data set by callers, such as previous-reading texts, client, icons and an HTML
 * summary. The constructor only creates the Consignes list.
 */
using System.Collections.Generic;

using dao;

using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    public class CompteurModel : EditModel<CompteurMesure>
    {
        /// <summary>
        /// An 'as' cast gives null instead of throwing when Persistent holds another type or is
        /// null.
        /// </summary>
        [JsonIgnore]
        public CompteurMesure Compteur { get => Persistent as CompteurMesure; }
        [JsonIgnore]
        public ProprieteDesc ReleveLibre { get => Persistent as ProprieteDesc; }
        /// <summary>
        /// Compteur is checked first, so a meter label takes precedence; a null or unmatched
        /// Persistent gives an empty string.
        /// </summary>
        public string Libelle { 
            get {
                if (Compteur != null)
                {
                    return Compteur.Libelle;
                } else if (ReleveLibre != null)
                {
                    return ReleveLibre.Libelle;
                } else
                {
                    return string.Empty;
                }
            }
        }
        public string Unite { 
            get {
                if (Compteur != null)
                {
                    // With no unit label the null-conditional yields null rather than an empty
                    // string; Trim('.') strips dots at both ends, e.g. '.m3.' becomes 'm3'.
                    return Compteur.UniteComptageMesureLibelle?.Trim('.');
                } else
                {
                    return string.Empty;
                }
            }
        }
        public List<string> Consignes { get; private set; }
        /// <summary>
        /// For a free reading, or when nothing is wrapped, both bounds are zero.
        /// </summary>
        public decimal BorneMin { 
            get {
                if (Compteur != null)
                {
                    return Compteur.BorneMin;
                } else
                {
                    return decimal.Zero;
                }
            }
        }
        public decimal BorneMax {
            get
            {
                if (Compteur != null)
                {
                    return Compteur.BorneMax;
                }
                else
                {
                    return decimal.Zero;
                }
            }
        }
        public string CodeBarreExterne
        {
            get
            {
                if (Compteur != null)
                {
                    return Compteur.CodeBarreExterne;
                }
                else
                {
                    return string.Empty;
                }
            }
        }


        public bool ConformiteObligatoire { get; set; }
        public string IconeParc { get; set; }
        public string InfosRelevePrecedent { get; set; }
        public string InfosValeurRelevePrecedent { get; set; }
        public string InfosDateRelevePrecedent { get; set; }
        /// <summary>
        /// Set by callers; not derived from whether Persistent is a ProprieteDesc.
        /// </summary>
        public bool IsReleveLibre { get; set; }
        public string Client { get; set; }
        public System.DateTime DateHeureReleve { get; set; }
        public string RecapHTML { get; set; }
        public string IconeName { get; set; }
        public bool IsSwipable { get; set; }

        public CompteurModel() : base()
        {
            // Consignes has a private setter, so this list is the only instance and callers fill
            // it in place.
            Consignes = new List<string>();
        }
    }
}
