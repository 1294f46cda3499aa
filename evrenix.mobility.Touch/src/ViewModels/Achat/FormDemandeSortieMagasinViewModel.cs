/*
 * Drives the form for creating and editing a store withdrawal request (DemandeSortieMagasin), on
 * top of DemandeSortieMagasinViewModel. Create builds a preset entity and hands it to Init, which
 * binds it to the view, loads field customisation and formats the intervention label. Quantity
 * commands and the intervention and store pickers edit view properties and Entity, and each marks
 * HasModificationFormulaire. Submit validates, copies view values into Entity, adjusts the store
 * and status, saves and navigates back. QuantiteAchatVente is the editable copy of QuantiteDemande
 * and is synced in both directions.
 */
using dao;
using data;
using AsyncAwaitBestPractices.MVVM;
using Newtonsoft.Json;
using Plugin.Media;
using core;
using engine;
using evrenix.mobility.Touch.Cultures;
using evrenix.mobility.Touch.ViewForms;
using evrenix.mobility.Touch.ViewForms.Achat;
using evrenix.mobility.Touch.ViewForms.Document;
using evrenix.mobility.Touch.ViewForms.Intervention;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Intervention;
using evrenix.mobility.Touch.ViewModels.Parc;
using service;
using Syncfusion.SfBarcode.XForms;
using tools;
using evrenix.mobility.Engine;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;

namespace evrenix.mobility.Touch.ViewModels.Achat
{
    using LigneDepense = dao.LigneDepense;
    using Article = dao.Article;
  public class FormDemandeSortieMagasinViewModel : DemandeSortieMagasinViewModel
  {
    #region =================== Proprietes
    /// <summary>
    /// Display text for the linked intervention: its unique id, or the "not synchronised" label for
    /// local interventions.
    /// </summary>
    private string _interventionId;
    public string InterventionId
    {
      get => _interventionId;
      set => SetProperty(ref _interventionId, value);
    }


    #region Booléens
    public bool IsDA { get; } = false;

    /// <summary>
    /// True when Create received no article. Must be set before Init, because LoadPersonnalisation
    /// reads it to choose between the Libelle and Article fields.
    /// </summary>
    public bool IsArticleLibre { get; private set; } = true;

    public bool IsInterventionReadOnly { get; private set; } = false;

    /// <summary>
    /// Editable quantity shown in the form. BindToView fills it from QuantiteDemande, and
    /// BindToEntity writes it back to Entity.QuantiteDemande.
    /// </summary>
    private decimal _quantiteAchatVente = decimal.Zero;
    public decimal QuantiteAchatVente
    {
      get => _quantiteAchatVente;
      set => SetProperty(ref _quantiteAchatVente, value);
    }

    private bool _isFormulaireLoading = false;
    public bool IsFormulaireLoading
    {
      get => _isFormulaireLoading;
      set => SetProperty(ref _isFormulaireLoading, value, null);
    }

    public ICommand IncrementQuantityCommand { get; set; }
    public ICommand DecrementQuantityCommand { get; set; }
    public ICommand IncrementServedQuantityCommand { get; set; }
    public ICommand DecrementServedQuantityCommand { get; set; }
    public ICommand LoadUnitesAchatVenteCommand { get; set; }
    public ICommand SelectMagasinCommand { get; set; }
    public ICommand SelectInterventionCommand { get; set; }
    public ICommand SelectFournisseurCommand { get; set; }
    public ICommand SubmitCommand { get; set; }

    private bool _hasModificationFormulaire = false;
    public bool HasModificationFormulaire
    {
      get => _hasModificationFormulaire;
      set => SetProperty(ref _hasModificationFormulaire, value, null);
    }
    #endregion
    #endregion

    #region =================== Constructeurs

    public FormDemandeSortieMagasinViewModel() : base()
    {
      IncrementQuantityCommand = new Command(IncrementQuantity);
      DecrementQuantityCommand = new Command(DecrementQuantity);
      IncrementServedQuantityCommand = new Command(IncrementServedQuantity);
      DecrementServedQuantityCommand = new Command(DecrementServedQuantity);
      SelectMagasinCommand = new Command(SelectMagasin);
      SelectInterventionCommand = new Command(SelectIntervention);
      SubmitCommand = new AsyncCommand(Submit);
    }
    #endregion

