using core;
using evrenix.mobility.Engine;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Forms;

namespace core
{
    /// <summary>
    /// Called with the path of the captured file.
    /// </summary>
    public delegate void CameraCapturedDelegate(string file);
    public delegate void FileCapturedDelegate(string file, string[] parameters = null);
    /// <summary>
    /// The order of the values sets their numbers; inserting in the middle renumbers later values,
    /// which changes any that were stored as integers.
    /// </summary>
    public enum EApplicationContentType
    {
        /// <summary>
        /// Indique si le fichier est une image (PNG, BMP, JPG, GIF)
        /// </summary>
        Image,

        /// <summary>
        /// Indique si le fichier est un document PDF
        /// </summary>
        Pdf,

        /// <summary>
        /// Indique si le fichier est un type inconnu
        /// </summary>
        Unknown,

        /// <summary>
        /// Indique si le fichier est un document type HTML
        /// </summary>
        Html,

        /// <summary>
        /// Indique si le fichier est un type location GPS (GPX, GPS, MAO)
        /// </summary>
        Maps,

        /// <summary>
        /// Indique si le fichier est un document type Text (Xml, log)
        /// </summary>
        Text,

        /// <summary>
        /// Indique si le fichier est partagé par une autre application
        /// </summary>
        SharedApp,

        /// <summary>
        /// Indique si le fichier est un document type Microsoft Word
        /// </summary>
        Document,

        /// <summary>
        /// Indique si le fichier est un document type Microsoft Excel
        /// </summary>
        Tableur,

        /// <summary>
        /// Lien (URL), fichier audio, fichier binaire quelconque
        /// </summary>
        Url,
        Audio,
        Binary,

        /// <summary>
        /// Comment ouvrir le fichier : par l'application la plus proche de son type, par un
        /// intent dédié, par son extension ou par l'explorateur interne
        /// </summary>
        FromClosestOfFileType,
        FromCustomIntent,
        FromFileExtension,
        FromInternalExplorer,

        PDF = Pdf,
        Word = Document
    }

}
