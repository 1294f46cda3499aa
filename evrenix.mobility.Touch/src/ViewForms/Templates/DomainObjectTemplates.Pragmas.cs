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
	}
}
