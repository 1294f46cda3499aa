// Trigger action that fades the element from StartOpacity to EndOpacity (Xamarin.Forms FadeTo).
using Xamarin.Forms;

namespace evrenix.mobility.UIKit.Animations
{
    public class FadeToAnimation : TriggerAction<VisualElement>
    {
        public double StartOpacity { get; set; } = 0;
        public double EndOpacity { get; set; } = 1;
        /// <summary>Length in milliseconds.</summary>
        public uint Duration { get; set; } = 250;
        public Easing Easing { get; set; } = Easing.Linear;

        protected override async void Invoke(VisualElement sender)
        {
            sender.Opacity = StartOpacity;
            await sender.FadeTo(EndOpacity, Duration, Easing);
        }
    }
}
