/*
 * SearchBar subclass whose constructor sets a default HeightRequest of 40.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    public class CustomSearchBarWithIcon : SearchBar
    {
        public CustomSearchBarWithIcon()
        {

            HeightRequest = 40;
        }
    }
}
