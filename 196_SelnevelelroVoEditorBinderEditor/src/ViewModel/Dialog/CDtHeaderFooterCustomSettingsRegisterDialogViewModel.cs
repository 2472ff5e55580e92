/*
 * Registers a new header/footer custom setting under a name the user edits in the dialog.
 * Initialize reads the name length limit from the facade and pre-fills a unique name built from a
 * resource base string. The OK command checks the name in a fixed order: blank, duplicate,
 * registry full. On success it adds the setting through the facade, records a Set change for the
 * print settings through the save manager, raises the change notification, and closes the dialog
 * with true. On a validation failure it shows a warning and leaves the dialog open.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Dialog
{
    /// <summary>
    /// CDtHeaderFooterCustomSettingsRegisterDialogViewModel
    /// </summary>
    public class CDtHeaderFooterCustomSettingsRegisterDialogViewModel
        : CDtDialogViewModelBase
    {
        //================================================================================
        #region private field
        /// <summary>ヘッダー・フッターカスタム設定名の上限文字数</summary>
        private int _headerFooterCustomSettingsNameMaxLength;

        /// <summary>ヘッダー・フッターカスタム設定名</summary>
        private string _headerFooterCustomSettingsName;


        /// <summary>OKボタンをクリックしたイベントのハンドラ</summary>
        private CDtIntegrateRelayCommand _okButtonCommand;

        #endregion


        //================================================================================
        #region property

        /// <summary>
        /// ヘッダー・フッターカスタム設定名の上限文字数を取得します
        /// </summary>
        public int HeaderFooterCustomSettingsNameMaxLength
        {
            get
            {
                // The value is 0 until Initialize reads the limit from the facade. It has no
                // setter, so change notification is never raised for it.
                return this._headerFooterCustomSettingsNameMaxLength;
            }
        }

        /// <summary>
        /// ヘッダー・フッターカスタム設定名を取得または設定します
        /// </summary>
        public string HeaderFooterCustomSettingsName
        {
            get
            {
                return this._headerFooterCustomSettingsName;
            }

            set
            {
                // string.Equals compares ordinally, and the notification is raised only on a real
                // change, so refreshing the same text from the view does not loop.
                if (!string.Equals(this._headerFooterCustomSettingsName, value))
                {
                    this._headerFooterCustomSettingsName = value;
                    NotifyPropertyChanged("HeaderFooterCustomSettingsName");
                }
            }
        }

        /// <summary>
        /// ファサードを取得
        /// </summary>
        private CDtFacadeAccessAgent Facade
        {
            // The property is not cached. Every access asks BinderStatusViewModel for the agent
            // again, so validation and registration in one click may call it several times.
            get { return BinderStatusViewModel.GetFacadeAccessAgent(); }
        }

        /// <summary>
        /// OKボタンをクリックしたイベントのハンドラを取得します。
        /// </summary>
        public ICommand OkButtonCommand
        {
            get
            {
                if (this._okButtonCommand == null)
                {
                    // The command is built once and cached, so every binding read gets the same
                    // command instance.
                    this._okButtonCommand = new CDtIntegrateRelayCommand(
                        this.okButtonCommandExecute,
                        this.okButtonCommandCanExecute,
                        BinderStatusViewModel.CommonStatusViewModel);
                }
                return this._okButtonCommand;
            }
        }

        #endregion


        //================================================================================
        #region private struct
        /// <summary>
        /// Registerの処理結果を表します。
        /// </summary>
        private enum DtHeaderFooterCustomSettingsValidateResult
        {
            /// <summary>検査結果　正常</summary>
            Success,

            /// <summary>検査結果　名前重複エラー</summary>
            Error_DuplicationName,

            /// <summary>検査結果　名前未入力エラー</summary>
            Error_EmptyName,

            /// <summary>検査結果　最大登録数オーバーエラー</summary>
            Error_OverRegisterCount,
        }

        #endregion



        //================================================================================
        #region constructor
        /// <summary>
        /// プライベートデフォルトコンストラクタを初期化します。
        /// </summary>
        private CDtHeaderFooterCustomSettingsRegisterDialogViewModel()
            : base(null)
        {
        }

        /// <summary>
        /// パブリックコンストラクタを初期化します。
        /// </summary>
        /// <param name="i_binderStatusViewModel">統合処理ViewModel</param>
        public CDtHeaderFooterCustomSettingsRegisterDialogViewModel(CDtBinderStatusViewModel i_binderStatusViewModel)
            : base(i_binderStatusViewModel)
        {
            // These are placeholder values until Initialize runs. The empty name would fail the
            // blank check if OK ran before Initialize.
            this._headerFooterCustomSettingsNameMaxLength = 0;
            this._headerFooterCustomSettingsName = string.Empty;
        }
        #endregion


        //================================================================================
        #region public method

        /// <summary>
        /// 初期化を行います。
        /// </summary>
        public override void Initialize()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                                GetType().Name + "." + CIwLogger.GetMethodName());

                // ヘッダー・フッターカスタム設定名の上限文字数
                this._headerFooterCustomSettingsNameMaxLength = BinderStatusViewModel.GetFacadeAccessAgent().GetHeaderFooterCustomSettingsNameMaxLength();
                // 登録するヘッダー・フッターカスタム設定名の作成
                var headerFooterCustomSettingsNameBase = BinderStatusViewModel.ResourceManager.FindResource("GL_BND_0085_0003") as string;
                // The name is assigned through the property so the bound text box receives the
                // notification. The facade builds the unique name from the resource base, which is
                // null if the key is missing or not a string.
                this.HeaderFooterCustomSettingsName = Facade.CreateUniqueHeaderFooterCustomSettingsName(headerFooterCustomSettingsNameBase);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        #endregion


        //================================================================================
        #region private method

        /// <summary>
        /// Okボタンのコマンド実行メソッドです。
        /// </summary>
        /// <param name="i_parameter">
        /// パラメータ
        /// コントロールを渡したい場合の引数
        /// </param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "動作上、設計上問題ないため")]
        private void okButtonCommandExecute(
            object i_parameter)
        {
            Window frame = i_parameter as Window;
            // This flag starts as true and is cleared only by a validation failure. After a caught
            // exception, or one that is rethrown, the finally block still sets DialogResult to
            // true and closes the dialog.
            bool dialogResult = true;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName());

                // 入力値のチェック
                DtHeaderFooterCustomSettingsValidateResult validateResult = validateRegister(
                    this.HeaderFooterCustomSettingsName);

                // 成功時は、登録処理を行います。
                if (validateResult == DtHeaderFooterCustomSettingsValidateResult.Success)
                {
                    // Register処理をFacadeAgentクラスにて呼び出す
                    System.Guid itemGuid = Facade.AddHeaderFooterCustomSettings(this.HeaderFooterCustomSettingsName);

                    // 変更操作関係の処理の呼び出し
                    var headerFooterAddChange = new CDtDocumentPrintSettingsChange(
                        Facade,
                        CDtDocumentPrintSettingsChange.DtOperationType.Set,
                        DtAttribute.HeaderFooterCustomSettings,
                        itemGuid);
                    // The new Guid returned by the add call is wrapped in a Set change for the
                    // HeaderFooterCustomSettings attribute and run through the save manager. The
                    // change notification is raised only after that.
                    CDtPrintSettingsChange.CDtExecutor.Execute(headerFooterAddChange, BinderStatusViewModel.SaveManager);
                    BinderStatusViewModel.TriggerNotifyChangeCommand();
                }
                else
                {
                    // Only the three error values can reach here, because Success was handled
                    // above. Each one shows its own message with a BND warning code taken from the
                    // matching error enum value.
                    switch (validateResult)
                    {
                        case DtHeaderFooterCustomSettingsValidateResult.Error_EmptyName:
                            CDtMessageBox.ShowMessageBox(frame,
                                                         "MG_BND_0252",
                                                         CDtMessageBox.FormatWarningCode(
                                                            "BND",
                                                            Convert.ToInt32(
                                                                CDtDefines.DtErrorCode.HeaderFooterCustomSettingsNameEmptyWarning,
                                                                System.Globalization.CultureInfo.InvariantCulture)));
                            break;

                        case DtHeaderFooterCustomSettingsValidateResult.Error_DuplicationName:
                            CDtMessageBox.ShowMessageBox(frame,
                                                         "MG_BND_0251",
                                                         CDtMessageBox.FormatWarningCode(
                                                            "BND",
                                                            Convert.ToInt32(
                                                                CDtDefines.DtErrorCode.DuplicationHeaderFooterCustomSettingsName,
                                                                System.Globalization.CultureInfo.InvariantCulture)));
                            break;
                        case DtHeaderFooterCustomSettingsValidateResult.Error_OverRegisterCount:
                            // ヘッダー・フッターカスタム設定の登録最大数をオーバしました。
                            CDtMessageBox.ShowMessageBox(frame,
                                                         "MG_BND_0254",
                                                         CDtMessageBox.FormatWarningCode(
                                                            "BND",
                                                            Convert.ToInt32(
                                                                CDtDefines.DtErrorCode.OverHeaderFooterCustomSettingsRegisterCount,
                                                                System.Globalization.CultureInfo.InvariantCulture)));
                            break;
                    }
                    // Clearing the flag keeps the dialog open after the warning, so the user can
                    // correct the name and press OK again.
                    dialogResult = false;
                }
            }
            catch (OutOfMemoryException ex)
            {
                //ここでは何もせずにUIスレッド共通例外ハンドラに処理を委譲する。
                CDtDefines.Logger.LogErrorException(ex);

                //メモリ枯渇はシステム全体に影響を及ぼすため、とりあえず終了した方が安全と見なし再スローする
                throw;
            }
            catch (CDtRestoreImpossibleException ex)
            {
                //ここでは何もせずにUIスレッド共通例外ハンドラに処理を委譲する。
                CDtDefines.Logger.LogErrorException(ex);

                //データ復元出来ない場合は、自動保存と再自動起動を行うため再スロー
                //UIスレッド共通例外ハンドラでこの種の例外は自動保存される
                throw;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                CDtHeaderFooterCustomSettingsUtility.ShowCommonExeptionErrorMessage(frame, ex);
            }
            finally
            {
                //検査に成功したら、okで終了させる
                if (dialogResult)
                {
                    // Both the window's DialogResult and the base class DialogClose flag are set.
                    // frame comes from the command parameter cast to Window.
                    frame.DialogResult = true;
                    DialogClose = true;
                }

                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName());
            }
        }

        /// <summary>
        /// Okボタンのコマンド可否メソッドです。
        /// </summary>
        /// <param name="i_paramater">
        /// パラメータ
        /// コントロールを渡したい場合の引数
        /// </param>
        /// <returns>コマンド実行可否の真偽値</returns>
        private bool okButtonCommandCanExecute(
            object i_paramater)
        {
            // OK is always enabled. All checks happen when it runs, in validateRegister, which
            // lets the user see a specific warning instead of a disabled button.
            return true;
        }


        /// <summary>
        ///  登録ダイアログの検査を行います。問題の有無をenumで返します。
        ///  エラーメッセージはボタンイベント内で出します。
        /// </summary>
        /// <param name="i_headerFooterCustomSettingsName">ヘッダー・フッターカスタム設定名</param>
        /// <returns>登録ダイアログの検査の結果</returns>
        private CDtHeaderFooterCustomSettingsRegisterDialogViewModel.DtHeaderFooterCustomSettingsValidateResult validateRegister(
            string i_headerFooterCustomSettingsName)
        {
            // The result starts as Success and is returned unchanged only when all three checks
            // pass.
            DtHeaderFooterCustomSettingsValidateResult validateResult = DtHeaderFooterCustomSettingsValidateResult.Success;

            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    GetType().Name + "." + CIwLogger.GetMethodName());

                //--未入力チェック
                if (string.IsNullOrWhiteSpace(i_headerFooterCustomSettingsName))
                {
                    // 検査結果を返して終了
                    validateResult = DtHeaderFooterCustomSettingsValidateResult.Error_EmptyName;
                    return validateResult;
                }

                //--重複登録のチェック
                if (!Facade.IsUniqueHeaderFooterCustomSettingsName(i_headerFooterCustomSettingsName))
                {
                    // 検査結果を返して終了
                    validateResult = DtHeaderFooterCustomSettingsValidateResult.Error_DuplicationName;
                    return validateResult;
                }

                //--登録最大数を超えていないかチェック
                if (Facade.GetHeaderFooterCustomSettingsRegistrationMaxCount() <= Facade.GetRegisterHeaderFooterCustomSettingsListCount())
                {
                    // 検査結果を返して終了
                    validateResult = DtHeaderFooterCustomSettingsValidateResult.Error_OverRegisterCount;
                    return validateResult;
                }
            }
            finally
            {
                // Each early return assigns the result before returning, so this finally block
                // logs the real outcome on every path.
                CDtDefines.Logger.LogLocalFunctionEnd(
                    GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", validateResult);
            }

            return validateResult;
        }

        #endregion
    }
}
