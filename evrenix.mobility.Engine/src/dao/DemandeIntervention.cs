/*
 * Adds behaviour on top of the stored fields: display properties built from the equipment path and
 * address, status tracking for IAvecStatut, and save-state preparation. A notification named
 * STATUT makes UpdateDate stamp the status timestamps. After a load, a sub-status whose main
 * status differs from the current one is dropped. PrepareState names the operation type and
 * appends one-shot operations for DateHeureMarcheArret and Flag, resetting both so they go out
 * only with the next save.
 */
using System;
using System.Collections.Generic;
using data;
using tools;

namespace dao
{
    public partial class DemandeIntervention : IAvecStatut
    {
        private Chrono _chrono;
        public Chrono Chrono { get { return _chrono; } set { SetValue(ref _chrono, value, CHRONO); } }


        /// <summary>
        /// An alias: reads and writes go through ChargePrevu and its SetValue call.
        /// </summary>
        public decimal ChargeAPlanifier { get { return ChargePrevu; } set { ChargePrevu = value; } }
        /// <summary>
        /// Both path properties return an empty string when there is no Parc or its path is null;
        /// their empty setters accept and discard writes.
        /// </summary>
        public string ParcChemin { get { return Parc?.CheminString ?? ""; }  set { } }
        public string ParcCheminCourt { get { return Parc?.CheminCourtString ?? ""; } set { } }
        public string AdresseCompleteHtml { get { if (Adresse != null) return Adresse.AdresseComplete.Replace(System.Environment.NewLine, "<br/>"); else return ""; } }

        public string ArborescenceHTML
        {
            get
            {
                if (Parc == null) return "";
                int indent = 0;
                string retour = "";
                foreach (var item in Parc.CheminString.Split('/'))
                {
                    // For a path "A/B/C" the result is "A<br/>|--B<br/>&nbsp;&nbsp;&nbsp;|--C":
                    // the first segment has no prefix and each deeper one gets three more spaces.
                    if (indent == 0) retour = item;
                    else
                    {
                        retour += "<br/>";
                        for (int i = 0; i < 3 * (indent - 1); i++)
                        {
                            retour += "&nbsp;";
                        }
                        retour += "|--" + item;
                    }
                    indent++;
                }
                return retour;
            }
        }
      
        public DateTime DateHeureMarcheArret { get; set; }

        /// <summary>
        /// Flags sent with the next save (for example creationAutoItvDepuisDI), then cleared.
        /// </summary>
        public List<OperationParametre> Flag { get; set; }

        protected override void OnPropertyChange(string property, object newValue)
        {
            base.OnPropertyChange(property, newValue);
            // The base handler runs first. Only the name STATUT stamps dates, and its value must
            // be a Statut or null for the cast.
            if (property == STATUT) UpdateDate((Statut)newValue, DateTime.Now);
        }
        public override void AfterLoad(ModelBase model)
        {
            base.AfterLoad(model);
            // Reading SousStatut may trigger its factory lookup; the fields are cleared directly,
            // so no change is recorded.
            if (SousStatut != null && SousStatut.StatutPrincipalId != _statutId)
            {
                _sousStatut = null;
                _sousStatutId = null;
            }
            
        }

        public Statut GetFirstStatut() { return DomainObjectFactory.GetObject<Statut>(((ModelIntervention)Model).StatutId); }
        public SousStatut GetFirstSousStatut() { return DomainObjectFactory.GetObject<SousStatut>(((ModelIntervention)Model).SousStatutId); }
        /// <summary>
        /// Both compare the current ids with those in the Model snapshot taken at load.
        /// </summary>
        public bool StatutChanged() { return ((ModelIntervention)Model).StatutId != StatutId; }
        public bool SousStatutChanged() { return ((ModelIntervention)Model).SousStatutId != SousStatutId; }

        public void UpdateDate(Statut nouveau, DateTime date)
        {
            if (nouveau == null) return;
            // For example, going straight to Terminee with no dates set gives DICREEE_Quand,
            // DIENVOYEE_Quand and DIPRISEENCOMPTE_Quand the same date, then DITERMINEE_Quand;
            // explicitly matched dates are overwritten.
            if (nouveau.Code == Referentiel.Statuts.DemandeIntervention.CodeCreee)
                DICREEE_Quand = date;
            else
            {
                if (!DICREEE_Quand.HasValue || DICREEE_Quand.Value == default) DICREEE_Quand = date;
                if (nouveau.Code == Referentiel.Statuts.DemandeIntervention.CodeAValider)
                    DIAVALIDER_Quand = date;
                else if (nouveau.Code == Referentiel.Statuts.DemandeIntervention.CodeValidee)
                    DIVALIDEE_Quand = date;
                else if (nouveau.Code == Referentiel.Statuts.DemandeIntervention.CodeEnvoyee)
                    DIENVOYEE_Quand = date;
                else
                {
                    if (!DIENVOYEE_Quand.HasValue || DIENVOYEE_Quand.Value == default) DIENVOYEE_Quand = date;
                    if (nouveau.Code == Referentiel.Statuts.DemandeIntervention.CodeRefusee)
                        DIREFUSEE_Quand = date;
                    else if (nouveau.Code == Referentiel.Statuts.DemandeIntervention.CodePriseEnCompte)
                        DIPRISEENCOMPTE_Quand = date;
                    else
                    {
                        if (!DIPRISEENCOMPTE_Quand.HasValue || DIPRISEENCOMPTE_Quand.Value == default) DIPRISEENCOMPTE_Quand = date;
                        if (nouveau.Code == Referentiel.Statuts.DemandeIntervention.CodeAbandonnee)
                            DIABANDONNEE_Quand = date;
                        else if (nouveau.Code == Referentiel.Statuts.DemandeIntervention.CodeTerminee)
                            DITERMINEE_Quand = date;
                        else
                        {
                            // Any code reaching this point, Historisee or not, fills an empty
                            // DITERMINEE_Quand.
                            if (!DITERMINEE_Quand.HasValue || DITERMINEE_Quand.Value == default) DITERMINEE_Quand = date;
                        
                            if (nouveau.Code == Referentiel.Statuts.DemandeIntervention.CodeHistorisee)
                                DIHISTORISEE_Quand = date;
                        }
                    }
                }
            }
        }
        internal override void PrepareState(ref ModificationState state)
        {
            // Set before base.PrepareState so that call runs with it, and both operation names
            // below use it.
            state.OperationType = "demandeInterventionWeb";
            base.PrepareState(ref state);

            // MinValue means "no value"; resetting it after queuing sends the operation only once.
            if (DateHeureMarcheArret != DateTime.MinValue)
            {
                OperationState operation = new OperationState("operation." + state.OperationType + ".enregistrer", null);
                operation.AddParametre("dateHeureMarcheArret", DateHeureMarcheArret);
                state.Operations.Add(operation);
                DateHeureMarcheArret = DateTime.MinValue;
            }

            if (Flag != null && Flag.Count > 0)
            {
                OperationState operation = new OperationState("operation." + state.OperationType + ".enregistrer", null);
                operation.Flag = Flag;
                state.Operations.Add(operation);
                Flag = null;
            }
        }
    }
}
