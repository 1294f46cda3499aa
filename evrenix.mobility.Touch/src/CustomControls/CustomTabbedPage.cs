/*
 * TabbedPage subclass adding a plain TabHeight property that nothing in this class reads.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    public class CustomTabbedPage : TabbedPage
    {
        public double TabHeight
        {
            get; set;
        }

        public CustomTabbedPage()
        {

        }
    }
}
