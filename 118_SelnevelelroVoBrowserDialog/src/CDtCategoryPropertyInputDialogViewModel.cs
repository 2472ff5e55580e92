/*
 * Backs the category and property input dialog: from a category's extension properties and an
 * optional list of initial values, it builds the CDtCategoryIndexData pane that the view binds
 * through PropertyPaneData. The dialog mode sets the rules. Edit and Modify skip the
 * required-property checks, and Modify instead demands at least one filled value. A field is
 * checked when it loses focus, and every field is checked again when OK is pressed. Both paths go
 * through CDtPropertyCommandUtility, which gets UpdateItemProperty and ResetItemProperty of this
 * instance as callbacks, and both skip values that equal their extension display name. The pane
 * and the checker are created only when the category has restriction data, so callers must allow
 * for a null PropertyPaneData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 分類・属性入力ダイアログで共有される ViewModel です。
    /// </summary>
    public class CDtCategoryPropertyInputDialogViewModel : CDtViewModelBase, IDtCategoryPropertyInputDialogViewModel, IDisposable
    {

        // private
        #region private fields

        /// <summary>
        /// Constructorで与えられたプロパティ情報
        /// </summary>
        private IList<CDtItemProperty> m_initItemProperties;

        /// <summary>
        /// 分類属性入力ダイアログの利用用途
        /// </summary>
        private DtCategoryPropertyInputDialogMode m_categoryPropertyInputDialogMode;

        /// <summary>
        /// 分類属性入力ＶｉｅｗのViewModelです。
        /// </summary>
        private CDtCategoryIndexData m_propertyPaneData;

        /// <summary>
        /// ウィンドウが閉じられたかどうか
        /// </summary>
        private Boolean m_isWindowClose;

        /// <summary>
        /// プロパティ　ローストフォーカスコマンド
        /// </summary>
        private ICommand m_propertyLostFocusCommand;

        /// <summary>
        /// ウィンドウクローズ直前
        /// </summary>
        private ICommand m_closingCommand;

        /// <summary>
        /// ウィンドウクローズ後
        /// </summary>
        private ICommand m_closedCommand;

        #endregion private fields

        #region properties
        /// <summary>
        /// 必須属性の入力チェックを行うかどうか
        /// </summary>
        private Boolean CanRequiredPropertyInputCheck
        {
            get
            {
                // Edit and Modify turn the required check off, and every other mode turns it on.
                // Modify has its own at-least-one-value rule in CheckExecuteOkButton.
                // createFileCategoryIndexData also reads this flag to relax Boolean nullability.
                if (this.m_categoryPropertyInputDialogMode.Equals(DtCategoryPropertyInputDialogMode.Edit)
                 || this.m_categoryPropertyInputDialogMode.Equals(DtCategoryPropertyInputDialogMode.Modify))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// ダイアログの親ウィンドウを取得・設定します。
        /// </summary>
        public Window DialogWindow { get; set; }

        /// <summary>
        /// 分類を取得・設定します (by Constructor)
        /// </summary>
        public CDtCategory Category { get; private set; }

        /// <summary>
        /// いわゆる属性編集かどうか
        /// </summary>
        public Boolean IsEditProperty { get; private set; }

        /// <summary>
        /// プロパティ制約解析タスク、チェックの依頼窓口
        /// </summary>
        public CDtPropertyDataChecker PropertyDataChecker { get; private set; }

        /// <summary>
        /// 属性入力ペーンのデータを取得・設定します。
        /// </summary>
        public CDtCategoryIndexData PropertyPaneData
        {
            get
            {
                return m_propertyPaneData;
            }
            set
            {
                // Only in edit-property mode, and only when both the old pane and the new pane
                // exist, is the edit state carried over to the replacement: the old-edit flag, the
                // edit id, the auto-update flag and the shown-message flag. This way, swapping the
                // pane does not reset that state. The constructor's first assignment has no old
                // pane, so nothing is copied then.
                if (IsEditProperty)
                {
                    if (value != null && m_propertyPaneData != null)
                    {
                        value.IsOldEditMode = m_propertyPaneData.IsOldEditMode;
                        value.EditId = m_propertyPaneData.EditId;

                        value.IsAutoUpdate = m_propertyPaneData.IsAutoUpdate;

                        // フォーカス移動時のメッセージ表示状況の引継ぎ
                        value.IsShownMessageWithCheck = m_propertyPaneData.IsShownMessageWithCheck;
                    }
                }

                // The field is replaced and the view is notified even when the new value is null
                // or the same instance.
                m_propertyPaneData = value;
                NotifyPropertyChanged("PropertyPaneData");
            }
        }

        /// <summary>
        /// ウィンドウが終了したかどうか
        /// </summary>
        public Boolean IsWindowClose
        {
            get
            {
                return m_isWindowClose;
            }
            set
            {
                // Notifies only on an actual change, so setting the same value twice raises at
                // most one event.
                if (m_isWindowClose != value)
                {
                    m_isWindowClose = value;
                    NotifyPropertyChanged("IsWindowClose");
                }
            }
        }

        /// <summary>
        /// プロパティ　ローストフォーカスコマンド
        /// </summary>
        public ICommand PropertyLostFocusCommand
        {
            get
            {
                // Created on the first read and reused afterwards. Dispose clears the field, so a
                // later read would build a new command.
                if (m_propertyLostFocusCommand == null)
                {
                    m_propertyLostFocusCommand = new CDtRelayCommand(
                        new Action<Object>(this.propertyLostFocus));
                }
                return m_propertyLostFocusCommand;
            }
        }

        /// <summary>
        /// プロパティ　ローストフォーカスイベントハンドラ
        /// </summary>
        /// <param name="param"></param>
        private void propertyLostFocus(Object param)
        {
            // The command parameter is expected to be the property id. A parameter that is not a
            // string becomes null and is passed on as null.
            String item = param as String;
            // A property whose value equals its extension display name (see
            // isInputRuntimeVariable) is not validated or written back here.
            if (isInputRuntimeVariable(m_propertyPaneData.GetItemProperty(item)))
            {
                return;
            }
            // Otherwise the shared utility checks the value with PropertyDataChecker. It receives
            // UpdateItemProperty and ResetItemProperty as the callbacks for writing the value into
            // the pane or resetting it.
            CDtPropertyCommandUtility.CheckAndRefrectPropertyValue(
                item,
                this.UpdateItemProperty, this.ResetItemProperty,
                this.PropertyDataChecker,
                this.DialogWindow,
                this.m_propertyPaneData);
        }


        /// <summary>
        /// ウィンドウクローズ直前
        /// </summary>
        public ICommand ClosingCommand
        {
            get
            {
                if (m_closingCommand == null)
                {
                    m_closingCommand = new CDtRelayCommand(
                        new Action<Object>(this.executeClosing));
                }
                return m_closingCommand;
            }
        }

        /// <summary>
        /// ウィンドウクローズ直前 
        /// </summary>
        /// <param name="i_param"></param>
        private void executeClosing(Object i_param)
        {
        }

        /// <summary>
        /// ウィンドウクローズ後
        /// </summary>
        public ICommand ClosedCommand
        {
            get
            {
                if (m_closedCommand == null)
                {
                    m_closedCommand = new CDtRelayCommand(
                        new Action<Object>(this.executeClosed));
                }
                return m_closedCommand;
            }
        }

        /// <summary>
        /// ウィンドウクローズ後
        /// </summary>
        /// <param name="i_param"></param>
        private void executeClosed(Object i_param)
        {
            // Writes the field directly, so no IsWindowClose change notification is raised on this
            // path.
            this.m_isWindowClose = true;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// 初期化し、新しいインスタンスを生成します。
        /// </summary>
        /// <param name="i_category">子アイテムの登録先分類
        /// <para>登録先分類</para>
        /// </param>
        /// <param name="i_initItemProperties">初期登録設定属性</param>
        /// <param name="i_categoryPropertyInputDialogMode">編集モード</param>
        [CLSCompliant(false)]
        public CDtCategoryPropertyInputDialogViewModel(CDtCategory i_category,
            IList<CDtItemProperty> i_initItemProperties,
            DtCategoryPropertyInputDialogMode i_categoryPropertyInputDialogMode)
        {
            // 省メモリ化
            if (i_initItemProperties != null && i_initItemProperties.Count > 0)
            {
                // Only a non-empty list is kept. A null or empty list leaves the field null, which
                // getPropertyValue and getPropertyExtensionInfo treat as having no initial values.
                this.m_initItemProperties = i_initItemProperties;
            }
            this.m_categoryPropertyInputDialogMode = i_categoryPropertyInputDialogMode;

            this.Category = i_category;
            if (this.Category != null && this.Category.RestrictData != null)
            {
                // Everything in this block needs restriction data. Without a category or
                // RestrictData, IsEditProperty stays false and PropertyDataChecker and
                // PropertyPaneData stay null. The checker's own empty-required check is switched
                // off because CheckExecuteOkButton handles required properties by mode.
                this.IsEditProperty = true;
                // プロパティ制約解析タスク経由でチェックさせる
                this.PropertyDataChecker = new CDtPropertyDataChecker(this.Category.RestrictData);

                // 必須属性無効化
                this.PropertyDataChecker.DoRequiredPropertyEmptyCheck = false;

                // PropertyPaneArraがnullの場合があるので、呼び出し元では、
                // プロパティ時pnenの空チェックを行うようにする
                this.PropertyPaneData = this.createFileCategoryIndexData();
            }
        }
        #endregion Constructor

        /// <summary>
        /// 分類・属性入力ダイアログで入力された属性情報を取得します。
        /// 編集モード・変更モードでは入力された属性の一覧を、それ以外では更新された属性の一覧を返します。
        /// </summary>
        /// <returns>入力された属性情報</returns>
        [CLSCompliant(false)]
        public IList<CDtItemProperty> GetInputProperties()
        {
            IList<CDtItemProperty> properties = null;
            // Edit and Modify read the pane's input list, and other modes read its update list.
            // PropertyPaneData must be non-null here, which holds only when the constructor found
            // restriction data.
            if (this.m_categoryPropertyInputDialogMode.Equals(DtCategoryPropertyInputDialogMode.Edit)
             || this.m_categoryPropertyInputDialogMode.Equals(DtCategoryPropertyInputDialogMode.Modify))
            {
                properties = this.PropertyPaneData.GetInputPropertiesList();
            }
            else
            {
                properties = this.PropertyPaneData.GetUpdatePropertiesList();
            }
            return properties;
        }

        /// <summary>
        /// 属性値を初期値に戻します。
        /// </summary>
        /// <param name="i_propertyId">戻す対象の属性のID</param>
        public void ResetItemProperty(String i_propertyId)
        {
            // A null or empty id throws here, whereas UpdateItemProperty simply returns on null.
            if (String.IsNullOrEmpty(i_propertyId))
            {
                throw new ArgumentException("i_propertyId is null");
            }

            // The value is reset only if the id is among the pane's updated properties, and only
            // for the first match. The change notification below is raised whether or not anything
            // was reset.
            IList<CDtItemProperty> properties = this.m_propertyPaneData.GetUpdatedPropertiesList();
            foreach (CDtItemProperty itemProperty in properties)
            {
                if (i_propertyId.Equals(itemProperty.Item))
                {
                    this.m_propertyPaneData.ResetItemPropertyValue(itemProperty.Item);
                    break;
                }
            }
            NotifyPropertyChanged("PropertyPaneData");
        }

        /// <summary>
        /// PermitForChangeItemPropertyDataDictionaryにItemPropertyValueを反映します。
        /// </summary>
        /// <param name="i_propertyId">反映したい属性のID</param>
        /// <param name="i_value">反映したい属性値</param>
        public void UpdateItemProperty(String i_propertyId, Object i_value)
        {
            // Only a null id is ignored here. An empty id just finds no match.
            if (i_propertyId == null)
            {
                return;
            }
            // Ids missing from the pane's updated list are ignored. Unlike ResetItemProperty, no
            // PropertyPaneData notification is raised.
            foreach (CDtItemProperty item in this.m_propertyPaneData.GetUpdatedPropertiesList())
            {
                if (i_propertyId.Equals(item.Item))
                {
                    this.PropertyPaneData.UpdateItemPropertyValue(i_propertyId, i_value);
                    break;
                }
            }
        }

        /// <summary>
        /// OKボタン押下時に、入力された属性値が妥当かどうかをチェックします。
        /// </summary>
        /// <returns>チェックの判定結果</returns>
        public CDtResultData CheckExecuteOkButton()
        {
            // The checks run in a fixed order and the first failure returns. The order is: missing
            // pane, required properties (modes other than Edit and Modify), Modify's
            // at-least-one-value rule, then per-property validation. Each error carries a message
            // built from a distinct error-code property. DetailData names the offending property
            // where one is known.
            CDtResultData returnValue = new CDtResultData();

            //編集アイテムが空の場合はエラー
            if (this.PropertyPaneData == null)
            {
                returnValue.Result = DtResultType.Error;
                returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0365", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("001") });
                return returnValue;
            }

            //アイテムにプロパティが登録されていない場合はチェック不要なので成功とする
            if (this.PropertyPaneData.ItemPropertyDataDictionary == null ||
               this.PropertyPaneData.ItemPropertyDataDictionary.Count == 0)
            {
                // A null or empty dictionary leaves nothing to validate, so OK succeeds even in
                // Modify mode.
                returnValue.Result = DtResultType.Success;
                return returnValue;
            }

            // Fetched once and shared by the required check, the Modify check and the final
            // validation loop.
            IList<CDtItemProperty> properties = this.PropertyPaneData.GetInputPropertiesList();

            if (this.CanRequiredPropertyInputCheck)
            {
                foreach (String item in this.PropertyPaneData.ItemPropertyDataDictionary.Keys)
                {
                    CDtItemPropertyInfo itemPropertyInfo = this.PropertyPaneData.ItemPropertyDataDictionary[item];
                    // For each required property, the input list must be non-empty, must contain
                    // the entry with the same id, and that entry must hold a value according to
                    // HasItemPropertyValue. Each of the three failures uses a different error
                    // code.
                    if (itemPropertyInfo.ItemProperty.IsRequired)
                    {
                        // 必須属性未入力時のエラー表示
                        if (properties == null || properties.Count == 0)
                        {
                            returnValue.Result = DtResultType.Error;
                            returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0365", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("011") });
                            return returnValue;
                        }

                        // 必須属性のプロパティのIDと、入力欄のプロパティのIDを照合する
                        CDtItemProperty itemPropertySingle = properties.SingleOrDefault(x => x.Item == itemPropertyInfo.ItemProperty.Item);
                        if (itemPropertySingle == null)
                        {
                            returnValue.Result = DtResultType.Error;
                            returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0365", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("021") });
                            return returnValue;
                        }
                        if (!HasItemPropertyValue(itemPropertySingle))
                        {
                            // 必須属性の値が未入力
                            returnValue.DetailData = itemPropertySingle.Item;
                            returnValue.Result = DtResultType.Error;
                            returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_FLV_0365", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("031") });
                            return returnValue;
                        }
                    }
                }
            }

            // In Modify mode, OK fails if the input list is empty or if no entry has a value. For
            // example, three inputs that are all null or whitespace-only strings produce the
            // second error.
            if (this.m_categoryPropertyInputDialogMode.Equals(DtCategoryPropertyInputDialogMode.Modify))
            {
                if (properties == null || properties.Count == 0)
                {
                    returnValue.Result = DtResultType.Error;
                    returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_OTB_0187", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("041") });
                    return returnValue;
                }
                bool can_egitable = false;
                foreach (CDtItemProperty item in properties)
                {
                    if (HasItemPropertyValue(item))
                    {
                        can_egitable = true;
                        break;
                    }
                }
                // 変更する属性が登録がないとき
                if (!can_egitable)
                {
                    returnValue.Result = DtResultType.Error;
                    returnValue.ErrorMessageData = CDtMessageDataCommon.CreateBrowserMessageData(null, "MG_OTB_0187", new object[] { CDtBrowserErrorCodeManager.Instance.GetProperty("051") });
                    return returnValue;
                }
            }
            // Every input that is not a runtime variable is validated and written back through the
            // same utility as on lost focus, here with an extra false argument. The first
            // rejection returns ReInputError with that property's id in DetailData.
            if (properties != null)
            {
                foreach (CDtItemProperty item in properties)
                {
                    if (!isInputRuntimeVariable(item))
                    {
                        if (!CDtPropertyCommandUtility.CheckAndRefrectPropertyValue(
                            item.Item,
                            this.UpdateItemProperty, this.ResetItemProperty,
                            this.PropertyDataChecker,
                            this.DialogWindow,
                            false,
                            this.m_propertyPaneData))
                        {
                            returnValue.DetailData = item.Item;
                            returnValue.Result = DtResultType.ReInputError;

                            // フォーカス移動時にメッセージ表示の場合は、メッセージ表示をクリア
                            if (this.m_propertyPaneData.IsShownMessageWithCheck)
                            {
                                this.m_propertyPaneData.IsShownMessageWithCheck = false;
                            }
                            return returnValue;
                        }
                    }
                }
            }
            // Reached only when every applicable check passed or was skipped.
            returnValue.Result = DtResultType.Success;
            return returnValue;

        }
        /// <summary>
        /// 個々のプロパティが利用者に入力されたかどうかを判定＜staticメソッド＞します。
        /// </summary>
        /// <param name="i_itemProperty"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public static bool HasItemPropertyValue(CDtItemProperty i_itemProperty)
        {
            // A null property or a null Value counts as not entered. Content is inspected only for
            // String-format properties: an empty string, or one left blank after
            // CDtBrowserCheckUtility trims white space and newlines, counts as not entered. Any
            // non-null value of another format counts as entered, for example false for a Boolean.
            if (i_itemProperty == null)
            {
                return false;
            }
            if (i_itemProperty.Value == null)
            {
                return false;
            }
            if (typeof(String).Equals(i_itemProperty.Format))
            {
                String value = i_itemProperty.Value as String;
                if (String.IsNullOrEmpty(value))
                {
                    return false;
                }

                if (CDtBrowserCheckUtility.IsEmptyTrimWhiteSpaceAndNewLine(value))
                {
                    return false;
                }
            }
            return true;
        }

        #region internal methods

        /// <summary>
        /// 分類からプロパティ入力ペーンのビューモデルを作成します。
        /// </summary>
        private CDtCategoryIndexData createFileCategoryIndexData()
        {
            // A missing or disconnected category gives an empty pane, with CanEdit and the
            // locations left at their defaults.
            if (this.Category == null || !this.Category.IsConnected)
            {
                return new CDtCategoryIndexData();
            }

            CDtCategoryIndexData categoryIndexData = new CDtCategoryIndexData();
            foreach (CDtItemProperty property in this.Category.ExtensionProperties)
            {
                // When annotations are disabled, the two annotation properties are dropped. The id
                // comparison ignores case.
                if (this.Category.IsDisableAnnotation
                        && (property.Item.Equals("Selnevel.elroVo.Annotation", StringComparison.OrdinalIgnoreCase)
                            || property.Item.Equals("Selnevel.elroVo.HasAnnotation", StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }

                // Only properties that are visible, user-editable and have the LIBRARY bit set in
                // Owner get an input row. The bit test also passes when Owner combines LIBRARY
                // with other flags.
                if (property.IsVisible
                        && property.IsUserEditable
                        && ((int)property.Owner & (int)DtPropertyOwner.LIBRARY) == (int)DtPropertyOwner.LIBRARY)
                {
                    // 無い場合Nullが入る
                    object currentPropertyValue = this.getPropertyValue(property);
                    // 拡張プロパティが有する属性表示名は、属性制約情報インターフェースの属性では必要ないので＜論理エンジン側の気持ちになって＞
                    // 拡張プロパティでなくアイテムプロパティに拡張情報を付加して、属性入力ペーンのビューモデルに登録する

                    CDtItemProperty itemProperty = new CDtItemProperty(property.Item, property.Format, currentPropertyValue,
                        property.CanonicalName, property.DisplayName,
                        property.IsRequired, property.IsVisible, property.ItemProprtyTypeELROVO,
                        property.IsSearchable, property.IsUserEditable, property.IsSystemEditable);
                    // Like the value, the extension info comes from the matching initial property,
                    // or is null when there is none.
                    CDtItemPropertyExtensionInfo itemPropertyExtensionInfo = this.getPropertyExtensionInfo(property);
                    itemProperty.ExtensionInfo = itemPropertyExtensionInfo;

                    // 分類・属性入力ダイアログに、属性ビューを追加
                    categoryIndexData.AddPropertyItemData(itemProperty, DtDisplayItemType.PROPERTY, true);

                    // In Edit and Modify modes, a required non-nullable Boolean is registered as
                    // nullable in the pane's sub-parameters. The property definition itself is not
                    // changed.
                    Boolean isBooleanNullable = property.IsBooleanNullable;
                    // この引数は、属性ビューに影響を与えないのはもちろん、外部インターフェースによるPermitForChange...ディクショナリには影響を与えない。
                    if (!this.CanRequiredPropertyInputCheck && property.IsRequired && property.Format.Equals(typeof(Boolean)) && !property.IsBooleanNullable)
                    {
                        isBooleanNullable = true;
                    }
                    categoryIndexData.UpdateItemPropertySubParameter(property.Item, property.ChoiceItems, property.DateOnly,
                        property.TextType, property.Owner, property.MaxLength, property.MaxValue, property.MinValue, property.DecimalCount, isBooleanNullable,
                        property.DefaultValue);
                }
            }
            // The parent, root and library root locations all point at the category's address.
            categoryIndexData.CanEdit = true;
            categoryIndexData.ParentLocation = this.Category.Address;
            categoryIndexData.RootLocation = this.Category.Address;
            categoryIndexData.RootLibraryLocation = this.Category.Address;
            return categoryIndexData;
        }

        /// <summary>
        /// 登録時に与えられたプロパティ情報を探索し、新規登録・属性変更のときのみ初期値を設定します
        /// </summary>
        /// <param name="property">対象のCDtItemPropertyインスタンス</param>
        /// <returns>ｘ.ItemID==property.Itemとなったなら、データの値を返します。</returns>
        private Object getPropertyValue(CDtItemProperty property)
        {
            // Looks up the initial property with the same id. No initial list, no match or more
            // than one match all give null, because every exception from Single is caught.
            Object returnObject = null;
            try
            {
                if (property != null && this.m_initItemProperties != null)
                {
                    returnObject = this.m_initItemProperties.Single(x => x.Item == property.Item).Value;
                }
            }
            catch (Exception)
            {
                returnObject = null;
            }
            return returnObject;
        }

        /// <summary>
        /// 登録時に与えられたプロパティ情報を探索し、ExtensionInfoを返します。
        /// デザイン制約の点から、属性制約情報のCDtPropertyRestictData(CDtCategory.ExtensionPropertyはここ）を持たない属性も、返す。
        /// PropertyDataChecker・PropertyDataPaneのCDtItemProperty・空欄の場合の属性画面自体の表示に関わる。
        /// </summary>
        /// <param name="property">対象のCDtItemPropertyインスタンス</param>
        /// <returns>ｘ.ItemID==property.Itemとなったなら、情報を返します。
        /// (日本語も含めて、一致した属性制約情報が無い場合は、CDtItemPropertyExtensionInfo.CanonicalName.isnullかもしれない)
        /// (CDtPropertyRestrictData.RestrictDataDictionaryに属性情報が登録されていないときも、nullが入力されたり、valueをnullでなく空文字列に変換するかもしれない</returns>
        private CDtItemPropertyExtensionInfo getPropertyExtensionInfo(CDtItemProperty property)
        {
            // Same lookup as getPropertyValue, but only InvalidOperationException is caught, which
            // Single throws for zero or several matches.
            CDtItemPropertyExtensionInfo returnItemPropertyExtensionInfo = null;
            try
            {
                if (property != null && this.m_initItemProperties != null)
                {
                    returnItemPropertyExtensionInfo = this.m_initItemProperties.Single(x => x.Item == property.Item).ExtensionInfo;
                }
            }
            catch (InvalidOperationException)
            {
                returnItemPropertyExtensionInfo = null;
            }
            return returnItemPropertyExtensionInfo;
        }

        /// <summary>
        /// RuntimeVariableについて<see cref="CDtItemProperty"/>かどうかを判定します。
        /// </summary>
        /// <param name="itemProperty"><see cref="CDtItemProperty"/></param>
        /// <returns>RuntimeVariableに該当するならtrue、そうでないならfalse</returns>
        private static bool isInputRuntimeVariable(CDtItemProperty itemProperty)
        {
            // A Value that is not a string is compared as null, so it matches only when
            // DisplayName is also null. The comparison is ordinal and therefore case-sensitive.
            // itemProperty itself must be non-null.
            return itemProperty.ExtensionInfo != null                   /* ExtensionInfoが設定されていて */
                && string.CompareOrdinal(itemProperty.Value as string,  /* 値がStringで */
                          itemProperty.ExtensionInfo.DisplayName) == 0; /* 表示名と同じ(==Runtime Varibaleと同じ)である*/
        }

        #endregion internal methods

        #region IDisposable Support
        /// <summary>
        /// 重複する呼び出しを検索するには
        /// </summary>
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // Guarded by disposedValue, so repeated calls do nothing. Disposing only drops the
            // lost-focus command reference, and a call with disposing set to false only sets the
            // flag.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (m_propertyLostFocusCommand != null)
                    {
                        this.m_propertyLostFocusCommand = null;
                    }
                }

                disposedValue = true;
            }
        }
        /// <summary>
        /// このコードは、破棄可能なパターンを正しく実装できるように追加されました。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion


    }
}
