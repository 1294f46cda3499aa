using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evrenix.mobility.Touch.ViewForms;

namespace evrenix.mobility.Touch.ViewForms.Resources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fonts : ResourceDictionary
    {
        /// <summary>
        /// Holds the per-platform font families and text sizes declared in Fonts.xaml. The static
        /// getters read those entries for the running platform.
        /// </summary>
        public Fonts()
        {
            // Loads the OnPlatform entries declared in Fonts.xaml into this dictionary.
            InitializeComponent();
        }

        /// <summary>
        /// Every size getter follows this pattern. The matching double is formatted with ToString
        /// and parsed back with Double.Parse, both under the current culture. For example, 10 on
        /// Android comes back as 10.0.
        /// </summary>
        public static double SmallTextSize
        {
            get
            {
                // Only the first platform name in each On entry is compared, so an entry listing
                // several platforms matches only its first one. First throws
                // InvalidOperationException when no entry matches the running platform. The cast
                // throws if the key holds anything other than an OnPlatform<double>. The lookup
                // runs again on every read; nothing is cached.
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("SmallTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double DefaultTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("DefaultTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double MediumTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("MediumTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double BelowLargeTextSize
        {
            get
            {
                // This is one of the few sizes that differs by platform: 17 on Android and iOS, 16
                // on UWP.
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("BelowLargeTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double LargeTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("LargeTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double TextHeaderSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("TextHeaderSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double ExtraLargeTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("ExtraLargeTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double StrongTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("StrongTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double ButtonTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("ButtonTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double ButtonExtraTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("ButtonExtraTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double FloatingActionButtonTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("FloatingActionButtonTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double FloatingActionButtonDefaultTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("FloatingActionButtonDefaultTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static double FloatingActionButtonSmallTextSize
        {
            get
            {
                return Double.Parse(((OnPlatform<double>)App.GetResourceValue("FloatingActionButtonSmallTextSize")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString());
            }
        }

        public static string RegularFont
        {
            get
            {
                // Font getters return the platform string unchanged, for example
                // "FiraSans-Regular.ttf#Fira Sans" on Android. The same matching rules apply, so a
                // key with no entry for the running platform throws.
                return ((OnPlatform<string>)App.GetResourceValue("RegularFont")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString();
            }
        }

        public static string RegularFontItalic
        {
            get
            {
                return ((OnPlatform<string>)App.GetResourceValue("RegularFontItalic")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString();
            }
        }

        public static string SemiBoldFont
        {
            get
            {
                return ((OnPlatform<string>)App.GetResourceValue("SemiBoldFont")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString();
            }
        }

        public static string SemiBoldFontItalic
        {
            get
            {
                return ((OnPlatform<string>)App.GetResourceValue("SemiBoldFontItalic")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString();
            }
        }

        public static string BoldFont
        {
            get
            {
                return ((OnPlatform<string>)App.GetResourceValue("BoldFont")).Platforms.First(x => x.Platform.First() == Device.RuntimePlatform).Value.ToString();
            }
        }
    }
}
