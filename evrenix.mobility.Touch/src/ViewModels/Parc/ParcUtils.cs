/*
 * Static helpers for a park-element screen: switching the element between running and stopped,
 * reading its image, icon, instructions, contacts and location path, and a multi-screen flow that
 * creates an intervention from a maintenance operation. The data getters run their work inside
 * Task.Run. Several of them read or replace the shared ParcFactory.Factory state, so they depend
 * on that factory already pointing at the element being shown. When a local record has no file
 * path and a connection is available, the record is fetched online and appended to offline
 * storage. The OM region carries the chosen element and the chosen operation between screens in
 * two static fields.
 */
using static data.Referentiel;
using core;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Essentials;

using Acr.UserDialogs;
using core;
using dao;
using evrenix.mobility.Touch.Extensions;
using evrenix.mobility.Touch.ViewForms.Popup;
using evrenix.mobility.Touch.ViewForms.Parc;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.UIKit.Dialogs;
using data;
using service;
using tools;

namespace evrenix.mobility.Touch.ViewModels.Parc
{
    using Personne = dao.Personne;
    public static class ParcUtils
    {
        /// <summary>
        /// Runs the switch off the UI thread. It reloads the workflow, picks a matching
        /// intervention, asks the factory to toggle the state and copies the new rate back into
        /// parc.
        /// </summary>
        public static async Task<bool> MarcheArret(ElementParc parc, DateTime dateHeure)
        {
            var backWorkDone = await Task.Run<bool>(() =>
            {
                // The workflow is reloaded for today, and then the caller's current date is
                // restored. The reload refreshes the current activity without moving the day the
                // rest of the app is showing.
                var savedDateJournee = WorkflowIntervention.Instance.DateCourante;
                WorkflowIntervention.Instance.DateCourante = DateTime.Today;
                WorkflowIntervention.Instance.Charger();
                WorkflowIntervention.Instance.DateCourante = savedDateJournee;

                dao.Intervention intervention = WorkflowIntervention.Instance.ActiviteCourante?.Intervention;
                // The current activity's intervention is kept only when its park code begins with
                // the factory's code. For example, with factory code "A01", "A0123" is kept and
                // "B01" is dropped.
                if (intervention != null && !intervention.CodeParc.StartsWith(ParcFactory.Factory.CodeParc))
                {
                    intervention = null;
                }

                // A rate of exactly 100 means fully running, so this requests a restart. Any other
                // rate, such as 0 or 50, requests an interruption.
                bool interruption = parc.TauxMarche == 100 ? false : true;

                // The rate on parc is updated only when the factory reports success. Otherwise the
                // caller's object keeps its old rate.
                if (ParcFactory.Factory.MarcheArret(interruption, dateHeure, intervention))
                {
                    parc.TauxMarche = ParcFactory.Factory.Entity.TauxMarche;
                }

                // Returns true whatever the factory returned, so callers cannot tell a refused
                // toggle from a successful one.
                return true;
            });

            return backWorkDone;
        }

        /// <summary>
        /// Turns the popup's callback into an awaitable result. The returned task stays pending
        /// until the popup invokes its callback.
        /// </summary>
        public static async Task<DateTime?> AskDateMarcheArret(decimal tauxMarche, DateTime dateTauxMarche)
        {
            var completionSource = new TaskCompletionSource<DateTime?>();
            var popup = new DateMarcheArretPopup((DateTime? didConfirm) =>
            {
                // TrySetResult ignores any later call, so a callback fired twice cannot throw.
                completionSource.TrySetResult(didConfirm);
            }, tauxMarche, dateTauxMarche);
            // The popup must be pushed on the main thread, while the caller may be awaiting from
            // elsewhere.
            MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.Navigation.PushPopupAsync(popup));
            return await completionSource.Task;
        }

