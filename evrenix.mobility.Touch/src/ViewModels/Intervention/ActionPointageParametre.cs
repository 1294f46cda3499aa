/*
 * Groups, as settable properties with no logic of their own, the values that one time-entry action
 * carries: its identifiers and statuses, the next entry's date and duration, report text,
 * resource, tasks, and the workflow state and action involved.
 */
using System;
using System.Collections.Generic;
using dao;

namespace evrenix.mobility.Touch.ViewModels.Intervention{
    using Personne = dao.Personne;
	public class ActionPointageParametre
	{
		/// <summary>
		/// Starts true, while the other flags start false.
		/// </summary>
		public bool Valid { get; set; } = true;
		public String PointageId { get ; set; }
		public Statut Statut{get;set;}
        public SousStatut SousStatut { get; set; }
		public DateTime DatePtgSuivant { get; set; }
		public decimal DureePtgSuivant { get; set; }
		public String CompteRendu { get; set; }
		public Personne Ressource { get; set; }
		public bool Realise { get; set; }
        public bool Astreinte { get; set; }
        public List<Tache> Taches {get;set;}

        public EWorkFlowInterventionState State { get; set; }
        public WorkflowInterventionFactory.EWorkflowAction Action { get; set; }

        public InterventionViewModel InterventionADemarrer { get; set; }

		public ActionPointageParametre()
		{
		}
	}
}
