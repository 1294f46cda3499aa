using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// ListView of the complement fields, under its own renderer.
    /// </summary>
    public class CustomComplementsListView : ListView
    {
        public CustomComplementsListView() : base()
        {
        }

        public CustomComplementsListView([Parameter("CachingStrategy")] ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }
    }
}
