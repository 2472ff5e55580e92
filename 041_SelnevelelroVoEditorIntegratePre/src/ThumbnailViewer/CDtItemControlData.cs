/*
 * Bindable data for one thumbnail item: name, icon image, selection state and numeric ID. Each
 * setter stores the new value only when it differs from the current one, then raises
 * PropertyChanged with the matching PROPERTY_NAME_ constant. As a result, bound WPF controls
 * refresh once per real change, and assigning the same value again raises nothing. The same
 * constants build the ToString text, so logged labels match the names sent in notifications.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Media;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer {
    /// <summary>Thumbnail item control data class</summary>
    public class CDtItemControlData : INotifyPropertyChanged {
        #region Field
        /// <summary>Property name of Name</summary>
        public static readonly string PROPERTY_NAME_NAME = "Name";
        /// <summary>Property name of IconSource</summary>
        public static readonly string PROPERTY_NAME_ICON_SOURCE = "IconSource";
        /// <summary>Property name of Selected</summary>
        public static readonly string PROPERTY_NAME_SELECTED = "Selected";
        /// <summary>Property name of ID</summary>
        public static readonly string PROPERTY_NAME_ID = "ID";

        private string _name;
        private ImageSource _iconSource;
        private bool _selected;
        private int _ID;
        #endregion

        #region constructor

        /// <summary>constructor</summary>
        public CDtItemControlData() {
        }
        #endregion

        #region INotifyPropertyChanged

        /// <summary>Notify the property change</summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region override method

        /// <summary>toString</summary>
        /// <returns>String</returns>
        public override string ToString() {
            return string.Format( CultureInfo.CurrentCulture
                , "base:{0}," + PROPERTY_NAME_NAME + ":{1}," + PROPERTY_NAME_ICON_SOURCE + ":{2}," + PROPERTY_NAME_SELECTED + ":{3}," + PROPERTY_NAME_ID + ":{4}"
                , base.ToString(), Name, IconSource, Selected, ID
            );
        }
        #endregion

        #region method

        /// <summary>Raise event (property change notification)</summary>
        /// <param name="i_info">Change property name</param>
        protected void OnPropertyChanged( String i_info ) {
            // With no subscribers the handler is null and nothing is raised. When there are
            // subscribers, the event is raised synchronously on the setter's thread.
            if( null != PropertyChanged ) {
                PropertyChanged( this, new PropertyChangedEventArgs( i_info ) );
            }
        }
        #endregion

        #region Property

        /// <summary> Gets or sets the name. </summary>
        public String Name {
            get {
                return this._name;
            }
            set {
                // String.Equals compares ordinally and treats two nulls as equal, so setting null
                // over null raises nothing.
                if( false == String.Equals( this._name, value ) ) {
                    this._name = value;
                    OnPropertyChanged( PROPERTY_NAME_NAME );
                }
            }
        }

        /// <summary>Gets or sets the icon source. </summary>
        public System.Windows.Media.ImageSource IconSource {
            get {
                return this._iconSource;
            }
            set {
                // Object.Equals first compares references and then calls the stored image's
                // Equals. A null on only one side counts as a change.
                if( false == ( Object.Equals( this._iconSource, value ) ) ) {
                    this._iconSource = value;
                    this.OnPropertyChanged( CDtItemControlData.PROPERTY_NAME_ICON_SOURCE );
                }
            }
        }

        /// <summary>To be selected gets or sets true. </summary>
        public Boolean Selected {
            get {
                return this._selected;
            }
            set {
                // The bool is boxed for Object.Equals, which still compares by value, so only a
                // change between true and false sends a notification.
                if( false == ( Object.Equals( this._selected, value ) ) ) {
                    this._selected = value;
                    this.OnPropertyChanged( CDtItemControlData.PROPERTY_NAME_SELECTED );
                }
            }
        }

        /// <summary>Gets or sets the item ID. </summary>
        public Int32 ID {
            get {
                return this._ID;
            }
            set {
                // The ID is likewise compared by value after boxing, so assigning the current ID
                // again raises nothing.
                if( false == ( Object.Equals( this._ID, value ) ) ) {
                    this._ID = value;
                    this.OnPropertyChanged( CDtItemControlData.PROPERTY_NAME_ID );
                }
            }
        }
        #endregion
    }
}
