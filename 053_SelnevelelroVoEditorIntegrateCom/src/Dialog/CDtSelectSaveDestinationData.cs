using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog {

    /// <summary>
    /// Class for binding save destination screen
    /// </summary>
    public class CDtSelectSaveDestinationData : INotifyPropertyChanged {
        //save destination 
        public static readonly string PROPERTY_NAME_SAVE_DESTINATION = "SaveDestination";

        /// <summary>
        /// "Save Destination" selection type
        /// </summary>
        private DtSaveDestination _saveDestination;

        /// <summary>
        /// Raised by SaveDestination so that WPF bindings refresh.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1003",
            Justification = "Need event use.")]
        /// <summary>
        /// PropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// constructor
        /// </summary>
        public CDtSelectSaveDestinationData() {
        }

        /// <summary>
        /// For debugging
        /// </summary>
        /// <returns>Debugging information for this object</returns>
        public override string ToString() {
            return string.Format(CultureInfo.CurrentCulture,
                PROPERTY_NAME_SAVE_DESTINATION + ": {0} ", this._saveDestination); //#3101
        }

        /// <summary>
        /// Event start processing after notice was completed the of PropertyChange 
        /// </summary>
        /// <param name="i_information">Value to notify</param>
        protected void OnPropertyChanged(String i_information) {
            // With no subscriber the notification is skipped.
            if (null != this.PropertyChanged) {
                this.PropertyChanged( this,
                    new PropertyChangedEventArgs( i_information ) );
            }
        }

        /// <summary>
        /// property from the "Save Destination" selection type
        /// </summary>
        public DtSaveDestination SaveDestination {
            get {
                return _saveDestination;
            }
            set {
                // object.Equals on the boxed enums compares their values. Assigning the current
                // value raises no event.
                if ( !object.Equals( _saveDestination , value ) ) {
                    _saveDestination = value;
                    // This name must match the property name, because WPF bindings look it up by
                    // that string.
                    this.OnPropertyChanged( PROPERTY_NAME_SAVE_DESTINATION );
                }
            }
        }
    }
}
