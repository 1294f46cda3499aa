/*
 * Holds integer resource ids for the app's XML resources as constants in nested classes of the
 * partial Resource class, with missing-doc warning 1591 turned off around them. Private
 * constructors stop either class from being instantiated.
 */
#pragma warning disable 1591

namespace evrenix.evrenixTouch {
    
    
    public partial class Resource {
        public partial class Styleable {
            
            private Styleable() {
            }
        }
        
        public class Xml {
            
            public const int fileprovider = 2131951616;
            
            public const int image_share_filepaths = 2131951617;
            
            public const int standalone_badge = 2131951618;
            
            public const int standalone_badge_gravity_bottom_end = 2131951619;
            
            public const int standalone_badge_gravity_bottom_start = 2131951620;
            
            public const int standalone_badge_gravity_top_start = 2131951621;
            
            public const int standalone_badge_offset = 2131951622;
            
            public const int xamarin_essentials_fileprovider_file_paths = 2131951623;
            
            static Xml() {
                // Runs once, before Xml is first used, and asks the Android runtime to refresh the
                // resource id values.
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
