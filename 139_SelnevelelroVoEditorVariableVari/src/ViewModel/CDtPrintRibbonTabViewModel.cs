/*
 * Supplies the data behind one ribbon tab of the editor: a fixed tab key, a visibility flag, the
 * list of ribbon groups taken from a resource dictionary, and references to the command manager
 * and the editor status view model. The constructor that takes a command manager sets only the
 * command manager; the status view model stays null until Initialize is called with one.
 * SetRibbonTabResource must be called before RibbonGroupList is first read, because the list is
 * built from RibbonTabResource on that first read and then cached.
 */
using System;
using System.Collections.ObjectModel;          // ObservableCollection

using System.Windows;                          // ResourceDictonary
// ここでusing System.Windows.Controls.Ribbonを記載すると
// RibbonGroup RibbonTab ResourceDictonaryと名前が競合する

using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.CommonUI.Controls.Ribbon;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Command;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// ビューモデルクラス： リボンタブ
    /// </summary>
    public class CDtPrintRibbonTabViewModel : CDtViewModelBase, IDtRibbonTabViewModel
    {
        /// <summary>
        /// Class Name
        /// </summary>
        private const string CLASS_NAME = "CDtRibbonViewModel";

        /// <summary>
        /// Constructor
        /// </summary>
        internal CDtPrintRibbonTabViewModel()
        {
            // Do Nothing
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_commandManager">CommandManager</param>
        internal CDtPrintRibbonTabViewModel(CDtCommandManager i_commandManager) : this()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(CLASS_NAME + ".コンストラクタ",
                                                                 "i_commandManager={0}",
                                                                 i_commandManager);

                // Passing null leaves VariableStatusViewModel unset; a later Initialize call
                // supplies it.
                Initialize(null, i_commandManager);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(CLASS_NAME + ".コンストラクタ",
                                                               null);
            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="i_variableStatusViewModel">状態管理ビューモデル</param>
        /// <param name="i_commandManager">コマンド管理</param>
        public void Initialize(CDtVariableStatusViewModel i_variableStatusViewModel, CDtCommandManager i_commandManager)
        {
            // Both assignments go through the private setters, so bindings are notified only when
            // a reference actually changes.
            VariableStatusViewModel = i_variableStatusViewModel;
            CommandManager = i_commandManager;
        }

        /// <summary>
        /// 終期化処理
        /// </summary>
        public void Uninitialize()
        {
            // Writes the field directly, so no VariableStatusViewModel change notification is
            // raised, and CommandManager keeps its value.
            _variableStatusViewModel = null;
        }

        #region プロパティ：RibbonTabID：パネル(リボンタブ単位)を一意に識別するためのキー文字列
        /// <summary>
        /// Constant
        /// </summary>
        private const string VARIABLE_RIBBONTAB_KEY = "VariableRibbonTab";

        /// <summary>
        /// プロパティ：RibbonTabID
        /// </summary>
        public string RibbonTabID
        {
            get
            {
                // The key is a constant, so every instance reports the same tab ID.
                return VARIABLE_RIBBONTAB_KEY;
            }
            set
            {
                // Any assignment throws, so the ID cannot be changed through this property.
                throw new InvalidOperationException();
            }
        }
        #endregion // プロパティ：RibbonTabID

        #region プロパティ：IsVisible: パネルの表示状態
        /// <summary>
        /// Field
        /// </summary>
        private bool _isVisible;

        /// <summary>
        /// パネルの表示状態
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                // Stored without a change notification, so a binding does not see values assigned
                // after it last read the property.
                _isVisible = value;
            }
        }
        #endregion // プロパティ：IsVisible

        #region プロパティ：RibbonGroupList: パネルのグループ一覧
        /// <summary>
        /// Field
        /// </summary>
        private ObservableCollection<System.Windows.Controls.Ribbon.RibbonGroup> _ribbonGroupList;

        /// <summary>
        /// パネルのグループ一覧
        /// </summary>
        public ObservableCollection<System.Windows.Controls.Ribbon.RibbonGroup> RibbonGroupList
        {
            get
            {
                // Built once on the first read and cached; later calls to SetRibbonTabResource do
                // not rebuild it. If RibbonTabResource is still null at that point, the indexer
                // access throws.
                if (_ribbonGroupList == null)
                {
                    // The order of these items is the order of the groups: database, edit, record,
                    // close. A key missing from the dictionary, or a resource that is not a
                    // RibbonGroup, becomes a null item.
                    _ribbonGroupList = new ObservableCollection<System.Windows.Controls.Ribbon.RibbonGroup>()
                {
                    RibbonTabResource["VariableModeRibbon_GROUP_DATABASE"] as System.Windows.Controls.Ribbon.RibbonGroup,
                    RibbonTabResource["VariableModeRibbon_GROUP_EDIT"] as System.Windows.Controls.Ribbon.RibbonGroup,
                    RibbonTabResource["VariableModeRibbon_GROUP_RECORD"] as System.Windows.Controls.Ribbon.RibbonGroup,
                    RibbonTabResource["VariableModeRibbon_GROUP_CLOSE"] as System.Windows.Controls.Ribbon.RibbonGroup
                };
                }

                return _ribbonGroupList;
            }
        }
        #endregion // プロパティ：RibbonGroupList

        #region プロパティ：RibbonTabResource: ResourceDictonaryの参照
        /// <summary>
        /// Field
        /// </summary>
        private ResourceDictionary _ribbonTabResource;

        /// <summary>
        /// ResourceDictonaryの参照
        /// </summary>
        public ResourceDictionary RibbonTabResource
        {
            get
            {
                return _ribbonTabResource;
            }
        }

        /// <summary>
        /// 所持しているResourceからRibbonTabResourceを作る
        /// </summary>
        /// <param name="i_ribbonTabResource">Ribbonタブリソース管理</param>
        internal void SetRibbonTabResource(ResourceDictionary i_ribbonTabResource)
        {
            // Only stores the reference; it affects the groups only if called before
            // RibbonGroupList is first read.
            _ribbonTabResource = i_ribbonTabResource;
        }
        #endregion // プロパティ：RibbonTabResource

        #region プロパティ：CommandManager: CommandManager
        /// <summary>
        /// CommandManager
        /// </summary>
        private CDtCommandManager _commandManager;

        /// <summary>
        /// CommandManager
        /// </summary>
        public CDtCommandManager CommandManager
        {
            get
            {
                return _commandManager;
            }

            private set
            {
                // The reference comparison skips the notification when the same manager is set
                // again, as with repeated Initialize calls.
                if (!object.ReferenceEquals(_commandManager, value))
                {
                    _commandManager = value;
                    NotifyPropertyChanged("CommandManager");
                }
            }
        }
        #endregion // プロパティ：CommandManager

        #region プロパティ：エディター状態管理ビューモデル
        /// <summary>
        /// エディター状態管理ビューモデル
        /// </summary>
        private CDtVariableStatusViewModel _variableStatusViewModel;

        /// <summary>
        /// プロパティ：VariableStatusViewModel
        /// </summary>
        public CDtVariableStatusViewModel VariableStatusViewModel
        {
            get
            {
                return _variableStatusViewModel;
            }
            private set
            {
                if (!object.ReferenceEquals(_variableStatusViewModel, value))
                {
                    _variableStatusViewModel = value;
                    NotifyPropertyChanged("VariableStatusViewModel");
                }
            }
        }
        #endregion // プロパティ：エディター状態管理ビューモデル

        #region Object Object.Equals(Object),bool Object.ReferenceEquals(object, object),int Object.GetHashCode(),Type Object.GetType,String ToString
        /// <summary>
        /// (ToString)
        /// 文字列に変換する。 ここでは親クラスの実装を直接使う。
        /// </summary>
        /// <returns>String 文字列</returns>
        public override string ToString()
        {
            // Delegates to the base implementation unchanged.
            return base.ToString();
        }
        #endregion
    }
}
