/*
 * Derives an intervention list row's number, status text and status colour from Persistent on
 * every read. Parc, client, address and date are plain properties filled by the caller.
 */
using System;
using evrenix.mobility.Touch.Cultures;
using core;
using dao;
using static data.Referentiel;
using static engine.Sync;

namespace evrenix.mobility.Touch
{
    /// <summary>
    /// Lightweight list item. Intervention is null unless Persistent is an Intervention.
    /// </summary>
    public class ModelIntervention : core.ModelItem
    {
        public Intervention Intervention => Persistent != null && Persistent is Intervention ? Persistent as Intervention : null;

        /// <summary>
        /// The non-synchronised rule is the same as in InterventionModel.InitIntervention.
        /// </summary>
        public string NumeroIntervention => Intervention != null && !Intervention.ToCreate && !Intervention.GetUniqueId().Contains("-") ? Trad.num + Intervention.Id : Trad.non_synchronise.UpperFirstChar();

        /// <summary>
        /// The sub-status label wins over the status label; a missing Intervention or Statut, or a
        /// null label, yields an empty string.
        /// </summary>
        public string StatutIntervention => Intervention == null || Intervention?.Statut == null ? "" : (Intervention.SousStatut != null ? Intervention.SousStatut?.Libelle : Intervention.Statut?.Libelle) ?? "";

        /// <summary>
        /// Null when the intervention or its status is missing.
        /// </summary>
        public string CouleurStatut => Intervention?.Statut?.CouleurFond;

        public string ParcLibelle { get; set; } = string.Empty;

        public string ClientLibelle { get; set; } = string.Empty;

        public ElementParc Parc { get; set; }

        public Etablissement Client { get; set; }

        public string AdresseLibelle { get; set; } = string.Empty;

        public DateTime Date { get; set; }
    }
}
