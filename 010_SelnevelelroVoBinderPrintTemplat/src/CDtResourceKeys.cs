/*
 * Defines string constants for print-template settings, grouped under comment headings: setting
 * items, the values each item can take, preset keys and built-in template names. Each value is
 * either its own identifier spelled out in full, or a code made of GL_BND_, a four-digit group and
 * a four-digit sequence number. The static class holds no state and has no methods, so there is no
 * call order. Callers read the constants directly, and because they are const, each value is
 * copied into every assembly that uses it when that assembly is compiled.
 */
namespace Selnevel.elroVo.Binder.PrintTemplate
{
    /// <summary>
    /// Binder控件名称
    /// </summary>
    public static class CDtResourceKeys
    {
        #region Control Names

        /// <summary>
        /// This key is self-named: its value is the same text as its identifier. Renaming the
        /// constant therefore leaves the string unchanged, and editing the literal changes what
        /// callers compare against. Because the field is const, an edited value only reaches an
        /// assembly that references it after that assembly is rebuilt.
        /// </summary>
        public const string TEMPLATE_SETTINGS_PAPERSIZE_MACTCHORIGINALSIZE = "TEMPLATE_SETTINGS_PAPERSIZE_MACTCHORIGINALSIZE";
        // paper size
        public const string TEMPLATE_SETTINGS_PAPERSIZE_LTR = "GL_BND_0045_0020";
        /// <summary>
        /// The four paper sizes take consecutive codes 0020 to 0023 in group 0045, in the order
        /// letter, 11x17, A4, A3. The template names in the same group stop at 0018, so 0019 is not
        /// used in this file.
        /// </summary>
        public const string TEMPLATE_SETTINGS_PAPERSIZE_11x17 = "GL_BND_0045_0021";
        public const string TEMPLATE_SETTINGS_PAPERSIZE_A4 = "GL_BND_0045_0022";
        public const string TEMPLATE_SETTINGS_PAPERSIZE_A3 = "GL_BND_0045_0023";

        /// <summary>
        /// The four mixed-paper pairings here are self-named, while the three smaller pairings
        /// after them use group 0073 codes 0041 to 0043. C# string equality is ordinal and
        /// case-sensitive, so a stored value matches one of these constants only when its text is
        /// exactly the same.
        /// </summary>
        public const string TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_A4A3 = "TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_A4A3";
        public const string TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_B5B4 = "TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_B5B4";
        public const string TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_LTR1117 = "TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_LTR1117";
        public const string TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_LTRLGL = "TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_LTRLGL";
        public const string TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_SMALL_A4 = "GL_BND_0073_0041";  // A4/A5
        public const string TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_SMALL_B5 = "GL_BND_0073_0042";  // B5/B6
        public const string TEMPLATE_SETTINGS_PAPERSIZE_MIXEDPAPER_SMALL_LTR = "GL_BND_0073_0043";  // Letter/Statement

