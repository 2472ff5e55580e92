#pragma warning disable CS0108, CS0114, CS0109

namespace Selnevel.iW.Wrapper.CCDSDK.Common
{
	/// <summary>
	/// These structs hold only constants and are used as named groups; an instance holds no data.
	/// </summary>
	public struct IW_2SIDEPRINT
	{
		#region Constants and Fields

		public const uint OFF = 0U;

		public const uint ON = 1U;

		#endregion
	}
	public struct IW_ACCOUNTBWPRINT
	{
		#region Constants and Fields

		/// <summary>
		/// Specifies whether to execute the forced accounting process for a black and white print job of an account name.
		/// 
		/// TRUE  = Always forcibly execute account process.
		/// FALSE = Forcibly execute account process based on color selection.
		/// </summary>
		public const uint AccountBwPrintTrue = 1U;

		/// <summary>
		/// Specifies whether to execute the forced accounting process for a black and white print job of an account name.
		/// 
		/// TRUE  = Always forcibly execute account process.
		/// FALSE = Forcibly execute account process based on color selection.
		/// </summary>
		public const uint AccountBwPrintFalse = 0U;

		#endregion
	}
	/// <summary>
	/// These values are short, while most sets here are uint, so a short constant needs a cast
	/// before it goes into a uint.
	/// </summary>
	public struct IW_ACCOUNTSETTING
	{
		#region Constants and Fields

		/// <summary>
		/// Note that functions affecting the Common Device Model are disabled from being changed if you do not have account management authentication rights.
		/// Also, for black and white printing services, depending on whether account settings are performed successfully,
		/// the process will either be considered the user´s or Admin´s.
		/// 
		/// 0 = Authenticate using the C-IF driver-compatible UI.
		/// 1 = Authenticate using the Common Device Model-compatible UI (authenticate using the iW ESA-compatible driver UI).
		/// </summary>
		public const short AccountSettingOff = 0;

		/// <summary>
		/// Note that functions affecting the Common Device Model are disabled from being changed if you do not have account management authentication rights.
		/// Also, for black and white printing services, depending on whether account settings are performed successfully,
		/// the process will either be considered the user´s or Admin´s.
		/// 
		/// 0 = Authenticate using the C-IF driver-compatible UI.
		/// 1 = Authenticate using the Common Device Model-compatible UI (authenticate using the iW ESA-compatible driver UI).
		/// </summary>
		public const short AccountSettingOn = 1;

		#endregion
	}
	public struct IW_ACCOUNTSETTING_REGISTPASSWORD
	{
		#region Constants and Fields

		/// <summary>
		/// If 1 is specified for the account settings and the UI for account management is available on the authentication-compatible driver,
		/// you can specify whether to register the password of a registered account.
		/// 
		/// If 0 is specified, the Password field will appear as a reference-only field. Available settings depend on the device.
		/// 
		///  0 = Do not register.
		///  1 = Register.
		/// </summary>
		public const short RegistPasswordOff = 0;

		/// <summary>
		/// If 1 is specified for the account settings and the UI for account management is available on the authentication-compatible driver,
		/// you can specify whether to register the password of a registered account.
		/// 
		/// If 0 is specified, the Password field will appear as a reference-only field. Available settings depend on the device.
		/// 
		///  0 = Do not register.
		///  1 = Register.
		/// </summary>
		public const short RegistPasswordOn = 1;

		#endregion
	}
	/// <summary>
	/// Values are ordinals, not page counts: _4UP is 2 and _16UP is 6, so a pages-per-sheet number
	/// cannot be passed here directly.
	/// </summary>
	public struct IW_APPLAYOUTINFO
	{
		#region Constants and Fields

		public const uint NONE = 0U;

		public const uint _2UP = 1U;

		public const uint _4UP = 2U;

		public const uint _6UP = 3U;

		public const uint _8UP = 4U;

		public const uint _9UP = 5U;

		public const uint _16UP = 6U;

		#endregion
	}
	/// <summary>
	/// This set is separate from IW_APPLAYOUTINFO; BOOKLET here is 1, the same number as _2UP
	/// there.
	/// </summary>
	public struct IW_APPLAYOUTINFOEX
	{
		#region Constants and Fields

		public const uint BOOKLET = 1U;

		#endregion
	}
	/// <summary>
	/// Signed int because JOB and RESET are negative; a uint field could not hold them.
	/// </summary>
	public struct IW_AVAILABLEITEMIDLIST
	{
		#region Constants and Fields

