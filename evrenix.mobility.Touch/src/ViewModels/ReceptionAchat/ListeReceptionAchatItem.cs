/*
 * A plain record of a name, phone number, coordinates and address parts, with one read-only
 * property that joins the address parts into multi-line text for display.
 */
using System;
using service;
namespace evrenix.mobility.Touch.ViewModels.ReceptionAchat
{
    public class ListeReceptionAchatItem
    {
        #region enregistrements
        #region propriétés
        public string Nom { get; set; }
        public string Id { get; set; }
        public string Telephone { get; set; }
        public Decimal Latitude { get; set; }
        public Decimal Longitude { get; set; }
        public string Adresse1 { get; set; }
        public string Adresse2 { get; set; }
        public string Adresse3 { get; set; }
        public string CodePostal { get; set; }
        public string Ville { get; set; }
        #endregion propriétés

        #region accesseurs en lecture
        /// <summary>
        /// Parts are joined with Environment.NewLine, skipping Adresse2 when it equals Adresse1.
        /// The town follows the postcode on the same line after a space, or gets its own line when
        /// there is no postcode, so "A", "P" and "V" give the lines "A" and "P V". A null Adresse1
        /// yields empty text when nothing else is set, and otherwise output starting with a
        /// newline.
        /// </summary>
        public string AdresseComplete
        {
            get
            {
                var s = Adresse1;
                if (!string.IsNullOrEmpty(Adresse2) && s != Adresse2)
                {
                    s += Environment.NewLine + Adresse2;
                }
                if (!string.IsNullOrEmpty(Adresse3))
                {
                    s += Environment.NewLine + Adresse3;
                }
                if (!string.IsNullOrEmpty(CodePostal))
                {
                    s += Environment.NewLine + CodePostal;
                }
                if (!string.IsNullOrEmpty(Ville))
                {
                    s += string.IsNullOrEmpty(CodePostal) ? Environment.NewLine + Ville : ' ' + Ville;
                }
                return s ?? string.Empty;
            }
        }
        #endregion accesseurs en lecture
        #endregion enregistrements
    }
}
