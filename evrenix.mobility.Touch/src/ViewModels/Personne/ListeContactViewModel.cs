/*
 * Lists the contacts of one park element and lets the user filter them, open one in the person
 * form, or pick a number to call. Init must run before LoadItems, because LoadItems reads
 * CurrentParc to fetch the contacts. OfficialDataSource keeps the full loaded list. Search
 * rebuilds PersonnesDataSource, the displayed list, from it. Both LoadItems and Search replace
 * these collections rather than editing them, and they do so on the main thread.
 */
using core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Contact = dao.Personne;
using dao;
using tools;
using Acr.UserDialogs;
using evrenix.mobility.UIKit.Dialogs;
using Xamarin.Essentials;
using evrenix.mobility.Touch.ViewModels.Common;
using evrenix.mobility.Touch.ViewModels.Parc;

namespace evrenix.mobility.Touch.ViewModels.Personne
{
  public class ListeContactViewModel : ViewModelBase
  {
    /// <summary>
    /// Full, unfiltered result of the last load; every search filters from this list, so clearing
    /// the search brings back every contact.
    /// </summary>
    ObservableCollection<UsagerModel> _officialDataSource = new ObservableCollection<UsagerModel>();
    public ObservableCollection<UsagerModel> OfficialDataSource
    {
      get
      {
        return _officialDataSource;
      }
      set
      {
        SetProperty(ref _officialDataSource, value);
      }
    }

    ObservableCollection<UsagerModel> _personnesDataSource = new ObservableCollection<UsagerModel>();
    public ObservableCollection<UsagerModel> PersonnesDataSource
    {
      get
      {
        return _personnesDataSource;
      }
      set
      {
        SetProperty(ref _personnesDataSource, value);
      }
    }

    /// <summary>
    /// Recomputed from PersonnesDataSource.Count after each load and each search.
    /// </summary>
    bool _dataSourceEmpty = false;
    public bool DataSourceEmpty
    {
      get
      {
        return _dataSourceEmpty;
      }
      set
      {
        SetProperty(ref _dataSourceEmpty, value);
      }
    }

    /// <summary>
    /// Park element whose contacts are listed; set by Init and handed to the person form when a
    /// contact is opened.
    /// </summary>
    private ElementParc CurrentParc
    {
      get;
      set;
    }
    #region Commands

    public ICommand LoadCommand
    {
      get;
      set;
    }

    public ICommand OpenContactCommand
    {
      get;
      set;
    }

    public ICommand ContactUsagerCommand
    {
      get;
      set;
    }

    public ICommand SearchCommand
    {
      get;
      set;
    }

    #endregion

    #region marketList

    public ListeContactViewModel()
    {
      LoadCommand = new Command(LoadItems);
      OpenContactCommand = new Command<Contact>(OpenContact);
      //Call usager
      ContactUsagerCommand = new Command<Contact>(ContactUsager);
      SearchCommand = new Command<string>(Search);
    }

    public virtual Task Init(dao.ElementParc equipement)
    {
      Title = Cultures.Trad.tous_les_contacts.UpperFirstChar();
      CurrentParc = equipement;
      return base.Init();
    }


    #endregion

    #region Public Methods

    /// <summary>
    /// Fetches the contacts, then swaps all three properties in one main-thread callback.
    /// PersonnesDataSource shares the OfficialDataSource instance until the first search. Because
    /// this is async void, a failure is only logged.
    /// </summary>
    public async void LoadItems()
    {
      try
      {
        List<UsagerModel> departPersonnes = await ParcUtils.GetContactsParc(CurrentParc);        
        MainThread.BeginInvokeOnMainThread(() =>
        {
          OfficialDataSource = new ObservableCollection<UsagerModel>(departPersonnes);
          PersonnesDataSource = OfficialDataSource;
          DataSourceEmpty = PersonnesDataSource.Count == 0;
        });
      }
      catch (Exception ex)
      {
        tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Error, "FicheParcVM/LoadContacts", ex.Message, ex, true);
      }
    }

    #endregion

    #region private methods

    void OpenContact(Contact contact)
    {
      AbstractAppManager.Instance.PresentContentPage<FormPersonneViewModel>(contact, null, false, CurrentParc);
    }