        // Item Name
        public const string TEMPLATE_SETTINGS_ITEM_PAPER_SIZE = "TEMPLATE_SETTINGS_ITEM_PAPER_SIZE";
        /// <summary>
        /// Every item name from paper size down to the header/footer free-text entry is self-named.
        /// From the margin entry onward the items use group 0073 codes, so a caller cannot tell
        /// from the identifier alone which kind of string it will receive.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_PAPER_ORIENT = "TEMPLATE_SETTINGS_ITEM_PAPER_ORIENT";
        public const string TEMPLATE_SETTINGS_ITEM_PAGE_LAYOUT = "TEMPLATE_SETTINGS_ITEM_PAGE_LAYOUT";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_SCALING_MODE = "TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_SCALING_MODE";
        public const string TEMPLATE_SETTINGS_ITEM_FIT_PRINTABLE_AREA = "TEMPLATE_SETTINGS_ITEM_FIT_PRINTABLE_AREA";
        public const string TEMPLATE_SETTINGS_ITEM_CHAPTER_END = "TEMPLATE_SETTINGS_ITEM_CHAPTER_END";
        public const string TEMPLATE_SETTINGS_ITEM_PRINT_STYLE = "TEMPLATE_SETTINGS_ITEM_PRINT_STYLE";
        public const string TEMPLATE_SETTINGS_ITEM_BINDING_LOCATION = "TEMPLATE_SETTINGS_ITEM_BINDING_LOCATION";
        public const string TEMPLATE_SETTINGS_ITEM_COLOR_MODE = "TEMPLATE_SETTINGS_ITEM_COLOR_MODE";
        public const string TEMPLATE_SETTINGS_ITEM_STAPLE = "TEMPLATE_SETTINGS_ITEM_STAPLE";
        public const string TEMPLATE_SETTINGS_ITEM_HOLE_PUNCH = "TEMPLATE_SETTINGS_ITEM_HOLE_PUNCH";
        public const string TEMPLATE_SETTINGS_ITEM_BOOK_OPENING = "TEMPLATE_SETTINGS_ITEM_BOOK_OPENING";
        public const string TEMPLATE_SETTINGS_ITEM_BOOKLET_TYPE = "TEMPLATE_SETTINGS_ITEM_BOOKLET_TYPE";
        public const string TEMPLATE_SETTINGS_ITEM_PAPER_SOURCE = "TEMPLATE_SETTINGS_ITEM_PAPER_SOURCE";
        public const string TEMPLATE_SETTINGS_ITEM_FRONT_COVER = "TEMPLATE_SETTINGS_ITEM_FRONT_COVER";
        public const string TEMPLATE_SETTINGS_ITEM_BACK_COVER = "TEMPLATE_SETTINGS_ITEM_BACK_COVER";
        public const string TEMPLATE_SETTINGS_ITEM_TAB_PAPER = "TEMPLATE_SETTINGS_ITEM_TAB_PAPER";
        public const string TEMPLATE_SETTINGS_ITEM_INSERTED_SHEET = "TEMPLATE_SETTINGS_ITEM_INSERTED_SHEET";
        public const string TEMPLATE_SETTINGS_ITEM_INSERT_HEADER_FOOTER = "TEMPLATE_SETTINGS_ITEM_INSERT_HEADER_FOOTER";
        public const string TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_PAGE_NO = "TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_PAGE_NO";
        public const string TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_DOCUMENT_NAME = "TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_DOCUMENT_NAME";
        public const string TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_CHAPTER_NAME = "TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_CHAPTER_NAME";
        public const string TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_FREE_TEXT = "TEMPLATE_SETTINGS_ITEM_HEADER_FOOTER_FREE_TEXT";
        /// <summary>
        /// Codes that sit next to each other do not always belong together. Booklet manuscript
        /// adjustment at 0010 is followed by its on/off values at 0011 and 0012, but margin at 0008
        /// and margin manuscript adjustment at 0009 have their values far later, at 0033 to 0035.
        /// Only the identifiers show which value belongs to which item.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_MARGIN = "GL_BND_0073_0008";
        public const string TEMPLATE_SETTINGS_ITEM_MARGIN_MANUSCRIPT_ADJUSTMENT = "GL_BND_0073_0009";
        public const string TEMPLATE_SETTINGS_ITEM_BOOKLET_MANUSCRIPT_ADJUSTMENT = "GL_BND_0073_0010";
        /// <summary>
        /// Booklet print method is 0013, and its all/divide values follow at 0014 and 0015. Booklet
        /// sheets is 0016, and its single value is 0017.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_BOOKLET_PRINT_METHOD = "GL_BND_0073_0013";
        public const string TEMPLATE_SETTINGS_ITEM_BOOKLET_SHEETS = "GL_BND_0073_0016";
        /// <summary>
        /// Staple position at 0021 comes right after the three coded staple modes at 0018 to 0020.
        /// The staple item itself, its off value and all eight staple positions are self-named, so
        /// staple-related strings mix both kinds.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_STAPLE_POSITION = "GL_BND_0073_0021";

        /// <summary>
        /// The printed-page header/footer item uses 0048, while its header and footer entries use
        /// 0022 and 0023. The document-page group that follows uses 0024, 0027 and 0028, leaving
        /// 0025 and 0026 unused in this file.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_PRINTPAGE_HEADER_FOOTER = "GL_BND_0073_0048";
        public const string TEMPLATE_SETTINGS_ITEM_PRINTPAGE_HEADER = "GL_BND_0073_0022";
        public const string TEMPLATE_SETTINGS_ITEM_PRINTPAGE_FOOTER = "GL_BND_0073_0023";

        public const string TEMPLATE_SETTINGS_ITEM_DOCUMENTPAGE_HEADER_FOOTER = "GL_BND_0073_0024";
        public const string TEMPLATE_SETTINGS_ITEM_DOCUMENTPAGE_HEADER = "GL_BND_0073_0027";
        public const string TEMPLATE_SETTINGS_ITEM_DOCUMENTPAGE_FOOTER = "GL_BND_0073_0028";

        /// <summary>
        /// The stamp item at 0029 and the stamp value item at 0032 bracket the on/off values 0030
        /// and 0031, which are declared under the Stamp heading further down. The stamp value
        /// choices themselves are 0046 and 0047.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_STAMP = "GL_BND_0073_0029";
        public const string TEMPLATE_SETTINGS_ITEM_STAMP_VALUE = "GL_BND_0073_0032";

        /// <summary>
        /// The two-tone combinations item at 0050 follows directly after the two-tone colour mode
        /// value at 0049. Its six colour choices run from 0051 to 0056.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_TWO_TONE_COMBINATIONS = "GL_BND_0073_0050";
        /// <summary>
        /// The folding item is 0057 and its off value is 0058. The fold pattern item is 0059, and
        /// its four patterns take 0060 to 0063. Code that searches for these entries must use the
        /// identifiers exactly as spelled here.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_FLODING = "GL_BND_0073_0057";
        public const string TEMPLATE_SETTINGS_ITEM_FLOD_PATTERN = "GL_BND_0073_0059";

        /// <summary>
        /// Security print at 0085 has its on and off values at 0086 and 0087, which are declared
        /// further down under the security print heading.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_SECURITY_PRINT = "GL_BND_0073_0085";
        /// <summary>
        /// Output method 0088, copies for offset 0089, output bin 0090 and face up/down 0092 are
        /// the output items. Their values are 0093 to 0099, 0105, 0106 and 0102 to 0104
        /// respectively. Codes 0091, 0100 and 0101 are not used in this file.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_METHOD = "GL_BND_0073_0088";
        public const string TEMPLATE_SETTINGS_ITEM_NUMBER_OF_COPIES_FOR_OFFSET = "GL_BND_0073_0089";
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_BIN = "GL_BND_0073_0090";
        public const string TEMPLATE_SETTINGS_ITEM_FACE_UP_DOWN = "GL_BND_0073_0092";

