/*
 * Editable model over a Devis entity, flattening it into display properties. These cover codes,
 * start and end comments, reminder and validity dates, amount text, client, currency, opportunity,
 * type, category and status colour. The seller and contact are held as Personne objects rather
 * than text.
 */
using System;
using dao;

namespace evrenix.mobility.Touch
{
    public class DevisModel : EditModel<Devis>
    {
        public string Code { get; set; }
        public string Libelle { get; set; }
        public string CommentaireDebut { get; set; }
        public string CommentaireFin { get; set; }
        /// <summary>
        /// Both dates are non-nullable DateTime, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime DateRelance { get; set; }
        public DateTime DateValidite { get; set; }
        public string ImputationCodeParc { get; set; }
        public string Montant { get; set; }
        public string Trace { get; set; }
        public string Note { get; set; }

        public string NoteAcceptation { get; set; }
        public string NumCommande { get; set; }
        public string Client { get; set; }
        public string CauseRefus { get; set; }
        public string Devise { get; set; }
        
        public string Opportunite { get; set; }
        public string TypeDevis { get; set; }
        public Personne Vendeur { get; set; }
        public Personne Interlocuteur { get; set; }

        public string Categorie { get; set; }

        public string CouleurStatut { get; set; }
    }
}
