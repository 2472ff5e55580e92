/*
 * Backs the header and footer page of the Bates No. settings dialog. It works on its own clone of
 * the format data and builds one detail view model for the header and one for the footer. Only the
 * current one is shown, and its left, center and right texts are mirrored into a shared preview
 * view model. Initialize must run after construction and before any command, Terminate or
 * GetFormatData, because all of them use the children and the preview it creates. Font, position
 * and page-number edits go through the extension and are stored only when not cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.CommonUI.MVVMToolKit;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// Bates No. 設定ダイアログのファイル設定画面 ViewModel
    /// </summary>
    internal class CDtBatesNumberFormatViewModel : CDtViewModelBase
    {
        #region 定数
        /// <summary>
        /// ログ出力に使用する、クラス名
        /// </summary>
        private const string LOG_CLASS_NAME = nameof(CDtBatesNumberFormatViewModel) + ".";
        #endregion

        #region メンバ
        /// <summary>
        /// 設定内容データ
        /// </summary>
        private CDtBatesNumberFormatData m_formatData;
        /// <summary>
        /// 設定画面から操作する拡張処理
        /// </summary>
        private IDtBatesNumberFormatExtension m_formatExtension;

        /// <summary>
        /// 編集対象ごとの表示 ViewModel コレクション
        /// </summary>
        private Dictionary<DtBatesNumberFormatMode, CDtBatesNumberFormatDetailViewModel> m_childViewModel;

        /// <summary>
        /// Bates No. のファイル名操作方法
        /// </summary>
        private DtBatesNumberFileNameWay m_batesNumberFileNameWay;

        /// <summary>
        /// 編集対象
        /// </summary>
        private DtBatesNumberFormatMode _mode;
        /// <summary>
        /// 表示している設定画面の ViewModel
        /// </summary>
        private CDtBatesNumberFormatDetailViewModel _currentViewModel;
        /// <summary>
        /// プレビュー画面の ViewModel
        /// </summary>
        private CDtBatesNumberHeaderFooterPreveiwViewModel _previewViewModel;
        /// <summary>
        /// 何れかのページ番号を設定しているかを保持する
        /// </summary>
        private bool _hasPageNumber;
        /// <summary>
        /// 設定変更操作を可能とするかを保持する
        /// </summary>
        private bool _canChangeSetting;
        /// <summary>
        /// 設定変更操作の結果、ダイアログを終了するかを保持する
        /// </summary>
        private bool _endSetting;
        #endregion

        #region プロパティ
        /// <summary>
        /// 編集対象
        /// </summary>
        public DtBatesNumberFormatMode Mode
        {
            get { return _mode; }
            set
            {
                // The setter raises PropertyChanged only on an actual change, so selecting the
                // mode that is already current sends no notification. The other properties here
                // follow the same pattern.
                if (_mode != value)
                {
                    _mode = value;
                    notifyPropertyChanged(nameof(Mode));
                }
            }
        }

        /// <summary>
        /// 表示している設定画面の ViewModel
        /// </summary>
        public CDtBatesNumberFormatDetailViewModel CurrentViewModel
        {
            get { return _currentViewModel; }
            set
            {
                // This is a reference comparison, so assigning the same child view model again
                // does not notify the view.
                if (_currentViewModel != value)
                {
                    _currentViewModel = value;
                    notifyPropertyChanged(nameof(CurrentViewModel));
                }
            }
        }

        /// <summary>
        /// プレビュー画面 ViewModel
        /// </summary>
        public CDtBatesNumberHeaderFooterPreveiwViewModel PreviewViewModel
        {
            get { return _previewViewModel; }
            set
            {
                if (_previewViewModel != value)
                {
                    _previewViewModel = value;
                    notifyPropertyChanged(nameof(PreviewViewModel));
                }
            }
        }

        /// <summary>
        /// 何れかのページ番号を設定しているかを保持する
        /// </summary>
        public bool HasPageNumber
        {
            get { return _hasPageNumber; }
            set
            {
                // The value is the OR of both children's flags, set in Initialize and recomputed
                // in currentViewModelPropertyChanged. It stays true while either the header or the
                // footer has a page number.
                if (_hasPageNumber != value)
                {
                    _hasPageNumber = value;
                    notifyPropertyChanged(nameof(HasPageNumber));
                }
            }
        }

        /// <summary>
        /// 設定変更操作を可能とするかを保持する
        /// </summary>
        public bool CanChangeSetting
        {
            get { return _canChangeSetting; }
            set
            {
                // True when at least one of the header or footer has text. It is derived in
                // Initialize and in currentViewModelPropertyChanged, never set from outside this
                // class in the shown code.
                if (_canChangeSetting != value)
                {
                    _canChangeSetting = value;
                    notifyPropertyChanged(nameof(CanChangeSetting));
                }
            }
        }

        /// <summary>
        /// 設定変更操作の結果、ダイアログを終了するかを保持する
        /// </summary>
        public bool EndSetting
        {
            get { return _endSetting; }
            set
            {
                // Only executeChangeSetting sets this, and it only ever sets true. Nothing in this
                // class sets it back to false.
                if (_endSetting != value)
                {
                    _endSetting = value;
                    notifyPropertyChanged(nameof(EndSetting));
                }
            }
        }
        #endregion

        #region コマンド
        /// <summary>
        /// ヘッダー設定画面へ切り替えるコマンド
        /// </summary>
        private System.Windows.Input.ICommand _headerSettingCommand;
        /// <summary>
        /// ヘッダー設定画面へ切り替えるコマンド
        /// </summary>
        public System.Windows.Input.ICommand HeaderSettingCommand
        {
            get
            {
                // The relay command is created on the first get and cached, so every binding read
                // returns the same instance. The other command properties below work the same way.
                if (_headerSettingCommand == null)
                {
                    // The header button goes straight to changeFormatMode with Header.
                    _headerSettingCommand = new CDtIntegrateRelayCommand(this.executeHeaderSetting);
                }

                return _headerSettingCommand;
            }
        }

        /// <summary>
        /// フッター設定画面へ切り替えるコマンド
        /// </summary>
        private System.Windows.Input.ICommand _footerSettingCommand;
        /// <summary>
        /// フッター設定画面へ切り替えるコマンド
        /// </summary>
        public System.Windows.Input.ICommand FooterSettingCommand
        {
            get
            {
                if (_footerSettingCommand == null)
                {
                    // The footer button goes straight to changeFormatMode with Footer.
                    _footerSettingCommand = new CDtIntegrateRelayCommand(this.executeFooterSetting);
                }

                return _footerSettingCommand;
            }
        }


        /// <summary>
        /// フォント設定コマンド
        /// </summary>
        private System.Windows.Input.ICommand _fontSettingCommand;
        /// <summary>
        /// フォント設定コマンド
        /// </summary>
        public System.Windows.Input.ICommand FontSettingCommand
        {
            get
            {
                if (_fontSettingCommand == null)
                {
                    // Runs executeFontSetting, which hands a clone of the font to the extension.
                    _fontSettingCommand = new CDtIntegrateRelayCommand(this.executeFontSetting);
                }

                return _fontSettingCommand;
            }
        }

        /// <summary>
        /// 位置設定コマンド
        /// </summary>
        private System.Windows.Input.ICommand _positionSettingCommand;
        /// <summary>
        /// 位置設定コマンド
        /// </summary>
        public System.Windows.Input.ICommand PositionSettingCommand
        {
            get
            {
                if (_positionSettingCommand == null)
                {
                    // Runs executePositionSetting, which hands a clone of the position to the
                    // extension.
                    _positionSettingCommand = new CDtIntegrateRelayCommand(this.executePositionSetting);
                }

                return _positionSettingCommand;
            }
        }

        /// <summary>
        /// ページ番号設定コマンド
        /// </summary>
        private System.Windows.Input.ICommand _pageNumberSettingCommand;
        /// <summary>
        /// ページ番号設定コマンド
        /// </summary>
        public System.Windows.Input.ICommand PageNumberSettingCommand
        {
            get
            {
                if (_pageNumberSettingCommand == null)
                {
                    // Runs executePageNumberSetting, which refreshes the preview texts when the
                    // result is accepted.
                    _pageNumberSettingCommand = new CDtIntegrateRelayCommand(this.executePageNumberSetting);
                }

                return _pageNumberSettingCommand;
            }
        }

        /// <summary>
        /// 通しページ設定コマンド
        /// </summary>
        private System.Windows.Input.ICommand _changeSettingCommand;
        /// <summary>
        /// 通しページ設定コマンド
        /// </summary>
        public System.Windows.Input.ICommand ChangeSettingCommand
        {
            get
            {
                if (_changeSettingCommand == null)
                {
                    // Runs executeChangeSetting, which may show a warning first and then sets
                    // EndSetting.
                    _changeSettingCommand = new CDtIntegrateRelayCommand(this.executeChangeSetting);
                }

                return _changeSettingCommand;
            }
        }
        #endregion

        #region コンストラクタ，デストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtBatesNumberFormatViewModel()
        {
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_formatData">設定内容データ(ディープコピーされて参照される)</param>
        /// <param name="i_formatExtension">設定画面から操作する拡張処理</param>
        /// <param name="i_batesNumberFileNameWay">Bates No. のファイル名操作方法</param>
        /// <exception cref="ArgumentNullException">i_formatData は null にできません</exception>
        /// <exception cref="ArgumentNullException">i_formatExtension は null にできません</exception>
        public CDtBatesNumberFormatViewModel(CDtBatesNumberFormatData i_formatData, IDtBatesNumberFormatExtension i_formatExtension, DtBatesNumberFileNameWay i_batesNumberFileNameWay)
            : this()
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(".ctor");

            try
            {
                // The second argument logs only the parameter name, not the extension instance.
                CDtDefines.Logger.LogFunctionStart(funcName, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_formatData, nameof(i_formatExtension), i_batesNumberFileNameWay);

                // Both null checks run before any field is assigned, so a rejected call leaves no
                // partially filled state.
                if (i_formatData == null)
                {
                    throw new ArgumentNullException(nameof(i_formatData));
                }
                if (i_formatExtension == null)
                {
                    throw new ArgumentNullException(nameof(i_formatExtension));
                }

                // The view model keeps a clone, so edits made in the dialog do not reach the
                // caller's object. The caller gets the edited data only through GetFormatData,
                // which returns another clone.
                m_formatData = i_formatData.Clone();
                m_formatExtension = i_formatExtension;

                m_batesNumberFileNameWay = i_batesNumberFileNameWay;
            }
            finally
            {
                // This sits in finally so the end entry is logged even when an
                // ArgumentNullException was thrown above.
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// 設定されている値から文字列を生成して返してください。
        /// </summary>
        /// <returns>設定されている値の文字列</returns>
        public override string ToString()
        {
            // Intended for log output. It does not include m_formatData or the child dictionary.
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base", base.ToString(),
                "Mode", Mode,
                "CurrentViewModel", CurrentViewModel,
                "PreviewViewModel", PreviewViewModel,
                "HasPageNumber", HasPageNumber,
                "CanChangeSetting", CanChangeSetting,
                "EndSetting", EndSetting);
        }

        /// <summary>
        /// 設定ダイアログ表示に必要な初期化処理
        /// </summary>
        public void Initialize()
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(Initialize));

            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(funcName);

                // These two flags are ORed across both children. For example, if the header has
                // text but no page number and the footer has a page number but no text, hasText
                // ends true and hasPageNumber ends true.
                bool hasText = false;
                bool hasPageNumber = false;

                // 入力内容を監視する ViewModel を生成する
                m_childViewModel = new Dictionary<DtBatesNumberFormatMode, CDtBatesNumberFormatDetailViewModel>();

                // ヘッダー入力内容監視 ViewModel を生成して初期化する
                CDtBatesNumberFormatDetailViewModel header = new CDtBatesNumberFormatDetailViewModel(m_formatData.HeaderData, m_formatExtension);
                // The child must be initialized before its HasText and HasPageNumber are read.
                header.Initialize();
                hasText |= header.HasText;
                hasPageNumber |= header.HasPageNumber;

                // ヘッダー入力内容監視 ViewModel をコレクションに追加する
                m_childViewModel.Add(DtBatesNumberFormatMode.Header, header);


                // フッター入力内容監視 ViewModel を生成して初期化する
                CDtBatesNumberFormatDetailViewModel footer = new CDtBatesNumberFormatDetailViewModel(m_formatData.FooterData, m_formatExtension);
                // The footer child is built the same way and shares the same extension instance as
                // the header.
                footer.Initialize();
                hasText |= footer.HasText;
                hasPageNumber |= footer.HasPageNumber;

                // フッター入力内容監視 ViewModel をコレクションに追加する
                m_childViewModel.Add(DtBatesNumberFormatMode.Footer, footer);


                // These are set only after both children exist so they reflect header and footer
                // together. The preview is created next and must exist before changeFormatMode,
                // which writes its Mode and texts; position and font are pushed last.
                CanChangeSetting = hasText;
                HasPageNumber = hasPageNumber;

                // プレビュー用の ViewModel を生成する
                PreviewViewModel = new CDtBatesNumberHeaderFooterPreveiwViewModel();

                // 初期値で設定画面に設定する
                this.changeFormatMode(DtBatesNumberFormatMode.Header);

                // 位置などを設定する
                this.updatePreviewPosition();
                // フォントを設定する
                this.updatePreviewFont();
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// 設定ダイアログ終了処理
        /// </summary>
        public void Terminate()
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(Terminate));

            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(funcName);

                // Loops over every child, not just the current one, so the handlers come off
                // whichever child is attached. If Initialize has not run, m_childViewModel is
                // null.
                foreach (var viewModel in m_childViewModel.Values)
                {
                    viewModel.PropertyChanged -= this.currentViewModelPropertyChanged;
                    viewModel.TextChanged -= this.currentViewModelTextChanged;

                    // Each child is terminated after its handlers are removed, so its shutdown
                    // cannot call back into this view model.
                    viewModel.Terminate();
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// 編集内容データを返す
        /// </summary>
        /// <returns>編集内容データ(複製物を返す)</returns>
        public CDtBatesNumberFormatData GetFormatData()
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(GetFormatData));

            // Starts from a clone of the working data so that Font, Position and PageNumber,
            // edited through the extension, are carried over. Only the header and footer are then
            // replaced from the children.
            CDtBatesNumberFormatData result = m_formatData.Clone();

            try
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionStart(funcName);

                // 編集用 ViewModel から編集内容データを取得して返す
                result.HeaderData = m_childViewModel[DtBatesNumberFormatMode.Header].GetDetailData();
                // The indexer requires both keys, which only Initialize adds. Before Initialize,
                // the dictionary is null.
                result.FooterData = m_childViewModel[DtBatesNumberFormatMode.Footer].GetDetailData();
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(funcName,
                    "Return = {0}", result);
            }

            return result;
        }
        #endregion

        #region プロパティ変更通知
        /// <summary>
        /// プロパティ更新通知を解放する
        /// </summary>
        /// <param name="i_propertyName">更新プロパティ名称</param>
        private void notifyPropertyChanged([CallerMemberName] string i_propertyName = "")
        {
            // Forwards to the base class. CallerMemberName supplies the name when it is omitted,
            // but every setter here passes nameof explicitly.
            this.NotifyPropertyChanged(i_propertyName);
        }

        /// <summary>
        /// 設定画面 ViewModel のプロパティ更新通知
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">更新プロパティ情報</param>
        private void currentViewModelPropertyChanged(object i_sender, PropertyChangedEventArgs i_e)
        {
            // Only the current child is subscribed, but the flags are recomputed over both
            // children. For example, clearing the footer text while the header still has text
            // keeps CanChangeSetting true.
            switch (i_e.PropertyName)
            {
                case nameof(CDtBatesNumberFormatDetailViewModel.HasText):
                    // 編集可能にするかを設定する
                    var hasTextViewModel = m_childViewModel.Values.Where(vm => vm.HasText);
                    CanChangeSetting = hasTextViewModel.Any();
                    break;
                case nameof(CDtBatesNumberFormatDetailViewModel.HasPageNumber):
                    // 他の設定画面でページ番号が設定されているかを設定する
                    var hasPageNumberViewModel = m_childViewModel.Values.Where(vm => vm.HasPageNumber);
                    HasPageNumber = hasPageNumberViewModel.Any();
                    break;
                // Any other property name from the child is ignored.
                default:
                    break;
            }
        }

        /// <summary>
        /// テキスト更新通知
        /// </summary>
        /// <param name="i_sender">送信元</param>
        /// <param name="i_e">更新対象</param>
        private void currentViewModelTextChanged(object i_sender, CDtBatesNumberTextChangeEventArgs i_e)
        {
            // Pushes only the changed slot to the preview. The parameterless overload refreshes
            // all three slots.
            this.updatePreviewText(i_e.ChangePosition, i_e.NewText);
        }
        #endregion

        #region コマンドアクション
        /// <summary>
        /// ヘッダー設定ボタンクリック時の処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeHeaderSetting(object i_parameter)
        {
            this.changeFormatMode(DtBatesNumberFormatMode.Header);
        }

        /// <summary>
        /// フッター設定ボタンクリック時の処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeFooterSetting(object i_parameter)
        {
            this.changeFormatMode(DtBatesNumberFormatMode.Footer);
        }

        /// <summary>
        /// 設定対象を変更する
        /// </summary>
        /// <param name="i_newMode">新しい設定対象</param>
        private void changeFormatMode(DtBatesNumberFormatMode i_newMode)
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(changeFormatMode));

            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(funcName,
                    "Argument1 = {0}", i_newMode);

                // 操作中のViewModelの内容更新を解除する
                if (CurrentViewModel != null)
                {
                    // Detaching from the previous child first means a hidden child's text edits
                    // cannot write into preview slots chosen by the new Mode. It also means
                    // switching to the already current mode re-adds the handlers once instead of
                    // stacking duplicates.
                    CurrentViewModel.PropertyChanged -= this.currentViewModelPropertyChanged;
                    CurrentViewModel.TextChanged -= this.currentViewModelTextChanged;
                }

                // Mode is set before any text is pushed, because updatePreviewText picks the
                // header or footer slots from Mode.
                Mode = i_newMode;
                // 編集用 ViewModel から編集用のの ViewModel を取得して表示する
                CurrentViewModel = m_childViewModel[Mode];
                // ChangeChild is called on the child every time it becomes current, including when
                // the mode did not change.
                CurrentViewModel.ChangeChild();

                // 操作中の ViewModel の内容更新を紐付ける
                CurrentViewModel.PropertyChanged += this.currentViewModelPropertyChanged;
                // After attaching, the preview's Mode is set and all three texts are pushed, so
                // the preview shows the new child's current text at once.
                CurrentViewModel.TextChanged += this.currentViewModelTextChanged;

                // プレビューの切り替えを行う
                PreviewViewModel.Mode = Mode;

                // プレビューに文字列を設定する
                this.updatePreviewText();
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// フォントボタンクリック時の処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeFontSetting(object i_parameter)
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(executeFontSetting));

            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(funcName,
                    "Argument1 = {0}", i_parameter);

                // The extension gets a clone, so anything it changes on Argument stays out of
                // m_formatData unless the call completes.
                CDtBatesNumberSubprocessingArgs args = new CDtBatesNumberSubprocessingArgs();
                args.Argument = m_formatData.Font.Clone();
                m_formatExtension.FontSetting(args);

                // A result is stored only when the call was not cancelled. It is cast with as and
                // cloned again, so the stored font is a separate object from the extension's
                // result.
                if (args.IsCancel == false)
                {
                    CDtBatesNumberFontData result = args.Result as CDtBatesNumberFontData;

                    // Only the preview font is refreshed here; texts and margins are left as they
                    // are.
                    m_formatData.Font = result.Clone();

                    // フォントを更新する。
                    this.updatePreviewFont();
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// 位置設定ボタンクリック時の処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executePositionSetting(object i_parameter)
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(executePositionSetting));

            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(funcName,
                    "Argument1 = {0}", i_parameter);

                // 処理完了後に、拡張インターフェースが設定ダイアログを表示する
                CDtBatesNumberSubprocessingArgs args = new CDtBatesNumberSubprocessingArgs();
                args.Argument = m_formatData.Position.Clone();
                // Follows the same request, check-cancel and clone-back sequence as the font
                // setting, using a clone of the position.
                m_formatExtension.PositionSetting(args);

                // 拡張インターフェースから、完了を受けた場合に更新する
                if (args.IsCancel == false)
                {
                    CDtBatesNumberPositionData result = args.Result as CDtBatesNumberPositionData;

                    m_formatData.Position = result.Clone();

                    // 位置を更新する
                    this.updatePreviewPosition();
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// ページ番号設定ボタンクリック時の処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executePageNumberSetting(object i_parameter)
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(executePageNumberSetting));

            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(funcName,
                    "Argument1 = {0}", i_parameter);

                // 処理完了後に、拡張インターフェースが設定ダイアログを表示する
                CDtBatesNumberSubprocessingArgs args = new CDtBatesNumberSubprocessingArgs();
                args.Argument = m_formatData.PageNumber.Clone();
                // The page number setting is handed to the extension the same way, as a clone
                // inside a subprocessing args object.
                m_formatExtension.PageNumberSetting(args);

                // 拡張インターフェースから、完了を受けた場合に更新する
                if (args.IsCancel == false)
                {
                    CDtBatesNumberPageNumberData result = args.Result as CDtBatesNumberPageNumberData;

                    // After the page number is stored, all three texts of the current mode are
                    // converted again through the extension and pushed to the preview.
                    m_formatData.PageNumber = result.Clone();

                    // ページ番号の文字を更新する
                    this.updatePreviewText();
                }


            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(funcName);
            }
        }

        /// <summary>
        /// 通しページ設定ボタンクリック時の処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeChangeSetting(object i_parameter)
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(executeChangeSetting));

            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(funcName,
                    "Argument1 = {0}", i_parameter);

                //Bates No. のファイル名操作方法を確認する
                if (m_batesNumberFileNameWay == DtBatesNumberFileNameWay.UseNumber
                    && this.hasBatesNumberMacro() == false)
                {
                    //警告メッセージを表示する
                    DtMessageResult result = CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_ITE_0216");

                    // The warning appears only when file names use numbers and no child has a
                    // Bates number insert position. Any answer other than Yes returns without
                    // setting EndSetting, and the finally block still logs the end.
                    if (result != DtMessageResult.Yes)
                    {
                        return;
                    }
                }

                // Reached either when the warning check does not apply or when the user answered
                // Yes.
                EndSetting = true;
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(funcName);
            }
        }
        #endregion

        #region メソッド - プレビュー
        /// <summary>
        /// プレビューに文字列を設定する
        /// </summary>
        private void updatePreviewText()
        {
            //左の文字列を更新する
            this.updatePreviewText(DtBatesNumberTextInputPosition.Left, CurrentViewModel.LeftText.Text);

            // 中央の文字列を更新する
            this.updatePreviewText(DtBatesNumberTextInputPosition.Center, CurrentViewModel.CenterText.Text);

            // 右の文字列を更新する
            this.updatePreviewText(DtBatesNumberTextInputPosition.Right, CurrentViewModel.RightText.Text);
        }

        /// <summary>
        /// 更新対象の位置にテキストを設定する
        /// </summary>
        /// <param name="i_position">更新対象の挿入位置</param>
        /// <param name="i_updateText">更新対象の文字列</param>
        private void updatePreviewText(DtBatesNumberTextInputPosition i_position, string i_updateText)
        {
            //単純な文字列に変換する
            string simpleText = m_formatExtension.DisplaMacroTextToSimpleText(i_updateText);

            //ヘッダーの文字列
            if (Mode == DtBatesNumberFormatMode.Header)
            {
                // The text is first converted by the extension into simple text, and Mode then
                // decides which preview slots receive it. After either branch the child is told
                // whether the extension reports a Bates number macro for this position. That keeps
                // BatesNumberInsertPosition, which hasBatesNumberMacro reads, current with each
                // edit.
                switch (i_position)
                {
                    case DtBatesNumberTextInputPosition.Left:
                        PreviewViewModel.LeftHeaderText = simpleText;
                        break;
                    case DtBatesNumberTextInputPosition.Center:
                        PreviewViewModel.CenterHeaderText = simpleText;
                        break;
                    case DtBatesNumberTextInputPosition.Right:
                        PreviewViewModel.RightHeaderText = simpleText;
                        break;
                    // Positions other than Left, Center and Right leave the header slots
                    // unchanged, but the insert-position update below still runs.
                    default:
                        break;
                }
            }
            //フッターの文字列
            else if (Mode == DtBatesNumberFormatMode.Footer)
            {
                switch (i_position)
                {
                    case DtBatesNumberTextInputPosition.Left:
                        PreviewViewModel.LeftFooterText = simpleText;
                        break;
                    case DtBatesNumberTextInputPosition.Center:
                        PreviewViewModel.CenterFooterText = simpleText;
                        break;
                    case DtBatesNumberTextInputPosition.Right:
                        PreviewViewModel.RightFooterText = simpleText;
                        break;
                    // Positions other than Left, Center and Right leave the footer slots unchanged
                    // here as well.
                    default:
                        break;
                }
            }

            //バーツ番号マクロを設定しているかどうかを取得する
            bool isSettingBartsMacro = m_formatExtension.IsSettingBatesNumberMacro();
            //結合ページの場合は多文書のワードマクロを設定してるか判定する
            CurrentViewModel.UpdateBatesNumberInsertPosition(isSettingBartsMacro, i_position);
        }
        #endregion

        #region メソッド - プレビュー - 位置
        /// <summary>
        /// プレビューに位置を設定する
        /// </summary>
        private void updatePreviewPosition()
        {
            // The margins are copied as stored, together with their unit; no unit conversion
            // happens here.
            PreviewViewModel.LengthUnit = m_formatData.Position.LengthUnit;
            PreviewViewModel.LeftMargin = m_formatData.Position.Left;
            PreviewViewModel.TopMargin = m_formatData.Position.Top;
            PreviewViewModel.BottomMargin = m_formatData.Position.Bottom;
            PreviewViewModel.RightMargin = m_formatData.Position.Right;
        }
        #endregion

        #region メソッド - プレビュー - フォント
        /// <summary>
        /// プレビューにフォントを設定する
        /// </summary>
        private void updatePreviewFont()
        {
            PreviewViewModel.FontFamily = m_formatData.Font.FontName;
            PreviewViewModel.FontSize = m_formatData.Font.FontSize;
            // The booleans map onto WPF values: IsBold true gives Bold and false gives Normal, and
            // IsItalic true gives Italic and false gives Normal.
            PreviewViewModel.FontWeight = m_formatData.Font.IsBold ? System.Windows.FontWeights.Bold : System.Windows.FontWeights.Normal;
            PreviewViewModel.FontStyle = m_formatData.Font.IsItalic ? System.Windows.FontStyles.Italic : System.Windows.FontStyles.Normal;
            // A new brush is built on every call, so the FontColor setter's reference comparison
            // always sees a change and notifies, even when the color is the same.
            PreviewViewModel.FontColor = new System.Windows.Media.SolidColorBrush(m_formatData.Font.FontColor);

        }
        #endregion

        #region メソッド - 汎用
        /// <summary>
        /// バーツ番号マクロを設定している位置があるかどうかを返す
        /// </summary>
        /// <returns>設定している位置があれば true</returns>
        private bool hasBatesNumberMacro()
        {
            string funcName = LOG_CLASS_NAME + Selnevel.iW.Common.Library.Log.CIwLogger.GetMethodName(nameof(hasBatesNumberMacro));

            bool result = false;

            try
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(funcName);

                // Both header and footer are checked, not only the current child, and the loop
                // stops at the first position other than None.
                foreach (var viewModel in m_childViewModel.Values)
                {
                    if (viewModel.BatesNumberInsertPosition != DtBatesNumberTextInputPosition.None)
                    {
                        result = true;
                        break;
                    }
                }
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(funcName,
                    "Return = {0}", result);
            }

            // False when no child has an insert position, which is the case that triggers the
            // warning in executeChangeSetting.
            return result;
        }
        #endregion
    }

}