        // Setting items
        public const string TEMPLATE_SETTINGS_ORIENTATION_AUTO = "TEMPLATE_SETTINGS_ORIENTATION_AUTO";
        /// <summary>
        /// All three orientation values are self-named. The coded entries whose names mention
        /// orientation are the group 0046 auto-orient keys near the end of the class.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ORIENTATION_PORTRAIT = "TEMPLATE_SETTINGS_ORIENTATION_PORTRAIT";
        public const string TEMPLATE_SETTINGS_ORIENTATION_LANDSCAPE = "TEMPLATE_SETTINGS_ORIENTATION_LANDSCAPE";

        // page layout
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_ONEUP = "TEMPLATE_SETTINGS_PAGE_LAYOUT_ONEUP";
        /// <summary>
        /// The layout list has 24 entries. It starts with one-up, then covers six sheet counts (2,
        /// 4, 6, 8, 9 and 16 up) read across from the upper left, six read down from the upper
        /// left, six read across from the upper right, and five read down from the upper right.
        /// Two-up is named by direction instead of by corner and has no down-from-upper-right
        /// entry.
        /// </summary>
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_LEFT_TO_RIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_LEFT_TO_RIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_ACROSSFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_ACROSSFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_ACROSSFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_ACROSSFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_ACROSSFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_ACROSSFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_ACROSSFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_ACROSSFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_ACROSSFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_ACROSSFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_UP_TO_DOWN = "TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_UP_TO_DOWN";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_DOWNFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_DOWNFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_DOWNFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_DOWNFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_DOWNFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_DOWNFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_DOWNFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_DOWNFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_DOWNFROMUPPERLEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_DOWNFROMUPPERLEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_RIGHT_TO_LEFT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_TWOUP_ORDER_RIGHT_TO_LEFT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_ACROSSFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_ACROSSFROMUPPERRIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_ACROSSFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_ACROSSFROMUPPERRIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_ACROSSFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_ACROSSFROMUPPERRIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_ACROSSFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_ACROSSFROMUPPERRIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_ACROSSFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_ACROSSFROMUPPERRIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_DOWNFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_FOURUP_ORDER_DOWNFROMUPPERRIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_DOWNFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXUP_ORDER_DOWNFROMUPPERRIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_DOWNFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_EIGHTUP_ORDER_DOWNFROMUPPERRIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_DOWNFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_NINEUP_ORDER_DOWNFROMUPPERRIGHT";
        public const string TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_DOWNFROMUPPERRIGHT = "TEMPLATE_SETTINGS_PAGE_LAYOUT_SIXTEENUP_ORDER_DOWNFROMUPPERRIGHT";
        /// <summary>
        /// These 21 constants, 0064 through 0084, are named by their own values, so each identifier
        /// and its string are the same code. The run fills the gap between the fold patterns, which
        /// end at 0063, and security print, which starts at 0085.
        /// </summary>
        public const string GL_BND_0073_0064 = "GL_BND_0073_0064";
        public const string GL_BND_0073_0065 = "GL_BND_0073_0065";
        public const string GL_BND_0073_0066 = "GL_BND_0073_0066";
        public const string GL_BND_0073_0067 = "GL_BND_0073_0067";
        public const string GL_BND_0073_0068 = "GL_BND_0073_0068";
        public const string GL_BND_0073_0069 = "GL_BND_0073_0069";
        public const string GL_BND_0073_0070 = "GL_BND_0073_0070";
        public const string GL_BND_0073_0071 = "GL_BND_0073_0071";
        public const string GL_BND_0073_0072 = "GL_BND_0073_0072";
        public const string GL_BND_0073_0073 = "GL_BND_0073_0073";
        public const string GL_BND_0073_0074 = "GL_BND_0073_0074";
        public const string GL_BND_0073_0075 = "GL_BND_0073_0075";
        public const string GL_BND_0073_0076 = "GL_BND_0073_0076";
        public const string GL_BND_0073_0077 = "GL_BND_0073_0077";
        public const string GL_BND_0073_0078 = "GL_BND_0073_0078";
        public const string GL_BND_0073_0079 = "GL_BND_0073_0079";
        public const string GL_BND_0073_0080 = "GL_BND_0073_0080";
        public const string GL_BND_0073_0081 = "GL_BND_0073_0081";
        public const string GL_BND_0073_0082 = "GL_BND_0073_0082";
        public const string GL_BND_0073_0083 = "GL_BND_0073_0083";
        public const string GL_BND_0073_0084 = "GL_BND_0073_0084";