        /// <summary>
        /// Resolves to a path only when the file actually exists on disk, and to null otherwise.
        /// </summary>
        public static async Task<string> GetImageParc(ElementParc parc)
        {
            if (parc == null) return null;
            var backWorkDone = await Task.Run<string>(() =>
            {
                var imagePath = "";

                // A local path is used only when the element is flagged as having an image.
                if (parc.AvecImage && !string.IsNullOrEmpty(parc.ImagePath))
                    imagePath = parc.ImagePath;

                // The online lookup runs only when there is no usable local path. A local path
                // whose file is missing returns null without trying online.
                if (string.IsNullOrEmpty(imagePath))
                {
                    ElementParc parcOnline = null;

                    if (EvrenixServices.CanConnect)
                    {
                        EvrenixServices.Execute(() =>
                        {
                            parcOnline = DataManager.Online.GetObject<ElementParc>("ElementParc", parc.GetUniqueId());
                            if (parcOnline != null)
                            {
                                DataManager.Offline.Append("ElementParc", parcOnline);
                                // Side effect: the factory's current element is replaced by the
                                // online copy.
                                ParcFactory.Factory.Persistent = parcOnline;
                            }
                        });
                    }

                    if (parcOnline != null && !string.IsNullOrEmpty(parcOnline.ImagePath))
                    {
                        if (System.IO.File.Exists(parcOnline.ImagePath))
                            return parcOnline.ImagePath;
                    }
                }
                else
                {
                    if (System.IO.File.Exists(imagePath))
                        return imagePath;
                }

                return null;
            });

            return backWorkDone;
        }

        /// <summary>
        /// Builds a file name of the form "typeElementParc_" + code, plus "_PREF" when applicable,
        /// plus ".png", and converts it into an image source.
        /// </summary>
        public static async Task<ImageSource> GetIconeParc(ElementParc parc)
        {
            if (parc?.TypeElementParc?.Code == null) return null;

            var result = await Task.Run<ImageSource>(() =>
            {
                string icone = "typeElementParc_";
                string code = parc.TypeElementParc.Code;

                // User and Evrenix variants of a type share one icon, so their codes are folded
                // onto a single code before the file name is built.
                if (parc.TypeElementParc.Code == CodeLibelles.TypeElementParc.CodeSurTechTypeUser || parc.TypeElementParc.Code == CodeLibelles.TypeElementParc.CodeSurTechTypeEvrenix)
                {
                    code = CodeLibelles.TypeElementParc.CodeSurTech;
                }
                else if (parc.TypeElementParc.Code == CodeLibelles.TypeElementParc.CodeTechTypeEvrenix || parc.TypeElementParc.Code == CodeLibelles.TypeElementParc.CodeTechTypeUser)
                {
                    code = CodeLibelles.TypeElementParc.CodeTechMachine;
                }
                else if (parc.TypeElementParc.Code == CodeLibelles.TypeElementParc.CodeDescTypeEvrenix || parc.TypeElementParc.Code == CodeLibelles.TypeElementParc.CodeDescTypeUser)
                {
                    code = CodeLibelles.TypeElementParc.CodeDescTypeUser;
                }
                else if (parc.TypeElementParc.Code == "REPTYPEUS")
                {
                    code = CodeLibelles.TypeElementParc.CodeReparable;
                }
                else if (parc.TypeElementParc.Code == "PIECETYPEU")
                {
                    code = CodeLibelles.TypeElementParc.CodePieceRechange;
                }

                icone += code;

                // && binds tighter than ||. The test uses the type's own code, not the folded one,
                // so only elements whose code is exactly CodeTechMachine or CodeSurTech with the
                // matching flag get "_PREF".
                if (parc.TechPreferentiel && parc.TypeElementParc.Code == CodeLibelles.TypeElementParc.CodeTechMachine || parc.SurTechPreferentiel && parc.TypeElementParc.Code == CodeLibelles.TypeElementParc.CodeSurTech)
                {
                    icone += "_PREF";
                }

                icone += ".png";

                var image = FileImageExtension.Convert(icone);

                return image;
            });

            return result;

        }

