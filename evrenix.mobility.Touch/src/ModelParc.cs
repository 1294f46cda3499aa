/*
 * Builds list items for parc elements. ParcModel takes its title, icon name, ids and codes from an
 * ElementParc and keeps that element as Persistent. FicheParcModel adds detail fields for a fuller
 * view. The icon file name is assembled in steps: a fixed prefix, a type part, an optional
 * preferred suffix, and then the extension.
 */
using core;
using dao;
using System;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.Extensions;
using data;
using Newtonsoft.Json;

namespace evrenix.mobility.Touch
{
    public class ParcModel : ModelItem
    {
        [JsonIgnore]
        public ElementParc ElementParc { get => (ElementParc)Persistent; }

        public string CodeParc { get; set; }

        public string Appellation { get; set; }

        public string TypeElementParc { get; set; }

        public FileImageSource Icone { get; set; }

        public string PereId { get; set; }

        public ParcModel()
        { }

        public ParcModel(ElementParc parc)
        {
            // Gives "Libelle (Appellation)" when an appellation exists, and Libelle alone
            // otherwise.
            Title = string.IsNullOrEmpty(parc?.Appellation) ? parc?.Libelle : $"{parc?.Libelle} ({parc?.Appellation})";
            var icone = "typeElementParc_";
            // Type codes starting with STECHTYPE or DESCTYPE are checked without regard to case
            // and collapse to one icon each. Any other code is used as it is, and a missing type
            // yields "typeElementParc_.png".
            if (parc.TypeElementParc != null && parc.TypeElementParc.Code.ToUpper().StartsWith("STECHTYPE"))
            {
                icone += "STECHTYPE";
            }
            else if (parc.TypeElementParc != null && parc.TypeElementParc.Code.ToUpper().StartsWith("DESCTYPE"))
            {
                icone += "DESCTYPE";
            }
            else
            {
                icone += parc.TypeElementParc?.Code ?? string.Empty;
            }
            // The suffix is added when TechPreferentiel is set on a CodeTechMachine element or
            // SurTechPreferentiel on a CodeSurTech element. A matching element with code X becomes
            // "typeElementParc_X_PREF.png".
            if (parc.TypeElementParc != null && parc.TechPreferentiel && parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeTechMachine
                    || parc.TypeElementParc != null && parc.SurTechPreferentiel && parc.TypeElementParc.Code == Referentiel.CodeLibelles.TypeElementParc.CodeSurTech)
            {
                icone += "_PREF";
            }
            icone += ".png";
            Icone = icone.Convert();
            Persistent = parc;
            Id = parc.Id;
            Tag = parc.Id;
            Appellation = parc.Appellation == null ? string.Empty : parc.Appellation;
            TypeElementParc = parc.TypeElementParc != null ? parc.TypeElementParc.Code : "";
            CodeParc = parc.CodeParc;
            PereId = parc.PereId;
        }
    }

    /// <summary>
    /// Adds display fields that the inherited constructors leave unset.
    /// </summary>
    public class FicheParcModel : ParcModel
    {
        public string AdresseComplete { get; set; }

        public string Arborescence { get; set; }

        public string ArticleLibelle { get; set; }

        public string ArticleQuantiteInstallee { get; set; }

        public Image ImageParc { get; set; }

        public string PersonneResponsable { get; set; }

        public string PersonneResponsableTelephone { get; set; }

        public string NoteModele { get; set; }
    }
}