        // manuscript scaling mode
        public const string TEMPLATE_SETTINGS_MANUSCRIPT_SCALING_MODE_FIT_PRINTABLE_AREA = "TEMPLATE_SETTINGS_MANUSCRIPT_SCALING_MODE_FIT_PRINTABLE_AREA";
        /// <summary>
        /// These two scaling values are self-named. The coded pair 0110 and 0111 in the print style
        /// 2 region, under item 0109, is a separate set of strings, so an equality check never
        /// matches across the two sets.
        /// </summary>
        public const string TEMPLATE_SETTINGS_MANUSCRIPT_SCALING_MODE_ORIGINAL_SIZE = "TEMPLATE_SETTINGS_MANUSCRIPT_SCALING_MODE_ORIGINAL_SIZE";

        // fit printable area
        public const string TEMPLATE_SETTINGS_FIT_PRINTABLE_AREA_ON = "TEMPLATE_SETTINGS_FIT_PRINTABLE_AREA_ON";
        public const string TEMPLATE_SETTINGS_FIT_PRINTABLE_AREA_OFF = "TEMPLATE_SETTINGS_FIT_PRINTABLE_AREA_OFF";

        // chapter end
        public const string TEMPLATE_SETTINGS_CHAPTER_END_NONE = "TEMPLATE_SETTINGS_CHAPTER_END_NONE";
        public const string TEMPLATE_SETTINGS_CHAPTER_END_FROM_NEW_PAGE = "TEMPLATE_SETTINGS_CHAPTER_END_FROM_NEW_PAGE";
        public const string TEMPLATE_SETTINGS_CHAPTER_END_FROM_NEW_SHEET = "TEMPLATE_SETTINGS_CHAPTER_END_FROM_NEW_SHEET";

        // print style
        public const string TEMPLATE_SETTINGS_PRINT_STYLE_ONESIDE = "TEMPLATE_SETTINGS_PRINT_STYLE_ONESIDE";
        public const string TEMPLATE_SETTINGS_PRINT_STYLE_BOTHSIDES = "TEMPLATE_SETTINGS_PRINT_STYLE_BOTHSIDES";
        public const string TEMPLATE_SETTINGS_PRINT_STYLE_BOOKLET = "TEMPLATE_SETTINGS_PRINT_STYLE_BOOKLET";

        // binding location
        public const string TEMPLATE_SETTINGS_BINDING_LOCATION_LEFTEDGE_PORTRAIT = "TEMPLATE_SETTINGS_BINDING_LOCATION_LEFTEDGE_PORTRAIT";
        /// <summary>
        /// Binding location has eight values: the same four edges once for portrait and once for
        /// landscape, listed in a different edge order in each block. Declaration order carries no
        /// meaning for independent constants; only the string value identifies the choice.
        /// </summary>
        public const string TEMPLATE_SETTINGS_BINDING_LOCATION_RIGHTEDGE_PORTRAIT = "TEMPLATE_SETTINGS_BINDING_LOCATION_RIGHTEDGE_PORTRAIT";
        public const string TEMPLATE_SETTINGS_BINDING_LOCATION_TOPEDGE_PORTRAIT = "TEMPLATE_SETTINGS_BINDING_LOCATION_TOPEDGE_PORTRAIT";
        public const string TEMPLATE_SETTINGS_BINDING_LOCATION_BOTTOMEDGE_PORTRAIT = "TEMPLATE_SETTINGS_BINDING_LOCATION_BOTTOMEDGE_PORTRAIT";

        // binding location for landscape
        public const string TEMPLATE_SETTINGS_BINDING_LOCATION_TOPEDGE_LANDSCAPE = "TEMPLATE_SETTINGS_BINDING_LOCATION_TOPEDGE_LANDSCAPE";
        public const string TEMPLATE_SETTINGS_BINDING_LOCATION_BOTTOMEDGE_LANDSCAPE = "TEMPLATE_SETTINGS_BINDING_LOCATION_BOTTOMEDGE_LANDSCAPE";
        public const string TEMPLATE_SETTINGS_BINDING_LOCATION_LEFTEDGE_LANDSCAPE = "TEMPLATE_SETTINGS_BINDING_LOCATION_LEFTEDGE_LANDSCAPE";
        public const string TEMPLATE_SETTINGS_BINDING_LOCATION_RIGHTEDGE_LANDSCAPE = "TEMPLATE_SETTINGS_BINDING_LOCATION_RIGHTEDGE_LANDSCAPE";

        // color mode
        public const string TEMPLATE_SETTINGS_COLOR_MODE_MONO = "TEMPLATE_SETTINGS_COLOR_MODE_MONO";
        /// <summary>
        /// Mono, colour and auto are self-named, while two-tone uses code 0049. Two-tone is
        /// therefore the only colour mode whose stored value is a code rather than its identifier.
        /// </summary>
        public const string TEMPLATE_SETTINGS_COLOR_MODE_COLOR = "TEMPLATE_SETTINGS_COLOR_MODE_COLOR";
        public const string TEMPLATE_SETTINGS_COLOR_MODE_AUTO = "TEMPLATE_SETTINGS_COLOR_MODE_AUTO";
        public const string TEMPLATE_SETTINGS_COLOR_MODE_TWO_TONE = "GL_BND_0073_0049";

