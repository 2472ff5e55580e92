/*
 * Declares the public interop types of the wrapper: three callback delegate signatures, fixed-size
 * native-layout structs, and enums for options, flags, states and error codes. Each struct uses
 * sequential layout with an explicit Size, so a managed copy reserves as many bytes as the native
 * record even though only one or two fields are named. Any further bytes stay opaque to managed
 * code. Most enum values are implicit sequences, so inserting or reordering a member renumbers
 * every later member.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace Selnevel.iW.Wrapper.CPDFL.Common
{
	/// <summary>
	/// modified is passed by reference, so a handler can write a byte back into the caller's
	/// variable, while devmode and clientData arrive as untyped pointers.
	/// </summary>
	public delegate void BeginPageCallBackHandler(IntPtr devmode, IntPtr clientData, ref byte modified);

	/// <summary>
	/// Unlike the two page handlers, this one returns an int to its invoker, along with an
	/// IW_DALVINIA_FIXED progress value and an untyped data pointer.
	/// </summary>
	public delegate int CallBackFunctionHandler(IW_DALVINIA_FIXED progressRatio, IntPtr dataForCallBackFunction);

	public delegate void EndPageCallBackHandler(IntPtr hdc, IntPtr clientData);

	/// <summary>
	/// UnsafeValueType asks the runtime to apply buffer-overrun checks to instances of this type;
	/// at 208 bytes only the first 8 are named, as digit.
	/// </summary>
	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 208)]
	[NativeCppClass]
	[UnsafeValueType]
	public struct IW_BATES_NUMBER_DATA
	{
		private long digit;
	}

	[NativeCppClass]
	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	public struct IW_BATES_NUMBER_OPTION
	{
		private long batesNumberColor;
	}

	[StructLayout(LayoutKind.Sequential, Size = 48)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_BATES_NUMBER_POSITION
	{
		private long handle;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[CLSCompliant(false)]
	public struct IW_BATES_NUMBER_STATE
	{
		private long batesNumber;
	}

	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	public struct IW_CALLBACK_FUNC_INFO
	{
		private long callbackFunction;
	}

	[StructLayout(LayoutKind.Sequential, Size = 156)]
	[CLSCompliant(false)]
	[UnsafeValueType]
	[NativeCppClass]
	public struct IW_CHAR_STATE
	{
		private int acquirePitch;
	}

	/// <summary>
	/// The int field fills 4 of the 8 bytes; the remaining 4 are reserved but unnamed.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_DALVINIA_FIXED_POINT
	{
		private int correctFacePitch;
	}

	/// <summary>
	/// Only the first int of the 16 bytes is named, leaving 12 bytes reserved for the native
	/// record.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[CLSCompliant(false)]
	[UnsafeValueType]
	[NativeCppClass]
	public struct IW_DALVINIA_FIXED_RECT
	{
		private int copiesDataRange2;
	}

	[NativeCppClass]
	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	public struct IW_COLOR_CONVERSION_SETTINGS
	{
		private long colorConversion;
	}

	[CLSCompliant(false)]
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	public struct IW_COMMON_PRINT_OPTION
	{
		private long manualDuplexPrintingParameter;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[CLSCompliant(false)]
	public struct IW_DATE
	{
		private long date;
	}

	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[NativeCppClass]
	[UnsafeValueType]
	public struct IW_DQUAD
	{
		private int tagField;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 96)]
	[CLSCompliant(false)]
	public struct IW_DRAWING_INFO
	{
		private long drawing;
	}

	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 48)]
	[NativeCppClass]
	public struct IW_EMB_FILE_RELATE_INFO
	{
		private long embFileName;
	}

	[StructLayout(LayoutKind.Sequential, Size = 52)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_END_POINT_SETTING
	{
		private int startStyle;
	}

	[StructLayout(LayoutKind.Sequential, Size = 40)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_FLATTEN_INFO
	{
		private int flatten;
	}

	[StructLayout(LayoutKind.Sequential, Size = 72)]
	[CLSCompliant(false)]
	[UnsafeValueType]
	[NativeCppClass]
	public struct IW_GO_TO_E_STATE
	{
		private long documentGuid;
	}

	[NativeCppClass]
	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 56)]
	[UnsafeValueType]
	public struct IW_GO_TO_R_STATE
	{
		private long destination;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	[CLSCompliant(false)]
	[UnsafeValueType]
	public struct IW_GO_TO_STATE
	{
		private long annotation;
	}

	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_IMAGE_COMPRESSION_SETTINGS
	{
		private long colorImageCompression;
	}

	/// <summary>
	/// The plain, color, gray and mono compression-state records are each 24 bytes, and each names
	/// a different first int.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_IMAGE_COMPRESSION_STATE
	{
		private int sbumpBlurCoefficient;
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_IMAGE_COMPRESSION_STATE_COLOR
	{
		private int size;
	}

	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	public struct IW_IMAGE_COMPRESSION_STATE_GRAY
	{
		private int size1;
	}

	[StructLayout(LayoutKind.Sequential, Size = 24)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_IMAGE_COMPRESSION_STATE_MONO
	{
		private int size2;
	}

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[CLSCompliant(false)]
	[UnsafeValueType]
	[NativeCppClass]
	public struct IW_IMAGE_STATE
	{
		private int convertPolicy;
	}

	[StructLayout(LayoutKind.Sequential, Size = 40)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_INSERT_IMAGE_OPTION
	{
		private long bitsPerComponent;
	}

	/// <summary>
	/// Two longs fill exactly the 16 bytes, so there is no unnamed space in this record.
	/// </summary>
	[CLSCompliant(false)]
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	public struct IW_LAUNCH_STATE
	{
		/// <summary>
		/// This field must stay first and 8 bytes wide, or m_pszFilePath would no longer sit at
		/// offset 8.
		/// </summary>
		private long defaultDirect;

		/// <summary>The file path (wchar_t*) at offset 8; CIwLaunchState frees it.</summary>
		internal long m_pszFilePath;
	}

	[NativeCppClass]
	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 20)]
	public struct IW_MONOLITHIC_IMAGE_OPTION
	{
		private int gradationTableIndex;
	}

	/// <summary>
	/// The single int fills all 4 bytes, so the whole native record is visible here.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	[CLSCompliant(false)]
	[NativeCppClass]
	public struct IW_NAMED_STATE
	{
		private int preferences;
	}

	[CLSCompliant(false)]
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 4)]
	public struct IW_OPTIONAL_CONTENT_DATA
	{
		private int controlValuesDownloadedToOCU;
	}

	/// <summary>
	/// An int names 4 of the 12 bytes; the other 8 are reserved without names.
	/// </summary>
	[CLSCompliant(false)]
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[UnsafeValueType]
	public struct IW_PAGE_RANGE
	{
		private int size;
	}

	[StructLayout(LayoutKind.Sequential, Size = 48)]
	[UnsafeValueType]
	[CLSCompliant(false)]
	[NativeCppClass]
	public struct IW_PATH_STATE
	{
		private int pathPoint;
	}

	[UnsafeValueType]
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_PDFA_CONVERSION_SETTINGS
	{
		private int illegalFilters;
	}

	[CLSCompliant(false)]
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	public struct IW_PDFX_CONVERSION_SETTINGS
	{
		private int colorImagesCompressCount;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 56)]
	[CLSCompliant(false)]
	public struct IW_POST_SCRIPT_OPTION
	{
		private long descriptionForInputPort;
	}

	/// <summary>
	/// At 160 bytes this is the largest record, tied with PrintingInfo, and only its first 8 bytes
	/// are named.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Size = 160)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_PRINTING_INFO
	{
		private long printing;
	}

	[StructLayout(LayoutKind.Sequential, Size = 52)]
	[CLSCompliant(false)]
	[NativeCppClass]
	[UnsafeValueType]
	public struct IW_PRINT_AREA_INFO
	{
		private int outlineThickness;
	}

	[UnsafeValueType]
	[CLSCompliant(false)]
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 40)]
	public struct IW_QUAD_INFO
	{
		private int quadContentsWidth;
	}

	[CLSCompliant(false)]
	[UnsafeValueType]
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 12)]
	public struct IW_RGB
	{
		private int sampleTag;
	}

	[StructLayout(LayoutKind.Sequential, Size = 56)]
	[NativeCppClass]
	[CLSCompliant(false)]
	public struct IW_SIGNATURE_INFO
	{
		private long numOfSignature;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	[CLSCompliant(false)]
	public struct IW_STRING_CONFIG
	{
		private long outscaleFacePitch;
	}

	[NativeCppClass]
	[CLSCompliant(false)]
	[StructLayout(LayoutKind.Sequential, Size = 32)]
	public struct IW_TEXT_STATE
	{
		private long colorConvertPolicy;
	}

	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[CLSCompliant(false)]
	public struct IW_URI_STATE
	{
		private long name;
	}

	/// <summary>
	/// Numbering starts at 1; 0 is All, which the engine takes as every field type when it lists
	/// a page's fields.
	/// </summary>
	public enum IwAcroFieldType
	{
		All = 0,
		AcroFieldButton = 1,
		/// <summary>
		/// Implicit numbering continues from 1, so CheckBox is 2 and Signature ends at 7.
		/// </summary>
		AcroFieldCheckBox,
		AcroFieldRadioButton,
		AcroFieldText,
		AcroFieldListBox,
		AcroFieldComboBox,
		AcroFieldSignature
	}

	/// <summary>
	/// Members count up from AT_GoTo = 0 to AT_RichMediaExecute = 18; AT_Unknown is pinned to -1,
	/// so declaring it last does not shift the others.
	/// </summary>
	public enum IwActionType
	{
		AT_GoTo,
		AT_GoToR,
		AT_GoToE,
		AT_Launch,
		AT_Thread,
		AT_URI,
		AT_Sound,
		AT_Movie,
		AT_Hide,
		AT_Named,
		AT_SubmitForm,
		AT_ResetForm,
		AT_ImportData,
		AT_JavaScript,
		AT_SetOCGState,
		AT_Rendition,
		AT_Trans,
		AT_GoTo3DView,
		AT_RichMediaExecute,
		AT_Unknown = -1
	}

	/// <summary>
	/// Each member is a distinct power of two, so flags combine with OR; for example, Print |
	/// ReadOnly is 4 + 64 = 68.
	/// </summary>
	[Flags]
	public enum IwAnnotationFlag
	{
		Invisible = 1,
		Hidden = 2,
		Print = 4,
		NoZoom = 8,
		NoRotate = 16,
		NoView = 32,
		ReadOnly = 64,
		Locked = 128,
		ToggleNoView = 256,
		LockedContents = 512
	}

	public enum IwAnnotationIntent
	{
		None,
		FreeTextCallout,
		FreeTextTypeWriter,
		LineArrow,
		LineDimension,
		PolygonCloud,
		PolygonDimension,
		PolyLineDimension,
		StrikeOutTextEdit,
		CaretReplace
	}

	public enum IwAnnotationStateMarked
	{
		Marked,
		Unmarked
	}

	public enum IwAnnotationStateReview
	{
		None,
		Accepted,
		Cancelled,
		Completed,
		Rejected
	}

	/// <summary>
	/// Numbering starts at -3, so Widget is -3, Popup -2, Unknown -1 and All 0. The real types then
	/// run from Stamp = 1 to Projection = 26.
	/// </summary>
	public enum IwAnnotationType
	{
		AnnotationWidget = -3,
		AnnotationPopup,
		AnnotationUnknown,
		AnnotationAll,
		AnnotationStamp,
		AnnotationText,
		AnnotationLink,
		AnnotationFreeText,
		AnnotationLine,
		AnnotationSquare,
		AnnotationCircle,
		AnnotationHighLight,
		AnnotationUnderline,
		AnnotationStrikeOut,
		AnnotationPolygon,
		AnnotationPolyLine,
		AnnotationSquiggly,
		AnnotationCaret,
		AnnotationInk,
		AnnotationFileAttachment,
		AnnotationSound,
		AnnotationMovie,
		AnnotationScreen,
		AnnotationPrinterMark,
		AnnotationTrapnet,
		AnnotationWatermark,
		Annotation3D,
		AnnotationRichMedia,
		AnnotationRedact,
		AnnotationProjection
	}

	/// <summary>
	/// The values are powers of two, so they can be ORed, as DATE | NAME = 5. Without [Flags],
	/// ToString prints such a combination as a number.
	/// </summary>
	public enum IwAppearanceFlag
	{
		Signature_AP_DATE = 1,
		Signature_AP_LOCATION = 2,
		Signature_AP_NAME = 4,
		Signature_AP_REASON = 8,
		Signature_AP_LABELS = 16,
		Signature_AP_LOGO = 32
	}

	/// <summary>
	/// Unknown is pinned to -1, so User is 0 and Owner is 1.
	/// </summary>
	public enum IwAuthority
	{
		EncryptionAuthorityUnknown = -1,
		EncryptionUserAuthority,
		EncryptionOwnerAuthority
	}

	/// <summary>
	/// Normal is 0 and Color is 16, while Unknown is pinned to -1 after them.
	/// </summary>
	public enum IwBlendMode
	{
		BlendMode_Normal,
		BlendMode_Compatibl,
		BlendMode_Multiply,
		BlendMode_Screen,
		BlendMode_Difference,
		BlendMode_Darken,
		BlendMode_Lighten,
		BlendMode_Color_Dodge,
		BlendMode_Color_Burn,
		BlendMode_Exclusion,
		BlendMode_Hard_Light,
		BlendMode_Overlay,
		BlendMode_Soft_Light,
		BlendMode_Luminosity,
		BlendMode_HUE,
		BlendMode_Saturation,
		BlendMode_Color,
		BlendMode_Unknown = -1
	}

	/// <summary>
	/// The two OK states take 0 and 1, and the NG states follow from NGCertified = 2 to NGUnknown =
	/// 6.
	/// </summary>
	public enum IwCanEncryptState
	{
		OKCreate,
		OKEdit,
		NGCertified,
		NGReaderExtension,
		NGNoAuthority,
		NGInvalidCurrentEncryptionLevel,
		NGUnknown
	}

	public enum IwCertificateType
	{
		/// <summary>
		/// No certificate was got; the engine's default 0.
		/// </summary>
		IW_DALVINIA_NONE = 0,
		/// <summary>
		/// Signature_CT_X509 follows as 2.
		/// </summary>
		Signature_CT_PKCS7 = 1,
		Signature_CT_X509
	}

	public enum IwCheckPDFResult
	{
		CheckPdfNoLimit,
		CheckPdfUnsupportedVersion
	}

	/// <summary>
	/// All is -1, which sets every bit, so a test such as (All &amp; Mono) != 0 holds for every
	/// member. HasFlag(None) is true for any value because None is 0.
	/// </summary>
	[Flags]
	public enum IwColorModeFlag
	{
		None = 0,
		Color = 1,
		Gray = 2,
		Mono = 4,
		All = -1
	}

	/// <summary>
	/// Unknown is explicitly 0 though declared last, so default(IwColorSpace) is Unknown. The real
	/// spaces run from DeviceCMYK = 1 to Separation = 11.
	/// </summary>
	public enum IwColorSpace
	{
		DeviceCMYK = 1,
		DeviceGray,
		DeviceN,
		DeviceRGB,
		CalGray,
		CalRGB,
		Lab,
		ICCBased,
		Indexed,
		Pattern,
		Separation,
		Unknown = 0
	}

	public enum IwColorType
	{
		ColorTypeUndef,
		ColorTypeBlackAndWhite,
		ColorTypeGrayscale,
		ColorTypeColor
	}

	/// <summary>
	/// The enum is int-based, so the top bit 0x80000000 has to be written as the negative literal
	/// int.MinValue for DisableCenterCropBox.
	/// </summary>
	[Flags]
	public enum IwCommonPrintControlFlags
	{
		ShrinkToFit = 1,
		ExpandToFit = 2,
		RotateAndCenter = 4,
		PrintReverse = 8,
		DisableOverPrintPreview = 16,
		SuppressOPPWhenNoSpots = 32,
		DisableCenterCropBox = -2147483648
	}

	/// <summary>
	/// The uint base lets the flags use the high bits. FontSmoothing is bit 31, counting down to
	/// DrawBlackAndWhite at bit 22, and the PS and bleed flags sit lower; for example,
	/// DrawGrayScale | DrawForView is 0x01800000.
	/// </summary>
	[Flags]
	public enum IwControlFlags : uint
	{
		DalviniaCFNone = 0U,
		DalviniaCFDisableFontSmoothing = 2147483648U,
		DalviniaCFDisableGraphicsSmoothing = 1073741824U,
		DalviniaCFDisableImageSmoothing = 536870912U,
		DalviniaCFDisableThinLineHeuristics = 268435456U,
		DalviniaCFDisableDrawAnnotation = 134217728U,
		DalviniaCFDisableDrawTrapnet = 67108864U,
		DalviniaCFDisableUseLocalFonts = 33554432U,
		DalviniaCFDrawGrayScale = 16777216U,
		DalviniaCFDrawForView = 8388608U,
		DalviniaCFPrintAsImage = 524288U,
		DalviniaCFPSResourceEveryPage = 32768U,
		DalviniaCFPSUcrBG = 16384U,
		DalviniaCFPSHalftone = 8192U,
		DalviniaCFDisablePSTransfer = 4096U,
		DalviniaCFDisablePSSmoothness = 2048U,
		DalviniaCFDisableAdjustBleedbox = 128U,
		DalviniaCFDisableFlattenInfo = 64U,
		DalviniaCFDrawBlackAndWhite = 4194304U
	}

	public enum IwCoordinateType
	{
		IndefiniteCoordinate,
		PdfUserCoordinate,
		ApplicationCoordinate
	}

	/// <summary>
	/// No member is 0, so default(IwCorner) has no name; the corners run from 1 to 4.
	/// </summary>
	public enum IwCorner
	{
		CornerTopLeft = 1,
		CornerTopRight,
		CornerBottomLeft,
		CornerBottomRight
	}

	/// <summary>
	/// FontSetAll is 7, the OR of EditText 1, AcroField 2 and Annotation 4, even though the enum
	/// lacks [Flags].
	/// </summary>
	public enum IwDefaultFontFlags
	{
		FontSetAcroField = 2,
		FontSetAll = 7,
		FontSetAnnotation = 4,
		FontSetEditText = 1
	}

	/// <summary>
	/// Invisible is 0 and cannot be tested as a bit. Stroke | Fill is 3.
	/// </summary>
	[Flags]
	public enum IwDrawingMode
	{
		DrawMode_Invisible = 0,
		DrawMode_Stroke = 1,
		DrawMode_Fill = 2,
		DrawMode_Eofill = 4
	}

	public enum IwEditAnnotationCommand
	{
		Copy,
		Cut,
		ChangeOrder,
		Move,
		Remove,
		Resize,
		PathState
	}

	/// <summary>
	/// The commands run from No_Op = 0 to CancelGroup = 17 in declaration order.
	/// </summary>
	public enum IwEditCommand
	{
		EditCommandNo_Op,
		EditCommandUndo,
		EditCommandRedo,
		EditCommandPaste,
		EditCommandMove,
		EditCommandResize,
		EditCommandRemove,
		EditCommandSetLineStart,
		EditCommandSetLineEnd,
		EditCommandCut,
		EditCommandCopy,
		EditCommandChangeOverlapOrder,
		EditCommandTextChange,
		EditCommandPropertyChange,
		EditCommandEmbeddedChange,
		EditCommandBatchRemove,
		EditCommandCreateGroup,
		EditCommandCancelGroup
	}

	/// <summary>
	/// Numbering starts at Unknown = 1 and ends at BatesNumber = 11, so 0 has no name.
	/// </summary>
	public enum IwEditObjectType
	{
		Unknown = 1,
		Line,
		Rectangle,
		RoundRect,
		Ellipse,
		PolyShape,
		Text,
		Image,
		Group,
		Shading,
		BatesNumber
	}

	public enum IwEmbFileRelate
	{
		Parent,
		Child
	}

	public enum IwEncodingType
	{
		Unicode,
		Ascii
	}

	public enum IwEncryptionContentsFlag
	{
		EncryptionContentsUnknown = -1,
		EncryptionContentsAll,
		EncryptionContentsExceptMetaData,
		EncryptionContentsOnlyFileAttachments
	}

	/// <summary>
	/// Unknown is pinned to -1, then 40Bit is 0, 128Bit 1, Aes128Bit 2 and Aes256Bit 3.
	/// </summary>
	public enum IwEncryptionLevel
	{
		EncryptionLevelUnknown = -1,
		EncryptionLevel40Bit,
		EncryptionLevel128Bit,
		EncryptionLevelAes128Bit,
		EncryptionLevelAes256Bit
	}

	/// <summary>
	/// None is 0 and Any is 10, the last member.
	/// </summary>
	public enum IwEndPointStyle
	{
		None,
		Circle,
		OpenArrow,
		ClosedArrow,
		Square,
		Diamond,
		Butt,
		ROpenArrow,
		RClosedArrow,
		Slash,
		Any
	}

	/// <summary>
	/// Codes are grouped by explicit anchors. General file and page errors take 0 to 21, and
	/// encryption and password errors run from 160 to 174. Signature errors run from 176 to 182,
	/// editing errors from 192 to 205, and color-profile errors from 224 to 228.
	/// </summary>
	public enum IwErrorCode
	{
		DalviniaSuccess,
		DalviniaErrorMemoryAllocationFailed,
		DalviniaErrorNoSpaceLeftOnDisk,
		DalviniaErrorFileOpenedForReading,
		DalviniaErrorNoMoreFileHandle,
		DalviniaErrorNotEnoughMemoryForOperation,
		DalviniaErrorNoAccess,
		DalviniaErrorNotEnoughMemoryToLoadPage,
		DalviniaErrorCheckpdfCmykImage,
		DalviniaErrorCheckpdfIllustratorGenerated,
		DalviniaErrorEncryptedFile,
		DalviniaErrorNoFileOrDirectory,
		DalviniaErrorOpeningFile,
		DalviniaErrorExceededFileSizeLimit,
		DalviniaErrorReconvertPdf,
		DalviniaErrorNoPagePdf,
		DalviniaErrorNoExternalFile,
		DalviniaErrorUnsupportedImage,
		DalviniaErrorNoSourceData,
		DalviniaErrorAlreadyDataExist,
		DalviniaErrorAutoSave,
		DalviniaErrorApplyRedactIncomplete,
		/// <summary>
		/// Only these two codes stand alone, at 32 and 48.
		/// </summary>
		DalviniaErrorPDFLibInternalError = 32,
		DalviniaErrorNeedToReopen = 48,
		DalviniaErrorDocHasReaderExtensions = 144,
		DalviniaErrorPasswordNeeded = 160,
		/// <summary>
		/// The encryption block continues implicitly from 160, so PasswordWrong is 161 and
		/// CannotEncryptSignedPdf is 174.
		/// </summary>
		DalviniaErrorPasswordWrong,
		DalviniaErrorUnsupportedSecurityHandler,
		DalviniaErrorPdfEncryptionFailed,
		DalviniaErrorEncryptionExist,
		DalviniaErrorPermissionsCombinationWrong,
		DalviniaErrorInvalidEncryptionLevel,
		DalviniaErrorInvalidPermissionFlag,
		DalviniaErrorInvalidEncryptionContentsFlag,
		DalviniaErrorCannotSetSamePassword,
		DalviniaErrorNoAuthority,
		DalviniaErrorInvalidOwnerPassword,
		DalviniaErrorPermissionDenied,
		DalviniaErrorCryptLibraryNotLoaded,
		DalviniaErrorCannotEncryptSignedPdf,
		DalviniaErrorUnsupportedSignatureFilter = 176,
		DalviniaErrorUnsupportedSignatureSubfilter,
		DalviniaErrorInvalidByteRange,
		DalviniaErrorWinCryptApiFailed,
		DalviniaErrorBlankSignature,
		DalviniaErrorCertcontextCreationFailed,
		DalviniaErrorInvalidHashAlgorithm,
		DalviniaErrorFontNotFound = 192,
		DalviniaErrorNoEditObjectExist,
		DalviniaErrorNoEditObjectSelected,
		DalviniaErrorNoEditObjectForPaste,
		DalviniaErrorEditObjectNotFilled,
		DalviniaErrorEditObjectNotStroked,
		DalviniaErrorNotSolidColor,
		DalviniaErrorEditObjectInvalidType,
		DalviniaErrorEditObjectHasNoClip,
		DalviniaErrorNoEditHistory,
		DalviniaErrorUnsupportedCommand,
		DalviniaErrorNoCopyInfo,
		DalviniaErrorEditObjectIsNotHit,
		DalviniaErrorNotSupportUndoRedo,
		DalviniaErrorPsUnsupportedData = 208,
		DalviniaErrorNotFoundColorProfile = 224,
		DalviniaErrorCannotAccessColorProfile,
		DalviniaErrorIllegalColorProfile,
		DalviniaErrorColorConversionEngineFailed,
		DalviniaErrorColorConversionEngineMissed,
		/// <summary>
		/// From 230 the implicit run reaches DalviniaErrorGeneral at exactly 255, just below the
		/// explicit PrinterNG = 256. Adding a member in this run would make it collide with
		/// PrinterNG.
		/// </summary>
		DalviniaErrorFailedInUpdateInstance = 230,
		DalviniaErrorUnsupportedObject,
		DalviniaErrorContainsInvalidFont,
		DalviniaErrorUnsupportedPdfData,
		DalviniaErrorNoValue,
		DalviniaErrorUnsupportedApi,
		DalviniaErrorUnsupportedOperation,
		DalviniaErrorNoImageResource,
		DalviniaErrorCancelEventFailed,
		DalviniaErrorDrawExCanceled,
		DalviniaErrorDecodeFailed,
		DalviniaErrorIllegalPdfFile,
		DalviniaErrorDocAlreadyOpened,
		DalviniaErrorDocumentNotOpened,
		DalviniaErrorInvalidArgument,
		DalviniaErrorWin32ApiFailed,
		DalviniaErrorUnsupportedFilter,
		DalviniaErrorCriticalSectionExcept,
		DalviniaErrorNeedToReacquire,
		DalviniaErrorIllegalAccess,
		DalviniaErrorCreateDrawData,
		DalviniaErrorFileAccess,
		DalviniaErrorCheckPdf,
		DalviniaErrorEncryptedSignature,
		DalviniaErrorGdiFailed,
		DalviniaErrorGeneral,
		/// <summary>
		/// Printing, licence and secure-file (policy, owner, file ID) refusals, from 256.
		/// </summary>
		PrinterNG = 256,
		LicenseNG,
		UnknownLocalPolicy,
		FileOwnerNotMatch,
		FileIDLocked,
		FileIDReceived,
		FileIDUnknown,
		/// <summary>
		/// FileIDExpired is 263, so FilePathTooLong below takes 264.
		/// </summary>
		FileIDExpired,
		/// <summary>
		/// The file path is too long for the engine.
		/// </summary>
		FilePathTooLong
	}

	/// <summary>
	/// NotSpecified is -2, Unknown -1 and NotUsed 0, and the real filters run from AsciiHex = 1 to
	/// Crypt = 10.
	/// </summary>
	public enum IwFilterType
	{
		FilterNotSpecified = -2,
		FilterUnknown,
		FilterNotUsed,
		FilterAsciiHex,
		FilterAscii85,
		FilterLzw,
		FilterFlate,
		FilterRunLength,
		FilterCcittFax,
		FilterJbig2,
		FilterDct,
		FilterJpx,
		FilterCrypt,
		/// <summary>
		/// The two automatic choices are anchored at 100 and 101, apart from the concrete filters.
		/// </summary>
		FilterAutoLossless = 100,
		FilterAutoLossy
	}
}
