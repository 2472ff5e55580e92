/*
 * Shows the version dialog with the browser icon and a product line built from the installed
 * product's major, minor and revision numbers. Closing by OK, by CloseBrowserDialog or from the
 * title bar all end with Result OK, because the closing handler sets OK whenever no result was
 * set.
 */
#region uses

using System.Windows;
using System.Windows.Interop;

using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

#endregion

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// バージョン情報ダイアログクラス
    /// </summary>
    public partial class CDtVersionReport : CDtDialogBase
    {
        /// <summary>
        /// CDtVersionReport コンストラクタ
        /// </summary>
        public CDtVersionReport(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // 共通スタイルを読み込ませる（スタイル初期化）  
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
            
            InitializeComponent();
            
            // ダイアログ開いた時はOKボタンにフォーカス
            m_okButton.Focus();
                     
            // Only an IOException while loading the icon or the product information is logged and
            // swallowed, leaving the dialog open with those fields unset. Other exceptions leave
            // the constructor.
            try
            {
                m_versionReportImage.Source = Common.CDtBrowserImageUtility.GetBrowserIcon(48, 48);

                CIwProductInfo versionInfo = CIwAppEnvironment.GetProductInfo();
                // The localized text GL_HLP_0002_0002 is given the major, minor and revision
                // numbers as arguments.
                m_productNameTextBlock.Text = Common.CDtBrowserLocalizeData.Instance.GetProperty(
                    "GL_HLP_0002_0002", versionInfo.MajorVersion,
                   versionInfo.MinorVersion, versionInfo.Revision);
            }
            catch (System.IO.IOException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

#region イベント登録
        /// <summary>
        /// ブラウザのバージョン情報を閉じる処理
        /// </summary>
        public void CloseBrowserDialog()
        {
            // ダイアログを閉じる
            this.Close();
        }

        /// <summary>
        /// OK押下時の 実行ハンドラ
        /// </summary>
        /// <param name="sender">呼出元オブジェクト</param>
        /// <param name="e">通知情報</param>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // ダイアログ実行結果設定
            this.Result = DtBrowserDialogResult.OK;
            // Result is set before closing, so the closing handler keeps OK rather than filling it
            // in.
            CloseBrowserDialog();
        }

        /// <summary>
        /// 終了判定時の閉じるボタンによるキャンセル判定
        /// </summary>
        /// <remarks>[引数]
        /// 
        /// [戻り値]
        /// なし
        ///
        /// [処理概要]
        /// 「デイアログ実行結果設定確認 X」をチェック
        ///
        /// X = true の場合、
        ///   処理終了
        ///
        /// X = false の場合、
        ///   ＞ダイアログ実行結果設定「OK」
        ///
        /// 処理終了        
        /// </remarks>
        private void judgeCloseButtonClicked()
        {
            // A close with no result set, such as from the title bar or from CloseBrowserDialog
            // called by another class, counts as OK rather than Cancel.
            if (this.Result == DtBrowserDialogResult.None)
            {
                // ダイアログ実行結果設定が未設定の場合、ダイアログ実行結果にOKを設定
                this.Result = DtBrowserDialogResult.OK;
            }
        }

        /// <summary>
        /// 各種設定画面が閉じられた際に呼ばれるイベントハンドラ
        /// </summary>
        /// <param name="sender">呼出元オブジェクト</param>
        /// <param name="e">通知情報</param>
        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closeボタンを押した場合のキャンセル判定
            judgeCloseButtonClicked();
        }
#endregion
    }
}
