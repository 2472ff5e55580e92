/*
 * Shows a modal check-in confirmation that collects a comment for one file, driven by a
 * five-element object array passed in the dialog data. The constructor fills the file label, the
 * enabled state of the all-files checkbox and the comment mode; in mandatory mode OK stays
 * disabled until the text-changed handler sees non-blank input. On OK the comment is trimmed and
 * length-checked against the restrict data. A too-long comment shows a message and keeps the
 * dialog open; otherwise the hide-dialog setting is persisted, the comment stored and Result set
 * to OK before closing. The closing handler turns a Result still at None into Cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Selnevel.elroVo.Library.UI;


namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Selnevel.elroVo.Browser.Dialog格納ボックスファイルチェックイン確認ダイアログクラス
    /// </summary>
    public sealed partial class CDtCabinetFileCheckInDialog : CDtDialogBase
    {
        /// <summary>
        /// Static, so every instance of this dialog shares one lock, and calls to
        /// InitializeComponent from different threads are serialized through it.
        /// </summary>
        private static Object s_lockObject = new Object();

        #region 内部変数定義
        private string m_comment;                                           // 入力してくださいテキストボックスの値
        /// <summary>
        /// Written only through the FileName setter, which also refreshes the label.
        /// </summary>
        private string m_fileName;
        #endregion

        #region プロパティ
        /// <summary>
        /// 入力してくださいテキストボックスの値
        /// </summary>
        public string Comment
        {
            get
            {
                return m_comment;
            }
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName
        {
            get
            {
                return m_fileName;
            }
            private set
            {
                m_fileName = value;
                // The resource string is formatted with the file name as its argument and shown in
                // the label.
                m_fileText.Text = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(this, "GL_FLV_0001_0001", this.m_fileName);
            }
        }

        /// <summary>
        /// 「すべてのファイルを対象」のチェックボックス
        /// </summary>
        public System.Windows.Controls.CheckBox CheckFileAll
        {
            get
            {
                return m_checkFileAll;
            }
        }

        /// <summary>
        /// チェックイン理由の入力状態
        /// </summary>
        // 仕様的にはtype属性必須要件なし
        // クラス構造上、public公開する必要があるため抑止する。
        [System.CLSCompliant(false)]
        public DtCheckinCommentType CheckinCommentType
        {
            // Set only from the third array element; when the array is missing or not five long,
            // it keeps the enum's default value.
            get;
            private set;
        }

        /// <summary>
        /// 検索制限データ
        /// </summary>
        // 仕様的にはtype属性必須要件なし
        // クラス構造上、public公開する必要があるため抑止する。
        [System.CLSCompliant(false)]
        public CDtRestrictData RestrictData
        {
            // Null unless the caller supplies it, and while null the OK handler skips the comment
            // length check.
            get;
            private set;
        }
        #endregion

        #region 構築/消滅＆初期化
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">ダイアログ制御データ</param>
        public CDtCabinetFileCheckInDialog( CDtDialogData i_dialogData )
            : base( i_dialogData )
        {
            // Merged before InitializeComponent so that resources in the shared dictionary are
            // already in scope while the markup loads.
            this.Resources.MergedDictionaries.Add( CDtSharedDictionaryManager.SharedDictionary );

            lock( s_lockObject )
            {
                // コンポーネントの初期化処理
                this.InitializeComponent();
            }

            // 入力してくださいテキストボックスにフォーカスを設定する
            this.m_checkInComment.Focus();

            // Expected layout: [0] file name, [1] enable flag for the all-files checkbox, [2]
            // comment mode, [3] show-file-name flag, [4] restrict data. Any other shape is
            // ignored, and every control keeps its markup defaults.
            object[] individualDatas = (i_dialogData != null) ? i_dialogData.IndividualData as object[] : null;
            if( (individualDatas != null) && (individualDatas.Length == 5) )
            {
                // An empty or non-string name leaves the label untouched.
                string file = individualDatas[0] as string;
                if( !string.IsNullOrEmpty(file) )
                {
                    this.FileName = file;
                }
                
                bool? checkFileAll = individualDatas[1] as bool?;
                if( checkFileAll != null )
                {
                    // Only the checkbox's enabled state comes from the caller; its checked state
                    // is not set here.
                    this.CheckFileAll.IsEnabled = (bool)checkFileAll;
                }

                // フォルダ＆ファイル共通部品で設定したいプロパティが存在するのでnullチェック不要、ここでキャスト
                this.CheckinCommentType = (DtCheckinCommentType)individualDatas[2];
                // 「OKボタン」を非活性にさせる
                // リソースID:GL_FLV_0010_0005
                if (this.CheckinCommentType.Equals(DtCheckinCommentType.Mondatory))
                {
                    // OK starts disabled because the comment box is still empty at this point.
                    this.m_okButton.IsEnabled = false;

                    // The handler is attached only in mandatory mode, so in other modes OK stays
                    // enabled whatever is typed.
                    this.m_checkInComment.TextChanged += this.checkInCommentTextChangedEventHandler;
                }

                // Unboxed directly, so a null or non-bool element throws here.
                bool displayFileNameFlag = (bool)individualDatas[3];
                if( displayFileNameFlag == false )
                {
                    this.m_fileText.Visibility = System.Windows.Visibility.Collapsed;
                }
                // A wrong type yields null, which turns off the length check on OK.
                this.RestrictData = individualDatas[4] as CDtRestrictData;
            }
        }
        #endregion

        #region ユーザーイベントハンドラ

        /// <summary>
        /// OKボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void okButtonClickEventHandler( object sender, RoutedEventArgs e )
        {
            // 入力してくださいテキストボックスの値を保持
            string comment = this.m_checkInComment.Text;

            // 文字列の前後に含まれる空白を削除する
            try
            {
                // The trimmed value is the one that gets length-checked and later stored in
                // Comment.
                if( !string.IsNullOrEmpty(comment) )
                {
                    comment = CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(comment);
                }

                // バージョンコメント文字数のチェック
                if (this.RestrictData != null)
                {
                    // A comment over the limit surfaces as the CDtTextMaxLengthOverException
                    // caught below.
                    CDtRestrictDataHelper.DocumentVersionCommentCheck(this.RestrictData, comment);
                }
            }
            catch (Selnevel.elroVo.Browser.Common.CDtTextMaxLengthOverException exc)
            {
                CDtDefines.Logger.LogErrorException(exc); // ログtraceexp

                // The message is built from the limit carried by the exception and from its error
                // code in hexadecimal form.
                CDtMessageData messageData = CDtMessageDataCommon.CreateBrowserMessageData(
                        exc, 
                        "MG_FLV_0094", 
                        exc.VersionCommentMaxLength, 
                        CDtBrowserErrorCodeManager.Instance.GetHexadecimalProperty(exc.HexadecimalErrorCode));
                CDtBrowserMessageBoxHelper.ShowMessageBox(this, messageData);
                // Focus returns to the comment box. The early return leaves Result at None and the
                // dialog open, so the user can shorten the text.
                this.m_checkInComment.Focus();

                // ファイルチェック時の動作をおかしくするので抜ける
                return;
            }
            // 予期していない例外が起こった場合
            catch( Exception exc )
            {
                // Any other exception is only logged. Execution falls through, and the dialog
                // still closes with OK, using the comment as it stood when the exception occurred.
                CDtDefines.Logger.LogErrorException(exc); // ログtraceexp
            }

            // ダイアログの表示設定を保存する
            hideCheckInCommentDialog();

            // Comment is assigned only on this path; after Cancel or a title-bar close it keeps
            // its previous value, which is null for a new dialog.
            this.m_comment = comment;

            this.Result = DtBrowserDialogResult.OK;

            // Result is set before Close, so the closing handler sees OK and leaves it alone.
            this.Close();
        }


        /// <summary>
        /// キャンセルボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">ルーティングイベントデータ</param>
        private void cancelButtonClickEventHandler( object sender, RoutedEventArgs e )
        {
            // Close raises the closing handler, which finds Cancel already set.
            this.Result = DtBrowserDialogResult.Cancel;

            this.Close();
        }

        /// <summary>
        /// ウィンドウ終了イベントハンドラ
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベントデータ(未使用)</param>
        private void windowClosingEventHandler( object sender, System.ComponentModel.CancelEventArgs e )
        {
            // Runs for every close, including those started by the OK and Cancel buttons.
            judgeCloseButtonClicked();
        }
        #endregion

        #region 内部関数
        /// <summary>
        /// ×ボタンがクリックされたか判断する
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // Still None means no button set a result, as with the title-bar close button, and
            // that case is treated as Cancel.
            if( this.Result == DtBrowserDialogResult.None )
            {
                // ×ボタンクリック
                this.Result = DtBrowserDialogResult.Cancel;
            }
        }

        /// <summary>
        /// 「このダイアログを閉じる」が選択された場合はチェックイン理由の表示を行わない
        /// 再度ダイアログを表示させたい場合はシステム環境設定の画面で
        /// 「チェックイン理由の入力・表示(表示する/表示しない)」を再度表示する設定を選択する設定項目を配置する
        /// </summary>
        private void hideCheckInCommentDialog()
        {
            // Tracks whether the stored flag actually changes, so the settings file is written
            // only on a change. Example: if the box is checked while the stored flag is false, the
            // flag becomes true and the file is saved; if the box is checked while the flag is
            // already true, nothing is saved.
            bool isWrite = false;

            if (this.m_hideCheckInCommentDialog.IsChecked == true)
            {
                // 前回と表示状態が異なる場合は書き込みを行う
                if (!CDtUserSettings.SystemSettingXmlDocument.IsCheckInCommentDialog)
                {
                    isWrite = true;
                }

                // 非表示に設定する
                CDtUserSettings.SystemSettingXmlDocument.IsCheckInCommentDialog = true;
            }
            else
            {
                // 前回と表示状態が異なる場合は書き込みを行う
                if (CDtUserSettings.SystemSettingXmlDocument.IsCheckInCommentDialog)
                {
                    isWrite = true;
                }

                // 表示に設定する
                CDtUserSettings.SystemSettingXmlDocument.IsCheckInCommentDialog = false;
            }

            // 状態が切り替わった場合のみファイル書き出しを行う
            if (isWrite)
            {
                try
                {
                    // A CDtBrowserXmlSaveException is swallowed, which leaves the in-memory flag
                    // changed while the file keeps the old value. Other exception types propagate
                    // out of this method.
                    CDtUserSettings.SaveSystemSettingSettingFile();
                }
                    // ファイル書き込みに失敗した場合は何もしない
                catch (CDtBrowserXmlSaveException) { }
            }
            return;
        }

        /// <summary>
        /// チェックイン理由の入力状態が「入力してください」だった場合で、
        /// 空文字しか入力されていない場合は、OKボタンを非活性にして、
        /// 文字が入力された場合に、OKボタンを活性化させる
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベントデータ(未使用)</param>
        private void checkInCommentTextChangedEventHandler(object sender, TextChangedEventArgs e)
        {
            // Line breaks are stripped before trimming, so text made up only of line breaks and
            // the characters the trim removes leaves OK disabled. Any other character enables it.
            if (this.CheckinCommentType.Equals(DtCheckinCommentType.Mondatory))
            {
                // 空文字しか入力されていない場合は処理を行わない
                if (string.IsNullOrEmpty(CDtBrowserConvertUtility.TrimWhiteSpaceAndTab(
                                            this.m_checkInComment.Text.Replace( "\r", "" ).Replace( "\n", "" ))))
                {
                    this.m_okButton.IsEnabled = false;
                }
                else
                {
                    this.m_okButton.IsEnabled = true;
                }
            }
        }

        #endregion
    }
}
