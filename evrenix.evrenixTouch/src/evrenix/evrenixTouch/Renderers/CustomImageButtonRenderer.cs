using Android.Content;
using evrenix.mobility.Touch.CustomControls;
using evrenix.evrenixTouch.Renderers;
using Xamarin.Forms.Platform.Android;

[assembly:Xamarin.Forms.ExportRenderer(typeof(CustomImageButton), typeof(CustomImageButtonRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
	public class CustomImageButtonRenderer : ImageButtonRenderer
	{
		public CustomImageButtonRenderer(Context context) : base(context) 
        {
        }

		/// <summary>
		/// Any exception from the base setup is swallowed, for the reason given below. The renderer
		/// then carries on in whatever state the base left it.
		/// </summary>
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ImageButton> e)
		{
			try
			{
				base.OnElementChanged(e);
			}
			catch (System.Exception)
			{
				//On crée et supprime frequement les image button
				//A l'inetrieur des listview
				//Pour les repasser en canvasview SF
				//Et afficher des images
				//Il arrive que l'éxception générée par ExportRendererCE::OverrideFragment n'ait pas le temps de trouver l'affichage cellule associé
				//la méthode de survcharge Dispose de l'image button est alors appelée alors que l'image n'est pas chargée à son affichage
				//Cela provoque une erreur de setsource de l'image qui doit être isNull
				//-> l'idée est de supprimer cette erreur par un try catch
			}
		}
	}
}
