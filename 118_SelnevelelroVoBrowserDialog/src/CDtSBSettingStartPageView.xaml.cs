/*
 * Builds the start page of the send button wizard. The shared resource dictionary is merged before
 * the XAML loads. The start page image is drawn into m_startPageImage only when its file exists in
 * the image data folder. Start and end of the constructor are logged, and the end is logged in the
 * finally block even if a step throws.
 */
#region using

using System.IO;
using System.Reflection;
using System.Windows.Controls;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;

#endregion

namespace Selnevel.elroVo.Browser.Dialog
{
    /// <summary>
    /// CDtSBSettingStartPageView.xaml の相互作用ロジック
    /// </summary>
    public sealed partial class CDtSBSettingStartPageView : UserControl
    {
        #region public function

        /// <summary>
        /// コンストラクタ
        /// 初期化を行います。
        /// </summary>
        public CDtSBSettingStartPageView()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name
                );
                // This is added before InitializeComponent so that resources referenced by the
                // XAML can be found while it loads.
                this.Resources.MergedDictionaries.Add(CDtSharedDictionaryManager.SharedDictionary);
                InitializeComponent();

                // When the file is missing, the image element is left as the XAML defines it, and
                // nothing throws.
                if (File.Exists( CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH +
                                 CDtSBSettingConstants.START_PAGE_IMAGE_NAME ))
                {
                    CDtBrowserImageUtility.CreateDirectImage(
                        m_startPageImage,
                        CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH +
                        CDtSBSettingConstants.START_PAGE_IMAGE_NAME
                    );
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(
                    MethodInfo.GetCurrentMethod().DeclaringType.Name + "." +
                    MethodInfo.GetCurrentMethod().Name
                );
            }
        }
        #endregion
    }
}
