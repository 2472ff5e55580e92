using Selnevel.iW.Common.Library.Log;
namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel {
	#region CDtScanProcessingViewModel

	/// <summary>
	/// The CDtScanProcessingViewModel class.
	/// </summary>
	internal class CDtScanProcessingViewModel : CDtProcessingViewModel {
		#region Constants

		/// <summary>
		/// The log class name prefix.
		/// </summary>
		private const string LOG_CLASS_NAME = "CDtScanProcessingViewModel.";

		#endregion

		#region Properties

		/// <summary>
		/// Gets the scan result.
		/// </summary>
		/// <value>The scan result.</value>
		internal Executor.DtImageScanRunResult ScanResult { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the CDtScanProcessingViewModel class.
		/// </summary>
		/// <remarks>Private constructor to prevent the default constructor without parameters.</remarks>
		private CDtScanProcessingViewModel()
			: base( DtProcessingType.None, null ) {
		}

		/// <summary>
		/// Initializes a new instance of the CDtScanProcessingViewModel class.
		/// </summary>
		/// <param name="i_commonStatusViewModel">The i_commonStatus view model.</param>
		public CDtScanProcessingViewModel( CDtCommonStatusViewModel i_commonStatusViewModel )
			: base( DtProcessingType.ImageScan, i_commonStatusViewModel ) {

			// The name is built before the try, so the finally block always has it for the end
			// log.
			string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName(".ctor");

			try {
				// Only the parameter name is logged as a literal, not the view model's contents.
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
			// Adds nothing to the base text, and ScanResult is not included.
			return base.ToString();
		}

		#endregion

		#region RunAsync Mthods

		/// <summary>
		/// Runs the asynchronous.
		/// </summary>
		/// <param name="i_args">The i_args.</param>
		public void RunAsync( CDtImageScanRunAsyncArgs i_args ) {

			// Starts the scan and returns without waiting. The outcome arrives later through
			// scanCompleteHandler. Progress and cancel are turned off first because this scan
			// offers neither.
			string METHOD_NAME = LOG_CLASS_NAME + CIwLogger.GetMethodName("RunAsync");

			try {
				CDtDefines.Logger.LogFunctionStart( METHOD_NAME, "Argument1 = {0}",
					                                i_args );

				// When scaning, have no progress
				IsSuppportProgress = false;
				// When scaning, can not cancel
				IsSuppportCancel = false;

				// input scan
				CommonStatusViewModel.ScanProcesser.ScanAsync(
					i_args.ScanFiles,
					i_args.IsImportOriginalDocument,
					i_args.ChapterName,
					i_args.DefaultImageSize,
					i_args.ImportImageCompression,
					i_args.ImportImageQFactor,
					CommonStatusViewModel.DocumentViewModel.DocumentModelAccessDisabled,
					CommonStatusViewModel.DeviceSettingsChangeManager,
					scanCompleteHandler );
			}
			finally {
				CDtDefines.Logger.LogFunctionEnd( METHOD_NAME );
			}
		}

		/// <summary>
		/// Scan complete handler.
		/// </summary>
		/// <param name="i_result">The i_result.</param>
		private void scanCompleteHandler( Executor.DtImageScanRunResult i_result ) {
			// This is the only place ScanResult is set, so it stays null until a scan completes.
			// The result is stored just after the process is allowed to end.
			AllowEndProcess = true;
			ScanResult = i_result;
		}

		#endregion
	}

	#endregion
}
