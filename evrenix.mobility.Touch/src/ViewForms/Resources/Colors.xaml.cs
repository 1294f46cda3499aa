/*
 * Exposes the application's named colors as typed static properties and maps status records to
 * background colors. Each getter asks App.GetResourceValue for a key and casts the result to
 * Color, so every read is a fresh lookup and needs the key to resolve to a Color. The class is
 * also a XAML ResourceDictionary whose constructor loads its compiled markup. GetBackgroundStatut
 * reads the nested Statuts properties to pick a background for intervention codes and falls back
 * to transparent. A separate extension method formats any Color as an #AARRGGBB hex string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Colors : ResourceDictionary
    {
        /// <summary>
        /// Builds the dictionary from its XAML. Because of the XamlCompilation attribute, that
        /// markup is compiled at build time rather than parsed at run time.
        /// </summary>
        public Colors()
        {
            // Fills this dictionary with the entries declared in the XAML. Without this call the
            // dictionary stays empty.
            this.InitializeComponent();
        }


        #region Subclasses  

        /// <summary>
        /// Groups the background colors for each workflow status with one shared text color. Most
        /// keys are "Statut" followed by the property name, and Foreground reads "StatutText".
        /// </summary>
        public static class Statuts
        {
            public static Color Foreground { get => (Color)App.GetResourceValue("StatutText"); }

            public static Color BgPointageRealise { get => (Color)App.GetResourceValue("StatutBgPointageRealise"); }
            public static Color BgPointageAccepte { get => (Color)App.GetResourceValue("StatutBgPointageAccepte"); }
            public static Color BgPointageFige { get => (Color)App.GetResourceValue("StatutBgPointageFige"); }
            public static Color BgPointageEnRetard { get => (Color)App.GetResourceValue("StatutBgPointageEnRetard"); }
            public static Color BgPointagePlanifie { get => (Color)App.GetResourceValue("StatutBgPointagePlanifie"); }
            public static Color BgPointageEnPause { get => (Color)App.GetResourceValue("StatutBgPointageEnPause"); }

            public static Color BgInterventionPreparee { get => (Color)App.GetResourceValue("StatutBgInterventionPreparee"); }
            public static Color BgInterventionAFaire { get => (Color)App.GetResourceValue("StatutBgInterventionAFaire"); }
			public static Color BgInterventionEnCours { get => (Color)App.GetResourceValue("StatutBgInterventionEnCours"); }
			public static Color BgInterventionAbandonnee { get => (Color)App.GetResourceValue("StatutBgInterventionAbandonnee"); }
            public static Color BgInterventionTerminee { get => (Color)App.GetResourceValue("StatutBgInterventionTerminee"); }
            public static Color BgInterventionHistorisee { get => (Color)App.GetResourceValue("StatutBgInterventionHistorisee"); }

            public static Color BgDevisCree { get => (Color)App.GetResourceValue("StatutBgDevisCree"); }
            public static Color BgDevisEnvoye { get => (Color)App.GetResourceValue("StatutBgDevisEnvoye"); }
            public static Color BgDevisAccepte { get => (Color)App.GetResourceValue("StatutBgDevisAccepte"); }
            public static Color BgDevisRefuse { get => (Color)App.GetResourceValue("StatutBgDevisRefuse"); }
            public static Color BgDevisCommandePartielle { get => (Color)App.GetResourceValue("StatutBgDevisCommandePartielle"); }
            public static Color BgDevisCommandePartielleSolde { get => (Color)App.GetResourceValue("StatutBgDevisCommandePartielleSolde"); }

            public static Color BgDevisCommandeTotale { get => (Color)App.GetResourceValue("StatutBgDevisCommandeTotale"); }

            public static Color BgDICreee { get => (Color)App.GetResourceValue("StatutBgDICreee"); }
            public static Color BgDIEnvoyee { get => (Color)App.GetResourceValue("StatutBgDIEnvoyee"); }
            public static Color BgDIAValider { get => (Color)App.GetResourceValue("StatutBgDIAValider"); }
            public static Color BgDIValidee { get => (Color)App.GetResourceValue("StatutBgDIValidee"); }
            public static Color BgDIRefusee { get => (Color)App.GetResourceValue("StatutBgDIRefusee"); }
            public static Color BgDIPriseEnCompte { get => (Color)App.GetResourceValue("StatutBgDIPriseEnCompte"); }
            public static Color BgDIEnCours { get => (Color)App.GetResourceValue("StatutBgDIEnCours"); }
            public static Color BgDIAbandonnee { get => (Color)App.GetResourceValue("StatutBgDIAbandonnee"); }
            public static Color BgDITerminee { get => (Color)App.GetResourceValue("StatutBgDITerminee"); }
            public static Color BgDIHistorisee { get => (Color)App.GetResourceValue("StatutBgDIHistorisee"); }

            /// <summary>
            /// These four keys leave out "Demande" from the property name. For example,
            /// BgDemandeLivraisonAchatCreee reads "StatutBgLivraisonAchatCreee", so a rename must
            /// keep the literal key in step with the resource.
            /// </summary>
            public static Color BgDemandeLivraisonAchatCreee { get => (Color)App.GetResourceValue("StatutBgLivraisonAchatCreee"); }
            public static Color BgDemandeLivraisonAchatValidee { get => (Color)App.GetResourceValue("StatutBgLivraisonAchatValidee"); }
            public static Color BgDemandeLivraisonAchatSoldeeFacturee { get => (Color)App.GetResourceValue("StatutBgLivraisonAchatSoldeeFacturee"); }
            public static Color BgDemandeLivraisonAchatSoldeeManuelle { get => (Color)App.GetResourceValue("StatutBgLivraisonAchatSoldeeManuelle"); }
        }

        #endregion Subclasses


        #region color

        /// <summary>
        /// These aliases call other properties rather than looking up their own keys. BleuMarque
        /// therefore always returns whatever Azur1 currently resolves to.
        /// </summary>
        public static Color BleuMarque { get => Azur1; }
        public static Color BleuMarineSociete { get => Marine; }
        public static Color LightGrayEvrenix { get => GrisClair3; }
        /// <summary>
        /// nameof makes the key the property's own name. Renaming the property silently changes
        /// which resource is looked up.
        /// </summary>
        public static Color White { get => (Color)App.GetResourceValue(nameof(White)); }
        public static Color Black { get => (Color)App.GetResourceValue(nameof(Black)); }

        public static Color Candy { get => (Color)App.GetResourceValue(nameof(Candy)); }
        public static Color Candy0 { get => (Color)App.GetResourceValue(nameof(Candy0)); }
        /// <summary>
        /// A '.' cannot appear in a C# identifier, so the property uses an underscore and the key
        /// "Candy0.1" is written out literally. Ciel1_1 and GrisMoyen5_1 follow the same pattern.
        /// </summary>
        public static Color Candy0_1 { get => (Color)App.GetResourceValue("Candy0.1"); }
        public static Color Candy1 { get => (Color)App.GetResourceValue(nameof(Candy1)); }
        public static Color Candy2 { get => (Color)App.GetResourceValue(nameof(Candy2)); }

        public static Color Jade { get => (Color)App.GetResourceValue(nameof(Jade)); }
        public static Color Jade0 { get => (Color)App.GetResourceValue(nameof(Jade0)); }
        public static Color Jade1 { get => (Color)App.GetResourceValue(nameof(Jade1)); }
        public static Color Jade2 { get => (Color)App.GetResourceValue(nameof(Jade2)); }

        public static Color Ciel0 { get => (Color)App.GetResourceValue(nameof(Ciel0)); }
        public static Color Ciel1 { get => (Color)App.GetResourceValue(nameof(Ciel1)); }
        public static Color Ciel1_1 { get => (Color)App.GetResourceValue("Ciel1.1"); }
        public static Color Ciel2 { get => (Color)App.GetResourceValue(nameof(Ciel2)); }

        public static Color Azur0 { get => (Color)App.GetResourceValue(nameof(Azur0)); }
        public static Color Azur1 { get => (Color)App.GetResourceValue(nameof(Azur1)); }
        public static Color Azur2 { get => (Color)App.GetResourceValue(nameof(Azur2)); }
        public static Color Marine { get => (Color)App.GetResourceValue(nameof(Marine)); }

        public static Color GrisFonce9 { get => (Color)App.GetResourceValue(nameof(GrisFonce9)); }
        public static Color GrisFonce8 { get => (Color)App.GetResourceValue(nameof(GrisFonce8)); }
        public static Color GrisFonce7 { get => (Color)App.GetResourceValue(nameof(GrisFonce7)); }

        public static Color GrisMoyen6 { get => (Color)App.GetResourceValue(nameof(GrisMoyen6)); }
        public static Color GrisMoyen5_1 { get => (Color)App.GetResourceValue("GrisMoyen5.1"); }
        public static Color GrisMoyen5 { get => (Color)App.GetResourceValue(nameof(GrisMoyen5)); }

        public static Color GrisClair4 { get => (Color)App.GetResourceValue(nameof(GrisClair4)); }
        public static Color GrisClair3 { get => (Color)App.GetResourceValue(nameof(GrisClair3)); }
        public static Color GrisClair2 { get => (Color)App.GetResourceValue(nameof(GrisClair2)); }
        public static Color GrisClair1 { get => (Color)App.GetResourceValue(nameof(GrisClair1)); }

        public static Color Orange { get => (Color)App.GetResourceValue(nameof(Orange)); }
        public static Color Green { get => (Color)App.GetResourceValue(nameof(Green)); }
        public static Color Yellow { get => (Color)App.GetResourceValue(nameof(Yellow)); }

        #endregion color


        #region methods

        /// <summary>
        /// Returns the background color for a status by comparing its Code with the intervention
        /// status constants. Any status it does not recognise gets Color.Transparent, so callers
        /// can always assign the result.
        /// </summary>
        public static Color GetBackgroundStatut(dao.Statut statut)
        {

            // A missing status gives a transparent background rather than throwing.
            if (statut == null)
                return Color.Transparent;

            // Only codes starting with "ITV" are compared. Codes with any other prefix, and ITV
            // codes that match no constant below, reach the final return and come out transparent,
            // even though Statuts defines colors for other status families.
            if (statut.Code.StartsWith("ITV"))
            {
                // Each check compares the whole code with one constant using string equality, and
                // the first match returns at once.
                if (statut.Code == data.Referentiel.Statuts.Intervention.CodeAbandonnee)
                    return Colors.Statuts.BgInterventionAbandonnee;
                if (statut.Code == data.Referentiel.Statuts.Intervention.CodeAFaire)
                    return Colors.Statuts.BgInterventionAFaire;
                if (statut.Code == data.Referentiel.Statuts.Intervention.CodeEnCours)
                    return Colors.Statuts.BgInterventionEnCours;
                if (statut.Code == data.Referentiel.Statuts.Intervention.CodeHistorisee)
                    return Colors.Statuts.BgInterventionHistorisee;
                if (statut.Code == data.Referentiel.Statuts.Intervention.CodeTerminee)
                    return Colors.Statuts.BgInterventionTerminee;
                if (statut.Code == data.Referentiel.Statuts.Intervention.CodePreparee)
                    return Colors.Statuts.BgInterventionPreparee;
            }

            // This is the shared fallback for non-ITV codes and for unmatched ITV codes.
            return Color.Transparent;
        }
        #endregion methods
    }


    /// <summary>
    /// Holds extension methods on Xamarin.Forms types. At present it only adds hex formatting for
    /// Color.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Formats a color as "#AARRGGBB", with alpha first and two uppercase hex digits per
        /// channel. For example, opaque pure red (A=1, R=1, G=0, B=0) gives "#FFFF0000".
        /// </summary>
        public static string GetHexString(this Color color)
        {
            // Color channels are doubles in the 0..1 range. Scaling by 255 and casting to int
            // truncates rather than rounds, so R=0.5 gives 127.5, then 127, which is "7F".
            int red = (int)(color.R * 255);
            int green = (int)(color.G * 255);
            int blue = (int)(color.B * 255);
            int alpha = (int)(color.A * 255);
            // The X2 format pads each value to two digits, so 10 becomes "0A" and every channel
            // takes exactly two characters.
            string hex = $"#{alpha:X2}{red:X2}{green:X2}{blue:X2}";

            return hex;
        }
    }
}