        /// <summary>
        /// Instructions come from the factory's current element. parc is used only for the null
        /// check.
        /// </summary>
        public static async Task<List<ModelItem>> GetConsignesParc(ElementParc parc, bool refresh = false)
        {
            if (parc == null) return new List<ModelItem>();

            var backworkDone = await Task.Run<List<ModelItem>>(() =>
            {
                // The same refresh flag is passed to all four reload options of the data source.
                ParcFactory.Factory.GetDataSource(() => ParcFactory.Factory.LoadConsignes(), refresh, refresh, refresh, refresh);

                var consignes = ParcFactory.Factory.ConsignesData;

                var valuesConsignes = new List<ModelItem>();

                if (consignes != null)
                {
                    var workingFolder = Tools.Path.Combine(AppManagerAccess.Manager.SynchroDirectory, "ConsigneParc");

                    foreach (ConsigneParc consigneParc in consignes)
                    {
                        var path = consigneParc.PictogrammePath;

                        // A pictogram path is fetched online only when the local one is empty and
                        // a connection exists. The fetched record is also stored offline.
                        if (string.IsNullOrEmpty(path) && EvrenixServices.CanConnect)
                        {
                            var consigneOnline = DataManager.Online.GetObject<ConsigneParc>("ConsigneParc", consigneParc.Id);
                            if (consigneOnline != null)
                            {
                                DataManager.Offline.Append("ConsigneParc", consigneOnline);
                                path = consigneOnline.PictogrammePath;
                            }
                        }

                        // SubTitle holds the pictogram path only if that file exists, and an empty
                        // string otherwise.
                        valuesConsignes.Add(new ModelItem()
                        {
                            Title = consigneParc.Libelle,
                            Description = consigneParc.Note,
                            SubTitle = System.IO.File.Exists(path) ? path : string.Empty
                        });
                    }
                }

                return valuesConsignes;
            });
            return backworkDone;
        }

        /// <summary>
        /// Merges users linked through relations with plain contacts, drops inactive people and
        /// sorts the result.
        /// </summary>
        public static async Task<List<UsagerModel>> GetContactsParc(ElementParc parc)
        {
            var result = await Task.Run<List<UsagerModel>>(() =>
            {
            var value = new List<UsagerModel>();

            List<DomainObject> usagersParcData = null;
            List<Personne> contactsParc = null;

            if (parc == null) return value;

            // Users are loaded for the factory's current element, not directly from parc.
            ParcFactory.Factory.LoadUsagers();
            usagersParcData = ParcFactory.Factory.UsagersData;

            if (usagersParcData != null)
            {

                foreach (RelUsager usagerParc in usagersParcData)
                {
                    // Relations without a loaded person are skipped, because the model needs the
                    // person's name and function.
                    if (usagerParc.Usager == null)
                    {
                        continue;
                    }

                    value.Add(new UsagerModel
                    {
                        Id = usagerParc.UsagerId,
                        Role = usagerParc.RoleUsager == null ? string.Empty : usagerParc.RoleUsager.Libelle,
                        NomComplet = usagerParc.Usager.NomComplet,
                        Fonction = usagerParc.Usager.Fonction?.Libelle ?? string.Empty,
                        Persistent = usagerParc.Usager
                    });
                }
            }

            // Contacts are added only for elements of the address type when neither option code
            // "AA82" nor "AE22" is valid.
            if (parc.TypeElementParc == CodeLibelles.TypeElementParc.ObjAdresse && !EvrenixServices.IsValid("AA82")
                                                                   && !EvrenixServices.IsValid("AE22"))
            {
                ParcFactory.Factory.LoadContacts();
                contactsParc = ParcFactory.Factory.ContactsData.OfType<Personne>().ToList<Personne>();

                if (contactsParc != null)
                {
                    foreach (Personne contact in contactsParc)
                    {
                        // A contact already present as a user, matched by Id, is not added twice.
                        if (value.Any<UsagerModel>(x => x.Id == contact.Id))
                        {
                            continue;
                        }

                        value.Add(new UsagerModel
                        {
                            Role = string.Empty,
                            NomComplet = contact.NomComplet,
                            Fonction = contact.Fonction?.Libelle ?? string.Empty,
                            Persistent = contact
                        });
                    }
                }
            }

                // Entries whose person is missing or inactive are removed. Entries with a role
                // come first, then the rest are sorted by role and by full name. For example,
                // roles "Gérant" and "" give "Gérant" first.
                value = value.Where(x=>x.Persistent?.Actif ?? false).OrderByDescending(x => x.Role != "").ThenBy(x => x.Role).ThenBy(x => x.NomComplet).ToList();
                return value;
            });

            return result;
        }

