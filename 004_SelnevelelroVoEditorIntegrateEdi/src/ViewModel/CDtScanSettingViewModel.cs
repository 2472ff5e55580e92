using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel {
	#region CDtScanSettingViewModel

	/// <summary>
	/// The CDtScanSettingViewModel class.
	/// </summary>
	internal class CDtScanSettingViewModel : CDtImageViewModelBase {
		#region Constants

		/// <summary>
		///  Log class name prefix
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtScanSettingViewModel.";

		#endregion

		#region Private members

		/// <summary>
		/// The _selected scanner name
		/// </summary>
		private string _selectedScannerName;
		/// <summary>
		/// The _image order
		/// </summary>
		private DtScanImageOrder _imageOrder;
		/// <summary>
		/// The _image rotate
		/// </summary>
		private bool _imageRotate;
		/// <summary>
		/// The _scanner select command
		/// </summary>
		private ICommand _scannerSelectCommand;
		/// <summary>
		/// The _setting command
		/// </summary>
		private ICommand _settingCommand;

		#endregion

		#region Command Properties

		/// <summary>
		/// Gets or sets the name of the selected scanner.
		/// </summary>
		/// <value>The name of the selected scanner.</value>
		public string SelectedScannerName {
			get {
				return _selectedScannerName;
			}
			set {
				// This setter and the two below notify only when the value really differs.
				// Reassigning the same value, as Initialize may do, raises nothing.
				if ( _selectedScannerName != value ) {
					_selectedScannerName = value;
					NotifyPropertyChanged( "SelectedScannerName" );
				}
			}
		}

		/// <summary>
		/// Gets or sets the image order.
		/// </summary>
		/// <value>The image order.</value>
		public DtScanImageOrder ImageOrder {
			get {
				return _imageOrder;
			}
			set {
				if ( _imageOrder != value ) {
					_imageOrder = value;
					NotifyPropertyChanged( "ImageOrder" );
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [image rotate].
		/// </summary>
		/// <value><c>true</c> if [image rotate]; otherwise, <c>false</c>.</value>
		public bool ImageRotate {
			get {
				return _imageRotate;
			}
			set {
				if ( _imageRotate != value ) {
					_imageRotate = value;
					NotifyPropertyChanged( "ImageRotate" );
				}
			}
		}

		/// <summary>
		/// Gets the scanner select command.
		/// </summary>
		/// <value>The scanner select command.</value>
		public ICommand ScannerSelectCommand {
			get {
				if ( _scannerSelectCommand == null ) {
					// Commands are created on first access and reused, so every binding gets the
					// same instance.
					_scannerSelectCommand = CreateCommand(
						new Action<object>( executeScannerSelect ) );
				}

				return _scannerSelectCommand;
			}
		}

		/// <summary>
		/// Gets the setting command.
		/// </summary>
		/// <value>The setting command.</value>
		public ICommand SettingCommand {
			get {
				if ( _settingCommand == null ) {
					// OK is enabled only while a scanner name is chosen; see canExecuteSetting.
					_settingCommand = CreateCommand(
						new Action<object>( executeSetting ),
						new Predicate<object>( canExecuteSetting ) );
				}
				return _settingCommand;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CDtScanSettingViewModel class.
		/// </summary>
		/// <remarks>Private constructor to prevent the default constructor without parameters.</remarks>
		private CDtScanSettingViewModel()
			: base( null ) {
		}

		/// <summary>
		/// Initializes a new instance of the CDtScanSettingViewModel class
		/// </summary>
		/// <param name="i_commonStatusViewModel">Common status view model</param>
		public CDtScanSettingViewModel( CDtCommonStatusViewModel i_commonStatusViewModel )
			: base( i_commonStatusViewModel ) {
			// out log
			string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");

			try {
				CDtDefines.Logger.LogFunctionStart( METHOD_NAME, "Argument1 = {0}",
					                                "i_commonStatusViewModel" );
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd( METHOD_NAME );
			}
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString() {
			// Lists the three user choices after the base text, formatted with the current
			// culture.
			return CIwToStringFormatter.Format(
				System.Globalization.CultureInfo.CurrentCulture,
				"Base", base.ToString(),
				"SelectedScannerName", SelectedScannerName,
				"ImageOrder", ImageOrder,
				"ImageRotate", ImageRotate );
		}

		#endregion

		#region Override Methods

		/// <summary>
		/// Initialize from settings.
		/// </summary>
		public override void Initialize() {
			// out log
			string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName( "Initialize" );

			try {
				CDtDefines.Logger.LogFunctionStart( METHOD_NAME );

				// A new configurator is made on each call, so the view always starts from the
				// stored settings.
				Configuration.CDtScanSettingConfigurator setting = new Configuration.CDtScanSettingConfigurator();

				// get scanner name
				SelectedScannerName = setting.TwainDriverName;
				// get image setting
				ImageOrder = setting.ImageOrder;
				// Only Rotate maps to true; any other stored value shows as unchecked. On save the
				// reverse mapping writes NoRotate for false, so other stored values are not kept.
				ImageRotate = ( setting.ImageRotate == DtScanImageRotate.Rotate ) ? true : false;
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd( METHOD_NAME );
			}
		}

		#endregion

		#region MVVM Command Events

		/// <summary>
		/// Scanner名称選択のExecutedイベントハンドラ
		/// </summary>
		/// <param name="i_parameter">CommandParameter</param>
		private void executeScannerSelect( object i_parameter ) {
			// out log
			string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName( "executeScannerSelect" );

			// Only CDtScanException is caught and shown as a message; other exceptions pass on
			// after the end log.
			try {
				CDtDefines.Logger.LogLocalFunctionStart( METHOD_NAME, "Argument1 = {0}",
					                                     i_parameter );

				// The parameter is expected to be the owning Window; anything else gives null
				// here.
				Window ownerWindow = i_parameter as Window;
				Executor.CDtSelectScanDriver scanDriver = new Executor.CDtSelectScanDriver();
				string driverName = scanDriver.Select( ownerWindow );

				// A null or empty name means nothing was chosen, so the previous selection is
				// kept.
				if ( !String.IsNullOrEmpty( driverName ) ) {
					SelectedScannerName = driverName;
				}
			}
			catch ( Executor.CDtScanException ) {
				// Show scanner driver send error
				Common.CDtMessageBox.ShowMessageBox( "MG_ITE_0185" );
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd( METHOD_NAME );
			}
		}

		/// <summary>
		///  OKボタン選択のExecutedイベントハンドラ
		/// </summary>
		/// <param name="i_parameter">CommandParameter</param>
		private void executeSetting( object i_parameter ) {
			// out log
			string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName( "executeSetting" );
			
			try {
				CDtDefines.Logger.LogLocalFunctionStart( METHOD_NAME, "Argument1 = {0}",
					                                     i_parameter );

				// All three choices are written and saved together. AllowClose is set only after
				// SaveSetting returns, so if saving throws, closing is not allowed.
				Configuration.CDtScanSettingConfigurator setting = new Configuration.CDtScanSettingConfigurator();
				setting.TwainDriverName = SelectedScannerName;
				setting.ImageOrder = ImageOrder;
				setting.ImageRotate = ImageRotate ? DtScanImageRotate.Rotate : DtScanImageRotate.NoRotate;
				setting.SaveSetting();
				AllowClose = true;
			}
			finally {
				CDtDefines.Logger.LogLocalFunctionEnd( METHOD_NAME );
			}
		}

		/// <summary>
		/// OKボタン選択のCanExecuteイベントハンドラ
		/// </summary>
		/// <param name="i_parameter">CommandParameter</param>
		/// <returns>CanExecute(True--Yse/False--No)</returns>
		private bool canExecuteSetting( object i_parameter ) {
			// Only null and empty are rejected, so a name of spaces still enables OK.
			return !String.IsNullOrEmpty( SelectedScannerName );
		}

		#endregion
	}

	#endregion
}
