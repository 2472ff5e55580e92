using System;

namespace Selnevel.elroVo.CommonUI.PdfSettingDialog {

	/// <summary>
	/// Password dialog type.
	/// </summary>
	public enum DtInputPasswordDialogType {
		None,
		EditDocumentPassword
	}

	/// <summary>
	/// Password dialog type.
	/// </summary>
	public enum DtOutputPasswordDialogType
	{
		None,
		OpenDocumentPassword
	}

	/// <summary>
	/// Type of Tiff conversion demand.
	/// </summary>
	public enum DtTiffConvertType
	{
		None,				// None
		OneDocumentToOneTiff,		// To multi Tiff
		AllDocumentToOneTiff		// To single Tiff
	}

	/// <summary>
	/// Pdf Convert Type.
	/// </summary>
	public enum DtPdfConvertType {
		/// <summary>
		/// None is zero, the default value of an unset field of this type.
		/// </summary>
		None,						// None
		Detail,
		HighCompression,
		Searchable,
		Password,
	}

	/// <summary>
	/// Pdf Compression Settings.
	/// </summary>
	public enum DtPdfCompressionSettings {
		None,						// None
		FavorImageQuality,			// 画質重視
		FavorFileSize,				// ファイルサイズ重視
		ImageQualityEditViewpoint,	// 認識品質重視(文字を認識する場合)
	}

	/// <summary>
	/// Tiff Dpi Setttings.
	/// </summary>
	public enum DtTiffDpiSettingType
	{
		None = 0,					// None
		/// <summary>
		/// Each value equals its resolution, so a cast gives the dpi directly. For example,
		/// (int)Dpi300 is 300, and None is 0.
		/// </summary>
		Dpi72 = 72,					// 72dpi
		Dpi96 = 96,					// 96dpi
		Dpi150 = 150,				// 150dpi
		Dpi200 = 200,				// 200dpi
		Dpi300 = 300,				// 300dpi
		Dpi400 = 400,				// 400dpi
		Dpi600 = 600				// 600dpi
	}

	/// <summary>
	/// Result of PDF password check.
	/// </summary>
	public enum DtPdfPasswordCheckResult {
		None,						// None
		Success,					// Success
		Cancel,						// Cancel
		ErrorSetEitherPassword,		// Either of passwords are not set. 
		ErrorOpenPassword,			// Open password is not correct.
		ErrorOwnerPassword			// Owner password is not correct.
	}

	/// <summary>
	/// Type of TIFF setting.
	/// </summary>
	public enum DtTiffSettingType {
		/// <summary>
		/// Only ImagedPdf changes the layout of CDtTiffSettingDialog. Every other member gets the
		/// full set of controls.
		/// </summary>
		None,				// None
		TiffConvert,				// TIFF convert settings
		ImagedPdf,					// Imaged PDF settings
		MaskImagedPdf,				// Mask Imaged PDF settings
		Simple,						// PDF settings with the simple item set (export)
		Detailed,					// PDF settings with the detailed item set

		/// <summary>
		/// PDF settings with part of the items (auto-execution folder)
		/// </summary>
		PartialData,

		/// <summary>
		/// PDF settings with the required items only (fallback defaults)
		/// </summary>
		RequiredItem,
	}

	/// <summary>
	/// Type of SPdf convert.
	/// </summary>
	public enum DtSPdfConvertType
	{
		None,		// None
		Scan,		// SPdf convert (scan)
		Easy		// SPdf convert (easy)
	}
}
