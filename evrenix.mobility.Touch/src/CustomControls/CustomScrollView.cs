/*
 * Pushes scroll direction into a ViewModelBase binding context. The flags change only after the
 * vertical offset has moved 30 units or more from the last recorded position; other binding
 * contexts are ignored.
 */
using System;
using Xamarin.Forms;
using evrenix.mobility.Touch.ViewModels.Common;

namespace evrenix.mobility.Touch.CustomControls
{
    public class CustomScrollView : ScrollView
    {
        #region Attribute


        /// <summary>
        /// Offset at which the flags last changed, not the offset of the last event, so slow
        /// scrolling adds up until it passes 30.
        /// </summary>
        double _previousYScroll = 0;

        #endregion

        #region Constructor / Destructor
        public CustomScrollView()
        {
            this.Scrolled += CustomScrollView_Scrolled;
        }
        #endregion

        #region Event



        private void CustomScrollView_Scrolled(object sender, ScrolledEventArgs e)
        {
            if (this.BindingContext == null || !(this.BindingContext is ViewModelBase)) return;
            if (e.ScrollY >= 0)
            {
                // Example: recorded 0, an event at 45 sets scrolling down and records 45; a
                // following 60 differs by 15 and changes nothing; a drop to 10 (−35) sets
                // scrolling up.
                if (e.ScrollY - _previousYScroll >= 30)
                {

                    ((ViewModelBase)this.BindingContext).IsScrollingUp = false;
                    ((ViewModelBase)this.BindingContext).IsScrollingDown = true;
                    ((ViewModelBase)this.BindingContext).IsAtTopScroll = true;
                    _previousYScroll = e.ScrollY;
                }
                else
                if (e.ScrollY - _previousYScroll <= -30)
                {
                    ((ViewModelBase)this.BindingContext).IsScrollingUp = true;
                    ((ViewModelBase)this.BindingContext).IsScrollingDown = false;
                    ((ViewModelBase)this.BindingContext).IsAtTopScroll = false;
                    _previousYScroll = e.ScrollY;
                }
                if (e.ScrollY == 0)
                {
                    ((ViewModelBase)this.BindingContext).IsAtTopScroll = true;
                }
            }
        }

        #endregion
    }
}
