/*
 * Lets the user enter or confirm a circulation comment in one of three layouts, chosen by the
 * length of the IndividualData array: one element for editing, three for exporting a single file,
 * four for exporting several. The constructor records the layout in m_commentType first, because
 * the Comment setter uses it to choose which text box shows the comment. On OK the text of the
 * active box is copied into m_comment and Result becomes OK. The caller then reads Comment, and
 * IsCommentRenew tells whether that comment should be applied. Closing without OK or Cancel
 * reports Cancel.
 */
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using CDtBrowserDialogResult = Selnevel.elroVo.Browser.Common.DtBrowserDialogResult;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    ///回覧コメントを入力するダイアログ
    /// </summary>
    public partial class CDtCircularCommentDialog : CDtDialogBase
    {
        #region private変数

        /// <summary>
        /// The layout the dialog was built for. It keeps its default when the data length matches
        /// no layout.
        /// </summary>
        private enum DtCircularCommentType
        {
            None,           // なし
            Edit,           // 編集
            SingleExport,   // 単一書出し
            MultipleExport, // 複数書出し
        }

        /// <summary>
        /// Holds the incoming comment and, after OK, the text taken from the active text box.
        /// </summary>
        private string m_comment;                                   // 入力されたコメント
        private DtCircularCommentType m_commentType;                // 回覧コメントダイアログの種類
        #endregion

        #region public変数

        /// <summary>
        /// 入力されたコメント
        /// </summary>
        public string Comment
        {
            get
            {
                return this.m_comment;
            }
            // Also writes the value into the edit box, or into the export box for either export
            // layout, so m_commentType must already be set when this runs.
            private set
            {
                this.m_comment = value;
                if (this.m_commentType.Equals(DtCircularCommentType.Edit))
                {
                    m_circularComment_Edit.Text = m_comment;
                }
                else
                {
                    m_circularComment_Export.Text = m_comment;
                }
            }
        }

        /// <summary>
        /// 入力されたコメントを採用するかどうかを表す値
        /// </summary>
        public bool IsCommentRenew { get; private set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_dialogData">DialogDataオブジェクト</param>
        public CDtCircularCommentDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary); //リソースディクショナリーをマージする.
            this.InitializeComponent();
            object[] datas = (null != i_dialogData) ? i_dialogData.IndividualData as object[] : null;
            // A null array, or a length other than 1, 3 or 4, leaves m_commentType at its default
            // and skips all layout-specific setup.
            if (null != datas)
            {
                // 編集時
                if (1 == datas.Length)
                {
                    // Set before Comment is assigned, so the setter targets the edit text box.
                    this.m_commentType = DtCircularCommentType.Edit;
                    // 書出し時専用のUI要素を折りたたむ
                    this.m_dialogExplanationLabel.Visibility = Visibility.Collapsed;
                    this.m_circularCommentGroupBox_Export.Visibility = Visibility.Collapsed;

                    string inputedComment = datas[0] as string;
                    // A null or empty incoming comment leaves the box with its markup text.
                    if (!String.IsNullOrEmpty(inputedComment))
                    {
                        this.Comment = inputedComment;
                    }
                    // In edit mode the typed comment is always the one to apply.
                    this.IsCommentRenew = true;
                    this.m_circularComment_Edit.Focus();
                }
                // 単一書出し時
                else if (3 == datas.Length)
                {
                    // Expected elements are the comment, the master file name and the revision.
                    this.m_commentType = DtCircularCommentType.SingleExport;
                    // 編集時専用のUI要素を折りたたむ
                    this.m_commentPanel_Edit.Visibility = Visibility.Collapsed;
                    this.m_radioButtonPanel.Visibility = Visibility.Collapsed;
                    // Gives the export panel a 7-unit left and top margin now that the panels
                    // above it are collapsed.
                    this.m_commentPanel_Export.Margin = new Thickness(7, 7, 0, 0);
                    // アクセスキー用にコメント入力テキストボックスを指定
                    this.m_circularCommentGroupLabel_Export.Target = this.m_circularComment_Export;

                    string inputedComment = datas[0] as string;
                    if (!String.IsNullOrEmpty(inputedComment))
                    {
                        this.Comment = inputedComment;
                    }

                    // A missing name or revision becomes an empty string, so the format call still
                    // gets two arguments.
                    string masterFileName = datas[1] as string;
                    if (String.IsNullOrEmpty(masterFileName))
                    {
                        masterFileName = String.Empty;
                    }

                    string revision = datas[2] as string;
                    if (String.IsNullOrEmpty(revision))
                    {
                        revision = String.Empty;
                    }
                    // Looked up by key from the merged resources. The master file name fills {0}
                    // and the revision fills {1}; for example, "A-100" and "3" give {0}="A-100"
                    // and {1}="3".
                    string formatText = this.TryFindResource("GL_OTB_0032_0005") as string;
                    this.m_dialogExplanationLabel.Text = String.Format(Thread.CurrentThread.CurrentCulture, formatText, masterFileName, revision);
                    this.IsCommentRenew = true;
                    this.m_circularComment_Export.Focus();
                }
                // 複数書出し時
                else if (4 == datas.Length)
                {
                    // Expected elements are the comment, a file count as a boxed int, the
                    // revision, and a nullable bool for the same-comment choice.
                    this.m_commentType = DtCircularCommentType.MultipleExport;
                    // 編集時専用のUI要素を無効化
                    this.m_commentPanel_Edit.Visibility = Visibility.Collapsed;
                    // The export panel starts disabled and IsCommentRenew false, so existing
                    // comments are kept unless a radio button choice changes this.
                    this.m_commentPanel_Export.IsEnabled = false;

                    string inputedComment = datas[0] as string;
                    if (!String.IsNullOrEmpty(inputedComment))
                    {
                        this.Comment = inputedComment;
                    }

                    // A null count shows as 0; a non-null element must be a boxed int.
                    int count = 0;
                    if (null != datas[1])
                    {
                        count = (int)datas[1];
                    }

                    string revision = datas[2] as string;
                    if (String.IsNullOrEmpty(revision))
                    {
                        revision = String.Empty;
                    }

                    string formatText = this.TryFindResource("GL_OTB_0032_0006") as string;
                    // Example: a count of 5 and revision "2" fill {0}=5 and {1}="2".
                    this.m_dialogExplanationLabel.Text = String.Format(Thread.CurrentThread.CurrentCulture, formatText, count, revision);
                    this.IsCommentRenew = false;

                    // A null or non-bool element skips the preselection below and leaves focus
                    // unchanged.
                    bool? sameComment = datas[3] as bool?;
                    if (null != sameComment)
                    {
                        // False selects the same-comment option and disables the filled-in option.
                        // True only moves focus to OK.
                        if (false.Equals(sameComment) && null != sameComment)
                        {
                            // Checking this button raises its Checked event; if
                            // radioButtonCheckedHandler handles it, IsCommentRenew becomes true
                            // and the export panel is enabled.
                            this.m_sameCommentRadioButton_Export.IsChecked = true;
                            // 書出し時、書出し対象のファイルが1つでも存在しなかったら、「含まれる全てのファイルに対して同じコメント」は選択できない
                            this.m_filledinCommentRadioButton_Export.IsEnabled = false;
                            // アクセスキー用に同じコメントラジオボタンを指定
                            this.m_circularCommentGroupLabel_Export.Target = this.m_sameCommentRadioButton_Export;
                            this.m_circularComment_Export.Focus();
                        }
                        else
                        {
                            // The radio buttons and the disabled panel stay as set above.
                            this.m_okButton.Focus();
                        }
                    }
                }
            }
        }

        #endregion

        #region ハンドラ

        /// <summary>
        /// ラジオボタンのチェック時のハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        private void radioButtonCheckedHandler(object sender, RoutedEventArgs e)
        {
            // The filled-in option disables the comment panel and means the new comment is not
            // applied. Any other checked option enables the panel and applies the comment.
            if (this.m_filledinCommentRadioButton_Export.IsChecked.Value)
            {
                this.IsCommentRenew = false;
                // The null check lets this run even before the panel field is assigned, for
                // example if a radio button is checked while the window is still being built.
                if (null != this.m_commentPanel_Export)
                {
                    this.m_commentPanel_Export.IsEnabled = false;
                }
            }
            else
            {
                this.IsCommentRenew = true;
                if (null != this.m_commentPanel_Export)
                {
                    this.m_commentPanel_Export.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Okボタンクリック時のハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        private void okButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Writes m_comment directly rather than through Comment, so the text box is not
            // written back to itself. Edit uses the edit box; both export layouts, and the
            // default, use the export box.
            if (this.m_commentType.Equals(DtCircularCommentType.Edit))
            {
                m_comment = this.m_circularComment_Edit.Text;
            }
            else
            {
                m_comment = this.m_circularComment_Export.Text;
            }

            // Set before Close, so the closing handler keeps OK.
            this.Result = DtBrowserDialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Cancelボタンクリック時のハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">イベントデータ</param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Set before Close, so the closing handler keeps Cancel.
            this.Result = DtBrowserDialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Window.Closingイベントのハンドラ
        /// </summary>
        /// <param name="sender">イベントの送信元.</param>
        /// <param name="e">イベントデータ.</param>
        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            this.judgeCloseButtonClicked();
        }

        #endregion

        #region privateメソッド.

        /// <summary>
        /// ダイアログのCloseボタンが押されたかどうか判定.
        /// </summary>
        private void judgeCloseButtonClicked()
        {
            // Closing from the title bar arrives with None and is reported as Cancel. OK and
            // Cancel results are kept.
            if (Result == CDtBrowserDialogResult.None)
            {
                Result = CDtBrowserDialogResult.Cancel;
            }
        }

        #endregion
    }
}
