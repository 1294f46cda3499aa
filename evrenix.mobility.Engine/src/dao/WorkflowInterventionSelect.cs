using System.Collections.Generic;
using engine;
using data;
using tools;
using dao;
using System;
using System.Linq;
using evrenix.mobility.Engine.Cultures;
using core;
using service;

namespace dao
{
    partial class WorkflowIntervention
    {
        public bool DefinirActivite(string ptgId)
        {
            if (!string.IsNullOrEmpty(ptgId) && ptgId != "()")
            {
                return this.DefinirActivite(DomainObjectFactory.GetObject<LigneDepense>(ptgId));
            }
            else
            {
                return this.DefinirActivite((LigneDepense)null);
            }
        }

        public bool DefinirActivite(LigneDepense pointage)
        {
            if (pointage == null)
            {
                _activite = null;
                InterventionFactory.Factory.Persistent = null;
                InterventionFactory.Factory.PersistentId = null;
            }
            else
            {
                _activite = new ActiviteObject(pointage);
                if (_activite.EnCours)
                {
                    _activiteCourante = _activite;
                }
                else if (_activiteCourante != null && _activiteCourante.Id == _activite.Id)
                {
                    _activiteCourante = null;
                    InterventionFactory.Factory.Persistent = null;
                    InterventionFactory.Factory.PersistentId = null;
                }
            }
            return true;
        }

