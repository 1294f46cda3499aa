using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// ListView drawn by its own renderer; the caching strategy can only be given at construction.
    /// </summary>
    public class CustomCleanListView : ListView
    {
        public CustomCleanListView() : base()
        {
        }

        public CustomCleanListView([Parameter("CachingStrategy")] ListViewCachingStrategy cachingStrategy) : base(cachingStrategy)
        {
        }
    }
}