        // two-tone color
        public const string TEMPLATE_SETTINGS_TWO_TONE_COMBINATIONS_RED = "GL_BND_0073_0051";
        public const string TEMPLATE_SETTINGS_TWO_TONE_COMBINATIONS_GREEN = "GL_BND_0073_0052";
        public const string TEMPLATE_SETTINGS_TWO_TONE_COMBINATIONS_BLUE = "GL_BND_0073_0053";
        public const string TEMPLATE_SETTINGS_TWO_TONE_COMBINATIONS_YELLOW = "GL_BND_0073_0054";
        public const string TEMPLATE_SETTINGS_TWO_TONE_COMBINATIONS_MAGENTA = "GL_BND_0073_0055";
        public const string TEMPLATE_SETTINGS_TWO_TONE_COMBINATIONS_CYAN = "GL_BND_0073_0056";

        // Flod mode
        public const string TEMPLATE_SETTINGS_FLODING_OFF = "GL_BND_0073_0058";
        /// <summary>
        /// The four fold patterns run in sequence from 0060 to 0063, directly after the pattern
        /// item at 0059.
        /// </summary>
        public const string TEMPLATE_SETTINGS_FLOD_PATTERN_ONE = "GL_BND_0073_0060";
        public const string TEMPLATE_SETTINGS_FLOD_PATTERN_TWO = "GL_BND_0073_0061";
        public const string TEMPLATE_SETTINGS_FLOD_PATTERN_THREE = "GL_BND_0073_0062";
        public const string TEMPLATE_SETTINGS_FLOD_PATTERN_FOUR = "GL_BND_0073_0063";

        // staple
        public const string TEMPLATE_SETTINGS_STAPLE_OFF = "TEMPLATE_SETTINGS_STAPLE_OFF";
        /// <summary>
        /// The staple off value is self-named, while all pages, every chapter and same pages use
        /// 0018 to 0020. A stored staple setting can therefore be either kind of string.
        /// </summary>
        public const string TEMPLATE_SETTINGS_STAPLE_ALL_PAGES = "GL_BND_0073_0018";
        public const string TEMPLATE_SETTINGS_STAPLE_EVERY_CHAPTER = "GL_BND_0073_0019";
        public const string TEMPLATE_SETTINGS_STAPLE_SAME_PAGES = "GL_BND_0073_0020";

        // document set
        public const string GL_BND_0073_0107 = "GL_BND_0073_0107";
        /// <summary>
        /// The two document set constants take 0107 and 0108, the codes directly after output bin
        /// auto at 0106. They are named by their own values, so the identifier gives no further
        /// hint.
        /// </summary>
        public const string GL_BND_0073_0108 = "GL_BND_0073_0108";

        // staple position
        public const string TEMPLATE_SETTINGS_STAPLE_POSITION_TOPLEFT = "TEMPLATE_SETTINGS_STAPLE_POSITION_TOPLEFT";
        /// <summary>
        /// The positions cover single and dual staples on the left and right edges, plus dual
        /// staples along the top and bottom edges. All eight are self-named.
        /// </summary>
        public const string TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMLEFT = "TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMLEFT";
        public const string TEMPLATE_SETTINGS_STAPLE_POSITION_DUALLEFT = "TEMPLATE_SETTINGS_STAPLE_POSITION_DUALLEFT";
        public const string TEMPLATE_SETTINGS_STAPLE_POSITION_TOPRIGHT = "TEMPLATE_SETTINGS_STAPLE_POSITION_TOPRIGHT";
        public const string TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMRIGHT = "TEMPLATE_SETTINGS_STAPLE_POSITION_BOTTOMRIGHT";
        public const string TEMPLATE_SETTINGS_STAPLE_POSITION_DUALRIGHT = "TEMPLATE_SETTINGS_STAPLE_POSITION_DUALRIGHT";
        public const string TEMPLATE_SETTINGS_STAPLE_POSITION_DUALTOP = "TEMPLATE_SETTINGS_STAPLE_POSITION_DUALTOP";
        public const string TEMPLATE_SETTINGS_STAPLE_POSITION_DUALBOTTOM = "TEMPLATE_SETTINGS_STAPLE_POSITION_DUALBOTTOM";


        // hole punch
        public const string TEMPLATE_SETTINGS_HOLE_PUNCH_ON = "GL_BND_0046_0079";
        /// <summary>
        /// Hole punch on and off use group 0046 codes 0079 and 0080. They are the only on/off pair
        /// in this file that comes from group 0046.
        /// </summary>
        public const string TEMPLATE_SETTINGS_HOLE_PUNCH_OFF = "GL_BND_0046_0080";

        // book opening
        public const string TEMPLATE_SETTINGS_BOOK_OPENING_LEFT = "TEMPLATE_SETTINGS_BOOK_OPENING_LEFT";
        /// <summary>
        /// The four book-opening edges are self-named and have no separate portrait and landscape
        /// sets, unlike binding location above.
        /// </summary>
        public const string TEMPLATE_SETTINGS_BOOK_OPENING_RIGHT = "TEMPLATE_SETTINGS_BOOK_OPENING_RIGHT";
        public const string TEMPLATE_SETTINGS_BOOK_OPENING_TOP = "TEMPLATE_SETTINGS_BOOK_OPENING_TOP";
        public const string TEMPLATE_SETTINGS_BOOK_OPENING_BOTTOM = "TEMPLATE_SETTINGS_BOOK_OPENING_BOTTOM";

