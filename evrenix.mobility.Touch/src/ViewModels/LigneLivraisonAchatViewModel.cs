using dao;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.ViewModels
{
    /// <summary>
    /// Base of the goods-received line form. BindToView copies the received quantity and the
    /// delivery note's id from the stored line, BindToEntity writes them back (the note by its id).
    /// </summary>
    public class LigneLivraisonAchatViewModel : EntityViewModel<dao.LigneLivraisonAchat>
    {
        private decimal _quantiteAchatVente;
        private string _entete;

        public decimal QuantiteAchatVente
        {
            get => _quantiteAchatVente;
            set => SetProperty(ref _quantiteAchatVente, value);
        }

        public string Entete
        {
            get => _entete;
            set => SetProperty(ref _entete, value);
        }

        public override void BindToView()
        {
            if (Entity != null)
            {
                QuantiteAchatVente = Entity.QuantiteAchatVente;
                Entete = Entity.EnteteId;
            }
        }

        public override void BindToEntity()
        {
            if (Entity != null)
            {
                Entity.QuantiteAchatVente = QuantiteAchatVente;
                Entity.Entete = DomainObjectFactory.GetObject<dao.LivraisonAchat>(Entete);
            }
        }
    }
}
