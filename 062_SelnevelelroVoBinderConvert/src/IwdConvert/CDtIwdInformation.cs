/*
 * Acts as a container for one set of IWD data: a version number, one book object, one
 * book-attribute object, lists of known and unknown attribute records, a dictionary of annotation
 * objects keyed by Int32, and a flag for an unsupported edit version. A producer fills an instance
 * through the Set and Add methods, in any order. Readers get the values back through the
 * properties; the two lists come out as read-only views and stay null until something is first
 * added. Clone gives a new instance with fresh containers that hold the same element objects. The
 * constructor and the Set, Add, Clone and reference methods log their entry and exit through
 * CDtDefines.LOGGER inside try/finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{

	/// <summary>カプセル化されたIWDファイルの情報クラス。</summary>
	internal class CDtIwdInformation
	{
		/// <summary>IWDバージョン</summary>
		private uint _iwdVersion;

		/// <summary>Bookオブジェクトの情報</summary>
		private CDtIwdBookInformation _book = null;

		/// <summary>Bookの属性オブジェクトの情報</summary>
		private CDtIwdBookAttributeInformation _bookAttribute = null;

		/// <summary>属性情報のリスト</summary>
		private List<CDtAttributeInformation> _informationList = null;

		/// <summary>未知の属性情報のリスト</summary>
		private List<CDtUnknownAttributeInformation> _unknownInformationList = null;

		/// <summary>アノテーション情報のリスト</summary>
		private Dictionary<Int32, Object> _annotationInformationList = null;

		/// <summary>未対応バージョン</summary>
		private Boolean _unSupportedVersion;

		#region Definition

		/// <summary>
		/// AVASP is a two-state byte setting, _OFF 0 and _ON 1. Many settings below follow the same
		/// 0/1 byte pattern with no MIN or MAX constant, so these two named values are the only
		/// bounds the code gives them.
		/// </summary>
		public const byte DPOD_AVASP_OFF = 0;
		public const byte DPOD_AVASP_ON = 1;
		public const byte DPOD_AVFBA_OFF = 0;
		public const byte DPOD_AVFBA_ON = 1;
		public const byte DPOD_AVFCA_OFF = 0;
		public const byte DPOD_AVFCA_ON = 1;
		/// <summary>
		/// AVFCA adds a third state, _INDETERMINATE, at 255, the largest byte value, so it cannot
		/// collide with 0 or 1. AVMAR, AVPRO, AVNZM, AVFZM, AVMWM, AVMHF and AVCMP use the same 255
		/// sentinel for their indeterminate state.
		/// </summary>
		public const byte DPOD_AVFCA_INDETERMINATE = 255;
		/// <summary>
		/// The DMPAPER codes are short. MATCHSIZE is 0 and CUSTOM is 30000, while the four paired
		/// names below take -1 to -4, so they stay apart from 0 and from every positive code.
		/// </summary>
		public const short DPOD_DMPAPER_MATCHSIZE = 0;
		public const short DPOD_DMPAPER_CUSTOM = 30000;
		public const short DPOD_DMPAPER_A4A3 = -1;
		public const short DPOD_DMPAPER_B5B4 = -2;
		public const short DPOD_DMPAPER_LTR1117 = -3;
		public const short DPOD_DMPAPER_LTRLGL = -4;
		public const byte DPOD_AVZFP_OFF = 0;
		public const byte DPOD_AVZFP_ON = 1;
		/// <summary>
		/// AVDOR shows the MIN/MAX convention used throughout: MIN equals the first named value and
		/// MAX repeats the last one. Here PORTRAIT (1) and LANDSCAPE (2) fill the range 1..2
		/// exactly, so a MIN &lt;= v &lt;= MAX check accepts only the named values.
		/// </summary>
		public const byte DPOD_AVDOR_MIN = 1;
		public const byte DPOD_AVDOR_PORTRAIT = 1;
		public const byte DPOD_AVDOR_LANDSCAPE = 2;
		public const byte DPOD_AVDOR_MAX = 2;
		/// <summary>
		/// AVCPS mixes a plain 0 (MATCHPAPER) with three large int codes: AUTO 1000000, CUSTOM
		/// 1000001 and CUSTOM_BASE 1000002. All three lie above the AVCSX and AVCSY maxima of
		/// 103000 and 145600.
		/// </summary>
		public const int DPOD_AVCPS_MATCHPAPER = 0;
		public const int DPOD_AVCPS_AUTO = 1000000;
		public const int DPOD_AVCPS_CUSTOM = 1000001;
		public const int DPOD_AVCPS_CUSTOM_BASE = 1000002;
		/// <summary>
		/// AVCSX and AVCSY are int ranges, each with an _INIT default inside it. X runs
		/// 1000..103000 and Y runs 1000..145600, and both start at 10000. The two maxima differ, so
		/// the X and Y limits are not interchangeable.
		/// </summary>
		public const int DPOD_AVCSX_MIN = 1000;
		public const int DPOD_AVCSX_INIT = 10000;
		public const int DPOD_AVCSX_MAX = 103000;
		public const int DPOD_AVCSY_MIN = 1000;
		public const int DPOD_AVCSY_INIT = 10000;
		public const int DPOD_AVCSY_MAX = 145600;
		public const byte DPOD_AVCMO_MIN = 1;
		public const byte DPOD_AVCMO_PORTRAIT = 1;
		public const byte DPOD_AVCMO_LANDSCAPE = 2;
		public const byte DPOD_AVCMO_MAX = 2;
		/// <summary>
		/// Like most enumerated byte settings here, AVIPM starts at 1 rather than 0. A zero byte is
		/// below MIN and matches no named value.
		/// </summary>
		public const byte DPOD_AVIPM_MIN = 1;
		public const byte DPOD_AVIPM_NORMAL = 1;
		public const byte DPOD_AVIPM_EASY = 2;
		public const byte DPOD_AVIPM_MAX = 2;
		/// <summary>
		/// AVMLP numbers fourteen values 1..14 with no gaps, and MAX repeats the last one,
		/// BIND_PERFECT (14). Any value appended after 14 also needs MAX raised, or a MIN..MAX
		/// check will reject it.
		/// </summary>
		public const byte DPOD_AVMLP_MIN = 1;
		public const byte DPOD_AVMLP_NONE = 1;
		public const byte DPOD_AVMLP_DOUBLE = 2;
		public const byte DPOD_AVMLP_QUADRUPLE = 3;
		public const byte DPOD_AVMLP_HALF_PRINT = 4;
		public const byte DPOD_AVMLP_2X1 = 5;
		public const byte DPOD_AVMLP_1X2 = 6;
		public const byte DPOD_AVMLP_2X2 = 7;
		public const byte DPOD_AVMLP_4X2 = 8;
		public const byte DPOD_AVMLP_2X4 = 9;
		public const byte DPOD_AVMLP_MUCH_POSSIBLE = 10;
		public const byte DPOD_AVMLP_CUSTOM = 11;
		public const byte DPOD_AVMLP_FOUR_FOLD = 12;
		public const byte DPOD_AVMLP_BIND_MIDDLE = 13;
		public const byte DPOD_AVMLP_BIND_PERFECT = 14;
		public const byte DPOD_AVMLP_MAX = 14;
		public const byte DPOD_AVACE_OFF = 0;
		public const byte DPOD_AVACE_ON = 1;
		/// <summary>
		/// AVCED numbers four edges 1..4 in the order top, bottom, right, left. AVCBL and AVBOP use
		/// left, right, top, bottom for the same numbers 1..4, so an edge value from one of these
		/// settings means a different edge in the other.
		/// </summary>
		public const byte DPOD_AVCED_MIN = 1;
		public const byte DPOD_AVCED_TOP = 1;
		public const byte DPOD_AVCED_BOTTOM = 2;
		public const byte DPOD_AVCED_RIGHT = 3;
		public const byte DPOD_AVCED_LEFT = 4;
		public const byte DPOD_AVCED_MAX = 4;
		/// <summary>
		/// AVIMR and AVIMC each allow 1..8, and each has INIT equal to MIN (1).
		/// </summary>
		public const byte DPOD_AVIMR_MIN = 1;
		public const byte DPOD_AVIMR_INIT = 1;
		public const byte DPOD_AVIMR_MAX = 8;
		public const byte DPOD_AVIMC_MIN = 1;
		public const byte DPOD_AVIMC_INIT = 1;
		public const byte DPOD_AVIMC_MAX = 8;
		/// <summary>
		/// AVIMT has three values 1..3, with MIN and MAX equal to the first and last of them.
		/// </summary>
		public const byte DPOD_AVIMT_MIN = 1;
		public const byte DPOD_AVIMT_ORDER = 1;
		public const byte DPOD_AVIMT_REPETITION = 2;
		public const byte DPOD_AVIMT_CUT_AND_STACK = 3;
		public const byte DPOD_AVIMT_MAX = 3;
		/// <summary>
		/// AVMTR is one of the ranges that start at 0. MIN and OFF share the value 0, so 0 is a
		/// valid named state here, unlike in AVIPM or AVMLP.
		/// </summary>
		public const byte DPOD_AVMTR_MIN = 0;
		public const byte DPOD_AVMTR_OFF = 0;
		public const byte DPOD_AVMTR_MULTI_RECORD = 1;
		public const byte DPOD_AVMTR_HALF_PRINT = 2;
		public const byte DPOD_AVMTR_MAX = 2;
		public const byte DPOD_AVBMK_OFF = 0;
		public const byte DPOD_AVBMK_ON = 1;
		public const byte DPOD_AVBMT_MIN = 1;
		public const byte DPOD_AVBMT_SINGLE = 1;
		public const byte DPOD_AVBMT_DOUBLE = 2;
		public const byte DPOD_AVBMT_MAX = 2;
		public const byte DPOD_AVBMW_MIN = 1;
		public const byte DPOD_AVBMW_THIN = 1;
		public const byte DPOD_AVBMW_MID = 2;
		public const byte DPOD_AVBMW_THICK = 3;
		public const byte DPOD_AVBMW_MAX = 3;
		/// <summary>
		/// AVBCN through AVBCO are four independent 0/1 byte flags. None of them has a MIN or MAX
		/// constant.
		/// </summary>
		public const byte DPOD_AVBCN_OFF = 0;
		public const byte DPOD_AVBCN_ON = 1;
		public const byte DPOD_AVBCT_OFF = 0;
		public const byte DPOD_AVBCT_ON = 1;
		public const byte DPOD_AVBCF_OFF = 0;
		public const byte DPOD_AVBCF_ON = 1;
		public const byte DPOD_AVBCO_OFF = 0;
		public const byte DPOD_AVBCO_ON = 1;
		/// <summary>
		/// AVBLD is an int range 0..33020 with two defaults. _INIT is 300 and _MILLING_INIT is 0,
		/// the same as MIN. Both defaults lie inside the range, and code that sets a default has to
		/// choose between them.
		/// </summary>
		public const int DPOD_AVBLD_MIN = 0;
		public const int DPOD_AVBLD_INIT = 300;
		public const int DPOD_AVBLD_MILLING_INIT = 0;
		public const int DPOD_AVBLD_MAX = 33020;
		/// <summary>
		/// AVBDU, AVZFB and AVBDI through AVBIC are further plain 0/1 flags without range
		/// constants.
		/// </summary>
		public const byte DPOD_AVBDU_OFF = 0;
		public const byte DPOD_AVBDU_ON = 1;
		public const byte DPOD_AVZFB_OFF = 0;
		public const byte DPOD_AVZFB_ON = 1;
		public const byte DPOD_AVBDI_OFF = 0;
		public const byte DPOD_AVBDI_ON = 1;
		public const byte DPOD_AVBII_OFF = 0;
		public const byte DPOD_AVBII_ON = 1;
		public const byte DPOD_AVBID_OFF = 0;
		public const byte DPOD_AVBID_ON = 1;
		public const byte DPOD_AVBIF_OFF = 0;
		public const byte DPOD_AVBIF_ON = 1;
		public const byte DPOD_AVBIC_OFF = 0;
		public const byte DPOD_AVBIC_ON = 1;
		/// <summary>
		/// AVPLO numbers its entries by position, not by the count in the name. 1UP is 1, but 4UP
		/// is 3, 8UP is 5 and 16UP is 7, so the digits in a name are not the stored value.
		/// </summary>
		public const byte DPOD_AVPLO_MIN = 1;
		public const byte DPOD_AVPLO_1UP = 1;
		public const byte DPOD_AVPLO_2UP = 2;
		public const byte DPOD_AVPLO_4UP = 3;
		public const byte DPOD_AVPLO_6UP = 4;
		public const byte DPOD_AVPLO_8UP = 5;
		public const byte DPOD_AVPLO_9UP = 6;
		public const byte DPOD_AVPLO_16UP = 7;
		public const byte DPOD_AVPLO_MAX = 7;
		/// <summary>
		/// AVPOD runs 0..14. NULL is at 0 and counts as inside MIN..MAX, so a range check alone
		/// does not reject it, and MAX repeats INVERSE (14).
		/// </summary>
		public const byte DPOD_AVPOD_MIN = 0;
		public const byte DPOD_AVPOD_NULL = 0;
		public const byte DPOD_AVPOD_LR = 1;
		public const byte DPOD_AVPOD_RL = 2;
		public const byte DPOD_AVPOD_TB = 3;
		public const byte DPOD_AVPOD_BT = 4;
		public const byte DPOD_AVPOD_LTR = 5;
		public const byte DPOD_AVPOD_RTL = 6;
		public const byte DPOD_AVPOD_LTB = 7;
		public const byte DPOD_AVPOD_RTB = 8;
		public const byte DPOD_AVPOD_LBR = 9;
		public const byte DPOD_AVPOD_RBL = 10;
		public const byte DPOD_AVPOD_LBT = 11;
		public const byte DPOD_AVPOD_RBT = 12;
		public const byte DPOD_AVPOD_NORMAL = 13;
		public const byte DPOD_AVPOD_INVERSE = 14;
		public const byte DPOD_AVPOD_MAX = 14;
		/// <summary>
		/// AVBLN also runs from 0, with NONE 0 and CROPMARKS 8 as the last value. NONE passes a
		/// MIN..MAX check in the same way AVPOD_NULL does.
		/// </summary>
		public const byte DPOD_AVBLN_MIN = 0;
		public const byte DPOD_AVBLN_NONE = 0;
		public const byte DPOD_AVBLN_SOLID_FINE = 1;
		public const byte DPOD_AVBLN_SOLID_NORMAL = 2;
		public const byte DPOD_AVBLN_SOLID_BOLD = 3;
		public const byte DPOD_AVBLN_DOT = 4;
		public const byte DPOD_AVBLN_DASH = 5;
		public const byte DPOD_AVBLN_DASHDOT = 6;
		public const byte DPOD_AVBLN_DASHDOTDOT = 7;
		public const byte DPOD_AVBLN_CROPMARKS = 8;
		public const byte DPOD_AVBLN_MAX = 8;
		/// <summary>
		/// AVZFA, AVZFL, AVBSS and AVPBS are 0/1 flags that add a third value, 2 (PMARGIN, CFOLD,
		/// V_FOLD and WITHOUT_TRIM). None of them defines MAX, so a test for only 0 or 1 does not
		/// cover the value 2.
		/// </summary>
		public const byte DPOD_AVZFA_OFF = 0;
		public const byte DPOD_AVZFA_ON = 1;
		public const byte DPOD_AVZFA_PMARGIN = 2;
		/// <summary>
		/// AVMAR spans 1..10, with nine named positions and OTHER at 10. Its INDETERMINATE value of
		/// 255 lies outside MIN..MAX, so a range check rejects it, and it has to be tested for on
		/// its own wherever it is allowed.
		/// </summary>
		public const byte DPOD_AVMAR_MIN = 1;
		public const byte DPOD_AVMAR_LT = 1;
		public const byte DPOD_AVMAR_LC = 2;
		public const byte DPOD_AVMAR_LB = 3;
		public const byte DPOD_AVMAR_CT = 4;
		public const byte DPOD_AVMAR_CC = 5;
		public const byte DPOD_AVMAR_CB = 6;
		public const byte DPOD_AVMAR_RT = 7;
		public const byte DPOD_AVMAR_RC = 8;
		public const byte DPOD_AVMAR_RB = 9;
		public const byte DPOD_AVMAR_OTHER = 10;
		public const byte DPOD_AVMAR_MAX = 10;
		public const byte DPOD_AVMAR_INDETERMINATE = 255;
		/// <summary>
		/// AVPRO stores rotations as indexes 0..3, not as degrees. AVPRO_90 is 1 and AVPRO_270 is
		/// 3, so 180 degrees maps to AVPRO_180 = 2, and 255 marks indeterminate.
		/// </summary>
		public const byte DPOD_AVPRO_MIN = 0;
		public const byte DPOD_AVPRO_0 = 0;
		public const byte DPOD_AVPRO_90 = 1;
		public const byte DPOD_AVPRO_180 = 2;
		public const byte DPOD_AVPRO_270 = 3;
		public const byte DPOD_AVPRO_MAX = 3;
		public const byte DPOD_AVPRO_INDETERMINATE = 255;
		/// <summary>
		/// AVNZM and AVFZM are 0/1 flags that also carry the 255 indeterminate state.
		/// </summary>
		public const byte DPOD_AVNZM_OFF = 0;
		public const byte DPOD_AVNZM_ON = 1;
		public const byte DPOD_AVNZM_INDETERMINATE = 255;
		public const byte DPOD_AVFZM_OFF = 0;
		public const byte DPOD_AVFZM_ON = 1;
		public const byte DPOD_AVFZM_INDETERMINATE = 255;
		/// <summary>
		/// AVZRT is a short range 25..200 with default 100. Its INDETERMINATE value, -1, lies below
		/// MIN, so it can never equal an in-range value.
		/// </summary>
		public const short DPOD_AVZRT_MIN = 25;
		public const short DPOD_AVZRT_INIT = 100;
		public const short DPOD_AVZRT_MAX = 200;
		public const short DPOD_AVZRT_INDETERMINATE = -1;
		/// <summary>
		/// AVMPX and AVMPY run -100..100 from a default of 0. Each uses -101, one below MIN, as
		/// INDETERMINATE.
		/// </summary>
		public const short DPOD_AVMPX_MIN = -100;
		public const short DPOD_AVMPX_INIT = 0;
		public const short DPOD_AVMPX_MAX = 100;
		public const short DPOD_AVMPX_INDETERMINATE = -101;
		public const short DPOD_AVMPY_MIN = -100;
		public const short DPOD_AVMPY_INIT = 0;
		public const short DPOD_AVMPY_MAX = 100;
		public const short DPOD_AVMPY_INDETERMINATE = -101;
		/// <summary>
		/// AVPXL and AVPYL run -100000..100000. They use 2147483647, which is Int32.MaxValue, as
		/// INDETERMINATE; AVHFS and AVSFT use the same sentinel.
		/// </summary>
		public const int DPOD_AVPXL_MIN = -100000;
		public const int DPOD_AVPXL_INIT = 0;
		public const int DPOD_AVPXL_MAX = 100000;
		public const int DPOD_AVPXL_INDETERMINATE = 2147483647;
		public const int DPOD_AVPYL_MIN = -100000;
		public const int DPOD_AVPYL_INIT = 0;
		public const int DPOD_AVPYL_MAX = 100000;
		public const int DPOD_AVPYL_INDETERMINATE = 2147483647;
		/// <summary>
		/// The seven margin and spacing settings AVPML, AVPMT, AVPMR, AVPMB, AVPHT, AVPFB and AVPMO
		/// share the int range 0..4000 and the default 600.
		/// </summary>
		public const int DPOD_AVPML_MIN = 0;
		public const int DPOD_AVPML_INIT = 600;
		public const int DPOD_AVPML_MAX = 4000;
		public const int DPOD_AVPMT_MIN = 0;
		public const int DPOD_AVPMT_INIT = 600;
		public const int DPOD_AVPMT_MAX = 4000;
		public const int DPOD_AVPMR_MIN = 0;
		public const int DPOD_AVPMR_INIT = 600;
		public const int DPOD_AVPMR_MAX = 4000;
		public const int DPOD_AVPMB_MIN = 0;
		public const int DPOD_AVPMB_INIT = 600;
		public const int DPOD_AVPMB_MAX = 4000;
		public const int DPOD_AVPHT_MIN = 0;
		public const int DPOD_AVPHT_INIT = 600;
		public const int DPOD_AVPHT_MAX = 4000;
		public const int DPOD_AVPFB_MIN = 0;
		public const int DPOD_AVPFB_INIT = 600;
		public const int DPOD_AVPFB_MAX = 4000;
		public const int DPOD_AVPMO_MIN = 0;
		public const int DPOD_AVPMO_INIT = 600;
		public const int DPOD_AVPMO_MAX = 4000;
		/// <summary>
		/// AVPMI shares the 0..4000 range of the group above, but its INIT is 0, equal to MIN,
		/// rather than 600.
		/// </summary>
		public const int DPOD_AVPMI_MIN = 0;
		public const int DPOD_AVPMI_INIT = 0;
		public const int DPOD_AVPMI_MAX = 4000;
		/// <summary>
		/// AVPST has three values 1..3 with the usual MIN and MAX at the ends.
		/// </summary>
		public const byte DPOD_AVPST_MIN = 1;
		public const byte DPOD_AVPST_1SIDED = 1;
		public const byte DPOD_AVPST_2SIDED = 2;
		public const byte DPOD_AVPST_BOOKLET = 3;
		public const byte DPOD_AVPST_MAX = 3;
		/// <summary>
		/// AVBLM reuses three names from AVMLP (FOUR_FOLD, BIND_MIDDLE, BIND_PERFECT) but numbers
		/// them 2, 3 and 4 instead of 12, 13 and 14. A value taken from one of these settings has
		/// to be remapped before use in the other.
		/// </summary>
		public const byte DPOD_AVBLM_MIN = 1;
		public const byte DPOD_AVBLM_NONE = 1;
		public const byte DPOD_AVBLM_FOUR_FOLD = 2;
		public const byte DPOD_AVBLM_BIND_MIDDLE = 3;
		public const byte DPOD_AVBLM_BIND_PERFECT = 4;
		public const byte DPOD_AVBLM_MAX = 4;
		/// <summary>
		/// AVCDV runs 0..2, with NONE at 0 inside the range.
		/// </summary>
		public const byte DPOD_AVCDV_MIN = 0;
		public const byte DPOD_AVCDV_NONE = 0;
		public const byte DPOD_AVCDV_CHANGE_PAGE = 1;
		public const byte DPOD_AVCDV_CHANGE_PAPER = 2;
		public const byte DPOD_AVCDV_MAX = 2;
		public const byte DPOD_AVSTC_OFF = 0;
		public const byte DPOD_AVSTC_ON = 1;
		/// <summary>
		/// AVBLC numbers eight values 1..8, with LONG and SHORT names mixed: LONGL 1 and LONGR 2,
		/// the four SHORT names 3..6, then LONGT 7 and LONGB 8.
		/// </summary>
		public const byte DPOD_AVBLC_MIN = 1;
		public const byte DPOD_AVBLC_LONGL = 1;
		public const byte DPOD_AVBLC_LONGR = 2;
		public const byte DPOD_AVBLC_SHORTT = 3;
		public const byte DPOD_AVBLC_SHORTB = 4;
		public const byte DPOD_AVBLC_SHORTL = 5;
		public const byte DPOD_AVBLC_SHORTR = 6;
		public const byte DPOD_AVBLC_LONGT = 7;
		public const byte DPOD_AVBLC_LONGB = 8;
		public const byte DPOD_AVBLC_MAX = 8;
		public const byte DPOD_AVCBL_MIN = 1;
		public const byte DPOD_AVCBL_LEFT = 1;
		public const byte DPOD_AVCBL_RIGHT = 2;
		public const byte DPOD_AVCBL_TOP = 3;
		public const byte DPOD_AVCBL_BOTTOM = 4;
		public const byte DPOD_AVCBL_MAX = 4;
		/// <summary>
		/// AVBMR and AVBBM share the short range 0..8000. AVBMR defaults to 0 and AVBBM to 500.
		/// </summary>
		public const short DPOD_AVBMR_MIN = 0;
		public const short DPOD_AVBMR_INIT = 0;
		public const short DPOD_AVBMR_MAX = 8000;
		/// <summary>
		/// AVMAD and AVBMA use the same numbering, REDUCE 1 and MOVE 2, with MIN and MAX at those
		/// two values.
		/// </summary>
		public const byte DPOD_AVMAD_MIN = 1;
		public const byte DPOD_AVMAD_REDUCE = 1;
		public const byte DPOD_AVMAD_MOVE = 2;
		public const byte DPOD_AVMAD_MAX = 2;
		/// <summary>
		/// AVSTP runs 0..3, with NONE at 0 and GROUP as the last value.
		/// </summary>
		public const byte DPOD_AVSTP_MIN = 0;
		public const byte DPOD_AVSTP_NONE = 0;
		public const byte DPOD_AVSTP_ALLPAGE = 1;
		public const byte DPOD_AVSTP_EVERYCHAP = 2;
		public const byte DPOD_AVSTP_GROUP = 3;
		public const byte DPOD_AVSTP_MAX = 3;
		/// <summary>
		/// AVSPS numbers eight values 1..8: four two-letter corner names first (1..4), then the
		/// four ending in S (5..8).
		/// </summary>
		public const byte DPOD_AVSPS_MIN = 1;
		public const byte DPOD_AVSPS_LT = 1;
		public const byte DPOD_AVSPS_LB = 2;
		public const byte DPOD_AVSPS_RT = 3;
		public const byte DPOD_AVSPS_RB = 4;
		public const byte DPOD_AVSPS_LS = 5;
		public const byte DPOD_AVSPS_RS = 6;
		public const byte DPOD_AVSPS_TS = 7;
		public const byte DPOD_AVSPS_BS = 8;
		public const byte DPOD_AVSPS_MAX = 8;
		public const byte DPOD_AVHPN_OFF = 0;
		public const byte DPOD_AVHPN_ON = 1;
		public const byte DPOD_AVZFL_OFF = 0;
		public const byte DPOD_AVZFL_ON = 1;
		public const byte DPOD_AVZFL_CFOLD = 2;
		/// <summary>
		/// AVCFP is declared as int, unlike the byte settings around it. It runs 1..4, and both MIN
		/// and INIT equal PATTERN1.
		/// </summary>
		public const int DPOD_AVCFP_MIN = 1;
		public const int DPOD_AVCFP_INIT = 1;
		public const int DPOD_AVCFP_PATTERN1 = 1;
		public const int DPOD_AVCFP_PATTERN2 = 2;
		public const int DPOD_AVCFP_PATTERN3 = 3;
		public const int DPOD_AVCFP_PATTERN4 = 4;
		public const int DPOD_AVCFP_MAX = 4;
		/// <summary>
		/// AVBOP shares the left, right, top, bottom numbering 1..4 with AVCBL.
		/// </summary>
		public const byte DPOD_AVBOP_MIN = 1;
		public const byte DPOD_AVBOP_LEFT = 1;
		public const byte DPOD_AVBOP_RIGHT = 2;
		public const byte DPOD_AVBOP_TOP = 3;
		public const byte DPOD_AVBOP_BOTTOM = 4;
		public const byte DPOD_AVBOP_MAX = 4;
		public const byte DPOD_AVBSS_OFF = 0;
		public const byte DPOD_AVBSS_ON = 1;
		public const byte DPOD_AVBSS_V_FOLD = 2;
		public const byte DPOD_AVBBD_OFF = 0;
		public const byte DPOD_AVBBD_ON = 1;
		public const short DPOD_AVBBM_MIN = 0;
		public const short DPOD_AVBBM_INIT = 500;
		public const short DPOD_AVBBM_MAX = 8000;
		public const byte DPOD_AVBBC_OFF = 0;
		public const byte DPOD_AVBBC_ON = 1;
		public const byte DPOD_AVBGS_OFF = 0;
		public const byte DPOD_AVBGS_ON = 1;
		/// <summary>
		/// AVGSM puts AUTO at 1, below its MIN of 2. A MIN..MAX check therefore accepts only ALL
		/// (2) and PAPER (3), and AUTO needs a separate test.
		/// </summary>
		public const byte DPOD_AVGSM_AUTO = 1;
		public const byte DPOD_AVGSM_MIN = 2;
		public const byte DPOD_AVGSM_ALL = 2;
		public const byte DPOD_AVGSM_PAPER = 3;
		public const byte DPOD_AVGSM_MAX = 3;
		/// <summary>
		/// AVGSV is an int range 0..500000 whose INIT equals MIN.
		/// </summary>
		public const int DPOD_AVGSV_MIN = 0;
		public const int DPOD_AVGSV_INIT = 0;
		public const int DPOD_AVGSV_MAX = 500000;
		/// <summary>
		/// AVBTR has OFF at 0 and three ON variants at 1..3, with no MIN or MAX constant. Treating
		/// it as a plain 0/1 flag would merge the three ON values.
		/// </summary>
		public const byte DPOD_AVBTR_OFF = 0;
		public const byte DPOD_AVBTR_ON_USER = 1;
		public const byte DPOD_AVBTR_ON_DEVICE = 2;
		public const byte DPOD_AVBTR_ON_ABSOLUTE = 3;
		/// <summary>
		/// AVBTC is a symmetric short range -3000..3000 around 0, and AVPTC below repeats it. AVATC
		/// runs 0..6000, and AVTTA repeats -3000..3000 as int.
		/// </summary>
		public const short DPOD_AVBTC_MIN = -3000;
		public const short DPOD_AVBTC_INIT = 0;
		public const short DPOD_AVBTC_MAX = 3000;
		public const short DPOD_AVATC_MIN = 0;
		public const short DPOD_AVATC_INIT = 0;
		public const short DPOD_AVATC_MAX = 6000;
		public const byte DPOD_AVBMA_MIN = 1;
		public const byte DPOD_AVBMA_REDUCE = 1;
		public const byte DPOD_AVBMA_MOVE = 2;
		public const byte DPOD_AVBMA_MAX = 2;
		/// <summary>
		/// AVBUN has two values, ALLPAGES 1 and SEPARATEVOL 2.
		/// </summary>
		public const byte DPOD_AVBUN_MIN = 1;
		public const byte DPOD_AVBUN_ALLPAGES = 1;
		public const byte DPOD_AVBUN_SEPARATEVOL = 2;
		public const byte DPOD_AVBUN_MAX = 2;
		/// <summary>
		/// AVBVP is a byte range 1..99 whose default, 15, lies inside it.
		/// </summary>
		public const byte DPOD_AVBVP_MIN = 1;
		public const byte DPOD_AVBVP_INIT = 15;
		public const byte DPOD_AVBVP_MAX = 99;
		/// <summary>
		/// AVNP2 is a 0/1 pair declared as int rather than byte, as are AVSTA and AVWCP further
		/// down.
		/// </summary>
		public const int DPOD_AVNP2_OFF = 0;
		public const int DPOD_AVNP2_ON = 1;
		public const byte DPOD_AVPBS_OFF = 0;
		public const byte DPOD_AVPBS_ON = 1;
		public const byte DPOD_AVPBS_WITHOUT_TRIM = 2;
		/// <summary>
		/// AVPBT has a single value: MIN, COMPSIZE and MAX are all 1.
		/// </summary>
		public const byte DPOD_AVPBT_MIN = 1;
		public const byte DPOD_AVPBT_COMPSIZE = 1;
		public const byte DPOD_AVPBT_MAX = 1;
		public const short DPOD_AVPTC_MIN = -3000;
		public const short DPOD_AVPTC_INIT = 0;
		public const short DPOD_AVPTC_MAX = 3000;
		/// <summary>
		/// AVPFT numbers twelve values 1..12. The nine names that join two digits take 1..9, and
		/// the three single-digit names, 2, 1 and 0, take 10, 11 and 12.
		/// </summary>
		public const byte DPOD_AVPFT_MIN = 1;
		public const byte DPOD_AVPFT_2AND2 = 1;
		public const byte DPOD_AVPFT_1AND1 = 2;
		public const byte DPOD_AVPFT_2AND0 = 3;
		public const byte DPOD_AVPFT_1AND0 = 4;
		public const byte DPOD_AVPFT_2AND1 = 5;
		public const byte DPOD_AVPFT_1AND2 = 6;
		public const byte DPOD_AVPFT_0AND2 = 7;
		public const byte DPOD_AVPFT_0AND1 = 8;
		public const byte DPOD_AVPFT_0AND0 = 9;
		public const byte DPOD_AVPFT_2 = 10;
		public const byte DPOD_AVPFT_1 = 11;
		public const byte DPOD_AVPFT_0 = 12;
		public const byte DPOD_AVPFT_MAX = 12;
		/// <summary>
		/// AVMWM and AVMHF have an INDETERMINATE state at 255, while the similar AVPWM and AVPHF
		/// define only 0 and 1.
		/// </summary>
		public const byte DPOD_AVMWM_OFF = 0;
		public const byte DPOD_AVMWM_ON = 1;
		public const byte DPOD_AVMWM_INDETERMINATE = 255;
		public const byte DPOD_AVPWM_OFF = 0;
		public const byte DPOD_AVPWM_ON = 1;
		public const byte DPOD_AVMHF_OFF = 0;
		public const byte DPOD_AVMHF_ON = 1;
		public const byte DPOD_AVMHF_INDETERMINATE = 255;
		public const byte DPOD_AVPHF_OFF = 0;
		public const byte DPOD_AVPHF_ON = 1;
		public const byte DPOD_AVPAN_OFF = 0;
		public const byte DPOD_AVPAN_ON = 1;
		public const byte DPOD_AVDTP_OFF = 0;
		public const byte DPOD_AVDTP_ON = 1;
		/// <summary>
		/// AVSNO runs 1..3: ALL_PAGES, then the SINGLE and MULTI DEFINE values.
		/// </summary>
		public const byte DPOD_AVSNO_MIN = 1;
		public const byte DPOD_AVSNO_ALL_PAGES = 1;
		public const byte DPOD_AVSNO_DEFINE_SINGLE = 2;
		public const byte DPOD_AVSNO_DEFINE_MULTI = 3;
		public const byte DPOD_AVSNO_MAX = 3;
		public const byte DPOD_AVMDF_OFF = 0;
		public const byte DPOD_AVMDF_ON = 1;
		/// <summary>
		/// AVNST and AVNEN share the short range 1..100 with default 1. AVNEN also defines LAST as
		/// 0, below its MIN, so a 1..100 check rejects LAST and it needs its own test.
		/// </summary>
		public const short DPOD_AVNST_MIN = 1;
		public const short DPOD_AVNST_INIT = 1;
		public const short DPOD_AVNST_MAX = 100;
		public const short DPOD_AVNEN_MIN = 1;
		public const short DPOD_AVNEN_INIT = 1;
		public const short DPOD_AVNEN_MAX = 100;
		public const short DPOD_AVNEN_LAST = 0;
		/// <summary>
		/// AVNFM runs 0..10. NOPRN is 0, FORM1 and its variants 02 to 08 take 1..8, FORM2 is 9 and
		/// FORM3 is 10.
		/// </summary>
		public const byte DPOD_AVNFM_MIN = 0;
		public const byte DPOD_AVNFM_NOPRN = 0;
		public const byte DPOD_AVNFM_FORM1 = 1;
		public const byte DPOD_AVNFM_FORM1_02 = 2;
		public const byte DPOD_AVNFM_FORM1_03 = 3;
		public const byte DPOD_AVNFM_FORM1_04 = 4;
		public const byte DPOD_AVNFM_FORM1_05 = 5;
		public const byte DPOD_AVNFM_FORM1_06 = 6;
		public const byte DPOD_AVNFM_FORM1_07 = 7;
		public const byte DPOD_AVNFM_FORM1_08 = 8;
		public const byte DPOD_AVNFM_FORM2 = 9;
		public const byte DPOD_AVNFM_FORM3 = 10;
		public const byte DPOD_AVNFM_MAX = 10;
		/// <summary>
		/// The AVNFM_HFINF group repeats the AVNFM numbers 0..10 as int instead of byte, so
		/// converting between the two needs only a cast. AVNCT_HFINF and AVHSP_HF do the same for
		/// AVNCT and AVHSP.
		/// </summary>
		public const int DPOD_AVNFM_HFINF_MIN = 0;
		public const int DPOD_AVNFM_HFINF_NOPRN = 0;
		public const int DPOD_AVNFM_HFINF_FORM1 = 1;
		public const int DPOD_AVNFM_HFINF_FORM1_02 = 2;
		public const int DPOD_AVNFM_HFINF_FORM1_03 = 3;
		public const int DPOD_AVNFM_HFINF_FORM1_04 = 4;
		public const int DPOD_AVNFM_FORM1_HFINF_05 = 5;
		public const int DPOD_AVNFM_HFINF_FORM1_06 = 6;
		public const int DPOD_AVNFM_HFINF_FORM1_07 = 7;
		public const int DPOD_AVNFM_HFINF_FORM1_08 = 8;
		public const int DPOD_AVNFM_HFINF_FORM2 = 9;
		public const int DPOD_AVNFM_HFINF_FORM3 = 10;
		public const int DPOD_AVNFM_HFINF_MAX = 10;
		/// <summary>
		/// AVNDP, AVNCP and AVNCT are plain 0/1 byte flags.
		/// </summary>
		public const byte DPOD_AVNDP_OFF = 0;
		public const byte DPOD_AVNDP_ON = 1;
		public const byte DPOD_AVNCP_OFF = 0;
		public const byte DPOD_AVNCP_ON = 1;
		public const byte DPOD_AVNCT_OFF = 0;
		public const byte DPOD_AVNCT_ON = 1;
		public const int DPOD_AVNCT_HFINF_OFF = 0;
		public const int DPOD_AVNCT_HFINF_ON = 1;
		/// <summary>
		/// AVHFR has MIN and BOOK_COMMON both at 0, but INIT is 1, so the default is not the
		/// BOOK_COMMON value. No MAX is defined.
		/// </summary>
		public const int DPOD_AVHFR_MIN = 0;
		public const int DPOD_AVHFR_BOOK_COMMON = 0;
		public const int DPOD_AVHFR_INIT = 1;
		/// <summary>
		/// AVHSC_HEADER and AVHSC_FOOTER are 1 and 2, the same numbers as the MS HEADER and FOOTER
		/// HFTYPE codes below.
		/// </summary>
		public const int DPOD_AVHSC_HEADER = 1;
		public const int DPOD_AVHSC_FOOTER = 2;
		/// <summary>
		/// AVHSM, AVSSM and AVCSM share one numbering: SEPARATE 1, SAME_VALUE 2 and REVERSAL_VALUE
		/// 3, with MIN 1 and MAX 3.
		/// </summary>
		public const byte DPOD_AVHSM_MIN = 1;
		public const byte DPOD_AVHSM_SEPARATE = 1;
		public const byte DPOD_AVHSM_SAME_VALUE = 2;
		public const byte DPOD_AVHSM_REVERSAL_VALUE = 3;
		public const byte DPOD_AVHSM_MAX = 3;
		public const byte DPOD_AVNLP_OFF = 0;
		public const byte DPOD_AVNLP_ON = 1;
		public const byte DPOD_AVNIP_OFF = 0;
		public const byte DPOD_AVNIP_ON = 1;
		public const int DPOD_AVSTA_OFF = 0;
		public const int DPOD_AVSTA_ON = 1;
		/// <summary>
		/// The AVHPA, AVHPO, AVHCA, AVHCO and AVHCP ints each have MIN and INIT of 1 but no MAX, so
		/// only a lower bound is defined for them.
		/// </summary>
		public const int DPOD_AVHPA_MIN = 1;
		public const int DPOD_AVHPA_INIT = 1;
		public const int DPOD_AVHPO_MIN = 1;
		public const int DPOD_AVHPO_INIT = 1;
		public const int DPOD_AVHCA_MIN = 1;
		public const int DPOD_AVHCA_INIT = 1;
		public const int DPOD_AVHCO_MIN = 1;
		public const int DPOD_AVHCO_INIT = 1;
		public const int DPOD_AVHCP_MIN = 1;
		public const int DPOD_AVHCP_INIT = 1;
		/// <summary>
		/// AVHFP has the same -100000..100000 range and 0 default as AVHFS below, but no
		/// INDETERMINATE value.
		/// </summary>
		public const int DPOD_AVHFP_MIN = -100000;
		public const int DPOD_AVHFP_INIT = 0;
		public const int DPOD_AVHFP_MAX = 100000;
		public const byte DPOD_AVHSP_MIN = 0;
		public const byte DPOD_AVHSP_NONE = 0;
		public const byte DPOD_AVHSP_COMMON = 1;
		public const byte DPOD_AVHSP_ARBITRARY = 2;
		public const byte DPOD_AVHSP_MAX = 2;
		public const int DPOD_AVHSP_HF_MIN = 0;
		public const int DPOD_AVHSP_HF_NONE = 0;
		public const int DPOD_AVHSP_HF_COMMON = 1;
		public const int DPOD_AVHSP_HF_ARBITRARY = 2;
		public const int DPOD_AVHSP_HF_MAX = 2;
		/// <summary>
		/// The four HFTYPE codes 1..4 combine MS and PR with HEADER and FOOTER, MS first. No MIN or
		/// MAX is given.
		/// </summary>
		public const int DPOD_HFTYPE_MS_HEADER = 1;
		public const int DPOD_HFTYPE_MS_FOOTER = 2;
		public const int DPOD_HFTYPE_PR_HEADER = 3;
		public const int DPOD_HFTYPE_PR_FOOTER = 4;
		public const byte DPOD_AVHFN_OFF = 0;
		public const byte DPOD_AVHFN_ON = 1;
		/// <summary>
		/// AVHFN marks INDETERMINATE with 2, not the 255 used by the other byte settings, so a test
		/// for 255 does not detect it here.
		/// </summary>
		public const byte DPOD_AVHFN_INDETERMINATE = 2;
		public const int DPOD_AVHFS_MIN = -100000;
		public const int DPOD_AVHFS_INIT = 0;
		public const int DPOD_AVHFS_MAX = 100000;
		public const int DPOD_AVHFS_INDETERMINATE = 2147483647;
		/// <summary>
		/// AVPFM numbers PSOURCE 1 and MTYPE 2. AVFCM, AVBCM, AVTPM, AVILM and AVWCM repeat that
		/// same pair and range.
		/// </summary>
		public const byte DPOD_AVPFM_MIN = 1;
		public const byte DPOD_AVPFM_PSOURCE = 1;
		public const byte DPOD_AVPFM_MTYPE = 2;
		public const byte DPOD_AVPFM_MAX = 2;
		/// <summary>
		/// The DMBIN ints have NULL at 0 and DEVMODE at -1. DMRES_DEVMODE and AVCMD_DEVMODE further
		/// down are both 0, so DEVMODE is not one number across these settings.
		/// </summary>
		public const int DPOD_DMBIN_NULL = 0;
		public const int DPOD_DMBIN_DEVMODE = -1;
		public const byte DPOD_AVPCT_MIN = 1;
		public const byte DPOD_AVPCT_REGULAR = 1;
		public const byte DPOD_AVPCT_4CARDS = 2;
		public const byte DPOD_AVPCT_MAX = 2;
		/// <summary>
		/// AVCMP runs 1..4 with DEVMODE as the last value. Its INDETERMINATE value, 255, lies
		/// outside that range.
		/// </summary>
		public const byte DPOD_AVCMP_MIN = 1;
		public const byte DPOD_AVCMP_COLOR = 1;
		public const byte DPOD_AVCMP_MONOCHROME = 2;
		public const byte DPOD_AVCMP_AUTOCOLOR = 3;
		public const byte DPOD_AVCMP_DEVMODE = 4;
		public const byte DPOD_AVCMP_MAX = 4;
		public const byte DPOD_AVCMP_INDETERMINATE = 255;
		/// <summary>
		/// AVDEC is a bit set. FCV is 1, TAB 2, ILV 4, BCV 8 and WCV 16, and each combined name is
		/// the OR of its parts, for example FCV_TAB_ILV = 1|2|4 = 7 and WCV_FCV_ILV_BCV = 16|1|4|8
		/// = 29. A single flag is tested with a bitwise AND, not by comparing against the listed
		/// combinations.
		/// </summary>
		public const byte DPOD_AVDEC_MIN = 0;
		public const byte DPOD_AVDEC_NONE = 0;
		public const byte DPOD_AVDEC_FCV = 1;
		public const byte DPOD_AVDEC_TAB = 2;
		public const byte DPOD_AVDEC_ILV = 4;
		public const byte DPOD_AVDEC_BCV = 8;
		public const byte DPOD_AVDEC_FCV_TAB = 3;
		public const byte DPOD_AVDEC_FCV_ILV = 5;
		public const byte DPOD_AVDEC_FCV_BCV = 9;
		public const byte DPOD_AVDEC_TAB_ILV = 6;
		public const byte DPOD_AVDEC_TAB_BCV = 10;
		public const byte DPOD_AVDEC_ILV_BCV = 12;
		public const byte DPOD_AVDEC_FCV_TAB_ILV = 7;
		public const byte DPOD_AVDEC_FCV_TAB_BCV = 11;
		public const byte DPOD_AVDEC_FCV_ILV_BCV = 13;
		public const byte DPOD_AVDEC_TAB_ILV_BCV = 14;
		public const byte DPOD_AVDEC_FCV_TAB_ILV_BCV = 15;
		/// <summary>
		/// No named WCV combination includes TAB (2); the WCV values are 16, 17, 20, 21, 24, 25, 28
		/// and 29. MAX is 31, the value with all five bits set, so a MIN..MAX check admits any mix
		/// of the five flags, named or not.
		/// </summary>
		public const byte DPOD_AVDEC_WCV = 16;
		public const byte DPOD_AVDEC_WCV_FCV = 17;
		public const byte DPOD_AVDEC_WCV_ILV = 20;
		public const byte DPOD_AVDEC_WCV_BCV = 24;
		public const byte DPOD_AVDEC_WCV_FCV_ILV = 21;
		public const byte DPOD_AVDEC_WCV_FCV_BCV = 25;
		public const byte DPOD_AVDEC_WCV_ILV_BCV = 28;
		public const byte DPOD_AVDEC_WCV_FCV_ILV_BCV = 29;
		public const byte DPOD_AVDEC_MAX = 31;
		/// <summary>
		/// AVFCV, AVBCV, AVILV, AVKCV and AVWCV share one numbering: NONE 0, INSERTER 1 and
		/// SELECTBIN 2, with MIN 0 and MAX 2.
		/// </summary>
		public const byte DPOD_AVFCV_MIN = 0;
		public const byte DPOD_AVFCV_NONE = 0;
		public const byte DPOD_AVFCV_INSERTER = 1;
		public const byte DPOD_AVFCV_SELECTBIN = 2;
		public const byte DPOD_AVFCV_MAX = 2;
		public const byte DPOD_AVFCM_MIN = 1;
		public const byte DPOD_AVFCM_PSOURCE = 1;
		public const byte DPOD_AVFCM_MTYPE = 2;
		public const byte DPOD_AVFCM_MAX = 2;
		/// <summary>
		/// AVFCP, AVBCP, AVTPI, AVTPC, AVTNF, AVILB, AVILP and AVINF are further 0/1 byte flags
		/// without range constants.
		/// </summary>
		public const byte DPOD_AVFCP_OFF = 0;
		public const byte DPOD_AVFCP_ON = 1;
		public const byte DPOD_AVBCV_MIN = 0;
		public const byte DPOD_AVBCV_NONE = 0;
		public const byte DPOD_AVBCV_INSERTER = 1;
		public const byte DPOD_AVBCV_SELECTBIN = 2;
		public const byte DPOD_AVBCV_MAX = 2;
		public const byte DPOD_AVBCM_MIN = 1;
		public const byte DPOD_AVBCM_PSOURCE = 1;
		public const byte DPOD_AVBCM_MTYPE = 2;
		public const byte DPOD_AVBCM_MAX = 2;
		public const byte DPOD_AVTPI_OFF = 0;
		public const byte DPOD_AVTPI_ON = 1;
		public const byte DPOD_AVTPM_MIN = 1;
		public const byte DPOD_AVTPM_PSOURCE = 1;
		public const byte DPOD_AVTPM_MTYPE = 2;
		public const byte DPOD_AVTPM_MAX = 2;
		public const byte DPOD_AVBCP_OFF = 0;
		public const byte DPOD_AVBCP_ON = 1;
		/// <summary>
		/// AVTPT values are short. DEFAULTTYPE is 1 and each N_PART name takes N for 2..10, while
		/// each LETTER_ name takes 20 + N, so LETTER_FIVE_PART is 25. There is no MIN or MAX, and
		/// 11..21 are unused.
		/// </summary>
		public const short DPOD_AVTPT_DEFAULTTYPE = 1;
		public const short DPOD_AVTPT_TWO_PART = 2;
		public const short DPOD_AVTPT_THREE_PART = 3;
		public const short DPOD_AVTPT_FOUR_PART = 4;
		public const short DPOD_AVTPT_FIVE_PART = 5;
		public const short DPOD_AVTPT_SIX_PART = 6;
		public const short DPOD_AVTPT_SEVEN_PART = 7;
		public const short DPOD_AVTPT_EIGHT_PART = 8;
		public const short DPOD_AVTPT_NINE_PART = 9;
		public const short DPOD_AVTPT_TEN_PART = 10;
		public const short DPOD_AVTPT_LETTER_TWO_PART = 22;
		public const short DPOD_AVTPT_LETTER_THREE_PART = 23;
		public const short DPOD_AVTPT_LETTER_FOUR_PART = 24;
		public const short DPOD_AVTPT_LETTER_FIVE_PART = 25;
		public const short DPOD_AVTPT_LETTER_SIX_PART = 26;
		public const short DPOD_AVTPT_LETTER_SEVEN_PART = 27;
		public const short DPOD_AVTPT_LETTER_EIGHT_PART = 28;
		public const short DPOD_AVTPT_LETTER_NINE_PART = 29;
		public const short DPOD_AVTPT_LETTER_TEN_PART = 30;
		public const byte DPOD_AVTPC_OFF = 0;
		public const byte DPOD_AVTPC_ON = 1;
		public const int DPOD_AVTTA_MIN = -3000;
		public const int DPOD_AVTTA_INIT = 0;
		public const int DPOD_AVTTA_MAX = 3000;
		public const byte DPOD_AVTNF_OFF = 0;
		public const byte DPOD_AVTNF_ON = 1;
		public const byte DPOD_AVILV_MIN = 0;
		public const byte DPOD_AVILV_NONE = 0;
		public const byte DPOD_AVILV_INSERTER = 1;
		public const byte DPOD_AVILV_SELECTBIN = 2;
		public const byte DPOD_AVILV_MAX = 2;
		public const byte DPOD_AVILM_MIN = 1;
		public const byte DPOD_AVILM_PSOURCE = 1;
		public const byte DPOD_AVILM_MTYPE = 2;
		public const byte DPOD_AVILM_MAX = 2;
		public const byte DPOD_AVILB_OFF = 0;
		public const byte DPOD_AVILB_ON = 1;
		public const byte DPOD_AVILP_OFF = 0;
		public const byte DPOD_AVILP_ON = 1;
		public const byte DPOD_AVKCV_MIN = 0;
		public const byte DPOD_AVKCV_NONE = 0;
		public const byte DPOD_AVKCV_INSERTER = 1;
		public const byte DPOD_AVKCV_SELECTBIN = 2;
		public const byte DPOD_AVKCV_MAX = 2;
		public const byte DPOD_AVINF_OFF = 0;
		public const byte DPOD_AVINF_ON = 1;
		public const byte DPOD_AVITT_MIN = 255;
		public const byte DPOD_AVITT_NULL = 255;
		public const byte DPOD_AVITT_TAB1 = 0;
		public const byte DPOD_AVITT_TAB2 = 1;
		public const byte DPOD_AVITT_MAX = 1;
		public const byte DPOD_AVWCV_MIN = 0;
		public const byte DPOD_AVWCV_NONE = 0;
		public const byte DPOD_AVWCV_INSERTER = 1;
		public const byte DPOD_AVWCV_SELECTBIN = 2;
		public const byte DPOD_AVWCV_MAX = 2;
		public const byte DPOD_AVWCM_MIN = 1;
		public const byte DPOD_AVWCM_PSOURCE = 1;
		public const byte DPOD_AVWCM_MTYPE = 2;
		public const byte DPOD_AVWCM_MAX = 2;
		public const int DPOD_AVWCP_OFF = 0;
		public const int DPOD_AVWCP_ON = 1;
		/// <summary>
		/// AVFPG has two values, 1 and 2. AVLPG next to it has three, 1..3, with PRT_SEQUENTIAL
		/// first.
		/// </summary>
		public const byte DPOD_AVFPG_MIN = 1;
		public const byte DPOD_AVFPG_PRT_2NDPAGE = 1;
		public const byte DPOD_AVFPG_BLANK_2NDPAGE = 2;
		public const byte DPOD_AVFPG_MAX = 2;
		public const byte DPOD_AVLPG_MIN = 1;
		public const byte DPOD_AVLPG_PRT_SEQUENTIAL = 1;
		public const byte DPOD_AVLPG_PRT_LASTPAGE = 2;
		public const byte DPOD_AVLPG_PRT_LAST2PAGES = 3;
		public const byte DPOD_AVLPG_MAX = 3;
		/// <summary>
		/// AVPSW has AUTO 1 and MANUAL 2 as its whole range.
		/// </summary>
		public const byte DPOD_AVPSW_MIN = 1;
		public const byte DPOD_AVPSW_AUTO = 1;
		public const byte DPOD_AVPSW_MANUAL = 2;
		public const byte DPOD_AVPSW_MAX = 2;
		/// <summary>
		/// AVSWV is a short range 0..10000 with default 100.
		/// </summary>
		public const short DPOD_AVSWV_MIN = 0;
		public const short DPOD_AVSWV_INIT = 100;
		public const short DPOD_AVSWV_MAX = 10000;
		public const byte DPOD_AVSPP_OFF = 0;
		public const byte DPOD_AVSPP_ON = 1;
		public const int DPOD_DMRES_DEVMODE = 0;
		public const int DPOD_AVCMD_DEVMODE = 0;
		public const byte DPOD_AVSSM_MIN = 1;
		public const byte DPOD_AVSSM_SEPARATE = 1;
		public const byte DPOD_AVSSM_SAME_VALUE = 2;
		public const byte DPOD_AVSSM_REVERSAL_VALUE = 3;
		public const byte DPOD_AVSSM_MAX = 3;
		/// <summary>
		/// AVSFT has two sentinels outside its -100000..100000 range: INDETERMINATE at
		/// Int32.MaxValue (2147483647) and NOT_ACTIVE at Int32.MinValue (-2147483648). The two
		/// states stay apart from each other and from every real value.
		/// </summary>
		public const int DPOD_AVSFT_MIN = -100000;
		public const int DPOD_AVSFT_INIT = 0;
		public const int DPOD_AVSFT_MAX = 100000;
		public const int DPOD_AVSFT_INDETERMINATE = 2147483647;
		public const int DPOD_AVSFT_NOT_ACTIVE = -2147483648;
		public const byte DPOD_AVCSM_MIN = 1;
		public const byte DPOD_AVCSM_SEPARATE = 1;
		public const byte DPOD_AVCSM_SAME_VALUE = 2;
		public const byte DPOD_AVCSM_REVERSAL_VALUE = 3;
		public const byte DPOD_AVCSM_MAX = 3;
		/// <summary>
		/// AVCST has the same range and default as AVSFT but defines neither sentinel.
		/// </summary>
		public const int DPOD_AVCST_MIN = -100000;
		public const int DPOD_AVCST_INIT = 0;
		public const int DPOD_AVCST_MAX = 100000;
		/// <summary>
		/// The cnDelSprtPdf ints number three values: None 0, 1Of2 1 and 2Of2 2.
		/// </summary>
		public const int cnDelSprtPdfNone = 0;
		public const int cnDelSprtPdf1Of2 = 1;
		public const int cnDelSprtPdf2Of2 = 2;
		/// <summary>
		/// Each cdwOtm uint has exactly one bit set, powers of two from 1 to 128, so they combine
		/// with OR: cdwOtmWatermark | cdwOtmHdrFtr gives 3, and all eight low flags together give
		/// 255.
		/// </summary>
		public const uint cdwOtmWatermark = 1u;
		public const uint cdwOtmHdrFtr = 2u;
		public const uint cdwOtmAnnotation = 4u;
		public const uint cdwOtmVarItem = 8u;
		public const uint cdwOtmPdf = 16u;
		public const uint cdwOtmTabStr = 32u;
		public const uint cdwOtmTabAnn = 64u;
		public const uint cdwOtmIlvAnn = 128u;
		/// <summary>
		/// cdwOtmPdfFix is bit 31 (2147483648u, which is 1u &lt;&lt; 31), the top bit of a uint.
		/// Bits 8 to 30 are left unnamed between it and cdwOtmIlvAnn, and the value does not fit in
		/// a signed int.
		/// </summary>
		public const uint cdwOtmPdfFix = 2147483648u;
		/// <summary>
		/// AVPBD is another int range -100000..100000 with default 0.
		/// </summary>
		public const int DPOD_AVPBD_MIN = -100000;
		public const int DPOD_AVPBD_INIT = 0;
		public const int DPOD_AVPBD_MAX = 100000;
		/// <summary>
		/// AVCOR runs 1..2, with INIT, MIN and PORTRAIT all equal to 1.
		/// </summary>
		public const byte DPOD_AVCOR_MIN = 1;
		public const byte DPOD_AVCOR_INIT = 1;
		public const byte DPOD_AVCOR_PORTRAIT = 1;
		public const byte DPOD_AVCOR_LANDSCAPE = 2;
		public const byte DPOD_AVCOR_MAX = 2;
		/// <summary>
		/// AVCHM, AVCPP and AVCLD each have INIT equal to MIN (1), and each puts its NONE entry
		/// last rather than at 0: AVCHM_NONE is 2, AVCPP_NONE is 3 and AVCLD_NONE is 2.
		/// </summary>
		public const byte DPOD_AVCHM_MIN = 1;
		public const byte DPOD_AVCHM_INIT = 1;
		public const byte DPOD_AVCHM_NUMBER = 1;
		public const byte DPOD_AVCHM_NONE = 2;
		public const byte DPOD_AVCHM_MAX = 2;
		public const byte DPOD_AVCPP_MIN = 1;
		public const byte DPOD_AVCPP_INIT = 1;
		public const byte DPOD_AVCPP_FTR = 1;
		public const byte DPOD_AVCPP_HDR = 2;
		public const byte DPOD_AVCPP_NONE = 3;
		public const byte DPOD_AVCPP_MAX = 3;
		public const byte DPOD_AVCLD_MIN = 1;
		public const byte DPOD_AVCLD_INIT = 1;
		public const byte DPOD_AVCLD_INSERT = 1;
		public const byte DPOD_AVCLD_NONE = 2;
		public const byte DPOD_AVCLD_MAX = 2;
		/// <summary>
		/// AVCPC is a plain 0/1 flag.
		/// </summary>
		public const byte DPOD_AVCPC_OFF = 0;
		public const byte DPOD_AVCPC_ON = 1;
		/// <summary>
		/// AVCPT has one named value, OFF at -1, and no range constants.
		/// </summary>
		public const int DPOD_AVCPT_OFF = -1;
		/// <summary>
		/// AVTFS is an int range 800..7200 with default 1800.
		/// </summary>
		public const int DPOD_AVTFS_MIN = 800;
		public const int DPOD_AVTFS_INIT = 1800;
		public const int DPOD_AVTFS_MAX = 7200;

		/// <summary>属性ID</summary>
		public enum DtIwdAttributeId
		{
			/// <summary>属性指定なし</summary>
			None = 0,
			/// <summary>刷り指示</summary>
			AccordSpecprn = 1,	// 刷り指示
			/// <summary>ページ順－BookAttr設定に従う</summary>
			PoFollowBookattr = 10,	// ページ順－BookAttr設定に従う
			/// <summary>用紙サイズ</summary>
			PaperSize = 11,	// 用紙サイズ
			/// <summary>原稿の向き</summary>
			DocOrientation = 13,	// 原稿の向き
			/// <summary>完成サイズ－BookAttr設定に従う</summary>
			PcFollowBookattr = 405,	// 完成サイズ－BookAttr設定に従う
			/// <summary>完成サイズ</summary>
			CompletionSize = 401,	// 完成サイズ
			/// <summary>完成幅</summary>
			CompsizeX = 402,	// 完成幅
			/// <summary>完成高さ</summary>
			CompsizeY = 403,	// 完成高さ
			/// <summary>完成向き</summary>
			CompletionOrient = 404,	// 完成向き
			/// <summary>別紙で拡大</summary>
			ZoomForPaper = 12,	// 別紙で拡大
			/// <summary>面付け方法</summary>
			ImpositionMode = 411,	// 面付け方法
			/// <summary>検版付き多面付</summary>
			MultiplePrint = 305,	// 検版付き多面付
			/// <summary>印刷断裁</summary>
			AignCutEdge = 306,	// 印刷断裁
			/// <summary>断裁方向</summary>
			CutEdgeDirection = 307,	// 断裁方向
			/// <summary>面付け行数</summary>
			ImpositionRows = 412,	// 面付け行数
			/// <summary>面付け列数</summary>
			ImpositionCols = 413,	// 面付け列数
			/// <summary>面付け割付</summary>
			ImpositionMethod = 414,	// 面付け割付
			/// <summary>部開始設定あり</summary>
			MultiRecord = 415,	// 部開始設定あり
			/// <summary>裁ち落とし印刷する</summary>
			Bleedmark = 416,	// 裁ち落とし印刷する
			/// <summary>印刷する裁ち落とし部位</summary>
			BleedmarkType = 431,	// 印刷する裁ち落とし部位
			/// <summary>裁ち落としの大きさ</summary>
			BleedmarkWidth = 432,	// 裁ち落としの大きさ
			/// <summary>裁ち落とし位置指定線(四隅)</summary>
			BleedmarkCorner = 433,	// 裁ち落とし位置指定線(四隅)
			/// <summary>裁ち落とし位置指定線(四辺中央)</summary>
			BleedmarkCenter = 434,	// 裁ち落とし位置指定線(四辺中央)
			/// <summary>裁ち落とし位置指定線(中折り位置)</summary>
			BleedmarkFold = 435,	// 裁ち落とし位置指定線(中折り位置)
			/// <summary>裁ち落とし指示は上辺だけ</summary>
			BleedmarkOnlytop = 436,	// 裁ち落とし指示は上辺だけ
			/// <summary>上辺裁ち落とし</summary>
			BleedTop = 437,	// 上辺裁ち落とし
			/// <summary>下辺裁ち落とし</summary>
			BleedBottom = 438,	// 下辺裁ち落とし
			/// <summary>左辺裁ち落とし</summary>
			BleedLeft = 439,	// 左辺裁ち落とし
			/// <summary>右辺裁ち落とし</summary>
			BleedRight = 440,	// 右辺裁ち落とし
			/// <summary>上下左右共通の裁ち落とし</summary>
			BleedUnison = 444,	// 上下左右共通の裁ち落とし
			/// <summary>仕上がりマイナスの値</summary>
			BleedMilling = 445,	// 仕上がりマイナスの値
			/// <summary>倍率指定－裁落拡大時に倍率指定か</summary>
			ZoomForBleed = 446,	// 倍率指定－裁落拡大時に倍率指定か
			/// <summary>裁ち落とし情報を印刷する</summary>
			BleedInformation = 447,	// 裁ち落とし情報を印刷する
			/// <summary>IWD名情報を印刷する</summary>
			BleedInformationIwdname = 451,	// IWD名情報を印刷する
			/// <summary>デジタル印刷の年月日情報を印刷する</summary>
			BleedInformationDate = 452,	// デジタル印刷の年月日情報を印刷する
			/// <summary>折丁情報を印刷する</summary>
			BleedInformationFolio = 453,	// 折丁情報を印刷する
			/// <summary>その他の印刷情報を印刷する</summary>
			BleedInformationCustom = 454,	// その他の印刷情報を印刷する
			/// <summary>レイアウト－BookAttr設定に従う</summary>
			PlFollowBookattr = 20,	// レイアウト－BookAttr設定に従う
			/// <summary>ページレイアウト</summary>
			PageLayout = 21,	// ページレイアウト
			/// <summary>面付け順序</summary>
			PageOrder = 22,	// 面付け順序
			/// <summary>罫線</summary>
			BorderLine = 23,	// 罫線
			/// <summary>倍率指定－BookAttr設定に従う</summary>
			PzFollowBookattr = 406,	// 倍率指定－BookAttr設定に従う
			/// <summary>倍率指定</summary>
			ZoomForArea = 32,	// 倍率指定
			/// <summary>配置－BookAttr設定に従う</summary>
			PaFollowBookattr = 30,	// 配置－BookAttr設定に従う
			/// <summary>配置－ChptAttr設定に従う</summary>
			PaFollowChapattr = 31,	// 配置－ChptAttr設定に従う
			/// <summary>ページ回転</summary>
			PageRotation = 33,	// ページ回転
			/// <summary>印刷内容の配置</summary>
			MsArrange = 34,	// 印刷内容の配置
			/// <summary>拡大縮小しない</summary>
			NoZoom = 35,	// 拡大縮小しない
			/// <summary>拡大縮小する－自由指定</summary>
			FreeZoom = 36,	// 拡大縮小する－自由指定
			/// <summary>倍率(1以下縮小)</summary>
			ZoomRate = 37,	// 倍率(1以下縮小)
			/// <summary>印刷内容の水平位置</summary>
			Ms_PosX = 38,	// 印刷内容の水平位置
			/// <summary>印刷内容の垂直位置</summary>
			Ms_PosY = 39,	// 印刷内容の垂直位置
			/// <summary>印刷内容の水平位置の数値</summary>
			MsPosXLength = 301,	// 印刷内容の水平位置の数値
			/// <summary>印刷内容の垂直位置の数値</summary>
			MsPosYLlength = 302,	// 印刷内容の垂直位置の数値
			/// <summary>ページ内余白－左</summary>
			PmarginLeft = 290,	// ページ内余白－左
			/// <summary>ページ内余白－上</summary>
			PmarginTop = 291,	// ページ内余白－上
			/// <summary>ページ内余白－右</summary>
			PmarginRight = 292,	// ページ内余白－右
			/// <summary>ページ内余白－下</summary>
			PmarginBottom = 293,	// ページ内余白－下
			/// <summary>ヘッダと本文の間隔</summary>
			PhdTop = 294,	// ヘッダと本文の間隔
			/// <summary>本文とフッターの間隔</summary>
			PftBottom = 295,	// 本文とフッターの間隔
			/// <summary>ページ内余白－外側</summary>
			PmarginOutside = 296,	// ページ内余白－外側
			/// <summary>ページ内余白－内側</summary>
			PmarginInside = 297,	// ページ内余白－内側
			/// <summary>印刷形態－Bookattrの設定に従う</summary>
			PstFollowBookattr = 44,	// 印刷形態－Bookattrの設定に従う
			/// <summary>印刷形態－１つづきか章ごとか</summary>
			PrintStyle = 40,	// 印刷形態－１つづきか章ごとか
			/// <summary>中とじか完全とじか</summary>
			BookletMethod = 501,	// 中とじか完全とじか
			/// <summary>章－改丁の処理</summary>
			ChapDivide = 41,	// 章－改丁の処理
			/// <summary>章番を付けない</summary>
			FnFollowBookattr = 42,	// 章番を付けない
			/// <summary>本文用紙で中とじ</summary>
			StapleChap = 43,	// 本文用紙で中とじ
			/// <summary>綴じ方向－ページ単位のページ順の設定に従う</summary>
			BindLocation = 50,	// 綴じ方向－ページ単位のページ順の設定に従う
			/// <summary>綴じ方向</summary>
			CompBindLocation = 502,	// 綴じ方向
			/// <summary>綴じ幅</summary>
			BindMargin = 51,	// 綴じ幅
			/// <summary>綴じ位置調整</summary>
			MsAdjust = 52,	// 綴じ位置調整
			/// <summary>中とじする</summary>
			Staple = 53,	// 中とじする
			/// <summary>中とじ位置</summary>
			StaplePos = 54,	// 中とじ位置
			/// <summary>パンチ穴あける</summary>
			HolePunch = 55,	// パンチ穴あける
			/// <summary>外三つ折り</summary>
			ZFold = 56,	// 外三つ折り
			/// <summary>Ｃ折りパターン</summary>
			CFoldPattern = 583, // Ｃ折りパターン
			/// <summary>表紙開く</summary>
			BkltOpen = 60,	// 表紙開く
			/// <summary>表紙に中とじ</summary>
			BkltSaddleStitch = 61,	// 表紙に中とじ
			/// <summary>表紙糊付け</summary>
			BkltBind = 62,	// 表紙糊付け
			/// <summary>表紙糊づけの幅</summary>
			BkltBindMargin = 63,	// 表紙糊づけの幅
			/// <summary>親指のり</summary>
			BkltBindCenter = 64,	// 親指のり
			/// <summary>表紙断裁する</summary>
			BkltTrimmer = 65,	// 表紙断裁する
			/// <summary>表紙断裁量</summary>
			BkltTrimmerCut = 66,	// 表紙断裁量
			/// <summary>表紙断裁量の値</summary>
			BkltAbsTrimmerCut = 503, // 表紙断裁量の値
			/// <summary>表紙段見当量</summary>										
			BkltMsAdjust = 67,	// 表紙段見当量
			/// <summary>独立するか, しないか</summary>
			BkltUnit = 68,	// 独立するか, しないか
			/// <summary>独立する場合－製本単位</summary>
			BkltVolPage = 69,	// 独立する場合－製本単位
			/// <summary>背寸法を足す</summary>
			BkltGutterShift = 511, // 背寸法を足す
			/// <summary>背寸法を足す 方法</summary>
			BkltGutterShiftMethod = 512, // 背寸法を足す 方法
			/// <summary>背寸法を足す 製本単位 すべて</summary>
			BkltGutterShiftvolAll = 513, // 背寸法を足す 製本単位 すべて
			/// <summary>背寸法を足す 製本単位 ページ</summary>
			BkltGutterShiftvolPaper = 514, // 背寸法を足す 製本単位 ページ
			/// <summary>写真集背のり</summary>
			PbStarch = 521,	// 写真集背のり
			/// <summary>写真集－三方断裁するか</summary>
			PbTrimmer = 522,	// 写真集－三方断裁するか
			/// <summary>写真集－上辺断裁量</summary>
			PbTrimmercutTop = 523,	// 写真集－上辺断裁量
			/// <summary>写真集－下辺断裁量</summary>
			PbTrimmercutBtm = 524,	// 写真集－下辺断裁量
			/// <summary>写真集－小口断裁量</summary>
			PbTrimmercutEnd = 525,	// 写真集－小口断裁量
			/// <summary>写真集－表紙のタイプ</summary>
			PbFrontcoverType = 526,	// 写真集－表紙のタイプ
			/// <summary>写真集－表紙用紙サイズ</summary>
			PbFrontcoverSize = 527,	// 写真集－表紙用紙サイズ
			/// <summary>
			/// The Pb values jump here from 527 to 575 and continue to 582. Each member takes its
			/// number from the explicit assignment, not from its position, so moving these lines
			/// within the enum changes no value.
			/// </summary>
			PbBookImagePosVertical = 575,//本文の上下方向の位置
			PbBookImagePosHorizontal = 576,//本文の左右方向の位置
			PbCoverImagePosVertical = 577,	//表紙の上下方向の位置
			PbCoverImagePosHorizontal = 578,//表紙の左右方向の位置
			PbTrimAngleTop = 579,			//写真集－上辺断裁量の値
			PbTrimAngleBtm = 580,			//写真集－下辺断裁量の値
			PbTrimAngleEnd = 581,			//写真集－小口断裁量の値
			PbTrimPosVertical = 582,		//写真集－位置

			/// <summary>ページ－BookAttr設定に従うか</summary>
			EdFollowBookattr = 70,	// ページ－BookAttr設定に従うか
			/// <summary>ページ－ChptAttr設定に従うか</summary>
			EdFollowChapattr = 71,	// ページ－ChptAttr設定に従うか
			/// <summary>模様や文字を印刷する</summary>
			MsWatermark = 72,	// 模様や文字を印刷する
			/// <summary>カバーに模様や文字を印刷する</summary>
			PaperWatermark = 73,	// カバーに模様や文字を印刷する
			/// <summary>ページ番号・文を印刷する</summary>
			MsHdrftr = 74,	// ページ番号・文を印刷する
			/// <summary>表紙にページ番号・文を印刷する</summary>
			PaperHdrftr = 75,	// 表紙にページ番号・文を印刷する
			/// <summary>付箋紙を印刷する</summary>
			PrnAnnotation = 76,	// 付箋紙を印刷する
			/// <summary>トラストプリント</summary>
			Trustprint = 79,	// トラストプリント

			/// <summary>見返し部以前ページ通しの元番号</summary>
			HhdSerialNo = 80,	// 見返し部以前ページ通しの元番号
			/// <summary>見返し部以前PN開始番号</summary>
			MhdSnoStart = 81,	// 見返し部以前PN開始番号
			/// <summary>見返し部以前CN開始番号</summary>
			MhdSnoChapform = 82,	// 見返し部以前CN開始番号
			/// <summary>見返し部以前CPN開始番号</summary>
			MhdSnoPageform = 83,	// 見返し部以前CPN開始番号
			/// <summary>本文見返し部以前ページなし開始</summary>
			MhdNoprnDoc1stpg = 84,	// 本文見返し部以前ページなし開始
			/// <summary>本文見返し部以前章ページなし指定</summary>
			MhdNoprnChp1stpg = 85,	// 本文見返し部以前章ページなし指定
			/// <summary>本文見返し部以前ページなし行はページ番号カウント指定</summary>
			MhdNocntNoprnpg = 86,	// 本文見返し部以前ページなし行はページ番号カウント指定

			/// <summary>見返し部以降ページ通しの元番号</summary>
			MftSerialNo = 90,	// 見返し部以降ページ通しの元番号
			/// <summary>見返し部以降PN開始番号</summary>
			MftSnoStart = 91,	// 見返し部以降PN開始番号
			/// <summary>見返し部以降CN開始番号</summary>
			MftSnoChapform = 92,	// 見返し部以降CN開始番号
			/// <summary>見返し部以降CPN開始番号</summary>
			MftSnoPageform = 93,	// 見返し部以降CPN開始番号
			/// <summary>見返し部以降ページなし開始</summary>
			MftNoprnDoc1stpg = 94,	// 見返し部以降ページなし開始
			/// <summary>見返し部以降章ページなし指定</summary>
			MtNoprnChp1stpg = 95,	// 見返し部以降章ページなし指定
			/// <summary>見返し以降ページなし行はページ番号カウント指定</summary>
			MftNocntNoprnpg = 96,	// 見返し以降ページなし行はページ番号カウント指定

			//養生紙以前ページ通しの元番号
			/// <summary>養生紙以前ページ通しの元番号</summary>
			PhdSerialNo = 100,	// 養生紙以前ページ通しの元番号
			/// <summary>養生紙以前PN開始番号</summary>
			PhdSnoStart = 101,	// 養生紙以前PN開始番号
			/// <summary>養生紙以前CN開始番号</summary>
			PhdSnoChapform = 102,	// 養生紙以前CN開始番号
			/// <summary>養生紙以前CPN開始番号</summary>
			PhdSnoPageform = 103,	// 養生紙以前CPN開始番号
			/// <summary>養生紙以前ページなし開始</summary>
			PhdNoprnDoc1stpg = 104,	// 養生紙以前ページなし開始
			/// <summary>養生紙以前章ページなし指定</summary>
			PhdNoprnChp1stpg = 105,	// 養生紙以前章ページなし指定
			/// <summary>養生紙以前ページなし行はページ番号カウント指定</summary>
			PhdNocntNoprnpg = 106,	// 養生紙以前ページなし行はページ番号カウント指定
			/// <summary>養生紙以後ページ通しの元番号</summary>
			PftSerialNo = 110,	// 養生紙以後ページ通しの元番号
			/// <summary>養生紙以後PN開始番号</summary>
			PftSnoStart = 111,	// 養生紙以後PN開始番号
			/// <summary>養生紙以後CN開始番号</summary>
			PftSnoChapform = 112,	// 養生紙以後CN開始番号
			/// <summary>養生紙以後CPN開始番号</summary>
			PftSnoPageform = 113,	// 養生紙以後CPN開始番号
			/// <summary>養生紙以後ページなし開始</summary>
			PftNoprnDoc1stpg = 114,	// 養生紙以後ページなし開始
			/// <summary>養生紙以後章ページなし指定</summary>
			PftNoprnChp1stpg = 115,	// 養生紙以後章ページなし指定
			/// <summary>養生紙以後ページなし行はページ番号カウント指定</summary>
			PftNocntNoprnpg = 116,	// 養生紙以後ページなし行はページ番号カウント指定

			//(見返し部以前の書き捨て部)
			//書き捨て部A
			/// <summary>見返し部以前書き捨てパターン</summary>
			MhdDef1 = 120,	// 見返し部以前書き捨てパターン
			/// <summary>見返し部以前書き捨て開始文</summary>
			MhdDef1Start = 121,	// 見返し部以前書き捨て開始文
			/// <summary>見返し部以前書き捨て終了文</summary>
			MhdDef1End = 122,	// 見返し部以前書き捨て終了文
			/// <summary>見返し部以前書き捨てCN開始文</summary>
			MhdDef1Chapform = 123,	// 見返し部以前書き捨てCN開始文
			/// <summary>見返し部以前書き捨てCPN開始文</summary>
			MhdDef1Pageform = 124,	// 見返し部以前書き捨てCPN開始文
			//書き捨て部B
			/// <summary>見返し部以前書き捨て２パターン</summary>
			MhdDef2 = 130,	// 見返し部以前書き捨て２パターン
			/// <summary>見返し部以前書き捨て２開始文</summary>
			MhdDef2Start = 131,	// 見返し部以前書き捨て２開始文
			/// <summary>見返し部以前書き捨て２終了文</summary>
			MhdDef2End = 132,	// 見返し部以前書き捨て２終了文
			/// <summary>見返し部以前書き捨て２CN開始文</summary>
			MhdDef2Chapform = 133,	// 見返し部以前書き捨て２CN開始文
			/// <summary>見返し部以前書き捨て２CPN開始文</summary>
			MhdDef2Pageform = 134,	// 見返し部以前書き捨て２CPN開始文
			//書き捨て部C
			/// <summary>見返し部以前書き捨て３パターン</summary>
			MhdDef3 = 140,	// 見返し部以前書き捨て３パターン
			/// <summary>見返し部以前書き捨て３開始文</summary>
			MhdDef3Start = 141,	// 見返し部以前書き捨て３開始文
			/// <summary>見返し部以前書き捨て３終了文</summary>
			MhdDef3End = 142,	// 見返し部以前書き捨て３終了文
			/// <summary>見返し部以前書き捨て３CN開始文</summary>
			MhdDef3Chapform = 143,	// 見返し部以前書き捨て３CN開始文
			/// <summary>見返し部以前書き捨て３CPN開始文</summary>
			MhdDef3Pageform = 144,	// 見返し部以前書き捨て３CPN開始文

			//(見返し部以後の書き捨て部)
			//書き捨て部A
			/// <summary>見返し部以後書き捨てパターン</summary>
			MftDef1 = 150,	// 見返し部以後書き捨てパターン
			/// <summary>見返し部以後書き捨て開始文</summary>
			MftDef1Start = 151,	// 見返し部以後書き捨て開始文
			/// <summary>見返し部以後書き捨て終了文</summary>
			MftDef1End = 152,	// 見返し部以後書き捨て終了文
			/// <summary>見返し部以後書き捨てCN開始文</summary>
			MftDef1Chapform = 153,	// 見返し部以後書き捨てCN開始文
			/// <summary>見返し部以後書き捨てCPN開始文</summary>
			MftDef1Pageform = 154,	// 見返し部以後書き捨てCPN開始文
			//書き捨て部B
			/// <summary>見返し部以後書き捨て２パターン</summary>
			MftDef2 = 160,	// 見返し部以後書き捨て２パターン
			/// <summary>見返し部以後書き捨て２開始文</summary>
			MftDef2Start = 161,	// 見返し部以後書き捨て２開始文
			/// <summary>見返し部以後書き捨て２終了文</summary>
			MftDef2End = 162,	// 見返し部以後書き捨て２終了文
			/// <summary>見返し部以後書き捨て２CN開始文</summary>
			MftDef2Chapform = 163,	// 見返し部以後書き捨て２CN開始文
			/// <summary>見返し部以後書き捨て２CPN開始文</summary>
			MftDef2Pageform = 164,	// 見返し部以後書き捨て２CPN開始文
			//書き捨て部C
			/// <summary>見返し部以後書き捨て３パターン</summary>
			MftDef3 = 170,	// 見返し部以後書き捨て３パターン
			/// <summary>見返し部以後書き捨て３開始文</summary>
			MftDef3Start = 171,	// 見返し部以後書き捨て３開始文
			/// <summary>見返し部以後書き捨て３終了文</summary>
			MftDef3End = 172,	// 見返し部以後書き捨て３終了文
			/// <summary>見返し部以後書き捨て３CN開始文</summary>
			MftDef3Chapform = 173,	// 見返し部以後書き捨て３CN開始文
			/// <summary>見返し部以後書き捨て３CPN開始文</summary>
			MftDef3Pageform = 174,	// 見返し部以後書き捨て３CPN開始文

			//(養生紙以前の書き捨て部)
			//書き捨て部A
			/// <summary>養生紙以前書き捨てパターン</summary>
			PhdDef1 = 180,	// 養生紙以前書き捨てパターン
			/// <summary>養生紙以前書き捨て開始文</summary>
			PhdDef1Start = 181,	// 養生紙以前書き捨て開始文
			/// <summary>養生紙以前書き捨て終了文</summary>
			PhdDef1End = 182,	// 養生紙以前書き捨て終了文
			/// <summary>養生紙以前書き捨てCN開始文</summary>
			PhdDef1Chapform = 183,	// 養生紙以前書き捨てCN開始文
			/// <summary>養生紙以前書き捨てCPN開始文</summary>
			PhdDef1Pageform = 184,	// 養生紙以前書き捨てCPN開始文
			//書き捨て部B
			/// <summary>養生紙以前書き捨て２パターン</summary>
			PhdDef2 = 190,	// 養生紙以前書き捨て２パターン
			/// <summary>養生紙以前書き捨て２開始文</summary>
			PhdDef2Start = 191,	// 養生紙以前書き捨て２開始文
			/// <summary>養生紙以前書き捨て２終了文</summary>
			PhdDef2End = 192,	// 養生紙以前書き捨て２終了文
			/// <summary>養生紙以前書き捨て２CN開始文</summary>
			PhdDef2Chapform = 193,	// 養生紙以前書き捨て２CN開始文
			/// <summary>養生紙以前書き捨て２CPN開始文</summary>
			PhdDef2Pageform = 194,	// 養生紙以前書き捨て２CPN開始文
			//書き捨て部C
			/// <summary>養生紙以前書き捨て３パターン</summary>
			PhdDef3 = 200,	// 養生紙以前書き捨て３パターン
			/// <summary>養生紙以前書き捨て３開始文</summary>
			PhdDef3Start = 201,	// 養生紙以前書き捨て３開始文
			/// <summary>養生紙以前書き捨て３終了文</summary>
			PhdDef3End = 202,	// 養生紙以前書き捨て３終了文
			/// <summary>養生紙以前書き捨て３CN開始文</summary>
			PhdDef3Chapform = 203,	// 養生紙以前書き捨て３CN開始文
			/// <summary>養生紙以前書き捨て３CPN開始文</summary>
			PhdDef3Pageform = 204,	// 養生紙以前書き捨て３CPN開始文

			//(養生紙以降の書き捨て部)
			//書き捨て部A
			/// <summary>養生紙以後書き捨てパターン</summary>
			PftDef1 = 210,	// 養生紙以後書き捨てパターン
			/// <summary>養生紙以後書き捨て開始文</summary>
			PftDef1Start = 211,	// 養生紙以後書き捨て開始文
			/// <summary>養生紙以後書き捨て終了文</summary>
			PftDef1End = 212,	// 養生紙以後書き捨て終了文
			/// <summary>養生紙以後書き捨てCN開始文</summary>
			PftDef1Chapform = 213,	// 養生紙以後書き捨てCN開始文
			/// <summary>養生紙以後書き捨てCPN開始文</summary>
			PftDef1Pageform = 214,	// 養生紙以後書き捨てCPN開始文
			//書き捨て部B
			/// <summary>養生紙以後書き捨て２パターン</summary>
			PftDef2 = 220,	// 養生紙以後書き捨て２パターン
			/// <summary>養生紙以後書き捨て２開始文</summary>
			PftDef2Start = 221,	// 養生紙以後書き捨て２開始文
			/// <summary>養生紙以後書き捨て２終了文</summary>
			PftDef2End = 222,	// 養生紙以後書き捨て２終了文
			/// <summary>養生紙以後書き捨て２CN開始文</summary>
			PftDef2Chapform = 223,	// 養生紙以後書き捨て２CN開始文
			/// <summary>養生紙以後書き捨て２CPN開始文</summary>
			PftDef2Pageform = 224,	// 養生紙以後書き捨て２CPN開始文
			//書き捨て部C
			/// <summary>養生紙以後書き捨て３パターン</summary>
			PftDef3 = 230,	// 養生紙以後書き捨て３パターン
			/// <summary>養生紙以後書き捨て３開始文</summary>
			PftDef3Start = 231,	// 養生紙以後書き捨て３開始文
			/// <summary>養生紙以後書き捨て３終了文</summary>
			PftDef3End = 232,	// 養生紙以後書き捨て３終了文
			/// <summary>養生紙以後書き捨て３CN開始文</summary>
			PftDef3Chapform = 233,	// 養生紙以後書き捨て３CN開始文
			/// <summary>養生紙以後書き捨て３CPN開始文</summary>
			pftDef3Pageform = 234,	// 養生紙以後書き捨て３CPN開始文

			/// <summary>
			/// These members group by tens. Mhd uses 320 and 330..336, Mft 321 and 340..346, Phd
			/// 322 and 350..356, Pft 323 and 360..366. Each NoPrn sits at the base of its block and
			/// the six Pos values take base+1 to base+6.
			/// </summary>
			MhdSettingPattern = 320,
			MftSettingPattern = 321,
			PhdSettingPattern = 322,
			PftSettingPattern = 323,
			MhdNoPrn = 330,
			MhdPosLeftVer = 331,
			MhdPosLeftHor = 332,
			MhdPosCenterVer = 333,
			MhdPosCenterHor = 334,
			MhdPosRightVer = 335,
			MhdPosRightHor = 336,
			MftNoPrn = 340,
			MftPosLeftVer = 341,
			MftPosLeftHor = 342,
			MftPosCenterVer = 343,
			MftPosCenterHor = 344,
			MftPosRightVer = 345,
			MftPosRightHor = 346,
			PhdNoPrn = 350,
			PhdPosLeftVer = 351,
			PhdPosLeftHor = 352,
			PhdPosCenterVer = 353,
			PhdPosCenterHor = 354,
			PhdPosRightVer = 355,
			PhdPosRightHor = 356,
			PftNoPrn = 360,
			PftPosLeftVer = 361,
			PftPosLeftHor = 362,
			PftPosCenterVer = 363,
			PftPosCenterHor = 364,
			PftPosRightVer = 365,
			PftPosRightHor = 366,

			/// <summary>用紙－Bookattrの設定に従う</summary>
			PsFollowBookattr = 240,	// 用紙－Bookattrの設定に従う
			/// <summary>給紙方法</summary>
			PaperFeedMethod = 243,	// 給紙方法
			/// <summary>専用トレイ</summary>
			PaperSource = 241,	// 専用トレイ
			/// <summary>メディアタイプ</summary>
			MediaType = 244,	// メディアタイプ
			/// <summary>はがきの種類</summary>
			PostcardType = 242,	// はがきの種類
			/// <summary>印刷色－Bookattrの設定に従う</summary>
			CmFollowBookattr = 245,	// 印刷色－Bookattrの設定に従う
			/// <summary>印刷色－ChptAttr設定に従うか</summary>
			CmFollowChapattr = 246,	// 印刷色－ChptAttr設定に従うか
			/// <summary>カラー／モノクロ</summary>
			ColorMonoPrint = 247,	// カラー／モノクロ
			/// <summary>マイパターンを使用する</summary>
			DecoratePattern = 250,	// マイパターンを使用する
			/// <summary>表紙挿入</summary>
			FrontCover = 251,	// 表紙挿入
			/// <summary>表紙給紙トレイ</summary>
			FrontCoverSource = 252,	// 表紙給紙トレイ
			/// <summary>裏表紙挿入</summary>
			BackCover = 253,	// 裏表紙挿入
			/// <summary>裏表紙給紙トレイ</summary>
			BackCoverSource = 254,	// 裏表紙給紙トレイ
			/// <summary>タブ用紙挿入</summary>
			TabpInsert = 255,	// タブ用紙挿入
			/// <summary>タブ用紙給紙トレイ</summary>
			TabpSource = 256,	// タブ用紙給紙トレイ
			/// <summary>タブのテキストの印刷方法</summary>
			TabpType = 257,	// タブのテキストの印刷方法
			/// <summary>テキストは章名称を印刷する</summary>
			TabpPrnChname = 258,	// テキストは章名称を印刷する
			/// <summary>タブ文字列位置</summary>
			TabpTabtextAlignment = 272,	// タブ文字列位置
			/// <summary>インデックスの直前にタブ用紙を挿入しない</summary>
			TabpNoinsFirst = 273,	// インデックスの直前にタブ用紙を挿入しない
			/// <summary>見出し紙挿入</summary>
			Interleave = 259,	// 見出し紙挿入
			/// <summary>見出し紙給紙トレイ</summary>
			InterleaveSource = 260,	// 見出し紙給紙トレイ
			/// <summary>見出し紙に印刷する</summary>
			InterleavePrint = 261,	// 見出し紙に印刷する
			/// <summary>合紙挿入</summary>
			BkltCover = 262,	// 合紙挿入
			/// <summary>合紙給紙トレイ</summary>
			BkltCoverSource = 263,	// 合紙給紙トレイ
			/// <summary>インデックスの直前に見出し紙を挿入しない</summary>
			IlvNoinsFirst = 264,	// インデックスの直前に見出し紙を挿入しない
			/// <summary>見出し紙のタブ用紙の組み合わせ</summary>
			IndextabType = 265,	// 見出し紙のタブ用紙の組み合わせ
			/// <summary>冊子の最初のページ</summary>
			FirstPage = 270,	// 冊子の最初のページ
			/// <summary>冊子の最後のページ</summary>
			LastPage = 271,	// 冊子の最後のページ
			/// <summary>表紙給紙方法</summary>
			FrontCoverFeedMethod = 531, // 表紙給紙方法
			/// <summary>表紙用紙種別</summary>
			FrontCoverMedia = 532, // 表紙用紙種別
			/// <summary>表紙印刷色</summary>
			FrontCoverPrint = 533, // 表紙印刷色
			/// <summary>裏表紙給紙方法</summary>
			BackCoverFeedMethod = 534, // 裏表紙給紙方法
			/// <summary>裏表紙用紙種別</summary>
			BackCoverMedia = 535, // 裏表紙用紙種別
			/// <summary>裏表紙印刷色</summary>
			BackCoverPrint = 536, // 裏表紙印刷色
			/// <summary>タブ用紙給紙方法</summary>
			TabpFeedMethod = 537, // タブ用紙給紙方法
			/// <summary>タブ用紙用紙種別</summary>
			TabpMedia = 538, // タブ用紙用紙種別
			/// <summary>見出し紙給紙方法</summary>
			InterleaveFeedMethod = 539, // 見出し紙給紙方法
			/// <summary>見出し紙用紙種別</summary>
			InterleaveMedia = 540, // 見出し紙用紙種別
			/// <summary>見出しの裁ち落としとび出し</summary>
			InterleaveBleedmark = 559, // 見出しの裁ち落としとび出し
			/// <summary>帯封挿入</summary>
			WrapCover = 541, // 帯封挿入
			/// <summary>帯封給紙方法</summary>
			WrapCoverFeedMethod = 542, // 帯封給紙方法
			/// <summary>帯封給紙トレイ</summary>
			WrapCoverSource = 543, // 帯封給紙トレイ
			/// <summary>帯封用紙種別</summary>
			WrapCoverMedia = 544, // 帯封用紙種別
			/// <summary>本の背幅</summary>
			PbspineWidth = 555, // 本の背幅
			/// <summary>背幅をセンチ単位で指定する</summary>
			PbspineWidthVol = 556, // 背幅をセンチ単位で指定する
			/// <summary>本の背面を塗装する</summary>
			PbspinePaint = 557, // 本の背面を塗装する
			/// <summary>本の背面塗装の色</summary>
			PbspinePaintColor = 558, // 本の背面塗装の色

			/// <summary>画像処理－Bookattrの設定に従う</summary>
			Resolution = 280,	// 画像処理－Bookattrの設定に従う
			/// <summary>カラーモード</summary>
			ColorMode = 281,	// カラーモード

			/// <summary>位置調整－用紙位置毎の設定に従うか</summary>
			ShiftSettingMethod = 310,	// 位置調整－用紙位置毎の設定に従うか
			/// <summary>全葉共通</summary>
			ShiftFrVer = 311,	// 全葉共通
			/// <summary>全葉共通</summary>
			ShiftFrHor = 312,	// 全葉共通
			/// <summary>全葉H共通</summary>
			ShiftBkVer = 313,	// 全葉H共通
			/// <summary>全葉H共通</summary>
			ShiftBkHor = 314,	// 全葉H共通
			/// <summary>印刷内容の垂直位置</summary>
			ShiftVer = 316,	// 印刷内容の垂直位置
			/// <summary>印刷内容の水平位置</summary>
			ShiftHor = 317,	// 印刷内容の水平位置
			/// <summary>集合位置</summary>
			CompshiftSettingMethod = 570, // 集合位置
			/// <summary>表紙全部共通</summary>
			CompshiftFrVer = 571, // 表紙全部共通
			/// <summary>表紙全部共通</summary>
			CompshiftFrHor = 572, // 表紙全部共通
			/// <summary>表紙H全部共通</summary>
			CompshiftBkVer = 573, // 表紙H全部共通
			/// <summary>表紙H全部共通</summary>
			CompshiftBkHor = 574, // 表紙H全部共通

			/// <summary>原稿ファイル名</summary>
			OriginalFileName = 600, // 原稿ファイル名

			/// <summary>編集情報file属性群の属性idの基数。編集情報の属性idは、file属性内の順番+31000</summary>
			EditinfIdBase = 30000,

			/// <summary>
			/// PaperSizeX and PaperSizeY take 14 and 15, next to PaperSize (11) and DocOrientation
			/// (13). FrontcoverX and FrontcoverY take 528 and 529, right after PbFrontcoverSize
			/// (527), and the Toc members run from 584 to 592 after CFoldPattern (583).
			/// </summary>
			PaperSizeX = 14,
			PaperSizeY = 15,
			FrontcoverX = 528,
			FrontcoverY = 529,
			TocOrientation = 584,
			TocHeadMark = 585,
			TocPrnPage = 586,
			TocLeader = 587,
			TocFontName = 588,
			TocFontSize = 589,
			TocFontColor = 590,
			TocPrnCaption = 591,
			TocPageTag = 592,

			// 編集情報file属性群の属性
			// IWDだけで使うもの
			/// <summary>Book group set start</summary>
			BookStart = 31001, // Book group set start
			/// <summary>プロトコルバージョン</summary>
			BookVersion = 31002, // プロトコルバージョン
			/// <summary>EDITの最新の更新者</summary>
			BookEdocLatestUpdater = 31003,	// EDITの最新の更新者
			/// <summary>当該EDITファイルに格納されているEDITのファイル名</summary>
			BookName = 31004, // 当該EDITファイルに格納されているEDITのファイル名
			/// <summary>EDIT罫線ID。無しの場合には0。これ以外の場合には、他のEDITファイル内に記載されているEDITのEDITID</summary>
			BookBorderlineId = 31005, // EDIT罫線ID。無しの場合には0。これ以外の場合には、他のEDITファイル内に記載されているEDITのEDITID
			/// <summary>タブ用紙に印刷する文字列用のメッセージリソースID</summary>
			BookTabpTabStrId = 31006, // タブ用紙に印刷する文字列用のメッセージリソースID
			/// <summary>テキストページを独立した論理ページとして扱うかのフラグ</summary>
			BookLogColorFlag = 31007,	// テキストページを独立した論理ページとして扱うかのフラグ
			/// <summary>テキストページを独立した物理ページとして扱うかのフラグ</summary>
			BookPhysColorFlag = 31008,	// テキストページを独立した物理ページとして扱うかのフラグ
			/// <summary>デバイス名</summary>
			BookDeviceName = 31009, // デバイス名
			/// <summary>デバイスドライバー名</summary>
			BookDeviceDriverName = 31010, // デバイスドライバー名
			/// <summary>ロケールID</summary>
			BookLocaleId = 31011, // ロケールID
			/// <summary>新規章ID</summary>
			BookNextChapterId = 31012, // 新規章ID
			/// <summary>新規論理ページID</summary>
			BookNextLogpageId = 31013, // 新規論理ページID
			/// <summary>使用する模様コンポネントのEDITID</summary>
			BookLogWmarkIds = 31014, // 使用する模様コンポネントのEDITID
			/// <summary>使用するヘッダコンポネントのEDITID</summary>
			BookLogHeaderIds = 31015, // 使用するヘッダコンポネントのEDITID
			/// <summary>使用するフッタコンポネントのEDITID</summary>
			BookLogFooterIds = 31016, // 使用するフッタコンポネントのEDITID
			/// <summary>使用する模様コンポネントのEDITID</summary>
			BookPhysWmarkIds = 31017, // 使用する模様コンポネントのEDITID
			/// <summary>使用するヘッダコンポネントのEDITID</summary>
			BookPhysHeaderIds = 31018, // 使用するヘッダコンポネントのEDITID
			/// <summary>使用するフッタコンポネントのEDITID</summary>
			BookPhysFooterIds = 31019, // 使用するフッタコンポネントのEDITID
			/// <summary>章数</summary>
			BookChapterCnt = 31020, // 章数
			/// <summary>Book group set end</summary>
			BookEnd = 31021, // Book group set end
			/// <summary>物理ページ数</summary>
			BookPhyspageCnt = 31022, // 物理ページ数
			/// <summary>フッタ/ヘッダリストの件数</summary>
			BookHftypeCnt = 31023, // フッタ/ヘッダリストの件数
			/// <summary>使用する背幅ページコンポネントのEDITID</summary>
			BookSpineIds = 31024, // 使用する背幅ページコンポネントのEDITID
			/// <summary>使用する背幅用紙コンポネントのEDITID</summary>
			BookSpinefillId = 31025, // 使用する背幅用紙コンポネントのEDITID
			/// <summary>使用する裁ち落とし部画像コンポネントのEDITID</summary>
			BookBleedmarkIds = 31026, // 使用する裁ち落とし部画像コンポネントのEDITID
			/// <summary>使用する裁ち落とし部付属文字情報コンポネントのEDITID</summary>
			BookBleedinfoId = 31027, // 使用する裁ち落とし部付属文字情報コンポネントのEDITID
			/// <summary>print device</summary>
			BookDeviceKind = 31028, // print device
			/// <summary>Booktype属性文処始め</summary>
			BookattrStart = 31101, // Booktype属性文処始め
			/// <summary>Booktype属性変更情報バージョン</summary>
			BookattrVersion = 31102, // Booktype属性変更情報バージョン
			/// <summary>1バイトのBook属性数</summary>
			Bookattr1byteAttrCnt = 31103, // 1バイトのBook属性数
			/// <summary>2バイトのBook属性数</summary>
			Bookattr2byteAttrCnt = 31104, // 2バイトのBook属性数
			/// <summary>文字列のBook属性数</summary>
			BookattrStringAttrCnt = 31105, // 文字列のBook属性数
			/// <summary>Booktype属性文文終り</summary>
			BookattrEnd = 31106, // Booktype属性文文終り
			/// <summary>デバイス解像度縦</summary>
			BookattrResolutionX = 31107, // デバイス解像度縦
			/// <summary>デバイス解像度横</summary>
			BookattrResolutionY = 31108, // デバイス解像度横
			/// <summary>専用トレイに適用する用紙サイズ</summary>
			BookattrPaperSizeStr = 31307, // 専用トレイに適用する用紙サイズ
			/// <summary>印刷する裁ち落とし部その他情報をBigのNバイト文字列で保持する</summary>
			BookattrBleedInfoCustomStr = 31308, // 印刷する裁ち落とし部その他情報をBigのNバイト文字列で保持する
			/// <summary>裁ち落とし時の完成サイズ</summary>
			BookattrCustomcompsizeStr = 31309, // 裁ち落とし時の完成サイズ
			/// <summary>写真集のバインダー本の表紙サイズ</summary>
			BookattrPbFrontCoverSizeStr = 31310, // 写真集のバインダー本の表紙サイズ
			/// <summary>Chapter group set start</summary>
			ChapterStart = 31201, // Chapter group set start
			/// <summary>章属性変更情報バージョン</summary>
			ChapterVersion = 31202, // 章属性変更情報バージョン
			/// <summary>章Id。1から昇順で採番される　ゼロは無効値</summary>
			ChapterId = 31203, // 章Id。1から昇順で採番される　ゼロは無効値
			/// <summary>章名称</summary>
			ChapterName = 31204, // 章名称
			/// <summary>章罫線ID</summary>
			ChapterBorderlineId = 31205, // 章罫線ID
			/// <summary>章をカラー扱いとするか否か</summary>
			ChapterColorFlag = 31206, // 章をカラー扱いとするか否か
			/// <summary>章につく見出し紙</summary>
			ChapterTabpaperAnnIds = 31207, // 章につく見出し紙
			/// <summary>章前付につく付属コンポネント</summary>
			ChapterInterleaveFfAnnIds = 31208, // 章前付につく付属コンポネント
			/// <summary>章後付につく付属コンポネント</summary>
			ChapterInterleaveBfAnnIds = 31209, // 章後付につく付属コンポネント
			/// <summary>章を構成する論理ページ数</summary>
			ChapterLogpageCnt = 31210, // 章を構成する論理ページ数
			/// <summary>Chapter group set end</summary>
			ChapterEnd = 31211, // Chapter group set end
			/// <summary>Chaptertype属性文処始め</summary>
			ChapterattrStart = 31301, // Chaptertype属性文処始め
			/// <summary>Chaptertype属性変更情報バージョン</summary>
			ChapterattrVersion = 31302, // Chaptertype属性変更情報バージョン
			/// <summary>1バイトのChapter属性数</summary>
			Chapterattr1byteAttrCnt = 31303, // 1バイトのChapter属性数
			/// <summary>2バイトのChapter属性数</summary>
			Chapterattr2byteAttrCnt = 31304, // 2バイトのChapter属性数
			/// <summary>文字列のChapter属性数</summary>
			ChapterattrStringAttrCnt = 31305, // 文字列のChapter属性数
			/// <summary>Chaptertype属性文文終り</summary>
			ChapterattrEnd = 31306, // Chaptertype属性文文終り
			/// <summary>章に適用する用紙サイズ</summary>
			ChapterattrPaperSizeStr = 31109, // 章に適用する用紙サイズ
			/// <summary>Logicalpage group set start</summary>
			LogpageStart = 31401, // Logicalpage group set start
			/// <summary>論理ページ情報バージョン</summary>
			LogpageVersion = 31402, // 論理ページ情報バージョン
			/// <summary>論理ページEDIT ID。1から昇順で採番される　ゼロは無効値</summary>
			LogpageId = 31403, // 論理ページEDIT ID。1から昇順で採番される　ゼロは無効値
			/// <summary>論理ページ名称</summary>
			LogpageName = 31404, // 論理ページ名称
			/// <summary>論理ページをカラー扱いとするか否か</summary>
			LogpageColorFlag = 31405, // 論理ページをカラー扱いとするか否か
			/// <summary>論理ページ拡大率</summary>
			LogpageZoomRate = 31406, // 論理ページ拡大率
			/// <summary>どのPDFページを取り込むか</summary>
			LogpagePdfPageno = 31407, // どのPDFページを取り込むか
			/// <summary>論理ページ用紙サイズEDIT ID</summary>
			LogpagePaperSizeId = 31408, // 論理ページ用紙サイズEDIT ID
			/// <summary>論理ページ上方向</summary>
			LogpageOrientation = 31409, // 論理ページ上方向
			/// <summary>PDFの分割印刷の種類</summary>
			LogpageSeparetePdf = 31410, // PDFの分割印刷の種類
			/// <summary>PDFの分割前1ページに対する分割後ページのサイズ</summary>
			LogpageSeparetePdfOriginalSize = 31411,
			/// <summary>分割PDFの対になる論理ページ</summary>
			LogpageSeparetePdfBuddyLpageId = 31412,
			/// <summary>使用するアノテーションの一覧</summary>
			LogpageAnnIds = 31413, // 使用するアノテーションの一覧
			/// <summary>使用する可変項目の一覧</summary>
			LogpageVitemIds = 31414, // 使用する可変項目の一覧
			/// <summary>Logicalpage group set end</summary>
			LogpageEnd = 31415, // Logicalpage group set end
			/// <summary>論理ページを構成するPDFと同じページ番号</summary>
			LogpagePhyspNo = 31416, // 論理ページを構成するPDFと同じページ番号
			/// <summary>1物理ページに割り当てるPDF論理ページ数</summary>
			LogpagePhyspNup = 31417, // 1物理ページに割り当てるPDF論理ページ数
			/// <summary>表裏状態を表すフラグ</summary>
			LogpagePhyspSurface = 31418, // 表裏状態を表すフラグ
			/// <summary>PDFの面付け順序を表すフラグ</summary>
			LogpagePhyspPrintStyle = 31419, // PDFの面付け順序を表すフラグ
			/// <summary>Logicalpagetype属性文処始め</summary>
			LogpageattrStart = 31501, // Logicalpagetype属性文処始め
			/// <summary>Logicalpagetype属性変更情報バージョン</summary>
			LogpageattrVersion = 31502, // Logicalpagetype属性変更情報バージョン
			/// <summary>1バイトのpage属性数</summary>
			Logpageattr1byteAttrCnt = 31503, // 1バイトのpage属性数
			/// <summary>2バイトのpage属性数</summary>
			Logpageattr2byteAttrCnt = 31504, // 2バイトのpage属性数
			/// <summary>Logicalpagetype属性文文終り</summary>
			LogpageattrEnd = 31505, // Logicalpagetype属性文文終り
			/// <summary>編集情報ファイル管理情報開始文</summary>
			EditinfofileheaderStart = 31601, // 編集情報ファイル管理情報開始文
			/// <summary>編集情報ファイル管理情報バージョン</summary>
			EditinfofileheaderVersion = 31602, // 編集情報ファイル管理情報バージョン
			/// <summary>編集情報ファイル管理情報終了文</summary>
			EditinfofileheaderEnd = 31603, // 編集情報ファイル管理情報終了文
			/// <summary>物理ページ情報開始文</summary>
			PhyspageStart = 31701, // 物理ページ情報開始文
			/// <summary>物理ページ情報バージョン</summary>
			PhyspageVersion = 31702, // 物理ページ情報バージョン
			/// <summary>物理ページ数</summary>
			PhyspageNo = 31703, // 物理ページ数
			/// <summary>用紙番号 </summary>
			PhyspagePaperNo = 31704, // 用紙番号 
			/// <summary>シリアルNo</summary>
			PhyspageSerialNo = 31705, // シリアルNo
			// GENERIC_COVER 追加
			/// <summary>用紙タイプ</summary>
			PhyspagePaperType = 31706,
			/// <summary>表裏タイプ</summary>
			PhyspageFaceType = 31707,
			/// <summary>面付け</summary>
			PhyspageNupCnt = 31708,
			/// <summary>章番号</summary>
			PhyspageChapNo = 31709,
			/// <summary>ページ情報</summary>
			PhyspagePageInfs = 31710,
			/// <summary>物理ページ情報終了文</summary>
			PhyspageEnd = 31711, // 物理ページ情報終了文
			/// <summary>Physiaclpagetype属性文処始め</summary>
			PhyspageattrStart = 31801, // Physiaclpagetype属性文処始め
			/// <summary>Physiaclpagetype属性変更情報バージョン</summary>
			PhyspageattrVersion = 31802, // Physiaclpagetype属性変更情報バージョン
			/// <summary>Physiaclpagetype属性文文終り</summary>
			PhyspageattrEnd = 31805, // Physiaclpagetype属性文文終り

			/// <summary>Bookheaderfooter set start</summary>
			BookHfStart = 32001, // Bookheaderfooter set start
			/// <summary>Bookheaderfooter属性文処始め</summary>
			BookHfVersion = 32002, // Bookheaderfooter属性文処始め
			/// <summary>Book ヘッダ/フッタデータ種別</summary>
			BookHfDataType = 32052, // Book ヘッダ/フッタデータ種別
			/// <summary>Book HF設定パターン </summary>
			BookHfDataSettingPattern = 32053, // Book HF設定パターン 
			/// <summary>Bookheaderfooter set End</summary>
			BookHfEnd = 32004, // Bookheaderfooter set End

			/// <summary>Hfinf set start</summary>
			HfinfStart = 32101, // Hfinf set start
			/// <summary>Hfinfinformation バージョン</summary>
			HfinfVersion = 32102, // Hfinfinformation バージョン
			/// <summary>指定するヘッダ／フッタの名称</summary>	
			HfinfName = 32103, // 指定するヘッダ／フッタの名称
			/// <summary>開始章</summary>
			HfinfStartChap = 32104, // 開始章
			/// <summary>終了章</summary>
			HfinfEndChap = 32105, // 終了章
			/// <summary>Hfinf set End</summary>
			HfinfEnd = 32106, // Hfinf set End

			/// <summary>指定方法</summary>	
			//Hfinfinformation属性
			HfinfSettingMethod = 32203, // 指定方法
			/// <summary>ページNの表示形式</summary>
			HfinfPnFormat = 32204, // ページNの表示形式
			/// <summary>ページ開始位置の指定方法</summary>
			HfinfPnStartPageApp = 32205, // ページ開始位置の指定方法
			/// <summary>ページ開始位置の入力値</summary>
			HfinfPnStartPage = 32206, // ページ開始位置の入力値
			/// <summary>ページ番号開始位置の指定方法</summary>
			HfinfPnStartNoApp = 32207, // ページ番号開始位置の指定方法
			/// <summary>ページ番号開始位置の入力値</summary>
			HfinfPnStartNo = 32208, // ページ番号開始位置の入力値
			/// <summary>ページ番号印刷フラグ</summary>
			HfinfPnCntOnlyPrn = 32209, // ページ番号印刷フラグ
			/// <summary>章番の表示形式</summary>
			HfinfCnFormat = 32210, // 章番の表示形式
			/// <summary>章番開始位置の指定</summary>
			HfinfCnStartChapApp = 32211, // 章番開始位置の指定
			/// <summary>章番開始位置の入力値</summary>
			HfinfCnStartChap = 32212, // 章番開始位置の入力値
			/// <summary>通し章番の開始番号の指定</summary>
			HfinfCnStartNoApp = 32213, // 通し章番の開始番号の指定
			/// <summary>通し章番開始番号の入力値</summary>
			HfinfCnStartNo = 32214, // 通し章番開始番号の入力値
			/// <summary>通し章内ページ番号の表示形式</summary>
			HfinfCpnFormat = 32215, // 通し章内ページ番号の表示形式
			/// <summary>通し章内ページ開始番号の指定方法</summary>
			HfinfCpnStartNoApp = 32216, // 通し章内ページ開始番号の指定方法
			/// <summary>通し章ページ番号開始位置の入力値</summary>
			HfinfCpnStartNo = 32217, // 通し章ページ番号開始位置の入力値
			/// <summary>通し章ページ番号印刷フラグ</summary>
			HfinfCpnCntOnlyPrn = 32218, // 通し章ページ番号印刷フラグ
			/// <summary>本部見返し部以前ページ番号なしフラグ</summary>
			HfinfNoPrnDocFirst = 32219, // 本部見返し部以前ページ番号なしフラグ
			/// <summary>本文見返し部以後ページ番号なしフラグ</summary>
			HfinfNoPrnDocLast = 32220, // 本文見返し部以後ページ番号なしフラグ
			/// <summary>新章と書かれたページはページ番号なしフラグ</summary>
			HfinfNoPrnChapFirst = 32221, // 新章と書かれたページはページ番号なしフラグ
			/// <summary>インデックス部ページ番号なしフラグ</summary>
			HfinfNoPrnInterleave = 32222, // インデックス部ページ番号なしフラグ

			/// <summary>表面の処理用情報の開始位置</summary>
			HfinfFaceFrontStart = 32300, // 表面の処理用情報の開始位置
			/// <summary>裏面の処理用情報の開始位置</summary>
			HfinfFaceBackStart = 32301, // 裏面の処理用情報の開始位置
			/// <summary>Hfinfinformation属性バージョン</summary>
			HfinfFaceVersion = 32302, // Hfinfinformation属性バージョン
			/// <summary>左ボックスに割り付けるEDIT ID</summary>
			HfinfFaceAnnidLeft = 32303, // 左ボックスに割り付けるEDIT ID
			/// <summary>中央ボックスに割り付けるEDIT ID</summary>
			HfinfFaceAnnidCenter = 32304, // 中央ボックスに割り付けるEDIT ID
			/// <summary>右ボックスに割り付けるEDIT ID</summary>
			HfinfFaceAnnidRight = 32305, // 右ボックスに割り付けるEDIT ID
			/// <summary>表面の左位置(縦)</summary>
			HfinfFacePosLeftVer = 32310, // 表面の左位置(縦)
			/// <summary>表面の左位置(横)</summary>
			HfinfFacePosLeftHor = 32311, // 表面の左位置(横)
			/// <summary>表面の中央位置(縦)</summary>
			HfinfFacePosCenterVer = 32312, // 表面の中央位置(縦)
			/// <summary>表面の中央位置(横)</summary>
			HfinfFacePosCenterHor = 32313, // 表面の中央位置(横)
			/// <summary>表面の右位置(縦)</summary>
			HfinfFacePosRightVer = 32314, // 表面の右位置(縦)
			/// <summary>表面の右位置(横)</summary>
			HfinfFacePosRightHor = 32315, // 表面の右位置(横)
			/// <summary>Hfinfinformation file終り</summary>
			HfinfFaceEnd = 32316, // Hfinfinformation file終り
			// GENERIC_COVER 追加
			/// <summary>用紙種別</summary>
			BookattrMediatypeStr = 31311, // 用紙種別
			/// <summary>表紙用紙種別</summary>
			BookattrFrontCoverMediaStr = 31312, // 表紙用紙種別
			/// <summary>裏表紙用紙種別</summary>
			BookattrBackCoverMediaStr = 31313, // 裏表紙用紙種別
			/// <summary>タブ用紙用紙種別</summary>
			BookattrTabpMediaStr = 31314, // タブ用紙用紙種別
			/// <summary>見出し紙用紙種別</summary>
			BookattrInterleaveMediaStr = 31315, // 見出し紙用紙種別
			/// <summary>帯封用紙種別</summary>
			BookattrWrapCoverMediaStr = 31316, // 帯封用紙種別
			/// <summary>用紙種別</summary>
			ChapterattrMediatypeStr = 31110 // 用紙種別

			//AV+ PrivarteJdf attribute ID
			, PrivateJdfMainStart = 32500			//PJDF main 情報
			, PrivateJdfMainJobname = 32501			//ジョブ名
			, PrivateJdfMainOwnername = 32502		//オーナー
			, PrivateJdfMainOutmethod = 32503		//出力方法
			, PrivateJdfMainBoxno = 32504			//BoxＮｏ
			, PrivateJdfMainTargetdev = 32505		//対象デバイス
			, PrivateJdfMainEnd = 32506				//PJDF main 情報終了

			, PrivateJdfQualStart = 32510			//PJDF 画質情報
			, PrivateJdfQualResolutionx = 32511		//解像度X
			, PrivateJdfQualResolutiony = 32512		//解像度Y
			, PrivateJdfQualHalftone = 32513		//網点再現優先
			, PrivateJdfQualTonersave = 32514		//トナー節約
			, PrivateJdfQualAdvsmooth = 32515		//高度文字スムージング
			, PrivateJdfQualSharpness = 32516		//文字・線画を鮮明にする
			, PrivateJdfQualSharpnessval = 32517	//鮮明値
			, PrivateJdfQualGradsmooth = 32518		//グラデーションスムージング
			, PrivateJdfQualGrphcondence = 32519	//グラフィック
			, PrivateJdfQualRendercolspc = 32520	//作業カラースペース
			, PrivateJdfQualReosgamma = 32521		//オリジナルγ補正
			, PrivateJdfQualReosgammaval = 32522	//オリジナルγ補正値
			, PrivateJdfQualEnd = 32523				//PJDF 画質情報終了
			, PrivateJdfQualLinectrl = 32524	//ベタ線潰れ防止
			, PrivateJdfQualTonervolume = 32525	//トナー量
			, PrivateJdfQualImagerefinement = 32526	//画像詳細
			, PrivateJdfQualThinlinerevise = 32527	//細線調整

			, PrivateJdfColorStart = 32530			//PJDF 色変換詳細情報
			, PrivateJdfColorRgbprof = 32531		//RGBプロファイル
			, PrivateJdfColorRgbmatch = 32532		//RGB整合処理方法
			, PrivateJdfColorRgbblack = 32533		//RGBブラック黒混色処理
			, PrivateJdfColorCmykprof = 32534		//CMYKプロファイル
			, PrivateJdfColorCmykblack = 32535		//CMYKブラック黒混色処理
			, PrivateJdfColorOutprof = 32536		//出力プロファイル
			, PrivateJdfColorPriothin = 32537		//細線プライオリティ使用
			, PrivateJdfColorPureblack = 32538		//黒文字をK単色で
			, PrivateJdfColorBlackover = 32539		//黒オーバプリント
			, PrivateJdfColorCompoover = 32540		//コンポジットオーバープリント
			, PrivateJdfColorSpotcolor = 32541		//特色データを使用
			, PrivateJdfColorGrayprof = 32542		//グレースケールプロファイル
			, PrivateJdfColorToneradj = 32543		//色毎のトナー量制限
			, PrivateJdfColorCyantone = 32544		//シアンタグ
			, PrivateJdfColorMagentatone = 32545		//マゼンタタグ
			, PrivateJdfColorYellowtone = 32546			//イエロータグ
			, PrivateJdfColorBlacktone = 32547		//ブラックタグ
			, PrivateJdfColorRgbprofdev = 32548		//RGBプロファイル(デバイス依存)
			, PrivateJdfColorCmykprofdev = 32549		//CMYKプロファイル(デバイス依存)
			, PrivateJdfColorEnd = 32550			//PJDF 色変換詳細情報終了

			, PrivateJdfDivinsStart = 32551			//PJDF 分割挿入情報
			, PrivateJdfDivinsApplyrange = 32552	//分割挿入適用範囲
			, PrivateJdfDivinsEnd = 32553			//PJDF 分割挿入情報終了

			, PrivateJdfInstrStart = 32560			//PJDF 高度機能情報
			, PrivateJdfInstrDivinscnt = 32561		//分割ジョブ数
			, PrivateJdfInstrOutmode = 32562		//出力モード
			, PrivateJdfInstrEnd = 32563			//PJDF 高度機能情報終了

			, PrivateJdfColfolHalftonefollow = 32564//L2-345 網点再現優先連動フォロー
			, PrivateJdfColfolAdvancedsmoothfollow = 32565 //L2-346 高度文字スムージング連動フォロー
			, PrivateJdfColfolSharpnessfollow = 32566 //L2-349 文字・線画鮮明化連動フォロー
			, PrivateJdfColfolResolutionfollow = 32576 //解像度連動フォロー
			, PrivateJdfColfolReosgammafollow = 32577 //オリジナルγ補正連動フォロー
			, PrivateJdfColfolImagerefinementfollow = 32578 // 画像詳細連動フォロー
			, PrivateJdfColfolThinlinerevisefollow = 32579 //細線調整連動フォロー
			, PrivateJdfColfolRgbprofilefollow = 32567 //RGBプロファイル連動フォロー
			, PrivateJdfColfolRgbmatchingmodefollow = 32568 //RGB整合処理方法連動フォロー
			, PrivateJdfColfolRgbblackprintfollow = 32569 //RGBブラック黒混色処理連動フォロー
			, PrivateJdfColfolCmykprofilefollow = 32570 //CMYKプロファイル連動フォロー
			, PrivateJdfColfolCmykblackprintfollow = 32571 //CMYKブラック黒混色処理連動フォロー
			, PrivateJdfColfolPrioritythinlinestringfollow = 32572 //細線プライオリティ使用連動フォロー
			, PrivateJdfColfolPureblacktextfollow = 32573 //黒文字をK単色で連動フォロー
			, PrivateJdfColfolBlackoverprintfollow = 32574 //黒オーバプリント連動フォロー
			, PrivateJdfColfolGrayscaleprofilefollow = 32575 //グレースケールプロファイル連動フォロー
		};
		#endregion

		#region Property

		/// <summary>IWDバージョンを取得する。</summary>
		public UInt32 IwdVersion { get { return _iwdVersion; } }

		/// <summary>Bookの情報を取得する。</summary>
		public CDtIwdBookInformation Book { get { return _book; } }

		/// <summary>Bookの属性情報を取得する。</summary>
		public CDtIwdBookAttributeInformation BookAttribute { get { return _bookAttribute; } }

		/// <summary>属性情報のリストを取得する。</summary>
		public IList<CDtAttributeInformation> InformationList
		{
			// Returns null while AddInformation has never stored an item. After that it returns a
			// ReadOnlyCollection wrapper over the stored list: a live view in which later
			// additions appear, but through which callers cannot add or remove.
			get
			{
				IList<CDtAttributeInformation> o_informationList = null;
				// Checks the field rather than building a wrapper every time. This keeps "nothing
				// added" (null) distinct from an empty list, which this class itself never
				// produces.
				if (null != _informationList)
				{
					o_informationList = _informationList.AsReadOnly();
				}
				return o_informationList;
			}
		}

		/// <summary>未知の属性情報のリストを取得する。</summary>
		public IList<CDtUnknownAttributeInformation> UnknownInformationList
		{
			// Follows the same pattern as InformationList: null until AddUnknownInformation stores
			// a first item, then a live read-only view of the internal list.
			get
			{
				IList<CDtUnknownAttributeInformation> o_unknownInformationList = null;
				if (null != _unknownInformationList)
				{
					o_unknownInformationList = _unknownInformationList.AsReadOnly();
				}
				return o_unknownInformationList;
			}
		}

		/// <summary>アノテーション情報のリストを取得する。</summary>
		public Dictionary<Int32, Object> AnnotationInformationList { get { return _annotationInformationList; } }

		/// <summary>未対応のIWD編集バージョンかどうかを取得する。</summary>
		public Boolean UnSupportedVersion { get { return _unSupportedVersion; } }

		#endregion

		/// <summary>コンストラクタ。</summary>
		public CDtIwdInformation()
		{
			// Every logged method in this class pairs a start call with an end call in finally, so
			// each exit is logged once, whether it is a normal return or an exception.
			try
			{
				// The log name joins the runtime type name and MethodBase.GetCurrentMethod().Name.
				// For a constructor the method part is ".ctor", and an instance of a derived type
				// logs under the derived type's name.
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

				// These assignments set the same values the field declarations already give:
				// version 0, no book data, all three containers null rather than empty, and the
				// unsupported flag false.
				_iwdVersion = 0;
				_book = null;
				_bookAttribute = null;
				_informationList = null;
				_unknownInformationList = null;
				_annotationInformationList = null;
				_unSupportedVersion = false;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>IWDバージョンを設定する。</summary>
		/// <param name="i_iwdVersion">IWDバージョン</param>
		public void SetIwdVersion(UInt32 i_iwdVersion)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_iwdVersion);

				// The value is stored as given. No check against a supported range happens here;
				// the unsupported-version state is recorded separately through
				// SetUnSupportedVersion.
				_iwdVersion = i_iwdVersion;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>Bookの情報を設定する。</summary>
		/// <param name="i_bookInformation">Bookの情報</param>
		public void SetBookInformation(CDtIwdBookInformation i_bookInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_bookInformation);

				// Keeps the caller's object by reference, and null is accepted, which makes Book
				// return null. Clone shares this same object with the copy instead of duplicating
				// it.
				_book = i_bookInformation;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>Bookの属性情報を設定する。</summary>
		/// <param name="i_bookAttributeInformation">Bookの属性情報</param>
		public void SetBookAttributeInformation(CDtIwdBookAttributeInformation i_bookAttributeInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_bookAttributeInformation);

				// Stores the reference as given, with the same sharing behaviour under Clone as
				// the book object.
				_bookAttribute = i_bookAttributeInformation;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>属性情報を追加する。</summary>
		/// <param name="i_attributeInformation">属性情報</param>
		public void AddInformation(CDtAttributeInformation i_attributeInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_attributeInformation);

				// A null argument is ignored without error. The list therefore only ever holds
				// non-null items, and it stays null if every call passes null.
				if (null != i_attributeInformation)
				{
					// The list is created lazily on the first real item, which is why
					// InformationList can report null instead of an empty view.
					if (null == _informationList)
					{
						_informationList = new List<CDtAttributeInformation>();
					}
					// Items are appended in call order, and duplicates are kept, since nothing
					// checks whether an equal item is already present.
					_informationList.Add(i_attributeInformation);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>未知の属性情報を追加する。</summary>
		/// <param name="i_unknownInformation">属性情報</param>
		public void AddUnknownInformation(CDtUnknownAttributeInformation i_unknownInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_unknownInformation);

				// Null arguments are skipped here as well, so the unknown list never contains null
				// and is created only by the first non-null item.
				if (null != i_unknownInformation)
				{
					if (null == _unknownInformationList)
					{
						_unknownInformationList = new List<CDtUnknownAttributeInformation>();
					}
					// Appends without de-duplication, preserving the order of the calls.
					_unknownInformationList.Add(i_unknownInformation);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>アノテーション情報のリストを設定する。</summary>
		/// <param name="i_annotationInformationList">アノテーション情報のリスト</param>
		public void SetAnnotationInformationList(Dictionary<Int32,Object> i_annotationInformationList)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_annotationInformationList);

				// Stores the caller's dictionary itself, not a copy, and the getter hands the same
				// object back. Changes made through either side show through the other, and
				// passing null clears the field.
				_annotationInformationList = i_annotationInformationList;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>未対応のIWD編集バージョンかどうかを設定する。</summary>
		/// <param name="i_isUnSupportedVersion">未対応のIWD編集バージョンならtrue</param>
		public void SetUnSupportedVersion(Boolean i_isUnSupportedVersion)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_isUnSupportedVersion);

				// Only records the flag. Nothing in this class reads it, apart from the property,
				// ToString and Clone.
				_unSupportedVersion = i_isUnSupportedVersion;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>クローンを得る。リストは複製し、要素は共有する。</summary>
		/// <returns>クローン</returns>
		public virtual CDtIwdInformation Clone()
		{
			// The result is held as Object until the return and is cast at each use. The end log
			// in finally can therefore report it even when construction fails part way.
			Object o_result = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);

				// Builds the copy field by field. The version and flag are copied as values, Book
				// and BookAttribute become shared references, and the two lists and the dictionary
				// go through the reference helpers, which build new containers holding the same
				// elements. Adding to the clone's lists leaves the original untouched, but
				// changing a shared element object affects both.
				o_result = new CDtIwdInformation();
				((CDtIwdInformation)o_result)._iwdVersion = this._iwdVersion;
				((CDtIwdInformation)o_result)._book = this._book;
				((CDtIwdInformation)o_result)._bookAttribute = this._bookAttribute;
				((CDtIwdInformation)o_result).referenceInformationList(this._informationList);
				((CDtIwdInformation)o_result).referenceUnknownInformationList(this._unknownInformationList);
				((CDtIwdInformation)o_result).referenceAnnotationInformationList(this._annotationInformationList);
				((CDtIwdInformation)o_result)._unSupportedVersion = this._unSupportedVersion;
			}
			finally
			{
				// If anything before this throws, o_result may still be null, and the end log
				// receives that value.
				CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", o_result);
			}
			// The cast succeeds because o_result was only ever assigned a CDtIwdInformation.
			return (CDtIwdInformation)o_result;
		}

		/// <summary>
		/// オブジェクトの文字列表現を返す
		/// </summary>
		public override string ToString()
		{
			// Formats with the current culture. The lists and the dictionary print as type names,
			// not as their items, because List, ReadOnlyCollection and Dictionary do not override
			// ToString; any null member prints as empty text.
			return String.Format(CultureInfo.CurrentCulture, "IwdVersion : {0}, Book : {1}, BookAttribute : {2}, InformationList : {3}, UnknownInformationList : {4}, AnnotationInformationList : {5}, UnSupportedVersion : {6}",
				IwdVersion, Book, BookAttribute, InformationList, UnknownInformationList, AnnotationInformationList, UnSupportedVersion);
		}

		/// <summary>属性情報のリストをセットする。</summary>
		private void referenceInformationList(IList<CDtAttributeInformation> i_informationList)
		{
			try
			{
				// Private helpers log through LogLocalFunctionStart and LogLocalFunctionEnd,
				// unlike the LogFunctionStart and LogFunctionEnd pair used by the public methods
				// and the constructor.
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_informationList);

				// A null source leaves the field null instead of creating an empty list. The clone
				// then keeps the same "nothing added" state, and its InformationList also returns
				// null.
				if (null != i_informationList)
				{
					// A new List is made even for an empty source, so the clone and the original
					// never share one list object, and adding to either leaves the other
					// unchanged.
					this._informationList = new List<CDtAttributeInformation>();
					// Copies the element references one by one, in order. The elements are not
					// cloned, and an empty source yields an empty but non-null list.
					foreach (CDtAttributeInformation o_elem in i_informationList)
					{
						this._informationList.Add(o_elem);
					}
				}
				else
				{
					// Overwrites whatever list the target had. On the fresh instance created in
					// Clone the field is already null, so the result is the same.
					this._informationList = null;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>未知の属性情報のリストをセットする。</summary>
		private void referenceUnknownInformationList(IList<CDtUnknownAttributeInformation> i_unknownInformationList)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_unknownInformationList);

				// Mirrors referenceInformationList for the unknown-attribute records: a null
				// source gives null, and any other source gives a new list holding the same
				// element references in the same order.
				if (null != i_unknownInformationList)
				{
					this._unknownInformationList = new List<CDtUnknownAttributeInformation>();
					foreach (CDtUnknownAttributeInformation o_elem in i_unknownInformationList)
					{
						this._unknownInformationList.Add(o_elem);
					}
				}
				else
				{
					this._unknownInformationList = null;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>アノテーション情報のリストをセットする。</summary>
		private void referenceAnnotationInformationList(Dictionary<Int32,Object> i_annotationInformationList)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_annotationInformationList);

				// A null source keeps the target's dictionary null, matching the original, so
				// AnnotationInformationList on the clone returns null as well.
				if (null != i_annotationInformationList)
				{
					// The Dictionary copy constructor copies every key/value pair into a new
					// dictionary. Keys and value references are the same as in the source, so
					// adding or removing entries on one side leaves the other alone, while the
					// Object values themselves stay shared.
					this._annotationInformationList = new Dictionary<Int32, Object>(i_annotationInformationList);
				}
				else
				{
					this._annotationInformationList = null;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, null);
			}
		}
	}

}
