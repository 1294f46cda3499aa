/*
 * Wraps a LigneDepense as a list item: Persistent holds it and Pointage casts it back. Most
 * properties read or write straight through to the entity, so edits land on it directly. Assigning
 * Persistent also derives Statut from the entity. Title falls back to the entity's trace text
 * until a title is set explicitly.
 */
using System;
using core;
using dao;
using data;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch
{
    public class PointageModel : ModelItem
    {
        private string title = null;

        public override string Title
        {
            get
            {
                // A null field means no explicit title. The getter then shows TracePointage only
                // when the sub-line is marked Important, else an empty string; setting Title back
                // to null restores this fallback.
                if (title == null)
                {
                    return Pointage?.SousLigneDepense?.Important == true ? Pointage.TracePointage : "";
                }

                return title;
            }

            set
            {
                title = value;
            }
        }

        /// <summary>
        /// These pass-through accessors dereference Pointage without a null check, so they need
        /// Persistent to hold a LigneDepense first.
        /// </summary>
        public DateTime DateAchatVente { get => Pointage.DateAchatVente; set => Pointage.DateAchatVente = value; }

        public decimal QuantiteAchatVente { get => Pointage.QuantiteAchatVente; set => Pointage.QuantiteAchatVente = value; }

        public TimeSpan HeureAchatVente { get => Pointage.HeureAchatVente; set => Pointage.HeureAchatVente = value; }

        public bool Astreinte { get => Pointage.Astreinte; set => Pointage.Astreinte = value; }

        public bool Realise { get => Pointage.Realise; set => Pointage.Realise = value; }

        /// <summary>
        /// Actif and Working read false when there is no SousLigneDepense.
        /// </summary>
        public bool Actif { get => Pointage.SousLigneDepense?.Going ?? false; }

        public bool Working { get => Pointage.SousLigneDepense?.Working ?? false; }

        public ModelItem TauxHoraire
        {
            get
            {
                return this.Pointage.TauxHoraire == null ? null : new ModelItem { Persistent = this.Pointage.TauxHoraire, Title = this.Pointage.TauxHoraire.Libelle, Tag = this.Pointage.TauxHoraire.Id };
            }
        }

        public ModelItem Etat
        {
            get
            {
                return this.Pointage.Etat == null ? null : new ModelItem { Persistent = this.Pointage.Etat, Title = this.Pointage.Etat.Libelle, Tag = this.Pointage.Etat.Id };
            }
        }

        public ModelItem ImputationPersonne
        {
            get
            {
                return this.Pointage.ImputationPersonne == null ? null : new ModelItem { Persistent = this.Pointage.ImputationPersonne, Title = this.Pointage.ImputationPersonne.NomComplet, Tag = this.Pointage.ImputationPersonne.Id };
            }
        }

        [JsonIgnore]
        public override DomainObject Persistent
        {
            get => base.Persistent; set
            {
                base.Persistent = value;
                // on force le statut de la modélitem
                if (value != null)
                {
                    // The sub-line's own status wins. Without one, Realise decides: true gives
                    // CodeSP70Termine, false gives CodeSP0APlanifier. Pointage is a direct cast,
                    // so a value that is not a LigneDepense throws InvalidCastException here.
                    if (Pointage.SousLigneDepense != null && Pointage.SousLigneDepense.Statut != null)
                    {
                        Statut = Pointage.SousLigneDepense.Statut.Id;
                    }
                    else
                    {
                        Statut = Pointage.Realise ? Referentiel.Statuts.Pointage.CodeSP70Termine : Referentiel.Statuts.Pointage.CodeSP0APlanifier;
                    }
                }
            }
        }

        public string Id
        {
            get { return Persistent == null ? string.Empty : Persistent.GetUniqueId(); }
        }

        [JsonIgnore]
        public LigneDepense Pointage { get => (LigneDepense)Persistent; }

        [JsonIgnore]
        public Intervention Intervention { get => Pointage?.ImputationIntervention; }

        [JsonIgnore]
        public Activite Activite { get => Pointage?.ImputationActivite; }

        /// <summary>
        /// Leaves Persistent null, so the pass-through properties must not be read until it is
        /// assigned.
        /// </summary>
        public PointageModel()
        {

        }

        /// <summary>
        /// Title is cleared before Persistent is assigned, so that setter derives Statut. A null
        /// pointage gives Tag "()" and leaves Statut unchanged.
        /// </summary>
        public PointageModel(LigneDepense pointage)
        {
            this.title = null;
            Persistent = pointage;
            Tag = pointage == null ? "()" : pointage.GetUniqueId();
        }
    }
}