        // Booklet type
        public const string TEMPLATE_SETTINGS_BOOKLET_TYPE_NONE = "TEMPLATE_SETTINGS_BOOKLET_TYPE_NONE";
        /// <summary>
        /// The three booklet types are self-named values. None of them shares text with the coded
        /// booklet print method or booklet sheets entries.
        /// </summary>
        public const string TEMPLATE_SETTINGS_BOOKLET_TYPE_FOLD = "TEMPLATE_SETTINGS_BOOKLET_TYPE_FOLD";
        public const string TEMPLATE_SETTINGS_BOOKLET_TYPE_SADDLESTITCH = "TEMPLATE_SETTINGS_BOOKLET_TYPE_SADDLESTITCH";

        // paper source
        public const string TEMPLATE_SETTINGS_PAPER_SOURCE_AUTO = "TEMPLATE_SETTINGS_PAPER_SOURCE_AUTO";

        // front cover
        public const string TEMPLATE_SETTINGS_FRONT_COVER_ON = "TEMPLATE_SETTINGS_FRONT_COVER_ON";
        /// <summary>
        /// Front cover, back cover, tab paper, inserted sheet and layouted-page header/footer each
        /// get a self-named on/off pair. A stored value for any of them reads as the constant's own
        /// identifier.
        /// </summary>
        public const string TEMPLATE_SETTINGS_FRONT_COVER_OFF = "TEMPLATE_SETTINGS_FRONT_COVER_OFF";

        // back cover
        public const string TEMPLATE_SETTINGS_BACK_COVER_ON = "TEMPLATE_SETTINGS_BACK_COVER_ON";
        public const string TEMPLATE_SETTINGS_BACK_COVER_OFF = "TEMPLATE_SETTINGS_BACK_COVER_OFF";

        // Tab paper
        public const string TEMPLATE_SETTINGS_TAB_PAPER_ON = "TEMPLATE_SETTINGS_TAB_PAPER_ON";
        public const string TEMPLATE_SETTINGS_TAB_PAPER_OFF = "TEMPLATE_SETTINGS_TAB_PAPER_OFF";

        // Inserted sheet
        public const string TEMPLATE_SETTINGS_INSERTED_SHEET_ON = "TEMPLATE_SETTINGS_INSERTED_SHEET_ON";
        public const string TEMPLATE_SETTINGS_INSERTED_SHEET_OFF = "TEMPLATE_SETTINGS_INSERTED_SHEET_OFF";

        // Layouted page header/footer --页眉页脚
        public const string TEMPLATE_SETTINGS_LAYOUTEDPAGE_HEADER_FOOTER_ON = "TEMPLATE_SETTINGS_LAYOUTEDPAGE_HEADER_FOOTER_ON";
        public const string TEMPLATE_SETTINGS_LAYOUTEDPAGE_HEADER_FOOTER_OFF = "TEMPLATE_SETTINGS_LAYOUTEDPAGE_HEADER_FOOTER_OFF";

        // Booklet manuscript adjustment
        public const string TEMPLATE_SETTINGS_BOOKLET_MANUSCRIPT_ADJUSTMENT_ON = "GL_BND_0073_0011";
        public const string TEMPLATE_SETTINGS_BOOKLET_MANUSCRIPT_ADJUSTMENT_OFF = "GL_BND_0073_0012";

        //Booklet print method
        public const string TEMPLATE_SETTINGS_BOOKLET_PRINT_METHOD_ALL = "GL_BND_0073_0014";
        public const string TEMPLATE_SETTINGS_BOOKLET_PRINT_METHOD_DIVIDE = "GL_BND_0073_0015";

        // Booklet sheets
        public const string TEMPLATE_SETTINGS_BOOKLET_SHEETS = "GL_BND_0073_0017";

        //Document header/footer
        public const string TEMPLATE_SETTINGS_DOCUMENTPAGE_HEADER_FOOTER_ON = "TEMPLATE_SETTINGS_DOCUMENTPAGE_HEADER_FOOTER_ON";
        /// <summary>
        /// The document-page header/footer on/off pair is self-named, while the document-page
        /// header/footer item at 0024 is coded. Item and values for this setting therefore use
        /// different kinds of string.
        /// </summary>
        public const string TEMPLATE_SETTINGS_DOCUMENTPAGE_HEADER_FOOTER_OFF = "TEMPLATE_SETTINGS_DOCUMENTPAGE_HEADER_FOOTER_OFF";

        //Stamp
        public const string TEMPLATE_SETTINGS_STAMP_ON = "GL_BND_0073_0030";
        public const string TEMPLATE_SETTINGS_STAMP_OFF = "GL_BND_0073_0031";

        // Margin
        public const string TEMPLATE_SETTINGS_MARGIN = "GL_BND_0073_0033";
        /// <summary>
        /// TEMPLATE_SETTINGS_MARGIN takes 0033. The reduce and move values at 0034 and 0035 belong
        /// by name to the margin manuscript adjustment item at 0009.
        /// </summary>
        public const string TEMPLATE_SETTINGS_MARGIN_MANUSCRIPT_ADJUSTMENT_REDUCE = "GL_BND_0073_0034";
        public const string TEMPLATE_SETTINGS_MARGIN_MANUSCRIPT_ADJUSTMENT_MOVE = "GL_BND_0073_0035";

