/*
 * Drives a screen that repeatedly reads the device's GPS fix and shows its coordinates with a
 * colour-coded accuracy grade. On submit it saves that reading as a position record linked to the
 * current intervention, and can also save it as the position of the intervention's equipment. Init
 * loads the intervention and starts a background loop that polls every twenty seconds. The loop
 * stores each fix in positionXamarin, which Submit later reads. Submit stops the loop by clearing
 * RefreshData and cancelling GeoToken, then writes the records and navigates back. Location errors
 * inside the loop are logged and shown as toasts.
 */
using static data.Referentiel;
using data;
using core;
using System;
using System.Threading.Tasks;
using evrenix.mobility.Touch.ViewModels.Common;
using dao;
using evrenix.mobility.Touch.Cultures;
using Xamarin.Essentials;
using Xamarin.Forms;
using tools;
using evrenix.mobility.Touch.ViewForms.Resources;
using System.Threading;
using evrenix.mobility.UIKit.Dialogs;
using System.Windows.Input;

namespace evrenix.mobility.Touch.ViewModels.Intervention
{
    public class GeolocalisationViewModel : ViewModelBase
    {
        /// <summary>
        /// Cancelled by Submit. The polling loop checks it only at the top of each pass and then
        /// ends by throwing TaskCanceledException, so a cancel waits for the current request and
        /// sleep to finish.
        /// </summary>
        public CancellationTokenSource GeoToken;
        /// <summary>
        /// Holds the polling loop started by InitializeLocation; it stays null until then.
        /// </summary>
        public Task GeoTask;
        /// <summary>
        /// Pause in milliseconds between two location requests in the polling loop.
        /// </summary>
        private const int REFRESH_TIME = 20000; // 20 sec.
        /// <summary>
        /// Keeps the polling loop going, and the loop exits when it is false after a sleep. Init
        /// sets it. Submit clears it, and so does the loop when only a last-known position could be
        /// found.
        /// </summary>
        public bool RefreshData;

        private string _position;
        /// <summary>
        /// Latitude and longitude rounded to seven decimals and joined by " / ". It shows "..."
        /// until the first fix.
        /// </summary>
        public string Position
        {
            get
            {
                return _position;
            }
            set
            {
                SetProperty(ref _position, value);
            }
        }