    #region =================== Methodes

    /// <summary>
    /// Initialisation du formulaire
    /// </summary>
    public virtual Task Init(DemandeSortieMagasin dsm)
    {
      // The base task is returned to the caller after the local setup below has been started.
      Task result = base.Init(dsm);

      BindToView();
      LoadPersonnalisation();

      // An intervention flagged ToCreate, or whose unique id contains "-", shows the "not
      // synchronised" label instead of its id.
      if (Entity?.ImputationIntervention != null)
        InterventionId = Entity?.ImputationIntervention?.ToCreate == true || Entity?.ImputationIntervention?.GetUniqueId().Contains("-") == true ? Trad.non_synchronise.UpperFirstChar() : Entity?.ImputationIntervention?.GetUniqueId();

      Title = Trad.title_form_dsm.UpperFirstChar();

      return result;
    }

    public override void BindToView()
    {
      base.BindToView();

      QuantiteAchatVente = QuantiteDemande;
    }

    public override void BindToEntity()
    {
      base.BindToEntity();

      // Runs after base.BindToEntity so that the edited quantity is the value left on the entity.
      Entity.QuantiteDemande = QuantiteAchatVente;
    }

    private async Task<bool> Submit()
    {
      IsLoading = true;

      try
      {
        // The typed quantity is the one checked.
        QuantiteDemande = QuantiteAchatVente;
        // When validation fails, it returns before anything is written to Entity.
        if (!CheckMandatory())
        {
          Toast.Show(Toast.EBadge.Error, Trad.erreur_validation_message.UpperFirstChar());
          return false;
        }

        // The requester and the desired date are stamped at submit time, with the date rounded by
        // RoundDateTime.
        ImputationPersonne = engine.Sync.Engine.CurrentUserCode;
        DateSouhaitee = EvrenixUtils.RoundDateTime(DateTime.Now);

        BindToEntity();

        // If no store was chosen, the first store RechercherMagasin finds for the article is used,
        // or null if it finds none.
        if (Magasin == null)
          Entity.Magasin = StockFactory.Factory.RechercherMagasin(Entity.Article).FirstOrDefault();

        // A request still "en demande" whose served total equals the requested quantity is saved
        // as validated. Example: requested 3 and served 3 gives Validée; served 2 keeps the
        // status.
        if (Entity.StatutId == data.Referentiel.Statuts.DSM.CodeEnDemande && Entity.QuantiteServieTotale == Entity.QuantiteDemande)
          Entity.Statut = data.Referentiel.Statuts.DSM.ObjValidee;

        if (Entity.Save())
        {
          HasModificationFormulaire = false;

          // Because && binds tighter than ||, the "article withdrawn" message shows when nothing
          // was requested but something was served, or when served equals requested. Example:
          // requested 0, served 2 gives the article message; requested 3, served 1 gives the
          // request message.
          if (Entity.QuantiteDemande == decimal.Zero && Entity.QuantiteServieTotale > decimal.Zero || Entity.QuantiteServieTotale == Entity.QuantiteDemande)
            Toast.Show(Toast.EBadge.Success, Trad.success_sortie_article.UpperFirstChar());
          else
            Toast.Show(Toast.EBadge.Success, Trad.success_dsm.UpperFirstChar());
        }
        else
        {
          Toast.Show(Toast.EBadge.Error, Trad.error_dsm.UpperFirstChar());
          return false;
        }

        // Navigation back happens only after a successful save. The finally block clears IsLoading
        // on every exit, including the early returns.
        AbstractAppManager.Instance.Back(true);
      }
      finally
      {
        IsLoading = false;
      }

      return true;
    }

