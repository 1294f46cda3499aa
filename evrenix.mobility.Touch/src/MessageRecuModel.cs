/*
 * Turns a received-message record into display fields and a prebuilt HTML view. The constructor
 * copies the read flag and the names, substituting placeholders for missing data. It then builds
 * the HTML, which queries the offline store for every recipient of the same message, and finally
 * keeps the record as Persistent.
 */
using System;
using data;
using dao;
using System.Text;
using System.Net;

namespace evrenix.mobility.Touch
{
    public class MessageRecuModel : EditModel<MessageRecu>
    {

        public string Libelle { get; set; }

        public DateTime DateEnvoiReception { get; set; }

        public string Destinataire { get; set; }

        public string TypeMessage { get; set; }

        public string NomEmetteur { get; set; }

        public string Objet { get; set; }

        public bool Lu { get; set; }

        public string VisuHTML { get; set; }

        public MessageRecuModel() : base()
        {
        }

        public MessageRecuModel(MessageRecu messageRecu)
            : this()
        {
            Tag = messageRecu.GetUniqueId();
            Lu = messageRecu.Lu;
            // Each missing link in the chain falls back to a placeholder. A record without a
            // Message gets "n/c" names, an empty type, DateTime.MinValue and "Aucun objet".
            Destinataire = messageRecu.Destinataire?.NomComplet ?? "n/c";
            NomEmetteur = messageRecu.Message?.Emetteur?.NomComplet ?? "n/c";
            TypeMessage = messageRecu.Message?.TypeMessage?.Libelle ?? "";
            DateEnvoiReception = messageRecu.Message?.DateCreation ?? DateTime.MinValue;
            Objet = messageRecu.Message?.Objet ?? "Aucun objet";
            VisuHTML = BuildVisuHTML(messageRecu);
            Persistent = messageRecu;
        }

        string BuildVisuHTML(MessageRecu messageRecu)
        {
            // With no record or no Message the result is empty and no query runs.
            if (messageRecu == null || (messageRecu != null && messageRecu.Message == null)) return string.Empty;
            var filtre = new Filtre("RelDestinataireMessage");
            filtre.AddFiltreAttribute("MessageId", null, messageRecu.MessageId + "!");
            // Reads every recipient link of this message from the offline data, so the header
            // lists all recipients and not only this record's Destinataire.
            var destinataires = DataManager.Offline.GetObjects<RelDestinataireMessage>(filtre);

            var destinatairesString = string.Empty;
            foreach (var dest in destinataires)
            {
                // A linked person gives "Name(mail);" and otherwise the raw address gives
                // "address;". The list therefore keeps a trailing separator.
                destinatairesString += dest.Personne != null ? $"{WebUtility.HtmlEncode(dest.Personne.NomComplet)}({WebUtility.HtmlEncode(dest.Personne.Email)});" : WebUtility.HtmlEncode(dest.AdresseMail) + ";";
            }
            var visuHTML = new StringBuilder();
            visuHTML.Append("<div style='background-color:white'><b>Expéditeur : </b>" + WebUtility.HtmlEncode(messageRecu.Message.Emetteur?.NomComplet));
            visuHTML.Append("<br/><b>Destinataire : </b>"+ destinatairesString+"</div><br/>");
            visuHTML.Append("<div style='background-color:white'><b>Object : </b>" + WebUtility.HtmlEncode(messageRecu.Message.Objet) + "</div><br/>");
            visuHTML.Append("<div style='background-color:white'>" + messageRecu.Message.Corps + "</div>");
            return visuHTML.ToString();
        }
    }
}
