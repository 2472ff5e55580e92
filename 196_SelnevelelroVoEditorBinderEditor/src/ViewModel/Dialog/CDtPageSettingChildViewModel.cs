/*
 * Keeps the controls of one page-settings sub-screen in sync with the page settings of one target
 * page and writes user changes back. Subclasses register, per document attribute, a processing
 * entry in AttributeProcessList and, per "specified page only" toggle, an entry in
 * PageExceptionList naming the attributes it governs. The public Update and Initialize methods
 * fill controls from the facade with IsUpdating raised. The PropertyChanged handlers, hooked up by
 * the BeginWatch methods and removed by EndWatchChange, skip any change made while IsUpdating is
 * true. They pass only user edits to the access assistant, which adds, sets or removes page print
 * settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Common.PrintSettings;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource;
using Selnevel.elroVo.Editor.Binder.Editor.BindingSource.Items;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// ページ設定ダイアログのサブ画面のベースViewModelクラス
    /// </summary>
    public abstract class CDtPageSettingChildViewModel
        : CDtDialogViewModelBase
    {
        #region 定数(private)

        /// <summary>
        /// 例外発生時のデバッグログ出力用クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtPageSettingChildViewModel.";

        #endregion

        #region variable

        /// <summary> ページ設定アクセスアセスタント </summary>
        private IDtPageSettingChildAccessAssistant _pageSettingAccessAssistant = null;
        /// <summary> 「指定ページだけ」データのリスト </summary>
        private List<CDtPageSettingExceptionData> _pageExceptionList = null;
        /// <summary> 属性処理データリスト </summary>
        private Dictionary<DtAttribute, CDtPageSettingAttributeProcessData> _attributeProcessList = null;
        #endregion

        #region プロパティ

        /// <summary>
        /// 印刷モード
        /// </summary>
        public DtPrintMode PrintMode
        {
            get
            {
                // Read from the facade on every get and never cached, so it reflects the current
                // binder state each time it is read.
                return BinderStatusViewModel.GetFacadeAccessAgent().GetPrintMode();
            }
        }

        /// <summary>
        /// 更新中か
        /// </summary>
        protected bool IsUpdating
        {
            // True while the class itself is writing values into controls; all three
            // PropertyChanged handlers test it to ignore those changes, and each method that
            // raises it clears it again in a finally block.
            get;
            private set;
        }

        /// <summary>
        /// ページ設定アクセスアセスタント
        /// </summary>
        protected IDtPageSettingChildAccessAssistant PageSettingAccessAssistant
        {
            get
            {
                return _pageSettingAccessAssistant;
            }
        }

        /// <summary>
        /// 「指定ページだけ」のリスト
        /// </summary>
        protected IList<CDtPageSettingExceptionData> PageExceptionList
        {
            get
            {
                // Created on first access, so subclasses can add entries without setting the list
                // up first.
                if (_pageExceptionList == null)
                {
                    _pageExceptionList = new List<CDtPageSettingExceptionData>();
                }
                return _pageExceptionList;
            }
        }

        /// <summary>
        /// 属性処理データのリスト
        /// </summary>
        protected IDictionary<DtAttribute, CDtPageSettingAttributeProcessData> AttributeProcessList
        {
            get
            {
                // Created on first access; keyed by attribute, and the key is expected to match
                // the entry's Attribute, since lookups use the key while GetSupportAttribute reads
                // Attribute from the values.
                if (_attributeProcessList == null)
                {
                    _attributeProcessList = new Dictionary<DtAttribute, CDtPageSettingAttributeProcessData>();
                }
                return _attributeProcessList;
            }
        }

        #endregion

        /// <summary>
        /// 変更時処理リスト
        /// </summary>
        private Dictionary<DtWatchEventType, List<object>> m_watchEventList = new Dictionary<DtWatchEventType, List<object>>();

        #region 列挙体(private)

        /// <summary>
        /// 「指定ページだけ」の設定をできるDocumentプロパティ属性の
        /// 設定値が存在しない場合の処理のタイプ
        /// </summary>
        protected class CDtPageSettingAttributeProcessData
        {
            #region 列挙体

            /// <summary>
            /// 属性IDが「指定ページだけ」の設定なしかつ値なしの場合の設定値参照先
            /// </summary>
            public enum DtUseNoPageExceptionValue
            {
                /// <summary>設定なし</summary>
                None,
                /// <summary>章</summary>
                Chapter,
                /// <summary>ドキュメント</summary>
                Document
            }
            #endregion

            #region プロパティ

            /// <summary>
            /// 属性
            /// </summary>
            public DtAttribute Attribute
            {
                // Fixed at construction and read by GetSupportAttribute and
                // executeSetPagePrintSetting to map a control back to its attribute.
                get;
                private set;
            }

            /// <summary>
            /// バインディングソースとなるControlData
            /// </summary>
            public object BindingControlData
            {
                // Typed as object; the fallback paths tell the control kind apart by runtime type
                // (basic items, toggle button, items or decimal numeric), and any other type gets
                // no default handling.
                get;
                set;
            }

            /// <summary>
            /// バインディングソースとなるControlDataに設定値をセットする処理
            /// </summary>
            public Action<object> UpdateValueAction
            {
                // When set, UpdateValue passes the resolved value here instead of using the
                // type-based default for BindingControlData.
                get;
                set;
            }

            /// <summary>
            /// バインディングソースとなるControlDataに設定値をセットする処理
            /// リストの処理ででドキュメントの設定を反映させる場合のみ使用する
            /// </summary>
            public Action UpdateDocumentValueAction
            {
                // When set and UpdateValue gets a null value, this action alone updates the
                // control, and the normal value resolution and UpdateValueAction are skipped.
                get;
                set;
            }

            /// <summary>
            /// 「指定ページだけ」設定未使用時の取得元
            /// </summary>
            public DtUseNoPageExceptionValue UseNoPageExceptionValue
            {
                // Picks which facade getter UpdateValue uses when it gets a null value and no
                // UpdateDocumentValueAction is set: Document uses the document-inherited value,
                // Chapter the chapter-inherited value, and None the plain page value.
                get;
                set;
            }

            /// <summary>
            /// バインディングソースとなるControlDataの状態
            /// </summary>
            public Action<bool> UpdateStateAction
            {
                // When set, UpdateState passes the enabled flag here instead of setting IsEnabled
                // on the control.
                get;
                set;
            }

            /// <summary>
            /// 現在の設定値を戻す処理
            /// </summary>
            public Func<object> GetCurrentValueFunc
            {
                // When set, getCurrentValue returns its result instead of reading the control by
                // type; this value is what gets written to the page settings.
                get;
                set;
            }

            #endregion

            #region コンストラクタ

            /// <summary>
            /// 引数なしコンストラクタ
            /// </summary>
            private CDtPageSettingAttributeProcessData()
            {

            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_attribute">Document属性</param>
            public CDtPageSettingAttributeProcessData(DtAttribute i_attribute)
            {
                // Only the attribute is fixed here; the delegates and BindingControlData stay null
                // until the subclass assigns them, so each one falls back to the type-based
                // default.
                Attribute = i_attribute;
                // Defaults to Document, so unless a subclass changes it, an attribute with no
                // explicit value shows the value the page inherits from the document.
                UseNoPageExceptionValue = DtUseNoPageExceptionValue.Document;
            }

            #endregion

            #region Object overrides

            /// <summary>
            /// ToString
            /// </summary>
            /// <returns>格納している値の文字列表記</returns>
            public override string ToString()
            {
                // Lists the delegates as objects only; none of them is invoked while formatting.
                return CIwToStringFormatter.Format(
                    CultureInfo.CurrentCulture,
                    "Base", base.ToString(),
                    "Attribute", Attribute,
                    "BindingControlData", BindingControlData,
                    "UpdateValueAction", UpdateValueAction,
                    "UpdateDocumentValueAction", UpdateDocumentValueAction,
                    "UpdateStateAction", UpdateStateAction,
                    "GetCurrentValueFunc", GetCurrentValueFunc);
            }

            #endregion
        }

        /// <summary>
        /// 「指定ページだけ」の設定データ
        /// </summary>
        protected class CDtPageSettingExceptionData
        {
            #region variable

            /// <summary> 属性ID </summary>
            private List<DtAttribute> _associateAttribute = null;
            #endregion

            #region プロパティ

            /// <summary>
            /// 「指定ページだけ」のトグルボタンをバインディングするControlData
            /// </summary>
            public CDtToggleButtonControlData BindingControlData
            {
                // Set once from the constructor; executeChangePageException matches an incoming
                // sender to this entry by the ItemKey of this control.
                get;
                private set;
            }

            /// <summary>
            /// 「指定ページだけ」に紐づくDocumentの属性のリスト
            /// </summary>
            public IList<DtAttribute> AssociateAttribute
            {
                get
                {
                    // Created on first access so a subclass can add governed attributes right
                    // after construction.
                    if (_associateAttribute == null)
                    {
                        _associateAttribute = new List<DtAttribute>();
                    }
                    return _associateAttribute;
                }
            }

            #endregion

            #region コンストラクタ

            /// <summary>
            /// 引数なしコンストラクタ
            /// </summary>
            private CDtPageSettingExceptionData()
            {

            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_controlData">CDtPrintSettingsCheckControlDataのインスタンス</param>
            public CDtPageSettingExceptionData(CDtToggleButtonControlData i_controlData)
            {
                // The toggle is not null-checked here; InitializeUseExceptionAll and
                // executeChangePageException dereference it later.
                BindingControlData = i_controlData;
            }

            #endregion

            #region Object overrides

            /// <summary>
            /// ToString
            /// </summary>
            /// <returns>格納している値の文字列表記</returns>
            public override string ToString()
            {
                // Reading AssociateAttribute here creates the list if it is still null, so
                // formatting never shows it as null.
                return CIwToStringFormatter.Format(
                    CultureInfo.CurrentCulture,
                    "Base", base.ToString(),
                    "BindingControlData", BindingControlData,
                    "AssociateAttribute", AssociateAttribute);
            }

            #endregion
        }

        /// <summary>
        /// 変更時イベントのタイプ
        /// </summary>
        private enum DtWatchEventType
        {
            /// <summary>未設定</summary>
            None,
            /// <summary>チェック変更時</summary>
            ChangePageException,
            /// <summary>選択アイテム変更時</summary>
            ChangeSelectedItem,
            /// <summary>数値変更時</summary>
            DecimalNumericChangeValue,
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// 引数なしコンストラクタ
        /// </summary>
        private CDtPageSettingChildViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_accessAssistant">ページ設定アクセスアセスタント</param>
        /// <param name="i_binderStatusViewModel">ステータスViewModel</param>
        protected CDtPageSettingChildViewModel(
            IDtPageSettingChildAccessAssistant i_accessAssistant,
            CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_binderStatusViewModel)
        {
            // Starts out not updating, so the handlers act on changes until an Update or
            // Initialize method raises the flag.
            IsUpdating = false;
            _pageSettingAccessAssistant = i_accessAssistant;
        }

        #endregion

        #region Object overrides

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns>格納している値の文字列表記</returns>
        public override string ToString()
        {
            // Passes the backing fields rather than the lazy properties, so formatting neither
            // creates the lists nor hides that they are still null.
            return CIwToStringFormatter.Format(
                CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "PrintMode", PrintMode,
                "IsUpdating", IsUpdating,
                "PageSettingAccessAssistant", PageSettingAccessAssistant,
                "PageExceptionList", _pageExceptionList,
                "AttributeProcessList", _attributeProcessList);
        }

        #endregion

        #region 内部公開関数

        /// <summary>
        /// サポートしているDocumentの属性のリストを取得する
        /// </summary>
        /// <returns>サポートしているDocumentの属性のリスト</returns>
        public IReadOnlyCollection<DtAttribute> GetSupportAttribute()
        {
            // 属性リストから属性IDの抜き出しはシグネチャデザインで決められているので、1行超過を許容する
            return new System.Collections.ObjectModel.ReadOnlyCollection<DtAttribute>(AttributeProcessList.Values.Select(item => item.Attribute).ToList());
        }

        /// <summary>
        /// 「指定ページだけ」の設定の設定値の初期化処理
        /// </summary>
        public void InitializeUseExceptionAll()
        {
            // IsUpdating stays raised for the whole loop and is cleared in finally even if a
            // facade call throws, so the IsChecked writes below do not reach
            // pageExceptionPropertyChanged.
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "InitializeUseExceptionAll");
                IsUpdating = true;

                // The target page index and the table of usable attributes are fetched once and
                // shared by every toggle in the loop.
                int targetPageIndex = PageSettingAccessAssistant.GetTargetPageIndex();
                IDictionary<DtAttribute, bool> facadeUsablePageAttributes = BinderStatusViewModel.GetFacadeAccessAgent().GetUsablePageAttributes(targetPageIndex);
                foreach (CDtPageSettingExceptionData pageExceptionData in PageExceptionList)
                {
                    // 「指定ページだけ」の設定の属性ループ
                    bool existsAssociatedAttributes = false;
                    // isUsed ends up true if any governed attribute appears in the usable table
                    // with true; a false entry does not stop later attributes from being checked.
                    // Example: A maps to false and B to true, giving true. With no governed
                    // attributes both flags stay false.
                    bool isUsed = false;
                     foreach (DtAttribute attribute in pageExceptionData.AssociateAttribute)
                    {
                        // Once one governed attribute has a page value, the short-circuit skips
                        // further GetPageValue calls for this toggle.
                        if (!existsAssociatedAttributes && BinderStatusViewModel.GetFacadeAccessAgent().GetPageValue(targetPageIndex, attribute) != null)
                        {
                            // 「指定ページだけ」の設定の属性のうちひとつでも設定値を持っていた場合
                            existsAssociatedAttributes = true;
                        }
                        if (!isUsed && facadeUsablePageAttributes.ContainsKey(attribute))
                        {
                            // 「指定ページだけ」の設定の属性のうちひとつでも使用可能な場合
                            isUsed = facadeUsablePageAttributes[attribute];
                        }
                    }
                    // The toggle is checked exactly when the page already holds its own value for
                    // at least one governed attribute.
                    pageExceptionData.BindingControlData.IsChecked = existsAssociatedAttributes;
                    pageExceptionData.BindingControlData.IsEnabled = isUsed;
                }

                return;
            }
            finally
            {
                // Cleared unconditionally, so this method must not be called while another update
                // on this instance is in progress, or that update's flag would be lost.
                IsUpdating = false;
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "InitializeUseExceptionAll");
            }
        }

        /// <summary>
        /// すべての属性のトグルボタンにつける代替条項を更新する処理
        /// </summary>
        public void UpdateAlternativeAll()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "UpdateAlternativeAll");

                // 属性ループ
                foreach (DtAttribute attribute in GetSupportAttribute())
                {
                    // Works on a copy of the attribute list, so the process table can change
                    // during the loop without breaking the enumeration; each call sets and clears
                    // IsUpdating on its own.
                    UpdateAlternative(attribute);
                }

                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "UpdateAlternativeAll");
            }
        }

        /// <summary>
        /// すべての属性のコントロールに設定値を更新する処理
        /// オプション設定なしの場合ドキュメントの設定値
        /// </summary>
        public void UpdateValueAll()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "UpdateValueAll");

                // 属性ループ
                foreach (DtAttribute attribute in GetSupportAttribute())
                {
                    // Passing null makes UpdateValue resolve each value from the document, chapter
                    // or page source set for that attribute.
                    UpdateValue(attribute, null);
                }

                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "UpdateValueAll");
            }
        }

        /// <summary>
        /// 「指定ページだけ」の設定の設定値を更新する処理
        /// </summary>
        /// <param name="i_targetAttribute">変更された属性</param>
        /// <param name="i_beforeValue">変更前の値</param>
        /// <param name="i_afterValue">変更後の値</param>
        /// <returns>更新出来たか</returns>
        public bool UpdateUseException(DtAttribute i_targetAttribute, object i_beforeValue, object i_afterValue)
        {
            // Stays false when no toggle governs the attribute, telling the caller that nothing
            // was matched.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "UpdateUseException",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_targetAttribute,
                    i_beforeValue,
                    i_afterValue);

                foreach (CDtPageSettingExceptionData pageException in PageExceptionList)
                {
                    if (pageException.AssociateAttribute.Contains(i_targetAttribute))
                    {
                        // 「指定ページだけ」の設定の属性のループ
                        bool? valueState = null;
                        // Only a change between null and non-null flips the toggle. Null to 5
                        // checks it, 5 to null unchecks it, and 3 to 5 or null to null leaves
                        // valueState null and the toggle untouched.
                        if (i_beforeValue == null && i_afterValue != null)
                        {
                            valueState = true;
                        }
                        else if (i_beforeValue != null && i_afterValue == null)
                        {
                            valueState = false;
                        }
                        // IsUpdating is not raised here, so if this toggle is being watched the
                        // write goes through pageExceptionPropertyChanged, which adds or removes
                        // the page setting for every governed attribute.
                        if (valueState != null && pageException.BindingControlData.IsChecked != valueState)
                        {
                            pageException.BindingControlData.IsChecked = valueState;
                        }
                        result = true;
                        // Only the first toggle that governs the attribute is handled; the result
                        // is true for a match even if its state did not change.
                        break;
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "UpdateUseException", "Return = {0}", result);
            }
        }

        /// <summary>
        /// バインディングソースとなるControlDataの代替条項を更新する処理
        /// </summary>
        /// <param name="i_targetAttribute">変更された属性</param>
        /// <returns>更新出来たか</returns>
        public virtual bool UpdateAlternative(DtAttribute i_targetAttribute)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "UpdateAlternative",
                    "Argument1 = {0}",
                    i_targetAttribute);
                // Attributes with no processing entry are ignored and give false; registered ones
                // give true whatever the control type.
                if (AttributeProcessList.ContainsKey(i_targetAttribute))
                {
                    // Raised before the items collection is replaced, so selection changes it
                    // triggers are not written back as user edits.
                    IsUpdating = true;

                    // バインディングのControlDataのアイテムコレクションはすべての設定値用のアイテムを格納しているので、値を利用する
                    // 変更前後の値で判定せず更新する。フレームワーク側のバインディング時に「更新無しの場合は反映しない」とする
                    CDtPrintSettingsBasicItemsControlData basicItemsControlData = AttributeProcessList[i_targetAttribute].BindingControlData as CDtPrintSettingsBasicItemsControlData;
                    // Only basic-items controls carry an alternative list; for any other control
                    // type the method does nothing but still returns true.
                    if (basicItemsControlData != null)
                    {
                        // 指定属性IDの代替条項一覧を取得して、アイテムをBindingControlDataに格納する
                        int targetPageIndex = PageSettingAccessAssistant.GetTargetPageIndex();
                        // The attribute is mapped to its alternative kind, and the alternatives
                        // are then fetched for the current target page.
                        DtAlternativeKind alternativeKind = CDtPrintSettingsUtility.ConvertToAlternativeKindFromAttributeID(i_targetAttribute);
                        IList<IDtAlternativeItem> pageAlternativeList = BinderStatusViewModel.GetFacadeAccessAgent().GetPagePrintSettingsAlternative(targetPageIndex, alternativeKind);
                        // The items are refreshed even when they are unchanged; skipping unchanged
                        // values is left to the binding layer.
                        CDtPrintSettingsControlDataUtility.UpdatePrintSettingsBasicItems(basicItemsControlData, pageAlternativeList);
                    }
                    result = true;
                }
            }
            finally
            {
                // Cleared in finally, so an exception from the facade or the utility does not
                // leave the handlers muted.
                IsUpdating = false;
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "UpdateAlternative", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// バインディングソースとなるControlDataの設定値を更新する処理
        /// </summary>
        /// <param name="i_targetAttribute">変更された属性</param>
        /// <param name="i_updateValue">変更後の値</param>
        /// <returns>更新出来たか</returns>
        public virtual bool UpdateValue(DtAttribute i_targetAttribute, object i_updateValue)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "UpdateValue",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_targetAttribute,
                    i_updateValue);
                // Unregistered attributes give false and leave IsUpdating unchanged.
                if (AttributeProcessList.ContainsKey(i_targetAttribute))
                {
                    // Raised for the whole update so that selecting items or checking toggles
                    // below is not written back to the page settings.
                    IsUpdating = true;

                    bool isControlValueUpdate = true;
                    object updateValue = i_updateValue;

                    // i_updateValueが指定されていない場合(指定ページだけの無効時等)、ドキュメントから値を取得する
                    if (updateValue == null)
                    {
                        // Resolution order for a null value: UpdateDocumentValueAction if set,
                        // otherwise the getter chosen by UseNoPageExceptionValue. Example: with no
                        // document action and Chapter, the chapter-inherited page value is used.
                        Action documentUpdateAction = AttributeProcessList[i_targetAttribute].UpdateDocumentValueAction;
                        CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue updateValueSource =
                            AttributeProcessList[i_targetAttribute].UseNoPageExceptionValue;
                        // ドキュメントから値を取得する必要がある場合
                        if (documentUpdateAction != null)
                        {
                            // ドキュメントの処理でコントロールの更新も行う
                            documentUpdateAction.Invoke();
                            // The document action is expected to update the control itself, so the
                            // control step below is skipped entirely.
                            isControlValueUpdate = false;
                        }
                        else if (updateValueSource == CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Document)
                        {
                            // ドキュメントから継承したページの取得値を取得する
                            int targetPageIndex = PageSettingAccessAssistant.GetTargetPageIndex();
                            // Reached for the default Document setting.
                            updateValue = BinderStatusViewModel.GetFacadeAccessAgent().GetPageValueInheritDocumentValue(targetPageIndex, i_targetAttribute);
                        }
                        else if (updateValueSource == CDtPageSettingAttributeProcessData.DtUseNoPageExceptionValue.Chapter)
                        {
                            // 章から継承したページの取得値を取得する
                            int targetPageIndex = PageSettingAccessAssistant.GetTargetPageIndex();
                            // Reached only when a subclass set the source to Chapter.
                            updateValue = BinderStatusViewModel.GetFacadeAccessAgent().GetPageValueInheritChapterValue(targetPageIndex, i_targetAttribute);
                        }
                        else
                        {
                            // ページの取得値を取得する
                            int targetPageIndex = PageSettingAccessAssistant.GetTargetPageIndex();
                            // Reached for None, and for any other value the enum might hold.
                            updateValue = BinderStatusViewModel.GetFacadeAccessAgent().GetPageValue(targetPageIndex, i_targetAttribute);
                        }
                    }
                    // A non-null value given by the caller always reaches this step unchanged; no
                    // facade lookup is done for it.
                    if (isControlValueUpdate)
                    {
                        // 処理を用意している場合
                        Action<object> action = AttributeProcessList[i_targetAttribute].UpdateValueAction;
                        if (action != null)
                        {
                            // A custom action gets the value as is, which may still be null if the
                            // facade returned null.
                            action.Invoke(updateValue);
                        }
                        else
                        {
                            // 各種ItemsControl用のControlDataの場合
                            object control = AttributeProcessList[i_targetAttribute].BindingControlData;
                            CDtPrintSettingsBasicItemsControlData basicItemsControlData = control as CDtPrintSettingsBasicItemsControlData;
                            CDtToggleButtonControlData toggleButtonControlData = control as CDtToggleButtonControlData;
                            // Basic items are tested before toggles. The value is unboxed as an
                            // int item ID and only selects from the existing items;
                            // UpdateAlternative is what fills them.
                            if (basicItemsControlData != null)
                            {
                                // ControlDataのアイテムコレクションはすべての設定値用のアイテムを格納しているので、
                                // ページの値を利用し、コレクションからアイテムを選択状態にするだけで良い
                                CDtPrintSettingsControlDataUtility.SelectPrintSettingsBasicItem(basicItemsControlData, (int)updateValue);
                            }
                            else if (toggleButtonControlData != null)
                            {
                                // The toggle utility gets the attribute as well as the value, so
                                // it can convert the model value for that attribute.
                                CDtPrintSettingsControlDataUtility.CheckPrintSettingsToggleButton(toggleButtonControlData, i_targetAttribute, updateValue);
                            }
                        }
                    }
                    // True for any registered attribute, even when no custom action exists and the
                    // control matched neither type.
                    result = true;
                }
            }
            finally
            {
                // Cleared even if the document action, a facade call or the int unboxing throws.
                IsUpdating = false;
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "UpdateValue", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// バインディングソースとなるControlDataの状態を更新する処理
        /// </summary>
        /// <param name="i_targetAttribute">変更された属性</param>
        /// <param name="i_isValid">有効か</param>
        /// <returns>更新出来たか</returns>
        public virtual bool UpdateState(DtAttribute i_targetAttribute, bool i_isValid)
        {
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "UpdateState",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_targetAttribute,
                    i_isValid);
                // Unlike UpdateValue, IsUpdating is not raised here; only IsEnabled is changed by
                // the default path.
                if (AttributeProcessList.ContainsKey(i_targetAttribute))
                {
                    // 処理を用意している場合
                    Action<bool> action = AttributeProcessList[i_targetAttribute].UpdateStateAction;
                    if (action != null)
                    {
                        // A custom action takes over fully; the control's IsEnabled is not touched
                        // by this class.
                        action.Invoke(i_isValid);
                    }
                    else
                    {
                        // 各種ItemsControl用のControlDataの場合
                        object control = AttributeProcessList[i_targetAttribute].BindingControlData;
                        CDtItemsControlData itemsControl = control as CDtItemsControlData;
                        CDtDecimalNumericControlData decimalNumericControl = control as CDtDecimalNumericControlData;
                        // Items controls are tested before decimal numeric controls; any other
                        // type is left alone, yet the result is still true.
                        if (itemsControl != null)
                        {
                            itemsControl.IsEnabled = i_isValid;
                        }
                        else if (decimalNumericControl != null)
                        {
                            decimalNumericControl.IsEnabled = i_isValid;
                        }
                    }
                    result = true;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "UpdateState", "Return = {0}", result);
            }
            return result;
        }
        
        /// <summary>
        /// 決定ボタン等で操作することでダイアログを閉じてよく、設定が正しいかの判定に基づいて、
        /// 決定時のコンフォーム処理を行っても良いかの判定
        /// </summary>
        /// <returns>決定時のコンフォーム処理を行っても良いか</returns>
        public virtual bool IsDecision()
        {
            // The default accepts every state; subclasses override it to block confirmation when
            // their inputs are invalid.
            return true;
        }

        #endregion

        #region 内部アクション検出関数

        /// <summary>
        /// ページごと指定の変更監視処理開始
        /// </summary>
        /// <param name="i_controlData">ページごと指定のコントロールデータ</param>
        protected void BeginWatchChangePageException(CDtToggleButtonControlData i_controlData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "BeginWatchChangePageException",
                    "Argument1 = {0}",
                    i_controlData);
                // A null control is logged and rejected before any subscription or bookkeeping
                // takes place.
                if (i_controlData == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_controlData");
                    CDtDefines.Logger.LogError("{0}", exception.Message);
                    throw exception;
                }
                // Each call adds the handler once more; a control registered twice raises the
                // handler twice per change until EndWatchChange.
                i_controlData.PropertyChanged += pageExceptionPropertyChanged;

                // The list for this event type is created on first use; the control is recorded so
                // EndWatchChange can unsubscribe it.
                if (!(m_watchEventList.ContainsKey(DtWatchEventType.ChangePageException)))
                {
                    m_watchEventList[DtWatchEventType.ChangePageException] = new List<object>();
                }
                // Recorded once per call, matching the one subscription above, so EndWatchChange
                // removes exactly as many handlers as were added.
                m_watchEventList[DtWatchEventType.ChangePageException].Add(i_controlData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "BeginWatchChangePageException");
            }
        }

        /// <summary>
        /// 値変更の監視処理開始
        /// </summary>
        /// <param name="i_controlData">値変更のコントロールデータ</param>
        protected void BeginWatchChangeValue(object i_controlData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    LOG_CLASS_NAME + "BeginWatchChangeValue",
                    "Argument1 = {0}",
                    i_controlData);
                // Decimal numeric is tested before items; a null argument or any other type is
                // ignored without error and is not recorded.
                CDtDecimalNumericControlData dataTypeDecimal = i_controlData as CDtDecimalNumericControlData;
                CDtItemsControlData dataTypeItems = i_controlData as CDtItemsControlData;
                // Decimal controls are watched for Value changes and recorded under
                // DecimalNumericChangeValue.
                if (dataTypeDecimal != null)
                {
                    dataTypeDecimal.PropertyChanged += decimalNumericControlDataPropertyChanged;
                    if (!(m_watchEventList.ContainsKey(DtWatchEventType.DecimalNumericChangeValue)))
                    {
                        m_watchEventList[DtWatchEventType.DecimalNumericChangeValue] = new List<object>();
                    }
                    m_watchEventList[DtWatchEventType.DecimalNumericChangeValue].Add(dataTypeDecimal);
                }
                else if (dataTypeItems != null)
                {
                    // Items controls are watched for SelectedItem changes and recorded under
                    // ChangeSelectedItem.
                    dataTypeItems.PropertyChanged += selectedItemPropertyChanged;
                    if (!(m_watchEventList.ContainsKey(DtWatchEventType.ChangeSelectedItem)))
                    {
                        m_watchEventList[DtWatchEventType.ChangeSelectedItem] = new List<object>();
                    }
                    m_watchEventList[DtWatchEventType.ChangeSelectedItem].Add(dataTypeItems);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "BeginWatchChangeValue");
            }
        }

        /// <summary>
        /// 変更の監視処理終了
        /// </summary>
        protected void EndWatchChange()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(LOG_CLASS_NAME + "EndWatchChange");

                // 監視カウントがある場合
                if (m_watchEventList.ContainsKey(DtWatchEventType.ChangePageException))
                {
                    // Each recorded entry removes one subscription, undoing the Begin calls one
                    // for one.
                    foreach (CDtToggleButtonControlData controlData in m_watchEventList[DtWatchEventType.ChangePageException])
                    {
                        controlData.PropertyChanged -= pageExceptionPropertyChanged;
                    }
                }
                if (m_watchEventList.ContainsKey(DtWatchEventType.DecimalNumericChangeValue))
                {
                    foreach (CDtDecimalNumericControlData controlData in m_watchEventList[DtWatchEventType.DecimalNumericChangeValue])
                    {
                        controlData.PropertyChanged -= decimalNumericControlDataPropertyChanged;
                    }
                }
                if (m_watchEventList.ContainsKey(DtWatchEventType.ChangeSelectedItem))
                {
                    foreach (CDtItemsControlData controlData in m_watchEventList[DtWatchEventType.ChangeSelectedItem])
                    {
                        controlData.PropertyChanged -= selectedItemPropertyChanged;
                    }
                }

                // Cleared after unsubscribing, so watching can begin again from an empty set of
                // records.
                m_watchEventList.Clear();
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(LOG_CLASS_NAME + "EndWatchChange");
            }
        }

        /// <summary>
        /// 「指定ページだけ」のチェック状態が変わった時の処理
        /// </summary>
        /// <param name="i_sender">変更プロパティの送信オブジェクト</param>
        /// <param name="i_e">PropertyChangedイベントハンドラのデータ</param>
        private void pageExceptionPropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            // Changes made while IsUpdating is true come from this class's own updates and are not
            // written back.
            if (!IsUpdating)
            {
                string propertyName = i_e.PropertyName;
                switch (propertyName)
                {
                    case "IsChecked":
                        // Only IsChecked matters; other property notifications from the toggle are
                        // ignored.
                        executeChangePageException(i_sender);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// CDtPrintSettingsDecimalNumericControlData.Valueが変更された時の処理
        /// </summary>
        /// <param name="i_sender">値変更のコントロールデータオブジェクト</param>
        /// <param name="i_e">PropertyChangedイベントハンドラのデータ</param>
        private void decimalNumericControlDataPropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            if (!IsUpdating)
            {
                string propertyName = i_e.PropertyName;
                switch (propertyName)
                {
                    case "Value":
                        // Only Value changes are written to the page settings.
                        executeSetPagePrintSetting(i_sender);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// CDtItemsControlData.SelectedItemが変更された時の処理
        /// </summary>
        /// <param name="i_sender">選択アイテム変更のコントロールデータオブジェクト</param>
        /// <param name="i_e">PropertyChangedイベントハンドラのデータ</param>
        private void selectedItemPropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            if (!IsUpdating)
            {
                string propertyName = i_e.PropertyName;
                switch (propertyName)
                {
                    case "SelectedItem":
                        // Only SelectedItem changes are written to the page settings.
                        executeSetPagePrintSetting(i_sender);
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

        #region 内部処理

        /// <summary>
        /// 指定ページだけ処理の実行
        /// </summary>
        /// <param name="i_controlData">実行の元になったコントロールデータオブジェクト</param>
        private void executeChangePageException(object i_controlData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".executeChangePageException",
                    "Argument1 = {0}",
                    i_controlData);

                // A sender that is not a toggle, or a toggle whose ItemKey matches no entry,
                // changes nothing.
                CDtToggleButtonControlData toggleButtonData = i_controlData as CDtToggleButtonControlData;
                if (toggleButtonData != null)
                {
                    foreach (CDtPageSettingExceptionData pageExceptionData in PageExceptionList)
                    {
                        // The sender is matched by ItemKey rather than by reference; only the
                        // first matching entry is handled.
                        if (pageExceptionData.BindingControlData.ItemKey.Equals(toggleButtonData.ItemKey))
                        {
                            // Compared with true, so both false and null take the remove branch.
                            if (pageExceptionData.BindingControlData.IsChecked == true)
                            {
                                // ページ設定値追加
                                IDictionary<DtAttribute, object> attributeValueList = getCurrentAttributeValueList(pageExceptionData.AssociateAttribute);
                                // Turning the toggle on stores the current control value of every
                                // governed attribute as page-specific settings in a single call.
                                PageSettingAccessAssistant.SetPagePrintSetting(attributeValueList);
                            }
                            else
                            {
                                // ページ設定値削除
                                PageSettingAccessAssistant.RemovePagePrintSetting(pageExceptionData.AssociateAttribute);
                            }
                            // Stops after the matching entry, so a second toggle with the same
                            // ItemKey is never processed.
                            break;
                        }
                    }
                }
                return;
            }
            catch (Exception exception)
            {
                // Out-of-memory and restore-impossible exceptions are logged and rethrown; every
                // other exception is logged, shown to the user and swallowed so the dialog stays
                // open.
                if (exception is OutOfMemoryException ||
                    exception is CDtRestoreImpossibleException)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    throw;
                }
                CDtDefines.Logger.LogErrorException(exception);
                PageSettingAccessAssistant.ShowCommonExeptionErrorMessage(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".executeChangePageException");
            }
        }

        /// <summary>
        /// ページ設定値の設定処理
        /// </summary>
        /// <param name="i_controlData">実行の元になったコントロールデータオブジェクト</param>
        private void executeSetPagePrintSetting(object i_controlData)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    LOG_CLASS_NAME + ".executeSetPagePrintSetting",
                    "Argument1 = {0}",
                    i_controlData);

                // ControlDataから属性の取得
                CDtPageSettingAttributeProcessData setting = null;
                // Items controls are matched by ItemKey, and decimal numeric controls by Equals on
                // their binding objects.
                CDtItemsControlData itemsControlData = i_controlData as CDtItemsControlData;
                CDtDecimalNumericControlData numericData = i_controlData as CDtDecimalNumericControlData;
                if (itemsControlData != null)
                {
                    // Only entries whose binding is an items control are compared; the first entry
                    // with the same ItemKey wins.
                    foreach (CDtPageSettingAttributeProcessData item in AttributeProcessList.Values)
                    {
                        CDtItemsControlData control = item.BindingControlData as CDtItemsControlData;
                        if (control != null)
                        {
                            if (control.ItemKey.Equals(itemsControlData.ItemKey))
                            {
                                setting = item;
                                break;
                            }
                        }
                    }
                }
                else if (numericData != null)
                {
                    // The first entry whose BindingControlData equals the sender is chosen; the
                    // query stays lazy until Any and First run it.
                    IEnumerable<CDtPageSettingAttributeProcessData> settingList =
                        AttributeProcessList.Values.Where(data => data.BindingControlData.Equals(numericData));
                    if (settingList.Any())
                    {
                        setting = settingList.First();
                    }
                }

                // 属性があれば値を設定する
                if (setting != null)
                {
                    // コントロールから値の取得
                    DtAttribute attribute = setting.Attribute;
                    // The value is read back from the control through getCurrentValue, not from
                    // the event, so a custom GetCurrentValueFunc can reshape it.
                    object currentValue = getCurrentValue(attribute);

                    // 印刷設定値設定
                    PageSettingAccessAssistant.SetPagePrintSetting(attribute, currentValue);
                }
                return;
            }
            catch (Exception exception)
            {
                // Same policy as executeChangePageException: two exception types propagate, and
                // any other is logged and reported to the user.
                if (exception is OutOfMemoryException ||
                    exception is CDtRestoreImpossibleException)
                {
                    CDtDefines.Logger.LogErrorException(exception);
                    throw;
                }
                CDtDefines.Logger.LogErrorException(exception);
                PageSettingAccessAssistant.ShowCommonExeptionErrorMessage(exception);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(LOG_CLASS_NAME + ".executeSetPagePrintSetting");
            }
        }

        /// <summary>
        /// 属性リストから現在の値のディクショナリを取得する
        /// </summary>
        /// <param name="i_attributeList">属性のリスト</param>
        /// <returns>属性IDのView項目</returns>
        private IDictionary<DtAttribute, object> getCurrentAttributeValueList(IList<DtAttribute> i_attributeList)
        {
            // Unregistered attributes are included with a null value; a repeated attribute in the
            // list makes Dictionary.Add throw ArgumentException.
            Dictionary<DtAttribute, object> attributeValueList = new Dictionary<DtAttribute, object>();
            foreach (DtAttribute attribute in i_attributeList)
            {
                object value = getCurrentValue(attribute);
                // Each value comes from getCurrentValue, so custom getters and type defaults apply
                // per attribute.
                attributeValueList.Add(attribute, value);
            }
            return attributeValueList;
        }

        /// <summary>
        /// 引数で渡された属性のView項目の現在の値を取得する
        /// </summary>
        /// <param name="i_attribute">View属性</param>
        /// <returns>引数属性IDのView項目</returns>
        private object getCurrentValue(DtAttribute i_attribute)
        {
            // Stays null for an unregistered attribute or a control of a type not handled below.
            object result = null;

            // 属性処理情報が存在しない場合null
            if (AttributeProcessList.ContainsKey(i_attribute))
            {
                // 値取得処理が指定されている場合
                Func<object> getCurrentValueAction = AttributeProcessList[i_attribute].GetCurrentValueFunc;
                // A custom getter takes priority over reading the control by type.
                if (getCurrentValueAction != null)
                {
                    result = getCurrentValueAction.Invoke();
                }
                else
                {
                    object control = AttributeProcessList[i_attribute].BindingControlData;
                    CDtPrintSettingsBasicItemsControlData basicItemsControlData = control as CDtPrintSettingsBasicItemsControlData;
                    CDtToggleButtonControlData toggleButtonControlData = control as CDtToggleButtonControlData;
                    CDtDecimalNumericControlData decimalNumericControlData = control as CDtDecimalNumericControlData;
                    // Checked in order: basic items give the selected item's ID, toggles give
                    // their selection converted to the model value for the attribute, and decimal
                    // numerics give Value.
                    if (basicItemsControlData != null)
                    {
                        // 各種ItemsControl用のControlDataの場合
                        result = basicItemsControlData.SelectedItem.ID;
                    }
                    else if (toggleButtonControlData != null)
                    {
                        // 各種トグルボタン用のControlDataの場合
                        result = CDtPrintSettingsControlDataUtility.ConvertPrintSettingsValueTypeToModel(i_attribute, toggleButtonControlData.SelectedItem);
                    }
                    else if (decimalNumericControlData != null)
                    {
                        // 数値コントロールの場合
                        result = decimalNumericControlData.Value;
                    }
                }
            }
            return result;
        }

        #endregion
    }
}
