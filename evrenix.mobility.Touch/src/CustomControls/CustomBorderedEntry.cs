using Xamarin.Forms;

namespace evrenix.mobility.Touch.CustomControls
{
    /// <summary>
    /// Entry drawn with a border by its renderer.
    /// </summary>
    public class CustomBorderedEntry : Entry
    {
    }
}