        // Document Header/Footer
        public const string TEMPLATE_SETTINGS_HEADER_FOOTER_NONE = "GL_BND_0073_0044";
        /// <summary>
        /// The header/footer none/custom values at 0044 and 0045 and the stamp none/custom values
        /// at 0046 and 0047 form consecutive pairs. Codes 0036 to 0040 are not used in this file.
        /// </summary>
        public const string TEMPLATE_SETTINGS_HEADER_FOOTER_CUSTOM = "GL_BND_0073_0045";

        // Stamp
        public const string TEMPLATE_SETTINGS_STAMP_VALUE_NONE = "GL_BND_0073_0046";
        public const string TEMPLATE_SETTINGS_STAMP_VALUE_CUSTOM = "GL_BND_0073_0047";

        //Preset
        public const string TEMPLATE_SETTINGS_PRESAET_PAGE_LAYOUT_TWOUP = "TEMPLATE_SETTINGS_PRESAET_PAGE_LAYOUT_TWOUP";
        /// <summary>
        /// The three preset keys are self-named, and their text differs from the layout, book
        /// opening and binding location values above. An equality check against a preset key
        /// therefore never matches one of those values.
        /// </summary>
        public const string TEMPLATE_SETTINGS_PRESAET_BOOK_OPENING = "TEMPLATE_SETTINGS_PRESAET_BOOK_OPENING";
        public const string TEMPLATE_SETTINGS_PRESAET_BINDING_LOCATION = "TEMPLATE_SETTINGS_PRESAET_BINDING_LOCATION";

        // security print
        public const string TEMPLATE_SETTINGS_ITEM_SECURITY_PRINT_ON = "GL_BND_0073_0086";
        public const string TEMPLATE_SETTINGS_ITEM_SECURITY_PRINT_OFF = "GL_BND_0073_0087";

        // Output method
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_METHOD_OFF = "GL_BND_0073_0093";
        /// <summary>
        /// The seven output methods run from 0093 to 0099: off, then collate and group, each plain,
        /// with offset and with rotate.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_METHOD_COLLATE = "GL_BND_0073_0094";
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_METHOD_GROUP = "GL_BND_0073_0095";
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_METHOD_COLLATE_OFFSET = "GL_BND_0073_0096";
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_METHOD_GROUP_OFFSET = "GL_BND_0073_0097";
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_METHOD_COLLATE_ROTATE = "GL_BND_0073_0098";
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_METHOD_GROUP_ROTATE = "GL_BND_0073_0099";


        // Face up/down
        public const string TEMPLATE_SETTINGS_ITEM_FACE_UP_DOWN_AUTO = "GL_BND_0073_0102";
        /// <summary>
        /// The face up/down values take 0102 for automatic, 0103 for face down and 0104 for face
        /// up, matching the face up/down item at 0092.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_FACE_UP_DOWN_FACE_DOWN = "GL_BND_0073_0103";
        public const string TEMPLATE_SETTINGS_ITEM_FACE_UP_DOWN_FACE_UP = "GL_BND_0073_0104";

        // Number of copies for Offset
        public const string TEMPLATE_SETTINGS_ITEM_NUNBER_OF_COPIES_FOR_OFFSET_VALUE = "GL_BND_0073_0105";

        //Output bin
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_BIN_AUTO = "GL_BND_0073_0106";

        /// <summary>
        /// The built-in template names use group 0045 codes 0008 to 0018: a default, then ten
        /// entries combining paper, pages per sheet, sides or booklet, and colour mode. A4 and
        /// letter each have four entries, while A3 and 11x17 each have one two-on-one booklet
        /// entry.
        /// </summary>
        public const string TEMPLATE_NAME_DEFAULT = "GL_BND_0045_0008"; 
        public const string TEMPLATE_NAME_A4_2ON1_2SIDED_AUTOCOLOR = "GL_BND_0045_0009";
        public const string TEMPLATE_NAME_A4_4ON1_2SIDED_AUTOCOLOR = "GL_BND_0045_0010";
        public const string TEMPLATE_NAME_A4_2ON1_2SIDED_MONO = "GL_BND_0045_0011";
        public const string TEMPLATE_NAME_A4_4ON1_2SIDED_MONO = "GL_BND_0045_0012";
        public const string TEMPLATE_NAME_A3_2ON1_BOOKLET_AUTOCOLOR = "GL_BND_0045_0013";
        public const string TEMPLATE_NAME_LTR_2ON1_2SIDED_AUTOCOLOR = "GL_BND_0045_0014";
        public const string TEMPLATE_NAME_LTR_4ON1_2SIDED_AUTOCOLOR = "GL_BND_0045_0015";
        public const string TEMPLATE_NAME_LTR_2ON1_2SIDED_MONO = "GL_BND_0045_0016";
        public const string TEMPLATE_NAME_LTR_4ON1_2SIDED_MONO  = "GL_BND_0045_0017";
        public const string TEMPLATE_NAME_11x17_2ON1_BOOKLET_AUTOCOLOR = "GL_BND_0045_0018";

