/*
 * Holds the state and logic shared by the layout editor's Detail and BlackOut edit modes: text
 * search with on-page highlighting, per-mode XML user settings, auto-scroll while dragging, cursor
 * choice, and hit tests against the edit area. A search starts at SearchNext or SearchPrevious and
 * goes through SearchTextObject and PreSearchProcess. From there it either steps MatchIndex
 * through matches already found on the current page, or runs a LE_SearchWordCommand whose
 * SearchWord callback walks page by page in the chosen direction and caches each page's matches in
 * searchCache. Found matches are mirrored into LE_HighlightMark arrays and drawn as outlined
 * polygons on the work pane manager's highlight path, while progress updates are posted to the
 * dispatcher captured at construction. Settings are read only while EnvSettings is empty, applied
 * with font fallbacks, and written back by SaveSettings, which then empties EnvSettings so the
 * next load rereads the file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Serialization;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Layout.UI.Command;
using Selnevel.elroVo.Editor.Layout.UI.Dialog;
using Selnevel.elroVo.Library.UI;
using CommonUI = Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Layout.UI.ViewModel
{
    /// <summary>
    /// One instance serves whichever mode is current and also acts as the search executor, so Find,
    /// SearchNext and SearchPrevious all land here; most methods branch on
    /// CommonStatusViewModel.IsCurrentEditMode with the Detail or BlackOut mode name to pick the
    /// view models they touch.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class LE_CommonViewModel : CDtViewModelBase, IDisposable, IDtSearchExecutor
    {
        /// <summary>
        /// Small icon constant for find icon
        /// </summary>
        public const string SEARCHTEXT_ICON_S = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/text_do_search-s.png";

        /// <summary>
        /// Large icon constant for find icon
        /// </summary>
        public const string SEARCHTEXT_ICON_L = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/text_do_search-l.png";

        /// <summary>
        /// Small modal close icon
        /// </summary>
        public const string MODALCLOSE_ICON_S = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-s.png";

        /// <summary>
        /// Large modal close Icon
        /// </summary>
        public const string MODALCLOSE_ICON_L = "pack://application:,,,/elroVo.CommonUI.Style;component/Image/modal_close-l.png";

        /// <summary>
        /// History Delete icon constant for find dialog
        /// </summary>
        public const string SEARCHCLOSE_ICON = "pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/ImageFiles/popup_close.png";

        /// <summary>
        /// Identifies this class in every LE_Exception it raises; each exception pairs it with a
        /// Method_ID code for the failing member.
        /// </summary>
        private const int CLASS_ID = 12;

        /// <summary>
        /// Standard resolution to be used while comparing with other resolution values
        /// </summary>
        public const double STD_RESOLUTION = 96.0;

        /// <summary>
        /// Height given to the search dialog when it is shown in Detail mode; in BlackOut mode the
        /// dialog keeps its own height.
        /// </summary>
        private const double SEARCH_DIALOG_DETAIL_HEIGHT = 180;

        /// <summary>
        /// scale constant
        /// </summary>
        public const double POINTS_IN_INCH = 72.0;

        /// <summary>
        /// workPane origin at center
        /// </summary>
        private const bool ISFW = true;

        private const int BORDER_THICKNESS = 1;

        /// <summary>
        /// The distance (in pixels) from the edge of the viewport to the mouse at which to auto-scroll
        /// </summary>
        private const double AUTO_SCROLL_THRESHOLD = 50.0;

        /// <summary>
        /// Value of the vertical change to the offset when the user decrements the scrolling distance
        /// </summary>
        private const double CHANGE_DECREMENT_VALUE = -10.0;

        /// <summary>
        /// Value of the vertical change to the offset when the user increments the scrolling distance
        /// </summary>
        private const double CHANGE_INCREMENT_VALUE = 10.0;

        /// <summary>
        /// Half of the edit area width
        /// </summary>
        public const double EDIT_AREA_HALF_WIDTH = 4536.0;

        /// <summary>
        /// Half of the edit area height
        /// </summary>
        public const double EDIT_AREA_HALF_HEIGHT = 4536.0;

        /// <summary>
        /// Initial font size used for created text objects
        /// </summary>
        private const double DEFAULT_FONT_SIZE = 10.0;

        /// <summary>
        /// Mode name of the detail editor
        /// </summary>
        private const string DETAILEDITOR_MODENAME = "Detail";

        /// <summary>
        /// Mode name of the blackout editor
        /// </summary>
        private const string BLACKOUTEDITOR_MODENAME = "BlackOut";

        /// <summary>
        /// Glossary id of the Arial font name
        /// </summary>
        private const string GLOSSARY_ARIALID = "GL_DON_2001_0029";

        /// <summary>
        /// Track whether Dispose has been called.
        /// </summary>
        private bool m_dispose;

        /// <summary>
        /// Source of the DetailMode and BlackOutMode objects and of the editor parameter; set once
        /// in the constructor, and the mode properties below read straight through it on each
        /// access.
        /// </summary>
        private LE_EditModeManager editModeManager;

        /// <summary>
        /// Highlight state for the current page's matches, indexed [match][group][quad] in the same
        /// shape as searchMatch; GetSearchMatkBounds rebuilds it, and AddSearchTextHighlight,
        /// RemoveSearchTextHighlight and FocusHighlightText index it with MatchIndex.
        /// </summary>
        private LE_HighlightMark[][][] searchMarks;

        /// <summary>
        /// Created anew by each InvokeSearchProcess and handed to the search command; EndSearch
        /// cancels it and DelaySearchProgressDisplay reads its cancellation flag before revealing
        /// the progress dialog.
        /// </summary>
        private CancellationTokenSource tokenSource;

        /// <summary>
        /// Failure recorded by callbacks that run during a search and do not rethrow; SearchNext
        /// and SearchPrevious clear it before searching and throw it afterwards if it was set.
        /// </summary>
        private Exception exceptionResult;

        /// <summary>
        /// Case option kept per mode, so each mode remembers its own Match Case choice;
        /// UpdateSearchOptions writes it and CheckSearchOption copies it into SearchData before
        /// each search.
        /// </summary>
        private DtSearchOption detailSearchOption;

        /// <summary>
        /// BlackOut counterpart of detailSearchOption, used whenever the current mode is not
        /// Detail.
        /// </summary>
        private DtSearchOption bomSearchOption;

        // auto scroll editpane
        private double autoScrollHorizontalChange;

        /// <summary>
        /// Offsets applied on each timer tick: -10, 0 or +10 pixels per axis, chosen by
        /// AutoScrollEditPane from how close the mouse is to each viewport edge.
        /// </summary>
        private double autoScrollVerticalChange;

        /// <summary>
        /// Created lazily by AutoScrollEditPane with a 50 ms interval and discarded by
        /// StopAutoScroll, so the Tick handler is attached once per timer object.
        /// </summary>
        private DispatcherTimer autoScrollTimer;

        /// <summary>
        /// Captured only while null, so the viewer passed to the first AutoScrollEditPane call is
        /// the one scrolled until StopAutoScroll clears it; later calls with another viewer do not
        /// replace it.
        /// </summary>
        private ScrollViewer workPaneScrollViewer;

        /// <summary>
        /// Detail mode's search history, newest first and kept to at most MAX_LIST_COUNT entries by
        /// AddSearchedWord; entry 0 is the word PreSearchProcess searches for, and
        /// UpdateSearchHistory fills the combo box from it.
        /// </summary>
        private List<string> detailSearchedWordList;

        /// <summary>
        /// BlackOut mode's search history, maintained by the same rules as detailSearchedWordList.
        /// </summary>
        private List<string> bomSearchedWordList;

        // HighlightRect
        private bool canMarkAsRedaction;

        /// <summary>
        /// Cursor that ChangeCursorCopy shows while Ctrl is held over selected objects in Detail
        /// mode; it is supplied from outside through CustomCopy.
        /// </summary>
        private Cursor customCopy;

        /// <summary>
        /// Word of the last fresh search; SearchTextObject starts over when the new word differs
        /// from it, and ResetSearchInfo sets it to null so the next search always starts over.
        /// </summary>
        private string prevQuery;

        /// <summary>
        /// Index, within the current page's matches, of the highlighted match; SearchWord sets it
        /// to the direction's start index and GetNextMatch moves it by one.
        /// </summary>
        private int matchIndex;

        /// <summary>
        /// Page index the search is working on; DetermineAfterSearchResult moves it one page at a
        /// time, and it is the key into searchCache.
        /// </summary>
        private int currentPage;

        /// <summary>
        /// Matches of CurrentPage as returned by the search command or taken from searchCache; null
        /// when nothing has been searched yet or after a reset.
        /// </summary>
        private PdfQuad[][][] searchMatch;

        /// <summary>
        /// Carries the direction, searched word, search mode and case option that the search reads;
        /// SearchNext and SearchPrevious set its direction before each search.
        /// </summary>
        private PdfSearchData searchData;

        /// <summary>
        /// True from PreSearchProcess until SearchTextObject's finally block; while it is true,
        /// ClearSearchMatches does nothing.
        /// </summary>
        private bool isSearch;

        /// <summary>
        /// Set when InvokeSearchProcess starts a search; DelaySearchProgressDisplay measures
        /// elapsed time from it.
        /// </summary>
        private DateTime startTime;

        /// <summary>
        /// Last page where SearchWord found a match, or -1 after ResetSearchInfo; DisplayEndSearch
        /// and DisplaySearchMessage return to it when the search runs out of pages.
        /// </summary>
        private int lastHasSearchMatchPage;

        /// <summary>
        /// Maps a page index to that page's PdfQuad[][][] matches so a page is searched at most
        /// once per query; ResetSearchInfo replaces it with an empty table and ClearSearchMatches
        /// sets it to null.
        /// </summary>
        private Hashtable searchCache;

        /// <summary>
        /// Cleared at the start of each InvokeSearchProcess; when true, DetermineAfterSearchResult
        /// stops paging and DisplaySearchMessage clears the search instead of showing the not-found
        /// message.
        /// </summary>
        private bool isSearchCanceled;

        /// <summary>
        /// Exposed as IsWordSearched: SearchWord sets it when a page has a match, and
        /// ClearSearchMatches and UpdateSearchOptions clear it; while false, the next Next or
        /// Previous starts a fresh search.
        /// </summary>
        private bool isFirstSearch;

        // EditArea
        private double editAreaTop;

        /// <summary>
        /// Edit area bounds in scaled coordinates, computed by UpdateEditAreaBounds; all four stay
        /// 0 until that method first runs, so before then only the origin passes
        /// IsPointWithinEditArea.
        /// </summary>
        private double editAreaLeft;

        private double editAreaBottom;

        private double editAreaRight;

        /// <summary>
        /// Created on the first read of SearchClosedCommand and reused afterwards.
        /// </summary>
        private CDtIntegrateRelayCommand m_SearchClosedCommand;

        /// <summary>
        /// Taken from the edit mode manager in the constructor; CommonStatusViewModel is read
        /// through it on every access.
        /// </summary>
        private CDtEditorParameter editorParameter;

        /// <summary>
        /// Dictionary supplied through SetResources; SetHighlightRectPathProperties reads the
        /// highlight border and fill brushes from it.
        /// </summary>
        private ResourceDictionary resources;

        /// <summary>
        /// Latest text of the search combo box, copied in by HandleKeyInput; AddSearchedWord
        /// records it in the history and CanSearch requires it to contain more than whitespace.
        /// </summary>
        private string inputString;

        private bool isSwitchedMode;

        /// <summary>
        /// Scroll viewer of the work pane, set from outside; InitializeSearchProgress places the
        /// progress dialog at its top-right corner and FocusHighlightText lays it out before
        /// centering a match.
        /// </summary>
        private ScrollViewer commonScrollViewer;

        /// <summary>
        /// Created on first read through FontSettingForCreateText, updated when settings or
        /// defaults are applied, and read back when Detail settings are saved.
        /// </summary>
        private LE_FontSettingForCreateText fontSettingForCreateText;

        /// <summary>
        /// Workpane manager instance
        /// </summary>
        private LE_WorkpaneManager workPaneManager;

        /// <summary>
        /// String Reader for reading xml content from a string
        /// </summary>
        private StringReader stringReader;

        /// <summary>
        /// Settings class used for having the saved settings for printing flow
        /// </summary>
        private object envSettings;

        #region Constants

        /// <summary>
        /// Max list box count
        /// </summary>
        private const int MAX_LIST_COUNT = 10;

        /// <summary>
        /// Represents -1 invalid index for an integer
        /// </summary>
        private const int INVALID_INT_VALUE = -1;

        /// <summary>
        /// Indicates invisible opacity for searchprogress dialog
        /// </summary>
        private const double EMPTY_OPACITY = 0.0;

        /// <summary>
        /// Represents Progress Display time
        /// </summary>
        private const int DISPLAY_SEARCH_PROGRESS_TIME = 2;

        #endregion

        /// <summary>
        /// Dispatcher of the thread that created this instance
        /// </summary>
        private Dispatcher m_dispatcher;

        /// <summary>
        /// Search command
        /// </summary>
        private LE_SearchWordCommand searchCmd;

        /// <summary>
        /// Arguments of the current search
        /// </summary>
        private SearchWordArgs searchArgs;

        /// <summary>
        /// Search progress dialog
        /// </summary>
        private LE_SearchProgressDialog searchProgress;

        /// <summary>
        /// Search dialog
        /// </summary>
        private LE_SearchDialog searchDialog;

        #region Search Properties

        /// <summary>
        /// Gets or sets the searched word list of detail mode.
        /// </summary>
        internal List<string> DetailSearchedWordList
        {
            // Like most properties below, the getter and setter only read or write the backing
            // field; any exception is logged and rethrown as an LE_Exception carrying CLASS_ID and
            // this member's Method_ID code.
            get
            {
                try
                {
                    return detailSearchedWordList;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    // Reading WorkPaneManager in these handlers supplies the OLE flag and creates
                    // the work pane manager if it does not exist yet.
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailSearchedWordList, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    detailSearchedWordList = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_DetailSearchedWordList, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the searched word list of blackout mode.
        /// </summary>
        internal List<string> BOMSearchedWordList
        {
            get
            {
                try
                {
                    return bomSearchedWordList;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BOMSearchedWordList, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    bomSearchedWordList = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_BOMSearchedWordList, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the highlighted text can be marked as redaction.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool CanMarkAsRedaction
        {
            // PrepareGeometryGroup sets this false and AddSearchTextHighlight sets it true; in
            // BlackOut mode both also copy it to the search dialog's mark-as-redaction button.
            get
            {
                try
                {
                    return canMarkAsRedaction;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CanMarkAsRedaction, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    canMarkAsRedaction = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CanMarkAsRedaction, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the custom copy cursor.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Cursor CustomCopy
        {
            get
            {
                try
                {
                    return customCopy;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CustomCopy, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    customCopy = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CustomCopy, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the previous query.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string PrevQuery
        {
            // Compared with the new word in SearchTextObject to decide between stepping to the
            // next match and starting a fresh search.
            get
            {
                try
                {
                    return prevQuery;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_PrevQuery, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    prevQuery = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_PrevQuery, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the current match.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public int MatchIndex
        {
            get
            {
                try
                {
                    return matchIndex;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_MatchIndex, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    matchIndex = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_MatchIndex, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the page being searched.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public int CurrentPage
        {
            // Also used as the page key for SearchCache and as the page index reported to the
            // progress callbacks.
            get
            {
                try
                {
                    return currentPage;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CurrentPage, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    currentPage = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CurrentPage, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the search matches of the current page.
        /// </summary>
        /// <returns>Search matches</returns>
        public PdfQuad[][][] GetSearchMatches()
        {
            try
            {
                // Returns the field itself, not a copy, so callers see the same arrays that
                // searchCache holds for the page.
                return searchMatch;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetSearchMatches, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Gets or sets the search data.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public PdfSearchData SearchData
        {
            get
            {
                try
                {
                    return searchData;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_SearchData, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    searchData = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_SearchData, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a search is running.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsSearch
        {
            // Set true by PreSearchProcess and false in SearchTextObject's finally block, by
            // DisplaySearchMessage and by a cancel in EndSearch.
            get
            {
                try
                {
                    return isSearch;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsSearch, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    isSearch = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsSearch, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the start time of the search.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public DateTime StartTime
        {
            get
            {
                try
                {
                    return startTime;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_StartTime, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    startTime = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_StartTime, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the last page which had a search match.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public int LastHasSearchMatchPage
        {
            get
            {
                try
                {
                    return lastHasSearchMatchPage;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_LastHasSearchMatchPage, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    lastHasSearchMatchPage = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_LastHasSearchMatchPage, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the cache of searched pages.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Hashtable SearchCache
        {
            // Read-only; only ResetSearchInfo and ClearSearchMatches replace the field, the latter
            // with null, so SearchWord relies on ResetSearchInfo having run before a search
            // begins.
            get
            {
                try
                {
                    return searchCache;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_SearchCache, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search was canceled.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsSearchCanceled
        {
            get
            {
                try
                {
                    return isSearchCanceled;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsSearchCanceled, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    isSearchCanceled = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsSearchCanceled, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the word has been searched.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsWordSearched
        {
            // Backed by isFirstSearch; the Method_ID codes for this property also use that field's
            // name.
            get
            {
                try
                {
                    return isFirstSearch;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsFirstSearch, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    isFirstSearch = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsFirstSearch, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the top of the edit area.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public double EditAreaTop
        {
            get
            {
                try
                {
                    return editAreaTop;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_EditAreaTop, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    editAreaTop = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_EditAreaTop, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the left of the edit area.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public double EditAreaLeft
        {
            get
            {
                try
                {
                    return editAreaLeft;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_EditAreaLeft, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    editAreaLeft = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_EditAreaLeft, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the bottom of the edit area.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public double EditAreaBottom
        {
            get
            {
                try
                {
                    return editAreaBottom;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_EditAreaBottom, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    editAreaBottom = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_EditAreaBottom, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the right of the edit area.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public double EditAreaRight
        {
            get
            {
                try
                {
                    return editAreaRight;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_EditAreaRight, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    editAreaRight = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_EditAreaRight, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the command which closes the search dialog.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public CDtIntegrateRelayCommand SearchClosedCommand
        {
            get
            {
                try
                {
                    // Built once on the first read with SearchClosedExecute as its action and null
                    // for the can-execute argument, then the same command is returned on later
                    // reads.
                    if (m_SearchClosedCommand == null)
                    {
                        m_SearchClosedCommand = new CDtIntegrateRelayCommand(SearchClosedExecute, null, CommonStatusViewModel);
                    }
                    return m_SearchClosedCommand;
                } catch (LE_Exception lx)
                {
                    LE_Defines.LogErrorException(lx);
                    lx.HandleException();
                    // Failures are handled here rather than rethrown, so the getter returns
                    // whatever the field holds, which is null if creation failed.
                    return m_SearchClosedCommand;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.get_SearchClosedCommand, ex, WorkPaneManager.IsOleOpen);
                    le.HandleException();
                    return m_SearchClosedCommand;
                }
            }
        }

        /// <summary>
        /// Gets the editor parameter.
        /// </summary>
        internal CDtEditorParameter EditorParameter
        {
            get
            {
                try
                {
                    return editorParameter;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_EditorParameter, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the common status view model.
        /// </summary>
        internal CDtCommonStatusViewModel CommonStatusViewModel
        {
            get
            {
                try
                {
                    // Forwarded from the editor parameter on each read, so it follows whatever
                    // that object currently holds; if editorParameter was never set, this throws
                    // and surfaces as LE_Exception.
                    return editorParameter.CommonStatusViewModel;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonStatusViewModel, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the PDF model of the current document.
        /// </summary>
        internal CDtPDFModel PDFModel
        {
            get
            {
                try
                {
                    // Requires the current document view model to be a CDtOutputDocumentViewModel;
                    // any other type fails the cast and surfaces as LE_Exception.
                    return ((CDtOutputDocumentViewModel)CommonStatusViewModel.DocumentViewModel).DocumentModel.GetPDFModel();
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_PDFModel, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the task scheduler of the current document.
        /// </summary>
        internal CDtModelTaskScheduler TaskScheduler
        {
            get
            {
                try
                {
                    // Same cast as PDFModel; the scheduler and the model are passed together to
                    // the search command and to the default-font lookup in
                    // LoadInternalDefaultValues.
                    return ((CDtOutputDocumentViewModel)CommonStatusViewModel.DocumentViewModel).DocumentModel.TaskScheduler;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_TaskScheduler, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the dispatcher.
        /// </summary>
        public Dispatcher _Dispatcher { get; set; }

        /// <summary>
        /// Gets the resources.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public ResourceDictionary _Resources
        {
            get
            {
                try
                {
                    return resources;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_Resources, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Sets the resources.
        /// </summary>
        /// <param name="value">The resources.</param>
        public void SetResources(ResourceDictionary value)
        {
            try
            {
                // Must be called before any highlight is drawn, since
                // SetHighlightRectPathProperties looks up its brushes in this dictionary.
                resources = value;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.set_SetResources, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Gets the detail work pane view model.
        /// </summary>
        internal LE_DetailWorkPaneViewModel DetailWorkPaneViewModel
        {
            get
            {
                try
                {
                    // Reached through the edit mode manager on each read, so it reflects the mode
                    // objects the manager currently holds.
                    return editModeManager.DetailMode.DetailWorkPaneViewModel;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailWorkPaneViewModel, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the blackout work pane view model.
        /// </summary>
        internal LE_BlackOutWorkPaneViewModel BOMWorkPaneViewModel
        {
            get
            {
                try
                {
                    return editModeManager.BlackOutMode.BlackOutWorkPaneViewModel;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BOMWorkPaneViewModel, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the detail status view model.
        /// </summary>
        internal LE_DetailStatusViewModel DetailStatusViewModel
        {
            get
            {
                try
                {
                    return editModeManager.DetailMode.DetailStatusViewModel;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailStatusViewModel, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the detail mode.
        /// </summary>
        internal LE_DetailMode DetailMode
        {
            get
            {
                try
                {
                    return editModeManager.DetailMode;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_DetailMode, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets the blackout mode.
        /// </summary>
        internal LE_BlackOutMode BlackOutMode
        {
            get
            {
                try
                {
                    return editModeManager.BlackOutMode;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_BlackOutMode, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the input string of the search combobox.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string InputString
        {
            get
            {
                try
                {
                    return inputString;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_InputString, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    inputString = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_InputString, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the mode was switched.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public bool IsSwitchedMode
        {
            get
            {
                try
                {
                    return isSwitchedMode;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_IsSwitchedMode, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    isSwitchedMode = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_IsSwitchedMode, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the common scroll viewer.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public ScrollViewer CommonScrollViewer
        {
            get
            {
                try
                {
                    return commonScrollViewer;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_CommonScrollViewer, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    commonScrollViewer = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_CommonScrollViewer, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font setting for created text objects.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_FontSettingForCreateText FontSettingForCreateText
        {
            get
            {
                try
                {
                    // Because the getter recreates the object whenever the field is null, reads
                    // never yield null, even after the setter stores null.
                    if (fontSettingForCreateText == null)
                    {
                        fontSettingForCreateText = new LE_FontSettingForCreateText();
                    }
                    return fontSettingForCreateText;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_FontSettingForCreateText, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    fontSettingForCreateText = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_FontSettingForCreateText, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        #endregion Search Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LE_CommonViewModel"/> class.
        /// </summary>
        /// <param name="editModeManager">The edit mode manager.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public LE_CommonViewModel(LE_EditModeManager editModeManager)
        {
            try
            {
                // A null manager is thrown here but caught by the general handler below, so
                // construction still completes and the error is reported through HandleException
                // instead of reaching the caller.
                if (editModeManager == null)
                {
                    throw new ArgumentNullException("editModeManager");
                }

                // Search
                DetailSearchedWordList = new List<string>();
                // Both modes start with empty histories and case-insensitive search.
                detailSearchOption = DtSearchOption.None;
                BOMSearchedWordList = new List<string>();
                bomSearchOption = DtSearchOption.None;
                // A fresh PdfSearchData is needed before any search, since SearchNext,
                // SearchPrevious and CheckSearchOption write into it without checking for null.
                SearchData = new PdfSearchData();
                this.editModeManager = editModeManager;
                editorParameter = editModeManager.EditorParameter;
                // Captures the constructing thread's dispatcher; UpdateProgressCallback and
                // DelayProgressCallback post their UI work to it, so progress updates run on the
                // thread that created this instance.
                m_dispatcher = Dispatcher.CurrentDispatcher;
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                lx.HandleException();
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                // Reading WorkPaneManager here creates the work pane manager if needed, so the
                // exception can carry its OLE flag.
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.LE_CommonViewModel, ex, WorkPaneManager.IsOleOpen);
                le.HandleException();
            }
        }

        #endregion Constructor

        /// <summary>
        /// Custom Destructor
        /// </summary>
        ~LE_CommonViewModel()
        {
            // Passes false, so only the search reset and the disposed flag run; the string reader
            // and token source are not disposed from the finalizer.
            Dispose(false);
        }

        /// <summary>
        /// Dispose instance
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Disposal already done above, so the finalizer is skipped for this instance.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Helper method to dispose the instance
        /// </summary>
        /// <param name="disposing">True in case of Dispose, false in case of Finalize </param>
        protected virtual void Dispose(bool disposing)
        {
            //Needed for Searching
            ResetSearchInfo();
            // The search reset above runs on each call, before this guard; the guard only keeps
            // the reader and token source from being disposed more than once.
            if (!this.m_dispose)
            {
                if (disposing)
                {
                    // Dispose managed objects:
                    if (stringReader != null)
                    {
                        // to dispose unhandled managed objects
                        stringReader.Dispose();
                        stringReader = null;
                    }
                    if (tokenSource != null)
                    {
                        tokenSource.Dispose();
                    }
                }
                this.m_dispose = true;
            }
        }

        #region Property

        /// <summary>
        /// Gets the work pane manager.
        /// </summary>
        /// <value>The work pane manager.</value>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public LE_WorkpaneManager WorkPaneManager
        {
            get
            {
                try
                {
                    // Creates new instance if the object is null.
                    if (workPaneManager == null)
                    {
                        // Created on first read, and again after NullifyInstances clears the
                        // field.
                        workPaneManager = new LE_WorkpaneManager();
                    }
                    return workPaneManager;
                } catch (LE_Exception lx)
                {
                    LE_Defines.LogErrorException(lx);
                    throw;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    // Passes true directly, since reading WorkPaneManager.IsOleOpen here would
                    // re-enter this getter.
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_WorkPaneManager, ex, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the EnvSettings.
        /// </summary>
        /// <value>The loaded user settings.</value>
        internal object EnvSettings
        {
            get
            {
                try
                {
                    // Holds either LE_DetailSettings or LE_BlackOutSettings, whichever was loaded
                    // first, because both load methods fill this one field and only while it is
                    // null.
                    return envSettings;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.get_EnvSettings, ex, WorkPaneManager.IsOleOpen);
                }
            }
            set
            {
                try
                {
                    envSettings = value;
                } catch (Exception ex)
                {
                    LE_Defines.LogErrorException(ex);
                    throw new LE_Exception(CLASS_ID, (int)Method_ID.set_EnvSettings, ex, WorkPaneManager.IsOleOpen);
                }
            }
        }

        #endregion Property

        #region User Settings Methods

        /// <summary>
        /// Call this to load user settings.
        /// Usually not necessary to call, but useful if you want to force the latest settings (eg when you first use the power save mode)
        /// </summary>
        internal object LoadDetailSettings()
        {
            try
            {
                //this block explicitly to be executed once
                if (EnvSettings == null)
                {
                    //Read the user setting xml
                    string xmlFilePath = m_detailUserSettingsPath;
                    // A missing file leaves EnvSettings null, so ApplyDetailEnvSettings later
                    // falls back to the built-in defaults.
                    if (File.Exists(xmlFilePath))
                    {
                        // DeserializeDetailSettings returns null on any read or parse error,
                        // leaving EnvSettings null so a later call tries the file again.
                        EnvSettings = DeserializeDetailSettings(xmlFilePath);

                    }
                }

                // The as-cast yields null when EnvSettings holds BlackOut settings, so this
                // returns nothing until SaveSettings empties the shared field.
                return EnvSettings as LE_DetailSettings;

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LoadDetailSettings, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Call this to load the blackout settings.
        /// Usually not necessary to call, but useful if you want to force the latest settings (eg when you first use the power save mode)
        /// </summary>
        internal object LoadBlackoutSettings()
        {
            try
            {
                //this block explicitly to be executed once
                if (EnvSettings == null)
                {
                    //Read the user setting xml
                    string xmlFilePath = m_blackoutUserSettingsPath;
                    // A missing BlackOut file leaves EnvSettings null and the blackout defaults
                    // apply.
                    if (File.Exists(xmlFilePath))
                    {
                        EnvSettings = DeserializeBlackoutSettings(xmlFilePath);

                    }
                }

                // Returns null when the shared field holds Detail settings or the file could not
                // be read.
                return EnvSettings as LE_BlackOutSettings;

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LoadBlackoutSettings, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Save Settings to a xml file.
        /// Necessary to call if you want to save the latest settings
        /// </summary>
        /// <param name="path">The xml file path.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void SaveSettings(string path)
        {
            try
            {
                // The parent folder is created first so the save can succeed on a first run when
                // the local settings folder does not exist yet.
                string folderPath = Path.GetDirectoryName(path);

                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }

                try
                {
                    // Any failure while building or writing the XML is logged inside
                    // SerializeUserSettings and then swallowed here, so the caller is not told and
                    // the old file stays; only folder errors reach the outer handlers.
                    SerializeUserSettings(path);
                } catch (Exception)
                {

                    return;
                }

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SaveSettings, ex, WorkPaneManager.IsOleOpen);
            } finally
            {
                // Runs on success and failure alike, so the next LoadDetailSettings or
                // LoadBlackoutSettings call rereads the file instead of reusing settings cached in
                // memory.
                EnvSettings = null;
            }
        }

        /// <summary>
        /// Serializes the user settings.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        private void SerializeUserSettings(string fileName)
        {
            // Declared outside the try so the finally block can close it whatever path the method
            // takes.
            StringWriter stringWriter = null;
            try
            {
                XmlSerializer serializer = null;
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();

                object settings = new object();

                // The settings type and its serializer are chosen by the current mode; if the mode
                // is neither Detail nor BlackOut the serializer stays null and nothing is written.
                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
                    settings = new LE_DetailSettings();
                    serializer = new XmlSerializer(typeof(LE_DetailSettings));
                    // Registers the x prefix for the XAML namespace on the serializer's namespace
                    // list so the written root element declares it.
                    ns.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");

                    //Font setting
                    double size = DEFAULT_FONT_SIZE;
                    // Fallback font values used when no font setting object is available: 10
                    // points, Arial, neither bold nor italic, black.
                    string name = "Arial";
                    bool isItalic = false;
                    bool isBold = false;
                    SolidColorBrush colorBrush = new SolidColorBrush(Colors.Black);

                    // Copies the font the user last set for new text objects, so the saved file
                    // matches what new text would use.
                    if (FontSettingForCreateText != null)
                    {
                        size = FontSettingForCreateText.FontSize;
                        name = FontSettingForCreateText.FontName;
                        isItalic = FontSettingForCreateText.IsItalic;
                        isBold = FontSettingForCreateText.IsBold;
                        colorBrush = FontSettingForCreateText.Color;
                    }

                    // The WPF color is rebuilt as an opaque System.Drawing.Color, whose ARGB value
                    // ConvertToRgb formats as a hex string; the alpha of the brush is not kept.
                    byte r = colorBrush.Color.R;
                    byte g = colorBrush.Color.G;
                    byte b = colorBrush.Color.B;
                    System.Drawing.Color color = System.Drawing.Color.FromArgb(r, g, b);

                    ((LE_DetailSettings)settings).FontSettings = new LE_FontSettings(size, isBold, isItalic, ConvertToRgb(color));
                    ((LE_DetailSettings)settings).FontSettings.Name = new LE_FontName(name, GLOSSARY_ARIALID);

                    //Navigation setting
                    ((LE_DetailSettings)settings).navigationSetting = new LE_NavigationSetting(DetailMode.NavigationInfo.IsNavigationVisible, DetailMode.NavigationInfo.NavigationPaneWidth.Value);


                } else if (CommonStatusViewModel.IsCurrentEditMode(BLACKOUTEDITOR_MODENAME))
                {
                    // BlackOut settings carry only the navigation pane state; the blackout color
                    // is not saved.
                    settings = new LE_BlackOutSettings();
                    serializer = new XmlSerializer(typeof(LE_BlackOutSettings));
                    ns.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");

                    //Navigation setting
                    ((LE_BlackOutSettings)settings).navigationSetting = new LE_NavigationSetting(BlackOutMode.NavigationInfo.IsNavigationVisible, BlackOutMode.NavigationInfo.NavigationPaneWidth.Value);

                }

                // Reached when the current mode is neither Detail nor BlackOut; the file on disk
                // is left untouched.
                if (serializer == null)
                {
                    return;
                }

                stringWriter = new StringWriter(CultureInfo.InvariantCulture);
                // Serializes to an in-memory string first, with the namespace list so the x prefix
                // is emitted.
                serializer.Serialize(stringWriter, settings, ns);

                // Uses the stringReader field, which the finally block below closes and clears, to
                // parse that string into an XmlDocument.
                stringReader = new StringReader(stringWriter.ToString());

                // Save the file
                XmlDocument doc = new XmlDocument();
                doc.Load(stringReader);
                // CIwFile.Save writes the parsed document to the requested path.
                CIwFile.Save(doc, fileName);
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SerializeUserSettings, ex, WorkPaneManager.IsOleOpen);
            } finally
            {
                // Writer and reader are both closed whether or not the save succeeded, so neither
                // outlives this call.
                if (stringWriter != null)
                {
                    stringWriter.Close();
                    stringWriter = null;
                }
                if (stringReader != null)
                {
                    stringReader.Close();
                    stringReader = null;
                }
            }
        }

        private string ConvertToRgb(System.Drawing.Color _color)
        {
            string returnValue = null;
            try
            {
                // ToArgb packs alpha, red, green and blue into one int; formatted as hex, an
                // opaque color gives eight digits, e.g. red (255, 0, 0) gives FFFF0000.
                string hex = _color.ToArgb().ToString("X", CultureInfo.InvariantCulture);

                // A value that formats as "0" leaves the result null.
                if (!Equals(hex, "0"))
                {
                    // Drops the two alpha digits, so FFFF0000 becomes #FF0000, the form
                    // ApplyDetailEnvSettings later reads back with ColorTranslator.FromHtml.
                    returnValue = '#' + hex.Substring(2);
                }

                return returnValue;
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ConvertToRgb, ex, WorkPaneManager.IsOleOpen);
            }
        }

        #endregion User Settings Methods

        #region Deserialize Methods

        /// <summary>
        /// Deserializes the LE_DetailSettings object.
        /// </summary>
        /// <param name="Filename">Name of the file.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private object DeserializeDetailSettings(string Filename)
        {
            // Declared outside the try so the finally block can close it even when the read fails.
            XmlReader reader = null;

            LE_DetailSettings loaded = null;

            try
            {
                // GetXmlReader also stores a StringReader in the shared field; the finally block
                // below closes both that reader and the XmlReader built on it.
                reader = GetXmlReader(Filename, m_detailUserSettingsPath);
                loaded = loaded as LE_DetailSettings;
                XmlSerializer serializer = new XmlSerializer(typeof(LE_DetailSettings));
                // A malformed file or failed read is logged below and the method returns null,
                // which the load methods treat as no settings.
                loaded = (LE_DetailSettings)serializer.Deserialize(reader);

            } catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a bad settings file never stops the
                // editor from starting.
                LE_Defines.LogErrorException(ex);
            } finally
            {
                if (stringReader != null)
                {
                    stringReader.Close();
                    stringReader = null;
                }

                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }

            return loaded;
        }

        /// <summary>
        /// Deserializes the LE_BlackOutSettings object.
        /// </summary>
        /// <param name="Filename">Name of the file.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private object DeserializeBlackoutSettings(string Filename)
        {
            XmlReader reader = null;

            LE_BlackOutSettings loaded = null;

            try
            {
                // Reads the file the same way as the Detail path, through GetXmlReader, leaving a
                // StringReader in the field for the finally block to close.
                reader = GetXmlReader(Filename, m_blackoutUserSettingsPath);

                //[Fix for Defect 3438] Setting the current directory to System32 folder
                //for deserialization
                //(otherwise creates a temporary assembly in the exe directory)
                string strCurrDirectory = Directory.GetCurrentDirectory();
                // The current directory is switched only while the XmlSerializer is constructed
                // and is put back before Deserialize runs.
                Directory.SetCurrentDirectory(Environment.GetFolderPath(Environment.SpecialFolder.System));

                loaded = loaded as LE_BlackOutSettings;

                XmlSerializer serializer = new XmlSerializer(typeof(LE_BlackOutSettings));

                Directory.SetCurrentDirectory(strCurrDirectory);

                // Any failure is logged below and the method returns null, so the caller falls
                // back to defaults.
                loaded = (LE_BlackOutSettings)serializer.Deserialize(reader);

            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
            } finally
            {
                if (stringReader != null)
                {
                    stringReader.Close();
                    stringReader = null;
                }

                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }

            return loaded;
        }

        #endregion Deserialize Methods

        /// <summary>
        /// Gets the XML reader.
        /// </summary>
        /// <param name="Filename">Name of the file.</param>
        /// <param name="userSettingsPath">The user settings path.</param>
        internal XmlReader GetXmlReader(string Filename, string userSettingsPath)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();

                // Files in the user settings folder are read through CIwFile.Load; files elsewhere
                // go straight through XmlDocument.Load.
                if (Path.GetDirectoryName(Filename).Equals(Path.GetDirectoryName(userSettingsPath)))
                {
                    CIwFile.Load(ref xmlDoc, Filename);
                } else
                {
                    xmlDoc.Load(Filename);
                }
                // The document's markup is reread from memory, so the returned reader no longer
                // depends on the file; the StringReader is kept in the field so the caller can
                // close it along with the XmlReader.
                stringReader = new StringReader(xmlDoc.InnerXml);

                XmlReader reader =
                    XmlReader.Create(stringReader);
                return reader;

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetXmlReader, ex, WorkPaneManager.IsOleOpen);
            }
        }

        #region Common Methods

        /// <summary>
        /// Load Detail default settings if the deserialization gives an error
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void ApplyDetailEnvSettings()
        {
            try
            {
                // Null when no Detail settings were loaded, including when EnvSettings holds
                // BlackOut settings; in that case the built-in defaults are applied instead.
                LE_DetailSettings LocalSettings = EnvSettings as LE_DetailSettings;
                if (LocalSettings != null)
                {
                    //Hex to rgb conversion
                    System.Drawing.Color colorValue = new System.Drawing.Color();
                    // Parses the stored "#RRGGBB" string written by ConvertToRgb; a malformed
                    // color throws and sends the whole method to the defaults in the catch.
                    colorValue = System.Drawing.ColorTranslator.FromHtml(LocalSettings.FontSettings.Color);
                    DetailMode.DetailRibbonTabViewModel.CurrentFontColor = new SolidColorBrush(Color.FromRgb(colorValue.R, colorValue.G, colorValue.B));

                    string fontName = LocalSettings.FontSettings.Name.Font;
                    
                    // Font fallback order is the stored name, then the glossary font resource,
                    // then Arial; each candidate must appear in the Detail status view model's
                    // SupportedFontNames.
                    if ((string.IsNullOrEmpty(fontName)) || (!DetailStatusViewModel.SupportedFontNames.Contains(fontName)))
                    {
                        fontName = Application.Current.TryFindResource(GLOSSARY_ARIALID) as string;
                        if ((string.IsNullOrEmpty(fontName)) || !DetailStatusViewModel.SupportedFontNames.Contains(fontName))
                        {
                            fontName = "Arial";
                        }
                    }

                    //Apply Font
                    DetailMode.DetailRibbonTabViewModel.CurrentFontName = fontName;
                    // Size, bold and italic are applied exactly as stored, with no range check
                    // here.
                    DetailMode.DetailRibbonTabViewModel.FontSize = LocalSettings.FontSettings.Size;
                    DetailMode.DetailStatusViewModel.IsFontBoldChecked = LocalSettings.FontSettings.IsBold;
                    DetailMode.DetailStatusViewModel.IsFontItalicChecked = LocalSettings.FontSettings.IsItalic;

                    //Apply Navigation setting
                    DetailMode.NavigationInfo.IsNavigationVisible = LocalSettings.navigationSetting.IsNavigationPaneVisible;
                    // The stored pane length is applied as a fixed pixel width.
                    DetailMode.NavigationInfo.NavigationPaneWidth = new GridLength(LocalSettings.navigationSetting.NavigationPaneLength);

                    //Update Local Font property for created text objects
                    FontSettingForCreateText.FontName = fontName;
                    FontSettingForCreateText.FontSize = LocalSettings.FontSettings.Size;
                    FontSettingForCreateText.IsBold = LocalSettings.FontSettings.IsBold;
                    FontSettingForCreateText.IsItalic = LocalSettings.FontSettings.IsItalic;
                    FontSettingForCreateText.Color = new SolidColorBrush(Color.FromRgb(colorValue.R, colorValue.G, colorValue.B));

                } else {
                    //Try loading these from resource first ,if it is null then load these from pdfmodel then for sure
                    LoadInternalDefaultValues();
                }
            } catch (Exception ex)
            {
                // Any failure, such as font settings missing from the file, falls back to the
                // built-in defaults; if applying the defaults fails as well, that exception leaves
                // this method.
                LoadInternalDefaultValues();
                LE_Defines.LogErrorException(ex);
            } finally
            {
            }

        }

        /// <summary>
        /// Load BlackOut default settings if the deserialization gives an error
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void ApplyBlackoutEnvSettings()
        {
            try
            {
                // Null when no BlackOut settings were loaded, in which case only the defaults
                // below apply.
                LE_BlackOutSettings LocalSettings = EnvSettings as LE_BlackOutSettings;
                if (LocalSettings != null)
                {
                    //Apply Navigation setting
                    BlackOutMode.NavigationInfo.IsNavigationVisible = LocalSettings.navigationSetting.IsNavigationPaneVisible;
                    BlackOutMode.NavigationInfo.NavigationPaneWidth = new GridLength(LocalSettings.navigationSetting.NavigationPaneLength);
                }

                // Runs even when settings were applied; in BlackOut mode LoadInternalDefaultValues
                // only fills the blackout color when none is set, so the navigation values above
                // are kept.
                LoadInternalDefaultValues();

            } catch (Exception ex)
            {
                LoadInternalDefaultValues();
                LE_Defines.LogErrorException(ex);
            } finally
            {
            }

        }

        /// <summary>
        /// Load default settings if the deserialization gives an error
        /// </summary>
        internal void LoadInternalDefaultValues()
        {
            try
            {
                // Black is the default for both the Detail font color and the blackout color.
                SolidColorBrush color = new SolidColorBrush(Colors.Black);

                //Load Resource from Layout glossary
                string fontName = Application.Current.TryFindResource(GLOSSARY_ARIALID) as string;

                // Fallback order is the glossary resource, then the document's default font taken
                // from the PDF model, then Arial; in both modes the supported-font list comes from
                // the Detail status view model.
                if ((string.IsNullOrEmpty(fontName)) || (!DetailStatusViewModel.SupportedFontNames.Contains(fontName)))
                {
                    //if not found ,then Load from Object_layout glossary
                    fontName = LE_GetDefaultFontCommand.GetDefaultFontCommand(PDFModel, TaskScheduler);

                    if ((string.IsNullOrEmpty(fontName)) || (!DetailStatusViewModel.SupportedFontNames.Contains(fontName)))
                    {
                        fontName = "Arial";
                    }
                }

                // Only Detail mode resets the ribbon font, color, size and style flags; BlackOut
                // mode touches nothing but the blackout color.
                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
					//Convert to Unicode for Detail mode only
                    fontName = CDtFontManager.ConvertInvariantCultureFontName(fontName);
                    fontName = CDtFontManager.GetCurentCultureFontName(fontName);
                    //Load Detail defaults
                    DetailMode.DetailRibbonTabViewModel.CurrentFontName = fontName;
                    DetailMode.DetailRibbonTabViewModel.CurrentFontColor = color;
                    DetailMode.DetailRibbonTabViewModel.FontSize = DEFAULT_FONT_SIZE;

                    DetailMode.DetailStatusViewModel.IsFontBoldChecked = false;
                    DetailMode.DetailStatusViewModel.IsFontItalicChecked = false;

                    //Update Local Font property for created text objects
                    FontSettingForCreateText.FontName = DetailMode.DetailRibbonTabViewModel.CurrentFontName;
                    FontSettingForCreateText.FontSize = DEFAULT_FONT_SIZE;
                    FontSettingForCreateText.IsBold = false;
                    FontSettingForCreateText.IsItalic = false;
                    FontSettingForCreateText.Color = color;

                } else if (CommonStatusViewModel.IsCurrentEditMode(BLACKOUTEDITOR_MODENAME))
                {
                    //Load Blackout defaults if there is no default values
                    if(BlackOutMode.BlackOutRibbonTabViewModel.CurrentBlackoutColor == null)
                       BlackOutMode.BlackOutRibbonTabViewModel.CurrentBlackoutColor = color;
                }

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.LoadInternalDefaultValues, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Sets the GlossaryFile for the dialogs and messages
        /// </summary>
        internal void SetGlossaryFile()
        {
            try
            {
                //Load glossary for ObjectLayout common
                CDtGlossaryHelper.AddGlossaryResource(System.Windows.Application.Current.Resources.MergedDictionaries, "gl_elrovo_object_layout_editor.xaml");

                // Sources of the already merged dictionaries are collected so
                // LE_MergedDictionary.xaml is added only once, however often this method runs.
                List<Uri> mergedDictionaries = System.Windows.Application.Current.Resources.MergedDictionaries.Select(
                    rd => rd.Source).ToList();

                //Load  LE_MergedDictionary
                Uri LE_MergeddictionaryUri = new Uri("pack://application:,,,/elroVo.Editor.Layout.UI;component/Resources/LE_MergedDictionary.xaml");

                // Compared by URI, so a dictionary merged from the same pack URI by any other code
                // also counts as already present.
                if (!mergedDictionaries.Contains(LE_MergeddictionaryUri))
                {
                    ResourceDictionary resource = new ResourceDictionary();
                    resource.Source = LE_MergeddictionaryUri;
                    System.Windows.Application.Current.Resources.MergedDictionaries.Add(resource);
                }

                //To Load messages
                CDtMessageBoxHelper.LoadXml("ms_elrovo_object_layout_editor.xml", System.Windows.Application.Current.TryFindResource(CDtCommonDefines.EditorNameGlossaryID) as string);

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetGlossaryFile, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Check whether the mouse point is within the document area
        /// </summary>
        /// <param name="point">The mouse event.</param>
        /// <returns>True if mouse point is within the document, false otherwise</returns>
        internal bool IsWithinScrollPane(Point point)
        {
            bool? returnValue = null;

            try
            {
                bool retVal = false;

                // Bounds come from the manuscript work pane; they are inclusive, so a point
                // exactly on an edge counts as inside.
                Rect scrollableBounds = CommonStatusViewModel.ManuscriptWorkPaneViewModel.GetScrollableArea();

                if (point.X < scrollableBounds.Left || point.X > scrollableBounds.Right
                    || point.Y < scrollableBounds.Top || point.Y > scrollableBounds.Bottom)
                {
                    retVal = false;
                } else
                {
                    retVal = true;
                }

                returnValue = retVal;

                return returnValue.Value;
            } catch (LE_Exception lx)
            {
                if (returnValue == null)
                {
                    returnValue = false;
                }

                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                if (returnValue == null)
                {
                    returnValue = false;
                }

                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.IsWithinScrollPane, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Change cursor icon between Copy icon and No icon
        /// </summary>
        /// <param name="scaleEndPoint">Scale endpoint</param>
        internal void ChangeCursorCopy(Point scaleEndPoint)
        {
            try
            {
                // Order matters: outside the work pane or outside the edit area the No cursor wins
                // over every other case.
                if (!IsWithinWorkPane() || !IsPointWithinEditArea(scaleEndPoint))
                {
                    Mouse.OverrideCursor = Cursors.No;
                } else if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME) && CDtManuscriptWorkPaneViewModel.IsMouseOverWorkPane())
                {
                    // Ctrl held with at least one selected object shows the copy cursor; this is
                    // checked before the context menu, so a held Ctrl keeps the copy cursor.
                    if (((Keyboard.Modifiers & ModifierKeys.Control) != 0) && (DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.Count > 0))
                    {
                        Mouse.OverrideCursor = CustomCopy;
                    } else if (DetailWorkPaneViewModel.DetailModeContextMenu.IsOpen)
                    {
                        // An open context menu clears the override so the menu shows the normal
                        // cursor.
                        Mouse.OverrideCursor = null;
                    } else if ((IsWithinScrollPane(scaleEndPoint) || IsWithinScrollBar()) && (DetailStatusViewModel.DetailPageInfoProperty.SelectedObjectIndex.Count > 0))
                    {
                        // When none of the three Detail conditions hold, the override cursor is
                        // left as it was.
                        Mouse.OverrideCursor = Cursors.SizeAll;
                    }
                } else if (IsWithinScrollPane(scaleEndPoint) && CommonStatusViewModel.IsCurrentEditMode(BLACKOUTEDITOR_MODENAME) && BlackOutMode.BlackOutWorkPane.IsMouseOver)
                {
                    // BlackOut mode shows the move cursor only when the point is in the scroll
                    // pane and the blackout work pane itself is under the mouse.
                    Mouse.OverrideCursor = Cursors.SizeAll;
                } else {
                    // Every other case, including Detail mode with the mouse off the work pane,
                    // clears the override.
                    Mouse.OverrideCursor = null;
                }

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ChangeCursorCopy, ex, WorkPaneManager.IsOleOpen);
            }
        }



        #endregion Common Methods

        #region Function

        /// <summary>
        /// To Nullify local instances and all its references 
        /// </summary>
        internal void NullifyInstances()
        {
            try
            {
                // Closes the search dialog and, in BlackOut mode, clears search state; the work
                // pane manager is then dropped and the next WorkPaneManager read creates a new
                // one.
                SearchClosedExecute(null);

                if (workPaneManager != null)
                {
                    workPaneManager = null;
                }
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.NullifyInstances, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// To prepare the geometry groups essential for highlighting search matches and blackout rectangles
        /// </summary>
        internal void PrepareGeometryGroup()
        {
            try
            {
                // Old groups and paths are detached from each other before being replaced, so the
                // discarded paths stop drawing the old geometry.
                if (WorkPaneManager.RectGeometryGroup != null)
                {
                    WorkPaneManager.RectGeometryGroup = null;
                    if (WorkPaneManager.RectPath != null)
                    {
                        WorkPaneManager.RectPath.Data = null;
                    }
                }

                if (WorkPaneManager.HighlightGeometryGroup != null)
                {
                    WorkPaneManager.HighlightGeometryGroup = null;
                    if (WorkPaneManager.HighlightPath != null)
                    {
                        if (WorkPaneManager.HighlightPath.Data != null)
                        {
                            WorkPaneManager.HighlightPath.Data = null;
                        }
                        // The highlight path object itself is discarded here; the rectangle path
                        // is kept until it is replaced below.
                        WorkPaneManager.HighlightPath = null;
                    }
                }

                // Fresh, empty groups and paths replace the old ones;
                // SetHighlightRectPathProperties later attaches the highlight group to the
                // highlight path.
                WorkPaneManager.RectGeometryGroup = new GeometryGroup();
                WorkPaneManager.HighlightGeometryGroup = new GeometryGroup();
                WorkPaneManager.HighlightPath = new System.Windows.Shapes.Path();
                WorkPaneManager.RectPath = new System.Windows.Shapes.Path();
                // Nonzero fill makes overlapping highlight figures fill as their union instead of
                // leaving holes where they overlap.
                WorkPaneManager.HighlightGeometryGroup.FillRule = FillRule.Nonzero;
                // The fresh geometry holds no highlighted match, so marking as redaction stays
                // disabled until AddSearchTextHighlight runs.
                CanMarkAsRedaction = false;

                if (searchDialog != null && CommonStatusViewModel.IsCurrentEditMode(BLACKOUTEDITOR_MODENAME))
                {
                    searchDialog.markAsRedaction.IsEnabled = CanMarkAsRedaction;
                }

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.PrepareGeometryGroup, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Autoscrolls the edit pane.
        /// </summary>
        /// <param name="mouseLoc">The mouse loc.</param>
        /// <param name="sv">The scrollviewer.</param>
        internal void AutoScrollEditPane(Point mouseLoc, ScrollViewer sv)
        {
            try
            {
                // Store a reference to the scroll viewer
                if (workPaneScrollViewer == null)
                {
                    // Only the first viewer is kept; StopAutoScroll must clear it before a
                    // different viewer can be adopted.
                    workPaneScrollViewer = sv;
                }

                // Set up dispatch timer and store the horizontal and vertical changes.
                autoScrollHorizontalChange = 0;
                autoScrollVerticalChange = 0;
            
                if (autoScrollTimer == null)
                {
                    autoScrollTimer = new DispatcherTimer();

                    // Set the timer interval to 50 miliseconds.
                    autoScrollTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)AUTO_SCROLL_THRESHOLD);
                    autoScrollTimer.Tick += this.OnAutoScrollTimerTick;

                    // Starts disabled; the decision below enables it only when the mouse is near
                    // an edge.
                    autoScrollTimer.IsEnabled = false;
                }

                //Calculating vertical change
                bool bstart = false;
                // Example with a 600-pixel-high viewport: Y=20 scrolls up by 10 per tick, Y=570
                // (above 550) scrolls down by 10, and Y=300 leaves vertical scrolling off.
                if (mouseLoc.Y < AUTO_SCROLL_THRESHOLD)
                {
                    autoScrollVerticalChange = CHANGE_DECREMENT_VALUE;
                    bstart = true;
                } else if (mouseLoc.Y > workPaneScrollViewer.ViewportHeight - AUTO_SCROLL_THRESHOLD)
                {
                    autoScrollVerticalChange = CHANGE_INCREMENT_VALUE;
                    bstart = true;
                }

                //Calculating horizontal change
                if (mouseLoc.X < AUTO_SCROLL_THRESHOLD)
                {
                    // The horizontal axis follows the same rule against ViewportWidth, so near a
                    // corner both axes scroll at once.
                    autoScrollHorizontalChange = CHANGE_DECREMENT_VALUE;
                    bstart = true;
                } else if (mouseLoc.X > workPaneScrollViewer.ViewportWidth - AUTO_SCROLL_THRESHOLD)
                {
                    autoScrollHorizontalChange = CHANGE_INCREMENT_VALUE;
                    bstart = true;
                }

                // The timer runs only while the mouse is within 50 pixels of some edge; otherwise
                // it is paused but kept for the next call.
                autoScrollTimer.IsEnabled = bstart;
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.AutoScrollEditPane, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Stops the auto scroll.
        /// </summary>
        internal void StopAutoScroll()
        {
            try
            {
                //Stop the timer
                if (autoScrollTimer != null)
                {
                    // Dropping the timer and viewer means the next AutoScrollEditPane call creates
                    // a new timer and adopts the viewer it is given.
                    autoScrollTimer.Stop();
                    autoScrollTimer = null;
                }

                if (workPaneScrollViewer != null)
                {
                    workPaneScrollViewer = null;
                }
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.StopAutoScroll, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Check whether the mouse point is within the ScrollBar
        /// </summary>
        /// <returns>True if mouse point is within the scrollbar, false otherwise</returns>
        internal bool IsWithinScrollBar()
        {
            bool? returnValue = null;

            try
            {
                // The mouse position is taken at full scale relative to the page, the same space
                // as the viewport rectangle it is compared with.
                Point pointInPx = CommonStatusViewModel.ManuscriptWorkPaneViewModel.GetFullScaleMousePositionToPage();
                Rect rect = CommonStatusViewModel.ManuscriptWorkPaneViewModel.GetViewportArea();
                // A point beyond the viewport's right or bottom edge is taken to be on a scroll
                // bar; points left of or above the viewport return false.
                if (pointInPx.X > rect.Right || pointInPx.Y > rect.Bottom)
                {
                    returnValue = true;
                } else
                {
                    returnValue = false;
                }

                return returnValue.Value;
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.IsWithinScrollBar, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Check whether the scale point is within the scaled EditArea
        /// </summary>
        /// <param name="scalePoint">The scale point.</param>
        /// <returns>True if mouse point is within the EditArea, false otherwise</returns>
        internal bool IsPointWithinEditArea(Point scalePoint)
        {
            bool? returnValue = null;

            try
            {
                bool retVal = false;
                ScaleTransform scaleTransform = WorkPaneManager.ScaleOle;

                // The point is scaled before it is compared with bounds that UpdateEditAreaBounds
                // also scaled, so at a positive scale the test matches X and Y lying within ±4536.
                // Example at scale 0.5: bounds are ±2268, and X=5000 scales to 2500, which is
                // outside.
                if (scalePoint.X * scaleTransform.ScaleX < EditAreaLeft || scalePoint.X * scaleTransform.ScaleX > EditAreaRight
                    || scalePoint.Y * scaleTransform.ScaleY < EditAreaTop || scalePoint.Y * scaleTransform.ScaleY > EditAreaBottom)
                {
                    retVal = false;
                } else
                {
                    retVal = true;
                }

                returnValue = retVal;
                return returnValue.Value;
            } catch (LE_Exception lx)
            {
                if (returnValue == null)
                {
                    returnValue = false;
                }

                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                if (returnValue == null)
                {
                    returnValue = false;
                }

                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.IsPointWithinEditArea, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Update Edit Area Bounds according to current scale factor 
        /// </summary>
        internal void UpdateEditAreaBounds()
        {
            try
            {
                ScaleTransform scaleTransform = WorkPaneManager.ScaleOle;
                double currentScaleX = scaleTransform.ScaleX;
                double currentScaleY = scaleTransform.ScaleY;

                // Set editarea bounds for the given scale
                EditAreaLeft = -EDIT_AREA_HALF_WIDTH * currentScaleX;
                EditAreaRight = EDIT_AREA_HALF_WIDTH * currentScaleX;
                EditAreaTop = -EDIT_AREA_HALF_HEIGHT * currentScaleY;
                EditAreaBottom = EDIT_AREA_HALF_HEIGHT * currentScaleY;
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateEditAreaBounds, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Check mouse point within workpane
        /// </summary>
        /// <returns>True if yes, false otherwise</returns>
        internal static bool IsWithinWorkPane()
        {
            bool? returnValue = null;

            try
            {
                bool retVal = false;

                //When MouseCapture exists mouse point might be out of workpane even if Mouse is over the workpane.
                if (CDtManuscriptWorkPaneViewModel.IsMouseOverWorkPane())
                {
                    retVal = true;
                } else
                {
                    retVal = false;
                }
                returnValue = retVal;
                return returnValue.Value;
            } catch (LE_Exception lx)
            {
                if (returnValue == null)
                {
                    returnValue = false;
                }

                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                if (returnValue == null)
                {
                    returnValue = false;
                }

                LE_Defines.LogErrorException(ex);
                // A static method has no instance WorkPaneManager to ask, so the OLE flag is
                // passed as true.
                throw new LE_Exception(CLASS_ID, (int)Method_ID.IsWithinWorkPane, ex, true);
            }
        }

        /// <summary>
        /// Check whether a point is within the image
        /// </summary>
        /// <param name="point">Point to check for image containment</param>
        /// <returns>False if not within image, true otherwise</returns>
        internal bool IsWithinImage(Point point)
        {
            bool? returnValue = null;

            try
            {
                bool retVal = false;
                // Image size comes from the Detail status view model in whichever mode is current.
                double height = DetailStatusViewModel.ImageHeight;
                double width = DetailStatusViewModel.ImageWidth;
                ScaleTransform scale = WorkPaneManager.ScaleOle;
                double pointX = point.X * scale.ScaleX;
                double pointY = point.Y * scale.ScaleY;

                // Inclusive test from the origin to the image size; e.g. an 800 by 600 image at
                // scale 1 accepts (800, 0) but rejects (-1, 10).
                if (pointX >= 0 && pointX <= width && pointY >= 0 && pointY <= height)
                {
                    retVal = true;
                }

                returnValue = retVal;

                return returnValue.Value;
            } catch (LE_Exception lx)
            {
                if (returnValue == null)
                {
                    returnValue = false;
                }

                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                if (returnValue == null)
                {
                    returnValue = false;
                }

                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.IsWithinImage, ex, WorkPaneManager.IsOleOpen);
            }
        }

        #region AutoScroll Methods

        /// <summary>
        /// Called after every interval while dragging
        /// to autoscroll editpane if mouse is near the workpane ends
        /// </summary>
        /// <param name="sender">Timer instance</param>
        /// <param name="e">Event args</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnAutoScrollTimerTick(object sender, EventArgs e)
        {
            try
            {
                // Apply new values to viewport
                if (workPaneScrollViewer != null)
                {
                    // Adds the stored deltas to the current offsets; a zero delta leaves that axis
                    // where it is.
                    workPaneScrollViewer.ScrollToVerticalOffset(workPaneScrollViewer.VerticalOffset + autoScrollVerticalChange);
                    workPaneScrollViewer.ScrollToHorizontalOffset(workPaneScrollViewer.HorizontalOffset + autoScrollHorizontalChange);
                }
            } catch (LE_Exception lx)
            {
                // Errors are handled here rather than rethrown, since this runs from a timer tick
                // with no caller to catch them.
                LE_Defines.LogErrorException(lx);
                lx.HandleException();
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.OnAutoScrollTimerTick, ex, WorkPaneManager.IsOleOpen);
                le.HandleException();
            }
        }

        #endregion AutoScroll Methods



        #endregion Function

        #region IDtSearchExecutor Members

        /// <summary>
        /// Find Command availability
        /// </summary>
        public bool CanFind()
        {
            bool? result = null;
            try
            {
                LE_Defines.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // Find is offered only outside protection mode and while no search dialog exists,
                // so a second dialog cannot be opened on top of the first.
                result = CommonStatusViewModel.CanExecuteExceptProtectionMode() && (searchDialog == null);
                return result.Value;
            }
            catch (Exception ex)
            {
                result = false;
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.CanFind, ex, true);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Search Next command
        /// </summary>
        public bool CanSearchNext()
        {
            try
            {
                LE_Defines.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // Next and Previous share one availability rule in CanSearch.
                return this.CanSearch();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.CanSearchNext, ex, true);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Search Previous Command
        /// </summary>
        public bool CanSearchPrevious()
        {
            try
            {
                LE_Defines.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                return CanSearch();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.CanSearchPrevious, ex, true);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        internal bool CanSearch()
        {
            bool result = false;
            try
            {
                // Outside protection mode, Next and Previous additionally need the dialog to be
                // open and the combo box text to contain more than whitespace.
                result = CommonStatusViewModel.CanExecuteExceptProtectionMode();
                if (result)
                {
                    result = (searchDialog != null) && !String.IsNullOrWhiteSpace(InputString);
                }
                return result;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Find Command
        /// </summary>
        public void Find()
        {
            try
            {
                LE_Defines.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // ShowSearchDialog handles its own failures, so this catch sees only errors from
                // the logging around it.
                ShowSearchDialog();
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.Find, ex, true);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Search Next Command
        /// </summary>
        public void SearchNext()
        {
            try
            {
                LE_Defines.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // The direction must be set before SearchTextObject, which reads it for page
                // order, match stepping and the end-of-page test.
                SearchData.SearchDirection = PdfSearchDirection.Next;
                // Cleared so that only failures from this search are rethrown afterwards.
                exceptionResult = null;
                SearchTextObject();

                if (exceptionResult != null)
                {
                    // Callbacks during the search store their exceptions instead of throwing; this
                    // rethrows the stored one so the handler below logs and reports it.
                    throw exceptionResult;
                }
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.SearchNext, ex, true);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Search Previous command
        /// </summary>
        public void SearchPrevious()
        {
            try
            {
                LE_Defines.LogFunctionStart(MethodBase.GetCurrentMethod().Name);
                // Backward counterpart of SearchNext; going Previous, matches are visited from the
                // last on a page down to index 0 and pages from higher to lower.
                SearchData.SearchDirection = PdfSearchDirection.Previous;
                exceptionResult = null;
                SearchTextObject();
                if (exceptionResult != null)
                {
                    throw exceptionResult;
                }
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.SearchPrevious, ex, true);
                le.HandleException();
                throw;
            }
            finally
            {
                LE_Defines.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        #region Progress Dialog Methods And Settings

        /// <summary>
        /// Sets other necessary SearchData attributes 
        /// and ensures word is not null before executing search
        /// </summary>
        /// <returns></returns>
        private String PreSearchProcess()
        {
            try
            {
                // Marks a search as running, which keeps ClearSearchMatches inert until
                // SearchTextObject clears the flag in its finally block.
                IsSearch = true;
                CommonStatusViewModel.CanUpdateView = true;
                // Text still being typed into a text box is finalized, or text-creation mode is
                // cancelled, before the search changes the selection; this reads the Detail status
                // view model in both modes.
                if (DetailStatusViewModel.textBox != null)
                {
                    DetailStatusViewModel.FinalizeTextBox();
                }
                else if (DetailStatusViewModel.textBox == null && DetailStatusViewModel.IsCreatingText)
                {
                    DetailStatusViewModel.UntoggleCreateTextButton();
                }
                // Quads recorded for the previous highlight are dropped before any new highlight
                // is drawn.
                WorkPaneManager.HighlightPointLists.Clear();
                // AddSearchedWord moves InputString to the front of the mode's history, so the
                // word read below is normally the one just typed; with an empty InputString it is
                // the previous front entry.
                AddSearchedWord();
                CheckSearchOption();

                String word = String.Empty;
                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
                    // An empty history yields an empty word rather than an exception.
                    word = DetailSearchedWordList.Count == 0 ? String.Empty : DetailSearchedWordList[0];
                }
                else
                {
                    word = BOMSearchedWordList.Count == 0 ? String.Empty : BOMSearchedWordList[0];
                }
                SearchData.SearchedWord = word;

                return word;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Search Highlight is added as top most element in the canvas children.
        /// </summary>
        private void SetSearchHighlight()
        {
            try
            {
                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
                    // Search for path and then add at end of the canvas children to make it as top most element
                    DetailWorkPaneViewModel.WorkPaneCanvas.Children.Remove(WorkPaneManager.HighlightPath);
                    DetailWorkPaneViewModel.WorkPaneCanvas.Children.Add(WorkPaneManager.HighlightPath);
                }
                else
                {
                    // Remove has no effect when the path is not yet a child; in both modes the
                    // path ends up as the canvas's last child.
                    BOMWorkPaneViewModel.WorkPaneCanvas.Children.Remove(WorkPaneManager.HighlightPath);
                    BOMWorkPaneViewModel.WorkPaneCanvas.Children.Add(WorkPaneManager.HighlightPath);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Resets IsSearchCanceled, initializes the search process and creates search command
        /// </summary>
        private void InvokeSearchProcess()
        {
            try
            {
                // The start time feeds the two-second delay before the progress dialog may become
                // visible.
                StartTime = DateTime.Now;
                // A new search clears any earlier cancel so DetermineAfterSearchResult keeps
                // paging.
                if (IsSearchCanceled)
                {
                    IsSearchCanceled = false;
                }
                // The progress dialog must exist before the command is built, since the command
                // receives it and the callbacks update it.
                InitializeSearchProgress();
                // Each search gets its own token source, which EndSearch cancels when called with
                // isCancel true.
                tokenSource = new CancellationTokenSource();
                // The arguments carry SearchWord as the per-page search callback, the two progress
                // callbacks, the starting page, the single searched word, and the current mode and
                // case option.
                searchArgs = new SearchWordArgs(this.SearchWord,
                                        this.UpdateProgressCallback,
                                        this.DelayProgressCallback,
                                        CurrentPage,
                                        new List<string>() { SearchData.SearchedWord },
                                        SearchData.SearchMode,
                                        SearchData.SearchOption);
                searchCmd = new LE_SearchWordCommand(PDFModel, this.TaskScheduler, tokenSource, searchArgs, searchProgress);
                searchCmd.DoSearchOperation();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Checks for the cached matches of search searchWord in current page if present highlights the searchwords
        /// else invokes search process
        /// if previous query is found to be different from present query clears the highlight , cancels the process and invokes search
        /// </summary>
        private void SearchTextObject()
        {
            try
            {
                // Sets IsSearch, records the word in the history and returns the word to search
                // for.
                String searchWord = PreSearchProcess();

                //Need to grab guarding focus.
                CommonStatusViewModel.GuardingPane = true;
                // A fresh search is needed when nothing has been found since the last reset or
                // option change, or when the word differs from the previous one; otherwise the
                // code steps to the next match.
                if (!IsWordSearched || this.PrevQuery != searchWord)
                {
                    // Clears cache, matches and index for the new query; the ClearSearchMatches
                    // call in the Detail branch below does nothing here because IsSearch is true.
                    ResetSearchInfo();
                    // A fresh search begins at the page currently on screen.
                    CurrentPage = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                    PrevQuery = searchWord;

                    //switch need not anymore, since the new XL PDF engine won't do --sketch.pdf highlight operation.
                    //the next condition will anyway reset the view to redraw the elements and restore the selection
                    //(i.e., sketch and blackoutrectangle
                    if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                    {
                        DetailStatusViewModel.DeselectAllObjects(null);
                        ClearSearchMatches();

                    }
                    else
                    {
                        BlackOutMode.BlackOutStatusViewModel.DeselectAllBOM();
                    }
                    // Runs the search command, whose SearchWord callback fills searchMatch for the
                    // first page in the search direction that has a match.
                    InvokeSearchProcess();

                    // Shows the matches found, or reports that nothing was found when searchMatch
                    // is empty.
                    HighlightSearchMatch();
                }
                else
                {
                    // The current highlight is removed before moving on, whichever branch follows.
                    RemoveSearchTextHighlight(MatchIndex);
                    // At the last match of the page in the search direction the search moves to
                    // the adjacent page instead of stepping. Example going Next on a page with 3
                    // matches: index 0 is shown first, then 1, then 2, and the next press leaves
                    // the page.
                    if ((GetSearchMatches() != null) && (MatchIndex == GetEndSearchIdx()))
                    {
                        // Passing true makes the next page start a new search command rather than
                        // continuing inside the current one.
                        DetermineAfterSearchResult(true, searchArgs);
                        // Then either returns to the last page with a match and reports the end,
                        // or highlights what the new page search found.
                        DisplayEndSearch();
                    }
                    else
                    {
                        if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                        {
                            DetailStatusViewModel.DeselectAllObjects(null);
                        }
                        else
                        {
                            BlackOutMode.BlackOutStatusViewModel.DeselectAllBOM();
                        }
                        // Steps MatchIndex once in the search direction, rebuilds empty highlight
                        // geometry, highlights the new match and scrolls its page into view.
                        GetNextMatch();
                        PrepareGeometryGroup();
                        AddSearchTextHighlight(MatchIndex);
                        CommonStatusViewModel.OnBringIntoViewCurrentPage();
                    }
                }

                // Puts the highlight path on top in either branch, since PrepareGeometryGroup may
                // have created a new path.
                SetSearchHighlight();
            }
            finally
            {
                // Cleanup runs even when the search failed: the search flag, cursor override and
                // pane guarding are released and focus goes back to the dialog's combo box.
                this.IsSearch = false;
                Mouse.OverrideCursor = null;
                CommonStatusViewModel.GuardingPane = false;
                if (searchDialog != null)
                {
                    Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtUIUtility.SetForeground(searchDialog);
                    searchDialog.SearchCombobox.Focusable = true;
                    searchDialog.SearchCombobox.Focus();
                }
            }
        }

        /// <summary>
        /// Updates Match Index 
        /// </summary>
        private void GetNextMatch()
        {
            try
            {
                if (SearchData.SearchDirection == PdfSearchDirection.Next)
                {
                    // No bounds check here; SearchTextObject compares MatchIndex with
                    // GetEndSearchIdx before calling it.
                    MatchIndex++;
                }
                else
                {
                    MatchIndex--;
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Helper method to return start search index
        /// </summary>
        /// <returns></returns>
        private int GetStartSearchIndex()
        {
            int ? returnValue = null;

            try
            {
                if (SearchData.SearchDirection == PdfSearchDirection.Next)
                {
                    // Going forward starts at the first match on the page.
                    returnValue = 0; //Start from top value in the page in forward direction
                }
                // start from the end value in backward direction
                else
                {
                    // Going backward starts at the last match, e.g. 4 matches give index 3; this
                    // needs GetSearchMatches to be non-null.
                    returnValue = GetSearchMatches().Length - 1;
                }
            }
            finally
            {
            }

            return returnValue.Value;
        }

        /// <summary>
        /// Helper method to return end search index
        /// </summary>
        /// <returns></returns>
        private int GetEndSearchIdx()
        {
            int ? returnValue = null;

            try
            {
                int length = GetSearchMatches().Length;
                // Going forward with 4 matches ends at index 3; going backward ends at 0, and so
                // does going forward on a page with no matches.
                if (SearchData.SearchDirection == PdfSearchDirection.Next && length > 0)
                {
                    returnValue = length - 1; //End at Last value in the page in forward direction
                }
                // end at the first value in backward direction
                else
                {
                    returnValue = 0;
                }
            }
            finally
            {
            }

            return returnValue.Value;
        }

        /// <summary>
        /// Highlights first element of the point in the incoming searchMatch array if present 
        /// else Initiates Search All Pages
        /// </summary>
        private void HighlightSearchMatch()
        {
            try
            {
                // With matches: build the marks, show CurrentPage and highlight MatchIndex, which
                // SearchWord set to the direction's start index. Without: end the search and
                // report not found, or clear it if the search was cancelled.
                if (GetSearchMatches() != null && GetSearchMatches().Length != 0)
                {
                    GetSearchMarkBounds();
                    UpdateCurrentPage(CurrentPage);
                    AddSearchTextHighlight(MatchIndex);
                }
                else
                {
                    DisplaySearchMessage();
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Check if this is the last page to be searched 
        /// according to search direction
        /// </summary>
        /// <returns>True if last page, false otherwise</returns>
        private bool IsLastSearch()
        {
            bool? returnValue = null;

            try
            {
                // The last page going Next is PageCount - 1 and going Previous it is 0; e.g. in a
                // 5-page document, page 4 is last going forward.
                returnValue = false;

                //Forward search
                if (SearchData.SearchDirection == PdfSearchDirection.Next
                    && CurrentPage == CommonStatusViewModel.DocumentViewModel.PageCount - 1)
                {
                    returnValue = true;
                } else if (SearchData.SearchDirection == PdfSearchDirection.Previous
                    && CurrentPage == 0)
                {
                    returnValue = true;
                }

                return returnValue.Value;
            } finally
            {
            }
        }

        #endregion Progress Dialog Methods And Settings

        #region Another Combobox

        //Needed to handle key input from Another Combobox as 
        //this combobox is local to this class
        /// <summary>
        /// Handles the key input.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        internal void HandleKeyInput(object parameter)
        {
            try
            {
                // Expects the combo box itself as the parameter; anything else makes the next line
                // throw, which surfaces as LE_Exception.
                ComboBox SearchCombobox = parameter as ComboBox;
                // Only stores the text; the history is updated when a search actually runs.
                InputString = SearchCombobox.Text;

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.HandleKeyInput, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Updates the search options.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        internal void UpdateSearchOptions(object parameter)
        {
            try
            {
                CheckBox cbSearchOption = parameter as CheckBox;

                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
                    // Only the current mode's option changes; the other mode keeps its own.
                    detailSearchOption = cbSearchOption.IsChecked == true ?
                        DtSearchOption.CaseSensitive : DtSearchOption.None;

                    SearchData.SearchOption = detailSearchOption;
                } else
                {
                    bomSearchOption = cbSearchOption.IsChecked == true ?
                        DtSearchOption.CaseSensitive : DtSearchOption.None;

                    SearchData.SearchOption = bomSearchOption;
                }

                // Forces the next Next or Previous to search afresh, so matches found under the
                // old option are not reused.
                IsWordSearched = false; // if the checkbox is checked the search SearchData.SearchOption may vary.

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateSearchOptions, ex, WorkPaneManager.IsOleOpen);
            }
        }

        #endregion Another Combobox

        #region Search Dialog

        /// <summary>
        /// Shows the search dialog.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void ShowSearchDialog()
        {
            try
            {
                // The dialog is created once and reused while open; SearchClosedExecute clears the
                // field when it closes.
                if (searchDialog == null)
                {
                    searchDialog = new LE_SearchDialog(this);
                    searchDialog.Owner = Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtUIUtility.GetCurrentThreadWindow();
                    // The Match Case box is synced from the current mode's stored option only when
                    // the dialog is created.
                    CheckSearchOption();
                    if (SearchData.SearchOption == DtSearchOption.CaseSensitive)
                    {
                        searchDialog.cbMatchCase.IsChecked = true;
                    }
                }
                searchDialog.DataContext = this; // for focus on searchcombobox

                // Detail mode clears the selection and all search state each time the dialog is
                // shown, so the next search starts fresh.
                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
                    searchDialog.Title = Application.Current.TryFindResource("GL_DON_3011_0001").ToString();
                    searchDialog.closeSearchDetail.Visibility = Visibility.Visible;
                    searchDialog.Height = SEARCH_DIALOG_DETAIL_HEIGHT;
                    searchDialog.searchDetailSeparator.Visibility = Visibility.Visible;
                    DetailStatusViewModel.DeselectAllObjects(null);
                    ClearSearchMatches();
                    ResetSearchInfo();

                } else if (CommonStatusViewModel.IsCurrentEditMode(BLACKOUTEDITOR_MODENAME))
                {
                    // BlackOut mode shows the mark-as-redaction button and its own close control;
                    // its search state is not reset here.
                    searchDialog.Title = Application.Current.TryFindResource("GL_DON_3012_0001").ToString();
                    searchDialog.markAsRedaction.Visibility = Visibility.Visible;
                    searchDialog.closeSearchBOM.Visibility = Visibility.Visible;
                    searchDialog.searchSeparator.Visibility = Visibility.Visible;
                }

                // Show opens the window modelessly, so the editor stays usable while the dialog is
                // open.
                searchDialog.Show();
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                // Failures are handled and not rethrown, so Find returns normally even if the
                // dialog could not be shown.
                lx.HandleException();
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.ShowSearchDialog, ex, WorkPaneManager.IsOleOpen);
                le.HandleException();
            }
        }

        #endregion Search Dialog

        #region Dialog Opened Events

        /// <summary>
        /// Handles the Closed event of the search dialog control.
        /// </summary>
        /// <param name="parameter">Contains information of link is active or not</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void SearchClosedExecute(object parameter)
        {
            try
            {
                if (searchDialog != null)
                {
                    // Cleared before Close: the dialog's Closed trigger runs this command again.
                    LE_SearchDialog dialog = searchDialog;
                    searchDialog = null;
                    // The owner window is focused before the dialog closes, so it holds the focus
                    // once the dialog is gone.
                    dialog.Owner.Focus();
                    dialog.Close();

                    // Only BlackOut mode clears matches, cache and highlight geometry on close;
                    // Detail mode keeps them until the next search or the next time the dialog is
                    // shown.
                    if (CommonStatusViewModel.IsCurrentEditMode(BLACKOUTEDITOR_MODENAME))
                    {
                        ClearSearchMatches();
                        ResetSearchInfo();
                        PrepareGeometryGroup();
                    }
                }

                searchDialog = null;
                // Runs even when no dialog was open, so NullifyInstances also returns focus to the
                // work pane.
                Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtUIUtility.SetFocusPane(DtPane.WorkPane);
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                lx.HandleException();
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.SearchClosedExecute, ex, WorkPaneManager.IsOleOpen);
                le.HandleException();
            }
        }

        /// <summary>
        /// Resets the search info.
        /// </summary>
        internal void ResetSearchInfo()
        {
            try
            {
                // A new empty table replaces the cache, so pages cached for an earlier query are
                // not reused.
                searchCache = new Hashtable();
                LastHasSearchMatchPage = INVALID_INT_VALUE;
                searchMatch = null;
                PrevQuery = null;
                // IsWordSearched is not touched here; SearchTextObject still starts over because
                // PrevQuery is null and so differs from any word.
                MatchIndex = 0;

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ResetSearchInfo, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Updates the search history.
        /// </summary>
        /// <param name="isInitialize">if set to <c>true</c> [is initialize].</param>
        /// <param name="SearchCombobox">The search combobox.</param>
        internal void UpdateSearchHistory(bool isInitialize, ComboBox SearchCombobox)
        {
            try
            {
                if (isInitialize)
                {
                    // With isInitialize the combo box loses its selection and text before its
                    // items are rebuilt.
                    SearchCombobox.SelectedIndex = -1;
                    SearchCombobox.Text = string.Empty;
                }

                // Items are rebuilt from the current mode's history in order, newest first; in any
                // other mode the list stays empty.
                SearchCombobox.Items.Clear();

                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
                    for (int idx = 0; idx < DetailSearchedWordList.Count; idx++)
                    {
                        ComboBoxItem comboBoxItem = new ComboBoxItem();
                        comboBoxItem.Content = DetailSearchedWordList[idx];
                        SearchCombobox.Items.Add(comboBoxItem);
                    }
                } else if (CommonStatusViewModel.IsCurrentEditMode(BLACKOUTEDITOR_MODENAME))
                {
                    for (int idx = 0; idx < BOMSearchedWordList.Count; idx++)
                    {
                        ComboBoxItem comboBoxItem = new ComboBoxItem();
                        comboBoxItem.Content = BOMSearchedWordList[idx];
                        SearchCombobox.Items.Add(comboBoxItem);
                    }
                }

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateSearchHistory, ex, WorkPaneManager.IsOleOpen);
            }
        }

        #endregion Dialog Opened Events

        #region Remove and highlight blackbox highlight Methods

        /// <summary>
        /// Removes the search text highlight.
        /// </summary>
        /// <param name="textIdx">Text Index to be removed in search marks</param>
        internal void RemoveSearchTextHighlight(int textIdx)
        {
            try
            {
                // Needs searchMarks built for the current page and textIdx within range. All quads
                // of one group share a single geometry, so only the first quad of a group finds it
                // in the highlight group and triggers a path refresh.
                for (int off = 0; off < searchMarks[textIdx].Length; off++)
                {
                    for (int idx = 0; idx < searchMarks[textIdx][off].Length; idx++)
                    {
                        PathGeometry highlight = searchMarks[textIdx][off][idx].Highlight;
                        if (WorkPaneManager.HighlightGeometryGroup.Children.Contains(highlight))
                        {
                            WorkPaneManager.HighlightGeometryGroup.Children.Remove(highlight);
                            SetHighlightRectPathProperties();
                        }

                        // Resetting both fields lets AddSearchTextHighlight rebuild this match's
                        // outline the next time it is shown.
                        searchMarks[textIdx][off][idx].IsHighlighted = false;
                        searchMarks[textIdx][off][idx].Highlight = null;
                    }
                }

                // Quads recorded by AddSearchTextHighlight are dropped along with the drawn
                // outline.
                WorkPaneManager.HighlightPointLists.Clear();

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.RemoveSearchTextHighlight, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Clears the search matches.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "currentPage")]
        internal void ClearSearchMatches()
        {
            try
            {

                // Skipped while a search runs, so calls made from inside SearchTextObject leave
                // its freshly reset state intact.
                if (IsSearch == false)
                {

                    // Also skipped when the cache is already null, so a second call in a row does
                    // nothing.
                    if (SearchCache != null)
                    {
                        int currentPage = CommonStatusViewModel.DocumentViewModel.CurrentPageIndex;
                        // CurrentPage follows the page on screen, so a later fresh search starts
                        // there.
                        CurrentPage = currentPage;
                        searchMatch = null;
                        IsWordSearched = false;
                        WorkPaneManager.HighlightPointLists.Clear();
                        // The cache is now null; ResetSearchInfo must create a new one before
                        // SearchWord reads it, which SearchTextObject does because IsWordSearched
                        // is now false.
                        searchCache = null;
                    }
                }

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.ClearSearchMatches, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Adds the search text highlight.
        /// </summary>
        /// <param name="textIdx">Text Index to be highlighted in search marks</param>
        internal void AddSearchTextHighlight(int textIdx)
        {
            try
            {
                PathGeometry group = null;
                // Builds one outline per group of quads in match textIdx; each group becomes its
                // own PathGeometry in the highlight group.
                for (int off = 0; off < searchMarks[textIdx].Length; off++)
                {
                    group = new PathGeometry();

                    PathFigure figure = new PathFigure();
                    List<Point> points = new List<Point>();
                    for (int idx = 0; idx < searchMarks[textIdx][off].Length; idx++)
                    {
                        // The outline is built the first time a group is met; after that every
                        // mark of the group carries the same frozen geometry, and later passes of
                        // this loop only pick it up.
                        if (searchMarks[textIdx][off][idx].Highlight == null && !searchMarks[textIdx][off][idx].IsHighlighted)
                        {
                            for (int i = 0; i < searchMarks[textIdx][off].Length; i++)
                            {
                                // Quad corners are in page units and are multiplied by the current
                                // ScaleOle factors into canvas coordinates.
                                Point tl = new Point(searchMarks[textIdx][off][i].Quads.TopLeft.X * WorkPaneManager.ScaleOle.ScaleX, 
                                    searchMarks[textIdx][off][i].Quads.TopLeft.Y * WorkPaneManager.ScaleOle.ScaleY);
                                Point tr = new Point(searchMarks[textIdx][off][i].Quads.TopRight.X * WorkPaneManager.ScaleOle.ScaleX,
                                    searchMarks[textIdx][off][i].Quads.TopRight.Y * WorkPaneManager.ScaleOle.ScaleY);
                                Point bl = new Point(searchMarks[textIdx][off][i].Quads.BottomLeft.X * WorkPaneManager.ScaleOle.ScaleX,
                                    searchMarks[textIdx][off][i].Quads.BottomLeft.Y * WorkPaneManager.ScaleOle.ScaleY);
                                Point br = new Point(searchMarks[textIdx][off][i].Quads.BottomRight.X * WorkPaneManager.ScaleOle.ScaleX,
                                    searchMarks[textIdx][off][i].Quads.BottomRight.Y * WorkPaneManager.ScaleOle.ScaleY);
                                // Horizontal quads are traced starting at the top-left corner;
                                // vertical ones start at the top-right.
                                if (!searchMarks[textIdx][off][i].Quads.IsVertical)
                                {
                                    if (i > 0)
                                    {
                                        // Each further quad is inserted in the middle of the list,
                                        // so top edges run forward and bottom edges run back,
                                        // forming one outline around the run. Two horizontal quads
                                        // A and B give Atl, Atr, Btl, Btr, Bbr, Bbl, Abr, Abl.
                                        int mid = points.Count / 2;
                                        points.Insert(mid++, tl);
                                        points.Insert(mid++, tr);
                                        points.Insert(mid++, br);
                                        points.Insert(mid, bl);
                                    }
                                    else
                                    {
                                        points.Add(tl);
                                        points.Add(tr);
                                        points.Add(br);
                                        points.Add(bl);
                                    }
                                }
                                else
                                {
                                    if (i > 0)
                                    {
                                        // Vertical quads are spliced in the same way, starting
                                        // from their top-right corner.
                                        int mid = points.Count / 2;
                                        points.Insert(mid++, tr);
                                        points.Insert(mid++, br);
                                        points.Insert(mid++, bl);
                                        points.Insert(mid, tl);
                                    }
                                    else
                                    {
                                        points.Add(tr);
                                        points.Add(br);
                                        points.Add(bl);
                                        points.Add(tl);
                                    }
                                }
                            }

                            // Starts at the first point and joins the rest with stroked straight
                            // segments in list order.
                            figure.StartPoint = points[0];
                            for (int i = 1; i < points.Count; i++)
                            {
                                figure.Segments.Add(new LineSegment(points[i], true));
                            }
                            group.Figures.Add(figure);
                            // Freezing makes the shared geometry immutable, so one object can sit
                            // in the highlight group and on every mark of the group.
                            group.Freeze();
                            for (int i = 0; i < searchMarks[textIdx][off].Length; i++)
                            {
                                searchMarks[textIdx][off][i].Highlight = group;
                                searchMarks[textIdx][off][i].IsHighlighted = true;
                                PdfQuad quad = searchMarks[textIdx][off][i].Quads;
                                // The quads are also recorded in HighlightPointLists, which
                                // RemoveSearchTextHighlight and PreSearchProcess clear.
                                WorkPaneManager.HighlightPointLists.Add(quad);
                            }
                        } else
                        {
                            group = searchMarks[textIdx][off][idx].Highlight;
                        }
                    }

                    // Checked so a group that is already shown is not added a second time.
                    if (!WorkPaneManager.HighlightGeometryGroup.Children.Contains(group))
                    {
                        WorkPaneManager.HighlightGeometryGroup.Children.Add(group);
                    }

                    // Refreshes the path's look and data, then scrolls to the first quad of match
                    // MatchIndex, once per group.
                    SetHighlightRectPathProperties();
                    FocusHighlightText();
                }

                // Enables marking as redaction now that a match is highlighted.
                CanMarkAsRedaction = true;

                if (searchDialog != null && CommonStatusViewModel.IsCurrentEditMode(BLACKOUTEDITOR_MODENAME))
                {
                    searchDialog.markAsRedaction.IsEnabled = CanMarkAsRedaction;
                }

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.AddSearchTextHighlight, ex, WorkPaneManager.IsOleOpen);
            }
        }

        #endregion Remove and highlight blackbox highlight Methods

        #region Initialization

        /// <summary>
        /// Initializes progress view for search progress display before search start
        /// </summary>
        private void InitializeSearchProgress()
        {
            try
            {
                // Screen position, in device pixels, of the top-right corner of the scroll
                // viewer's viewport.
                Point upperRight = CommonScrollViewer.PointToScreen(new Point(CommonScrollViewer.ViewportWidth, 0));
                Point offset = new Point(0, 0);
                PresentationSource ps = PresentationSource.FromVisual(CommonScrollViewer);
                if (ps != null && ps.CompositionTarget != null)
                {
                    // Converted to device-independent units; without a presentation source the
                    // dialog is placed at (0, 0).
                    offset = ps.CompositionTarget.TransformFromDevice.Transform(upperRight);
                }

                // EndSearch is passed as the dialog's stop callback, together with the document's
                // page count and this view model.
                searchProgress = new LE_SearchProgressDialog(
                                    this.EndSearch,
                                    CommonStatusViewModel.DocumentViewModel.PageCount,
                                    this,
                                    offset);
                searchProgress.Owner = Selnevel.elroVo.Editor.Integrate.Editor.Common.CDtUIUtility.GetCurrentThreadWindow();
                searchProgress.DataContext = new CDtViewModelBase();
                // Created invisible; DelaySearchProgressDisplay raises its opacity to 1 only when
                // a search runs long enough.
                searchProgress.Opacity = EMPTY_OPACITY;
            }
            catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.InitializeSearchProgress, ex, WorkPaneManager.IsOleOpen);
            }
            finally
            {
            }
        }

        #endregion Initialization

        #region Search Progress Dialog Callback Methods

        /// <summary>
        /// Delegate called via the UpdateProgress Server during search process and 
        /// server completion
        /// </summary>
        /// <param name="pageIndex">Fully searched page</param>
        /// <param name="pageCount">Total page count</param>
        internal void UpdateProgressCallback(int pageIndex, int pageCount)
        {
            try
            {
                // Posts the update asynchronously to the creating thread's dispatcher so the
                // search may call it from any thread; without a dispatcher nothing is posted.
                SearchProgressCallbackArgs args = new SearchProgressCallbackArgs(pageIndex, pageCount);
                if (m_dispatcher != null)
                {
                    m_dispatcher.BeginInvoke(new SearchUpdateProgressDelegate(UpdateProgress), args);
                }
            } catch (LE_Exception lx)
            {
                // The failure is both recorded for SearchNext or SearchPrevious and rethrown to
                // the search code that called this.
                exceptionResult = lx;
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                exceptionResult = ex;
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.UpdateProgressCallback, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Server event handling function, updates progress view when the search 
        /// on each page is complete and closes the view when finishes the search
        /// </summary>
        /// <param name="args">Callback arguments</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void UpdateProgress(SearchProgressCallbackArgs args)
        {
            try
            {
                // A page index of -1 signals the end of the search: the dialog is told it
                // completed and then dropped. Otherwise the dialog shows progress for the given
                // page, e.g. (3, 10).
                if (args.PageIndex != INVALID_INT_VALUE && searchProgress != null)
                {
                    searchProgress.SearchProgressChange(args.PageIndex, args.PageCount);
                }
                else
                {
                    if (searchProgress != null)
                    {
                        searchProgress.SearchComplete();
                        // Later updates find no dialog and do nothing, and EndSearch no longer
                        // cancels.
                        searchProgress = null;
                    }
                }
            }
            catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                // Errors are stored, not thrown, because this runs from the dispatcher queue;
                // SearchNext or SearchPrevious rethrows what is stored in exceptionResult.
                exceptionResult = lx;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.UpdateProgress, ex, WorkPaneManager.IsOleOpen);
                exceptionResult = le;
            }
            finally
            {
            }
        }

        /// <summary>
        /// When remaining page count meets the search progress scope, opens the progress view after the
        /// threshold timeout
        /// </summary>
        internal void DelayProgressCallback()
        {
            try
            {
                //this is called when search of each page completes
                if (m_dispatcher != null)
                {
                    // Posted rather than run directly, like UpdateProgressCallback; SearchWord
                    // calls it when a page yields no match.
                    m_dispatcher.BeginInvoke(new DelayProgressCallBack(DelaySearchProgressDisplay));
                }
            }
            catch (LE_Exception lx)
            {
                exceptionResult = lx;
                LE_Defines.LogErrorException(lx);
                throw;
            }
            catch (Exception ex)
            {
                exceptionResult = ex;
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.DelayProgressCallback, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Delegate to show the progress view after threshold if remaining page searching time meets
        /// the scope
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DelaySearchProgressDisplay()
        {
            try
            {
                // Compares the whole-seconds component of the elapsed time with
                // DISPLAY_SEARCH_PROGRESS_TIME.
                if (DateTime.Now.Subtract(StartTime).Seconds >= DISPLAY_SEARCH_PROGRESS_TIME)
                {
                    int forwardHalfPageIndex = 0;
                    int backwardHalfPageIndex = 0;
                    // Forward example: 20 pages and CurrentPage 6 give 3 and 14, so the dialog
                    // appears. Backward example: 20 pages and CurrentPage 4 give 8 and 4, so it
                    // stays hidden.
                    if (SearchData.SearchDirection == PdfSearchDirection.Next)
                    {
                        forwardHalfPageIndex = CurrentPage / 2;
                        backwardHalfPageIndex = CommonStatusViewModel.DocumentViewModel.PageCount - CurrentPage;
                    }
                    else if (SearchData.SearchDirection == PdfSearchDirection.Previous)
                    {
                        forwardHalfPageIndex = (CommonStatusViewModel.DocumentViewModel.PageCount - CurrentPage) / 2;
                        backwardHalfPageIndex = CurrentPage;
                    }

                    //Show ProgressBar when Half of remaining pages are greater 
                    //than threshold time (using forward and backward pages) and AND cancel flag is false
                    if (backwardHalfPageIndex >= forwardHalfPageIndex
                        && !tokenSource.IsCancellationRequested)
                    {
                        // Made visible only when the page comparison allows it and the search has
                        // not been cancelled.
                        searchProgress.Opacity = 1;
                    }
                }
            }
            catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                exceptionResult = lx;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.DelaySearchProgressDisplay, ex, WorkPaneManager.IsOleOpen);
                exceptionResult = le;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Callback to be called from ButtonStop Click in progress 
        /// popup and also after search all is over for common handling
        /// </summary>
        /// <param name="isCancel">if set to <c>true</c> [is cancel].</param>
        internal void EndSearch(bool isCancel)
        {
            try
            {
                // Does nothing once UpdateProgress has dropped the progress dialog, and cancels at
                // most once per token source.
                if (searchProgress != null)
                {
                    if (isCancel
                        && tokenSource != null
                        && !tokenSource.IsCancellationRequested)
                    {
                        // After cancelling, IsSearch is cleared first so ClearSearchMatches
                        // actually drops the matches and the cache.
                        tokenSource.Cancel();
                        IsSearch = false;
                        ClearSearchMatches();
                    }
                }

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.EndSearch, ex, WorkPaneManager.IsOleOpen);
            }
        }

        #endregion Search Progress Dialog Callback Methods

        #region Search Highlight Methods

        /// <summary>
        /// Call back with try catch for command execute
        /// for search which will search a word in a current page
        /// </summary>
        /// <param name="searchWordArgs">search word args object having the details of current page
        /// and progress callback functions</param>
        private void SearchWord(SearchWordArgs searchWordArgs)
        {
            SearchProgressCallBack UpdateProgressCallBack = null;

            try
            {
                // Both callbacks come from the arguments, so this method reports through whichever
                // callbacks the search was built with.
                UpdateProgressCallBack = searchWordArgs.UpdateProgressCallBack();
                DelayProgressCallBack delayCallBack = searchWordArgs.DelayCallBack();

                // Reports pages 1-based, e.g. page index 0 of a 12-page document as (1, 12).
                searchWordArgs.PageIndex = CurrentPage;
                UpdateProgressCallBack(CurrentPage + 1, CommonStatusViewModel.DocumentViewModel.PageCount);

                // for using searched page from cache
                if (!SearchCache.ContainsKey(CurrentPage))
                {
                    // Only uncached pages go to the search command; SearchCache must be non-null
                    // here.
                    searchMatch = searchCmd.SearchText();
                }
                else
                {
                    // A page searched earlier for this query is served from the cache.
                    searchMatch = (PdfQuad[][][])SearchCache[CurrentPage];
                }

                // No match on this page: the delay callback may reveal the progress dialog, then
                // the next page in the search direction is searched by this same command, with
                // HasSearchedWord false.
                if (GetSearchMatches() == null || GetSearchMatches().Length == 0)
                {
                    delayCallBack();
                    DetermineAfterSearchResult(false, searchWordArgs);
                }
                else
                {
                    // On a match the page is cached and remembered as the last page with a match,
                    // and MatchIndex goes to the first match in the search direction; paging stops
                    // here.
                    this.IsWordSearched = true;

                    if (!this.SearchCache.ContainsKey(this.CurrentPage))
                    {
                        this.SearchCache.Add(this.CurrentPage, this.GetSearchMatches());
                    }

                    LastHasSearchMatchPage = CurrentPage;
                    this.MatchIndex = this.GetStartSearchIndex();
                }
            }
            finally
            {
                // Each call, including the nested ones for further pages, posts the -1 completion
                // signal when it returns.
                if (UpdateProgressCallBack != null)
                {
                    UpdateProgressCallBack(-1, -1);
                }
            }
        }

        /// <summary>
        /// Determines the after search result.
        /// if Next Search Found: HasSearchedWord make it true to avoid re-initialize again
        /// if Next Search not Found: HasSearchedWord make it false to force to start the search process
        /// </summary>
        /// <param name="HasSearchedWord">if set to <c>true</c> [has searched word].</param>
        /// <param name="args">Args which has required data such as UpdateProgressCallBack.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DetermineAfterSearchResult(bool HasSearchedWord, SearchWordArgs args)
        {
            try
            {
                //Forward search
                if (SearchData.SearchDirection == PdfSearchDirection.Next)
                {
                    //End of the page if the page is the last one then close the WP
                    if (CurrentPage == CommonStatusViewModel.DocumentViewModel.PageCount - 1
                        || IsSearchCanceled)
                    {
                        // At the last page or after a cancel, the completion signal closes the
                        // progress dialog and CurrentPage stays where it is.
                        args.UpdateProgressCallBack()(INVALID_INT_VALUE, INVALID_INT_VALUE);
                    }
                    else //search the subsequent page
                    {
                        // The old page's matches are dropped before moving, so the next page
                        // starts with none.
                        searchMatch = null;
                        CurrentPage++;

                        // True comes from SearchTextObject after the last match on a page and
                        // starts a new search command; false comes from SearchWord and recurses
                        // into it, so a run of pages without matches is searched one nested call
                        // per page.
                        if (HasSearchedWord)
                        {
                            InvokeSearchProcess();
                        }
                        else
                        {
                            this.SearchWord(args);
                        }
                    }
                }
                //Backward search
                else if (SearchData.SearchDirection == PdfSearchDirection.Previous)
                {
                    //if no match and the current page is the first page then proceed to close the WP
                    if (CurrentPage == 0 || IsSearchCanceled)
                    {
                        // Backward search ends at page 0 or after a cancel, with the same
                        // completion signal.
                        args.UpdateProgressCallBack()(INVALID_INT_VALUE, INVALID_INT_VALUE);
                    }
                    else
                    {
                        searchMatch = null;
                        // Moves one page back and searches it the same way as the forward branch.
                        CurrentPage--;
                        if (HasSearchedWord)
                        {
                            InvokeSearchProcess();
                        }
                        else
                        {
                            this.SearchWord(args);
                        }
                    }
                }
            }
            catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                // Errors are recorded for SearchNext or SearchPrevious to rethrow after the search
                // returns.
                exceptionResult = lx;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.DetermineAfterSearchResult, ex, WorkPaneManager.IsOleOpen);
                exceptionResult = le;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Displays the end search process
        /// checks if last search match page exists in Cache
        /// updates current page with that page if present in cache 
        /// adds search highlight to that page
        /// display message
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void DisplayEndSearch()
        {
            try
            {
                if (CanDisplaySearchMessage())
                {
                    // Restores the last page that had matches from the cache, shows it and
                    // highlights MatchIndex on it, then reports the end of the search.
                    if (LastHasSearchMatchPage != INVALID_INT_VALUE && SearchCache.Count > 0)
                    {
                        searchMatch = (PdfQuad[][][])this.SearchCache[LastHasSearchMatchPage];
                        UpdateCurrentPage(LastHasSearchMatchPage);
                        AddSearchTextHighlight(this.MatchIndex);
                    }
                    DisplaySearchMessage();
                }
                else
                {
                    // Otherwise the page just reached is shown if it has matches, or not-found is
                    // reported.
                    this.HighlightSearchMatch();
                }
            }
            catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                exceptionResult = lx;
            }
            catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.DisplayEndSearch, ex, WorkPaneManager.IsOleOpen);
                exceptionResult = le;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Updates current page.
        /// </summary>
        /// <param name="pageIndex">Index of the page.</param>
        internal void UpdateCurrentPage(int pageIndex)
        {
            try
            {
                // Selects the page in the document, then scrolls it into view.
                CommonStatusViewModel.DocumentViewModel.SetCurrentPageWithSelectPage(pageIndex);
                CommonStatusViewModel.OnBringIntoViewCurrentPage();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Displays search the following message when
        /// no more search has to be made
        /// </summary>
        private void DisplaySearchMessage()
        {
            try
            {
                this.IsSearch = false;
                // CurrentPage goes back to the last page with a match, which is -1 if the search
                // found none.
                CurrentPage = LastHasSearchMatchPage;
                if (!IsSearchCanceled)
                {
                    // Not-found message shown with the search dialog as owner.
                    LE_MessageBox.ShowMessage(searchDialog, "GL_DON_0100_0141"); // Message for TEXT_NOTFOUND
                }
                else
                {
                    // A cancelled search leaves no highlight and no cached results behind.
                    ClearSearchMatches();
                    ResetSearchInfo();
                    PrepareGeometryGroup();
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Checks the page to be displayed
        /// </summary>
        /// <returns>True if search has to be ended, false otherwise</returns>
        private bool CanDisplaySearchMessage()
        {
            bool? returnValue = null;

            try
            {
                returnValue = false;
                // True only when the search has reached the final page in its direction, the last
                // page with a match is the one on screen, and results are cached; e.g. going Next
                // in a 5-page document with CurrentPage 4 while page 4, the last match page, is
                // shown.
                if (IsLastSearch()
                    && LastHasSearchMatchPage == CommonStatusViewModel.DocumentViewModel.CurrentPageIndex
                    && LastHasSearchMatchPage != INVALID_INT_VALUE && SearchCache.Count > 0)
                {
                    returnValue = true;
                }
                return returnValue.Value;
            } finally
            {
            }
        }
       
        /// <summary>
        /// Focuses the highlight text.
        /// </summary>
        private void FocusHighlightText()
        {
            try
            {
                //Text Rectangle
                PdfQuad quads = this.searchMarks[MatchIndex][0][0].Quads;

                // Sets an element's margin to the first quad's scaled top-left corner plus half
                // the quad's width and height, giving the scroller a point near the match to
                // center on.
                Thickness margin = new Thickness((quads.TopLeft.X * WorkPaneManager.ScaleOle.ScaleX) + quads.Width / 2.0,
                    (quads.TopLeft.Y * WorkPaneManager.ScaleOle.ScaleY) + quads.Height / 2.0, 0, 0);
                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
                    DetailWorkPaneViewModel.DetailFrameworkElement.Margin = margin;
                    // Layout is updated so the new margin takes effect before
                    // ScrollForCenteringObject measures the element's position.
                    CommonScrollViewer.UpdateLayout();
                    CommonStatusViewModel.ManuscriptWorkPaneViewModel.ScrollForCenteringObject(DetailWorkPaneViewModel.DetailFrameworkElement);

                } else
                {
                    // BlackOut mode does the same with its own framework element.
                    BOMWorkPaneViewModel.BlackOutFrameworkElement.Margin = margin;
                    CommonScrollViewer.UpdateLayout();
                    CommonStatusViewModel.ManuscriptWorkPaneViewModel.ScrollForCenteringObject(BOMWorkPaneViewModel.BlackOutFrameworkElement);
                }

            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.FocusHighlightText, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Gets the search mark bounds.
        /// </summary>
        private void GetSearchMarkBounds()
        {
            try
            {
                // Copies the shape of GetSearchMatches, [match][group][quad], into fresh
                // LE_HighlightMark objects, so highlight state from an earlier page is discarded.
                // Example: 2 matches, the first split into 2 groups of one quad, give
                // searchMarks[0] with 2 groups of length 1.
                searchMarks = new LE_HighlightMark[GetSearchMatches().Length][][];
                for (int idx = 0; idx < GetSearchMatches().Length; idx++)
                {
                    int length = GetSearchMatches()[idx].Length;
                    searchMarks[idx] = new LE_HighlightMark[length][];
                    for (int off = 0; off < length; off++)
                    {
                        searchMarks[idx][off] = new LE_HighlightMark[GetSearchMatches()[idx][off].Length];
                        for (int i = 0; i < GetSearchMatches()[idx][off].Length; i++)
                        {
                            searchMarks[idx][off][i] = new LE_HighlightMark(GetSearchMatches()[idx][off][i]);
                        }
                    }
                }
            } catch (LE_Exception lx)
            {
                exceptionResult = lx;
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                exceptionResult = ex;
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.GetSearchMarkBounds, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Sets the highlight rect path properties.
        /// </summary>
        private void SetHighlightRectPathProperties()
        {
            try
            {
                List<double> dashArrayColl = new List<double>();
                // Dash lengths are in multiples of StrokeThickness, so with the thickness of 1 set
                // below, dashes and gaps are 2 units each.
                dashArrayColl.Add(2);
                // BeginInit and EndInit batch the property changes below into one update.
                WorkPaneManager.HighlightPath.BeginInit();
                // Make the dashes equal in length to the gaps. 
                WorkPaneManager.HighlightPath.StrokeDashArray = new DoubleCollection(dashArrayColl);
                WorkPaneManager.HighlightPath.HorizontalAlignment = HorizontalAlignment.Left;
                WorkPaneManager.HighlightPath.VerticalAlignment = VerticalAlignment.Top;
                // The brushes come from the dictionary set through SetResources, which must be
                // supplied before anything is highlighted.
                WorkPaneManager.HighlightPath.Stroke = (SolidColorBrush)_Resources["TextHighlightBorderBrush"];
                WorkPaneManager.HighlightPath.Fill = (SolidColorBrush)_Resources["TextHighlightFillBrush"];
                WorkPaneManager.HighlightPath.Cursor = Cursors.Arrow;
                WorkPaneManager.HighlightPath.StrokeThickness = 1;
                // Points the path at the current highlight group, which PrepareGeometryGroup may
                // have replaced since the last call.
                WorkPaneManager.HighlightPath.Data = WorkPaneManager.HighlightGeometryGroup;
                WorkPaneManager.HighlightPath.EndInit();
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.SetHighlightRectPathProperties, ex, WorkPaneManager.IsOleOpen);
            }
        }

        #endregion Search Highlight Methods

        #region SearchWord Methods

        /// <summary>
        /// Add searched word to the list
        /// </summary>
        private void AddSearchedWord()
        {
            try
            {
                bool isReverted = false;
                string strSearchedWord = InputString;
                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
                    // A word is added only while the list holds at most 10 entries and the input
                    // is not empty.
                    if (DetailSearchedWordList.Count <= MAX_LIST_COUNT && !string.IsNullOrEmpty(strSearchedWord))
                    {
                        // An existing word is moved to the front rather than duplicated, e.g. [b,
                        // a, c] searching a gives [a, b, c].
                        if (DetailSearchedWordList.IndexOf(strSearchedWord) != INVALID_INT_VALUE)
                        {
                            DetailSearchedWordList.RemoveAt(DetailSearchedWordList.IndexOf(strSearchedWord));
                            DetailSearchedWordList.Insert(0, strSearchedWord);
                            isReverted = true;
                        }

                        if (!isReverted)
                        {
                            DetailSearchedWordList.Insert(0, strSearchedWord);
                        }
                    }

                    // A new word that pushes the list to 11 entries drops the oldest one at index
                    // 10.
                    if (MAX_LIST_COUNT < DetailSearchedWordList.Count && !isReverted)
                    {
                        DetailSearchedWordList.RemoveAt(MAX_LIST_COUNT);
                    }
                } else if (CommonStatusViewModel.IsCurrentEditMode(BLACKOUTEDITOR_MODENAME))
                {
                    // The BlackOut history follows the same rules as the Detail one.
                    if (BOMSearchedWordList.Count <= MAX_LIST_COUNT && !string.IsNullOrEmpty(strSearchedWord))
                    {
                        if (BOMSearchedWordList.IndexOf(strSearchedWord) != INVALID_INT_VALUE)
                        {
                            BOMSearchedWordList.RemoveAt(BOMSearchedWordList.IndexOf(strSearchedWord));
                            BOMSearchedWordList.Insert(0, strSearchedWord);
                            isReverted = true;
                        }

                        if (!isReverted)
                        {
                            BOMSearchedWordList.Insert(0, strSearchedWord);
                        }
                    }

                    if (MAX_LIST_COUNT < BOMSearchedWordList.Count && !isReverted)
                    {
                        BOMSearchedWordList.RemoveAt(MAX_LIST_COUNT);
                    }
                }
            } catch (LE_Exception lx)
            {
                LE_Defines.LogErrorException(lx);
                throw;
            } catch (Exception ex)
            {
                LE_Defines.LogErrorException(ex);
                throw new LE_Exception(CLASS_ID, (int)Method_ID.AddSearchedWord, ex, WorkPaneManager.IsOleOpen);
            }
        }

        /// <summary>
        /// Before invoking search method, we need to check if the option has changed or not.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CheckSearchOption()
        {
            try
            {
                // Copies the current mode's stored case option into SearchData; any mode other
                // than Detail uses the BlackOut option.
                if (CommonStatusViewModel.IsCurrentEditMode(DETAILEDITOR_MODENAME))
                {
                    if (detailSearchOption == DtSearchOption.CaseSensitive)
                    {
                        SearchData.SearchOption = DtSearchOption.CaseSensitive;
                    } else
                    {
                        SearchData.SearchOption = DtSearchOption.None;
                    }
                } else
                {
                    if (bomSearchOption == DtSearchOption.CaseSensitive)
                    {
                        SearchData.SearchOption = DtSearchOption.CaseSensitive;
                    } else
                    {
                        SearchData.SearchOption = DtSearchOption.None;
                    }
                }
            } catch (Exception ex)
            {
                // Failures are handled and not rethrown, so the search goes on with whatever
                // option SearchData already held.
                LE_Defines.LogErrorException(ex);
                LE_Exception le = new LE_Exception(CLASS_ID, (int)Method_ID.CheckSearchOption, ex, WorkPaneManager.IsOleOpen);
                le.HandleException();
            }
            finally
            {
                
            }
        }

        #endregion SearchWord Methods

        #endregion IDtSearchExecutor Members

        /// <summary>
        /// Get Parent Setting File Path from environment
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames")]
        internal static readonly string m_detailUserSettingsPath = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("Layout", LocaleType.Current), "Detail.xml");

        /// <summary>
        /// Get Parent Setting File Path from environment
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames")]
        internal static readonly string m_blackoutUserSettingsPath = Path.Combine(CIwAppEnvironment.GetLocalAppDataPath("Layout", LocaleType.Current), "BlackOut.xml");

        /// <summary>
        /// Method identifiers used for error reporting
        /// </summary>
        private enum Method_ID : int
        {
            /// <summary>
            /// Codes are the zero-based declaration order and are passed as integers to
            /// LE_Exception together with CLASS_ID; inserting or reordering members changes the
            /// code of every later member.
            /// </summary>
            get_DetailSearchedWordList,
            set_DetailSearchedWordList,
            get_BOMSearchedWordList,
            set_BOMSearchedWordList,
            get_CanMarkAsRedaction,
            set_CanMarkAsRedaction,
            get_CustomCopy,
            set_CustomCopy,
            get_PrevQuery,
            set_PrevQuery,
            get_MatchIndex,
            set_MatchIndex,
            get_CurrentPage,
            set_CurrentPage,
            GetSearchMatches,
            get_SearchData,
            set_SearchData,
            get_IsSearch,
            set_IsSearch,
            get_StartTime,
            set_StartTime,
            get_LastHasSearchMatchPage,
            set_LastHasSearchMatchPage,
            get_SearchCache,
            set_SearchCache,
            get_IsSearchCanceled,
            set_IsSearchCanceled,
            /// <summary>
            /// Used by IsWordSearched, whose backing field is isFirstSearch.
            /// </summary>
            get_IsFirstSearch,
            set_IsFirstSearch,
            get_EditAreaTop,
            set_EditAreaTop,
            get_EditAreaLeft,
            set_EditAreaLeft,
            get_EditAreaBottom,
            set_EditAreaBottom,
            get_EditAreaRight,
            set_EditAreaRight,
            get_SearchDialogCommand,
            get_SearchLoadedCommand,
            get_SearchClosedCommand,
            get_EditorParameter,
            get_CommonStatusViewModel,
            get_Resources,
            set_SetResources,
            get_DetailWorkPaneViewModel,
            get_BOMWorkPaneViewModel,
            get_DetailStatusViewModel,
            get_DetailMode,
            get_BlackOutMode,
            get_InputString,
            set_InputString,
            get_IsSwitchedMode,
            set_IsSwitchedMode,
            get_CommonScrollViewer,
            set_CommonScrollViewer,
            LE_CommonViewModel,
            Dispose,
            get_WorkPaneManager,
            get_EnvSettings,
            set_EnvSettings,
            LoadDetailSettings,
            SaveSettings,
            SerializeUserSettings,
            ConvertToRgb,
            DeserializeDetailSettings,
            DeserializeBlackoutSettings,
            GetXmlReader,
            ApplyDetailEnvSettings,
            ApplyBlackoutEnvSettings,
            LoadInternalDefaultValues,
            LoadBlackoutSettings,
            SetGlossaryFile,
            IsWithinScrollPane,
            ChangeCursorCopy,
            NullifyInstances,
            PrepareGeometryGroup,
            AutoScrollEditPane,
            StopAutoScroll,
            IsWithinScrollBar,
            IsPointWithinEditArea,
            UpdateEditAreaBounds,
            IsWithinWorkPane,
            IsWithinImage,
            OnAutoScrollTimerTick,
            SearchNext,
            SearchPrevious,
            HandleKeyInput,
            UpdateSearchOptions,
            ShowSearchDialog,
            SearchLoadedExecute,
            SearchClosedExecute,
            ResetSearchInfo,
            UpdateSearchHistory,
            RemoveSearchTextHighlight,
            ClearSearchMatches,
            AddSearchTextHighlight,
            Initialize,
            InitializeSearchProgress,
            UpdateProgressCallback,
            UpdateProgress,
            DelayProgressCallback,
            DisplayEndSearchCallback,
            DelaySearchProgressDisplay,
            StopSearchWord,
            EndSearchWord,
            EndSearch,
            setCancelFlag,
            DisposeThread,
            InvokeSearchWord,
            SearchWord,
            SearchText,
            UpdateSearchPage,
            DisplayEndSearch,
            FocusHighlightText,
            GetSearchMarkBounds,
            SetHighlightRectPathProperties,
            AddSearchedWord,
            DetermineAfterSearchResult,
            CheckSearchOption,
            Find,
            CanSearchPrevious,
            CanSearchNext,
            CanFind,
            get_IsSearchEnabled,
            set_IsSearchEnabled,
            get_PDFModel,
            get_TaskScheduler,
            get_FontSettingForCreateText,
            set_FontSettingForCreateText,
        }

    }
}
