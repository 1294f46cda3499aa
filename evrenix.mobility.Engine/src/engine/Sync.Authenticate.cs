/*
 * Signs a user in and pulls selected business data into the offline store. Authenticate first
 * resolves a stored or new session and resets the service and cache state. It then tries the
 * offline check against the locally stored user and saved credentials, and falls back to an online
 * login that applies server configuration and password-age rules. Its finally block commits a
 * successful sign-in: it clears per-user caches, rewrites and saves the session, and raises the
 * Authenticate event. The Sync* methods each fetch one family of records from DataManager.Online,
 * append them to DataManager.Offline, and pull related records through the Recuperer* helpers.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using dao;
using data;
using static data.Enums;
using engine;
using core;
using SQLite;
using System.ServiceModel;
using tools;
using service;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Essentials;
using evrenix.mobility.UIKit;
using evrenix.mobility.Engine;

#endregion

using Dialogs = evrenix.mobility.UIKit.Dialogs;
using Cultures = evrenix.mobility.Engine.Cultures;

namespace engine
{
    public partial class Sync
    {

        #region SyncEntityByModel
        /// <summary>
        /// Returns true when a user ends up signed in, either offline against saved credentials or
        /// online. It returns false on refusal, on any error, and when another call is already
        /// running. A true result can still come with a password-change prompt. redirect only
        /// controls whether the Authenticate event is raised after success.
        /// </summary>
        public bool Authenticate(string url, string secretKey, string database, string codeUser, string pwd, bool redirect = true)
        {
            try
            {
                // Re-entry guard: a call made while Authenticating is set skips all work and drops
                // to the final return false.
                if (Authenticating == false)
                {
                    Authenticating = true;
                    RaiseSynchroEvent(0, Cultures.Trad.connexion.UpperFirstChar(), "", SynchroEventArgs.EState.OnGoing, true, false);

                    // A secret key may be appended to the URL after '#'. For example
                    // "server/svc#abc" gives secretKey "abc" and url "server/svc". Without '#',
                    // url is kept whole and the secretKey argument stays.
                    if (url?.Contains("#") == true)
                    {
                        string secretKeyFromUrl = url.Split('#').Last();
                        secretKey = secretKeyFromUrl;
                    }
                    url = url.Split('#').First();

                    // Plain sessions are matched on User and secure sessions on Login, always
                    // together with url and database. A new session is created only when neither
                    // lookup matches.
                    SessionUserState session = DataManager.AppData.LoadSessions().Find(s => s.User == codeUser && s.Url == url && s.Base == database && s.Secure == false);
                    if (session == null)
                    {
                        session = DataManager.AppData.LoadSessions().Find(s => s.Login == codeUser && s.Url == url && s.Base == database && s.Secure == true);
                    }
                    if (session == null)
                    {
                        session = new SessionUserState
                                  {
                                      Id = Guid.NewGuid().ToString(),
                                      User = codeUser,
                                      Login = codeUser,
                                      Mdp = pwd,
                                      Url = url,
                                      Base = database,
                                      SecretKey = secretKey
                                  };
                    }
                    else
                    {
                        // An existing session keeps its stored key unless a non-empty key came in,
                        // so an empty argument never wipes it.
                        if (!string.IsNullOrEmpty(secretKey))
                            session.SecretKey = secretKey;
                    }

                    // The session is published before services are closed and caches reset, so
                    // later service calls in this method use it.
                    EvrenixServices.SessionUser = session;

                    AppManagerAccess.Manager.CloseServices();
                    DataManager.AppData.ResetCache(true);
                    try
                    {
                        // A failure while resetting the offline cache is swallowed so that login
                        // can still go ahead.
                        DataManager.Offline.ResetCache(false);
                    } catch { };
                    bool isConfigLoaded = false;

                    bool isRegenNeeded = false;
                    try
                    {
                        // If the regeneration check throws, isRegenNeeded stays false and login
                        // continues.
                        isRegenNeeded = AbstractSQLOfflineDataManager.Instance.ToolBox.IsRegenNeeded();
                    }
                    catch (Exception)
                    {
                    }
                    // When the local store needs regeneration, an online connection is required.
                    // Without one the user is refused before the inner try, so the inner finally
                    // does not run, although the outer one still clears Authenticating.
                    if(isRegenNeeded && !EvrenixServices.CanConnect)
                    {
                        Dialogs.Toast.Show(Dialogs.Toast.EBadge.Error, Cultures.Trad.warn_maj_connexion_requise.UpperFirstChar(), 0);

                        CurrentUser = null;
                        RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.Stop, true, false);
                        return false;
                    }

                    try
                    {
                        // If reading EvrenixApiUsed throws, expiring tokens are assumed.
                        EvrenixServices.UseExpirationToken = DataManager.Online.EvrenixApiUsed;
                    }
                    catch 
                    { 
                        EvrenixServices.UseExpirationToken = true;
                    }

                    try
                    {
                        // When the offline manager is a CacheDataManager, the user is read from
                        // its BaseManager rather than through the cache layer, which was reset
                        // just above.
                        IOfflineDataManager OfflineManager = null;
                        if (DataManager.Offline is CacheDataManager)
                        {
                            OfflineManager = ((CacheDataManager)DataManager.Offline).BaseManager;
                        }
                        else
                        {
                            OfflineManager = DataManager.Offline;
                        }
                        CurrentUser = OfflineManager.GetObject<Personne>("Personne", session.User);
                        bool currentUserIsLogged = false;
                        // Offline path: it needs a local Personne and a saved session token.
                        // currentUserIsLogged records that a token existed, so a later connection
                        // failure reports a wrong password instead of a generic failure.
                        if (CurrentUser != null)
                        {
                            ConfigurationManagerAccess.Manager.LoadConf();
                            if(!string.IsNullOrEmpty(session.Token))
                            {
                                currentUserIsLogged = true;
                                string strPwdOffline = session.Mdp;
                                // If no password is saved on the session, the password is read
                                // from the "Pwd" entry of the decoded token that the finally block
                                // builds.
                                if (strPwdOffline == null)
                                {
                                    string strTokenDecode = EvrenixUtils.Decode(session.Token);
                                    strPwdOffline = EvrenixUtils.GetTokenValue("Pwd", strTokenDecode);
                                }
                                // On a password match, login succeeds even without a network. When
                                // the network is available, an online login is also made so that
                                // the version prerequisites can be checked.
                                if (pwd == strPwdOffline)
                                {
                                    EvrenixServices.SessionUser.Mdp = pwd;
                                    EvrenixServices.SessionUser.Token = null;
                                    DataManager.Online.RebuildToken();

                                    if (EvrenixServices.CanConnect)
                                    {
                                        try
                                        {
                                            EvrenixServices.Login();
                                            if (!VerifierPrerequisVersion(false))
                                            {
                                                CurrentUser = null;
                                                RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.Stop, true, false);
                                                return false;
                                            }
                                        }
                                        catch (CommunicationException exCom)
                                        {
                                            EvrenixServices.CatchServiceException(exCom, Cultures.Trad.connexion_impossible, true);
                                            Diagnostic.Log(Diagnostic.ELevelLog.Info, "Authenticated", exCom.Message, exCom, true);
                                            return true;
                                        }
                                        catch
                                        {
                                            throw;
                                        }
                                    }
                                    CreateLogHistoryTrace(true, "connexion vérifiée sur EVRENIX Touch");
                                    return true;
                                }
                                else
                                {
                                    // A password mismatch or a missing token clears CurrentUser.
                                    // Control then falls through to the online login, and the
                                    // finally block skips the session commit unless the online
                                    // login succeeds.
                                    CurrentUser = null;
                                }
                            }
                            else
                            {
                                CurrentUser = null;
                            }
                        }
                        // Online path: the typed password replaces the stored one and the token is
                        // cleared before RebuildToken. This way the service login uses the new
                        // credentials.
                        EvrenixServices.SessionUser.Mdp = pwd;
                        EvrenixServices.SessionUser.Token = null;
                        DataManager.Online.RebuildToken();

                        if (EvrenixServices.CanConnect)
                        {
                            RaiseSynchroEvent(0, Cultures.Trad.connexion.UpperFirstChar(), "", SynchroEventArgs.EState.OnGoing, true, false);

                            bool res = EvrenixServices.Login();

                            if (res == true)
                            {
                                // The signed-in user is read from the server by the id that the
                                // service login returned. A null result is treated as invalid
                                // credentials.
                                Personne u = DataManager.Online.GetObject<Personne>("Personne", EvrenixServices.Utilisateur);
                                bool connected = u != null;

                                if (connected)
                                {
                                    CurrentUser = u;
                                    IDictionary<string, string> config = DataManager.Online.GetConfigProperties();

                                    // Server configuration arrives as a dictionary and is
                                    // flattened to "key=value" strings before it is applied.
                                    ConfigurationManagerAccess.Manager.ApplyConfiguration(config.Select(kvp => kvp.Key + "=" + kvp.Value).ToArray());
                                    if (!VerifierPrerequisVersion(false))
                                    {
                                        CurrentUser = null;
                                        RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.Stop, true, false);

                                        return false;
                                    }
                                    // For sessions whose Provider is "SAML", options and the
                                    // password rules are skipped. Login then succeeds as soon as
                                    // the user and version checks pass.
                                    if (session.Provider != "SAML")
                                    {
                                        RaiseSynchroEvent(0, Cultures.Trad.recup_option.UpperFirstChar(), "", SynchroEventArgs.EState.OnGoing, true, false);
                                        IDictionary<string, string> options = DataManager.Online.GetOptions();
                                        ConfigurationManagerAccess.Manager.ApplyPersonnalisation(options.Select(kvp => kvp.Key + "=" + kvp.Value).ToArray());
                                        ConfigurationManagerAccess.Manager.SaveCommon();

                                        ConfigurationManagerAccess.Manager.Save();
                                        ConfigurationManagerAccess.Manager.LoadConf();

                                        // Each option falls back to 0 or false when it is absent.
                                        // A value of 0 turns off the related check, as the MaxDays
                                        // and daysToWarnBeforeExpiration tests below show.
                                        int MaxDays = ConfigurationManagerAccess.Manager.GetIntPersonnalisation("option.securite.dureeVieMaximaleMDP", 0);
                                        int nbErrors = ConfigurationManagerAccess.Manager.GetIntPersonnalisation("option.securite.nbTentativesMDP", 0);
                                        int daysToWarnBeforeExpiration = ConfigurationManagerAccess.Manager.GetIntPersonnalisation("option.securite.delaiAvertissementMDP", 0);
                                        bool mdpExpDateNextConnexion = ConfigurationManagerAccess.Manager.GetBoolPersonnalisation("option.securite.reinitialiserMDPPremiereOuverture", false);

                                        // Once this flag is set, the finally block refreshes the
                                        // session licence from the service.
                                        isConfigLoaded = true;

                                        if (mdpExpDateNextConnexion)
                                        {
                                            // A DateChangementMDP of DateTime.MinValue means the
                                            // password was never changed. With
                                            // reset-on-first-login on, login is refused and the
                                            // user is offered a change. If the user declines,
                                            // CurrentUser and the session token are cleared.
                                            if (CurrentUser.DateChangementMDP == DateTime.MinValue)
                                            {
                                                MdpExpired = true;
                                                bool ret = Dialog.BeginInvokeOnMainThreadAsync(() => Dialog.ShowQuestionAsync(Cultures.Trad.attention, Cultures.Trad.necessaire_reinitialiser_mdp, Cultures.Trad.ok, Cultures.Trad.annuler)).Result;
                                                if (ret)
                                                {
                                                    RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.ChangePassword, true, false);
                                                }
                                                else
                                                {
                                                    CurrentUser = null;
                                                    session.Token = "";
                                                }
                                                CreateLogHistoryTrace(false, Cultures.Trad.necessaire_reinitialiser_mdp);
                                                return false;
                                            }
                                        }
                                        // Expiry example: with MaxDays 90 and a last change 100
                                        // days ago, the change date plus 90 days is in the past,
                                        // so the password counts as expired. The method returns
                                        // false, and CurrentUser is kept only if the user accepts
                                        // the change.
                                        if (MaxDays != 0 && CurrentUser.DateChangementMDP.AddDays(MaxDays) < DateTime.Now)
                                        {
                                            MdpExpired = true;
                                            bool ret = Dialog.BeginInvokeOnMainThreadAsync(() => Dialog.ShowQuestionAsync(Cultures.Trad.attention, Cultures.Trad.vie_mdp_expiree_change, Cultures.Trad.ok, Cultures.Trad.annuler)).Result;
                                            if (ret)
                                            {
                                                RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.ChangePassword, true, false);
                                            }
                                            else
                                            {
                                                CurrentUser = null;
                                                session.Token = "";
                                            }
                                            CreateLogHistoryTrace(false, Cultures.Trad.vie_mdp_expiree_change);
                                            return false;
                                        }

                                        if (MaxDays != 0 && daysToWarnBeforeExpiration != 0)
                                        {
                                            // Days left are rounded to the nearest whole day. For
                                            // example, MaxDays 90 and a change 85.4 days ago give
                                            // 4.6, which rounds to 5. With a warning delay of 7, 5
                                            // <= 7 and the prompt is shown. A result of 0 uses the
                                            // "expires today" text.
                                            int resultNumberDay = Convert.ToInt32((CurrentUser.DateChangementMDP.AddDays(MaxDays) - DateTime.Now).TotalDays);
                                            if (resultNumberDay <= daysToWarnBeforeExpiration)
                                            {
                                                string message = (resultNumberDay == 0) ? Cultures.Trad.mdp_expiration_aujourdhui.UpperFirstChar() : $"{Cultures.Trad.mdp_expiration_dans.UpperFirstChar()} {resultNumberDay} {Cultures.Trad.jour_s}";
                                                message += "\n" + Cultures.Trad.ask_modifier;
                                                bool ret = Dialog.BeginInvokeOnMainThreadAsync(() => Dialog.ShowQuestionAsync(Cultures.Trad.attention, message.UpperFirstChar(), Cultures.Trad.ok, Cultures.Trad.annuler)).Result;
                                                // The warning prompt returns true whether or not the
                                                // user accepts. Accepting raises ChangePassword and
                                                // marks the password expired, which holds back the
                                                // normal redirect in the finally block.
                                                if (ret)
                                                {
                                                    RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.ChangePassword, true, false);
                                                    MdpExpired = true;
                                                }
                                                else
                                                {
                                                    RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.Authenticate, true, false);
                                                }
                                                CreateLogHistoryTrace(true, message);
                                                return true;
                                            }
                                        }

                                    }
                                    
                                }
                                else
                                {
                                    CurrentUser = null;
                                    Dialogs.Toast.Show(Dialogs.Toast.EBadge.Error, Cultures.Trad.connexion_impossible.UpperFirstChar() + " : " + Cultures.Trad.user_mdp_non_valide.UpperFirstChar(), 0);

                                    CreateLogHistoryTrace(false, Cultures.Trad.user_mdp_non_valide);
                                }
                                // Only a fully checked online login reaches this point with
                                // CurrentUser set.
                                if (connected) CreateLogHistoryTrace(true, "Connexion vérifiée en ligne");
                                return connected;
                            }
                            else
                            {
                                CurrentUser = null;
                                // The error text depends on whether the online manager reports an
                                // IIS-hosted service.
                                string erreur = DataManager.Online.IISService ? Cultures.Trad.connexion_impossible_IIS.UpperFirstChar() : Cultures.Trad.connexion_impossible_serveur.UpperFirstChar();
                                Dialogs.Toast.Show(Dialogs.Toast.EBadge.Error, erreur + " : " + Cultures.Trad.service_synchro_ne_reponds_pas.UpperFirstChar(), 0);
                                CreateLogHistoryTrace(false, erreur);

                                return false;
                            }
                        }
                        else
                        {
                            string erreur = DataManager.Online.IISService ? Cultures.Trad.connexion_impossible_IIS.UpperFirstChar() : Cultures.Trad.connexion_impossible_serveur.UpperFirstChar();
                            // When there is no network, the message names a wrong password only if
                            // a saved token existed. That case means the offline comparison
                            // failed.
                            string erreurPropre = currentUserIsLogged ? Cultures.Trad.mauvais_mdp.UpperFirstChar() : Cultures.Trad.connexion_impossible.UpperFirstChar();
                            Dialogs.Toast.Show(Dialogs.Toast.EBadge.Error, erreur + " : " + erreurPropre, 0);

                            CreateLogHistoryTrace(false, erreurPropre);

                            return false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any unexpected error clears the user, so the finally block tears the
                        // session down instead of committing it.
                        CurrentUser = null;
                        EvrenixServices.CatchServiceException(ex, Cultures.Trad.connexion_impossible, true);
                        CreateLogHistoryTrace(false, Cultures.Trad.connexion_impossible);

                        return false;
                    }
                    finally
                    {
                        // Commit step, run for every return from the inner try. It does its work
                        // only when CurrentUser was left non-null, and clears these lazily built
                        // per-user managers so that they are rebuilt for this user.
                        if (CurrentUser != null)
                        {
                            _gestionModuleGaz = null;
                            _mesMagasins = null;
                            _gestionDevis = null;
                            _gestionReleveLibre = null;
                            _gestionRapportReleve = null;
                            _gestionAcceptationPointage = null;
                            _gestionArticle = null;
                            _gestionLivraisonAchat = null;
                            _gestionFacturation = null;

                            EtatPointage.EtatDiagnostic = null;
                            EtatPointage.EtatTrajet = null;

                            ((CacheAppDataManager)DataManager.AppData).LoadCache();

                            session.Libelle = CurrentUser.Prenom + " " + CurrentUser.Nom;
                            // The licence is overwritten after an online configuration load, or
                            // when the session has none yet. An offline login keeps the stored
                            // licence.
                            if(isConfigLoaded || string.IsNullOrEmpty(session.License))
                            {
                                session.License = EvrenixServices.Licence;
                            }
                            session.DateLastConnexion = DateTime.Now;
                            // The token packs platform, platform id, user, password, base and
                            // today's date (yyMMdd) as '#'-separated "Name=value" pairs and then
                            // encodes them. The offline path reads its "Pwd" entry on a later
                            // sign-in.
                            session.Token = EvrenixUtils.Encode("#OS=" + DeviceInfo.Platform.ToString()
                                                              + "#PlatformId=" + AppManagerAccess.Manager.PlatformId
                                                              + "#User=" + codeUser
                                                              + "#Pwd=" + pwd
                                                              + "#Base=" + database
                                                              + "#Date=" + DateTime.Today.ToString("yyMMdd"));
                            session.Mdp = pwd;
                            session.Login = codeUser;
                            EvrenixServices.SessionUser = session;
                            DataManager.Online.RebuildToken();

                            // The session is saved only after the token, password and login are
                            // set, so the next offline attempt finds them.
                            DataManager.AppData.SaveSession(session);

                            RaiseSynchroEvent(0, Cultures.Trad.ouverture.UpperFirstChar(), "", SynchroEventArgs.EState.OnGoing, true, false);

                            if(DataManager.Offline is CacheDataManager)
                            {
                                ((CacheDataManager)DataManager.Offline).LoadCache();
                            }
                            // The current user record is written to the offline store so that the
                            // next offline login can find it by session.User.
                            DataManager.Offline.Append(CurrentUser.ShapeType, CurrentUser);
                            // When a password change is pending, culture, redirect and the
                            // app-level login are skipped.
                            if (!MdpExpired)
                            {
                                ConfigurationManagerAccess.Manager.ApplyCulture(ConfigurationManagerAccess.Manager.GetValue("culture", ""));
                                if (redirect)
                                {
                                    RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.Authenticate, true, false);
                                }
                                DataManager.Online.RebuildToken();

                                AppManagerAccess.Manager.Login(codeUser);
                            }
                            else
                            {
                                // In this branch MdpExpired is true, so negating it sets it back
                                // to false for the next call.
                                MdpExpired = !MdpExpired;
                            }
                        }
                        else
                        {
                            // On failure the session is unpublished and services are closed again,
                            // leaving no half-open session.
                            EvrenixServices.SessionUser = null;
                            AppManagerAccess.Manager.CloseServices();
                        }

                        RaiseSynchroEvent(0, "", "", SynchroEventArgs.EState.Stop, true, false);
                    }
                }
                // Reached only when the re-entry guard skipped the work, because every path inside
                // it returns.
                return false;
            }
            finally
            {
                Authenticating = false;
            }
        }

        /// <summary>
        /// Refreshes one equipment item from the server by its unique id and returns the server id.
        /// It returns an empty string when the server has no such item, in which case nothing is
        /// fetched.
        /// </summary>
        public virtual string SyncElementParc(ElementParc elementParc)
        {
            string id = string.Empty;

            // Recup de l'élement de parc
            Filtre filtreElementParc = new Filtre("ElementParc");
            filtreElementParc.AddFiltreAttribute("IdentifiantId", elementParc.GetUniqueId());
            // The item is looked up online by the same unique id used in the filter above.
            DomainObject elementParcDistant = DataManager.Online.GetObject<DomainObject>("ElementParc", elementParc.GetUniqueId());
            if (elementParcDistant != null)
            {
                DataManager.Offline.Append("ElementParc", elementParcDistant);
                id = elementParcDistant.Id;
            }
            else
            {
                return string.Empty;
            }

            // Recup des éléments de parc enfant
            Filtre filtreElementParcChildren = new Filtre("ElementParc");
            // Child items are those whose Pere attribute holds the parent's server id. The append
            // is skipped when there are none.
            filtreElementParcChildren.AddFiltreAttribute("Pere", elementParcDistant.Id);
            List<DomainObject> dos = DataManager.Online.GetObjects(filtreElementParcChildren);
            if (dos.Count > 0)
            {
                DataManager.Offline.Append(filtreElementParcChildren.ShapeType, dos);
            }

            // Recup des élément de parc
            RecupererDonneesParc(new[] { ((ElementParc)elementParcDistant).CodeParc }, false);

            // OnLine is set only around these loads, so the factory reads from the server during
            // them and returns to local reads afterwards.
            ParcFactory.Factory.OnLine = true;
            ParcFactory.Factory.LoadHistorique();
            ParcFactory.Factory.LoadPanier();
            ParcFactory.Factory.LoadDemandeIntervention();
            ParcFactory.Factory.LoadConsignes();

            ParcFactory.Factory.LoadDocuments();
            ParcFactory.Factory.LoadUsagers();
            ParcFactory.Factory.LoadContacts();
            ParcFactory.Factory.LoadComplements();
            ParcFactory.Factory.LoadCompteurs();
            ParcFactory.Factory.LoadDevis();
            ParcFactory.Factory.OnLine = false;

            List<string> idInters = new List<string>();

            // Interventions from both the basket and the history are collected by unique id and
            // synced in one call. The call is skipped when both lists are empty or null.
            if (ParcFactory.Factory.PanierData != null)
                idInters.AddRange(ParcFactory.Factory.PanierData.Select(x => x.GetUniqueId()));

            if (ParcFactory.Factory.HistoriqueData != null)
                idInters.AddRange(ParcFactory.Factory.HistoriqueData.Select(x => x.GetUniqueId()));

            if (idInters.Count > 0)
                Engine.SyncInterventionData(idInters, new List<string>(), true, true);

            return id;
        }

        /// <summary>
        /// Delegates to RecupererDonneesStock and returns the shape names this sync covers,
        /// presumably for the caller's bookkeeping.
        /// </summary>
        public IList<string> SyncStock(DateTime? lastSyncEntity = null)
        {
            RecupererDonneesStock(lastSyncEntity);
            return new string[] { "Article", "Magasin", "RelQteArticleMagasin" };
        }

        public IList<string> SyncSousTraitant(DateTime? lastSyncEntity = null)
        {
            Filtre filtreFournisseurs = new Filtre("RelFournisseur");
            // Suppliers are filtered on the current user's site id. With no current user, the
            // literal "${Site}" is sent instead.
            filtreFournisseurs.AddFiltreAttribute("SiteImpute", Engine.CurrentUser?.EtablissementId ?? "${Site}");
            // A progress label is shown only on a full sync. When lastSyncEntity has a value, the
            // label is empty.
            List<ModelBase> fournisseurs = RecupererDonneesFiltrePartiel(filtreFournisseurs, (lastSyncEntity.HasValue ? "" : Cultures.Trad.synchro_fournisseurs_comptoir.UpperFirstChar()), true);

            // Supplier establishment ids are deduplicated before they are fetched. This sequence
            // is lazy and is enumerated again for each use below.
            IEnumerable<string> idEtablissement = fournisseurs.OfType<ModelRelFournisseur>().Select(f => f.FournisseurId).Distinct();
            RecupererDonnees("Etablissement", idEtablissement);

            // Aggregate throws on an empty sequence, so the resource query runs only when at least
            // one supplier exists. For example, ids A and B give the filter value "A|B".
            if (idEtablissement.Count() > 0)
            {
                Filtre filtreRessources = new Filtre("Personne");
                filtreRessources.AddFiltreAttribute("Ressource", true);
                filtreRessources.AddFiltreAttribute("Etablissement", idEtablissement.Aggregate((a, b) => a + "|" + b));
                RecupererDonneesFiltrePartiel(filtreRessources);
            }

            return new string[] { "RelFournisseur" };
        }

        /// <summary>
        /// Syncs labour articles for the current user and the price list for the user's site, group
        /// and company. It returns the price shape name.
        /// </summary>
        public IList<string> SyncCataloguePrix(DateTime? lastSyncEntity = null)
        {
            List<string> idsArticlePrestation = new List<string>();
            Personne user = DataManager.Online.GetObject<Personne>("Personne", EvrenixServices.Utilisateur);
            // Candidate labour articles come from four sources, in priority order: the user's
            // rate, the user, the site and the company. Missing links become empty strings and are
            // filtered out below.
            idsArticlePrestation.Add(user?.TauxHoraire?.ArticlePrestationId ?? "");
            idsArticlePrestation.Add(user?.ArticlePrestationId ?? "");
            idsArticlePrestation.Add(user?.Etablissement?.ArticleMainOeuvreId ?? "");
            idsArticlePrestation.Add(user?.Etablissement?.EtablissementSociete?.ArticleMainOeuvreId ?? "");

            // Recup des articles de prestation : Intervenant > Site > Société
            if (idsArticlePrestation.Count() > 0)
            {
                // Empty ids are removed and duplicates merged, so RecupererDonnees is called only
                // with real ids.
                idsArticlePrestation = idsArticlePrestation.Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
                if (idsArticlePrestation.Count() > 0)
                    RecupererDonnees("Article", idsArticlePrestation);
            }

            // Recup Tarifs
            Filtre f = new Filtre("RelArticleEtablissement");
            // The imputation value starts with the site id, or "${Site}" when there is no user. It
            // appends "|group!" when a group is set and "|company!" when the company object
            // differs from the site object. For example, site S1, group G1 and company C1 give
            // "S1|G1!|C1!".
            string imputation = Engine.CurrentUser?.EtablissementId ?? "${Site}";
            if (Engine.CurrentUser?.Etablissement?.EtablissementGroupe != null)
                imputation += "|" + Engine.CurrentUser.Etablissement.EtablissementGroupeId + "!";
            if (Engine.CurrentUser?.Etablissement?.EtablissementSociete != Engine.CurrentUser?.Etablissement)
                imputation += "|" + Engine.CurrentUser.Etablissement.EtablissementSocieteId + "!";
            f.AddFiltreAttribute("ImputationEtablissement", imputation);
            RecupererDonneesFiltrePartiel(f, (lastSyncEntity.HasValue ? "" : Cultures.Trad.synchro_catalogue_prix.UpperFirstChar()), true);

            return new string[] { f.ShapeType };
        }

        /// <summary>
        /// Fetches the user's quotes, their clients, contacts and lines, and records a sync trail
        /// entry. History-trace cleanup runs unless a reset is in progress or syncHistoryTrace is
        /// false.
        /// </summary>
        public void SyncDevis(bool syncHistoryTrace = true)
        {
            RaiseSynchroEvent(
                0,
                Cultures.Trad.synchro_devis.UpperFirstChar(),
                "",
                SynchroEventArgs.EState.OnGoing,
                true,
                false
            );

            Filtre filtreDevis = Filtres.GetMesDevisFiltre();
            List<DomainObject> dos = DataManager.Online.GetObjects(filtreDevis);
            DataManager.Offline.Append("Devis", dos);
            List<string> iddevs = dos.Select(d => d.Id).Distinct().ToList();
            // Client establishments and contact persons are fetched from the distinct ids found on
            // the fetched quotes.
            RecupererDonneesEtablissement(dos.Select(x => ((Devis)x).ClientId).Distinct());
            RecupererDonnees("Personne", dos.Select(x => ((Devis)x).InterlocuteurId).Distinct());

            RaiseSynchroEvent(
                0,
                Cultures.Trad.synchro_lignes_devis.UpperFirstChar(),
                "",
                SynchroEventArgs.EState.OnGoing,
                true,
                false
            );
            // Lines are fetched by their Entete (header) attribute, matched against the quote ids
            // collected above.
            DataManager.Offline.Append("LigneDevis", GetObjectsByIds("LigneDevis", iddevs, "Entete"));

            SQLLocalManager.AppendSyncTrail("Devis", "", ESyncTrailName.MesDevis.ToString());

            if (!_reset && syncHistoryTrace)
                SyncDeleteHistoryTrace(false, false, null, new string[] { "LigneDevis", "Devis" });
        }

        /// <summary>
        /// Refreshes a single quote with its client, contact and lines.
        /// </summary>
        public void SyncDevis(Devis devis)
        {
            RaiseSynchroEvent(
                0,
                Cultures.Trad.synchro_mise_a_jour.UpperFirstChar() + " : " + Cultures.Trad.DI_recuperees.UpperFirstChar() + " " + devis.GetUniqueId(),
                "",
                SynchroEventArgs.EState.OnGoing,
                true,
                false
            );
            // The local copy is resolved by unique id. If it has a server Id, the quote is re-read
            // online. Otherwise the passed object itself is appended as is.
            DomainObject x = DomainObjectFactory.GetObject(devis.ShapeType, devis.GetUniqueId());
            if (x != null && x.Id != null)
                devis = DataManager.Online.GetObject<Devis>(x.ShapeType, x.Id);
            // If the online read returns nothing, the method stops before anything is appended.
            if (devis == null)
                return;
            DataManager.Offline.Append(devis.ShapeType, devis);

            RecupererDonneesEtablissement(new List<string>() { devis.ClientId});
            RecupererDonnees("Personne", new List<string>() { devis.InterlocuteurId });
            RaiseSynchroEvent(
                0,
                Cultures.Trad.synchro_lignes_devis.UpperFirstChar(),
                "",
                SynchroEventArgs.EState.OnGoing,
                true,
                false
            );
            DataManager.Offline.Append("LigneDevis", GetObjectsByIds("LigneDevis", new List<string>() { devis.Id }, "Entete"));
        }

        /// <summary>
        /// Fetches a supplier's purchase orders and their lines into the offline store, then
        /// returns the lines typed as LigneCommandeAchat.
        /// </summary>
        public List<LigneCommandeAchat> SyncCommandeAchatFournisseur(Etablissement fournisseur)
        {
            RaiseSynchroEvent(
                0,
                Cultures.Trad.synchro_cmde_achat.UpperFirstChar(),
                "",
                SynchroEventArgs.EState.OnGoing,
                true,
                false
            );
            List<DomainObject> dos = DataManager.Online.GetObjects(Filtres.GetCommandesAchatsFournisseurFiltre(fournisseur.GetUniqueId()));
            DataManager.Offline.Append("CommandeAchat", dos);
            List<string> idcmdes = dos.Select(x => ((CommandeAchat)x).Id).Distinct().ToList();

            RaiseSynchroEvent(
                0,
                Cultures.Trad.synchro_lignes_cmde_achat.UpperFirstChar(),
                "",
                SynchroEventArgs.EState.OnGoing,
                true,
                false
            );
            List<DomainObject> ldos = new List<DomainObject>();
            // Order ids are joined with '|' for the lines filter. Aggregate needs at least one id,
            // so with no orders the line query is skipped and an empty list is returned.
            if (idcmdes != null && idcmdes.Any())
            {
                ldos = DataManager.Online.GetObjects(Filtres.GetLignesCommandesFournisseurFiltre(idcmdes.Aggregate((a, b) => a + "|" + b)));
                DataManager.Offline.Append("LigneCommandeAchat", ldos);
            }

            // History-trace cleanup for order lines and orders runs only outside a reset, the same
            // rule as in SyncDevis.
            if (!_reset)
                SyncDeleteHistoryTrace(false, false, null, new string[] { "LigneCommandeAchat", "CommandeAchat" });

            return ldos.OfType<LigneCommandeAchat>().ToList();
        }
        #endregion
    }
}
