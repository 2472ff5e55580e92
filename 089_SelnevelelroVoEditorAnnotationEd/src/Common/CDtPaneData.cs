namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Dt pane data
    /// </summary>
    internal class CDtPaneData : INotifyPropertyChanged
    {
        /// <summary>Log Class Name</summary>
        private const string LOG_CLASS_NAME = "CDtPaneData";

        /// <summary>Property Name(Scale)</summary>
        internal const string PROPERTY_NAME_SCALE = "Scale";
        /// <summary>Property Name(PopupMovableArea)</summary>
        internal const string PROPERTY_NAME_POPUPMOVABLEAREA = "PopupMovableArea";
        /// <summary>Property Name(PopupViewArea)</summary>
        internal const string PROPERTY_NAME_POPUPVIEWAREA = "PopupViewArea";
        /// <summary>Property Name(IsHitTestVisible)</summary>
        internal const string PROPERTY_NAME_ISHITTESTVISIBLE = "IsHitTestVisible";

        /// <summary>Scale</summary>
        private double _scale;
        /// <summary>Popuprange that can be moved</summary>
        private Rect _popupMovableArea;
        /// <summary>Popuprange that can be seen</summary>
        private Rect _popupViewArea;
        /// <summary>isHittest</summary>
        private bool _isHitTestVisible;

        /// <summary>Property change notification</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Gets or sets Scale value</summary>
        public double Scale
        {
            get { return this._scale; }
            set
            {
                // Notification fires only on an actual change. Because this is a double comparison
                // and NaN never equals itself, assigning NaN raises the event every time.
                if (this._scale != value)
                {
                    this._scale = value;
                    // The name passed must match the property name exactly, or bindings listening
                    // for this property will not refresh.
                    this.OnPropertyChanged(CDtPaneData.PROPERTY_NAME_SCALE);
                }
            }
        }

        /// <summary>Gets or sets the PopupMovableArea area value</summary>
        public Rect PopupMovableArea
        {
            get { return this._popupMovableArea; }
            set
            {
                // Rect equality compares position and size, so assigning the same area again,
                // including Rect.Empty, raises nothing.
                if (this._popupMovableArea != value)
                {
                    this._popupMovableArea = value;
                    this.OnPropertyChanged(CDtPaneData.PROPERTY_NAME_POPUPMOVABLEAREA);
                }
            }
        }

        /// <summary>Gets or sets the PopupViewArea area</summary>
        public Rect PopupViewArea
        {
            get { return this._popupViewArea; }
            set
            {
                if (this._popupViewArea != value)
                {
                    this._popupViewArea = value;
                    this.OnPropertyChanged(CDtPaneData.PROPERTY_NAME_POPUPVIEWAREA);
                }
            }
        }

        /// <summary>Gets or sets a property value. Controls whether the UIElement can receive hit testing.</summary>
        public bool IsHitTestVisible
        {
            get { return this._isHitTestVisible; }
            set
            {
                if (this._isHitTestVisible != value)
                {
                    this._isHitTestVisible = value;
                    this.OnPropertyChanged(CDtPaneData.PROPERTY_NAME_ISHITTESTVISIBLE);
                }
            }
        }

        /// <summary>Initialise a new instance of the CDtPaneData class.</summary>
        internal CDtPaneData() : this(1)
        {
            // no code
        }

        /// <summary>
        /// Fields are written directly, so construction raises no PropertyChanged. The
        /// parameterless overload passes a scale of 1.
        /// </summary>
        internal CDtPaneData(double i_scale)
        {
            // Set default value
            this._scale = i_scale;
            // Both popup areas stay empty until a caller assigns them.
            this._popupMovableArea = Rect.Empty;
            this._popupViewArea = Rect.Empty;
            // Hit testing is on by default.
            this._isHitTestVisible = true;
        }

        /// <summary>This is a method to convert CDtPaneData into a string.</summary>
        /// <returns>Converted result of string</returns>
        public override string ToString()
        {
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, "Base: {0}, Scale: {1}, PopupMovableArea: {2}, PopupViewArea: {3}, IsHitTestVisible: {4}", base.ToString(), this.Scale, this.PopupMovableArea, this.PopupViewArea, this.IsHitTestVisible);
        }

        /// <summary>Function for PropertyChanged event firing</summary>
        /// <param name="i_information">Name of the changed property</param>
        protected void OnPropertyChanged(string i_information)
        {
            try
            {
                // Log Output(Start Function)
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtPaneData.OnPropertyChanged", "Argument1 = {0}", i_information);

                // PropertyChangedEvent call
                if (this.PropertyChanged != null)
                {
                    // Listeners run synchronously before this method returns. An exception from
                    // one reaches the setter's caller after the end log entry is written.
                    this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
                }
            }
            finally
            {
                // Log Output(End Function)
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPaneData.OnPropertyChanged");
            }
        }
    }
}
