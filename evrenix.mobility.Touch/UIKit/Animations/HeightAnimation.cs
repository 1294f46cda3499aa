// Trigger action that grows or shrinks the element's HeightRequest from StartHeight to EndHeight,
// as an Xamarin.Forms animation on the element.
using Xamarin.Forms;

namespace evrenix.mobility.UIKit.Animations
{
    public class HeightAnimation : TriggerAction<VisualElement>
    {
        public double StartHeight { get; set; }
        public double EndHeight { get; set; }
        /// <summary>Length in milliseconds.</summary>
        public uint Duration { get; set; } = 250;
        public Easing Easing { get; set; } = Easing.Linear;

        protected override void Invoke(VisualElement sender)
        {
            sender.AbortAnimation(nameof(HeightAnimation));
            new Animation(h => sender.HeightRequest = h, StartHeight, EndHeight)
                .Commit(sender, nameof(HeightAnimation), 16, Duration, Easing);
        }
    }
}
