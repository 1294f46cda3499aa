/*
 * Lists the workflow steps of an intervention, then alias names that share those steps' values,
 * then two bit flags kept above every step value.
 */
namespace dao
{
	public enum EWorkFlowInterventionState
	{
		/// <summary>
		/// Steps are numbered implicitly from Aucun = 0 up to 38, so inserting a member renumbers
		/// every later step.
		/// </summary>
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
		Tournees,
		Terminer,
		ConfirmerArretPointage,
		AccorderPauseIntempestive,

		// The names the screens use for the steps above.
		NonInitialise = Aucun,
		AccorderPause = Pause,
		PlanifierReprise = Planification,
		ePlanning = Planification,
		InterventionSelectionnee = VisualiserIntervention,
		/// <summary>
		/// Ready resolves through InterventionSelectionnee to VisualiserIntervention, value 7.
		/// Aliases are the same constant as their target, so a switch cannot have a case for both.
		/// </summary>
		Ready = InterventionSelectionnee,
		Plannifiée = InterventionSelectionnee,
		AccorderPointageIntempestif = Accepter,
		EnTrajetProgramme = Accepter,
		DemarrerTrajet = EnTrajet,
		EnTrajetIntervention = EnTrajet,
		DemarrerPointage = EnCours,
		EnCoursIntervention = EnCours,
		EnIntervention = EnCours,
		TerminerIntervention = Cloturer,
		AbandonnerIntervention = Echec,
		Campaignin = Echec,
		Realisables = ConsultationRecapitulatif,
		// Basket of a piece of equipment: transferred and postponed work orders, set together.
		_TransfertRealise = 1 << 8,
		_Reporte = 1 << 9
	}
}
