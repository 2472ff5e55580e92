/*
 * Asks whether a copied file should overwrite an existing one with the same name, and records the
 * answer as Yes, AllYes, No or Cancel in Result. The constructor reads a four-element object array
 * to set the file name text, the enabled state of the all-yes and cancel buttons, and the initial
 * state of the no-overwrite checkbox; it then loads the confirmation icon. Each button handler
 * sets Result and closes. The closing handler maps a close with no result to Cancel, or to No when
 * Cancel is disabled, and logs the checkbox state and the final Result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Selnevel.elroVo.Browser.Dialog格納ボックスファイルコピー上書き確認ダイアログクラス
    /// </summary>
    public sealed partial class CDtCabinetFileCopyOverwriteConfirmDialog : CDtDialogBase
    {
        #region 内部変数定義
        private string m_fileName;
        #endregion

        #region プロパティ
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName
        {
            get
            {
                return this.m_fileName;
            }
            private set
            {
                this.m_fileName = value;
                // The resource string is formatted with the file name and shown as the attention
                // text.
                this.m_textAttention.Text = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(this, "GL_FLV_0006_0001", this.m_fileName);
            }
        }

        /// <summary>
        /// NoボタンクリックでチェックインダイアログをもたないファイルはOverWrite属性に「False」を立てるチェックボックス
        /// </summary>
        public System.Windows.Controls.CheckBox NoOverwriteCheckBox { get { return this.m_noOverwriteCheckBox; } }
        #endregion

        #region 構築/消滅＆初期化
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログ制御データ</param>
        public CDtCabinetFileCopyOverwriteConfirmDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The shared dictionary is merged before InitializeComponent so that its resources are
            // in scope while the markup loads.
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
            this.InitializeComponent();

            // ファイル上書き確認ダイアログへフォーカスを設定する
            this.m_yesButton.Focus();

            // Expected layout: [0] file name, [1] all-yes enabled, [2] cancel enabled, [3]
            // no-overwrite checked. Any other shape skips all four elements and leaves the markup
            // defaults.
            object[] individualDatas = (i_dialogData != null) ? i_dialogData.IndividualData as object[] : null;
            if ((individualDatas != null) && (individualDatas.Length == 4))
            {
                // リソースIDGL_FLV_0006 {0}のファイルはすでに存在しています。
                string file = individualDatas[0] as string;
                // An empty or non-string name leaves the attention text as the markup has it.
                if (!string.IsNullOrEmpty(file))
                {
                    this.FileName = file;
                }

                bool? isAllOverwriteEnableFlag = individualDatas[1] as bool?;
                if (isAllOverwriteEnableFlag != null)
                {
                    this.m_allYesButton.IsEnabled = (bool)isAllOverwriteEnableFlag;
                }

                bool? isCancelEnableFlag = individualDatas[2] as bool?;
                if (isCancelEnableFlag != null)
                {
                    // Disabling Cancel here also changes how a title-bar close is resolved in
                    // judgeCloseButtonClicked.
                    this.m_cancelButton.IsEnabled = (bool)isCancelEnableFlag;
                }

                bool? noOverWrite = individualDatas[3] as bool?;
                if (noOverWrite != null)
                {
                    // A missing value leaves the checkbox as the markup sets it. The checkbox is
                    // exposed through NoOverwriteCheckBox.
                    this.NoOverwriteCheckBox.IsChecked = (bool?)noOverWrite;
                }
            }

            // 確認アイコンの表示処理
            try
            {
                // The icon is loaded from a file in the image data folder.
                CDtBrowserImageUtility.CreateDirectImage(
                    this.m_overwriteConfirmImage,
                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "symbol_checkout.png"
                );
            }
            // 表示処理で例外が発生したとき
            catch (Exception exc)
            {
                CDtDefines.Logger.LogErrorException(exc);
                // Any failure while loading the icon is logged and rethrown as
                // CDtCreateInstanceException, so the dialog is not constructed.
                throw new CDtCreateInstanceException("インスタンスの生成に失敗しました。");
            }
        }
        #endregion

        #region ユーザーイベントハンドラ

        /// <summary>
        /// Yesボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void yesButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Result is set before Close, so the closing handler keeps it; the other buttons
            // follow the same order.
            this.Result = DtBrowserDialogResult.Yes;

            this.Close();
        }

        /// <summary>
        /// すべてYesボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void allYesButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.AllYes;

            this.Close();
        }

        /// <summary>
        /// Noボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void noButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.No;

            this.Close();
        }

        /// <summary>
        /// キャンセルボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.Cancel;

            this.Close();
        }

        /// <summary>
        /// ウィンドウ終了イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベントデータ(未使用)</param>
        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The finally block logs the checkbox state and the final Result even if resolving the
            // result throws.
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    null,
                    null);

                this.judgeCloseButtonClicked();
            }
            finally
            {
                // The logged flag is true only when the box is checked, so an unchecked or
                // indeterminate box logs false.
                CDtDefines.Logger.LogCommand(
                    false, // ユーザー操作ログは不要
                    this.ToString(),
                    "NoOverwrite[{0}]",
                    new object[]
                    {
                        this.NoOverwriteCheckBox.IsChecked == true
                    });

                CDtDefines.Logger.LogLocalFunctionEnd(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Result={0}",
                    new object[] { this.Result });
            }
        }
        #endregion

        #region 内部関数
        /// <summary>
        /// ×ボタンがクリックされたか判断する
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // None means no button set a result, as with the title-bar close. The result is Cancel
            // when that button is enabled and No otherwise, so a title-bar close does not yield
            // Cancel while Cancel is disabled.
            if (this.Result == DtBrowserDialogResult.None)
            {
                // ×ボタンクリック
                if (this.m_cancelButton.IsEnabled)
                {
                    this.Result = DtBrowserDialogResult.Cancel;
                }
                else
                {
                    this.Result = DtBrowserDialogResult.No;
                }
            }
        }
        #endregion
    }
}
