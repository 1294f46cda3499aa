using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using core;
using dao;
using data;

namespace tools
{
    /// <summary>
    /// Conversions and small helpers shared by the engine and the app: dates and durations as
    /// text, decimal hours, the session token, operation parameters.
    /// </summary>
    public static class EvrenixUtils
    {
        public enum ModeDateString
        {
            DATE,
            TIME,
            DATETIME,
            Long,
            // The spelling the time-entry list uses for the fullest form.
            Max = Long
        }

        /// <summary>
        /// Culture of the device, used for every number and date shown.
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get { return CultureInfo.CurrentCulture; }
            set { CultureInfo.CurrentCulture = value; }
        }

        #region Dates et durées
        public static bool IsEmpty(DateTime? date)
        {
            return !date.HasValue || date.Value == DateTime.MinValue;
        }

        /// <summary>
        /// Drops seconds and milliseconds: times are entered to the minute.
        /// </summary>
        public static DateTime RoundDateTime(DateTime date)
        {
            return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, 0, date.Kind);
        }

        /// <summary>
        /// A quantity of hours (1.5) as a duration (1:30).
        /// </summary>
        public static TimeSpan DecimalToTime(this decimal heures)
        {
            return TimeSpan.FromMinutes((double)Math.Round(heures * 60, 0));
        }

        /// <summary>
        /// A duration as a quantity of hours, to the minute.
        /// </summary>
        public static decimal TimeToDecimal(this TimeSpan duree)
        {
            return Math.Round((decimal)Math.Round(duree.TotalMinutes) / 60m, 4);
        }

        public static string DateToString(DateTime date)
        {
            return date.ToString("d", CurrentCulture);
        }

        public static string DateToString(DateTime? date)
        {
            return IsEmpty(date) ? string.Empty : DateToString(date.Value);
        }

        public static string TimeToString(this TimeSpan heure)
        {
            return heure.ToString(@"hh\:mm", CurrentCulture);
        }

        public static string DateTimeToString(DateTime date, ModeDateString mode = ModeDateString.DATETIME)
        {
            switch (mode)
            {
                case ModeDateString.DATE: return DateToString(date);
                case ModeDateString.TIME: return TimeToString(date.TimeOfDay);
                case ModeDateString.Long: return date.ToString("D", CurrentCulture) + " " + TimeToString(date.TimeOfDay);
                default: return DateToString(date) + " " + TimeToString(date.TimeOfDay);
            }
        }

        public static string DateTimeToString(this DateTime? date, ModeDateString mode = ModeDateString.DATETIME)
        {
            return IsEmpty(date) ? string.Empty : DateTimeToString(date.Value, mode);
        }

        /// <summary>
        /// The first day (at midnight) of the date's week, for weeks starting on premierJour.
        /// </summary>
        public static DateTime PremierJourSemaine(this DateTime date, DayOfWeek premierJour)
        {
            return date.Date.AddDays(-(((int)date.DayOfWeek - (int)premierJour + 7) % 7));
        }

        /// <summary>
        /// The last day (at midnight) of the date's week, for weeks starting on premierJour.
        /// </summary>
        public static DateTime DernierJourSemaine(this DateTime date, DayOfWeek premierJour)
        {
            return date.PremierJourSemaine(premierJour).AddDays(6);
        }

        /// <summary>
        /// A duration as hours and minutes, for example 1h05 or 26h00; nothing for TimeSpan.MinValue,
        /// the duration pickers' "not set yet".
        /// </summary>
        public static string DurationToString(this TimeSpan duree)
        {
            if (duree == TimeSpan.MinValue) return string.Empty;
            string signe = duree < TimeSpan.Zero ? "-" : string.Empty;
            duree = duree.Duration();
            return signe + ((int)duree.TotalHours).ToString(CultureInfo.InvariantCulture) + "h" + duree.Minutes.ToString("00", CultureInfo.InvariantCulture);
        }

        public static string DurationToString(this decimal heures)
        {
            return DurationToString(DecimalToTime(heures));
        }
        #endregion

        #region Nombres
        /// <summary>
        /// A decimal with the given number of digits; with trimZeros the trailing zeros go, down to
        /// nbDecimalesMin digits.
        /// </summary>
        public static string DecimalTostring(this decimal valeur, int nbDecimales = 2, bool trimZeros = false, int nbDecimalesMin = 0)
        {
            if (nbDecimales < 0) nbDecimales = 0;
            nbDecimalesMin = Math.Min(Math.Max(nbDecimalesMin, 0), nbDecimales);
            string format = trimZeros ? "0." + new string('0', nbDecimalesMin) + new string('#', nbDecimales - nbDecimalesMin) : "N" + nbDecimales;
            if (trimZeros && nbDecimales == 0) format = "0";
            return Math.Round(valeur, nbDecimales).ToString(format, CurrentCulture);
        }

        public static string PercentageToString(decimal valeur)
        {
            return DecimalTostring(valeur, 2, true) + " %";
        }

        public static bool ConvertToBool(string valeur)
        {
            if (string.IsNullOrEmpty(valeur)) return false;
            valeur = valeur.Trim();
            return valeur == "1" || valeur.Equals("true", StringComparison.OrdinalIgnoreCase) || valeur.Equals("oui", StringComparison.OrdinalIgnoreCase);
        }
        #endregion

        #region Codage
        /// <summary>
        /// Encrypted with the device's key (IApp.Encode), so only this device reads it back.
        /// </summary>
        public static string Encode(string valeur)
        {
            if (valeur == null) return null;
            return AppManagerAccess.Manager.Encode(valeur);
        }

        public static string Decode(string valeur)
        {
            if (valeur == null) return null;
            return AppManagerAccess.Manager.Decode(valeur);
        }

        public static string Encode64(string valeur)
        {
            return valeur == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(valeur));
        }

        public static string Decode64(string valeur)
        {
            return valeur == null ? null : Encoding.UTF8.GetString(Convert.FromBase64String(valeur));
        }

        /// <summary>
        /// Reads "key=value&amp;key2=value2" (URL-encoded values) into a dictionary.
        /// </summary>
        public static Dictionary<string, string> DecodeQuery(string query)
        {
            var retour = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(query)) return retour;
            foreach (string part in query.TrimStart('?').Split('&'))
            {
                if (part.Length == 0) continue;
                int i = part.IndexOf('=');
                string key = Uri.UnescapeDataString(i < 0 ? part : part.Substring(0, i));
                retour[key] = i < 0 ? string.Empty : Uri.UnescapeDataString(part.Substring(i + 1).Replace('+', ' '));
            }
            return retour;
        }

        public static string EncodeQuery(IDictionary<string, string> valeurs)
        {
            return string.Join("&", valeurs.Select(kvp => Uri.EscapeDataString(kvp.Key) + "=" + Uri.EscapeDataString(kvp.Value ?? string.Empty)));
        }

        public static string EncodeQuery(string valeur)
        {
            return valeur == null ? null : Uri.EscapeDataString(valeur);
        }

        /// <summary>
        /// Value of "#Key=value" in a session token ("#OS=..#User=..#Pwd=..#Date=yyMMdd"); null
        /// when the key is absent.
        /// </summary>
        public static string GetTokenValue(string key, string token)
        {
            if (string.IsNullOrEmpty(token)) return null;
            foreach (string part in token.Split('#'))
            {
                if (part.StartsWith(key + "=", StringComparison.Ordinal))
                    return part.Substring(key.Length + 1);
            }
            return null;
        }

        /// <summary>
        /// SHA-256 of the text, as upper-case hexadecimal.
        /// </summary>
        public static string HashCode(string valeur)
        {
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(valeur ?? string.Empty));
                return string.Concat(hash.Select(b => b.ToString("X2")));
            }
        }
        #endregion

        #region Paramètres d'opération
        public static OperationParametre AddParametre(OperationState operation, string nom, object valeur, string formatter = null)
        {
            if (valeur is DomainObject)
                return AddPersistentParametre(operation, nom, (DomainObject)valeur, formatter);
            return operation.AddParametre(nom, valeur, formatter);
        }

        /// <summary>
        /// A reference to a business object ("ShapeType.Id"), or to none when it is null.
        /// </summary>
        public static OperationParametre AddPersistentParametre(OperationState operation, string nom, DomainObject persistent, string formatter = null)
        {
            OperationParametre p = operation.AddPersistentParametre(nom, persistent);
            if (formatter != null) p.Formatter = formatter;
            return p;
        }

        /// <summary>
        /// A flag of the operation: a named boolean sent with it.
        /// </summary>
        public static OperationParametre AddFlag(OperationState operation, string nom, bool valeur, string formatter = null)
        {
            if (operation.Flag == null) operation.Flag = new List<OperationParametre>();
            return AddOperationParametre(operation.Flag, nom, valeur, formatter);
        }

        public static OperationParametre AddOperationParametre(this List<OperationParametre> parametres, string nom, bool valeur, string formatter = null)
        {
            var p = new OperationParametre { Nom = nom, Value = valeur ? "true" : "false", Formatter = formatter };
            parametres.Add(p);
            return p;
        }
        #endregion

        #region Fichiers
        /// <summary>
        /// Local path of a document's file, in the update directory: "in_" + file id + the
        /// extension of its name; or the name itself when wanted.
        /// </summary>
        public static string GetDocumentFilename(Fichier fichier, bool nomOriginal)
        {
            if (fichier == null) return null;
            string nom = fichier.Nom ?? string.Empty;
            return nomOriginal && !string.IsNullOrEmpty(nom) ? Tools.GetValideFileName(nom) : Path.Combine(AppManagerAccess.Manager.UpdateDirectory, "in_" + fichier.Id + Path.GetExtension(nom));
        }

        /// <summary>
        /// Local path of a document's file once the synchronisation has put it on the device
        /// (SyncFile); null while it is not there, so the callers download it first.
        /// </summary>
        public static string GetDocumentFilename(RelDocumentFichier document)
        {
            string path = GetDocumentFilename(document?.Fichier, false);
            return File.Exists(path) ? path : null;
        }

        /// <summary>
        /// How the app opens a file, from its extension.
        /// </summary>
        public static EApplicationContentType GetApplicationContentType(string fichier)
        {
            switch (Path.GetExtension(fichier ?? string.Empty).ToLowerInvariant())
            {
                case ".png": case ".bmp": case ".jpg": case ".jpeg": case ".gif": return EApplicationContentType.Image;
                case ".pdf": return EApplicationContentType.Pdf;
                case ".htm": case ".html": return EApplicationContentType.Html;
                case ".gpx": case ".gps": case ".mao": return EApplicationContentType.Maps;
                case ".txt": case ".xml": case ".log": case ".csv": return EApplicationContentType.Text;
                case ".doc": case ".docx": case ".dotx": case ".odt": case ".rtf": return EApplicationContentType.Document;
                case ".xls": case ".xlsx": case ".ods": return EApplicationContentType.Tableur;
                case ".mp3": case ".wav": case ".m4a": case ".ogg": case ".aac": case ".3gp": return EApplicationContentType.Audio;
                case ".url": return EApplicationContentType.Url;
                default: return EApplicationContentType.Unknown;
            }
        }

        /// <summary>
        /// Report templates (Word .dotx) embedded in the app's assembly, one per culture, and the
        /// name each is written under before merging: read by reflection as
        /// ASSEMBLYPATH_MODELE_RAPPORT_{kind}_{culture} and FILENAME_MODELE_RAPPORT_{kind}_{culture}.
        /// </summary>
        public static readonly string ASSEMBLYPATH_MODELE_RAPPORT_INTERVENTION_FR = "evrenix.mobility.Touch.Resources.ModeleRapportIntervention_FR.dotx";
        public static readonly string ASSEMBLYPATH_MODELE_RAPPORT_DEVIS_FR = "evrenix.mobility.Touch.Resources.ModeleRapportDevis_FR.dotx";
        public static readonly string ASSEMBLYPATH_MODELE_RAPPORT_RELEVES_FR = "evrenix.mobility.Touch.Resources.ModeleRapportReleves_FR.dotx";
        public static readonly string FILENAME_MODELE_RAPPORT_INTERVENTION_FR = "ModeleRapportIntervention_FR.dotx";
        public static readonly string FILENAME_MODELE_RAPPORT_DEVIS_FR = "ModeleRapportDevis_FR.dotx";
        public static readonly string FILENAME_MODELE_RAPPORT_RELEVES_FR = "ModeleRapportReleves_FR.dotx";

        /// <summary>
        /// The culture of the device when a report template exists for it, else French.
        /// </summary>
        public static string DotxCultureAvailable()
        {
            string code = CurrentCulture.TwoLetterISOLanguageName.ToUpperInvariant();
            return typeof(EvrenixUtils).GetField("ASSEMBLYPATH_MODELE_RAPPORT_INTERVENTION_" + code) != null ? code : "FR";
        }

        public static byte[] GetEmbeddedResourceBytes(Assembly assembly, string resourceName)
        {
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null) return null;
                using (var ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
        #endregion

        /// <summary>
        /// How far the user may change reports of others ("option.rapport.niveauModification"),
        /// only their own by default.
        /// </summary>
        public static Enums.ENiveauModifRapport GetNiveauModifRapport()
        {
            return ConfigurationManagerAccess.Manager.GetEnumValue("option.rapport.niveauModification", Enums.ENiveauModifRapport.utilisateur);
        }

        /// <summary>
        /// The base currency of the parameters stored on the device (null before the first sync).
        /// </summary>
        public static Devise GetDeviseDeBase()
        {
            return DataManager.Offline.GetObject<Parametre>(new Filtre("Parametre"))?.DeviseDeBase;
        }

        /// <summary>
        /// True when a wireless interface of the device is up.
        /// </summary>
        public static bool IsWifiEnabled()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.NetworkInterfaceType == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211
                && n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up);
        }
    }
}
