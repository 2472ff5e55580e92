/*
 * Code-behind for the final page of the send-button wizard. It merges the shared resource
 * dictionary, builds the XAML content, and shows an end-page image from the image data folder when
 * that file exists.
 */
using System.IO;
using System.Reflection;
using System.Windows.Controls;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// Send Buttonウィザードの設定終了ページ
    /// 
    /// 【クラス概要】
    /// Send Buttonウィザードの設定終了ページのビューです。
    /// 【注意】
    /// なし
    /// </summary>
    public sealed partial class CDtSBSettingEndPageView : UserControl
    {
        /// <summary>
        /// Send Buttonウィザード設定終了ページのビューのインスタンスを初期化します。
        /// </summary>
        public CDtSBSettingEndPageView()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);

                //共有リソースの設定を追加
                Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);

                // The shared dictionary is merged first so that resources the XAML refers to can
                // be found while the component loads.
                InitializeComponent();

                //入力画面イメージを表示
                if (true == File.Exists(
                    CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtSBSettingConstants.END_PAGE_IMAGE_NAME))
                {
                    // The path is built by plain string concatenation with no separator added.
                    // When the file is missing, m_endPageImage is left as the XAML defines it.
                    CDtBrowserImageUtility.CreateDirectImage(
                        this.m_endPageImage, CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + CDtSBSettingConstants.END_PAGE_IMAGE_NAME);
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                               MethodBase.GetCurrentMethod().DeclaringType.Name +
                               "." + MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