        public bool DefinirActiviteCourante(LigneDepense pointage)
        {
            if (pointage == null)
            {
                _activiteCourante = null;
                return true;
            }
            else
            {
                String idPointage = pointage.ToCreate ? pointage.NewId : pointage.Id;
                if (_activiteCourante == null || _activiteCourante.Id != idPointage)
                {
                    ActiviteObject actTemp = null;
                    if (this.Activite != null && this.Activite.Id == idPointage)
                    {
                        this.Activite.Reload();
                        actTemp = this.Activite;
                    }
                    else
                    {
                        actTemp = new ActiviteObject(pointage);
                    }
                    if (actTemp.EnCours)
                    {
                        _activiteCourante = actTemp;
#if DEBUG
                        System.Diagnostics.Debug.WriteLine("ActiviteCourante Code=" + this._activiteCourante.Pointage.Id + ", Intervention=" + ((this._activiteCourante.Pointage.ImputationActivite != null) ? this._activiteCourante.Pointage.ImputationActivite.Id : this._activiteCourante.Pointage.ImputationIntervention.Id));
#endif
                        return true;
                    }
                    else
                    {
                        if (_activiteCourante != null && _activiteCourante.Id == actTemp.Id)
                        {
                            _activiteCourante = null;
                        }
                        return false;
                    }
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Permet de determiner les actions possibles sur un pointage.
        /// </summary>
        /// <param name="pointage">Pointage dans le contexte duquel nous voulons récupérer les actions</param>
        /// <returns></returns>
        public List<string> ActionsSurPointage(LigneDepense pointage)
        {
            return this.ActionsSurPointage(pointage, pointage.ImputationIntervention);
        }

        public List<string> ActionsSurPointage(LigneDepense pointage, Intervention itv)
        {
            List<string> actions = new List<string>();
            ActiviteObject act = this.ActiviteCourante;

            if (act != null && !act.EnCours)
            {
                act = null;
            }

            String codePointage = pointage == null ? "()" : pointage.GetUniqueId();

            try
            {
                if (pointage?.ImputationActivite != null)
                {
                    if (pointage.SousLigneDepense != null && pointage.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite)
                    {
                        actions.Add(ACTION_TERMINER);
                    }
                    else
                    {
                        if (this.DateCourante == DateTime.Today || ModeAcceptationPointage == "LIBRE")
                        {
                            actions.Add(ACTION_SUR_SITE);
                        }
                    }
                }
                else if (itv != null)
                {
                    // Cas du depot ou présence d'une exception blocante
                    if (itv != null && InterventionFactory.Factory.IsReadOnly(itv) != InterventionFactory.InterventionReadOnly.Not) return actions;

                    // On force le chargement des pointges si l'intervention est sélectionée
                    if (itv != null && InterventionFactory.Factory.PointagesData == null)
                    {
                        InterventionFactory.Factory.LoadPointages(); //Obligatoire ici sinon les pointage d'astreinte ne peuvsent pas etre modifiés !
                    }
                    if (pointage?.Realise ?? true)
                    {
                        if (itv.Statut != data.Referentiel.Statuts.Intervention.ObjTerminee &&
                            core.ConfigurationManagerAccess.Manager.GetBoolValue("affichage.intervention.action.demarrerpointage"))
                        {
                            LigneDepense ptgRealise = act == null ? DashBoardFactory.Factory.DernierPointageRealise() : act.Pointage;

                            if (EtatPointage.EtatTrajet != null) actions.Add(ACTION_EN_TRAJET);
                            actions.Add(ACTION_SUR_SITE);
                            if (pointage == null || (!pointage.FigeeDate || pointage.DateAchatVente.Date <= DateTime.Today) && (!pointage.FigeePersonne || pointage.ImputationPersonneId == engine.Sync.Engine.CurrentUserCode))
                            {
                                if (core.ConfigurationManagerAccess.Manager.GetBoolValue("affichage.intervention.action.demarrerpointage"))
                                {
                                    actions.Add(ACTION_PLANIFICATION);
                                }
                            }
                        }
                    }
                    else
                    {
                        // on grise toutes les actions si le pointage n'appartient pas au courant, s'il est en cours pour un autre ou s'il est figé à une date future
                        if ((!pointage.FigeePersonne || pointage.ImputationPersonne.Id == service.EvrenixServices.Utilisateur) && !(pointage.SousLigneDepense != null && pointage.SousLigneDepense.Going && pointage.ImputationPersonne.Id != service.EvrenixServices.Utilisateur) && !(pointage.FigeeDate && pointage.DateAchatVente.Date > DateTime.Today))
                        {

                            {
                                if (engine.Sync.Engine.GestionAcceptationPointage)
                                {
                                    if (!pointage.Realise)
                                    {
                                        if (pointage.SousLigneDepense == null || (!pointage.SousLigneDepense.Going && pointage.SousLigneDepense.StatutId != data.Referentiel.Statuts.Pointage.CodeSP40Accepte))

                                        {
                                            actions.Add(ACTION_ACCEPTER);
                                        }
                                    }
                                }
                                if (!(pointage.Realise) && !string.IsNullOrEmpty(InterventionFactory.Factory.CodeStatutAbandon) && ( pointage.SousLigneDepense==null || !pointage.SousLigneDepense.Astreinte || pointage.SousLigneDepense.Going)) actions.Add(ACTION_ABANDONNER);

                                if (core.ConfigurationManagerAccess.Manager.GetBoolValue("affichage.intervention.action.demarrerpointage"))
                                {
                                    if (!pointage.Realise && ((pointage.FigeeDate == false || pointage.DateAchatVente.Date <= DateTime.Today) && (pointage.FigeePersonne == false || pointage.ImputationPersonneId == engine.Sync.Engine.CurrentUserCode)))
                                    {
                                        if (pointage.SousLigneDepense == null  ||  !pointage.SousLigneDepense.Going)
                                        {
                                            actions.Add(ACTION_PLANIFICATION);
                                        }
                                    }
                                }

                                // Si le pointage est en cours ou si le jour est celui d'aujourd'hui
                                if ((pointage.SousLigneDepense != null && pointage.SousLigneDepense.Going) || this.DateCourante == DateTime.Today || this.ModeAcceptationPointage == "LIBRE")
                                {
                                    LigneDepense pointageRealise = DashBoardFactory.Factory.DernierPointageRealise();

                                    // Si le pointage n'est pas en trajet
                                    if ((pointage.SousLigneDepense == null || pointage.SousLigneDepense.StatutId.CompareTo(data.Referentiel.Statuts.Pointage.CodeSP50EnTrajet) == -1) && EtatPointage.EtatTrajet != null)
                                    {
                                        actions.Add(ACTION_EN_TRAJET);
                                        actions.Add(ACTION_SUR_SITE);
                                    }
                                    // Si le pointage n'est ni sur site ni terminé
                                    else if (pointage.SousLigneDepense == null || ((pointage.SousLigneDepense.Statut.Code != data.Referentiel.Statuts.Pointage.CodeSP60SurSite) && (pointage.SousLigneDepense.Statut.Code != data.Referentiel.Statuts.Pointage.CodeSP70Termine)))
                                    {
                                        actions.Add(ACTION_SUR_SITE);
                                    }
                                    // Si le pointage est sur site
                                    else if (pointage.SousLigneDepense == null || pointage.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite)
                                    {
                                        if (EtatPointage.EtatDiagnostic != null)
                                        {
                                            actions.Add(ACTION_DIAGNOSTIQUE);
                                        }
                                        actions.Add(ACTION_EN_PAUSE);
                                        actions.Add(ACTION_TERMINER);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
#if ! DEBUG
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, "WorkflowIntervention/ActionsSurPointage", ex.Message, ex, true);
                evrenix.mobility.UIKit.Dialogs.Toast.Show(evrenix.mobility.UIKit.Dialogs.Toast.EBadge.Error, core.StringExtensions.UpperFirstChar(Trad.synchro_complete_necessaire), 0);
#endif
            }

            return actions;
        }

        public bool Charger(string codeParcCourant = null, Personne user = null, bool avecTrajet = false)
        {
            _pointages.Clear();
            try
            {
                List<LigneDepense> list = DashBoardFactory.Factory.RecupererPointages(this.DateCourante, user).OfType<LigneDepense>().ToList();
                Intervention itv = null;
                Activite act = null;

                foreach (LigneDepense p in list)
                {
                    if (p.ToDelete) continue;

                    if (!p.Realise && p.DateAchatVente.TimeOfDay == TimeSpan.Zero && p.ImputationInterventionId != null && core.ConfigurationManagerAccess.Manager.GetBoolValue("workflow.intervention.horodateUniquement")) continue;

                    // Seuls les pointages du jour courant sont chargés
                    if (p.DateAchatVente.Date != this.DateCourante.Date) continue;

                    // Si on n'affiche pas les trajets
                    if (!avecTrajet && p.Etat != null && EtatPointage.EtatTrajet != null && p.Etat == EtatPointage.EtatTrajet) continue;

                    if (p.ImputationIntervention == null)
                    {
                        itv = null;
                        act = p.ImputationActivite;
                    }
                    else
                    {
                        itv = p.ImputationIntervention;
                        act = null;
                    }

                    if (itv == null && act == null) continue;

                    // Si on recherche les interventions d'un parc en particulier
                    if (!string.IsNullOrEmpty(codeParcCourant))
                    {
                        if (p.ImputationIntervention == null) continue;
                        if (!itv.CodeParc.StartsWith(codeParcCourant)) continue;
                    }

                    // Si notre activité est du type dernier trajet
                    if (act != null && act.TypeActivite != null && act.TypeActivite.Id == core.ConfigurationManagerAccess.Manager.GetValue("workflow.intervention.typeDernierTrajet", "")) continue;

                    this.Data.Add(p);
                    this.DefinirActiviteCourante(p);
                }
                return true;
            }
            catch (Exception ex)
            {
                tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Warn, "Chargement de la journée", ex.Message, ex, true);
                return false;
            }
        }

        public LigneDepense RecupererTrajet()
        {
            if (EtatPointage.EtatTrajet == null) return null;
            Intervention intervention = this.Activite.Intervention;
            LigneDepense p = null;
            if (EtatPointage.EtatTrajet != null && intervention != null)
            {
                data.Filtre f = new data.Filtre("LigneDepense");
                f.AddFiltreAttribute("Etat", EtatPointage.EtatTrajet.Code);
                f.AddFiltreAttribute("Realise", false);
                f.AddFiltreAttribute("ImputationIntervention", intervention.GetUniqueId());
                List<LigneDepense> list = data.DataManager.Offline.GetObjects<LigneDepense>(f, 0);

                p = list.Find(x => x.ImputationPersonneId == engine.Sync.Engine.CurrentUser.Id && x.DateAchatVente.Date == this.DateCourante);

                if (p == null)
                {
                    p = list.Find(x => x.ImputationPersonneId == engine.Sync.Engine.CurrentUser.Id);
                }
                if (p == null)
                {
                    p = list.FirstOrDefault();
                }
            }
            return p;
        }

        public LigneDepense RecupererTrajet(Intervention intervention, LigneDepense ptgIntervention)
        {
            if (EtatPointage.EtatTrajet == null) return null;
            LigneDepense p = null;
            if (EtatPointage.EtatTrajet != null && intervention != null)
            {
                data.Filtre f = new data.Filtre("LigneDepense");
                f.AddFiltreAttribute("Etat", EtatPointage.EtatTrajet.Code);
                f.AddFiltreAttribute("ImputationIntervention", intervention.GetUniqueId());
                List<LigneDepense> list = data.DataManager.Offline.GetObjects<LigneDepense>(f, 0);
                List<LigneDepense> tempList = list.FindAll(x => x.ImputationPersonneId == ptgIntervention.ImputationPersonneId && x.DateAchatVente.Date == ptgIntervention.DateAchatVente.Date);

                // Le déplacement a le même date de départ que l'intervention
                if (ptgIntervention.DateAchatVente.TimeOfDay == TimeSpan.Zero)
                {
                    p = tempList.FirstOrDefault();
                }
                // Le déplacement a une date de départ inférieure à l'intervention
                else
                {
                    p = tempList.FirstOrDefault(x => x.DateAchatVente < ptgIntervention.DateAchatVente);
                }
            }
            return p;
        }

        public LigneDepense InitialiserTrajet(bool force, DateTime debutTrajet)
        {
            LigneDepense pointageTrajet = null;
            if (EtatPointage.EtatTrajet != null && this.InterventionSelectionnee != null && this.Pointage!=null)
            {
                TimeSpan dureeTemp = TimeSpan.Zero;
                bool defaut = debutTrajet == DateTime.MinValue;

                if (!force)
                {
                    pointageTrajet = RecupererTrajet();
                }
                if (!defaut)
                {
                    if (this.Pointage.SousLigneDepense != null) this.Pointage.SousLigneDepense.SP50_Quand = debutTrajet;
                    this.Activite.EnTrajet(debutTrajet);
                    dureeTemp = tools.EvrenixUtils.RoundDateTime(DateTime.Now).Subtract(this.Activite.DebutTrajet);
                }
                if (pointageTrajet == null && dureeTemp.TotalMinutes >= 1 && !defaut)
                {
                    pointageTrajet = DomainObjectFactory.NewObject<LigneDepense>();
                    pointageTrajet.Etat = EtatPointage.EtatTrajet;
                    if (Pointage.SousLigneDepense != null && Pointage.SousLigneDepense.Astreinte)
                    {
                        pointageTrajet.SousLigneDepense = DomainObjectFactory.NewObject<SousLigneDepense>();
                        pointageTrajet.SousLigneDepense.ImputationIntervention = this.InterventionSelectionnee;
                        pointageTrajet.SousLigneDepense.Astreinte = true;
                        pointageTrajet.SousLigneDepense.Statut = data.Referentiel.Statuts.Pointage.ObjSP70Termine;
                    }
                }
                if (pointageTrajet != null)
                {
                    pointageTrajet.Libelle = this.Pointage.Libelle;
                    pointageTrajet.ImputationParc = this.InterventionSelectionnee.Parc;
                    pointageTrajet.ImputationPersonne = this.Pointage.ImputationPersonne;
                    pointageTrajet.TypeMouvement = this.Pointage.TypeMouvement;
                    pointageTrajet.ImputationIntervention = this.InterventionSelectionnee;
                    pointageTrajet.DateAchatVente = this.Activite.DebutTrajet;
                    pointageTrajet.DureeAchatVente = dureeTemp;
                    pointageTrajet.Realise = true;
                }
            }
            return pointageTrajet;
        }
    }
}
