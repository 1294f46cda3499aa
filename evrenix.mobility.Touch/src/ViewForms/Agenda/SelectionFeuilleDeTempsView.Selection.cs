/*
 * Lists daily timesheets with checkboxes and hands the one the user picks to a callback given at
 * construction. The constructor wraps each sheet with a checked flag, checking the one whose Id
 * matches the preselected sheet. OnChecked unchecks every other row when a row becomes checked.
 * OnSelected closes open popups, resolves the chosen row and invokes the callback. Appearing syncs
 * the service's current model; disappearing saves its time elements and then clears that model.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Agenda
{
    public partial class SelectionFeuilleDeTempsView : ContentPage, IBasePage
	{
		#region Attributs
		Action<FeuilleDeTempsJournaliere> _action;
		#endregion

		#region Get/Set
		/// <summary>
		/// Creation pour le banner d'information
		/// </summary>
		public Grid ContainerInfo { get; set; }
		#endregion

		public SelectionFeuilleDeTempsView(List<FeuilleDeTempsJournaliere> elements, FeuilleDeTempsJournaliere selected, bool settingResponsiveView, Action<FeuilleDeTempsJournaliere> action)
		{
			InitializeComponent();
			BindingContext = this;

			// In the responsive layout the list spans both columns, centred at a fixed width of
			// 700.
			if (settingResponsiveView)
			{
				Grid.SetColumnSpan(_listView, 2);
				_listView.HorizontalOptions = LayoutOptions.Center;
				_listView.WidthRequest = 700;
			}

			_action = action;

			List<FeuilleDeTempsJournaliereTemplateWrapper> wrapperList = new List<FeuilleDeTempsJournaliereTemplateWrapper>();
			// A null preselection leaves every row unchecked; rows are matched by Id, not by
			// reference.
			foreach (FeuilleDeTempsJournaliere item in elements)
				wrapperList.Add(new FeuilleDeTempsJournaliereTemplateWrapper { Model = item, IsChecked = (selected != null && selected.Id == item.Id) });
			_listView.ItemsSource = wrapperList;
		}

		public void PageWasAppearing()
		{
			((FeuilleDeTempsJournaliere)FeuilleDeTempsJournaliereEvrenixService.Instance.Model).Sync(true);
		}

		public void PageWasDisappearing()
		{
			// The service model may be a timesheet or a single time element; either way its
			// ElementsDeTemps collection is saved.
			IEntite oEntite = FeuilleDeTempsJournaliereEvrenixService.Instance.Model;
			if (oEntite is FeuilleDeTempsJournaliere oFeuilleDeTemp)
				oFeuilleDeTemp.ElementsDeTemps.Save(EvrenixSettings.CurrentApp);
			else if (oEntite is ElementDeTemp oElement)
				oElement.ElementsDeTemps.Save(EvrenixSettings.CurrentApp);

			FeuilleDeTempsJournaliereEvrenixService.Instance.Model = null;
		}
		#region Methods

		public void OnChecked(Object sender, CheckedChangedEventArgs arg)
		{
			FeuilleDeTempsJournaliereTemplateWrapper cell = ((CheckBox)sender).BindingContext as FeuilleDeTempsJournaliereTemplateWrapper;
			if (arg.Value)
			{
				foreach (FeuilleDeTempsJournaliereTemplateWrapper item in _listView.ItemsSource)
				{
					if (item.IsChecked && item.Model.Id != cell.Model.Id)
						item.IsChecked = false;
				}

				// Only on Android does checking a row confirm the choice immediately.
				if (Device.RuntimePlatform == Device.Android)
					OnSelected();
			}
		}

		/// <summary>
		/// Quand on selectionne la feuille de temps
		/// </summary>
		public async void OnSelected()
		{
			await PopupNavigation.Instance.PopAllAsync(false);
			FeuilleDeTempsJournaliereTemplateWrapper wrapper = _listView.SelectedItem as FeuilleDeTempsJournaliereTemplateWrapper;
			// With no list selection, the checked row is used; if several were checked, the last
			// one wins.
			if (wrapper == null)
				foreach (FeuilleDeTempsJournaliereTemplateWrapper item in _listView.ItemsSource)
					if (item.IsChecked)
						wrapper = item;
			if (wrapper != null)
				OnSelected(wrapper.Model);
		}

		/// <summary>
		/// On a selectionne un template, on execute la fonction
		/// </summary>
		private void OnSelected(FeuilleDeTempsJournaliere selected)
		{
			_action?.Invoke(selected);
		}
		#endregion
	}
}