        private string _signal;
        private Color _couleurSignal;
        /// <summary>
        /// Colour of the accuracy grade, gray until a fix arrives. The polling loop sets it
        /// together with Signal.
        /// </summary>
        public Color CouleurSignal
        {
            get { return _couleurSignal; }
            set { SetProperty(ref _couleurSignal, value); }
        }
        public string Signal
        {
            get
            {
                return _signal;
            }
            set
            {
                SetProperty(ref _signal, value);
            }
        }
        private string _precision;
        /// <summary>
        /// Accuracy in whole metres followed by "m", e.g. "37m". Submit appends it to Note before
        /// saving.
        /// </summary>
        public string Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                SetProperty(ref _precision, value);
            }
        }

        private bool _geopositonnementEquipement;
        /// <summary>
        /// When true, Submit also records the fix as the position of the intervention's Parc.
        /// </summary>
        public bool GeopositionnementEquipement
        {
            get
            {
                return _geopositonnementEquipement;
            }
            set => SetProperty(ref _geopositonnementEquipement, value);
        }

        private string _note;
        /// <summary>
        /// Free text copied onto every record that Submit saves, after the accuracy text is
        /// appended.
        /// </summary>
        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                SetProperty(ref _note, value);
            }
        }

        public InterventionViewModel InterventionViewModel { private set; get; }
        public dao.Intervention Intervention { set; get; }
        public virtual ICommand SubmitCommand { set; get; }
        /// <summary>
        /// Blocks a second Submit while the first is saving. It is set before the background save
        /// and is never reset in this class.
        /// </summary>
        private bool _submitting = false;
        /// <summary>
        /// Latest fix from the polling loop, or the last known location as a fallback. Null means
        /// there is no usable position, and Submit then refuses to save.
        /// </summary>
        private Location positionXamarin = null;

        /// <summary>
        /// Sets display placeholders before any fix. interventionViewModel may be omitted and is
        /// only stored. Init must be called afterwards to start location polling.
        /// </summary>
        public GeolocalisationViewModel(InterventionViewModel interventionViewModel = null) : base()
        {
            GeoToken = new CancellationTokenSource();
            GeoTask = null;
            RefreshData = false;
            _position = "...";
            _couleurSignal = Color.Gray;
            _signal = "...";
            _precision = "...";
            _note = "";
            _geopositonnementEquipement = false;

            InterventionViewModel = interventionViewModel;
            Title = Cultures.Trad.enregistrement_position.UpperFirstChar();
            SubmitCommand = new Command(Submit);
        }

        /// <summary>
        /// Loads the current intervention from the factory's persistent object, switches on
        /// refreshing and the loading indicator, and starts polling. It returns the base task
        /// without waiting for the first fix, and the loop clears IsLoading after its first
        /// attempt.
        /// </summary>
        public virtual Task Init()
        {
            var task = base.Init();
            Intervention = (dao.Intervention)InterventionFactory.Factory.Persistent;
            RefreshData = true;

            IsLoading = true;

            InitializeLocation();

            return task;
        }

        protected async void InitializeLocation()
        {
            // Queries the last known location on the main thread. A thrown exception is logged and
            // shown as an error toast.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    Geolocation.GetLastKnownLocationAsync();
                }
                catch (Exception ex)
                {
                    Diagnostic.Log(Diagnostic.ELevelLog.DEBUG, string.Empty, Cultures.Trad.error_geolocation.UpperFirstChar(), ex);
                    Toast.Show(Toast.EBadge.ERREUR, Cultures.Trad.error_geolocation.UpperFirstChar());
                }
            });
            // Starts the polling loop on the thread pool and keeps its task in GeoTask.
            GeoTask = Task.Run(InitializeGeolocation);
        }

        /// <summary>
        /// Ignores repeat calls and stops polling. If a fix exists, it saves on a background thread
        /// and navigates back. Without a fix it shows an alert asking the user to check that
        /// location is enabled.
        /// </summary>
        protected virtual async void Submit()
        {
            if (_submitting)
                return;

            RefreshData = false;
            GeoToken.Cancel();

            if (positionXamarin != null)
            {
                _submitting = true;
                await Task.Run(() =>
                {
                    // Appends the accuracy text to Note, on a new line if Note already has text.
                    // For example, Note "porte" with Precision "8m" gives "porte", a newline, then
                    // "8m"; an empty Note gives just "8m".
                    Note += string.IsNullOrEmpty(Note) ? Precision : Environment.NewLine + Precision;

                    // Always creates a new record for the intervention with origin "Intervention",
                    // marked as a measured GPS position. Altitude is copied only when the device
                    // provides one.
                    GeoPositionnement geolocalisation = DomainObjectFactory.NewObject<GeoPositionnement>();
                    if (positionXamarin.Altitude.HasValue)
                        geolocalisation.Altitude = (decimal)positionXamarin.Altitude.Value;
                    geolocalisation.Intervention = Intervention;
                    geolocalisation.Latitude = (decimal)positionXamarin.Latitude;
                    geolocalisation.Longitude = (decimal)positionXamarin.Longitude;
                    geolocalisation.DateHeure = DateTime.Now;
                    geolocalisation.MesureFaite = true;
                    geolocalisation.Origine = "Intervention";
                    geolocalisation.Personne = engine.Sync.Engine.CurrentUser;
                    geolocalisation.TypePosition = CodeLibelles.TypePosition.ObjGPS;
                    geolocalisation.Note = Note;
                    geolocalisation.Save();

                    //Si la géolocalisation concerne l'équipement
                    if (GeopositionnementEquipement)
                    {
                        // Looks up an existing position record for the intervention's equipment by
                        // ParcId. If one is found it is updated in place; otherwise a new record
                        // is created.
                        Filtre filtre = new Filtre("GeoPositionnement");
                        filtre.AddFiltreAttribute("Parc", Intervention.ParcId);
                        GeoPositionnement geoPositionnement = DataManager.Offline.GetObject<GeoPositionnement>(filtre);

                        if (geoPositionnement != null)
                        {
                            if (positionXamarin.Altitude.HasValue)
                                geoPositionnement.Altitude = (decimal)positionXamarin.Altitude.Value;
                            geoPositionnement.Latitude = (decimal)positionXamarin.Latitude;
                            geoPositionnement.Longitude = (decimal)positionXamarin.Longitude;
                            geoPositionnement.DateHeure = DateTime.Now;
                            geoPositionnement.MesureFaite = true;
                            geoPositionnement.Personne = engine.Sync.Engine.CurrentUser;
                            geoPositionnement.TypePosition = CodeLibelles.TypePosition.ObjGPS;
                            geoPositionnement.Note = Note;
                            geoPositionnement.CodeParc = Intervention.Parc.CodeParc;
                            geoPositionnement.Save();
                        }
                        else
                        {
                            // The new equipment record links to the Parc and its code, and unlike
                            // the update branch it also sets Origine to "ElementParc".
                            GeoPositionnement geoparc = DomainObjectFactory.NewObject<GeoPositionnement>();
                            geoparc.Parc = Intervention.Parc;
                            geoparc.CodeParc = Intervention.Parc.CodeParc;
                            if (positionXamarin.Altitude.HasValue)
                                geoparc.Altitude = (decimal)positionXamarin.Altitude.Value;
                            geoparc.Latitude = (decimal)positionXamarin.Latitude;
                            geoparc.Longitude = (decimal)positionXamarin.Longitude;
                            geoparc.DateHeure = DateTime.Now;
                            geoparc.MesureFaite = true;
                            geoparc.Origine = "ElementParc";
                            geoparc.Personne = engine.Sync.Engine.CurrentUser;
                            geoparc.TypePosition = CodeLibelles.TypePosition.ObjGPS;
                            geoparc.Note = Note;
                            geoparc.Save();
                        }
                    }

                    // Leaves the screen once all records are saved; this call runs inside the
                    // background task.
                    AbstractAppManager.Instance.Back(true);
                });
            }
            else
            {
                Toast.Show(Toast.EBadge.ALERTE, Cultures.Trad.enregistrement_impossible.UpperFirstChar() + ". " + Cultures.Trad.verifier_position_activee.UpperFirstChar());
            }
        }

        /// <summary>
        /// Each pass requests a fix with default accuracy and a 15 s timeout, updates the display,
        /// then sleeps REFRESH_TIME. It repeats while RefreshData stays true, and a cancelled
        /// GeoToken ends it with TaskCanceledException at the start of the next pass.
        /// </summary>
        private async Task InitializeGeolocation()
        {
            while (true)
            {
                if (GeoToken.IsCancellationRequested)
                    throw new TaskCanceledException(GeoTask);

                // True only when the location call returned without throwing, even if it returned
                // null. The fallback below uses it to tell a null fix apart from an error.
                var geolocContinue = false;
                try
                {
                    GeolocationRequest request = new GeolocationRequest(GeolocationAccuracy.Default, TimeSpan.FromSeconds(15));
                    positionXamarin = await Geolocation.GetLocationAsync(request);

                    geolocContinue = true;
                }
                catch (FeatureNotSupportedException fncEx)
                {
                    // Handle not supported on device exception
                    Diagnostic.Log(Diagnostic.ELevelLog.DEBUG, string.Empty, Cultures.Trad.error_geolocation_not_supported.UpperFirstChar(), fncEx);
                    Toast.Show(Toast.EBadge.ERREUR, Cultures.Trad.error_geolocation_not_supported.UpperFirstChar());
                }
                catch (FeatureNotEnabledException fneEx)
                {
                    // Handle not enabled on device exception
                    Diagnostic.Log(Diagnostic.ELevelLog.DEBUG, string.Empty, Cultures.Trad.erreur_geo_desactivee.UpperFirstChar(), fneEx);
                    Toast.Show(Toast.EBadge.ERREUR, Cultures.Trad.erreur_geo_desactivee.UpperFirstChar());
                }
                catch (PermissionException pEx)
                {
                    // Handle permission exception
                    Diagnostic.Log(Diagnostic.ELevelLog.DEBUG, string.Empty, Cultures.Trad.error_geolocation_permission.UpperFirstChar(), pEx);
                    Toast.Show(Toast.EBadge.ERREUR, Cultures.Trad.error_geolocation_permission.UpperFirstChar());
                }
                catch (Exception ex)
                {
                    // Unable to get location
                    Diagnostic.Log(Diagnostic.ELevelLog.DEBUG, string.Empty, Cultures.Trad.error_geolocation.UpperFirstChar(), ex);
                    Toast.Show(Toast.EBadge.ERREUR, Cultures.Trad.error_geolocation.UpperFirstChar());
                }

                // Clears the loading indicator after each attempt, whatever the outcome.
                IsLoading = false;

                if (positionXamarin != null)
                {
                    Position = System.Math.Round(positionXamarin.Latitude, 7).ToString() + " / " + System.Math.Round(positionXamarin.Longitude, 7).ToString();
                    // Convert.ToInt32 rounds the metres to the nearest integer, so 10.4 gives 10
                    // and is graded excellent, while 10.6 gives 11 and is graded good.
                    int precision = Convert.ToInt32(positionXamarin.Accuracy);

                    // Up to 10 m is excellent, 11 to 100 good, 101 to 500 acceptable, and above
                    // 500 poor. Each grade sets the colour and the label together.
                    if (precision <= 10)
                    {
                        CouleurSignal = ViewForms.Resources.Colors.Jade2;
                        Signal = Cultures.Trad.excellent.UpperFirstChar();

                    }
                    else if (precision > 10 && precision <= 100)
                    {
                        CouleurSignal = ViewForms.Resources.Colors.Azur1;
                        Signal = Cultures.Trad.bonne.UpperFirstChar();
                    }
                    else if (precision > 100 && precision <= 500)
                    {
                        CouleurSignal = ViewForms.Resources.Colors.Orange;
                        Signal = Cultures.Trad.acceptable.UpperFirstChar();
                    }
                    else if (precision > 500)
                    {
                        CouleurSignal = ViewForms.Resources.Colors.Candy2;
                        Signal = Cultures.Trad.mauvaise.UpperFirstChar();
                    }
                    Precision = $"{precision}m";
                }
                else
                {
                    //Cas des boitiers qui supportent pas de faire des mesures GPS lorsque l'on est tres proche de l'antenne
                    if (geolocContinue)
                    {
                        try
                        {
                            // A request that succeeded but gave no fix falls back to the last
                            // known location. If one is found it is kept for Submit with a
                            // "difficult" warning; if not, an "impossible" error is shown. Either
                            // way, refreshing stops after this pass.
                            positionXamarin = await Geolocation.GetLastKnownLocationAsync();

                            if (positionXamarin != null)
                                Toast.Show(Toast.EBadge.ERREUR, Cultures.Trad.erreur_geo_difficile.UpperFirstChar());
                            else
                                Toast.Show(Toast.EBadge.ERREUR, Cultures.Trad.erreur_geo_impossible.UpperFirstChar());

                            RefreshData = false;
                        }
                        catch
                        {
                            // If the fallback itself throws, polling stops as well.
                            Toast.Show(Toast.EBadge.ERREUR, Cultures.Trad.erreur_geo_impossible.UpperFirstChar());
                            RefreshData = false;
                        }
                    }
                }

                // Blocks this pool thread for the whole interval, so a Submit during the sleep
                // takes effect only when the sleep ends.
                Thread.Sleep(REFRESH_TIME);

                if (!RefreshData)
                {
                    break;
                }
            }
        }
    }
}
