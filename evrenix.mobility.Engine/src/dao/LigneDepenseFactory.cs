/*
 * Builds and compares time-entry records (LigneDepense) through a single shared factory instance.
 * AreEquals reads a fixed set of properties by reflection. For any property the entry itself
 * lacks, it falls back to the attached SousLigneDepense. GetPointagePlanningLibelle fills a
 * configurable format string with address, intervention, asset, client, state and timing text to
 * label a planning task. NewPointage creates a not-yet-realised entry for the current user against
 * a given intervention, taking the intervention's asset and a quantity from configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using core;
using static engine.Sync;
using service;
using tools;
using data;

using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Reflection;
using static data.Referentiel;
using engine;

namespace dao
{
    public class LigneDepenseFactory
    {
        #region Singleton

        /// <summary>
        /// Created eagerly when the class is first used; the private constructor keeps this the
        /// only instance, reached through Factory.
        /// </summary>
        static private LigneDepenseFactory _instance = new LigneDepenseFactory();

        public static LigneDepenseFactory Factory
        {
            get { return _instance; }
        }

        private LigneDepenseFactory() : base() { }

        #endregion Singleton

        /// <summary>
        /// Two entries are equal when every listed property holds equal values under object.Equals,
        /// so boxed values compare by content. Values are read by name through reflection on the
        /// runtime type of each entry.
        /// </summary>
        public static bool AreEquals(LigneDepense ligneDepense1, LigneDepense ligneDepense2)
        {
            // Each name is looked up first on the entry, then on its SousLigneDepense when the
            // entry has no such property.
            var attributTestList = new List<string> { "Realise", "ImputationPersonneId", "DateAchatVente", "QuantiteAchatVente", "StatutId" };
            
            // Two nulls count as equal; one null against a non-null entry does not.
            if (ligneDepense1 == null || ligneDepense2 == null)
                return ligneDepense1 == null && ligneDepense2 == null;

            foreach (var attributName in attributTestList)
            {
                try
                {
                    var reelPropriete1Value = ligneDepense1.GetType().GetProperty(attributName).GetValue(ligneDepense1, null);
                    var reelPropriete2Value = ligneDepense2.GetType().GetProperty(attributName).GetValue(ligneDepense2, null);
                    // A property missing on the entry throws NullReferenceException above and sends
                    // the comparison to the catch block below.
                    if (!Equals(reelPropriete1Value, reelPropriete2Value))
                    {
                        return false;
                    }
                }
                catch (NullReferenceException)
                {
                    // When either entry has no SousLigneDepense, this attribute is not compared
                    // and the loop moves on, so it counts as matching.
                    if (ligneDepense1.SousLigneDepense != null && ligneDepense2.SousLigneDepense != null)
                    {
                        var reelPropriete1Value = ligneDepense1.SousLigneDepense.GetType().GetProperty(attributName).GetValue(ligneDepense1.SousLigneDepense, null);
                        var reelPropriete2Value = ligneDepense2.SousLigneDepense.GetType().GetProperty(attributName).GetValue(ligneDepense2.SousLigneDepense, null);
                        if (!Equals(reelPropriete1Value, reelPropriete2Value))
                        {
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any other failure is logged and ends the comparison at once, treating the
                    // entries as equal without checking the remaining attributes.
                    Diagnostic.Log(Diagnostic.ELevelLog.Error, "LigneDepenseFactory/Equality", ex.Message, ex, true);
                    return true;
                }
            }
            return true;
        }



        /// <summary>
        /// Retourne le libellé qui sera affiché sur une tâche de planning, pour un pointage
        /// </summary>
        /// <returns>The pointage planning libelle.</returns>
        /// <param name="pointage">Pointage.</param>
        public static string GetPointagePlanningLibelle(LigneDepense pointage)
        {
            // The template comes from the user's personalisation and can use placeholders 0 to 17,
            // in the order passed to string.Format below; a placeholder above 17 makes
            // string.Format throw FormatException.
            var modele = core.ConfigurationManagerAccess.Manager.GetPersonnalisation("option.planning.libelleCourt");
            // The default shows the intervention number, then its libellé, for example "1523 -
            // Pump check".
            if (string.IsNullOrEmpty(modele)) modele = "{4} - {1}";
            var imputAdresse = string.Empty;
            var imputItvLibelle = string.Empty;
            var imputItvCodePostal = string.Empty;
            var imputItvVille = string.Empty;
            var imputItvNum = string.Empty;
            var imputParcLibelle = string.Empty;
            var imputParcAppellation = string.Empty;
            var imputParcCheminCourt = string.Empty;
            var imputTpsParcours = string.Empty;
            var imputTpsParcoursAdrSoc = string.Empty;
            var imputItvNatureTechnique = string.Empty;
            // Placeholders 11 to 14 are never assigned in this method and always render as empty
            // text.
            var imputPersCivilite = string.Empty;
            var imputPersNom = string.Empty;
            var imputPersPrenom = string.Empty;
            var cliNom = string.Empty;
            var etatLibelle = string.Empty;
            var stLibelle = string.Empty;
            var imputActNum = string.Empty;

            
            // A start time of exactly midnight is read as "no time given", and the label then
            // shows the duration instead of a time range. Example: start 08:30 and end 10:00 give
            // "08:30->10:00" (short time in the current culture); start 00:00 with a duration of 1
            // h 5 min gives "(1H05)".
            var isHeure = pointage.DateAchatVente.Hour != 0 || pointage.DateAchatVente.Minute != 0;
            imputTpsParcours = isHeure ? pointage.DateAchatVente.ToString("t") + "->" + pointage.DateAchatVenteFin.ToString("t") : "(" + pointage.DureeAchatVente.Hours.ToString() + "H" +
                        pointage.DureeAchatVente.Minutes.ToString("D2") + ")";
            // Placeholder 10 always carries the duration and, when a start time is set, is
            // prefixed with the range, e.g. "08:30->10:00 (1H30)"; "D2" pads minutes to two
            // digits.
            imputTpsParcoursAdrSoc = "(" + pointage.DureeAchatVente.Hours.ToString() + "H" +
                        pointage.DureeAchatVente.Minutes.ToString("D2") + ")";
            if (isHeure)
            {
                // ajout des heures
                imputTpsParcoursAdrSoc = pointage.DateAchatVente.ToString("t") + "->" + pointage.DateAchatVenteFin.ToString("t") + " " + imputTpsParcoursAdrSoc;
            }

            if (pointage.ImputationIntervention != null)
            {
                if (pointage.ImputationIntervention.Adresse != null)
                {
                    imputAdresse = pointage.ImputationIntervention.Adresse.Nom;
                    // Keeps only the first two characters of the postal code: "75012" becomes "75"
                    // and "7" stays "7". A null code stays null and formats as empty text.
                    imputItvCodePostal = pointage.ImputationIntervention.Adresse.CodePostal?.Substring(0, Math.Min(pointage.ImputationIntervention.Adresse.CodePostal.Length, 2)) ;
                    imputItvVille = pointage.ImputationIntervention.Adresse.Ville;
                }

                imputItvLibelle = pointage.ImputationIntervention.Libelle;
                imputItvNum = pointage.ImputationIntervention.Numero.ToString();
                imputItvNatureTechnique = pointage.ImputationIntervention.NatureTechnique != null ? pointage.ImputationIntervention.NatureTechnique.Libelle : string.Empty;
            }
            else if (pointage.ImputationActivite != null)
            {
                // With no intervention, the activity's Id fills the intervention-number
                // placeholder 4, not placeholder 14.
                imputItvNum = pointage.ImputationActivite.Id;
            }

            if (pointage.ImputationParc != null)
            {
                imputParcLibelle = pointage.ImputationParc.Libelle;
                imputParcAppellation = pointage.ImputationParc.Appellation;
                imputParcCheminCourt = pointage.ImputationParc.CheminCourtString;
            }
            if (pointage.ImputationClient != null)
            {
                cliNom = pointage.ImputationClient.Nom;
            }
            if (pointage.Etat != null)
            {
                etatLibelle = pointage.Etat.Libelle;
            }
            if (pointage.SousLigneDepense != null)
            {
                stLibelle = pointage.SousLigneDepense.Statut.Libelle;
            }


            return string.Format(modele,
                imputAdresse, // 0
                imputItvLibelle, // 1
                imputItvCodePostal, // 2
                imputItvVille, // 3 
                imputItvNum, // 4
                imputParcLibelle, // 5
                imputParcAppellation, // 6
                imputParcCheminCourt, // 7
                imputItvNatureTechnique, // 8
                imputTpsParcours, // 9
                imputTpsParcoursAdrSoc, // 10
                imputPersCivilite, // 11
                imputPersNom, // 12
                imputPersPrenom, // 13
                imputActNum, // 14
                cliNom, // 15
                etatLibelle, // 16
                stLibelle // 17
                );
        }
        
          
        /// <summary>
        /// Returns null for a null intervention. Otherwise it returns an entry dated now for the
        /// current user, not yet realised, whose quantity is zero when the personalisation setting
        /// is absent.
        /// </summary>
        public static LigneDepense NewPointage(Intervention intervention)
        {
            
            if (intervention == null) return null;
            LigneDepense newplan = DomainObjectFactory.NewObject<LigneDepense>();
            
            newplan.ImputationPersonne = Engine.CurrentUser;
            newplan.DateAchatVente = DateTime.Now;
            
            //v3.26 : Le taux horaire est celui de la personne du pointage.
            newplan.TauxHoraire =Engine.CurrentUser.TauxHoraire;

            //3.28: la charge de pointage s'il est généré via planification dispo
            newplan.QuantiteAchatVente = ConfigurationManagerAccess.Manager.GetDecimalPersonnalisation("option.intervention.chargePlanificationDI",decimal.Zero);
            newplan.ImputationIntervention = intervention;
            // The entry's asset is taken from the intervention, so both refer to the same
            // ElementParc.
            newplan.ImputationParc = intervention?.Parc;
            newplan.Realise = false;

            return newplan;
        }
              
    }

}
