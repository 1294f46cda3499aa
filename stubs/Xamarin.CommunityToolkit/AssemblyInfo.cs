// Stand-in for Xamarin.CommunityToolkit's XAML namespace: the XAML prefix
// http://xamarin.com/schemas/2020/toolkit reaches the effects the app's XAML sets.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
