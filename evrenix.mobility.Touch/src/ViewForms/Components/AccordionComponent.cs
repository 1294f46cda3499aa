/*
 * A collapsible panel built on a StackLayout. The header always sits at index 0, and the content
 * is appended after it. IsExpanded drives both the content's visibility and the rotation of an
 * optional named arrow.
 */
using Xamarin.Forms;

namespace evrenix.mobility.Touch.ViewForms.Components
{
    /// <summary>
    /// En-tête toujours visible et contenu repliable : un appui sur l'en-tête ouvre ou ferme le
    /// contenu, et la flèche nommée IconName tourne avec lui.
    /// </summary>
    public class AccordionComponent : StackLayout
    {
        private View _header;
        private View _content;
        /// <summary>
        /// Starts false, so content assigned before any tap is hidden.
        /// </summary>
        private bool _isExpanded;

        public string IconName { get; set; }

        public AccordionComponent()
        {
            Spacing = 0;
        }

        public View Header
        {
            get => _header;
            set
            {
                if (_header != null) Children.Remove(_header);
                _header = value;
                if (_header == null) return;
                // Inserting at 0 keeps the header above the content even when Content was set
                // first.
                Children.Insert(0, _header);
                var tap = new TapGestureRecognizer();
                // Each tap flips the current state through the IsExpanded setter, so visibility
                // and the arrow follow.
                tap.Tapped += (s, e) => IsExpanded = !IsExpanded;
                _header.GestureRecognizers.Add(tap);
            }
        }

        public View Content
        {
            get => _content;
            set
            {
                if (_content != null) Children.Remove(_content);
                _content = value;
                if (_content == null) return;
                // New content takes the current state; assigned while expanded, it shows at once.
                _content.IsVisible = _isExpanded;
                Children.Add(_content);
            }
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                _isExpanded = value;
                if (_content != null) _content.IsVisible = value;
                // The arrow is looked up by name in the namescope. Nothing rotates if IconName is
                // empty or names no View. It turns to 180 degrees when expanded and back to 0 when
                // collapsed, over 250 ms.
                if (!string.IsNullOrEmpty(IconName) && FindByName(IconName) is View icone)
                {
                    icone.RotateTo(value ? 180 : 0, 250, null);
                }
            }
        }
    }
}
