using dao;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.Models
{
    /// <summary>
    /// One line of an intervention's detail: the intervention itself or one of its
    /// sub-interventions, a task, or a meter reading (exactly one of the three is set), with what
    /// its row shows of a reading's equipment.
    /// </summary>
    public class DetailInterventionModel
    {
        public Intervention Intervention { get; set; }

        public TacheIntervention Tache { get; set; }

        public HistoriqueCompteurMesure Releve { get; set; }

        /// <summary>
        /// The line cannot be changed (its intervention is closed, signed …).
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// The equipment of the line's intervention, as the list of the intervention's
        /// equipment shows it.
        /// </summary>
        public ElementParc Parc => Intervention?.Parc;

        public string ParcLibelle => Parc?.Libelle;

        /// <summary>
        /// The icon of the reading's equipment's type.
        /// </summary>
        public ImageSource IconeParc { get; set; }

        /// <summary>
        /// The reading's equipment: its meter's, else its intervention's.
        /// </summary>
        public string ParcReleve => Releve?.CompteurMesure?.ElementParc?.Libelle ?? Releve?.Intervention?.Parc?.Libelle;

        /// <summary>
        /// Where the reading's meter stands.
        /// </summary>
        public string LocalisationReleve => Releve?.CompteurMesure?.Lieu;

        /// <summary>
        /// The value read, shown once the reading is done.
        /// </summary>
        public string DescriptionCompteur => Releve?.Infos;
    }
}
