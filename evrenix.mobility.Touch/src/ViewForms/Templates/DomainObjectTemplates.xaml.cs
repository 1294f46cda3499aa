/*
 * Registers three keyed card templates in this resource dictionary. Each template's content comes
 * from a loader's LoadDataTemplate, and each loader holds the template and this dictionary as
 * parent values.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DomainObjectTemplates : ResourceDictionary
	{
		public DomainObjectTemplates()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each template's content is built on demand, and screens must look these keys up exactly.
		/// </summary>
		void InitializeComponent()
		{
			var devisTemplate = new DataTemplate();
			var devisLoader = new DevisCardTemplate
			{
				parentValues = new object[] { devisTemplate, this },
				root = this
			};
			((IDataTemplate)devisTemplate).LoadTemplate = devisLoader.LoadDataTemplate;
			Add("domainObject-devis", devisTemplate);

			var demandeInterventionTemplate = new DataTemplate();
			var demandeInterventionLoader = new DemandeInterventionCardTemplate
			{
				parentValues = new object[] { demandeInterventionTemplate, this },
				root = this
			};
			((IDataTemplate)demandeInterventionTemplate).LoadTemplate = demandeInterventionLoader.LoadDataTemplate;
			Add("domainObject-demandeIntervention", demandeInterventionTemplate);

			var interventionTemplate = new DataTemplate();
			var interventionLoader = new InterventionCardTemplate
			{
				parentValues = new object[] { interventionTemplate, this },
				root = this
			};
			((IDataTemplate)interventionTemplate).LoadTemplate = interventionLoader.LoadDataTemplate;
			Add("domainObject-intervention", interventionTemplate);
		}

		private sealed partial class DevisCardTemplate
		{
			internal object[] parentValues;
			internal DomainObjectTemplates root;
		}
	}
}