        /// <summary>
        /// Walks the parent chain from the element's location to the root, inserting each node at
        /// the front. A chain Room → Floor → Building yields [Building, Floor, Room].
        /// </summary>
        public static async Task<List<ElementPerspective>> GetLocalisationParc(ElementParc parc)
        {
            var result = await Task.Run<List<ElementPerspective>>(() =>
            {
                List<ElementPerspective> localisation = new List<ElementPerspective>();
                if (parc == null) return localisation;

                for (ElementPerspective parent = parc.PerspectiveLocalisation; parent != null; parent = parent.Pere)
                {
                    // Inserting at index 0 into an empty list gives the same result, so both
                    // branches place the node first.
                    if (localisation.Count == 0)
                    {
                        localisation.Add(parent);
                    }
                    else
                    {
                        localisation.Insert(0, parent);
                    }
                }

                return localisation;
            });

            return result;
        }

        /// <summary>
        /// Joins the root-first path with " / ". For example, "Bât A / Étage 1 / " is trimmed to
        /// "Bât A / Étage 1".
        /// </summary>
        public static async Task<string> GetLocalisationParcString(ElementParc parc)
        {
            var result = await Task.Run<string>(async () =>
            {
                var localisation = string.Empty;
                if (parc == null) return localisation;

                var localisationParc = await GetLocalisationParc(parc);

                foreach (ElementPerspective elementPerspective in localisationParc)
                {
                    localisation += elementPerspective.Libelle + " / ";
                }

                // The last three characters removed are the trailing " / " separator.
                return string.IsNullOrEmpty(localisation) ? localisation : localisation.Substring(0, localisation.Length - 3);
            });

            return result;
        }

        public static bool ArboPresente()
        {
            // Pour attendre que l'on soit fixé sur la gestion des données manquantes à l'arbo complet,
            // En première phase, on test la présence des éléments de parc :
            return DomainObjectFactory.HaveLocalData(new Filtre("ElementParc", "parc"));
        }

        /// <summary>
        /// Returns the last segment of a path, prefixed by the previous segment when that one looks
        /// like a short number. cheminParc must not be null.
        /// </summary>
        public static string LibelleParc(string cheminParc)
        {
            // Spaced slashes are swapped for placeholders so that only bare '/' splits the path. "
            // / " is replaced first so it is not broken into " /" and "/ ".
            cheminParc = cheminParc.Replace(" / ", "#ESLASHE#").Replace(" /", "#ESLASH#").Replace("/ ", "#SLASHE#");
            string[] chemin = cheminParc.Split('/');
            string s = chemin[chemin.Length - 1];

            if (chemin.Length >= 2)
            {
                var x = chemin[chemin.Length - 2];
                // The previous segment is kept when it has 1 to 4 characters and starts and ends
                // with a digit. For example, "Site / Bât/12/A" gives "12/A", while "Site/Hall/A"
                // gives "A".
                if (x != "" && x.Length <= 4 && char.IsDigit(x[0])
                              && char.IsDigit(x[x.Length - 1]))
                {
                    s = x + "/" + s;
                }
            }

            // Placeholders are restored in the same pairs, so the spaced slashes reappear
            // unchanged.
            return s.Replace("#ESLASHE#", " / ").Replace("#ESLASH#", " /").Replace("#SLASHE#", "/ ");
        }

        #region OM

