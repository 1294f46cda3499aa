using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// ListView of the complement fields; its renderer lays it out only when its size changes.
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
