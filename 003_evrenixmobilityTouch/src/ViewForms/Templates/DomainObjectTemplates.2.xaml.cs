#pragma warning disable RECS0108 // Warns about static fields in generic types
#pragma warning disable RECS0165 // Asynchronous methods should return a Task instead of void
#pragma warning disable RECS0029 // Warns about prohibited locations of 'return', 'throw', 'break', 'continue', 'goto'
#pragma warning disable RECS0154 // Parameter is never used


namespace evrenix.mobility.Touch.ViewForms.Templates
{
	using System.Runtime.CompilerServices;
	using System.Xml.Schema;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	public partial class DomainObjectTemplates: global::Xamarin.Forms.ResourceDictionary
	{
		/// <summary>
		/// The XAML is compiled at build time, so markup errors surface when building rather than
		/// at this constructor.
		/// </summary>
		public DomainObjectTemplates() {
			// Loads the templates declared in the paired XAML into this dictionary; without this
			// call the dictionary stays empty and template lookups by key fail.
			this.InitializeComponent();
		}
	}
}