    public override async Task<bool> Delete(DomainObject objToDeleted, bool notifyUser = true)
    {
      // A request attached to an intervention that is read-only in any mode other than Not cannot
      // be deleted. It shows an information toast and returns false; every other object goes to
      // the base Delete.
      if (objToDeleted is DemandeSortieMagasin)
      {
        DemandeSortieMagasin dsm = objToDeleted as DemandeSortieMagasin;

        if (dsm.ImputationIntervention != null && InterventionFactory.Factory.IsReadOnly(dsm.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not)
        {
          Toast.Show(Toast.EBadge.Information, Trad.intervention_readonly.UpperFirstChar());
          return false;
        }
      }

      return await base.Delete(objToDeleted, notifyUser);
    }

    /// <summary>
    /// A null article means a free-text article. The intervention is taken from parentObject. If
    /// the parent is not an intervention and the form is not read-only, it falls back to the
    /// current workflow activity's intervention, then to InterventionFactory's entity. Otherwise it
    /// stays null.
    /// </summary>
    public void Create(DomainObject parentObject, Article article, bool isInterventionReadOnly = false)
    {
      RelQteArticleMagasin relArticle = null;

      IsArticleLibre = article == null;
      IsInterventionReadOnly = isInterventionReadOnly;

      // A newly created form counts as modified from the start.
      HasModificationFormulaire = true;

      dao.Intervention intervention = parentObject as dao.Intervention;
      if (intervention == null && !isInterventionReadOnly)
      {
        intervention = WorkflowIntervention.Instance.ActiviteCourante?.Intervention != null ? WorkflowIntervention.Instance.ActiviteCourante?.Intervention
                                                                                               : InterventionFactory.Factory.Entity;
      }

      DemandeSortieMagasin objectLink = DomainObjectFactory.NewObject<DemandeSortieMagasin>();
      objectLink.ImputationIntervention = intervention;
      // The establishment is the intervention's address, null when there is no intervention.
      objectLink.ImputationEtablissement = intervention?.Adresse;
      objectLink.Article = article;
      // The store defaults to the first match for the article.
      objectLink.Magasin = StockFactory.Factory.RechercherMagasin(objectLink.Article).FirstOrDefault();
      objectLink.Statut = data.Referentiel.Statuts.DSM.ObjEnDemande;
      objectLink.DateAchatVente = EvrenixUtils.RoundDateTime(DateTime.Now);
      objectLink.ImputationPersonne = engine.Sync.Engine.CurrentUser;
      objectLink.QuantiteDemande = decimal.One;
      objectLink.UniteAchatVente = relArticle != null ? relArticle.UniteGestion : objectLink.Article?.UniteGestionProposee;
      objectLink.Libelle = objectLink.Article?.Libelle ?? string.Empty;
      // Called last, so that BindToView and LoadPersonnalisation see the complete entity and the
      // flags set above.
      Init(objectLink);
    }

    protected virtual async Task<bool> LoadPersonnalisation()
    {
      // The whole form becomes read-only when the linked intervention is read-only in any mode
      // other than Not.
      Personnalisation.ReadOnly = false;
      if (Entity.ImputationIntervention != null && InterventionFactory.Factory.IsReadOnly(Entity.ImputationIntervention) != InterventionFactory.InterventionReadOnly.Not)
        Personnalisation.ReadOnly = true;
      
      bool result = await Task.Run(() =>
      {
        Dictionary<string, string> valeursSurchargees = new Dictionary<string, string>();

        // Each runtime property of the model becomes a key, with any trailing "Id" removed, mapped
        // to the entity model's value as a string, or empty when null. Example: StatutId becomes
        // key "Statut". The customisation is then loaded from these values off the UI thread.
        foreach (PropertyInfo propertyInfo in typeof(data.ModelDemandeSortieMagasin).GetRuntimeProperties())
        {
          string attribut = propertyInfo.Name;
          if (attribut.EndsWith("Id"))
            attribut = attribut.Substring(0, attribut.Length - "Id".Length);

          valeursSurchargees[attribut] = Entity == null ? string.Empty : propertyInfo.GetValue(Entity.Model)?.ToString() ?? string.Empty;
        }
        List<PersonnalisationModel> list = LoadPersonnalisation("DemandeSortieMagasin", valeursSurchargees);

        Personnalisation.Load(list);
        
        return true;
      }
      );
      // These fixed rules are applied after the loaded customisation, so they take precedence over
      // it. Exactly one of Libelle or Article is shown and required.
      Personnalisation.Libelle.Visible = IsArticleLibre;
      Personnalisation.Article.Visible = !IsArticleLibre;

      Personnalisation.Libelle.Required = IsArticleLibre;
      Personnalisation.Article.Required = !IsArticleLibre;
      Personnalisation.Magasin.Required = true;
      Personnalisation.QuantiteDemande.Required = true;
      Personnalisation.ImputationIntervention.Required = true;

      // Article can never be edited here. The intervention can be edited unless Create asked for
      // it to be read-only.
      Personnalisation.Article.ReadOnly = true;
      Personnalisation.ImputationIntervention.ReadOnly = IsInterventionReadOnly;

      return result;
    }
    #endregion

    #region =================== Commandes

    private void IncrementQuantity()
    {
      QuantiteAchatVente += decimal.One;
      HasModificationFormulaire = true;
    }

    private void DecrementQuantity()
    {
      // Clamps at zero. Example: 0.5 becomes 0, not -0.5.
      QuantiteAchatVente = QuantiteAchatVente - decimal.One >= decimal.Zero ? QuantiteAchatVente - decimal.One : decimal.Zero;
      HasModificationFormulaire = true;
    }

    private void IncrementServedQuantity()
    {
      // The served-quantity commands act on the base class's QuantiteServieTotale, using the same
      // zero clamp when decrementing.
      QuantiteServieTotale += decimal.One;
      HasModificationFormulaire = true;
    }

    private void DecrementServedQuantity()
    {
      QuantiteServieTotale = QuantiteServieTotale - decimal.One >= decimal.Zero ? QuantiteServieTotale - decimal.One : decimal.Zero;
      HasModificationFormulaire = true;
    }

    private void SelectIntervention()
    {
      List<dao.Intervention> interventions = new List<dao.Intervention>();

      // When a current parc is set, the candidates are that parc's interventions in the to-do,
      // in-progress or prepared statuses. Otherwise they come from the current user's time entries
      // that carry an intervention.
      if (ParcFactory.Factory.Entity != null)
      {
        Filtre f = new Filtre("Intervention");
        f.AddFiltreAttribute("Statut", string.Join("|", new string[]
        {
          data.Referentiel.Statuts.Intervention.CodeAFaire,
          data.Referentiel.Statuts.Intervention.CodeEnCours,
          data.Referentiel.Statuts.Intervention.CodePreparee
        }));
        f.AddFiltreAttribute("CodeParc", ParcFactory.Factory.CodeParc);
        interventions.AddRange(DataManager.Offline.GetObjects<dao.Intervention>(f));
      }
      else
      {
        List<LigneDepense> pointages = DataManager.Offline.GetObjects<LigneDepense>(Filtres.GetPointagesFiltre())
                                                  .Where(ptg => ptg.ImputationInterventionId != null && ptg.ImputationPersonneId == EvrenixServices.Utilisateur).ToList();
        interventions.AddRange(pointages.Select(ptg => ptg.ImputationIntervention));
        interventions = interventions.FindAll(x => x.StatutId == data.Referentiel.Statuts.Intervention.CodeAFaire ||
                                                   x.StatutId == data.Referentiel.Statuts.Intervention.CodePreparee ||
                                                   x.StatutId == data.Referentiel.Statuts.Intervention.CodeEnCours);
        // Several time entries can point to the same intervention, so entries are deduplicated by
        // unique id, keeping the first.
        interventions = interventions.GroupBy(x => x.GetUniqueId()).Select(x => x.First()).ToList();
      }

      // Sorted by latest planned start first, with ties broken by unique id in descending order.
      interventions = interventions.OrderByDescending(x => x.DebutPrevu).ThenByDescending(x => x.GetUniqueId()).ToList();

      List<ModelItem> intervModelItem = new List<ModelItem>();
      foreach (dao.Intervention intervention in interventions)
      {
        // The client label uses the address name when present, otherwise the parc address built
        // from the intervention's parc paths.
        string adresseChantier = !string.IsNullOrEmpty(intervention.Adresse?.Nom) ? intervention.Adresse.Nom
                                                                                  : ParcFactory.Factory.AdresseParc(intervention.ParcChemin, intervention.ParcCheminCourt);

        // Focused highlights the intervention already imputed on the form.
        intervModelItem.Add(new ModelIntervention
        {
          Persistent = intervention,
          Tag = intervention.GetUniqueId(),
          Title = intervention.Libelle,
          Description = intervention.DescriptifDemande,
          ClientLibelle = adresseChantier,
          ParcLibelle = ParcUtils.LibelleParc(intervention.ParcCheminCourt),
          Date = intervention.DebutPrevu,
          Focused = (intervention.GetUniqueId() == ImputationIntervention)
        });
      }

      SelectionInterventionViewModel vmSelection = new SelectionInterventionViewModel();
      vmSelection.Init(Trad.interventions.UpperFirstChar(), intervModelItem, SelectIntervention_CallBack);

      SelectionInterventionView view = new SelectionInterventionView { BindingContext = vmSelection };

      // The selection page is pushed on the main thread.
      Device.BeginInvokeOnMainThread(async () =>
      {
        await App.CurrentPage.Navigation.PushAsync(view);
      });
    }

    /// <summary>
    /// Writes the picked intervention to both Entity and the view fields. Back() runs whether or
    /// not a valid intervention came back.
    /// </summary>
    private bool SelectIntervention_CallBack(object o)
    {
      bool valeurRetour;

      if (o != null && o is dao.Intervention)
      {
        dao.Intervention intervention = o as dao.Intervention;

        Entity.ImputationIntervention = intervention;
        InterventionId = intervention?.ToCreate == true || intervention?.GetUniqueId().Contains("-") == true ? Trad.non_synchronise.UpperFirstChar()
                                                                                                             : intervention?.GetUniqueId();

        ImputationIntervention = intervention.GetUniqueId();
        ImputationInterventionLibelle = intervention.Libelle;

        HasModificationFormulaire = true;

        valeurRetour = true;
      }
      else
      {
        valeurRetour = false;
      }

      Back();
      return valeurRetour;
    }

    private void SelectMagasin()
    {
      List<ModelItem> magasins = new List<ModelItem>();

      // Without an article the list stays empty, and the picker still opens, because only a count
      // of exactly one is intercepted.
      if (Entity.Article != null)
        foreach (Magasin magasin in StockFactory.Factory.RechercherMagasin(Entity?.Article))
        {
          magasins.Add(new ModelItem()
          {
            Id = magasin.Id,
            Focused = (magasin.Id == Magasin),
            Title = magasin.Libelle
          });
        }

      // A single store means there is nothing to choose from, so a toast is shown instead of the
      // picker.
      if (magasins.Count == 1)
      {
        Toast.Show(Toast.EBadge.Information, Trad.aucune_autre_proposition_dispo.UpperFirstChar());
      }
      else
      {
        SelectionViewModel vmSelection = new SelectionViewModel();
        vmSelection.Init(Trad.magasin.UpperFirstChar(), magasins, SelectMagasin_CallBack);

        SelectionMagasinView view = new SelectionMagasinView { BindingContext = vmSelection };

        Device.BeginInvokeOnMainThread(async () =>
        {
          await App.CurrentPage.Navigation.PushAsync(view);
        });
      }
    }

    /// <summary>
    /// Reloads the store by id from offline data. An unknown id returns false and leaves the form
    /// unchanged. Back() runs in every case.
    /// </summary>
    private bool SelectMagasin_CallBack(object o)
    {
      bool valeurRetour = false;

      if (o != null && o is ModelItem)
      {
        ModelItem item = o as ModelItem;
        Magasin magasin = DataManager.Offline.GetObject<Magasin>("Magasin", item.Id);
        if (magasin != null)
        {
          Entity.Magasin = magasin;
          Magasin = Entity?.Magasin?.Id ?? string.Empty;
          MagasinLibelle = Entity?.Magasin?.Libelle ?? string.Empty;

          HasModificationFormulaire = true;
          valeurRetour = true;
        }
      }
      else
      {
        valeurRetour = false;
      }

      Back();
      return valeurRetour;
    }

    #endregion
  }
}
