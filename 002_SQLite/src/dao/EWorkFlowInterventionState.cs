namespace dao
{
	/// <summary>
	/// Intervention workflow steps, grouped as consultation screens, then the stages of an
	/// intervention from Accepter to Echec, then further actions.
	/// </summary>
	public enum EWorkFlowInterventionState
	{
		Aucun,
		ValidationJournees,
		ValidationActivites,
		ValidationAstreintes,
		ConsultationJournee,
		Pause,
		Planification,
		VisualiserIntervention,
		VisualiserDocuments,
		VisualiserActivite,
		VisualiserHeures,

		Accepter,
		EnTrajet,
		PauseEnTrajet,
		EnCours,
		EnActivite,
		PauseEnCours,
		TerminerReleves,
		TerminerCompteRendu,
		TerminerElementsPaye,
		Cloturer,
		ReIntervenir,
		Echec,

		ConsultationRecapitulatif,
		ValiderJournee,
		ConsultationPuits,
		ConsultationAstreintes,
		ConsultationInterventions,
		Signature,
		ModifierIntervention,
		TerminerSignature,
		SupprimerDepense,
		SupprimerActivite,
		Localiser,
		ConsultationHistorique,
		Tournees
	}
}
