/*
 * Describes one ribbon control as plain, settable data: an ID, either a resource key for its label
 * or a literal label, an icon held as object so it can be an ImageSource or a file name, its
 * control and customize types, the modes it may be used in, an optional dynamic view model and
 * child entries. The five-argument constructors, and the view-model one that chains to one of
 * them, assign fields directly, while the six- and seven-argument ones delegate to Initialize.
 * Initialize picks LabelKey or Label and replaces a null mode list with an empty one. Every
 * constructor and Initialize bracket their work with paired logger start and end calls, the end
 * call sitting in a finally block. ToString prints the whole entry, children included, for
 * diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.Windows.Markup;
using Selnevel.elroVo.CommonUI.ToolBarDialog;

namespace Selnevel.elroVo.CommonUI.Controls.Ribbon
{
    /// <summary>
    /// RibbonActivityManager が使用する設定値
    /// </summary>
    public class CDtRibbonControlData
    {
        #region Member Variables

        /// <summary>
        /// Ribbon コントロールで共通の モード リスト
        /// </summary>
        public static readonly string COMMON_MODE = "COMMON_MODE";

        /// <summary>
        /// Backing field for ChildList. It stays null until ChildList is read or the constructor
        /// taking child controls copies into it. ToString reads this field directly, so an entry
        /// whose children were never touched reports "(null)" rather than an empty list.
        /// </summary>
        private List<CDtRibbonControlData> m_childList;

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtRibbonControlData()
        {
            // Only logs entry and exit, so every property keeps its default. CanUseModeList is
            // therefore null on an instance built this way, the only constructor that leaves it
            // so, and ToString handles that case.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_id">ID</param>
        /// <param name="i_labelKey">ラベルのキー</param>
        /// <param name="i_imagePath">アイコン画像ファイル名</param>
        /// <param name="i_controlType">コントロール タイプ</param>
        /// <param name="i_customizeType">カスタマイズ タイプ</param>
        public CDtRibbonControlData(string i_id,
                                    string i_labelKey,
                                    string i_imagePath,
                                    DtControlType i_controlType,
                                    DtCustomizeType i_customizeType)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_id, i_labelKey, i_imagePath, i_customizeType);
                // The ID is stored as given, so empty or null IDs pass through unchanged.
                this.ID = i_id;
                // The second argument is treated as a resource key here, so Label stays null on
                // entries built with this overload.
                this.LabelKey = i_labelKey;
                // A file name string goes into the object-typed ImageSource property, which is why
                // that property is object rather than ImageSource.
                this.ImageSource = i_imagePath;
                this.ControlType = i_controlType;
                this.CustomizeType = i_customizeType;
                // Each instance gets its own empty list, so adding modes to one entry never
                // affects another. This overload takes no mode list and leaves m_childList null.
                this.CanUseModeList = new List<string>();
            }
            finally
            {
                // Because this call sits in finally, the end entry is written even if the start
                // log or an assignment throws, which keeps start and end entries paired in the
                // log.
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_id">ID</param>
        /// <param name="i_label">ラベル</param>
        /// <param name="i_imageSource">アイコン画像ファイル名</param>
        /// <param name="i_controlType">コントロール タイプ</param>
        /// <param name="i_customizeType">カスタマイズ タイプ</param>
        public CDtRibbonControlData(string i_id,
                                    string i_label,
                                    ImageSource i_imageSource,
                                    DtControlType i_controlType,
                                    DtCustomizeType i_customizeType)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_id, i_label, i_imageSource, i_customizeType);
                this.ID = i_id;
                // Unlike the string-path overload, the second argument is ready-to-show text, so
                // it goes to Label and LabelKey stays null.
                this.Label = i_label;
                // The ImageSource instance is kept as is in the object-typed property.
                this.ImageSource = i_imageSource;
                this.ControlType = i_controlType;
                this.CustomizeType = i_customizeType;
                // As with the other five-argument overload, the mode list starts empty and
                // children are left for ChildList to create lazily.
                this.CanUseModeList = new List<string>();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dynamicButtonViewModel">ボタンのモデル</param>
        /// <param name="i_controlType">コントロール タイプ</param>
        /// <param name="i_customizeType">カスタマイズ タイプ</param>
        public CDtRibbonControlData(CDtRibbonDynamicControlViewModelBase i_dynamicButtonViewModel,
                                    DtControlType i_controlType,
                                    DtCustomizeType i_customizeType)
            : this(i_dynamicButtonViewModel != null ? i_dynamicButtonViewModel.Id : string.Empty,
                   i_dynamicButtonViewModel != null ? i_dynamicButtonViewModel.DisplayName : string.Empty,
                   i_dynamicButtonViewModel != null ? i_dynamicButtonViewModel.IconSmallImageSource : null,
                   i_controlType,
                   i_customizeType)
        {
            // The : this(...) call runs first, so the chained constructor's start and end log
            // entries appear before this one's start entry. A null view model still yields an
            // entry with an empty ID and label and a null icon, and that null is then stored in
            // DynamicControlViewModel.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_dynamicButtonViewModel, i_controlType, i_customizeType);
                // Keeps a reference to the model alongside the values copied out of it. Later
                // changes to the model's Id or DisplayName are not reflected in ID or Label.
                this.DynamicControlViewModel = i_dynamicButtonViewModel;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_id">ID</param>
        /// <param name="i_labelKey">リボンのラベルのキー or リソース文字列</param>
        /// <param name="i_imageData">アイコン画像の ImageSource or アイコン画像ファイル名</param>
        /// <param name="i_controlType">コントロール タイプ</param>
        /// <param name="i_customizeType">カスタマイズ タイプ</param>
        /// <param name="i_canUseModeList">このコントロールが使用できるモード リスト</param>
        /// <remarks>このデータを使用して Ribbon に追加されたリボン コントロールは、コンストラクタで指定したモード リストに属するモードで使用できます。
        /// このデータを使用して Ribbon に追加されたリボン コントロールのカスタマイズ可否の制限に使用します。</remarks>
        public CDtRibbonControlData(string i_id,
                                    string i_labelKey,
                                    object i_imageData,
                                    DtControlType i_controlType,
                                    DtCustomizeType i_customizeType,
                                    IList<string> i_canUseModeList)
        {
            // Accepts the icon as object, so either an ImageSource or a file name string can be
            // passed, and also takes the mode list that limits where the control is usable.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_id, i_labelKey, i_imageData, i_controlType, i_customizeType, i_canUseModeList);
                // Passes true, so the second argument always lands in LabelKey. Callers holding a
                // literal label need the overload that takes isLabelResourceKey.
                Initialize(i_id, true, i_labelKey, i_imageData, i_controlType, i_customizeType, i_canUseModeList);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_id">ID</param>
        /// <param name="isLabelResourceKey">追加するリソースへ参照キーが第2引数で与えられた場合は true, 直接表示する文字列が与えられた場合は false</param>
        /// <param name="i_labelKey">リボンのラベルのキー or リソース文字列</param>
        /// <param name="i_imageData">アイコン画像の ImageSource or アイコン画像ファイル名</param>
        /// <param name="i_controlType">コントロール タイプ</param>
        /// <param name="i_customizeType">カスタマイズ タイプ</param>
        /// <param name="i_canUseModeList">このコントロールが使用できるモード リスト</param>
        /// <remarks>このデータを使用して Ribbon に追加されたリボン コントロールは、コンストラクタで指定したモード リストに属するモードで使用できます。
        /// このデータを使用して Ribbon に追加されたリボン コントロールのカスタマイズ可否の制限に使用します。</remarks>
        public CDtRibbonControlData(string i_id,
                                    bool isLabelResourceKey,
                                    string i_labelKey,
                                    object i_imageData,
                                    DtControlType i_controlType,
                                    DtCustomizeType i_customizeType,
                                    IList<string> i_canUseModeList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5}", i_id, i_labelKey, i_imageData, i_controlType, i_customizeType, i_canUseModeList);
                // Same path as the overload above, except the caller chooses: with false the text
                // is stored in Label and LabelKey stays null.
                Initialize(i_id, isLabelResourceKey, i_labelKey, i_imageData, i_controlType, i_customizeType, i_canUseModeList);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_id">ID</param>
        /// <param name="i_labelKey">リボンのラベルのキー or リソース文字列</param>
        /// <param name="i_imageData">アイコン画像の ImageSource or アイコン画像ファイル名</param>
        /// <param name="i_controlType">コントロール タイプ</param>
        /// <param name="i_customizeType">カスタマイズ タイプ</param>
        /// <param name="i_canUseModeList">このコントロールが使用できるモード リスト</param>
        /// <param name="i_childControls">子コントロールのRibbonActivityManager.DtRibbonControlDataのリスト</param>
        /// <remarks>このデータを使用して Ribbon に追加されたリボン コントロールは、コンストラクタで指定したモード リストに属するモードで使用できます。
        /// このデータを使用して Ribbon に追加されたリボン コントロールのカスタマイズ可否の制限に使用します。</remarks>
        public CDtRibbonControlData(string i_id,
                                    string i_labelKey,
                                    object i_imageData,
                                    DtControlType i_controlType,
                                    DtCustomizeType i_customizeType,
                                    IList<string> i_canUseModeList,
                                    IList<CDtRibbonControlData> i_childControls)
        {
            // This is the only constructor that fills the child list. All the others leave it to
            // be created lazily by ChildList.
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_id, i_labelKey, i_imageData, i_controlType, i_customizeType, i_canUseModeList, i_childControls);
                // Copies the caller's children into a new list, so later additions to or removals
                // from the caller's list do not change ChildList, though the child entries
                // themselves are shared. A null i_childControls makes the List constructor throw
                // ArgumentNullException, and the finally block still logs the end.
                this.m_childList = new List<CDtRibbonControlData>(i_childControls);
                // Initialize sets the remaining fields and never touches m_childList, so the copy
                // made above survives.
                Initialize(i_id, true, i_labelKey, i_imageData, i_controlType, i_customizeType, i_canUseModeList);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// ラベルのキー
        /// </summary>
        public string LabelKey { get; set; }

        /// <summary>
        /// ラベル
        /// </summary>
        public string Label { get; set; }
        
        /// <summary>
        /// アイコン
        /// </summary>
        public object ImageSource { get; set; }

        /// <summary>
        /// コントロール タイプ
        /// </summary>
        public DtControlType ControlType { get; set; }

        /// <summary>
        /// カスタマイズ タイプ
        /// </summary>
        public DtCustomizeType CustomizeType { get; set; }

        /// <summary>
        /// このコントロールが使用できるモード リスト
        /// </summary>
        /// <remarks>このデータを使用して Ribbon に追加されたリボン コントロールは、コンストラクタで指定したモード リストに属するモードで使用できます。</remarks>
        public IList<string> CanUseModeList { get; private set; }

        /// <summary>
        /// ボタンのモデル
        /// </summary>
        public CDtRibbonDynamicControlViewModelBase DynamicControlViewModel { get; set; }

        /// <summary>
        /// 子コントロールのリスト(RibbonMenuItemに使用します。)
        /// </summary>
        public IList<CDtRibbonControlData> ChildList { get { if (m_childList == null) { m_childList = new List<CDtRibbonControlData>(); } return m_childList; } }

        #endregion

        #region Public Methods

        /// <summary>
        /// 文字列形式にした値を返します
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Null and empty are told apart for both label fields: a null Label prints "(null)",
            // and "" prints "(String.Empty)". The count check is needed because Aggregate throws
            // on an empty sequence; a list holding "A" and "B" prints "[A, B]". Children are
            // formatted with their own ToString, so nesting recurses to any depth, each child
            // adding its own base:[...] prefix with the type name. ImageSource and
            // DynamicControlViewModel are not included.
            return string.Format("base:[{0}], ID:{1}, ControlType:{2}, CustomizeType:{3}, Label:{4}, LabelKey:{5}, CanUseModeList:{6}, ChildList:{7}",
                                 base.ToString(),
                                 ID,
                                 ControlType,
                                 CustomizeType,
                                 Label == null ? "(null)" : string.IsNullOrEmpty(Label) ? "(String.Empty)" : Label,
                                 LabelKey == null ? "(null)" : string.IsNullOrEmpty(LabelKey) ? "(String.Empty)" : LabelKey,
                                 CanUseModeList == null ? "(null)" : CanUseModeList.Count <= 0 ? "(Count: 0)" : "[" + CanUseModeList.Aggregate((x, y) => x + ", " + y) + "]",
                                 m_childList == null ? "(null)" : m_childList.Count <= 0 ? "(Count: 0)" : "[" + m_childList.Select(x => x.ToString()).Aggregate((x, y) => x + ", " + y) + "]");
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Public even though it sits in the Internal Methods region, so it can be re-run on an
        /// existing instance. A second call overwrites ID, icon, types and mode list, but sets only
        /// one of LabelKey and Label, leaving the other with its earlier value.
        /// </summary>
        public void Initialize(string i_id,
                                      bool isLabelResourceKey,
                                      string i_ribbonLabel,
                                      object i_imageData,
                                      DtControlType i_controlType,
                                      DtCustomizeType i_customizeType,
                                      IList<string> i_canUseModeList)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                                                   "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_id, isLabelResourceKey, i_ribbonLabel, i_imageData, i_controlType, i_customizeType, i_canUseModeList);
                this.ID = i_id;
                // For example, passing true with "KEY" sets LabelKey to "KEY" and leaves Label
                // untouched. Passing false stores "KEY" in Label instead.
                if (isLabelResourceKey) { this.LabelKey = i_ribbonLabel; } else { this.Label = i_ribbonLabel; }
                this.ImageSource = i_imageData;
                this.ControlType = i_controlType;
                this.CustomizeType = i_customizeType;
                // A non-null list is stored by reference, not copied, so later changes the caller
                // makes to it show up in CanUseModeList. A null argument becomes a new empty list,
                // so readers of entries built through Initialize never see null here.
                this.CanUseModeList = i_canUseModeList == null ? new List<string>() : i_canUseModeList;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