    /// <summary>
    /// Adds one entry per non-empty number, in the order mobile, office, home, and each entry dials
    /// its own number. A null contact, or one whose three numbers are all empty, gets an error
    /// toast instead of an empty sheet.
    /// </summary>
    void ContactUsager(Contact usager)
    {
      ActionSheetConfig dialogueAppel = new ActionSheetConfig();
      dialogueAppel.Title = Cultures.Trad.numero_contact_ask.UpperFirstChar();
      // Bottom-sheet style on every platform except Android.
      dialogueAppel.UseBottomSheet = Device.RuntimePlatform != "Android";
      dialogueAppel.Cancel = new ActionSheetOption(Cultures.Trad.annuler.UpperFirstChar());
      bool hasNumber = false;
      if (usager != null)
      {
        if (!string.IsNullOrEmpty(usager.TelephonePortable))
        {
          dialogueAppel.Add($"{Cultures.Trad.portable.UpperFirstChar()} : " + usager.TelephonePortable, () => AbstractAppManager.Instance.CallNumber(usager.TelephonePortable));
          hasNumber = true;
        }

        if (!string.IsNullOrEmpty(usager.TelephoneBureau))
        {
          dialogueAppel.Add($"{Cultures.Trad.bureau.UpperFirstChar()} : " + usager.TelephoneBureau, () => AbstractAppManager.Instance.CallNumber(usager.TelephoneBureau));
          hasNumber = true;
        }

        if (!string.IsNullOrEmpty(usager.TelephoneDomicile))
        {
          dialogueAppel.Add($"{Cultures.Trad.domicile.UpperFirstChar()} : " + usager.TelephoneDomicile, () => AbstractAppManager.Instance.CallNumber(usager.TelephoneDomicile));
          hasNumber = true;
        }
      }

      if (hasNumber)
        UserDialogs.Instance.ActionSheet(dialogueAppel);
      else
      {
        Toast.Show(Toast.EBadge.error_noico, Cultures.Trad.aucun_numero_telephone.UpperFirstChar());
      }
    }    

    /// <summary>
    /// Id is tested against the lowercased raw text, while name and role are compared in
    /// ToSearchString form. Typing "Dupont", for example, tests Id.Contains("dupont") and
    /// NomComplet.ToSearchString().Contains("dupont".ToSearchString()). A null model never matches.
    /// </summary>
    private bool SearchPersonne(UsagerModel model, string search, string searchR)
    {
      if (model == null) return false;
      else if (model.Id.Contains(search)) {
                return true;
      }
      else if (model.NomComplet.ToSearchString().Contains(searchR)) {
                return true;
      }
      else if (model.Role.ToSearchString().Contains(searchR)) {
                return true;
      }
      else return false;
    }

    private bool searchRunning = false;
    private string searchParameter = string.Empty;
    private CancellationTokenSource tokenSource = new CancellationTokenSource();
    private async void Search(string searchContent)
    {
      searchContent = searchContent.ToLowerInvariant();
      searchParameter = searchContent;

      IEnumerable<UsagerModel> query = new List<UsagerModel>();
      // A newer call cancels the previous token and takes a fresh one. An older filtered query
      // still waiting for the main thread then throws OperationCanceledException when it is
      // enumerated and is dropped, so the latest text wins.
      if (searchRunning)
      {
        tokenSource.Cancel();
        tokenSource = new CancellationTokenSource();
      }

      if (!string.IsNullOrEmpty(searchContent))
      {        
        searchRunning = true;
        // The query is lazy: the parallel filter only runs at query.ToList() inside the
        // main-thread callback, which is why the cancellation is caught there.
        query = OfficialDataSource
                    .AsParallel()
                    .WithCancellation(tokenSource.Token)
                    .Where(x => SearchPersonne(x, searchContent, searchContent.ToSearchString()));        
      }
      else
      {
        // Empty text shows every loaded contact again, copied below into a new collection.
        query = OfficialDataSource;
      }      

      MainThread.BeginInvokeOnMainThread(() =>
      {
        try
        {
                    PersonnesDataSource = new ObservableCollection<UsagerModel>(query.ToList());
                    DataSourceEmpty = PersonnesDataSource.Count == 0;
        }
        catch (OperationCanceledException)
        {
          Console.WriteLine("Caught cancellation exception");
        }
      });    
    }
    #endregion
  }
}