		public const int NOCHANGE = 0;

		public const int JOB = (-1);

		public const int RESET = (-2);

		#endregion
	}
	public struct IW_BACKCOVERINSERTINGSOURCE
	{
		#region Constants and Fields

		public const uint NONE = 0U;

		#endregion
	}
	/// <summary>
	/// Numbering starts at 1, so an unset uint field (0) matches no colour.
	/// </summary>
	public struct IW_BICOLOR_SETTINGS
	{
		#region Constants and Fields

		public const uint BicolorRed = 1U;

		public const uint BicolorGreen = 2U;

		public const uint BicolorBlue = 3U;

		public const uint BicolorYellow = 4U;

		public const uint BicolorMagenta = 5U;

		public const uint BicolorCyan = 6U;

		#endregion
	}
	public struct IW_BINDDIRECT
	{
		#region Constants and Fields

		public const uint LONGLT = 0U;

		public const uint LONGRB = 1U;

		public const uint SHORTTR = 2U;

		public const uint SHORTBL = 3U;

		#endregion
	}
	public struct IW_BINDMARGIN_INCH
	{
		#region Constants and Fields

		public const uint MargininchOff = 0U;

		public const uint MargininchOn = 1U;

		#endregion
	}
	/// <summary>
	/// Each value is a separate bit, so values combine with bitwise OR; DUPLEX | MANUALFEED gives 4
	/// + 16384 = 16388. No member names 0, the value with no bits set.
	/// </summary>
	public struct IW_BININFO
	{
		#region Constants and Fields

		public const uint TABPAPER = 1U;

		public const uint DEFAULT = 2U;

		public const uint DUPLEX = 4U;

		public const uint FULLBLEED = 8U;

		public const uint BANNER = 16U;

		public const uint SKIPBLANKAREA = 32U;

		public const uint PAPERCUT = 64U;

		public const uint ROTATE90DEGREES = 128U;

		public const uint FITROLL = 256U;

		public const uint FREELAYOUT = 512U;

		public const uint USERDEFINEDPAPER = 1024U;

		public const uint MEDIALIBRARYID = 2048U;

		public const uint MINMARGIN = 4096U;

		public const uint CASSETTEFEED = 8192U;

		public const uint MANUALFEED = 16384U;

		#endregion
	}
	public struct IW_BLANKPAPERSETTING
	{
		#region Constants and Fields

		public const uint OFF = 0U;

		public const uint ON = 1U;

		#endregion
	}
	public struct IW_BOOKLETBINDDIRECT
	{
		#region Constants and Fields

		public const uint LT = 0U;

		public const uint RB = 1U;

		#endregion
	}
	public struct IW_BOOKLETPRINT
	{
		#region Constants and Fields

		public const uint OFF = 0U;

		public const uint ON = 1U;

		#endregion
	}
	public struct IW_BOOKLET_MATHOD
	{
		#region Constants and Fields

		public const uint BookletMathodAllPages = 0U;

		public const uint BookletMathodDivide = 1U;

		#endregion
	}
	/// <summary>
	/// Numbering starts at 1, so 0 matches none of the three processes.
	/// </summary>
	public struct IW_BOOKLET_PRINTING_PROCESS
	{
		#region Constants and Fields

		public const uint APPLICATION = 1U;

		public const uint DRIVER = 2U;

		public const uint DEVICE = 3U;

		#endregion
	}
	public struct IW_CANCELPREVIEWLOCK
	{
		#region Constants and Fields

		public const uint Off = 0U;

		public const uint On = 1U;

		#endregion
	}
	/// <summary>
	/// Each value is a separate bit, so values combine with bitwise OR; STAPLE | PUNCH gives 0x04 +
	/// 0x10 = 0x14. Test a bit with (value &amp; STAPLE) != 0, not with equality.
	/// </summary>
	public struct IW_CDMOUTPUTPAPERINFO
	{
		#region Constants and Fields

		public const uint DEFAULT = 0x00000001;

		public const uint _2SIDEPRINT = 0x00000002;

		public const uint STAPLE = 0x00000004;

		public const uint SADLESTECH = 0x00000008;

		public const uint PUNCH = 0x00000010;

		public const uint ZFOLD = 0x00000020;

		public const uint TRIMMER = 0x00000040;

		public const uint ROTATE = 0x00000080;

		public const uint INSERTION = 0x00000100;

