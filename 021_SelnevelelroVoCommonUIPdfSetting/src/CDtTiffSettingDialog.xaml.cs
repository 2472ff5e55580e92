/*
 * Shows a modal dialog for TIFF conversion settings, binding its controls to the settings object
 * the caller passes in, or to a default CDtTiffSettingsData when that argument is null. For the
 * ImagedPdf setting type the constructor retitles the window and hides the compression and
 * annotation controls. OK sets DialogResult to true, while Cancel and every close pass through
 * judgeCloseButtonClicked, which turns a still-unset result into false. The hiding ShowDialog
 * wraps the base call with logging and returns that result.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog {

	/// <summary>
	/// Interaction logic for CDtTiffSettingDialog.xaml
	/// </summary>
	public partial class CDtTiffSettingDialog : Window {
		/// <summary>
		/// Holds the same reference the caller passed, not a copy, so the bindings act on the
		/// caller's own object; after construction it is never null.
		/// </summary>
		private CDtTiffSettingsData m_tiffSettingData;

		/// <summary>
		/// TIFF setting data.
		/// </summary>
		public CDtTiffSettingsData TiffSettingData {
			get {
				return this.m_tiffSettingData;
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="i_ownerWindow">owner window</param>
		public CDtTiffSettingDialog(Window i_ownerWindow, CDtTiffSettingsData i_tiffSettingsData) : this(i_ownerWindow, IntPtr.Zero, i_tiffSettingsData) { }

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="i_ownerWindowHandle"></param>
		/// <param name="i_tiffSettingsData"></param>
		public CDtTiffSettingDialog(IntPtr i_ownerWindowHandle, CDtTiffSettingsData i_tiffSettingsData) : this(null, i_ownerWindowHandle, i_tiffSettingsData) { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="i_ownerWindow">owner window</param>
		private CDtTiffSettingDialog(Window i_ownerWindow, IntPtr i_ownerWindowHandle, CDtTiffSettingsData i_tiffSettingsData) {
			try {
				CDtPdfSettingCommon.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
							"i_ownerWindow {0}, i_ownerWindowHandle {1}, i_tiffSettingsData {2}", i_ownerWindow, i_ownerWindowHandle, i_tiffSettingsData);

				// Owner setup runs before InitializeComponent and before the data is attached; the
				// public constructors pass null or IntPtr.Zero for whichever owner form they lack.
				CDtPdfSettingCommon.InitializeDialog(this, i_ownerWindow, i_ownerWindowHandle);

				InitializeComponent();

				// Hold TIFF setting instance.
				this.m_tiffSettingData = i_tiffSettingsData;

				if (this.m_tiffSettingData != null) {
					// This check must come after InitializeComponent, because the controls it
					// hides are named fields that call creates.
					if (this.m_tiffSettingData.SettingType == DtTiffSettingType.ImagedPdf) // if PDF settings, change UI
					{
						// TryFindResource gives null for a missing key and the as cast gives null
						// for a non-string resource, so a bad key leaves a null title rather than
						// throwing here.
						this.Title = Application.Current.TryFindResource("GL_FLV_0041_0028") as string;
						// DPIのみ
						this.m_compressionSettingsLabel.Visibility = Visibility.Collapsed;
						this.m_compressionSettingsComboBox.Visibility = Visibility.Collapsed;
						this.m_isDrawAnnotationCheckBox.Visibility = Visibility.Collapsed;
						this.m_isDrawAnnotationTextBlock.Visibility = Visibility.Collapsed;
					}
				} else {
					// A null argument yields a default-constructed settings object, so
					// TiffSettingData never returns null to the caller.
					this.m_tiffSettingData = new CDtTiffSettingsData();
				}
				// Assigned only once the instance is settled, so bindings see the defaulted object
				// when the argument was null.
				this.DataContext = this.m_tiffSettingData;

				this.m_colorSettingsComboBox.Focus();
			} catch (Exception ex) {
				CDtPdfSettingCommon.Logger.LogErrorException(ex);
				throw new CDtPdfSettingException("Failed to initialize CDtTiffSettingDialog", ex);
			} finally {
				CDtPdfSettingCommon.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// windowClosingEventHandler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void windowClosingEventHandler(object sender, CancelEventArgs e) {
			// Runs for every close, including the one OK triggers; by then OK has already set the
			// result to true, which stays untouched.
			judgeCloseButtonClicked();
		}

		/// <summary>
		/// clickCancelButtonEventHandler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void clickCancelButtonEventHandler(object sender, RoutedEventArgs e) {
			// With no result set yet this assigns false, which on a modal window also closes it,
			// so no explicit Close is needed.
			judgeCloseButtonClicked();
		}

		/// <summary>
		/// clickOkButtonEventHandler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void clickOkButtonEventHandler(object sender, RoutedEventArgs e) {
			try {
				CDtPdfSettingCommon.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				// The close raises windowClosingEventHandler, which finds true already set and
				// keeps it.
				this.DialogResult = true;
				this.Close();
			} catch (InvalidOperationException ex) {
				CDtPdfSettingCommon.Logger.LogErrorException(ex);
			} finally {
				CDtPdfSettingCommon.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "DialogResult {0}", this.DialogResult);
			}
		}

		/// <summary>
		/// This method ShowDialog.
		/// </summary>
		/// <returns>Result of executing dialog.</returns>
		public new bool? ShowDialog() {
			bool? dialogResult = null;

			try {
				CDtPdfSettingCommon.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
				dialogResult = base.ShowDialog();
			} finally {
				CDtPdfSettingCommon.Logger.LogCommand(false, this.ToString(), "DialogResult[{0}]", this.DialogResult);
				CDtPdfSettingCommon.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "dialogResult[{0}]", dialogResult);
			}

			return dialogResult;
		}

		/// <summary>
		/// Judge close window.
		/// </summary>
		private void judgeCloseButtonClicked() {
			// Example: closing by the title bar without pressing a button leaves DialogResult
			// null, so it becomes false and ShowDialog returns false instead of null.
			if (this.DialogResult == null) {
				this.DialogResult = false;
			}
		}
	}
}
