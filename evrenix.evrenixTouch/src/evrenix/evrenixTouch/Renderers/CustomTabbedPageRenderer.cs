/*
 * Android tabbed page renderer for CustomTabbedPage. It gives each tab a custom layout with a
 * state-colored label, fixes the tab height, forces the bar background to azur and tints the tab
 * icons. SetTabIconImageSource runs once per tab and builds the tab's view and label colors.
 * OnElementPropertyChanged handles height and page changes on every call, then runs a one-time
 * icon tint when the Renderer property changes, guarded by the setup flag. On SDK 19 and below, a
 * marine and gray palette replaces the white and marine one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.ViewPager.Widget;
using evrenix.mobility.Touch.CustomControls;
using Google.Android.Material.Tabs;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(CustomTabbedPage), typeof(evrenix.evrenixTouch.Renderers.CustomTabbedPageRenderer))]
namespace evrenix.evrenixTouch.Renderers
{
    public class CustomTabbedPageRenderer : TabbedPageRenderer
    {
        /// <summary>
        /// Set once the Renderer-triggered tint pass has run. Later property changes return before
        /// reaching that code.
        /// </summary>
        bool setup;
        ViewPager pager;
        TabLayout layout;

        readonly Android.Graphics.Color ColorAzur;
        readonly Android.Graphics.Color ColorMarine;
        readonly Android.Graphics.Color ColorWhite;
        readonly Android.Graphics.Color ColorGray;

        Dictionary<int, int> icons = new Dictionary<int, int>();
        
        public CustomTabbedPageRenderer(Context context) : base(context)
        {
            // Colors are read once from app resources, through the renderer's Context.
            ColorAzur = new Android.Graphics.Color(ContextCompat.GetColor(this.Context, evrenix.evrenixTouch.Resource.Color.azuraEvrenix));
            ColorMarine = new Android.Graphics.Color(ContextCompat.GetColor(this.Context, evrenix.evrenixTouch.Resource.Color.marineEvrenix));
            ColorWhite = new Android.Graphics.Color(ContextCompat.GetColor(this.Context, evrenix.evrenixTouch.Resource.Color.white));
            ColorGray = Android.Graphics.Color.Gray;
        }

        protected override void SetTabIconImageSource(TabLayout.Tab tab, Drawable icon)
        {

            base.SetTabIconImageSource(tab, icon);
            // The custom view replaces the tab's default content, so the tab's text and icon are
            // copied into its tabLabel and tabIcon views below.
            tab.SetCustomView(evrenix.evrenixTouch.Resource.Layout.customTab);

            var tabIcon = tab.CustomView.FindViewById<ImageView>(evrenix.evrenixTouch.Resource.Id.tabIcon);
            var tabLabel = tab.CustomView.FindViewById<TextView>(evrenix.evrenixTouch.Resource.Id.tabLabel);
            tabLabel.SetText(tab.Text, TextView.BufferType.Normal);
            tabIcon.SetBackgroundDrawable(tab.Icon);

            // ColorStateList returns the first spec that matches. A selected tab is white even if
            // it is also unchecked. An enabled, unselected, unchecked tab matches the third spec
            // and is marine.
            int[][] states = {
                        new int[] { Android.Resource.Attribute.StateSelected },
                        new int[] { -Android.Resource.Attribute.StateEnabled },
                        new int[] { -Android.Resource.Attribute.StateChecked },
                        new int[] { Android.Resource.Attribute.StatePressed }
                };

            int[] colors = {
                        (int)ColorWhite, (int)ColorMarine, (int)ColorMarine, (int)ColorWhite
                };

            if ((int)Android.OS.Build.VERSION.SdkInt <= 19)
            {
                colors = new int[] {
                    (int)ColorMarine, (int)ColorGray, (int)ColorGray, (int)ColorMarine
                };
            }

            // Use the statelists as the color values
            var colorStateList = new Android.Content.Res.ColorStateList(states, colors);


            // Only the label gets this state list. The bar background is then set to azur on each
            // icon update, overriding any BarBackgroundColor set on the page.
            tabLabel.SetTextColor(colorStateList);

            //Must ensure Apple guidelines for colors -> blanc on fond azur
            //https://developer.apple.com/design/human-interface-guidelines/ios/visual-design/color/
            if (Element != null)
                Element.BarBackgroundColor = ColorAzur.ToColor();

        }


        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Each Height change sets TabHeight back to 72.
            if (e.PropertyName == "Height" && Element != null)
            {
                ((CustomTabbedPage)Element).TabHeight = 72;
            }

            if (e.PropertyName == "CurrentPage")
            {
                // Only on old SDKs are the marine and gray colors pushed into the page's tab color
                // properties, each time the current page changes.
                if ((int)Android.OS.Build.VERSION.SdkInt <= 19)
                {
                    if (Element.SelectedTabColor != ColorMarine.ToColor())
                        Element.SelectedTabColor = ColorMarine.ToColor();

                    if (Element.SelectedTabColor != ColorGray.ToColor())
                        Element.UnselectedTabColor = ColorGray.ToColor();
                }
            }


            // Everything below runs at most once per renderer.
            if (setup)
                return;

            if (e.PropertyName == "Renderer")
            {
                // Expects the ViewPager as the first child and the TabLayout as the second; any
                // other child order throws an invalid cast here.
                pager = (ViewPager)ViewGroup.GetChildAt(0);
                layout = (TabLayout)ViewGroup.GetChildAt(1);
                setup = true;

                int[][] states = {
                        new int[] { Android.Resource.Attribute.StateSelected },
                        new int[] { -Android.Resource.Attribute.StateEnabled },
                        new int[] { -Android.Resource.Attribute.StateChecked },
                        new int[] { Android.Resource.Attribute.StatePressed }
                };

                // Unlike the label list, pressed maps to marine here, so only the selected icon is
                // white. For example, a selected tab 0 is white and an unselected tab 1 is marine.
                int[] colors = {
                            (int)ColorWhite, (int)ColorMarine, (int)ColorMarine, (int)ColorMarine
                    };

                if ((int)Android.OS.Build.VERSION.SdkInt <= 19)
                {
                    colors = new int[] {
                        (int)ColorMarine, (int)ColorGray, (int)ColorGray, (int)ColorGray
                        };
                }

                // Use the statelists as the color values
                var colorStateList = new Android.Content.Res.ColorStateList(states, colors);

                // Iterate through each tab and apply the tint programatically
                for (int i = 0; i < layout.TabCount; i++)
                {
                    // Each tab's icon drawable is wrapped and given the state list; tabs without
                    // an icon are skipped.
                    Drawable icon = layout.GetTabAt(i).Icon;
                    var element = GetChildAt(i);// Get the actual tab element

                    if (element is TabLayout tabLayout)
                        layout = tabLayout;
                    // Is there an icon defined?

                    if (icon != null)
                    {
                        // Wrap the Drawable so it can be tinted in all Android versions
                        icon = DrawableCompat.Wrap(icon);

                        DrawableCompat.SetTintList(icon, colorStateList);
                    }

                }
                
            }
        }
    }
}
