/*
 * Resolves a view-model type to its page or view by naming convention, found by reflection over
 * App's assembly. It binds a fresh view-model instance and runs its Init with the navigation
 * parameters. View models carrying ModalAttribute are shown as overlays inside the current
 * ContentPage's root Grid; all others are pushed on MainPage.Navigation. Static lastRequest and
 * requestStack record each created screen's parameters. Close can then restore the previous
 * screen's request, and LaunchInit re-runs that screen's Init when it appears again. Every
 * creation must save its parameters before LaunchInit, because Init reads lastRequest.
 */
using Newtonsoft.Json.Linq;

using evrenix.mobility.Touch.ViewModels.Common;

using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace evrenix.mobility.Touch.Services
{
	public sealed class NavigationService : INavigationService
	{
		/// <summary>
		/// Lazily filled list of all types in App's assembly whose name ends in "view", ignoring
		/// case. CreatePage and CreateView share it, and it is built once per process.
		/// </summary>
		private static List<Type> referencedPages = null;
		/// <summary>
		/// Requests of the screens beneath the current one. Pushed when a new screen is created,
		/// popped on close or replacement, and emptied when the navigation stack is cleared.
		/// </summary>
		private static Stack<StackedRequest> requestStack = new Stack<StackedRequest>();
		/// <summary>
		/// Request of the screen created or restored most recently. The default has null
		/// Parameters, which makes LaunchInit do nothing and SaveRequestParameters skip its push.
		/// </summary>
		private static NavigationRequest lastRequest = default;
		private static Dictionary<string, string> listeInventoryArticle = new System.Collections.Generic.Dictionary<string, string>();

		public NavigationService()
		{
		}

		/// <summary>
		/// The overlay currently on screen, set by Navigate for modal view models and cleared by
		/// Close or by a backdrop tap.
		/// </summary>
		private Modal CurrentModal { get; set; }

		#region [ Methods ]

		/// <summary>
		/// Create page and execute init with parameters
		/// </summary>
		public static async System.Threading.Tasks.Task<Page> CreatePage<TViewModel>(params object[] parameters)
			where TViewModel : ViewModelBase
		{
			// Example: OrderViewModel becomes OrderView, while LoginViewModel resolves to
			// SessionsUtilisateursView. Replace rewrites every occurrence of "ViewModel" in the
			// name.
			var pageName = typeof(TViewModel).Name.Replace("ViewModel", "View");
			if (pageName == "LoginView")
			{
				pageName = "SessionsUtilisateursView";
			}

			if (referencedPages == null)
			{
				referencedPages = new List<Type>();

				referencedPages.AddRange(from t in Assembly.GetAssembly(typeof(App)).GetTypes()
				                         where t.Name.ToLowerInvariant().EndsWith("view")
				                         select t);
			}

			// Exact, case-sensitive match; with no match nothing is created and null is returned.
			var pageType = referencedPages.FirstOrDefault(t => t.Name == pageName);
			var viewModelType = typeof(TViewModel);
			if (pageType == null)
			{
				return null;
			}

			try
			{
				// The page is constructed on the main thread, where Xamarin.Forms elements are
				// built.
				Page page = await Device.InvokeOnMainThreadAsync(() => (Page) Activator.CreateInstance(pageType));
				if (page == null)
				{
					return null;
				}

				if (page is ContentPage contentPage)
				{
					// Non-Grid content is wrapped in a new root Grid so Navigate can later add
					// modal overlays as Grid children. The old content's Parent is cleared before
					// it is re-added.
					if (contentPage.Content is Grid == false)
					{
						View oldContent = contentPage.Content;
						Grid rootGrid = new Grid();
						contentPage.Content = rootGrid;

						oldContent.Parent = null;
						rootGrid.Children.Add(oldContent);
					}
				}
				else if (page is FlyoutPage == false && page is TabbedPage == false)
				{
					throw new NotImplementedException($"{pageType} base type is not suported");
				}

				var vm = (ViewModelBase) Activator.CreateInstance<TViewModel>();
				page.BindingContext = vm;
				// SaveRequestParameters must run before LaunchInit, which reads the lastRequest it
				// sets.
				SaveRequestParameters(parameters, viewModelType);
				await LaunchInit(vm);
				return page;
			}
			catch (Exception)
			{
				// Any construction failure, including the unsupported-type exception above, yields
				// null, and Navigate then does nothing.
				return null;
			}
		}

		/// <summary>
		/// Variant of CreatePage for modal content. It has no LoginView mapping, no main-thread
		/// marshalling and no Grid wrapping.
		/// </summary>
		public static async System.Threading.Tasks.Task<Xamarin.Forms.View> CreateView<TViewModel>(params object[] parameters)
			where TViewModel : ViewModelBase
		{
			var pageName = typeof(TViewModel).Name.Replace("ViewModel", "View");
			if (referencedPages == null)
			{
				referencedPages = new List<Type>();

				referencedPages.AddRange(from t in Assembly.GetAssembly(typeof(App)).GetTypes()
				                         where t.Name.ToLowerInvariant().EndsWith("view")
				                         select t);
			}

			var pageType = referencedPages.FirstOrDefault(t => t.Name == pageName);
			var viewModelType = typeof(TViewModel);
			if (pageType == null)
			{
				return null;
			}

			try
			{
				Xamarin.Forms.View view = (Xamarin.Forms.View) Activator.CreateInstance(pageType);
				if (view == null)
				{
					return null;
				}

				var vm = (ViewModelBase) Activator.CreateInstance<TViewModel>();
				view.BindingContext = vm;
				SaveRequestParameters(parameters, viewModelType);
				await LaunchInit(vm);

				return view;
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Use with Navigation.PushAsync
		/// </summary>
		public async System.Threading.Tasks.Task Close(ViewModelBase viewModel)
		{
			// The previous request is restored first, so lastRequest matches the screen that shows
			// next. A modal close runs the overlay's CloseCommand; a page close pops the page and
			// detaches its Appearing handler.
			var modalAttributes = viewModel.GetType().GetCustomAttribute<ModalAttribute>(true);
			ReloadPreviousRequest();

			if (modalAttributes != null)
			{
				if (CurrentModal != null)
				{
					CurrentModal.CloseCommand.Execute(null);
					CurrentModal = null;
					CallAppearing();
				}
			}
			else
			{
				Page page = await App.Current.MainPage.Navigation.PopAsync();
				if (page != null)
				{
					page.Appearing -= Page_Appearing;
				}
			}

			var currentPage = App.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
			if (currentPage != null && currentPage.BindingContext is ViewModelBase currentPageviewModel)
			{
				// The handler re-runs Init with the restored lastRequest on the next Appearing,
				// which CallAppearing below forces.
				currentPage.Appearing += Page_Appearing;
			}

			CallAppearing();
		}


		/// <summary>
		/// Navigate to new view
		/// </summary>
		/// <param name="removeCurrentPage">If true, previous page is hide (use page binding context to process  logic when return to this page) true -> this page isn't in stack navigation</param>
		/// <param name="clearNavigationStack">If true pop all previous page</param>
		public async System.Threading.Tasks.Task Navigate<TViewModel>(object[] parameters, bool removeCurrentPage = false, bool clearNavigationStack = false)
			where TViewModel : ViewModelBase
		{
			var pageViewModelType = typeof(TViewModel);
			// The attribute is looked up on the view-model type, including inherited attributes,
			// and decides between overlay and push.
			var modalAttributes = pageViewModelType.GetCustomAttribute<ModalAttribute>(true);
			var selectionModelAttributes = pageViewModelType.GetCustomAttribute<SelectionModalAttribute>(true);

			var clearSubLevelNavigationStack = false;
			object r;
			if (modalAttributes != null)
			{
				Page currentPage = App.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
				if (currentPage is ContentPage contentPage)
				{
					Grid rootGrid = contentPage.Content as Grid;

					var view = await CreateView<TViewModel>(parameters);
					if (view == null)
					{
						return;
					}

					CurrentModal = new Modal(rootGrid, view);
					var modal = CurrentModal;
					// This adds a second backdrop tap besides the overlay's own CloseCommand. The
					// captured modal reference keeps a stale overlay from clearing a newer one or
					// restoring a request twice.
					modal.ModalBackgroundBlur.GestureRecognizers.Add(new TapGestureRecognizer() { Command = new Command(() =>
					{
						if (CurrentModal == modal)
						{
							CurrentModal = null;
							ReloadPreviousRequest();
						}
					}) });
				}
				else
				{
					throw new NotImplementedException($"{currentPage} base type is not suported");
				}
			}
			else
			{
				var page = await CreatePage<TViewModel>(parameters);
				if (page == null || App.Current.MainPage.Navigation == null)
				{
					return;
				}

				// The navigation bar's back button is hidden, so returning goes through Close.
				NavigationPage.SetHasBackButton(page, false);

				if (clearNavigationStack)
				{
					// Saved requests are dropped. The page is inserted below the root, and
					// PopToRootAsync then leaves it as the only page.
					requestStack.Clear();
					App.Current.MainPage.Navigation.InsertPageBefore(page, App.Current.MainPage.Navigation.NavigationStack.First());

					await App.Current.MainPage.Navigation.PopToRootAsync();
				}
				else
				{
					var lastPage = App.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
					// Drops the current screen's request, just pushed by CreatePage, so closing
					// the new page restores the screen beneath the one being replaced.
					if (removeCurrentPage && requestStack.Count > 0)
					{
						requestStack.Pop();
					}
					try
					{
						// When replacing, the new page is pushed first and the former top page,
						// now at Count-2, is then removed.
						Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(async () =>
						{
							if (removeCurrentPage)
							{
								await App.Current.MainPage.Navigation.PushAsync(page, true);
								App.Current.MainPage.Navigation.RemovePage(App.Current.MainPage.Navigation.NavigationStack[App.Current.MainPage.Navigation.NavigationStack.Count - 2]);
							}
							else
							{
								await App.Current.MainPage.Navigation.PushAsync(page, true);
							}
						});
					}
					catch (Exception ex_api30)
					{
						tools.Diagnostic.Log(tools.Diagnostic.ELevelLog.Warn, nameof(Navigate), ex_api30.Message, ex_api30, true);
					}

					if (clearSubLevelNavigationStack && lastPage != null && lastPage is evrenix.mobility.Touch.ViewForms.Dashboard.DashboardView == false)
					{
						App.Current.MainPage.Navigation.RemovePage(lastPage);
					}
				}

				r = page.BindingContext;

				if (r is ViewModelBase vm)
				{
					// BackEnable is true when the navigation stack holds more than one page.
					vm.BackEnable = App.Current.MainPage.Navigation.NavigationStack.Count > 1;
				}
			}
		}


		#endregion

		#region [ Context Methods ]

		/// <summary>
		/// Reload previous request in stack
		/// </summary>
		private static void ReloadPreviousRequest()
		{
			// With an empty stack, lastRequest stays unchanged.
			if (requestStack.Count > 0)
			{
				var previousRequest = requestStack.Pop();
				lastRequest = new NavigationRequest()
				{
					ViewModelType = previousRequest.RequestedViewModelType,
					Parameters = previousRequest.SerialisedRequestParameters
				};
			}
		}

		/// <summary>
		/// Save parameters for reload via init with parameters
		/// </summary>
		private static void SaveRequestParameters(object[] parameters, Type viewModelType)
		{
			// The outgoing request is pushed only if it has both parameters and a type, so the
			// initial default request is never stacked.
			if (lastRequest.Parameters != null && lastRequest.ViewModelType != null)
			{
				requestStack.Push(new StackedRequest(lastRequest.ViewModelType, lastRequest.Parameters));
			}

			lastRequest = new NavigationRequest()
			{
				Parameters = parameters.Select(o => new TypedData(o)).ToArray(),
				ViewModelType = viewModelType
			};
		}
		#endregion

		#region [ Evenements ]
		/// <summary>
		/// Runs Init for the reappearing page, then unsubscribes, so each subscription fires once.
		/// </summary>
		private static async void Page_Appearing(object sender, EventArgs e)
		{
			System.Console.WriteLine("Page appearing");
			// page view appearing
			ViewModelBase vm = (ViewModelBase) (sender as Page).BindingContext;
			System.Console.WriteLine("Page appearing  " + sender.ToString());
			await LaunchInit(vm);

			(sender as Page).Appearing -= Page_Appearing;
		}

		/// <summary>
		/// The type comes from lastRequest, not from vm. The first public Init with parameters is
		/// invoked with unwrapped parameters; otherwise the parameterless Init is awaited. Example:
		/// parameters {42} give TypedData(Int32, 42), and Init(int) receives 42. Exceptions are
		/// swallowed.
		/// </summary>
		private static async System.Threading.Tasks.Task LaunchInit(ViewModelBase vm)
		{
			if (lastRequest.Parameters != null)
			{
				try
				{
					System.Reflection.MethodInfo[] methods = lastRequest.ViewModelType.GetMethods();

					var initMethod = Array.Find(methods,
					                            x => x.Name == "Init" &&
					                                 x.GetParameters().Length > 0);
					// Questionne la vue
					if (initMethod != null)
					{
						// svp exécute moi la méthode
						initMethod?.Invoke(vm,
						                   lastRequest.GetParametersData());
					}
					else
					{
						await vm.Init();
					}
				}
				catch (AmbiguousMatchException)
				{
				}
				catch (Exception)
				{
				}
			}
		}

		private void CallAppearing()
		{
			// Resets Page's private _hasAppeared flag on the top page and on a container's current
			// page. SendAppearing then raises Appearing again for a page that has already
			// appeared.
			if (App.Current.MainPage.Navigation.NavigationStack.Count > 0)
			{
				Page pageForRecallAppearing = App.Current.MainPage.Navigation.NavigationStack.LastOrDefault();
				if (pageForRecallAppearing != null)
				{
					Type displayType = typeof(Page);
					var hasAppearedField =
						displayType.GetField("_hasAppeared",
						                     BindingFlags.NonPublic |
						                     BindingFlags.Instance);
					hasAppearedField?.SetValue(pageForRecallAppearing,
					                           false);

					if (pageForRecallAppearing is IPageContainer<Page> container)
					{
						if (container.CurrentPage != null)
						{
							hasAppearedField =
								displayType.GetField("_hasAppeared",
								                     BindingFlags.NonPublic |
								                     BindingFlags.Instance);
							hasAppearedField?.SetValue(container.CurrentPage,
							                           false);
						}
					}

					var appearingSender = displayType.GetMethod("SendAppearing");
					appearingSender.Invoke(pageForRecallAppearing,
					                       null);
				}
			}
		}
		#endregion

		#region [ Types ]
		private struct NavigationRequest
		{
			public TypedData[] Parameters { get; set; }

			public Type ViewModelType { get; set; }

			/// <summary>
			/// Get parameters object
			/// </summary>
			public object[] GetParametersData()
			{
				// JObject data is converted back to its recorded Type; other data passes through
				// unchanged.
				return Parameters.Select(p => p.Data is JObject ? (p.Data as JObject).ToObject(p.Type) : p.Data).ToArray();
			}
		}

		[Serializable()]
		private struct TypedData
		{
			public TypedData(object o)
			{
				// A null parameter is recorded as typeof(object), and its Data stays null.
				Type = (o == null) ? typeof(object) : o.GetType();
				Data = o;
			}

			public Type Type { get; set; }

			public object Data { get; set; }

			public override string ToString()
			{
				return Type?.Name;
			}
		}

		/// <summary>
		/// A NavigationRequest snapshot kept on requestStack.
		/// </summary>
		private struct StackedRequest
		{
			public StackedRequest(Type requestedViewModelType, TypedData[] serialisedRequestParameters)
			{
				RequestedViewModelType = requestedViewModelType;
				SerialisedRequestParameters = serialisedRequestParameters;
			}

			public Type RequestedViewModelType { get; set; }

			public TypedData[] SerialisedRequestParameters { get; set; }
		}

		/// <summary>
		/// Overlay made of a tinted backdrop Grid spanning the parent, with the content added after
		/// it.
		/// </summary>
		private class Modal
		{
			public Modal(Grid parentView, View content)
			{
				ModalParent = parentView;
				ModalContent = content;
				ModalContent.InputTransparent = false;
				CloseCommand = new Command(Close);

				CreateAnSetupModalContainer();
				// The backdrop is added before the content, so the content sits on top of it in
				// the Grid.
				ModalParent.Children.Add(ModalBackgroundBlur);
				ModalParent.Children.Add(ModalContent);
			}

			public Grid ModalBackgroundBlur { get; private set; }

			public View ModalContent { get; private set; }

			public Grid ModalParent { get; private set; }

			public System.Windows.Input.ICommand CloseCommand { get; private set; }

			private void CreateAnSetupModalContainer()
			{
				ModalBackgroundBlur = new Grid() { BackgroundColor = Color.FromRgba(86, 93, 100, 206) };

				// Spans are set only when the parent defines rows or columns; otherwise the Grid
				// has one implicit cell.
				if (ModalParent.ColumnDefinitions.Count > 0)
				{
					ModalBackgroundBlur.SetValue(Grid.ColumnSpanProperty,
					                             ModalParent.ColumnDefinitions.Count);
				}

				if (ModalParent.RowDefinitions.Count > 0)
				{
					ModalBackgroundBlur.SetValue(Grid.RowSpanProperty,
					                             ModalParent.RowDefinitions.Count);
				}

				ModalBackgroundBlur.GestureRecognizers.Add(new TapGestureRecognizer() { Command = CloseCommand });
				ModalBackgroundBlur.InputTransparent = false;
			}

			private void Close()
			{
				// Only removes both children from the parent; CurrentModal and the saved requests
				// are handled by the caller.
				ModalParent.Children.Remove(ModalBackgroundBlur);
				ModalParent.Children.Remove(ModalContent);
			}
		}
		#endregion
	}
}
