/*
 * Wraps a Personne as Persistent for planning, next to the DatePtgSuivant and DureePtgSuivant
 * values.
 */
using System;
using core;
using dao;
using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    public class PlanificationModel : ModelItem
    {
        public PlanificationModel(Personne personne)
        {
            Persistent = personne;
        }

        [JsonIgnore]
        public Personne Personne { get => (Personne)Persistent; }

        /// <summary>
        /// Builds a new item on every read, with the full name as Title and the id as Tag. It
        /// returns null when there is no person.
        /// </summary>
        public ModelItem ImputationPersonne
        {
            get
            {
                return this.Personne == null ? null : new ModelItem { Persistent = this.Personne, Title = this.Personne.NomComplet, Tag = this.Personne.Id };
            }
        }

        public DateTime DatePtgSuivant { get; set; }
        public decimal DureePtgSuivant { get; set; }
    }
}
