/*
 * Shows a confirmation text built from a folder name and offers four choices, Do, DoForAll, Dont
 * and Cancel, each of which sets Result and closes. The constructor reads an optional four-element
 * argument array holding the folder name, whether the for-all and cancel buttons are enabled, and
 * the check box's initial state, then loads a symbol image. Closing without a button maps to
 * Cancel, or to Dont when Cancel is disabled. The check box is exposed so the caller can read it
 * after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// 貸出申請中取得できないフォルダがある、但し上書きすることで取得できる事を知らせるダイアログクラス
    /// </summary>
    /// <remarks>
    /// 本クラスを2重起動しようとした場合、2重起動の防止が利かない。
    /// 代わりに、呼び出し元でハンドリング出来る様に、CheckBoxを露出している。
    /// </remarks>
    public sealed partial class CDtRequireCheckoutCabinetFolderOverwriteConfirmDialog : CDtDialogBase
    {
        #region メンバ変数

        /// <summary>
        /// フォルダ名
        /// </summary>
        private string m_folderName;

        #endregion メンバ変数

        #region プロパティ

        /// <summary>
        /// フォルダ名。
        /// </summary>
        public string FolderName
        {
            get { return this.m_folderName; }

            private set
            {
                this.m_folderName = value;
                // The confirmation text is rebuilt from a localized resource, with the folder name
                // as argument, whenever the name is set. If no name is given, the text keeps its
                // markup content.
                this.m_confirmText.Text = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(
                                                this,
                                                "GL_FLV_0021_0001",
                                                this.m_folderName);
            }
        }

        /// <summary>
        /// 取得できないフォルダ一覧を知りたくないフラグ
        /// </summary>
        public CheckBox NoOverwriteCheckBox
        {
            // Exposes the control itself rather than its value, so the caller reads IsChecked
            // directly.
            get { return this.m_noOverwriteCheckBox; }
        }

        #endregion プロパティ

        #region イベントハンドラ

        /// <summary>
        /// Yes ボタン Click イベント ハンドラ
        /// 結果値に「Do」をセットして、閉じる。
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">Eventデータ</param>
        private void yesButtonClickEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.Do;
            Close();
        }

        /// <summary>
        /// 一括 Yes ボタン Click イベント ハンドラ
        /// 結果値に「DoForAll」をセットして、閉じる。
        /// 呼び出し元で、一括変更中と判定できる様にするだけ。
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">Eventデータ</param>
        private void allYesButtonClickEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only reachable when the for-all button is enabled, which the second constructor
            // argument can turn off.
            this.Result = DtBrowserDialogResult.DoForAll;
            Close();
        }

        /// <summary>
        /// No ボタン Click イベント ハンドラ
        /// 結果値に「Dont」をセットして、閉じる。
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">Eventデータ</param>
        private void noButtonClickEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.Dont;
            Close();
        }

        /// <summary>
        /// Cancel ボタン Click イベント ハンドラ
        /// 結果値に「Cancel」をセットして、閉じる。
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">Eventデータ</param>
        private void cancelButtonClickEventHandler(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Result = DtBrowserDialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// ウィンドウを閉じようとしている時のイベント・ハンドラ。
        /// クローズボタンが押された場合はCancel扱いにする。 
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">Eventデータ</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(
                 MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                 null,
                 null);

                // A result already set by a button is left untouched here.
                judgeCloseButtonClicked();
            }
            finally
            {
                // Runs in finally, so the check state and Result are logged even if the result
                // logic throws. IsChecked == true logs a null state as false.
                CDtDefines.Logger.LogCommand(false, this.ToString(), "NoOverwrite[{0}]", this.NoOverwriteCheckBox.IsChecked == true);

                CDtDefines.Logger.LogLocalFunctionEnd(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    "Result={0}",
                    Result);
            }
        }

        #endregion イベントハンドラ

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログデータ</param>
        public CDtRequireCheckoutCabinetFolderOverwriteConfirmDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // リソースを自ダイアログのリソースディクショナリに加える
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            InitializeComponent();
            // Yes gets keyboard focus before the arguments are read, regardless of which other
            // buttons the arguments later disable.
            m_yesButton.Focus();

            // Arguments are used only when the payload is an object array of exactly four
            // elements. Any other shape leaves the name, button states and check box as defined in
            // markup.
            object[] argument = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;

            if (argument != null && argument.Length == 4)
            {
                string argFolderName = argument[0] as string;

                if (!string.IsNullOrEmpty(argFolderName))
                {
                    this.FolderName = argFolderName;
                }

                // as bool? yields null for a missing or non-bool element, so each flag is applied
                // only when present. For example, passing false here disables the for-all button.
                bool? argAllYesEnableFlag = argument[1] as bool?;

                if (argAllYesEnableFlag.HasValue)
                {
                    this.m_allYesButton.IsEnabled = argAllYesEnableFlag.Value;
                }

                bool? argCanCancelFlag = argument[2] as bool?;

                if (argCanCancelFlag.HasValue)
                {
                    this.m_cancelButton.IsEnabled  = argCanCancelFlag.Value;
                }

                bool? argNoOverwriteFlag = argument[3] as bool?;

                if (argNoOverwriteFlag.HasValue)
                {
                    this.NoOverwriteCheckBox.IsChecked = argNoOverwriteFlag.Value;
                }
            }

            // ダイアログ左上の画像
            try
            {
                string imagePath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + @"symbol_checkout.png";

                // A failure while loading the image is logged and rethrown as
                // CDtCreateInstanceException, so the dialog is not constructed without its image.
                CDtBrowserImageUtility.CreateDirectImage(this.m_folderOverwriteConfirmImage, imagePath);
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw new CDtCreateInstanceException("インスタンスの生成に失敗しました。");
            }
        }

        #endregion コンストラクタ

        /// <summary>
        /// ウインドウのクローズでの結果値を設定する。
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            if (this.Result == DtBrowserDialogResult.None)
            {
                // With Cancel disabled, closing the window yields Dont rather than Cancel, so a
                // caller that disallows cancelling does not receive Cancel from a window close.
                if (this.m_cancelButton.IsEnabled)
                {
                    this.Result = DtBrowserDialogResult.Cancel;
                }
                else
                {
                    this.Result = DtBrowserDialogResult.Dont;
                }
            }
        }
    }
}
