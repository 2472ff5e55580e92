namespace Selnevel.elroVo.Writer.Import.InternalClasses.SelectDocument
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    using Selnevel.elroVo.Writer.Import.Common.Utilities;
    using Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses;

    /// <summary>
    /// Change notices are raised only for GuidanceMessage, DocumentName and IsHideDialog, and only
    /// when the value differs. SelectedBinderEditorData raises none. The list notifies through
    /// ObservableCollection on Add and Clear.
    /// </summary>
    public class CDtSelectDocumentData : INotifyPropertyChanged
    {
        #region Constant variables.

        /// <summary>
        /// Property name for IsHideDialog.
        /// </summary>
        public static readonly string PROPERTY_NAME_IS_HIDE_DIALOG = "IsHideDialog";

        #endregion

        #region Private member variables.

        /// <summary>
        /// Attribute to hold GuidanceMessage.
        /// </summary>
        private readonly string PROPERTY_NAME_GUIDANCE_MESSAGE = "GuidanceMessage";

        /// <summary>
        /// Attribute to hold DocumentName.
        /// </summary>
        private readonly string PROPERTY_NAME_DOCUMENT_NAME = "DocumentName";

        /// <summary>
        /// Binder editor data binding information.
        /// </summary>
        private ObservableCollection<CDtBinderEditorData> _binderEditorDataListData;

        /// <summary>
        /// Hide import dialog or not.
        /// </summary>
        private bool _isHideDialog;

        /// <summary>
        /// hold the guidance message.
        /// </summary>
        private string _guidanceMessage = string.Empty;

        /// <summary>
        /// hold the document name.
        /// </summary>
        private string _documentName = string.Empty;

        #endregion

        #region Public members.

        /// <summary>
        /// OnPropertyChanged event handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a guidance message.
        /// </summary>
        public string GuidanceMessage
        {
            get
            {
                return this._guidanceMessage;
            }

            set
            {
                // The comparison uses the current culture, so a string that culture treats as
                // equal leaves the old value in place. Null sorts before any string, so changing
                // between null and empty raises a notice.
                if (string.Compare(value, this._guidanceMessage, StringComparison.CurrentCulture) != 0)
                {
                    this._guidanceMessage = value;
                    // The notified name must equal the property name, or the WPF bindings on the
                    // dialog will not refresh.
                    this.notifyPropertyChanged(this.PROPERTY_NAME_GUIDANCE_MESSAGE);
                }
            }
        }

        /// <summary>
        /// Gets or sets a document name.
        /// </summary>
        public string DocumentName
        {
            get
            {
                return this._documentName;
            }

            set
            {
                if (string.Compare(value, this._documentName, StringComparison.CurrentCulture) != 0)
                {
                    this._documentName = value;
                    this.notifyPropertyChanged(this.PROPERTY_NAME_DOCUMENT_NAME);
                }
            }
        }

        /// <summary>
        /// Gets a binder editor data binding information.
        /// </summary>
        public ObservableCollection<CDtBinderEditorData> BinderEditorDataListData
        {
            get
            {
                return this._binderEditorDataListData;
            }
        }

        /// <summary>
        /// Gets or sets a hide import dialog or not.
        /// </summary>
        public bool IsHideDialog
        {
            get
            {
                return this._isHideDialog;
            }

            set
            {
                // For bool this is the same as a value comparison, so setting the stored value
                // again raises no notice.
                if (!object.Equals(value, this._isHideDialog))
                {
                    this._isHideDialog = value;
                    this.notifyPropertyChanged(PROPERTY_NAME_IS_HIDE_DIALOG);
                }
            }
        }

        /// <summary>
        /// Gets or sets a current select BinderEditor data.
        /// </summary>
        public CDtBinderEditorData SelectedBinderEditorData { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CDtSelectDocumentData class.
        /// </summary>
        public CDtSelectDocumentData()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Create initial data.
                this._binderEditorDataListData = new ObservableCollection<CDtBinderEditorData>();
                // The selection starts as an empty entry, not null. CreateBinderEditorDataList
                // replaces it or clears it.
                this.SelectedBinderEditorData = new CDtBinderEditorData();
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion

        #region Public functions.

        /// <summary>
        /// Output a current value of the member variables in this class.
        /// </summary>
        /// <returns>Return the string that represents the current object.</returns>
        public override string ToString()
        {
            return string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                "Base : {0} BinderEditorDataListData : {1} SelectedBinderEditorData : {2}" +
                "GuidanceMessage : {3} DocumentName : {4}",
                base.ToString(),
                this.BinderEditorDataListData,
                this.SelectedBinderEditorData,
                this.GuidanceMessage,
                this.DocumentName);
        }

        #endregion

        #region Private functions.

        /// <summary>
        /// Notify the property changed event was occurred.
        /// </summary>
        /// <param name="i_info">The property name that changed.</param>
        private void notifyPropertyChanged(string i_info)
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0}",
                    i_info);

                // Check Attached Event.
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(i_info));
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(
                    this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        #endregion
    }
}
