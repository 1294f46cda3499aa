/*
 * Wraps one intervention or one time-entry line (LigneDepense) as a list/edit item and turns its
 * domain data into display strings, colours and state icons. Each constructor sets Persistent,
 * whose setter links Intervention and Pointage. It then calls InitIntervention, InitActivite
 * and/or InitPointage, in that order, to fill the plain properties, and later steps overwrite
 * earlier ones. Client, Parc, Adresse, Intervenant, FormattedParc and ParcAdresse are worked out
 * on first read and kept in private fields, so later changes to Intervention or Activite do not
 * show once a value is cached. The alert and status colour properties are recomputed on every read
 * against the current date and time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using core;
using service;
using dao;
using static data.Referentiel;
using static engine.Sync;
using Newtonsoft.Json;
using tools;
using evrenix.mobility.Touch.ViewForms.Resources;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Parc;
using Xamarin.Forms;
using EvrenixSyncEngine = engine.Sync;

namespace evrenix.mobility.Touch
{
    public class InterventionModel : EditModel<DomainObject>
    {
        /// <summary>
        /// Lazy caches for the computed display properties; null means "not computed yet", so a
        /// getter that computes null or leaves the field unset will try again on the next read.
        /// </summary>
        private ElementParc parcAdresse = null;
        private string client = null;
        private string parc = null;
        private string adresse = null;
        private string intervenant = null;
        private string formattedParc = null;
        #region Accesseurs

        [JsonIgnore]
        public override DomainObject Persistent
        {
            get => base.Persistent;
            set 
            {
                // The base value is stored first, then the concrete type decides the links: an
                // Intervention is used directly, while a time entry also becomes Pointage and
                // takes its ImputationIntervention, which may be null for activity or pay entries.
                // Any other type only updates the base value.
                base.Persistent = value;

                if (value is Intervention itv)
                {
                    Intervention = itv;
                }
                else
                if (value is LigneDepense ptg)
                {
                    Pointage = ptg;
                    Intervention = Pointage.ImputationIntervention;
                }
            }
        }

        /// <summary>
        /// When the constructors have built a Tag, it wins over the base id; for example, time
        /// entry 34 on intervention 12 yields "12.34", and an activity entry yields ".34".
        /// </summary>
        public override string Id => Tag != null?Tag.ToString():base.Id;

        /// <summary>
        /// modèles d'interventions
        /// </summary>
        [JsonIgnore]
        public Intervention Intervention { get; set; }

        public Activite Activite { get; set; }

        [JsonIgnore]
        public ElementParc ParcAdresse 
        {
            get
            {
                // The lookup runs only once an intervention is linked; a null result is not
                // cached, so the factory is asked again on the next read.
                if (parcAdresse == null && Intervention != null)
                {
                    parcAdresse = ParcFactory.Factory.RechercheParcAdresse(Intervention.Parc);
                }

                return parcAdresse;
            }
        }

        public string Client
        {
            get
            {
                if (client == null)
                {
                    // Uses the intervention address name when present, otherwise the name of the
                    // address found from the parc, otherwise an empty string; the empty string is
                    // non-null, so the miss is cached too.
                    client = string.IsNullOrEmpty(Intervention?.Adresse?.Nom) ? ParcFactory.Factory.RechercheAdresse(Intervention?.Parc)?.Nom ?? string.Empty : Intervention.Adresse.Nom;
                }

                return client;
            }
        }

        public string Parc
        {
            get
            {
                if(parc == null)
                {
                    if(Intervention != null)
                    {
                        // The short-path label is stripped of the client name and city so only the
                        // equipment part remains. Example: "Acme/Lyon/Bat A" with client "Acme"
                        // and city "Lyon" becomes "//Bat A" after both replacements, then "Bat A"
                        // after Trim('/'). The later reads of Parc go back through this getter and
                        // return the field just assigned.
                        parc = ParcUtils.LibelleParc(Intervention.ParcCheminCourt);
                        if (!string.IsNullOrEmpty(Client))
                        {
                            parc = Parc?.Replace(Client, "");
                            if(!string.IsNullOrEmpty(Intervention.Adresse?.Ville))
                            {
                                parc = Parc.Replace(Intervention.Adresse.Ville, "").Trim();
                            }

                            parc = Parc.Trim('/');
                        }
                    }
                    else
                    if(Activite != null)
                    {
                        if (Activite.Site != null)
                        {
                            // In service mode, a site other than the current user's establishment
                            // is shown by its full address; the user's own site, or any site
                            // outside service mode, is shown by name.
                            if (EvrenixServices.ModeService && Activite.Site != EvrenixSyncEngine.Engine.CurrentUser.Etablissement)
                            {
                                parc = Activite.Site.AdresseComplete;
                            }
                            else
                            {
                                parc = Activite.Site.Nom;
                            }
                        }
                        else
                        {
                            // An empty string caches "no site"; when neither Intervention nor
                            // Activite is set, parc stays null and is recomputed on each read.
                            parc = "";
                        }
                    }
                }

                return parc;
            }
        }

        public string Adresse
        {
            get
            {
                if(adresse == null)
                {
                    if(Intervention != null)
                    {
                        // Order of precedence: full address in service mode for a foreign address,
                        // then the parc label with its appellation in brackets, for example
                        // "Chaufferie (CH01)", then the raw short path.
                        if (EvrenixServices.ModeService && Intervention.Adresse != EvrenixSyncEngine.Engine.CurrentUser.Etablissement)
                        {
                            adresse = Intervention.AdresseComplete.Trim();
                        }
                        else
                        if (!string.IsNullOrEmpty(Intervention.Parc?.Libelle))
                        {
                            adresse = !string.IsNullOrEmpty(Intervention.Parc.Appellation) ? $"{Intervention.Parc.Libelle} ({Intervention.Parc.Appellation})" : Intervention.Parc.Libelle;
                        }
                        else
                        {
                            adresse = Intervention.ParcCheminCourt;
                        }
                    }
                    else
                    if (Activite != null)
                    {
                        if (Activite.Site != null)
                        {
                            if (EvrenixServices.ModeService && Activite.Site != EvrenixSyncEngine.Engine.CurrentUser.Etablissement)
                            {
                                adresse = Activite.Site.AdresseComplete;
                            }
                            else
                            {
                                adresse = Activite.Site.Nom;
                            }
                        }
                        else
                        {
                            // As with Parc, an activity without a site caches an empty string,
                            // while having no intervention and no activity leaves the field null.
                            adresse = "";
                        }
                    }
                }
                
                return adresse;
            }
        }

        public string Intervenant
        {
            get 
            {
                if (intervenant == null)
                {
                    // Null when there is no Pointage, and in that case it is looked up again on
                    // each read.
                    intervenant = Pointage?.ImputationPersonne.NomComplet;
                }

                return intervenant; 
            }
        }

        /// <summary>
        /// pointage 
        /// </summary>
        [JsonIgnore]
        public virtual LigneDepense Pointage { get; set; }

        /// <summary>
        /// InitIntervention sets this from the planned start; for time entries InitPointage then
        /// replaces it with the entry date.
        /// </summary>
        [JsonIgnore]
        public DateTime SortDate { get; set; }

        #region Workflow
        public bool Defaut => Intervention?.Reserve ?? false;

        public bool DefautLeve => Intervention?.LeveeDeReserve ?? false;

        public string CodeParc => Intervention?.Parc?.Appellation ?? string.Empty;

        public string CodeAdresse { get; set; }

        public string DebutPrevu { get; set; }

        public string FinPrevu { get; set; }

        public string DebutReel { get; set; }

        public string DateButee { get; set; }

        public string DateHeureAppel { get; set; }
        #endregion

        public string NumeroItv { get; set; }

        public string Libelle { get; set; }

        public string Date { get; set; }

        public string Horaire { get; set; }

        public string Duree { get; set; }

        public string DureePrevue { get; set; }

        public string DureeRealisee { get; set; }

        public string DureeTrajet { get; set; }

        public double Distance { get; set; }

        public string CouleurTechnique { get; set; }

        public int Envoi { get; set; }

        public bool AlertArret { get; set; }

        public string ActiviteId { get; set; }

        public bool MessageInformatif { get; set; }

        /// <summary>
        /// indique l'item est en gras
        /// </summary>
        public bool Bold { get; set; }

        /// <summary>
        /// gestion des groupes
        /// </summary>
        public int GroupPosition { get; set; }

        public string GroupTitle { get; set; }

        /// <summary>
        /// type d'intervention
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// libellé de la priorité d l'intervention
        /// </summary>
        public string PrioriteIntervention { get; set; }

        /// <summary>
        /// statut ou sous-statut de l'intervention
        /// </summary>
        public string StatutIntervention 
        { 
            get
            {
                // Empty when there is no intervention or no status; otherwise the sub-status label
                // is preferred over the status label, and a null label also gives "".
                return Intervention == null || Intervention?.Statut == null?"":(Intervention.SousStatut != null ? Intervention.SousStatut?.Libelle :Intervention.Statut?.Libelle) ?? "";
            } 
        } 

        public string CouleurAlertePointage
        {
            get
            {
                // Decision order: white when there is no entry or it is done, the frozen colour
                // when the date is fixed, the late colour when the deadline has passed, otherwise
                // white. A deadline before today is late. A deadline today counts only if it has a
                // time of day that is already past: 10:00 read at 11:00 is late, while 00:00 today
                // is not.
                if(Pointage == null || Pointage.Realise)
                    return Colors.White.ToHex();

                if(Pointage.FigeeDate)
                    return Colors.Statuts.BgPointageFige.ToHex();

                if(Intervention != null)
                {
                    if (Intervention.DateButee != DateTime.MinValue && !Pointage.Realise)
                    {
                        var retard = false;
                        if(Intervention.DateButee < DateTime.Today)
                        {
                            retard = true;
                        }
                        else
                        {
                            if (Intervention.DateButee.Date == DateTime.Today && Intervention.DateButee.TimeOfDay != TimeSpan.Zero && Intervention.DateButee.TimeOfDay < DateTime.Now.TimeOfDay)
                            {
                                retard = true;
                            }
                        }

                        if (retard)
                        {
                            return Colors.Statuts.BgPointageEnRetard.ToHex();
                        }
                    }
                }

                return Colors.White.ToHex();
            }
        }

        /// <summary>
        /// Text twin of CouleurAlertePointage using the same sequence of checks, so both must be
        /// changed together to keep label and colour matching.
        /// </summary>
        public string AlertePointage
        {
            get
            {
                if (Pointage == null || Pointage.Realise)
                    return "";

                if (Pointage.FigeeDate)
                    return Trad.fige.UpperFirstChar();

                if (Intervention != null)
                {
                    if (Intervention.DateButee != DateTime.MinValue && !Pointage.Realise)
                    {
                        var retard = false;
                        if (Intervention.DateButee < DateTime.Today)
                        {
                            retard = true;
                        }
                        else
                        {
                            if (Intervention.DateButee.Date == DateTime.Today && Intervention.DateButee.TimeOfDay != TimeSpan.Zero && Intervention.DateButee.TimeOfDay < DateTime.Now.TimeOfDay)
                            {
                                retard = true;
                            }
                        }

                        if (retard)
                        {
                            return Trad.en_retard;
                        }
                    }
                }

                return "";
            }
        }

        public string StatutPause
        {
            get
            {
                // Shows the pause label whenever the linked intervention has a step set in
                // EtapeApres.
                if (Pointage?.ImputationIntervention?.EtapeApres != null)
                {
                    return Trad.en_pause.UpperFirstChar();
                }

                return string.Empty;
            }
        }

        public string CouleurStatutPointage
        {
            get
            {
                // An entry that is done, or whose sub-line status id equals the SP70 code, gets
                // the done colour. Sub-line status codes SP40, SP50 and SP60 get the accepted
                // colour, and everything else is white.
                if(Pointage == null)
                    return Colors.White.ToHex();

                else if(Pointage.Realise || (Pointage.SousLigneDepense != null && Pointage.SousLigneDepense.StatutId == data.Referentiel.Statuts.Pointage.CodeSP70Termine))
                {
                    return Colors.Statuts.BgPointageRealise.ToHex(); ; 
                }
                else
                {
                    if (Pointage.SousLigneDepense?.Statut != null)
                    {
                        if (Pointage.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP40Accepte || Pointage.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP50EnTrajet || Pointage.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite)
                        {
                            return Colors.Statuts.BgPointageAccepte.ToHex(); ;
                        }
                    }

                    return Colors.White.ToHex();
                }
            }
        }

        /// <summary>
        /// Mirrors CouleurStatutPointage: the done label first, then the sub-line status label for
        /// codes SP40 to SP60, then the sub-line sub-status label, else "".
        /// </summary>
        public string StatutPointage
        {
            get
            {
                if(Pointage == null)
                    return "";

                else if(Pointage.Realise || (Pointage.SousLigneDepense != null && Pointage.SousLigneDepense.StatutId == data.Referentiel.Statuts.Pointage.CodeSP70Termine))
                {
                    return Cultures.Trad.realise.UpperFirstChar();
                }
                else
                {
                    if (Pointage.SousLigneDepense?.Statut != null)
                    {
                        if(Pointage.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP40Accepte)
                        {
                            return Pointage.SousLigneDepense.Statut.Libelle;
                        }
                        else
                        if (Pointage.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP50EnTrajet || Pointage.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite)
                        {
                            return Pointage.SousLigneDepense.Statut.Libelle;
                        }
                        else
                        if (Pointage.SousLigneDepense.SousStatut != null)
                        {
                            return Pointage.SousLigneDepense.SousStatut.Libelle;
                        }
                    }

                    return "";
                }
            }
        }

        public string FormattedParc
        {
            get
            {
                if(formattedParc == null)
                {
                    if(Intervention != null)
                    {
                        // Appends CodeParc in brackets and drops one leading slash; for example
                        // "/Site/Bat A" with code "BA1" becomes "Site/Bat A (BA1)". A null or
                        // empty path stays as it is and is not decorated.
                        formattedParc = Intervention.Parc?.CheminCourtString;
                        if (!string.IsNullOrEmpty(formattedParc))
                        {
                            if (!string.IsNullOrEmpty(CodeParc)) formattedParc = $"{formattedParc} ({CodeParc})";
                            if (formattedParc.StartsWith("/")) formattedParc = formattedParc.Substring(1);
                        }
                    }
                    else
                    if(Activite != null)
                    {
                        if (Activite.Site != null)
                        {
                            if (EvrenixServices.ModeService && Activite.Site != EvrenixSyncEngine.Engine.CurrentUser.Etablissement)
                            {
                                formattedParc = Activite.Site.AdresseComplete;
                            }
                            else
                            {
                                formattedParc = Activite.Site.Nom;
                            }
                        }
                        else
                        {
                            formattedParc = "";
                        }
                    }
                }

                return formattedParc;
            }
        }

        /// <summary>
        /// couleur de l'écriture en fonction otu celle du fond
        /// </summary>
        public Xamarin.Forms.Color PrioriteInterventionForeColor
        {
            get 
            {
                // Interpolation turns a missing priority text colour into an empty string before
                // parsing; a transparent result is replaced by white.
                Xamarin.Forms.Color temp = $"{Intervention?.Priorite?.CouleurTexte}".GetColor();
                return temp == Xamarin.Forms.Color.Transparent ? Xamarin.Forms.Color.White : temp;
            }
        }

        public Xamarin.Forms.Color PrioriteInterventionBackColor
        {
            get
            {
                // The background falls back to black when no colour is given or the colour parses
                // to white or transparent, so the default white text from
                // PrioriteInterventionForeColor remains readable.
                if(string.IsNullOrEmpty(Intervention?.Priorite?.CouleurFond))
                {
                    return Xamarin.Forms.Color.Black;
                }
                else
                {
                    Xamarin.Forms.Color temp = $"{Intervention?.Priorite?.CouleurFond}".GetColor();
                    if (temp == Xamarin.Forms.Color.White || temp == Xamarin.Forms.Color.Transparent)
                    {
                        return Xamarin.Forms.Color.Black;
                    }
                    {
                        return temp;
                    }
                }
            }
        }

        /// <summary>
        /// description de la demande
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// zone d'astreinte à prendre en compte lors d'un appel dans le cadre d'une intervention d'astreinte
        /// </summary>
        public string ZoneAstreinte { get; set; }

        /// <summary>
        /// commentaire interne
        /// </summary>
        public string CommentaireInterne { get; set; }

        /// <summary>
        /// The list is created by the parameterless constructor, which both other constructors
        /// chain to, and callers can only change its contents.
        /// </summary>
        public List<ActionComplementaireModel> ActionsComplementaires { get; private set; }

        #endregion

        public InterventionModel()
        {
            ActionsComplementaires = new List<ActionComplementaireModel>();
        }

        /// <summary>
        /// Persistent is set before Tag and InitIntervention so that Intervention is already linked
        /// when the display fields are filled.
        /// </summary>
        public InterventionModel(Intervention itv)
            : this()
        {
            this.Persistent = itv;
            Tag = itv.GetUniqueId();
            this.InitIntervention(itv);
        }

        /// <summary>
        /// This chains to the parameterless constructor, so ActionsComplementaires is set for
        /// time-entry items too.
        /// </summary>
        public InterventionModel(LigneDepense ptg)
            : this()
        {
            // These reset the lazy caches so each computed property starts from the new entry.
            parcAdresse = null;
            client = null;
            parc = null;
            adresse = null;
            intervenant = null;
            formattedParc = null;
            // Setting Persistent next assigns Pointage again and takes Intervention from the
            // entry's ImputationIntervention.
            Pointage = ptg;
            this.Persistent = ptg;
            // An entry on an intervention that is not a pay element gets a two-part Tag
            // "intervention.entry" and the intervention's display fields. An activity entry gets
            // Tag ".entry" and keeps its own Libelle, which InitActivite does not overwrite.
            if(ptg.ImputationIntervention != null && ptg.ElementPaye == null)
            {
                Tag = $"{ptg.ImputationIntervention.GetUniqueId()}.{ptg.GetUniqueId()}";
                this.InitIntervention(ptg.ImputationIntervention);
            }
            else
            {
                if (ptg.ImputationActivite != null)
                {
                    Tag = $".{ptg.GetUniqueId()}";
                    Libelle = ptg.Libelle;
                    this.InitActivite(ptg.ImputationActivite);
                }
            }

            // This runs after InitIntervention, so it replaces SortDate, DebutPrevu and FinPrevu.
            // Because InitIntervention already filled Horaire, the Horaire block in InitPointage
            // is skipped for intervention entries.
            this.InitPointage(ptg);

            //pointage de frais ou de prime
            if (ptg.ElementPaye != null)
            {
                // Pay or bonus entries override the Tag, titles, State and Horaire set by
                // InitPointage and are grouped together under position 9.
                this.Tag = ptg.GetUniqueId();
                this.Libelle = ptg.ElementPaye.Libelle;
                this.SubTitle = ptg.ImputationIntervention?.Libelle ?? "";
                if (ptg.ElementPaye.TypeElementPaye.Code == data.Referentiel.CodeLibelles.TypeElementPaye.CodeHeureSpeciale ||
                    ptg.ElementPaye.TypeElementPaye.Code == data.Referentiel.CodeLibelles.TypeElementPaye.CodeHeureAstreinte)
                {
                    this.State = (int)StateImage.CheckedElementPaye;
                    this.Horaire = ptg.QuantiteAchatVente.DurationToString();
                }
                else
                {
                    this.State = (int)StateImage.UncheckedElementPaye;
                    // Money entries show the amount, for example 12.5 gives "12.5"; an entry with
                    // no amount shows the quantity with a "u" suffix, so 3 gives "3u".
                    this.Horaire = ptg.Montant > 0 ? ptg.Montant.ToString() : $"{ptg.QuantiteAchatVente}u";
                }

                this.GroupPosition = 9;
                this.GroupTitle = Trad.primes_frais.UpperFirstChar();
            }
        }

        private void InitPointage(LigneDepense ptg)
        {
            // An entry with no time of day sorts at 23:59:59 of its date, which places it after
            // the timed entries of the same day.
            this.SortDate = ptg.DateAchatVente.TimeOfDay != TimeSpan.Zero ? ptg.DateAchatVente : ptg.DateAchatVente.AddDays(1).AddSeconds(-1);
            this.Date = EvrenixUtils.DateToString(ptg.DateAchatVente);
            this.DebutPrevu = ptg.DateAchatVente.TimeOfDay.TimeToString();
            // The planned end is the start plus the entry quantity converted to a time span,
            // keeping only the time of day.
            this.FinPrevu = ptg.DateAchatVente.Add(ptg.QuantiteAchatVente.DecimalToTime()).TimeOfDay.TimeToString();
            if (string.IsNullOrEmpty(this.Horaire))
            {
                // Entries dated neither today nor on the workflow's current date show "planned on"
                // with the date in DebutPrevu. Otherwise they show "planned at", with "__:__" when
                // no time of day is set.
                if (ptg.DateAchatVente.Date != DateTime.Today && ptg.DateAchatVente.Date != WorkflowIntervention.Instance.DateCourante)
                {
                    this.Horaire = $"{Trad.prevu_le}".ToUpper();
                    this.DebutPrevu = EvrenixUtils.DateToString(ptg.DateAchatVente.Date);
                }
                else
                {
                    if (ptg.DateAchatVente.TimeOfDay != TimeSpan.Zero)
                    {
                        this.Horaire = $"{Trad.prevu_a}".ToUpper();
                    }
                    else
                    {
                        this.Horaire =  $"{Trad.prevu_a}".ToUpper();
                        this.DebutPrevu = "__:__";
                    }
                }
            }

            this.Duree = ptg.QuantiteAchatVente.DurationToString();
            if(ptg.Realise)
            {
                // Both duration properties are strings, so += appends the quantity's text; on a
                // freshly built model this simply stores that text.
                this.DureeRealisee += ptg.QuantiteAchatVente;
            }
            else
            {
                this.DureePrevue += ptg.QuantiteAchatVente;
            }

            // Activity entries: absence not yet done, then done, then not done. Intervention
            // entries: done or under way gives blue; otherwise a future date gives grey, and a
            // deadline earlier than the entry date gives red.
            if(ptg.ImputationActivite != null)
            {
                if (!ptg.Realise && ptg.ImputationActivite.Absence)
                {
                    this.State = (int)StateImage.AbsenceActivite;
                }
                else
                {
                    this.State = ptg.Realise ? (int)StateImage.Checked : (int)StateImage.UncheckedActivite;
                }
            }
            else
            {
                if (ptg.Realise || ptg.SousLigneDepense?.Going == true)
                {
                    this.State = (int)StateImage.CheckedBlue;
                }
                else
                {
                    this.State = (int)StateImage.Unchecked;
                    if (ptg.DateAchatVente.Date > DateTime.Now.Date)
                    {
                        this.State = (int)StateImage.UncheckedGrey;
                    }
                    else
                    {
                        if (ptg.ImputationIntervention != null && ptg.ImputationIntervention.DateButee != DateTime.MinValue && ptg.ImputationIntervention.DateButee.Date < ptg.DateAchatVente.Date)
                        {
                            this.State = (int)StateImage.UncheckedRed;
                        }
                    }
                }
            }


            if(ptg.Realise)
            {
                // A done entry shows its sub-line sub-status label when one exists, otherwise the
                // generic "done" label.
                this.Statut = ptg.SousLigneDepense?.SousStatut != null ? ptg.SousLigneDepense.SousStatut.Libelle : Trad.realise.UpperFirstChar();

                if (ptg.SousLigneDepense != null && ptg.SousLigneDepense.SP50_Quand != DateTime.MinValue && ptg.SousLigneDepense.SP60_Quand != DateTime.MinValue)
                {
                    // Travel time runs from the SP50 timestamp to the SP60 timestamp and needs
                    // both to be set; a trip under one minute is left blank.
                    var duree = ptg.SousLigneDepense.SP60_Quand - ptg.SousLigneDepense.SP50_Quand;
                    DureeTrajet = duree < TimeSpan.FromMinutes(1) ? string.Empty : duree.DurationToString();
                }
            }
            else
            if(ptg.ImputationIntervention != null)
            {
                this.CouleurStatut = RecupererCouleurIntervention(ptg.ImputationIntervention.Statut?.CouleurFond);
                this.Statut = ptg.ImputationIntervention.SousStatut != null ? ptg.ImputationIntervention.SousStatut?.Libelle ?? "" : ptg.ImputationIntervention.Statut?.Libelle ?? "";
            }
            else
            {
                // With no intervention and not done, the status colour falls back to the default
                // Jade0 and the label is empty.
                this.CouleurStatut = Colors.Jade0.ToHex();
                this.Statut = "";
            }
            
            // Sub-line statuses SP40, SP50 and SP60 override the label and colour chosen above.
            // When the intervention has no background colour, which gives the Jade0 default, the
            // accepted colour is used instead.
            if (ptg.SousLigneDepense?.Statut != null)
            {
                var couleur = RecupererCouleurIntervention(ptg.ImputationIntervention?.Statut?.CouleurFond);
                if (ptg.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP40Accepte || ptg.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP50EnTrajet || ptg.SousLigneDepense.Statut.Code == data.Referentiel.Statuts.Pointage.CodeSP60SurSite)
                {
                    this.CouleurStatut = couleur == Colors.Jade0.ToHex() ? Colors.Statuts.BgPointageAccepte.ToHex() : couleur ;
                    this.Statut = ptg.SousLigneDepense.Statut.Libelle;
                }
            }
        }

        private void InitActivite(Activite activite)
        {
            this.Activite = activite;
            this.ActiviteId = activite.Id;
            this.CodeAdresse = activite.SiteId;
            this.Type = activite.TypeActivite?.Libelle ?? activite.Id;
            // Only the part of the unique id before the first '#' is kept; for example "A12#3"
            // becomes "A12".
            var numero = $"{activite.GetUniqueId()}";
            if (numero.Contains("#"))
            {
                numero = numero.Split('#')[0];
            }
            this.NumeroItv = numero;
            // A Libelle already set by the constructor for activity entries is kept, and the
            // activity label fills it only when empty.
            if(string.IsNullOrEmpty(this.Libelle)) this.Libelle = activite.Libelle;
            CouleurTechnique = activite.CouleurTechnique.GetColor().ToHex();
        }

        private void InitIntervention(Intervention itv)
        {
            this.Title = itv.Libelle;
            this.CouleurStatut = RecupererCouleurIntervention(itv?.Statut?.CouleurFond);
            // The status colour, computed on the line above, is passed to GetColor together with
            // the technical colour, so CouleurStatut must be set first.
            this.CouleurTechnique = itv.CouleurTechnique.GetColor(this.CouleurStatut).ToHex();
            CommentaireInterne = itv.CommentaireInterne;
            this.Intervention = itv;
            this.SortDate = itv.DebutPrevu;
            this.Libelle = itv.Libelle;
            this.PrioriteIntervention = itv.Priorite?.Libelle ?? string.Empty;
            this.Type = itv.SousTypeMaintenance?.Libelle ?? itv.TypeMaintenance?.Libelle ?? string.Empty;
            this.Statut = itv.SousStatut?.Libelle ?? itv.Statut?.Libelle ?? string.Empty;
            // Interventions still to create, or whose unique id contains '-', show the "not
            // synchronised" label; the others show the number label followed by the Id.
            this.NumeroItv = itv.ToCreate || itv.GetUniqueId().Contains("-") ? Cultures.Trad.non_synchronise.UpperFirstChar() : $"{Cultures.Trad.num.UpperFirstChar()}{itv.Id}";

            if(!string.IsNullOrEmpty(itv.DescriptifDemande))
            {
                Note = itv.DescriptifDemande;
            }

            // Deadline and planned end use the upper-cased "not defined" label when their date is
            // DateTime.MinValue.
            this.DateButee = itv.DateButee != DateTime.MinValue ? EvrenixUtils.DateTimeToString(itv.DateButee, EvrenixUtils.ModeDateString.Long) : Cultures.Trad.non_defini.ToUpper();

            this.FinPrevu = itv.FinPrevu != DateTime.MinValue ? EvrenixUtils.DateToString(itv.FinPrevu) : Cultures.Trad.non_defini.ToUpper();
            this.CodeAdresse = itv.AdresseId;
            this.Horaire = $"{Trad.prevu_a}".ToUpper();
            // The planned start shows the date, plus the time only when it is not midnight; an
            // unset start shows "__:__".
            if (itv.DebutPrevu != DateTime.MinValue)
            {
                this.DebutPrevu = EvrenixUtils.DateToString(itv.DebutPrevu);

                if (itv.DebutPrevu.TimeOfDay != TimeSpan.Zero)
                {
                    this.DebutPrevu += $" {itv.DebutPrevu.TimeOfDay.TimeToString()}";
                }
            }
            else
            {
                this.DebutPrevu = "__:__";
            }
        }

        /// <summary>
        /// An empty colour gives the Jade0 hex string, which InitPointage compares against to
        /// detect that no status colour was set.
        /// </summary>
        private string RecupererCouleurIntervention(string couleurAntenna)
        {
            if(string.IsNullOrEmpty(couleurAntenna))
            {
                return Colors.Jade0.ToHex();
            }
            else
            {
                return couleurAntenna.GetColor().ToHex(); 
            }
        }
    }
}
