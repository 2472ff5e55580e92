/*
 * A WPF dialog asks whether an existing cabinet folder should be overwritten, offering Yes, All
 * Yes, No and Cancel buttons and a no-overwrite check box. The constructor reads a four-element
 * object array from the dialog data: the folder name, whether All Yes is enabled, whether Cancel
 * is enabled, and the check box state. An entry of the wrong type is skipped, and the XAML default
 * stays. Each button handler stores a result and closes the window. The closing handler turns a
 * close with no result into Cancel or No, then logs the check box state and the final result.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;                 //for Image 
using System.Windows.Media.Imaging;            //for BitmapImage 
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Wrote source comments in Japanese because our product is developed in Japanese.
    /// </summary>
    public sealed partial class CDtCabinetFolderOverwriteConfirmDialog : CDtDialogBase
    {
        private string m_folderName;

        public string FolderName
        {
            get { return m_folderName; }
            // Setting the name also rewrites the attention text, passing the name as the first
            // format argument of the localized message.
            private set
            {
                /* 
                 * HA24016 ロジック＋処理フローの追加と修正 P102
                 * 確認画面表示データの文言に与えられたフォルダ名を設定する
                 */
                m_folderName = value;
                // If lookup or formatting fails, the helper returns an empty string, so the text
                // is blanked rather than an exception thrown.
                m_textAttention.Text = CDtCabinetLocalizeData.GetPropertyFromResourceDictionary(this, "GL_FLV_0020_0001", value);
            }
        }

        /// <summary>
        /// Exposed so the check box state can be read from outside, and it is logged on close.
        /// </summary>
        public CheckBox NoOverwriteCheckBox
        {
            get { return m_noOverwriteCheckBox; }
        }

        /// <param name="i_dialogData"></param>
        public CDtCabinetFolderOverwriteConfirmDialog(CDtDialogData i_dialogData)
            : base(i_dialogData)
        {
            // The shared dictionary is merged before InitializeComponent, so its resources are
            // already reachable while the XAML loads and by later FindResource lookups.
            Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

            // The named controls used below only exist after this call, so assigning FolderName or
            // button states earlier would fail.
            InitializeComponent();

            /*
             * 全体データとタブ固有データを抽出する
             */
            object[] objects = null != i_dialogData ? i_dialogData.IndividualData as object[] : null;

            // Only an array of exactly four items is used; for example, a three-item array leaves
            // every control at its XAML default.
            if (null != objects && 4 == objects.Length)
            {
                /*
                 * フォルダ名のアタッチ
                 */
                string folderName = objects[0] as string; ;
                // A null or empty name leaves the attention text as defined in XAML.
                if (!string.IsNullOrEmpty(folderName))
                {
                    FolderName = folderName;
                }

                /*
                 * すべてはいの活性状態を設定する
                 */
                bool? allYesweDisableCondition = objects[1] as bool?;
                // Using "as bool?" gives null for a missing or non-bool entry, so the button keeps
                // its default.
                if (allYesweDisableCondition.HasValue)
                {
                    m_allYesButton.IsEnabled = allYesweDisableCondition.Value;
                }

                /*
                 * キャンセルの活性状態を設定する
                 */
                bool? cancelIsEnable = objects[2] as bool?;
                if (cancelIsEnable.HasValue)
                {
                    m_cancelButton.IsEnabled = cancelIsEnable.Value;
                }

                /*
                 * チェック状態を設定する
                 */
                bool? noOverwriteIsChecked = objects[3] as bool?;
                if (noOverwriteIsChecked.HasValue)
                {
                    NoOverwriteCheckBox.IsChecked = noOverwriteIsChecked.Value;
                }
            }

            // A failure to load the image or to set focus is logged first, because the exception
            // thrown instead carries only a message.
            try
            {
                // Imageに画像を反映します
                CDtBrowserImageUtility.CreateDirectImage(m_folderOverwriteConfirmImage, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "symbol_checkout.png");

                // はいボタンにフォーカスを当てる
                m_yesButton.Focus();
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                throw new CDtCreateInstanceException("インスタンスの生成に失敗しました。");
            }
        }
        /// <summary>
        /// はいボタンをクリックされた際のハンドラです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void yesButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            // Result is set before Close so the closing handler sees a value other than None and
            // keeps it.
            Result = DtBrowserDialogResult.Yes;
            Close();
        }

        /// <summary>
        /// すべてはいボタンをクリックされた際のハンドラです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void allYesButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            Result = DtBrowserDialogResult.AllYes;
            Close();
        }

        /// <summary>
        /// いいえボタンをクリックされた際のハンドラです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void noButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            Result = DtBrowserDialogResult.No;
            Close();
        }

        /// <summary>
        /// キャンセルボタンをクリックされた際のハンドラです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButtonClickEventHandler(object sender, RoutedEventArgs e)
        {
            Result = DtBrowserDialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// This runs for every close, including one without a button click; the finally block logs
        /// even if judging the result throws.
        /// </summary>
        private void windowClosingEventHandler(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, null, null);
                judgeCloseButtonClicked();
            }
            finally
            {
                // IsChecked is a nullable bool, and an indeterminate (null) state is logged as
                // false.
                CDtDefines.Logger.LogCommand(false, this.ToString(), "NoOverwrite[{0}]", null != NoOverwriteCheckBox.IsChecked && (bool)NoOverwriteCheckBox.IsChecked);
                CDtDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Result={0}", Result);
            }
        }

        private void judgeCloseButtonClicked()
        {
            // None here means the window was closed without any button. It maps to Cancel while
            // Cancel is enabled, otherwise to No, so closing never yields a result the disabled
            // button would refuse.
            if (DtBrowserDialogResult.None == Result)
            {
                if (m_cancelButton.IsEnabled)
                {
                    Result = DtBrowserDialogResult.Cancel;
                    return;
                }

                Result = DtBrowserDialogResult.No;
            }
        }
    }
}
