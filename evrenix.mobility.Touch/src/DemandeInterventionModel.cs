/*
 * Model item wrapping a persisted DemandeIntervention, with settable display fields for parc,
 * client, address, dates, status, answer, internal comment and complement properties. Priority
 * colours and label are derived from the entity's priority, with fallbacks when colours are
 * missing. The IAvecComplement status is routed to the base Statut.
 */
using core;
using tools;
using dao;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;

namespace evrenix.mobility.Touch
{
    public class DemandeInterventionModel : ModelItem, IAvecComplement
    {
        public string VisuHTML { get; set; }

        /// <summary>
        /// Casts Persistent to DemandeIntervention and keeps it out of JSON serialization.
        /// </summary>
        [JsonIgnore]
        public DemandeIntervention DemandeIntervention => (DemandeIntervention)Persistent;


        /// <summary>
        /// Hides the base Libelle with a read-only view of the base Title.
        /// </summary>
        public new string Libelle => base.Title;

        /// <summary>
        /// Hides the base Id by casting Tag to string. A null Tag gives null, and a non-string Tag
        /// throws InvalidCastException.
        /// </summary>
        public new string Id => (string)Tag;

        public string Type { get; set; }

        public string Priorite { get; set; }

        public string CouleurPolice { get; set; }

        public bool IsSynchronize { get; set; }

        public string Parc { get; set; }
        public string CodeParc { get; set; } = "";
        public string IconeParc { get; set; }

        public string AppellationParc { get; set; } = "";
        public string LocalisationParc { get; set; } = "";

        public string Client { get; set; }

        public string NomAdresse { get; set; }
        public string LibelleTypeMaintenance { get; set; }

        public string AdresseComplete { get; set; }
        public string CheminCompletHTML { get; set; }
        public string AdresseInterlocuteurHTML { get; set; }

        public string Destinataire { get; set; }

        public string DateCreation { get; set; }
        public string HeureCreation { get; set; }

        public string StatutPrincipal { get; set; }

        public string DebutDemande { get; set; }
        public string FinDemande { get; set; }

        // double page
        public string Reponse { get; set; }
        public string CommentaireInterne { get; set; }
        /// <summary>
        /// Starts as an empty list, so complements can be added without a null check.
        /// </summary>
        public List<ProprieteModel> Complements { get; set; } = new List<ProprieteModel>();

        public int NumberAttachments { get; set; }

        /// <summary>
        /// Parses the priority's text colour and uses white whenever GetColor yields Transparent.
        /// </summary>
        public Color PrioriteDemandeInterventionForeColor
        {
            get
            {
                Color color = BitmapTools.GetColor(DemandeIntervention?.Priorite?.CouleurTexte, "");
                return color == Color.Transparent ? Color.White : color;
            }
        }

        /// <summary>
        /// With no background colour on the priority, black is used. A parsed white or transparent
        /// colour is also replaced by black.
        /// </summary>
        public Color PrioriteDemandeInterventionBackColor
        {
            get
            {
                if (string.IsNullOrEmpty(DemandeIntervention?.Priorite?.CouleurFond))
                {
                    return Color.Black;
                }

                Color color = BitmapTools.GetColor(DemandeIntervention?.Priorite?.CouleurFond, "");
                return color == Color.White || color == Color.Transparent ? Color.Black : color;
            }
        }
        /// <summary>
        /// Gives an empty string when the request has no priority or the priority has no Libelle.
        /// </summary>
        public string PrioriteDemandeIntervention => DemandeIntervention.Priorite?.Libelle ?? string.Empty;

        public bool AlerteArret { get; set; }

        /// <summary>
        /// Explicit interface implementation that reads and writes the base Statut, so both views
        /// share one value.
        /// </summary>
        string IAvecComplement.Statut { get => base.Statut; set => base.Statut = value; }
    }
}
