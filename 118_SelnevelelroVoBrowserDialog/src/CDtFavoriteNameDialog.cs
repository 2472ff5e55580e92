/*
 * Asks for a favorite name, for adding a new one or renaming an existing one, and reports OK or
 * Cancel through Result. The constructor reads a four-element payload: the Add or Update type,
 * category condition data, the item wrapper and the category. Add swaps in resource strings for
 * the title, label and buttons. Category data switches on category mode, where OK also checks for
 * duplicate and restricted names. Callers use ShowDialog(string), which prefills the name, shows
 * the window modally and returns Result, then read FavoriteName.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Selnevel.elroVo.Browser.Common;

using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.Dialog
{
    /**********************/
    /* Standard Search Favorite Name Dialog */
    /**********************/
    /// <summary>
    /// Interaction logic for FavoriteNameDialog.xaml
    /// </summary>
    public partial class CDtFavoriteNameDialog : CDtDialogBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CDtFavoriteNameDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            InitializeComponent();

            // Data assignment
            object[] individualData
                = i_dialogData == null
                    ? null
                    : i_dialogData.IndividualData as object[];

            // Any other payload shape leaves the defaults: not category mode and no MaxLength set
            // here.
            if(individualData != null && individualData.Length == 4)
            {
                m_dialogType = (DtSearchFavoriteType)individualData[0];

                // Only Add changes the captions; Update keeps the text defined in the window
                // markup.
                if(DtSearchFavoriteType.Add.Equals(m_dialogType))
                {
                    Title     = FindResource("GL_SUI_0002_0001") as string;
                    m_favoriteNameLabel.Content = FindResource("GL_SUI_0002_0002") as string;
                    m_okButton.Content          = FindResource("GL_SUI_0002_0003") as string;
                    m_cancelButton.Content      = FindResource("GL_SUI_0002_0004") as string;
                }

                m_categorySearchConditionData = individualData[1] as CDtCategorySearchConditionData;
                // Without category data the ordinary limit COND_NAME_MAX_SIZE applies; with it the
                // limit is fixed at 50 and the item wrapper is taken from element 2.
                if (m_categorySearchConditionData == null)
                {
                    m_isCategorySearch = false;
                    m_favoriteNameTextBox.MaxLength = CDtSearchUtility.COND_NAME_MAX_SIZE;
                }
                else
                {
                    m_isCategorySearch = true;
                    m_favoriteNameTextBox.MaxLength = 50;
                    m_categorySearchItemWrapper = individualData[2] as CDtCategorySearchItemWrapper;
                }

                // Used by the restricted-name check when OK is pressed.
                m_category = individualData[3] as CDtCategory;
            }

        }

        /// <summary>
        /// For accessing the TextBox member field.
        /// </summary>
        public string FavoriteName
        {
            get
            {
                // Raw text; once OK has been pressed it holds the trimmed name.
                return m_favoriteNameTextBox.Text;
            }
            set
            {
                m_favoriteNameTextBox.Text = value;
            }
        }

        /// <summary>
        /// OK button clicked callback.
        /// </summary>
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // The trimmed name is written back so FavoriteName returns it; a blank name closes
            // with Cancel.
            string trimmedFavoriteName = m_favoriteNameTextBox.Text.Trim();
            m_favoriteNameTextBox.Text = trimmedFavoriteName;

            // Trim name and check if there's nothing entered.
            if (String.IsNullOrEmpty(trimmedFavoriteName))
            {
                Result = DtBrowserDialogResult.Cancel;
                Close();
                return;
            }

            //カテゴリ検索の場合は、同名チェック
            if(m_isCategorySearch)
            {
                string checkItemID=null;

                //登録名変更
                if(DtSearchFavoriteType.Update.Equals(m_dialogType))
                {
                    // On a rename the item's own ID is passed so it does not clash with its
                    // current name; an add passes null.
                    checkItemID = m_categorySearchItemWrapper.ItemID;
                }
                //同名確認（同カテゴリ内)
                CDtResultData resultData = null;
                try
                {
                    // Two checks run in order, a same-name check within the category and then a
                    // restricted-name check for m_category. An error with a message shows a
                    // message box and returns without closing, so the user can edit the name.
                    resultData
                        = m_categorySearchConditionData
                            .CheckSameNameItem(trimmedFavoriteName,checkItemID);

                    if(DtResultType.Error.Equals(resultData.Result)
                    && resultData.ErrorMessageData != null)
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, resultData.ErrorMessageData);
                        return;
                    }

                    //禁止名チェック
                    resultData
                        = CDtCategorySearchConditionData.CheckRestrictNameItem(m_category, trimmedFavoriteName);

                    if (DtResultType.Error.Equals(resultData.Result)
                    && resultData.ErrorMessageData != null)
                    {
                        CDtBrowserMessageBoxHelper.ShowMessageBox(this, resultData.ErrorMessageData);
                        return;
                    }
                }
                finally
                {
                    // On any error whose detail is Length, the text is reselected for editing;
                    // this finally block also runs on the success path.
                    if (DtResultType.Error.Equals(resultData.Result))
                    {
                        if (DtRenameResultType.Length.Equals(resultData.DetailData))
                        {
                            selectTextBox();
                        }
                    }
                }
            }

            // Reached in ordinary mode or when both category checks pass.
            Result = DtBrowserDialogResult.OK;
            Close();
        }

        /// <summary>
        /// Cancel button clicked callback.
        /// </summary>
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = DtBrowserDialogResult.Cancel;
            Close();
        }

        private void windowClosingEventHandler(object sender, CancelEventArgs e)
        {
            // A close without a button press still yields a definite result.
            judgeCloseButtonClicked();
        }

        private void textChangedHandler(object sender, TextChangedEventArgs e)
        {
            // Re-evaluated on every text change, including the prefill in ShowDialog.
            setOkButtonEnabled();
        }

        /// <summary>
        /// Decide whether to enable OK button or not using the form content.
        /// </summary>
        private void setOkButtonEnabled()
        {
            // Innocent until proven guilty!!
            bool enableOkButton = false;

            // Trim name and check if there's something entered.
            if (!String.IsNullOrEmpty(m_favoriteNameTextBox.Text.Trim()))
            {
                enableOkButton = true;
            }

            m_okButton.IsEnabled = enableOkButton;
        }

        /// <summary>
        /// 機能検索 : ライブラリ(機能検索) : 表示名の変更
        /// 機能検索 : ライブラリ(機能検索) : 新規タブに表示
        /// </summary>
        /// <param name="i_name">表示名</param>
        /// <returns>OK:OKボタン Cancel:キャンセルボタン</returns>
        public DtBrowserDialogResult ShowDialog(string i_name)
        {
            // Setting the text fires the text-changed handler; the text is selected before the
            // modal loop starts, and Result is read once the window has closed.
            FavoriteName = i_name;
            setOkButtonEnabled();
            selectTextBox();
            ShowDialog();

            return Result;
        }

        private void judgeCloseButtonClicked()
        {
            // None means no button set a result, as when the window is closed from the title bar,
            // and it is treated as Cancel.
            if(Result == DtBrowserDialogResult.None)
            {
                Result = DtBrowserDialogResult.Cancel;
            }
        }

        /// <summary>
        /// 表示名入力欄を選択する。
        /// </summary>
        private void selectTextBox()
        {
            m_favoriteNameTextBox.Focus();
            // Text is selected only when there is some, so an empty box just gets focus.
            if (!String.IsNullOrEmpty(m_favoriteNameTextBox.Text))
            {
                m_favoriteNameTextBox.SelectAll();
            }
        }

        private DtSearchFavoriteType m_dialogType;

        private bool m_isCategorySearch;
        private CDtCategorySearchConditionData m_categorySearchConditionData;
        private CDtCategorySearchItemWrapper m_categorySearchItemWrapper;
        private CDtCategory m_category;
    }
}
