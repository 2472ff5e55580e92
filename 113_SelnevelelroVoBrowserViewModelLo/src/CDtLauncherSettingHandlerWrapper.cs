/*
 * Reads and writes the launcher's automatic-start setting through CDtLauncherSettingHandler, and
 * turns failures into CDtResultData errors instead of exceptions. GetAutoLaunch fills a result
 * object supplied by the caller. It keeps that object in a field so the error callback handed to
 * the handler can mark the same object as failed. SetAutoLaunch is static, builds its own result,
 * and writes one flag for two application IDs.
 */
using System;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.TaskTray.Utility;

namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// <para>ランチャーの起動情報の設定を行います。</para>
    /// </summary>
    public class CDtLauncherSettingHandlerWrapper
    {
        /// <summary>
        /// <para>イメージウェアデスクトップの起動　Application名　ID</para>
        /// </summary>
        const string MAINBROWSER_APPLICATION_NAME_ID = "elroVo.Browser.MainBrowser.exe";

        /// <summary>
        /// <para>インテグレートエディタ起動ファイル ID。イメデス常駐時に取得したインテグレートエディタの起動情報をRun起動に書き込むために使用。</para>
        /// </summary>
        const string INTEGRATE_EDITOR_APPLICATION_NAME_ID = "elroVo.Editor.Integrate.EditorProcess.exe";

        /// <summary>
        /// <para>イメージウェアデスクトップ起動要求結果(起動要求結果により、イメージウェアデスクトップ起動ステータスProperty(InPause/Running)を判別する)</para>
        /// </summary>
        CDtResultData m_imagewareDesktopStatusLoadResult = null;

        /// <summary>
        /// <para>ランチャーの自動起動設定を返す</para>
        /// </summary>
        public void GetAutoLaunch(CDtResultData io_imagewareDesktopStatusLoadResult)
        {
            try
            {
                // A null result object leaves nothing to report into, so the method returns
                // without reading the setting or logging.
                if (io_imagewareDesktopStatusLoadResult == null)
                {
                    return;
                }

                // This must be stored before the handler call, because
                // setLauncherSettingErrorMessage writes into this field; it is passed as the error
                // callback and is also called from the catch.
                m_imagewareDesktopStatusLoadResult = io_imagewareDesktopStatusLoadResult;

                //初期値として”True”を設定
                m_imagewareDesktopStatusLoadResult.DetailData = true;

                CDtLauncherSettingHandler launcherSettingHandlerWrapper = new CDtLauncherSettingHandler();
                // DetailData is overwritten with the handler's answer. If the call throws, the
                // preset true stays and Result becomes Error, so Result must be checked before
                // DetailData is trusted.
                m_imagewareDesktopStatusLoadResult.DetailData = launcherSettingHandlerWrapper.GetAutoLaunch(MAINBROWSER_APPLICATION_NAME_ID, new ShowErrorMsgDelegate(setLauncherSettingErrorMessage));

            }
            catch (Exception exc)
            {
                //例外発生時
                CDtDefines.Logger.LogErrorException(exc);
                //(005)ランチャーの設定値の取得に失敗しました
                setLauncherSettingErrorMessage();
            }
        }


         /// <summary>
        /// <para>エラーメッセージを設定します。</para>
        /// </summary>
        void setLauncherSettingErrorMessage()
        {
            //例外発生時
            m_imagewareDesktopStatusLoadResult.Result = DtResultType.Error;
            //(005)ランチャーの設定値の取得に失敗しました
            m_imagewareDesktopStatusLoadResult.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_TDM_0011", CDtBrowserErrorCodeManager.Instance.GetProperty("011"));
        }

        /// <summary>
        /// <para>ランチャーの自動起動設定を設定する</para>
        /// </summary>
        public static CDtResultData SetAutoLaunch(bool i_isImagewareDesktopStartUp)
        {
            CDtResultData CDtResultData = new CDtResultData();
            try
            {
                // Both IDs receive the same flag, main browser first. If the first save throws,
                // the second is never attempted and the returned result carries the error.
                CDtLauncherSettingHandler launcherSettingHandlerWrapper = new CDtLauncherSettingHandler();
                // イメージウェアデスクトップの自動起動を保存します。
                launcherSettingHandlerWrapper.SetAutoLaunch(MAINBROWSER_APPLICATION_NAME_ID, i_isImagewareDesktopStartUp);
                // インテグレートエディタの自動起動を保存します。
                launcherSettingHandlerWrapper.SetAutoLaunch(INTEGRATE_EDITOR_APPLICATION_NAME_ID, i_isImagewareDesktopStartUp);
            }
            catch (Exception exc)
            {
                //例外発生時
                CDtDefines.Logger.LogErrorException(exc);

                //例外発生時
                CDtResultData.Result = DtResultType.Error;
                //(003)イメージウェアデスクトップ起動設定の保存に失敗しました。
                CDtResultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData("MG_TDM_0003", CDtBrowserErrorCodeManager.Instance.GetProperty("021"));
            }
            // On success the result is returned as constructed; nothing sets its fields here.
            return CDtResultData;
        }

    }
}
