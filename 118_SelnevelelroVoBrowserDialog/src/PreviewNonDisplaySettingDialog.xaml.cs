/*
 * Lets the user edit a comma-separated list of file extensions to hide from preview, seeded from a
 * one-element object array in the dialog data. ExtensionWords copies every value it receives into
 * the text box. OK validates the text and closes with Result OK only when every entry passes.
 * Cancel, and closing the window any other way, leave Result as Cancel, and the caller reads
 * ExtensionWords afterwards.
 */
#region uses

using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.ComponentModel;

using Selnevel.elroVo.Browser.Resource;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;
using Selnevel.elroVo.Browser.Common;
#endregion

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// プレビュー非表示ファイル設定ダイアログクラス
    /// </summary>
    public partial class CDtPreviewNonDisplaySettingDialog : CDtDialogBase
    {
        /// <summary>
        /// Starts empty, so a dialog opened without data returns string.Empty unless OK stores new
        /// text.
        /// </summary>
        private string m_extensionWords = string.Empty;
        
        /// <summary>
        ///  プレビュー非表示拡張子文字列取得/設定
        /// </summary>
        public string ExtensionWords
        {
            get
            {
                return m_extensionWords;
            }
            // Because the setter also writes the text box, it can be used only after
            // InitializeComponent has created the control.
            private set
            {
                m_extensionWords = value;
                // 文字列を設定
                m_previewNonDisplayExtensionsTextBox.Text = m_extensionWords;
            }
        }


        /// <summary>
        /// CDtPreviewNonDisplaySettingDialog コンストラクタ
        /// </summary>
        /// <param name="i_dialogData"></param>
        public CDtPreviewNonDisplaySettingDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // 共通スタイルを読み込ませる（スタイル初期化）  
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);  

            // Must run before the text box is focused or ExtensionWords is set, since both use the
            // control it creates.
            InitializeComponent();
            
            // テキストボックスにフォーカス
            m_previewNonDisplayExtensionsTextBox.Focus();

            // ダイアログデータ取得
            object[] individualDataArray = i_dialogData != null ? i_dialogData.IndividualData as object[] : null;
            // Any other array length, a non-string item or an empty string leaves the box empty.
            if (individualDataArray != null && individualDataArray.Length == 1)
            {
                // 文字列を設定 (プレビュー非表示拡張子文字列)
                string extensionWords = individualDataArray[0] as string;
                if (!string.IsNullOrEmpty(extensionWords))
                {
                    ExtensionWords = extensionWords;
                }
            }
        }

        /// <summary>
        /// OKボタンがクリックされた時の処理
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // 入力チェック
            if(isCheckedInputExtensionWords( m_previewNonDisplayExtensionsTextBox.Text))
			{
				// 入力がYesの場合				
				// コントロールの文字列を設定 (プレビュー非表示拡張子文字列)
				ExtensionWords = m_previewNonDisplayExtensionsTextBox.Text;
				// ダイアログ実行結果設定
				this.Result = DtBrowserDialogResult.OK;
				// ダイアログを閉じる
				Close();
			}
        }


        /// <summary>
        /// キャンセルボタンがクリックされた時の処理
        /// </summary>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            // ダイアログ実行結果設定
            Result = DtBrowserDialogResult.Cancel;
            // ダイアログを閉じる
            Close();
        }

        /// <summary>
        /// ダイアログが閉じられた時の処理
        /// </summary>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            //Closeボタンを押した場合のキャンセル判定
            judgeCloseButtonClicked();
        }

        #region -- 入力文字列のチェック --
        /// <summary>
        /// 入力文字列のチェック
        /// </summary>
        /// <param name="inputText">コントロールの文字列 (プレビュー非表示拡張子文字列)</param>
        /// <remarks>[引数]
        ///  
        ///    [inputText] コントロールの文字列 (プレビュー非表示拡張子文字列)
        ///  
        /// [戻り値]
        ///    入力チェック OK:true, NG:false
        /// 
        /// [処理概要]
        /// 
        ///   [inputText]引数に対し、以下をチェックし
        ///   入力チェック
        ///  
        ///   特殊文字 (カンマ,ピリオド,空白 以外) を含む場合、
        ///   メッセージボックス表示
        /// 
        ///   処理終了 
        /// </remarks>
        private bool isCheckedInputExtensionWords(string inputText)
        {
			// 戻り値
            bool returnVal = false;
			try
            {
                // 区切り文字配列
                char[] separatorChars = new char[] { ',' };
                // Example: ".txt, LOG ," splits into ".txt", " LOG " and an empty piece. After
                // trimming and lowercasing these are ".txt", "log" and "", and the empty one is
                // skipped. The pieces are only checked: OK stores the text as typed, not trimmed
                // or lowercased. A null inputText throws here and is handled by the catch.
                string[] words = inputText.Split(separatorChars);
				
				foreach (string s in words)
                {
                    // 小文字にする
                    string word = s.Trim().ToLower(CultureInfo.InvariantCulture);

					// 拡張子文字列チェック
                    if (!string.IsNullOrEmpty(word))
                    {
						// A leading dot must be followed by one or more ASCII letters or digits,
						// so ".tar.gz" fails. Without a dot, the whole entry must be letters or
						// digits, so "tar.gz", "*.tmp" and "t x" fail; the inner space survives
						// Trim.
						string pattern;

						if (word.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                        {
                            // ピリオドから始まる場合、ピリオドが入力されているかチェックする。
                            pattern = @"^[.][0-9a-zA-Z]+$";
                        }
                        else
                        {
                            // ピリオドから始まらない場合、ピリオドを含まないかチェックする。
                            pattern = @"^[0-9a-zA-Z]+$";
                        }
                        // 特殊文字(ワイルドカード、空白文字)があるかないか
                        if (!Regex.Match(word, pattern).Success)
                        {
							// エラーメッセージの作成 対象外拡張子チェックエラー
                            CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0010",
                                CDtBrowserErrorCodeManager.Instance.GetProperty("001"));
                            // エラーメッセージボックス表示
                            CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
							// 戻り値偽
							returnVal = false;
							// Validation stops at the first bad entry, so only one message is
							// shown.
							return returnVal;
						}
					}
                }
                // 戻り値 真
                returnVal = true;
            }
			catch (Exception ex)
			{
                // An exception also counts as a failed check and is shown with code 011 instead of
                // 001; returnVal stays false.
                CDtDefines.Logger.LogErrorException(ex);

				// エラーメッセージの作成 対象外拡張子チェックエラー
                CDtMessageData messageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_SSD_0010",
                    CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
                // エラーメッセージボックス表示
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
			}
			return returnVal;
        }
        #endregion

        #region -- 終了判定時の閉じるボタンのキャンセル判定 --
        /// <summary>
        /// 終了判定時の閉じるボタンによるキャンセル判定
        /// </summary>
        /// <remarks>[引数]
        /// 
        /// [戻り値]
        /// なし
        ///
        /// [処理概要]
        ///   「デイアログ実行結果設定確認 X」をチェック
        ///
        ///   X = true の場合、
        ///    処理終了
        ///
        ///   X = false の場合、
        ///    ＞ダイアログ実行結果設定「CANCEL」
        ///
        ///   処理終了        
        /// </remarks>
        private void judgeCloseButtonClicked()
        {
            // Result is still None only when the window closes without the OK or Cancel handlers,
            // such as from the title bar. A result already set is kept.
            if (this.Result == DtBrowserDialogResult.None)
            {
                // ダイアログ実行結果設定が未設定の場合、ダイアログ実行結果にキャンセル等を設定（ != OKなどはNG)
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }
        #endregion
    }
}
