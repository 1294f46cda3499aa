/*
 * Wraps a PropositionPreparation as an editable, bindable model. Its properties read and write the
 * wrapped object's quantity, billing type and active flag, and raise change notifications for
 * bindings. The constructor builds a multi-line Title from the label, article code and date.
 */
using dao;
using static data.Referentiel;
using Newtonsoft.Json;
using System.ComponentModel;

namespace evrenix.mobility.Touch
{
    public class PropositionPreparationModel : EditModel<DomainObject>, INotifyPropertyChanged
    {
        [JsonIgnore]
        public override DomainObject Persistent { get => base.Persistent; set => base.Persistent = value; }
        [JsonIgnore]
        public PropositionPreparation PropositionPreparation { get => (PropositionPreparation)Persistent; }
        [JsonIgnore]
        public Intervention Intervention { get => PropositionPreparation?.ImputationIntervention; }
        [JsonIgnore]
        public Article Article { get => PropositionPreparation?.Article; }
        public decimal QuantiteToogle
        {
            get => PropositionPreparation.QuantiteAchatVente;
            set
            {
                // Raises "Quantite" rather than this property's name, so bindings on Quantite
                // refresh after a toggle.
                this.Quantite = value;
                RaisePropertyChanged("Quantite");
            }
        }
        public decimal Quantite
        {
            get => PropositionPreparation.QuantiteAchatVente;
            set => PropositionPreparation.QuantiteAchatVente = value;
        }
        /// <summary>
        /// True only when the type id matches ObjAFacturer; setting false assigns ObjNonFacturer.
        /// </summary>
        public bool IsValidateFacturation
        {
            get => PropositionPreparation.TypePropositionId == CodeLibelles.TypeProposition.ObjAFacturer.Id;
            set
            {
                PropositionPreparation.TypeProposition = value ? CodeLibelles.TypeProposition.ObjAFacturer : CodeLibelles.TypeProposition.ObjNonFacturer;
                RaisePropertyChanged("IsValidateFacturation");
            }
        }
        public bool IsAFacturer
        {
            get => IsValidateFacturation;
            set
            {
                // Going through IsValidateFacturation also raises its notification, so one
                // assignment notifies both names and keeps Actif in step with the billing type.
                IsValidateFacturation = value;
                PropositionPreparation.Actif = value;
                RaisePropertyChanged("IsAFacturer");
            }
        }
        public PropositionPreparationModel(PropositionPreparation pp)
        {
            Persistent = pp;
            // For label "Filtre" and code "F12", Title becomes "Filtre\r\nF12", then the date
            // line; a null label starts as empty.
            Title = PropositionPreparation.Libelle ?? "";
            if (!string.IsNullOrEmpty(PropositionPreparation.Article?.Code)) {
                Title = Title + "\r\n" + PropositionPreparation.Article?.Code;
            }
            // DateTime.MinValue, the default for an unset date, adds no date line.
            if (PropositionPreparation.DateProposition != System.DateTime.MinValue) Title = Title + "\r\n" + tools.EvrenixUtils.DateToString(PropositionPreparation.DateProposition);
        }        
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
