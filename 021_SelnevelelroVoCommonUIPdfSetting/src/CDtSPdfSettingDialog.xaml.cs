/*
 * Shows a modal dialog for editing SPdf settings, bound to a working instance built from the
 * caller's data by CopyToSettingData. The public constructors both feed the three-argument one,
 * passing either an owner Window or a native owner handle and leaving the other as null or
 * IntPtr.Zero. OK sets DialogResult to true, the hiding ShowDialog logs and returns that result,
 * and the caller then reads SPdfSettingsData.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog {

	/// <summary>
	/// Interaction logic for CDtSPdfSettingDialog.xaml
	/// </summary>
	public partial class CDtSPdfSettingDialog : Window {
		/// <summary>
		/// Working settings instance and DataContext of the window; set once in the constructor and
		/// never null afterwards, since a null argument aborts construction.
		/// </summary>
		private CDtSPdfSettingsData m_sPdfSettingsData;

		/// <summary>
		/// SPdfSettingsData
		/// </summary>
		public CDtSPdfSettingsData SPdfSettingsData {
			get {
				return m_sPdfSettingsData;
			}
		}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="i_ownerWindow"></param>
		/// <param name="i_sPdfSettingsData"></param>
		public CDtSPdfSettingDialog(Window i_ownerWindow, CDtSPdfSettingsData i_sPdfSettingsData) : this(i_ownerWindow, IntPtr.Zero, i_sPdfSettingsData) {}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="i_ownerWindowHandle"></param>
		/// <param name="i_sPdfSettingsData"></param>
		public CDtSPdfSettingDialog(IntPtr i_ownerWindowHandle, CDtSPdfSettingsData i_sPdfSettingsData) : this(null, i_ownerWindowHandle, i_sPdfSettingsData) {}

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="i_sPdfSettingsData"></param>
		public CDtSPdfSettingDialog(Window i_ownerWindow, IntPtr i_ownerWindowHandle, CDtSPdfSettingsData i_sPdfSettingsData) {
			try {
				if (i_sPdfSettingsData == null) {
					// Thrown inside the try, so callers receive it logged and wrapped in
					// CDtPdfSettingException, not as a bare ArgumentNullException.
					throw new ArgumentNullException("i_sPdfSettingsData");
				}
				// copy sPdfSettingsData instance
				this.m_sPdfSettingsData = i_sPdfSettingsData.CopyToSettingData();
				// DataContext is assigned before InitializeComponent, so bindings declared in XAML
				// meet this instance as soon as they are created.
				this.DataContext = this.m_sPdfSettingsData;

				CDtPdfSettingCommon.InitializeDialog(this, i_ownerWindow, i_ownerWindowHandle);

				InitializeComponent();

				// Must follow InitializeComponent, which creates the named LanguageComboBox field;
				// before that call the field is still null.
				this.LanguageComboBox.Focus();
			} catch (Exception ex) {
				CDtPdfSettingCommon.Logger.LogErrorException(ex);
				throw new CDtPdfSettingException("Failed to initialize CDtSPdfSettingDialog", ex);
			}
		}

		/// <summary>
		/// clickOkButtonEventHandler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void clickOkButtonEventHandler(object sender, RoutedEventArgs e) {
			try {
				CDtPdfSettingCommon.Logger.LogLocalFunctionStart(this.GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());
				// Setting DialogResult ends a modal ShowDialog and becomes its return value; WPF
				// throws InvalidOperationException here when the window was not shown with
				// ShowDialog, which the catch only logs.
				this.DialogResult = true;
				this.Close();
			} catch (InvalidOperationException ex) {
				CDtPdfSettingCommon.Logger.LogErrorException(ex);
			} finally {
				CDtPdfSettingCommon.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(), "DialogResult {0}", this.DialogResult);
			}
		}

		/// <summary>
		/// ShowDialog
		/// </summary>
		/// <returns></returns>
		public new bool? ShowDialog() {
			// Hides Window.ShowDialog with new, so this logging runs only when called through a
			// CDtSPdfSettingDialog reference; if base.ShowDialog throws, the finally still logs
			// and the exception propagates.
			bool? dialogResult = null;
			try {
				CDtPdfSettingCommon.Logger.LogFunctionStart(this.GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName());

				dialogResult = base.ShowDialog();

			} finally {
				CDtPdfSettingCommon.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);
				CDtPdfSettingCommon.Logger.LogFunctionEnd(this.GetType().Name + "." + iW.Common.Library.Log.CIwLogger.GetMethodName(), "dialogResult[{0}]", dialogResult);
			}

			return dialogResult;
		}
	}
}
