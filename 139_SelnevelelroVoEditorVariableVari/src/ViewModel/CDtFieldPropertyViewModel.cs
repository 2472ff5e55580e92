/*
 * Holds the editable properties of one field in the variable editor and splits them across five
 * child view models: decoration, text, arrangement, image and size/position, all created once in
 * the constructor and exposed read-only. Values come in from four sources: another instance of
 * this class, a UI field view model (copied outright or merged from several), the default
 * settings, or a library field property. Each loader fills the decoration and size/position
 * children for every kind, but touches text and arrangement only for text fields and the image
 * child only for image fields. The field name is edited through a text box whose Enter key and
 * focus-loss commands both lead into one commit step, and IsSameProperty compares two instances
 * with the same kind split. Every logged method wraps its body in try/finally, so the
 * end-of-function log line is written on early returns and on exceptions too.
 */
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// フィールドプロパティ　ビューモデルクラス
    /// </summary>
    public class CDtFieldPropertyViewModel : CDtViewModelBase
    {
        #region Member

        /// <summary>
        /// フィールド名
        /// </summary>
        private string m_fieldName;

        /// <summary>
        /// フィールドプロパティ :: フィールド装飾ビューモデルメンバ
        /// </summary>
        private CDtFieldPropertyDecorationViewModel m_fieldPropertyDecorationViewModel;

        /// <summary>
        /// フィールドプロパティ :: 文字列フィールドビューモデルメンバ
        /// </summary>
        private CDtFieldPropertyTextViewModel m_fieldPropertyTextViewModel;

        /// <summary>
        /// フィールドプロパティ :: 文字整列ビューモデルメンバ
        /// </summary>
        private CDtFieldPropertyArrangementViewModel m_fieldPropertyArrangementViewModel;

        /// <summary>
        /// フィールドプロパティ :: 背景フィールドビューモデルメンバ
        /// </summary>
        private CDtFieldPropertyImageViewModel m_fieldPropertyImageViewModel;

        /// <summary>
        /// サイズ･位置ビューモデルメンバ
        /// </summary>
        private CDtFieldPropertySizePositionViewModel m_fieldPropertySizePositionViewModel;

        /// <summary>
        /// 共通部品　：　KeyDown
        /// </summary>
        private CDtIntegrateRelayCommand _keyDownCommand;

        /// <summary>
        /// 共通部品　：　LostFocus
        /// </summary>
        private CDtIntegrateRelayCommand _lostFocusCommand;
        #endregion

        #region Property
        /// <summary>
        /// プロパティ :: 値設定判断
        /// </summary>
        public bool IsValidChange { get; set; }

        /// <summary>
        /// プロパティ :: フィールド名
        /// </summary>
        public string FieldName
        {
            get { return m_fieldName; }
            set
            {
                // The comparison is ordinal string equality, so assigning the same text again
                // raises no notification, while null and an empty string count as different values
                // and switching between them does notify.
                if (m_fieldName != value)
                {
                    m_fieldName = value;
                    // The notification names the property by the literal string "FieldName", so
                    // renaming the property means changing this string as well, or bound controls
                    // stop updating.
                    base.NotifyPropertyChanged("FieldName");
                }
            }
        }

        /// <summary>
        /// プロパティ :: フィールド装飾ビューモデルメンバ
        /// </summary>
        public CDtFieldPropertyDecorationViewModel FieldPropertyDecorationViewModel
        {
            get
            {
                // The child view models are assigned only in the constructor and never replaced,
                // so bindings to these getters keep the same instance for the life of this object,
                // and every loader below updates the children in place.
                return m_fieldPropertyDecorationViewModel;
            }
        }

        /// <summary>
        /// プロパティ :: 文字列フィールドビューモデルメンバ
        /// </summary>
        public CDtFieldPropertyTextViewModel FieldPropertyTextViewModel
        {
            get
            {
                return m_fieldPropertyTextViewModel;
            }
        }

        /// <summary>
        /// プロパティ :: 文字整列ビューモデルメンバ
        /// </summary>
        public CDtFieldPropertyArrangementViewModel FieldPropertyArrangementViewModel
        {
            get
            {
                return m_fieldPropertyArrangementViewModel;
            }
        }

        /// <summary>
        /// プロパティ :: 背景フィールドビューモデルメンバ
        /// </summary>
        public CDtFieldPropertyImageViewModel FieldPropertyImageViewModel
        {
            get
            {
                return m_fieldPropertyImageViewModel;
            }
        }

        /// <summary>
        /// プロパティ :: サイズ･位置ビューモデルメンバ
        /// </summary>
        public CDtFieldPropertySizePositionViewModel FieldPropertySizePositionViewModel
        {
            get
            {
                return m_fieldPropertySizePositionViewModel;
            }
        }

        /// <summary>
        /// フィールド名 :: KeyDown
        /// </summary>
        public ICommand KeyDownCommand
        {
            get
            {
                // The command is created on the first read, and the same instance is returned on
                // every later read, so repeated binding reads share one command.
                if (_keyDownCommand == null)
                {
                    _keyDownCommand = new CDtIntegrateRelayCommand(keyDownExecute, false);
                }

                return _keyDownCommand;
            }
        }

        /// <summary>
        /// キーを押したイベント
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void keyDownExecute(Object parameter)
        {
            try
            {
                // The logged name is built as declaring type plus '.' plus method name, for
                // example CDtFieldPropertyViewModel.keyDownExecute, followed by the command
                // parameter. The matching end log sits in the finally block.
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // The command receives no key information, so the current keyboard state is
                // queried instead. The handler runs on every key press but commits the name only
                // while Return, the same WPF key value as Enter, is down, and any other key leaves
                // FieldName unchanged.
                if (Keyboard.IsKeyDown(Key.Return))
                {
                    this.decideFieldNameValue(parameter);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールド名 :: LostFocus
        /// </summary>
        public ICommand LostFocusCommand
        {
            get
            {
                // Created on first read, like KeyDownCommand, and reused afterwards.
                if (_lostFocusCommand == null)
                {
                    _lostFocusCommand = new CDtIntegrateRelayCommand(lostFocusExecute, false);
                }

                return _lostFocusCommand;
            }
        }

        /// <summary>
        /// テキストボックスからフォーカスが離れた時のイベント
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void lostFocusExecute(Object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", parameter);

                // Losing focus commits with no key check, so text that was typed and then left by
                // clicking elsewhere still becomes the field name. If Enter already committed the
                // same text, the setter's equality check makes this second commit change nothing.
                this.decideFieldNameValue(parameter);
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion

        #region Public method

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtFieldPropertyViewModel()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // IsValidChange is false only while the five child view models are being built,
                // and becomes true once all of them exist.
                IsValidChange = false;

                // サブVMインスタンス化
                m_fieldPropertyDecorationViewModel = new CDtFieldPropertyDecorationViewModel();

                m_fieldPropertyTextViewModel = new CDtFieldPropertyTextViewModel();

                m_fieldPropertyImageViewModel = new CDtFieldPropertyImageViewModel();

                m_fieldPropertyArrangementViewModel = new CDtFieldPropertyArrangementViewModel();

                m_fieldPropertySizePositionViewModel = new CDtFieldPropertySizePositionViewModel();

                IsValidChange = true;
             }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドプロパティビューモデル :: ビューモデル情報設定ハンドル
        /// </summary>
        /// <param name="i_vm">設定するビューモデル</param>
        /// <param name="i_kind">フィールド種別</param>
        internal void SetFieldPropertyVMProperty(CDtFieldPropertyViewModel i_vm,
                                                DtFieldKind i_kind)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_vm, i_kind);

                // There is no null check, so i_vm must be non-null because its FieldName is read
                // first. The name goes through the property setter, so a differing name raises a
                // notification.
                this.FieldName = i_vm.FieldName;

                // The private fields of i_vm are reachable because it is the same class.
                // Decoration and size/position are copied for every kind.
                this.m_fieldPropertyDecorationViewModel.SetFieldPropertyDecorationVMProperty(i_vm.m_fieldPropertyDecorationViewModel);

                this.m_fieldPropertySizePositionViewModel.SetFieldPropertySizePositionVMProperty(i_vm.m_fieldPropertySizePositionViewModel);

                // Only the children that match i_kind are copied. For Text the image child keeps
                // whatever it held before, and for Image the text and arrangement children keep
                // theirs. For any other kind, only the name, decoration and size/position are
                // copied.
                if (i_kind == DtFieldKind.Text)
                {
                    this.m_fieldPropertyTextViewModel.SetFieldPropertyTextVMProperty(i_vm.m_fieldPropertyTextViewModel);

                    this.m_fieldPropertyArrangementViewModel.SetFieldPropertyArrangementVMProperty(i_vm.m_fieldPropertyArrangementViewModel);
                }
                else if (i_kind == DtFieldKind.Image)
                {
                    this.m_fieldPropertyImageViewModel.SetFieldPropertyImageVMProperty(i_vm.m_fieldPropertyImageViewModel);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// サブViewModel :: サブViewModelのプロパティメンバを更新
        /// </summary>
        internal void NotifyAllPropertyChanged()
        {
            // Decoration, arrangement and text children re-raise all their notifications, in that
            // order. The image child is notified for ImageFolderPath alone, and neither the
            // size/position child nor FieldName is re-notified here.
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);

                // フィールド設定Viewmodelのプロパティ更新
                this.FieldPropertyDecorationViewModel.NotifyAllPropertyChanged();

                // 文字列設定Viewmodelのプロパティ更新
                this.FieldPropertyArrangementViewModel.NotifyAllPropertyChanged();

                // 文字列設定ViewModel更新
                this.FieldPropertyTextViewModel.NotifyAllPropertyChanged();

                // 画像フィールド設定ViewModel更新
                this.FieldPropertyImageViewModel.UpdatePropertyNotify("ImageFolderPath");
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドプロパティ :: デフォルトプロパティ設定処理
        /// </summary>
        /// <param name="i_kind">デフォルトプロパティを設定したいフィールドの種類</param>
        public void SetDefaultFieldProperty(DtFieldKind i_kind)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_kind);

                CDtFieldPositionSetting position = null;
                // Any kind other than Text, not only Image, takes the image-field position
                // defaults. The decoration defaults that follow are applied for every kind.
                if (i_kind == DtFieldKind.Text)
                {
                    // The defaults are read from CDtDefaultSetting.DefaultProperty on each call,
                    // so whatever it holds at that moment is what gets applied.
                    position = CDtDefaultSetting.DefaultProperty.TextFieldPositionSetting;

                }
                else
                {
                    position = CDtDefaultSetting.DefaultProperty.ImageFieldPositionSetting;
                }

                // フィールド情報設定
                this.FieldPropertySizePositionViewModel.SetFieldPositionSetting(position);

                // 文字の回転、反転値設定
                this.FieldPropertyDecorationViewModel.SetFieldDecorationSetting(CDtDefaultSetting.DefaultProperty.FieldDecorationSetting);

                // 文字情報設定
                switch (i_kind)
                {
                    case DtFieldKind.Text:
                        //　文字の配置設定
                        this.FieldPropertyArrangementViewModel.SetTextPositionSetting(CDtDefaultSetting.DefaultProperty.TextPositionSetting);

                        //　文字設定
                        this.FieldPropertyTextViewModel.SetTextFontSetting(CDtDefaultSetting.DefaultProperty.TextFontSetting);
                        // ExistSelectText is set only in the Text branch, after the font defaults,
                        // so an image field leaves this flag as it was.
                        this.FieldPropertyTextViewModel.ExistSelectText = true;
                        break;
                    case DtFieldKind.Image:
                        // 画像設定
                        this.FieldPropertyImageViewModel.SetImageSetting(CDtDefaultSetting.DefaultProperty.ImageSetting);
                        break;
                    // Other kinds receive only the position and decoration defaults.
                    default:
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドプロパティ :: CDtUIFieldViewModelを利用してフィールドプロパティ情報設定
        /// </summary>
        /// <param name="i_uiFieldVM">設定に使用したいCDtUIFieldViewModelインスタンス</param>
        public void SetFieldPropertyFromFieldViewModel(CDtUIFieldViewModel i_uiFieldVM)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_uiFieldVM);

                // nullチェック
                if (i_uiFieldVM == null)
                {
                    // A null source leaves every value unchanged, and the finally block still
                    // writes the end log.
                    return;
                }

                // The name is assigned through FieldName, so a changed name raises the FieldName
                // change notification here and a bound name box shows the new text.
                this.FieldName = i_uiFieldVM.FieldName;

                this.m_fieldPropertyDecorationViewModel.SetFieldPropertyDecorationVMProperty(i_uiFieldVM.FieldPropertyDecorationViewModel);

                this.m_fieldPropertySizePositionViewModel.SetFieldPropertySizePositionVMProperty(i_uiFieldVM.FieldPropertySizePositionViewModel);

                // FieldKind chooses the cast, so it must agree with the runtime type. A Text kind
                // on an object that is not a CDtUITextFieldViewModel makes the as-cast yield null,
                // and the next call then throws NullReferenceException.
                switch (i_uiFieldVM.FieldKind)
                {
                    case DtFieldKind.Text:
                        CDtUITextFieldViewModel textfield = i_uiFieldVM as CDtUITextFieldViewModel;
                        this.m_fieldPropertyTextViewModel.SetFieldPropertyTextVMProperty(textfield.FieldPropertyTextViewModel);

                        this.m_fieldPropertyArrangementViewModel.SetFieldPropertyArrangementVMProperty(textfield.FieldPropertyArrangementViewModel);
                        break;
                    case DtFieldKind.Image:
                        // As in the text case, an Image kind on an object that is not a
                        // CDtUIImageFieldViewModel leaves imagefield null, and the next call
                        // throws.
                        CDtUIImageFieldViewModel imagefield = i_uiFieldVM as CDtUIImageFieldViewModel;
                        this.m_fieldPropertyImageViewModel.SetFieldPropertyImageVMProperty(imagefield.FieldPropertyImageViewModel);
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドプロパティ :: CDtUIFieldViewModelを複数併用してフィールドプロパティ情報設定
        /// </summary>
        /// <param name="i_uiFieldVM">設定に使用したいCDtUIFieldViewModelインスタンス</param>
        public void MergeFromFieldViewModel(CDtUIFieldViewModel i_uiFieldVM)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_uiFieldVM);

                // nullチェック
                if (i_uiFieldVM == null)
                {
                    return;
                }

                // フィールド名だけ最初に ''で埋める
                this.m_fieldName = string.Empty;

                // フィールド設定
                this.m_fieldPropertyDecorationViewModel.MergeVM(i_uiFieldVM.FieldPropertyDecorationViewModel);


                // Only decoration and the kind-specific children are merged here. FieldName stays
                // empty and the size/position child keeps its values. How differing values are
                // combined is decided inside each child's MergeVM.
                switch (i_uiFieldVM.FieldKind)
                {
                    case DtFieldKind.Text:
                        // These casts need the same agreement between FieldKind and runtime type
                        // as in SetFieldPropertyFromFieldViewModel, or the merge call throws on a
                        // null reference.
                        CDtUITextFieldViewModel textfield = i_uiFieldVM as CDtUITextFieldViewModel;
                        this.m_fieldPropertyTextViewModel.MergeVM(textfield.FieldPropertyTextViewModel);

                        this.m_fieldPropertyArrangementViewModel.MergeVM(textfield.FieldPropertyArrangementViewModel);
                        break;
                    case DtFieldKind.Image:
                        CDtUIImageFieldViewModel imagefield = i_uiFieldVM as CDtUIImageFieldViewModel;
                        this.m_fieldPropertyImageViewModel.MergeVM(imagefield.FieldPropertyImageViewModel);
                        break;
                    default:
                        break;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// フィールドプロパティ :: フィールドライブラリ参照したフィールドプロパティ値更新
        /// </summary>
        /// <param name="i_fieldProperty">フィールドの情報</param>
        public void SetFieldPropertyFromLibrary(CDtFieldProperty i_fieldProperty)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_fieldProperty);

                // nullチェック
                if (i_fieldProperty == null)
                {
                    return;
                }

                // フィールドの文字列･背景位置分け
                this.m_fieldPropertyDecorationViewModel.SetFieldDecorationSetting(i_fieldProperty.FieldDecorationSetting);
                // Decoration and position come from the library entry for every property type.
                this.m_fieldPropertySizePositionViewModel.SetFieldPositionSetting(i_fieldProperty.FieldPositionSetting);


                // The branch follows the runtime type of i_fieldProperty, not a kind value. A text
                // property applies only its text position setting, so the font child and FieldName
                // keep their current values. A property of neither subtype updates only decoration
                // and position.
                if (i_fieldProperty is CDtTextFieldProperty)
                {
                    CDtTextFieldProperty textFieldProperty = i_fieldProperty as CDtTextFieldProperty;

                    // 文字配置設定
                    this.m_fieldPropertyArrangementViewModel.SetTextPositionSetting(textFieldProperty.TextPositionSetting);
                }
                else if (i_fieldProperty is CDtImageFieldProperty)
                {
                    CDtImageFieldProperty imageFieldProperty = i_fieldProperty as CDtImageFieldProperty;

                    // 画像設定
                    this.m_fieldPropertyImageViewModel.SetImageSetting(imageFieldProperty.ImageSetting);
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 引数で渡したFieldPropertyViewModelオブジェクトが自身と同値オブジェクトかをチェックする
        /// </summary>
        /// <param name="i_property">チェックするインスタンス</param>
        /// <param name="i_kind">フィールド種別</param>
        internal bool IsSameProperty(CDtFieldPropertyViewModel i_property, DtFieldKind i_kind)
        {
            // result starts as false and is the value the finally block logs, so both early exits
            // below log Return = False.
            Boolean result = false;
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_property, i_kind);

                // A null argument counts as not the same. After that, name, decoration and
                // size/position must all match for every kind before any kind-specific child is
                // compared. The name test is ordinal, so null and an empty string differ.
                if (i_property == null)
                {
                    return result;
                }

                // フィールド名　/ サイズ位置　/ 装飾の比較
                if (this.FieldName != i_property.FieldName ||
                    !this.FieldPropertyDecorationViewModel.IsSameProperty(i_property.FieldPropertyDecorationViewModel) ||
                    !this.FieldPropertySizePositionViewModel.IsSameProperty(i_property.FieldPropertySizePositionViewModel))
                {
                    return result;
                }

                // 文字　/ 配置　/ 背景　比較
                if (i_kind == DtFieldKind.Text)
                {
                    // Example: two text fields with equal name, decoration, size, font and
                    // arrangement but different image settings compare as the same, because the
                    // image child is ignored for Text. For Image, the text and arrangement
                    // children are ignored in the same way.
                    if (this.FieldPropertyTextViewModel.IsSameProperty(i_property.FieldPropertyTextViewModel) &&
                        this.FieldPropertyArrangementViewModel.IsSameProperty(i_property.FieldPropertyArrangementViewModel))
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else if (i_kind == DtFieldKind.Image)
                {
                    if (this.FieldPropertyImageViewModel.IsSameProperty(i_property.FieldPropertyImageViewModel))
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    // For kinds other than Text and Image, the common checks alone decide, so
                    // reaching this point gives true.
                    result = true;
                }

                // The return value is taken before the finally block runs, and because the finally
                // block only logs, the logged Return is the value the caller receives.
                return result;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + '.' + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Enterキーを押した場合とテキストボックスからフォーカスを離した場合値を決める
        /// </summary>
        /// <param name="parameter">発生元テキストボックス情報</param>
        private void decideFieldNameValue(Object parameter)
        {
            // A parameter that is not a TextBox, including null, is ignored, and FieldName keeps
            // its value.
            TextBox senderBox = parameter as TextBox;
            if (senderBox == null)
            {
                return;
            }

            // Assigning through the property means a repeated commit of unchanged text, such as
            // Enter followed by losing focus, raises only one notification.
            this.FieldName = senderBox.Text;
        }
        #endregion
    }
}
