namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Controls
{
    using System.ComponentModel;
    using System.Windows.Input;

    /// <summary>
    /// Base of the data bound to a ribbon control (gallery, gallery category and gallery item):
    /// the label, tool tip, visibility and command that the control shows, with change notices.
    /// </summary>
    public class CDtControlData : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>label</summary>
        private string _label;

        /// <summary>tool tip title</summary>
        private string _toolTipTitle;

        /// <summary>visible (shown until set otherwise)</summary>
        private bool _isVisible = true;

        /// <summary>command</summary>
        private ICommand _command;

        #endregion

        #region Events

        /// <summary>
        /// property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets label
        /// </summary>
        public string Label {
            get {
                return this._label;
            }
            set {
                if (this._label != value) {
                    this._label = value;
                    this.NotifyPropertyChanged("Label");
                }
            }
        }

        /// <summary>
        /// Gets or sets tool tip title
        /// </summary>
        public string ToolTipTitle {
            get {
                return this._toolTipTitle;
            }
            set {
                if (this._toolTipTitle != value) {
                    this._toolTipTitle = value;
                    this.NotifyPropertyChanged("ToolTipTitle");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the control is visible
        /// </summary>
        public bool IsVisible {
            get {
                return this._isVisible;
            }
            set {
                if (this._isVisible != value) {
                    this._isVisible = value;
                    this.NotifyPropertyChanged("IsVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets command
        /// </summary>
        public ICommand Command {
            get {
                return this._command;
            }
            set {
                if (this._command != value) {
                    this._command = value;
                    this.NotifyPropertyChanged("Command");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Raises PropertyChanged for the given property.
        /// </summary>
        /// <param name="i_propertyName">property name</param>
        protected void NotifyPropertyChanged(string i_propertyName) {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null) {
                handler(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        #endregion
    }
}