        /// <summary>
        /// First step of creating an intervention from a model. It records the factory's current
        /// element and opens the tree in model-selection mode with ModeleSelected as the callback.
        /// </summary>
        public static void AjouterInterventionDepuisModele()
        {
            // Stays null when the factory's current object is not an ElementParc. GammeSelected
            // then asks for an element later.
            omModeleParc = ParcFactory.Factory.Persistent != null ? ParcFactory.Factory.Persistent as ElementParc : null;

                ArboParcViewModel model = new ArboParcViewModel();
                model.Init(
                    null,
                    null,
                    null,
                    null,
                    null,
                    true,
                    false,
                    true,
                    ModeleSelected,
                    null, Trad.intervention.ToUpper(),
                    Trad.selection_modele_gammes.UpperFirstChar());


                // Pushing is queued on the UI thread, so this method returns before the page is
                // shown.
                var view = new ArboParcView { BindingContext = model };
                
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await App.CurrentPage.Navigation.PushAsync(view);
                    });
        }

        /// <summary>
        /// Set by GammeSelected and read by ParcOMSelected. It must be set before an element is
        /// confirmed.
        /// </summary>
        private static dao.OperationMaintenance omModele = null;
        /// <summary>
        /// Set by AjouterInterventionDepuisModele and cleared by GammeSelected once it has been
        /// used.
        /// </summary>
        private static ElementParc omModeleParc = null;

        /// <summary>
        /// Opens the operation selection page for the chosen element's code. The cast assumes the
        /// tree only passes ElementParc values.
        /// </summary>
        private static bool ModeleSelected(DomainObject elementParc)
        {
            AbstractAppManager.Instance.PresentContentPage<OperationMaintenance.SelectionOperationMaintenanceViewModel>(new Object[] { (elementParc as ElementParc).CodeParc});
            return true;
        }

        /// <summary>
        /// Stores the chosen operation, then either asks for a target element through the tree or
        /// uses the element recorded earlier.
        /// </summary>
        public static bool GammeSelected(DomainObject operationMaintenance)
        {
            omModele = operationMaintenance as dao.OperationMaintenance;

            if (omModeleParc == null)
            {
                ArboParcViewModel model = new ArboParcViewModel();
                model.Init(
                    null,
                    null,
                    null,
                    null,
                    null,
                    true,
                    false,
                    false,
                    ParcOM,
                    null, Trad.intervention.ToUpper(),
                    Trad.selection_parc.UpperFirstChar());

                var view = new ArboParcView { BindingContext = model };

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await App.CurrentPage.Navigation.PushAsync(view);
                });
            }
            else
            {
                // The returned task is not awaited. The recorded element is cleared right after
                // the call starts, so a later flow will not reuse it.
                ParcOMSelected(omModeleParc);
                omModeleParc = null;
            }

            return true;
        }

        /// <summary>
        /// Synchronous wrapper for the tree callback. Creation continues in the background while
        /// true is returned at once.
        /// </summary>
        static bool ParcOM(DomainObject elementParc)
        {
            ParcOMSelected(elementParc);

            return true;
        }

        /// <summary>
        /// Creates the intervention for the chosen element after confirmation. Entry must be
        /// allowed, the code must not end with "0000", and the type must not be CodeSurAdresse.
        /// </summary>
        private static async Task<bool> ParcOMSelected(DomainObject elementParc)
        {
            if (!(elementParc as ElementParc).InterdireSaisieITV && !(elementParc as ElementParc).CodeParc.EndsWith("0000")
                                                                 && (elementParc as ElementParc).TypeElementParc.Code != CodeLibelles.TypeElementParc.CodeSurAdresse)
            {
                // The confirmation text shows the operation label and the element's short path on
                // separate lines.
                var resumeCreation = omModele.Libelle + Environment.NewLine + Trad.pour + Environment.NewLine + (elementParc as ElementParc).CheminCourtString;

                var confirmed = await Dialog.ShowQuestionAsync(Trad.confirmez_creation_intervention.UpperFirstChar(), resumeCreation, Trad.ok, Trad.annuler);
                if (confirmed)
                {
                    UserDialogs.Instance.ShowLoading(Trad.creation_itv_encours.UpperFirstChar(), MaskType.None);
                    // The chosen element becomes the factory's current element before creation
                    // runs.
                    ParcFactory.Factory.Persistent = elementParc;
                    try
                    {
                        await Task.Run(async () => await Intervention.InterventionUtils.Create(omModele));
                    }
                    catch (Exception ex)
                    {
                        // Errors are shown as a toast and reported as false. The loader is still
                        // hidden by the finally block.
                        Toast.Show(Toast.EBadge.Error, ex.Message, 0);
                        return false;
                    }
                    finally
                    {
                        UserDialogs.Instance.HideLoading();
                    }
                }


                // Also returns true when the user declines, so only refusals and errors give
                // false.
                return true;
            }
            else
                Toast.Show(Toast.EBadge.Error, Trad.creation_itv_interdite.UpperFirstChar(), 0);

            return false;
        }

        #endregion OM
    }
}
