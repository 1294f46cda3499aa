using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// CollectionView that remembers the direction of its last scroll, so a load-more handler
    /// can act only while the user scrolls down.
    /// </summary>
    public class CustomCollectionView : CollectionView
    {
        public bool WasScrollingDown { get; private set; }

        public CustomCollectionView()
        {
            Scrolled += (sender, e) =>
            {
                if (e.VerticalDelta != 0)
                    WasScrollingDown = e.VerticalDelta > 0;
            };
        }
    }
}
