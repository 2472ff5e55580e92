using Selnevel.elroVo.CommonUI.MVVMToolKit;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.SettingDialog
{
    /// <summary>
    /// CDtOOXmlSettingDialog.xaml.
    /// </summary>
    public partial class CDtOOXmlSettingDialog : Window
    {
        #region Private member variables.

        /// <summary>
        /// OOXml settings data shown in the dialog.
        /// </summary>
        private CDtOOXmlSettingsData m_ooxmlSettingsData;

        /// <summary>
        /// Log class name.
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtOOXmlSettingDialog";

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the OOXml setting.
        /// </summary>
        /// <value>
        /// The OOXml setting.
        /// </value>
        public CDtOOXmlSettingsData OOXmlSettingsData
        {
            get
            {
                return m_ooxmlSettingsData;
            }
        }
        #endregion

        #region Ctorの定義

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtOOXmlSettingDialog" /> class.
        /// </summary>
        /// <param name="i_ownerWindow"> i_ownerWindow.</param>
        /// <param name="i_ooxmlSettingsData"> i_ooxmlSettingsData.</param>
        public CDtOOXmlSettingDialog(Window i_ownerWindow, CDtOOXmlSettingsData i_ooxmlSettingsData)
            : this(i_ownerWindow, IntPtr.Zero, i_ooxmlSettingsData)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtOOXmlSettingDialog" /> class.
        /// </summary>
        /// <param name="i_ownerWindowHandle">IntPtr.</param>
        /// <param name="i_ooxmlSettingsData"> i_ooxmlSettingsData.</param>
        public CDtOOXmlSettingDialog(IntPtr i_ownerWindowHandle, CDtOOXmlSettingsData i_ooxmlSettingsData)
            : this(null, i_ownerWindowHandle, i_ooxmlSettingsData)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CDtOOXmlSettingDialog" /> class.
        /// </summary>
        /// <param name="i_ownerWindow">Window.</param>
        /// <param name="i_ownerWindowHandle">i_ownerWindowHandle.</param>
        /// <param name="i_ooxmlSettingsData">CDtOOXmlSettingsData.</param>
        public CDtOOXmlSettingDialog(Window i_ownerWindow, IntPtr i_ownerWindowHandle, CDtOOXmlSettingsData i_ooxmlSettingsData)
        {
            try
            {
                // The dialog edits a clone, so the caller's data changes only if the caller reads
                // OOXmlSettingsData after the dialog returns true. Cancel leaves the original
                // untouched. Any failure here, including a null argument, is rethrown as
                // CDtOOXmlSettingException.
                if (i_ooxmlSettingsData == null)
                {
                    throw new ArgumentNullException("i_ooxmlSettingsData");
                }

                // Clone the data.
                m_ooxmlSettingsData = i_ooxmlSettingsData.Clone();

                // Set the `DataContext` instance referred by nearest data context.
                this.DataContext = m_ooxmlSettingsData;

                // Initialize the dialog.
                CDtSettingCommon.InitializeDialog(this, i_ownerWindow, i_ownerWindowHandle);

                // Initialize Component.
                InitializeComponent();

                LanguageComboBox.Focus();
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw new CDtOOXmlSettingException("Failed to initialize CDtOOXmlSettingDialog", ex);
            }
        }

        #endregion

        #region Control Events

        /// <summary>
        /// clickOkButton process.
        /// </summary>
        /// <param name="sender">System disposes service.</param>
        /// <param name="e">System object.</param>
        private void clickOkButtonEventHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // For a window shown with ShowDialog, setting DialogResult also closes it. Setting
                // it on a window not shown modally throws InvalidOperationException, which is only
                // logged here.
                DialogResult = true;
  
                Close();
            }
            catch (InvalidOperationException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "DialogResult {0}", DialogResult);
            }
        }
        #endregion

        #region Public Member Methods.

        /// <summary>
        /// Setting dialog show dialog.
        /// </summary>
        /// <returns>DialogResult.</returns>
        public new bool? ShowDialog()
        {
            // This hides Window.ShowDialog instead of overriding it, so the logging runs only when
            // the call is made through a CDtOOXmlSettingDialog reference. The finally block logs
            // even when base.ShowDialog throws.
            bool? result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + ".ShowDialog");

                result = base.ShowDialog();
            }
            finally
            {
                CDtDefines.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", DialogResult);
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + ".ShowDialog", "Return = {0}", result);
            }

            return result;
        }
        #endregion
    }
}
