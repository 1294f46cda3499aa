/*
 * Restyles a row's caption label and then grows the enclosing PanelWindow to fit its content. It
 * starts at the busy indicator and climbs fixed parent chains to reach the row StackLayout and the
 * accordion view. From there it finds the window and its StackLayout content. The new height is
 * the window's minimum height plus additionalHeight plus the summed heights of the children, and
 * it never drops below the current height.
 */
using evrenix.mobility.Core.ViewModels;
using evrenix.mobility.Touch.Behaviors;
using evrenix.mobility.Touch.Converters;
using ZenriVan;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.SfAutoComplete.XForms;

using evrenix.mobility.Touch.Selectors;
using Xamarin.CommunityToolkit.Helpers;
using System.Diagnostics;
using Syncfusion.XForms.Buttons;
using Syncfusion.SfBusyIndicator.XForms;

namespace evrenix.mobility.Touch.ViewForms.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProprieteDescTemplates : ResourceDictionary
    {

        void UpdateStackLayoutHeightInParent(object[] parentValues, View trigger, SfBusyIndicator root = null) {

            var parentStackLayout = trigger as StackLayout;
            if (trigger is DataTemplate) {
                System.Diagnostics.Debug.WriteLine("Trigger is a data template");
            }
            // The busy indicator's grandparent is taken as the row StackLayout whose first child
            // is the caption Label. Three levels above that row's parent is treated as the
            // accordion view.
            var rootFrame = (root.Parent.Parent as StackLayout);
                
            var stackLayoutRoot = (rootFrame.Parent as StackLayout);
            var accordionView = stackLayoutRoot.Parent.Parent.Parent as View;

            if (accordionView is null)
            {
                return;
            }
            var controllingWindow = accordionView.FindParentOfType<PanelWindow>();

            if (controllingWindow is null) {
                return;
            }
            var layout = controllingWindow.Content as StackLayout;

            if (layout is null) {
                return;
            }

            var label = rootFrame.Children[0] as Label;
            var desc = "";

            
            if (label.BindingContext is PropriteViewModel vm) {

                desc = vm.description;
            }

            
            // With a description, the caption is blanked and hidden, and the bottom margin is
            // pulled in by 20 rather than 15. Without one, the caption is shown as bold black
            // 12-point text.
            if (!string.IsNullOrEmpty(desc))
            {
                rootFrame.Margin = new Thickness(0,-10,0,-20);
                label.Text = "";
            }
            else {
                rootFrame.Margin = new Thickness(0, -10, 0,-15);
                label.FontAttributes = FontAttributes.Bold;
                label.TextColor = Color.Black;
                label.FontSize = 12;
            }
            label.IsVisible = string.IsNullOrEmpty(desc) ;



            double total = additionalHeight;
            double originalMainHeight = controllingWindow.WindowHeight;
            double maxHeight = controllingWindow.MinimumWindowHeight;
            double additional = originalMainHeight - maxHeight;

            foreach (var child in layout.Children)
            {
                double measuredHeight = 0;

                // Accordion children contribute EmptyCellHeight. DesiredSize (-1,-1) means the
                // child is not yet measured, so it is measured at the window's WidthRequest with
                // unbounded height.
                if (child is ProprieteAccordionView proprieteAccordion)
                {
                    measuredHeight = proprieteAccordion.EmptyCellHeight;
                }
                else
                {
                    Size childSize = child.DesiredSize;

                    if (childSize == new Size(-1, -1))
                    {
                        childSize = child.Measure(controllingWindow.WidthRequest, double.PositiveInfinity).Request;
                    }

                    measuredHeight = childSize.Height;
                }

                total += measuredHeight;
            }

            // Example: a minimum of 200, children of 150 and 50, and additionalHeight 0 give 400.
            // If the current height is 500, it stays 500.
            maxHeight += total;

            if (maxHeight < originalMainHeight)
            {
                maxHeight = originalMainHeight;
                additional = 0;
            }

            controllingWindow.WindowHeight = maxHeight;

            return;
        }
        
    }
}
