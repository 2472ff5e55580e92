using Selnevel.elroVo.CommonUI.ToolBarDialog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Controls.Ribbon;
using System.Windows.Input;

using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;

using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
   /// <summary>
   /// Internal ToolRibbonTabViewModel
   /// </summary>
   internal class CDtToolRibbonTabViewModel : CDtViewModelBase, IDtRibbonTabViewModel, IDisposable
   {
      #region Member constant for QAT

      /// <summary>
      /// Printer combo
      /// </summary>
      public const string QAT_PRINTER_COMBOBOX = @"_QAT_PRINTER_COMBOBOX";
      /// <summary>
      /// Number of printed copies
      /// </summary>
      public const string QAT_PRINT_COPY_SPIN = @"_QAT_PRINT_COPY_SPIN";
      /// <summary>
      /// Print out option
      /// </summary>
      public const string QAT_PRINT_OUT_COMBOBOX = @"_QAT_PRINT_OUT_COMBOBOX";
      /// <summary>
      /// Separator key
      /// </summary>
      public const string QAT_SEPARATOR = @"_QAT_SEPARATOR";
      /// <summary>
      /// Save key
      /// </summary>
      public const string QAT_SAVE_BUTTON = @"_QAT_SAVE_BUTTON";
      /// <summary>
      /// Export key
      /// </summary>
      public const string QAT_EXPORT_BUTTON = @"_QAT_EXPORT_BUTTON";
      /// <summary>
      /// Undo key
      /// </summary>
      public const string QAT_UNDO_BUTTON = @"_QAT_UNDO_BUTTON";
      /// <summary>
      /// Redo key
      /// </summary>
      public const string QAT_REDO_BUTTON = @"_QAT_REDO_BUTTON";
      /// <summary>
      /// Delete key
      /// </summary>
      public const string QAT_DELETE_BUTTON = @"_QAT_DELETE_BUTTON";
      /// <summary>
      /// Cut key
      /// </summary>
      public const string QAT_CUT_BUTTON = @"_QAT_CUT_BUTTON";
      /// <summary>
      /// Copy key
      /// </summary>
      public const string QAT_COPY_BUTTON = @"_QAT_COPY_BUTTON";
      /// <summary>
      /// Paste key
      /// </summary>
      public const string QAT_PASTE_BUTTON = @"_QAT_PASTE_BUTTON";
      #endregion

      #region Member constant for ToolRibbonTab
      /// <summary>
      /// Tool ribbon tab key
      /// </summary>
      public const string TOOL_RIBBONTAB_KEY = @"ToolRibbonTab";

      /// <summary>
      /// Tool ribbon tab button. 
      /// Detail
      /// </summary>
      public const string TOOL_RIBBONTAB_OLE_DETAIL_BUTTON = "_TOOL_RIBBONTAB_OLE_DETAIL_BUTTON";
      /// <summary>
      /// Tool ribbon tab button. 
      /// BlackOut
      /// </summary>
      public const string TOOL_RIBBONTAB_OLE_BLACK_OUT_BUTTON = "_TOOL_RIBBONTAB_OLE_BLACK_OUT_BUTTON";

      /// <summary>
      /// Tool ribbon group. 
      /// OLE
      /// </summary>
      public const string TOOL_RIBBONTAB_OLE_GROUP = "_TOOL_RIBBONTAB_OLE_GROUP";

      /// <summary>
      /// Tool BATESNUMBER Group. 
      /// BATESNUMBER
      /// </summary>
      public const string TOOL_RIBBONTAB_BATESNUMBER_GROUP = "_TOOL_RIBBONTAB_BATESNUMBER_GROUP";

      /// <summary>
      /// Tool ribbon tab button. 
      /// BatesNumberAdditional and delete
      /// </summary>
      public const string TOOL_RIBBONTAB_BATESNUMBER_ADD_DELETE_BUTTON = "_TOOL_RIBBONTAB_BATESNUMBER_ADD_DELETE_BUTTON";
      /// <summary>
      /// Tool ribbon tab button. 
      /// BatesNumberAdditional
      /// </summary>
      public const string TOOL_RIBBONTAB_BATESNUMBER_ADD_BUTTON = "_TOOL_RIBBONTAB_BATESNUMBER_ADD_BUTTON";
      /// <summary>
      /// Tool ribbon tab button. 
      /// BatesNumberDelete
      /// </summary>
      public const string TOOL_RIBBONTAB_BATESNUMBER_DELETE_BUTTON = "_TOOL_RIBBONTAB_BATESNUMBER_DELETE_BUTTON";



      /// <summary>
      /// Tool Mode key
      /// Detail
      /// </summary>
      public const string TOOL_OLE_DETAIL_MODE_KEY = "Detail";
      /// <summary>
      /// Tool Mode Key
      /// BlackOut
      /// </summary>
      public const string TOOL_OLE_BLACK_OUT_MODE_KEY = "BlackOut";
      /// <summary>
      /// Tool mode Key
      /// HFSettings
      /// </summary>
      public const string TOOL_OLE_HF_SETTINGS_MODE_KEY = "HFSettings";

      /// <summary>
      /// New IWB id
      /// </summary>
      public const string TOOL_NEW_IWB = "_TOOL_NEW_IWB";

      /// <summary>
      /// Open book from library id
      /// </summary>
      public const string TOOL_OPEN_FROM_LIB = "_TOOL_OPEN_FROM_LIB";
      /// <summary>
      /// Open book from window explorer id
      /// </summary>
      public const string TOOL_OPEN_FROM_WIN = "_TOOL_OPEN_FROM_WIN";

      /// <summary>
      /// Save id
      /// </summary>
      public const string TOOL_SAVE = "_TOOL_SAVE";
      /// <summary>
      /// Save as id
      /// </summary>
      public const string TOOL_SAVE_AS = "_TOOL_SAVE_AS";

      /// <summary>
      /// Import book from library id
      /// </summary>
      public const string TOOL_IMPORT_FROM_LIB = "_TOOL_IMPORT_FROM_LIB";
      /// <summary>
      /// Import book from window explorer id
      /// </summary>
      public const string TOOL_IMPORT_FROM_WIN = "_TOOL_IMPORT_FROM_WIN";

      /// <summary>
      /// PDF export id
      /// </summary>
      public const string TOOL_PDF_EXPORT = "_TOOL_PDF_EXPORT";
      /// <summary>
      /// Image export id
      /// </summary>
      public const string TOOL_IMAGE_EXPORT = "_TOOL_IMAGE_EXPORT";

      /// <summary>
      /// Word export id
      /// </summary>
      public const string TOOL_WORD_EXPORT = "_TOOL_WORD_EXPORT";
      /// <summary>
      /// Excel export id
      /// </summary>
      public const string TOOL_EXCEL_EXPORT = "_TOOL_EXCEL_EXPORT";

      /// <summary>
      /// Remove encryption id
      /// </summary>
      public const string TOOL_REMOVE_ENCRYPTION = "_TOOL_REMOVE_ENCRYPTION";
      /// <summary>
      /// Print id
      /// </summary>
      public const string TOOL_PRINT = "_TOOL_PRINT";
      /// <summary>
      /// Manual key
      /// </summary>
      public const string TOOL_MANUAL = "_TOOL_MANUAL";

      /// <summary>
      /// Online manual key
      /// </summary>
      public const string TOOL_ONLINE_MANUAL = "_TOOL_ONLINE_MANUAL";

      /// <summary>
      /// TOOL_DISP_NAVIGATION_PANE_ID
      /// </summary>
      public const string TOOL_DISP_NAVIGATION = "_TOOL_DISP_NAVIGATION";

      /// <summary>
      /// TOOL_DISP_PROPERTY_PANE_ID
      /// </summary>
      public const string TOOL_DISP_PROPERTY = "_TOOL_DISP_PROPERTY";

      /// <summary>
      /// Zoom
      /// </summary>
      public const string TOOL_ZOOM = "_TOOL_ZOOM";

      /// <summary>
      /// Select all page key
      /// </summary>
      public const string QAT_SELECTALL_BUTTON = @"_QAT_SELECTALL_BUTTON";

      /// <summary>
      /// Move document to folder id
      /// </summary>
      public const string SEND_DOC_TO_FOLDER = "_SEND_DOC_TO_FOLDER";

      /// <summary>
      /// For editing output Moves folder button
      /// </summary>
      public const string EDIT_MOVES_FOLDER = "_EDIT_MOVES_FOLDER";

      /// <summary>
      /// For editing output Moves folder button color
      /// </summary>
      public const string EDIT_MOVES_FOLDER_BUTTON_COLOR = "_EDIT_MOVES_FOLDER_BUTTON_COLOR";

      /// <summary>
      /// Move and save document to folder id
      /// </summary>
      public const string MOVE_AND_SAVE_TO_FOLDER_EXECUTE = "_MOVE_AND_SAVE_TO_FOLDER_EXECUTE";

      /// <summary>
      /// Page setting id
      /// </summary>
      public const string EDIT_PAGE_BUTTON = "_EDIT_PAGE_BUTTON";

      /// <summary>
      /// Insert page button id
      /// </summary>
      public const string INSERT_PAGE_BUTTON = "_INSERT_PAGE_BUTTON";

      /// <summary>
      /// Insert page menu id
      /// </summary>
      public const string INSERT_PAGE_MENU = "_INSERT_PAGE_MENU";

      /// <summary>
      /// Rotate page
      /// </summary>
      public const string ROTATE_PAGE_BUTTON = @"_ROTATE_PAGE_BUTTON";

      /// <summary>
      /// Rotate page
      /// </summary>
      public const string ROTATE_PAGE_MENU = "_ROTATE_PAGE_MENU";

      /// <summary>
      /// Rotate page 270 button
      /// </summary>
      public const string ROTATE_PAGE_270_BUTTON = @"_ROTATE_PAGE_270_BUTTON";

      /// <summary>
      /// Rotate page270
      /// </summary>
      public const string ROTATE_PAGE_270_MENU = "_ROTATE_PAGE_270_MENU";

      /// <summary>
      /// Rotate page 180 button
      /// </summary>
      public const string ROTATE_PAGE_180_BUTTON = @"_ROTATE_PAGE_180_BUTTON";

      /// <summary>
      /// Rotate page 180
      /// </summary>
      public const string ROTATE_PAGE_180_MENU = "_ROTATE_PAGE_180_MENU";

      /// <summary>
      /// Rotate page 90 button
      /// </summary>
      public const string ROTATE_PAGE_90_BUTTON = @"_ROTATE_PAGE_90_BUTTON";

      /// <summary>
      /// Rotate page 90
      /// </summary>
      public const string ROTATE_PAGE_90_MENU = "_ROTATE_PAGE_90_MENU";

      /// <summary>
      /// Display annotation
      /// </summary>
      public const string DISPLAY_ANNOTATION_BUTTON = "_DISPLAY_ANNOTATION_BUTTON";

      /// <summary>
      /// Print select page button id
      /// </summary>
      public const string PRINT_SELECT_PAGE_BUTTON = "_PRINT_SELECT_PAGE_BUTTON";

      /// <summary>
      /// Print select page menu id
      /// </summary>
      public const string PRINT_SELECT_PAGE_MENU = "_PRINT_SELECT_PAGE_MENU";

      /// <summary>
      /// Print detail button id
      /// </summary>
      public const string PRINT_DETAIL_BUTTON = "_PRINT_DETAIL_BUTTON";

      /// <summary>
      /// Print detail menu id
      /// </summary>
      public const string PRINT_DETAIL_MENU = "_PRINT_DETAIL_MENU";

      /// <summary>
      /// Full screen id
      /// </summary>
      public const string FULL_SCREEN = "_FULL_SCREEN";

      /// <summary>
      /// Full screen beginning button id
      /// </summary>
      public const string FULL_SCREEN_BEGINNING_BUTTON = "_FULL_SCREEN_BEGINNING_BUTTON";

      /// <summary>
      /// Full screen current button id
      /// </summary>
      public const string FULL_SCREEN_CURRENT_BUTTON = "_FULL_SCREEN_CURRENT_BUTTON";



      #endregion

      #region Member variable
      /// <summary>
      /// Common status view model
      /// </summary>
      private CDtCommonStatusViewModel _commonStatusViewModel;

      /// <summary>
      /// Ribbon tab id
      /// </summary>
      private string _ribbonTabID;

      /// <summary>
      /// Is visible
      /// </summary>
      private bool _isVisible;

      /// <summary>
      /// Ribbon group list
      /// </summary>
      private ObservableCollection<RibbonGroup> _ribbonGroupList;

      /// <summary>
      /// Ribbon tab resource
      /// </summary>
      private System.Windows.ResourceDictionary _ribbonTabResource;
      /// <summary>
      /// Ribbon management control
      /// </summary>
      private CDtUIUtility m_uiUtility;

      /// <summary>
      /// Change mode command
      /// </summary>
      private CDtEditPageRelayCommand _changeModalCommand;

      /// <summary>
      /// IDs of ribbon controls not addable in Lite Edition
      /// </summary>
      private static List<string> s_NotAddableRibbonControlDataIDListForLiteEdition = null;
      #endregion

      #region Constructor and Destructor
      /// <summary>
      /// Constructor
      /// </summary>
      private CDtToolRibbonTabViewModel()
      {
         // Only writes the start and end log entries. Every field stays at its default, including
         // the null view model and utility.
         try
         {
            // Inside a constructor GetCurrentMethod reports the name ".ctor", so the logged text
            // reads "CDtToolRibbonTabViewModel..ctor".
            CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name);
         }
         finally
         {
            CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name);
         }
      }

      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="i_editorParameter">Editor parameter</param>
      internal CDtToolRibbonTabViewModel(CDtEditorParameter i_editorParameter)
      {
         // The start entry is logged before the try. The finally then always writes the matching
         // end entry, even when the body throws.
         CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name);
         try
         {
            // Common status
            CommonStatusViewModel = i_editorParameter.CommonStatusViewModel;

            // Ribbon manager
            m_uiUtility = i_editorParameter.UiUtility;

            // ID
            RibbonTabID = TOOL_RIBBONTAB_KEY;

            // For Lite Edition, define not vailable button ID
            // WARNING : If IWB not vailable button added, it is necessary to add library in following code.
            s_ribbonControlDataList
               .Where(x => NotAddableRibbonControlDataIDListForLiteEdition.Contains(x.ID))
               .Select(
                  x =>
                  {
                     CDtRibbonControlData l_controlData = x;
                     // Clears the Customize and QAT bits and keeps every other flag. The two flags
                     // are separate bits, so their XOR equals their OR and the mask is the
                     // complement of both: with Customize as 1 and QAT as 2, the XOR is 3 and the
                     // mask is ~3, so 3 becomes 0. Applying the same mask again changes nothing,
                     // so building several instances leaves the entries as they are after the
                     // first.
                     DtCustomizeType l_AfterType = x.CustomizeType & ~(DtCustomizeType.Customize ^ DtCustomizeType.QAT);
                     l_controlData.CustomizeType = l_AfterType;

                     // The returned flags are thrown away. The projection exists only so that the
                     // assignment above runs for each matching entry.
                     return l_AfterType;
                  }).ToList();
         }
         finally
         {
            CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name);
         }
      }

      #endregion

      #region Attribute

      /// <summary>
      /// Common status view model
      /// </summary>
      public CDtCommonStatusViewModel CommonStatusViewModel
      {
         get { return _commonStatusViewModel; }
         private set
         {
            _commonStatusViewModel = value;
            // Only this property raises a change notification. RibbonTabID and IsVisible use plain
            // setters, so a binding does not see changes made after it first reads them.
            this.NotifyPropertyChanged("CommonStatusViewModel");
         }
      }

      /// <summary>
      /// Ribbon tab id
      /// </summary>
      public string RibbonTabID
      {
         get { return _ribbonTabID; }
         // A plain setter with no change notification. The constructor sets it to
         // TOOL_RIBBONTAB_KEY, and a later assignment is not pushed to bindings.
         set { _ribbonTabID = value; }
      }

      /// <summary>
      /// Is visible
      /// </summary>
      public bool IsVisible
      {
         get { return _isVisible; }
         // No change notification is raised. Bindings do not see changes made after their first
         // read.
         set { _isVisible = value; }
      }

      /// <summary>
      /// Ribbon group list
      /// </summary>
      public ObservableCollection<RibbonGroup> RibbonGroupList
      {
         get
         {
            if (_ribbonGroupList == null)
            {
               // Built on the first get and cached. RibbonTabResource must be set before then, or
               // this throws NullReferenceException. A missing key gives null from the
               // ResourceDictionary indexer, and so does a resource that is not a RibbonGroup
               // because of the as cast. Either way the collection holds a null entry instead of
               // failing. A RibbonTabResource assigned after the first get is never picked up.
               _ribbonGroupList = new ObservableCollection<RibbonGroup>
               {
                  this.RibbonTabResource[TOOL_RIBBONTAB_OLE_GROUP] as RibbonGroup,
                  this.RibbonTabResource[TOOL_RIBBONTAB_BATESNUMBER_GROUP] as RibbonGroup
                                   
               };

            }
            // Only the OLE and Bates-number groups are placed on the tab, in that order.
            return _ribbonGroupList;
         }
      }

      /// <summary>
      /// Ribbon tab resource
      /// </summary>
      public System.Windows.ResourceDictionary RibbonTabResource
      {
         // Read once, when RibbonGroupList is first built. Replacing the dictionary afterwards
         // does not rebuild the groups.
         get { return _ribbonTabResource; }
         set { _ribbonTabResource = value; }
      }

      /// <summary>
      /// List of Ribbon control data
      /// </summary>
      internal static List<CDtRibbonControlData> RibbonControlDataList { get { return s_ribbonControlDataList; } }

      /// <summary>
      /// IDs of ribbon controls not addable in Lite Edition
      /// </summary>
      internal static List<string> NotAddableRibbonControlDataIDListForLiteEdition
      {
         get
         {
            // WARNING : If IWB not available button added, it is necessary to add library handling this method.
            if (s_NotAddableRibbonControlDataIDListForLiteEdition == null)
            {
               // The edition is read only on the first call. The list is then cached in a static
               // field, so a later change to IsStandardEdition has no effect for the rest of the
               // process.
               if (CDtCommonDefines.IsStandardEdition)
               {
                  // The standard edition gets an empty list instead of null, so callers can always
                  // call Contains without a null check.
                  s_NotAddableRibbonControlDataIDListForLiteEdition = new List<string>();
               }
               else
               {
                  // Each ID here must match the ID string of an entry in s_ribbonControlDataList
                  // exactly. The catalogue writes some of these IDs as literals rather than
                  // constants, so renaming a constant without editing its literal entry makes the
                  // filter miss that entry.
                  s_NotAddableRibbonControlDataIDListForLiteEdition = new List<string>()
                        {
                              TOOL_OPEN_FROM_LIB
                              , TOOL_IMPORT_FROM_LIB
                              , SEND_DOC_TO_FOLDER
                        };
               }
            }
            // Never null after the first call. It is either the empty standard-edition list or the
            // three lite-edition IDs.
            return s_NotAddableRibbonControlDataIDListForLiteEdition;
         }
      }

      /// <summary>
      /// This is a static catalogue shared by every instance. The constructor rewrites the
      /// customize type of the lite-edition entries in place, so callers read the edition-adjusted
      /// flags. Several entries give their ID as a literal that must stay equal to the matching
      /// constant above.
      /// </summary>
      internal static readonly List<CDtRibbonControlData> s_ribbonControlDataList = new List<CDtRibbonControlData>()
         {

           // ------------------------------------------------------------------------------------ //
            // QAT
            // ------------------------------------------------------------------------------------ //
            new CDtRibbonControlData(
               @"_QAT_PRINTER_COMBOBOX"
               , @"GL_ITE_2000_1006"
               , (object)null
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_QAT_PRINT_COPY_SPIN"
               , @"GL_ITE_2000_1007"
               , (object)null
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_QAT_PRINT_OUT_COMBOBOX"
               , @"GL_ITE_2000_1008"
               , (object)null
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_PRINT_SELECT_PAGE_BUTTON"
               , @"GL_ITE_2000_1012"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_selectpage-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
              @"_PRINT_DETAIL_BUTTON"
              , @"GL_ITE_2000_1013"
              , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print_detail-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
               QAT_SAVE_BUTTON
               , @"GL_ITE_2000_1017"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/save-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
              @"_QAT_UNDO_BUTTON"
              , @"GL_ITE_2000_1018"
              , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/undo-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
              @"_QAT_REDO_BUTTON"
              , @"GL_ITE_2000_1019"
              , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/redo-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
               @"_QAT_DELETE_BUTTON"
               , @"GL_ITE_2000_1020"
               , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/delete-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
              @"_QAT_CUT_BUTTON"
              , @"GL_ITE_2000_1022"
              , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/cut-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
               @"_QAT_COPY_BUTTON"
               , @"GL_ITE_2000_1021"
               , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/copy-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_QAT_PASTE_BUTTON"
               , @"GL_ITE_2000_1023"
               , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/paste-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            // ------------------------------------------------------------------------------------ //
            // Tool ribbon tab 
            // ------------------------------------------------------------------------------------ //
            new CDtRibbonControlData(
               TOOL_RIBBONTAB_OLE_GROUP
               , @"GL_ITE_2000_1001"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/manuscript-s.png"
               , DtControlType.Group
               , DtCustomizeType.None
               , new List<string>()),

             new CDtRibbonControlData(
               TOOL_RIBBONTAB_OLE_DETAIL_BUTTON
               , @"GL_ITE_2000_1002"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/pagedata_edit-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

             new CDtRibbonControlData(
               TOOL_RIBBONTAB_OLE_BLACK_OUT_BUTTON
               , @"GL_ITE_2000_1003"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/blotout_edit-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

             new CDtRibbonControlData(
              @"_TOOL_NEW_IWB"
              , @"GL_ITE_2000_1024"
              , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/new_file_iwb-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

      new CDtRibbonControlData(
         @"_TOOL_OPEN_FROM_LIB"
         , @"GL_ITE_2000_1025"
         , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/open_from_lib-s.png"
         , DtControlType.Control
         , DtCustomizeType.CustomizeAndQAT
         , new List<string>()),

            new CDtRibbonControlData(
               @"_TOOL_OPEN_FROM_WIN"
               , @"GL_ITE_2000_1026"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/open_from_win-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
              @"_TOOL_SAVE_AS"
              , @"GL_ITE_2000_1028"
              , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/save_as-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
               @"_TOOL_IMPORT_FROM_LIB"
               , @"GL_ITE_2000_1029"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/import_from_lib-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_TOOL_IMPORT_FROM_WIN"
               , @"GL_ITE_2000_1030"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/import_from_win-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

      new CDtRibbonControlData(
         @"_TOOL_PDF_EXPORT"
         , @"GL_ITE_2000_1047"
         , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_pdf-s.png"
         , DtControlType.Control
         , DtCustomizeType.CustomizeAndQAT
         , new List<string>()),

            new CDtRibbonControlData(
               @"_TOOL_IMAGE_EXPORT"
               , @"GL_ITE_2000_1057"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_image-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_TOOL_WORD_EXPORT"
               , @"GL_ITE_2000_1078"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_word-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_TOOL_EXCEL_EXPORT"
               , @"GL_ITE_2000_1070"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/export_excel-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_TOOL_PRINT"
               , @"GL_ITE_2000_1031"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/print-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_TOOL_ONLINE_MANUAL"
               , @"GL_ITE_2000_1055"
               , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/online_manual-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               @"_TOOL_MANUAL"
               , @"GL_ITE_2000_1034"
               , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/manual-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
              @"_TOOL_DISP_NAVIGATION"
              , @"GL_ITE_0008_0002"
              , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_navi_pane-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
              @"_TOOL_DISP_PROPERTY"
              , @"GL_ITE_0008_0003"
              , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_settings_pane-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            // ------------------------------------------------------------------------------------ //
            // Edit ribbon tab
            // ------------------------------------------------------------------------------------ //
            new CDtRibbonControlData(
               QAT_SELECTALL_BUTTON
               , @"GL_ITE_2000_1038"
               , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/select_all-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               EDIT_PAGE_BUTTON
               , @"GL_ITE_2000_1040"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/page_edit-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
               INSERT_PAGE_BUTTON
               , @"GL_ITE_2000_1041"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/page_add-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
              @"_ROTATE_PAGE_BUTTON"
              , @"GL_ITE_2000_1042"
              , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
              @"_ROTATE_PAGE_270_BUTTON"
              , @"GL_ITE_2000_1043"
              , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_left-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
              @"_ROTATE_PAGE_180_BUTTON"
              , @"GL_ITE_2000_1044"
              , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_180-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
              @"_ROTATE_PAGE_90_BUTTON"
              , @"GL_ITE_2000_1045"
              , @"pack://application:,,,/elroVo.CommonUI.Style;component/Image/page_rotate_right-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
               DISPLAY_ANNOTATION_BUTTON
               , @"GL_ITE_2000_1046"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/display_annotation-s.png"
               , DtControlType.Control
               , DtCustomizeType.CustomizeAndQAT
               , new List<string>()),

            new CDtRibbonControlData(
              @"_TOOL_REMOVE_ENCRYPTION"
              , @"GL_ITE_2000_1048"
              , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/remove_encryption-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
               SEND_DOC_TO_FOLDER
               , @"GL_ITE_2000_1039"
               , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/output_moves-s.png"
               , DtControlType.Control
               , DtCustomizeType.QAT
               , new List<string>()),

            new CDtRibbonControlData(
              @"_FULL_SCREEN"
              , @"GL_ITE_2000_1071"
              , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/slideshow_beginning-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
              FULL_SCREEN_BEGINNING_BUTTON
              , @"GL_ITE_2000_1069"
              , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/slideshow_beginning-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

            new CDtRibbonControlData(
              FULL_SCREEN_CURRENT_BUTTON
              , @"GL_ITE_2000_1068"
              , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/slideshow_current-s.png"
              , DtControlType.Control
              , DtCustomizeType.CustomizeAndQAT
              , new List<string>()),

      //batesnum
      new CDtRibbonControlData(
         TOOL_RIBBONTAB_BATESNUMBER_GROUP
         , @"GL_ITE_2000_1084"
         , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_add_s.png"
         , DtControlType.Group
         , DtCustomizeType.CustomizeAndQAT
         , new List<string>()),

      new CDtRibbonControlData(
         TOOL_RIBBONTAB_BATESNUMBER_ADD_DELETE_BUTTON
         , @"GL_ITE_2000_1080"
         , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_add_s.png"
         , DtControlType.Control
         , DtCustomizeType.CustomizeAndQAT
         , new List<string>()),

      new CDtRibbonControlData(
         TOOL_RIBBONTAB_BATESNUMBER_ADD_BUTTON
         , @"GL_ITE_2000_1082"
         , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_add_s.png"
         , DtControlType.Control
         , DtCustomizeType.CustomizeAndQAT
         , new List<string>()),

      new CDtRibbonControlData(
         TOOL_RIBBONTAB_BATESNUMBER_DELETE_BUTTON
         , @"GL_ITE_2000_1083"
         , @"pack://application:,,,/elroVo.Editor.Integrate.Editor;component/Resources/ImageFiles/batesnum_del_s.png"
         , DtControlType.Control
         , DtCustomizeType.CustomizeAndQAT
         , new List<string>())
         };

      #endregion

      #region IDtRibbonTabViewModel implementation


      /// <summary>
      /// Get Change modal command
      /// </summary>
      public ICommand ChangeModalCommand
      {
         get
         {
            if (_changeModalCommand == null)
            {
                 // Created once on first access. It receives whatever CommonStatusViewModel holds
                 // at that moment, so the property must already be set. Replacing the view model
                 // later does not reach a command that already exists.
                 _changeModalCommand = new CDtEditPageRelayCommand(changeModalExecute, canChangeModalExecute, CommonStatusViewModel, DtEditRelayCommandFunction.CanUpdateView);
            }
            return _changeModalCommand;
         }
      }

      /// <summary>
      /// Execute method of change modal command
      /// </summary>
      /// <param name="parameter">The parameter that is used for processing</param>
      private void changeModalExecute(object parameter)
      {
         // A parameter that is not a string becomes null here. It is then rejected below exactly
         // like a missing or empty key.
         string l_modeKey = parameter as string;
         CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name, @"Argument1 = {0}", l_modeKey);
         try
         {
            if (string.IsNullOrEmpty(l_modeKey))
            {
               // This single-string constructor takes the parameter name, so the whole text
               // becomes ParamName. The exception is thrown inside the try, so the end entry is
               // still logged before it leaves the command.
               throw new System.ArgumentNullException((MethodBase.GetCurrentMethod().Name) + @" : parameter");
            }
            // m_uiUtility is null after Dispose. Executing the command then throws
            // NullReferenceException.
            m_uiUtility.ChangeMode(l_modeKey);
         }
         finally
         {
            CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name);
         }
      }


      /// <summary>
      /// Can execute method of change modal command
      /// </summary>
      /// <param name="parameter">The parameter that is used for processing</param>
      /// <return>
      /// If true, can execute command.
      /// </return>
      private bool canChangeModalExecute(object parameter)
      {
         // Flag store can execute
         bool l_canChangeModal = true;
         // Determine change modal
         if (CommonStatusViewModel.ModeManager.CurrentEditingMode.IsModal)
         {
            // Any modal current editing mode blocks the change, whatever mode key is passed,
            // because the parameter is never read. After Dispose, CommonStatusViewModel is null
            // and this check throws instead of returning false.
            l_canChangeModal = false;
         }
         return l_canChangeModal;
      }
      #endregion

      #region IDisposable 実装
      /// <summary>
      /// By calling the method, you can restore the resource that I used in this class.<br />
      /// Resources generally refers to handle or MemoryStream.<br />
      /// If you come to this method to be called, it has been described so as not to call the Dispose method.
      /// </summary>
      public void Dispose()
      {
         try
         {
            CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name);

            // Runs the shared release path with true, so the managed references are cleared.
            Dispose(true);
            // Keeps the runtime from calling a finalizer after an explicit Dispose.
            GC.SuppressFinalize(this);
         }
         finally
         {
            CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + @"." + MethodBase.GetCurrentMethod().Name);
         }
      }

      /// <summary>
      /// By calling the method, you can restore the resource that I used in this class.<br />
      /// Resources generally refers to handle or MemoryStream.<br />
      /// If you come to this method to be called, it has been described so as not to call the Dispose method.
      /// </summary>
      /// <param name="disposing">
      /// When you called the Dispose method, set TRUE.<br />
      /// It is FALSE if called to the Finalize method.
      /// </param>
      protected virtual void Dispose(bool disposing)
      {
         // When called with false, nothing is released. Calling Dispose more than once is harmless
         // because each field is cleared only if it is still set.
         if (disposing)
         {
            // Release managed resources
            if (_commonStatusViewModel != null)
            {
               // Only the references are released. Both objects were supplied through the editor
               // parameter, and neither is disposed here.
               _commonStatusViewModel = null;
            }
            if (m_uiUtility != null)
            {
               m_uiUtility = null;
            }
         }
      }
      #endregion

      #region ToString

      /// <summary>
      /// ToString
      /// </summary>
      /// <returns>String</returns>
      public override string ToString()
      {
         var builder = new StringBuilder();

         // Every value is formatted with the current culture. The IsVisible text can therefore
         // differ between machines.
         builder.AppendFormat(CultureInfo.CurrentCulture, @"Base: {0}", base.ToString());
         builder.AppendFormat(CultureInfo.CurrentCulture, @", CommonStatusViewModel: {0}", _commonStatusViewModel);
         builder.AppendFormat(CultureInfo.CurrentCulture, @", RibbonTabID: {0}", _ribbonTabID);
         builder.AppendFormat(CultureInfo.CurrentCulture, @", IsVisible: {0}", _isVisible);
         // Reads the field rather than the property. Formatting therefore never triggers the lazy
         // group build, which would need RibbonTabResource. Before the first get this prints
         // empty, and afterwards it prints the collection type name.
         builder.AppendFormat(CultureInfo.CurrentCulture, @", RibbonGroupList: {0}", _ribbonGroupList);
         builder.AppendFormat(CultureInfo.CurrentCulture, @", RibbonTabResource: {0}", _ribbonTabResource);

         return builder.ToString();
      }

      #endregion

   }

}
