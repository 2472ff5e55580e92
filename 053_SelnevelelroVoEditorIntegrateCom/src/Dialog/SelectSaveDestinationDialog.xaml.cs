using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using DtCommonDefines = Selnevel.elroVo.Editor.Integrate.Common.CDtCommonDefines;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog {

    /// <summary>
    /// "Select save destination" screen local class
    /// </summary>
    public partial class CDtSelectSaveDestinationDialog {

        /// <summary>
        /// Save destinations to display
        /// </summary>
        private Collection<DtSaveDestination> m_SaveDestinationVisibleList;

        /// <summary>
        /// Save destination focused by default
        /// </summary>
        private DtSaveDestination m_DefaultFocusSaveDestination;

        /// <summary>
        /// Data stored in a window
        /// </summary>
        private CDtSelectSaveDestinationData _data;

        /// <summary>
        /// more strict null check by FxCop is done for this function
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062",
            Justification = "This parameter is binding objects of XAML, can not be null.")]

        /// <summary>
        /// Constructor
        /// </summary>
        internal CDtSelectSaveDestinationDialog(
            Window i_owner , Collection<DtSaveDestination> saveDestList , DtSaveDestination defaultFocus) {
            // The list and default focus are only stored here and applied in window_Loaded. A null
            // list is accepted and replaced there.
            this.m_SaveDestinationVisibleList = saveDestList;
            this.m_DefaultFocusSaveDestination = defaultFocus;
            this._data = new CDtSelectSaveDestinationData();
            this.InitializeComponent();
            // Owner is set before the window is shown, which WPF requires, and window_Loaded
            // places the dialog relative to it.
            this.Owner = i_owner;
        }

        /// <summary>
        /// For debugging
        /// </summary>
        /// <returns>Debugging information for this object</returns>
        public override string ToString() {
            return string.Format(CultureInfo.CurrentCulture,
                "Base: {0}", base.ToString()); //#3101
        }

        /// <summary>
        /// Data stored in a window
        /// </summary>
        public CDtSelectSaveDestinationData Data {
            get {
                return this._data;
            }
            // window_Loaded writes the default destination into whichever instance is set at that
            // moment. A replacement must be assigned before the window loads, and null makes
            // window_Loaded throw.
            set {
                this._data = value;
            }
        }

        #region private method

        [ SuppressMessage( "Microsoft.Design" , "CA1062" , Justification = "This parameter is binding objects of XAML." ) ]
        /// <summary>
        /// OK button event handler
        /// </summary>
        /// <param name="i_sender">Object of the event occurrence source</param>
        /// <param name="io_e">Data regarding the executed event</param>
        private void button_OK_Click(object i_sender, RoutedEventArgs io_e) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}", new object[] { i_sender , io_e });

                // The manager reads Data only when DialogResult is true. Any other close makes it
                // return None.
                this.DialogResult = true;
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method to convert from save destination classification to RadioButton child object
        /// </summary>
        /// <param name="saveDest">save destination classification</param>
        /// <returns>RadioButton child object</returns>
        private RadioButton convSaveDestinationRadio(DtSaveDestination saveDest) {
            // Only Cabinet, FileSystem and Therefore map to a button. Any other value, such as
            // None, returns null, and every caller uses the result without a null check.
            RadioButton radio = null;
            switch (saveDest) {
                case DtSaveDestination.Cabinet:
                    radio = this.CabinetRadio;
                    break;
                case DtSaveDestination.FileSystem:
                    radio = this.FileSystemRadio;
                    break;
                case DtSaveDestination.Therefore:
                    radio = this.ThereforeRadio;
                    break;
                default:
                    CDtDefines.Logger.LogError(string.Empty);
                    break;
            }

            return radio;
        }

        /// <summary>
        /// Methods called when the window is loaded
        /// </summary>
        /// <param name="sender">object which the event was occurred</param>
        /// <param name="e">object of the event</param>
        private void window_Loaded(object sender, RoutedEventArgs e) {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name,
                "Argument1 = {0} : Argument2 = {1}", new object[] { sender , e });

                // The window is displayed when the center of the window does not overlap with the main window
                CDtCommonUIControlsUtility.SetWindowStartupLocation(this, this.Owner);

                //null check
                if ( this.m_SaveDestinationVisibleList == null ) {
                    // Replaced with an empty list so that the empty-list fallback below applies.
                    CDtDefines.Logger.LogError("m_SaveDestinationVisibleList is null");
                    this.m_SaveDestinationVisibleList = new Collection<DtSaveDestination>();
                }

                //if destination list count = 0, Cabinet and FileSystem are displayed.
                if ( this.m_SaveDestinationVisibleList.Count == 0 ) {
                    // Standard edition falls back to Cabinet and FileSystem with Cabinet focused.
                    // Other editions fall back to FileSystem alone. Either way the default focus
                    // passed in is overwritten. The list is the caller's own instance, so it sees
                    // these additions.
                    CDtDefines.Logger.LogError("m_SaveDestinationVisibleList.Count = 0");
                    //Edit of the default setting of the combination of focus / default Add.
                    if ( DtCommonDefines.IsStandardEdition ) {
                        m_SaveDestinationVisibleList.Add( DtSaveDestination.Cabinet );
                        m_DefaultFocusSaveDestination = DtSaveDestination.Cabinet;
                    } else {
                        m_DefaultFocusSaveDestination = DtSaveDestination.FileSystem;
                    }
                    m_SaveDestinationVisibleList.Add(DtSaveDestination.FileSystem);
                }

                //Initial display to be invisible
                this.convSaveDestinationRadio(DtSaveDestination.Cabinet).Visibility = Visibility.Collapsed;
                // All three buttons are collapsed first, so only listed destinations end up
                // visible. Duplicate entries are harmless.
                this.convSaveDestinationRadio(DtSaveDestination.FileSystem).Visibility = Visibility.Collapsed;
                this.convSaveDestinationRadio(DtSaveDestination.Therefore).Visibility = Visibility.Collapsed;

                //If the list is included, set to display ok.
                foreach ( DtSaveDestination saveDest in this.m_SaveDestinationVisibleList ) {
                    // Each entry must map to a button, or this line throws.
                    this.convSaveDestinationRadio(saveDest).Visibility = Visibility.Visible;
                }

                //set default checked value
                this.Data.SaveDestination = this.m_DefaultFocusSaveDestination;

                //focus
                Keyboard.Focus(this.convSaveDestinationRadio(this.m_DefaultFocusSaveDestination));
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(
                this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