        /// <summary>
        /// The auto-orient entries use group 0046 codes 0131 to 0140. The book opening entry takes
        /// 0140 even though it is declared before the staple positions at 0135 to 0139, so
        /// declaration order here does not follow code order.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_PAGE_LAYOUT_TWOU_FROM_BR = "GL_BND_0046_0131";
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_BINDING_LOCATION_LBR = "GL_BND_0046_0132";
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_BINDING_LOCATION_STL = "GL_BND_0046_0133";
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_BINDING_LOCATION_SBR = "GL_BND_0046_0134";
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_BOOK_OPENING_BR = "GL_BND_0046_0140";
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_STAPLE_POSITION_TL_BL = "GL_BND_0046_0135";
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_STAPLE_POSITION_TS_LS = "GL_BND_0046_0136";
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_STAPLE_POSITION_TR_BL = "GL_BND_0046_0137";
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_STAPLE_POSITION_BS_RS = "GL_BND_0046_0138";
        public const string TEMPLATE_SETTINGS_ITEM_AUTO_ORIENT_STAPLE_POSITION_TL_TR = "GL_BND_0046_0139";

        #region Print style 2
        /// <summary>
        /// The print style 2 items are 0109, 0112, 0115, 0125, 0135 and 0138, and in this region
        /// each item's choices take the codes right after it. For example, print area type 0112 is
        /// followed by device print area at 0113 and any print area at 0114.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_SCALE_ACCORDING_PRINT_AREA = "GL_BND_0073_0109";
        public const string TEMPLATE_SETTINGS_ITEM_PRINT_AREA_TYPE = "GL_BND_0073_0112";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE = "GL_BND_0073_0115";
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE = "GL_BND_0073_0125";
        public const string TEMPLATE_SETTINGS_ITEM_PRINT_FIRST_PAGE = "GL_BND_0073_0135";
        public const string TEMPLATE_SETTINGS_ITEM_PRINT_LAST_PAGE = "GL_BND_0073_0138";


        public const string TEMPLATE_SETTINGS_ITEM_FIT_PRINT_AREA = "GL_BND_0073_0110";
        public const string TEMPLATE_SETTINGS_ITEM_ORIGINAL_SIZE = "GL_BND_0073_0111";

        public const string TEMPLATE_SETTINGS_ITEM_DEVICE_PRINT_AREA = "GL_BND_0073_0113";
        public const string TEMPLATE_SETTINGS_ITEM_ANY_PRINT_AREA = "GL_BND_0073_0114";

        /// <summary>
        /// Output paper size takes 0142, the highest group 0073 code in this file. No values for it
        /// are declared here.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_OUTPUT_PAPER_SIZE = "GL_BND_0073_0142";

        /// <summary>
        /// The nine arrangement values cover a three-by-three grid: left, centre and right columns,
        /// each at top, centre and bottom. They are numbered column by column, from 0116 for
        /// left-top to 0124 for right-bottom, and the middle cell is plain CENTER at 0120.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE_LEFT_TOP = "GL_BND_0073_0116";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE_LEFT_CENTER = "GL_BND_0073_0117";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE_LEFT_BOTTOM = "GL_BND_0073_0118";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE_CENTER_TOP = "GL_BND_0073_0119";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE_CENTER = "GL_BND_0073_0120";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE_CENTER_BOTTOM = "GL_BND_0073_0121";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE_RIGHT_TOP = "GL_BND_0073_0122";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE_RIGHT_CENTER = "GL_BND_0073_0123";
        public const string TEMPLATE_SETTINGS_ITEM_MANUSCRIPT_ARRANGE_RIGHT_BOTTOM = "GL_BND_0073_0124";

        /// <summary>
        /// The nine border-line choices run from 0126 to 0134: none, three solid weights, dot,
        /// dash, dash-dot, dash-dot-dot and crop marks.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE_NONE = "GL_BND_0073_0126";
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE_SOLID_FINE = "GL_BND_0073_0127";
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE_SOLID_NORMAL = "GL_BND_0073_0128";
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE_SOLID_BOLD = "GL_BND_0073_0129";
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE_DOT = "GL_BND_0073_0130";
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE_DASH = "GL_BND_0073_0131";
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE_DASH_DOT = "GL_BND_0073_0132";
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE_DASH_DOTDOT = "GL_BND_0073_0133";
        public const string TEMPLATE_SETTINGS_ITEM_BORDERLINE_CROP_MARKS = "GL_BND_0073_0134";

        /// <summary>
        /// First-page handling has two choices, 0136 and 0137, under the first-page item at 0135.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_PRINT_FIRST_PAGE_FOLLOW_PAGE_ORDER = "GL_BND_0073_0136";
        public const string TEMPLATE_SETTINGS_ITEM_PRINT_FIRST_PAGE_FIRST_PAGE_ONLY = "GL_BND_0073_0137";

        /// <summary>
        /// Last-page handling has three choices, 0139 to 0141, under the last-page item at 0138.
        /// After these comes output paper size at 0142.
        /// </summary>
        public const string TEMPLATE_SETTINGS_ITEM_PRINT_LAST_PAGE_FOLLOW_PAGE_ORDER = "GL_BND_0073_0139";
        public const string TEMPLATE_SETTINGS_ITEM_PRINT_LAST_PAGE_ALWAYS_LAST_PAGE = "GL_BND_0073_0140";
        public const string TEMPLATE_SETTINGS_ITEM_PRINT_LAST_PAGE_ALWAYS_TWO_PAGES = "GL_BND_0073_0141";

        #endregion
        #endregion
    }
}