		public const uint PBBOUNDCOVER = 0x00000200;

		public const uint PBBODYPAGE = 0x00000400;

		public const uint PBFINISHINGPAGE = 0x00000800;

		public const uint DEVICEBOOKLET = 0x00001000;

		public const uint USERDEFINED = 0x00002000;

		public const uint DEVICETRUSTPRINT = 0x00004000;

		public const uint CFOLD = 0x00008000;

		public const uint FRENCH_2HOLES = 0x00010000;

		public const uint FRENCH_4HOLES = 0x00020000;

		public const uint MULTIPLE_HOLES = 0x00040000;

		public const uint SADDLE_FOLD = 0x00080000;

		public const uint _2FOLD = 0x00100000;

		public const uint OUTER_3FOLD = 0x00200000;

		public const uint _4FOLD = 0x00400000;

		/// <summary>
		/// TRUSTPRINT is DEVICETRUSTPRINT under another name (0x00004000), so a set bit cannot tell
		/// the two apart.
		/// </summary>
		public const uint TRUSTPRINT = DEVICETRUSTPRINT;

		/// <summary>
		/// THREE_HOLES takes the next free bit after _4FOLD, not a bit next to the other punch
		/// values.
		/// </summary>
		public const uint THREE_HOLES = 0x00800000;

		public const uint ECOSTAPLE = 0x01000000;

		#endregion
	}
	public struct IW_CENTERFOLD
	{
		#region Constants and Fields

		public const uint OFF = 0U;

		public const uint ON = 1U;

		#endregion
	}
	public struct IW_COLORMODE
	{
		#region Constants and Fields

		public const uint AUTO = 0U;

		public const uint MONO = 1U;

		public const uint COLOR = 2U;

		public const uint SOLID = 3U;

		public const uint BLACK = 4U;

		public const uint MONOPHOTO = 5U;

		public const uint CADCOLOR = 6U;

		public const uint BLACKINK = 7U;

		public const uint ECOCOLOR = 8U;

		public const uint CADCOLOR2 = 9U;

		#endregion
	}
	/// <summary>
	/// Only 1 and 2 are defined; 0 names no colour count.
	/// </summary>
	public struct IW_COLORNUM
	{
		#region Constants and Fields

		public const uint ColorNumColor = 1U;

		public const uint ColorNumBicolor = 2U;

		#endregion
	}
	public struct IW_CONFIRM_ACCOUNTSETTIN
	{
		#region Constants and Fields

		public const uint ConfirmAccountSettingOff = 0U;

		public const uint ConfirmAccountSettingOn = 1U;

		#endregion
	}
	public struct IW_DEVICETRUSTPRINT
	{
		#region Constants and Fields

		public const uint TrustPrintOff = 0U;

		public const uint TrustPrintOn = 1U;

		#endregion
	}
	/// <summary>
	/// Fax values start at 256 and writer values at 512, and ordinary drivers stay below 256.
	/// </summary>
	public struct IW_DRIVERID
	{
		#region Constants and Fields

		public const uint LIPS4 = 0U;

		public const uint PCL5E = 1U;

		public const uint PCL6 = 2U;

		public const uint PCL5C = 3U;

		public const uint GARO = 4U;

		public const uint PS = 5U;

		public const uint GDIUFR = 6U;

		public const uint CAPT = 7U;

		public const uint BDL = 8U;

		public const uint LIPS4FAX = 256U;

		public const uint PCL5EFAX = 257U;

		public const uint RASTERFAX = 258U;

		public const uint EDOCWRITER = 512U;

		public const uint DOMSWRITER = 513U;

		public const uint DPODWRITER = 514U;

		public const uint DOCUMENTDRIVER = 515U;

		public const uint CPSWRITER = 516U;

		public const uint IMAGEDRIVER = 517U;

		public const uint ICPSWRITER = 518U;

		public const uint FMWRITER = 519U;

		/// <summary>
		/// FAXBASE has the same value as LIPS4FAX, and EDOCBASE the same as EDOCWRITER, so a switch
		/// cannot list both names of a pair as case labels.
		/// </summary>
		public const uint FAXBASE = 256U;

		public const uint EDOCBASE = 512U;

		public const uint CPSACCESS = 1024U;

		/// <summary>
		/// DESKTOPWRITER is 520, the next writer value after FMWRITER (519), though it is declared
		/// after the base values.
		/// </summary>
		public const uint DESKTOPWRITER = 520U;

		#endregion
	}
}
