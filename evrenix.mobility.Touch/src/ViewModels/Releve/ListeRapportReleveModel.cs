/*
 * Holds one meter-reading report as a list of ReleveCompteurViewModel rows, plus the report's
 * label, comment, id and dao.RapportReleve. It raises PropertyChanged only for the IsDeletable and
 * IsSignable flags, so a grouped view can bind to both the rows and the report's state.
 */
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace evrenix.mobility.Touch.ViewModels.Releve
{
    /// <summary>
    /// Because it derives from List, adding or removing rows raises no change event here.
    /// </summary>
    public class ListeRapportReleveModel :  List<ReleveCompteurViewModel>, INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        #region INotifyPropertyChanged membersDescripton HelperRDC
        public String Libelle { get; set; }

        public String Commentaire { get; set; }

        public String Id { get; set; }
        
        public dao.RapportReleve Rapport { get; set; }
        private bool _isDeletable = false;
        public bool IsDeletable { get { return _isDeletable; } set
            {
                // The equality check skips the event when the same value is set again.
                if (value!=_isDeletable)
                {
                    _isDeletable = value;
                    NotifyPropertyChanged("IsDeletable");
                }
            } }
        private bool _isSignable = false;
        public bool IsSignable { get { return _isSignable; } set
            {
                if (value!=_isSignable)
                {
                    _isSignable = value;
                    NotifyPropertyChanged("IsSignable");
                }
            } }
        /// <summary>
        /// This is a plain auto-property, so changing it raises no PropertyChanged event.
        /// </summary>
        public bool CanAddReleve { get; set; } = false;
        /// <summary>
        /// Returns this same instance, so changes made through Releves change this list.
        /// </summary>
        public List<ReleveCompteurViewModel> Releves { get{ return this; } }
        #endregion
        protected void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            // Copying the handler to a local first means a handler removed after the null check is
            // still invoked safely.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
		#region INotifyPropertyChanged Members
		/// <summary>
		/// Notifies the changed property.
		/// </summary>
		/// <param name="propertyName">Property name.</param>
		private void NotifyPropertyChanged([CallerMemberName] String propertyName = "")
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#endregion
	}
}
