/*
 * Adds localized glossary resource dictionaries to the running WPF application's merged
 * dictionaries, at most once per file for the process. Each of the four public methods passes one
 * file name to CDtGlossaryHelper.AddGlossaryResource and has its own loaded flag. All four share
 * one lock, so concurrent calls cannot add the same dictionary twice. Each call needs
 * Application.Current to exist, since the resources are reached through it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Selnevel.elroVo.Library.UI;
using System.Windows;

namespace Selnevel.elroVo.Binder.Common
{
    /// <summary>
    /// <para>機能：glファイルのヘルパです。</para>
    /// <para>備考：</para>
    /// </summary>
    public static class CDtLocalizeHelper
    {
        /// <summary>
        /// <para>機能：エディター用glファイル名です。</para>
        /// <para>備考：</para>
        /// </summary>
        private const string EDITOR_FILE_NAME = "gl_elrovo_binder_editor.xaml";

        /// <summary>
        /// <para>機能：ビューアー用glファイル名です。</para>
        /// <para>備考：</para>
        /// </summary>
        private const string VIEWER_FILE_NAME = "gl_elrovo_binder_viewer.xaml";

        /// <summary>
        /// <para>機能：シェア用　glファイル名です。</para>
        /// <para>備考：</para>
        /// </summary>
        private const string SHARE_FILE_NAME = "gl_elrovo_share.xaml";

        /// <summary>
        /// <para>機能：IWDコンバート用glファイル名です。</para>
        /// <para>備考：</para>
        /// </summary>
        private const string IWD_CONVERT_FILE_NAME = "gl_elrovo_iwd_convert.xaml";

        /// <summary>
        /// ロード済みかのフラグです。
        /// </summary>
        private static bool isLoaded = false;

        /// <summary>
        /// ロード済みかのフラグです。
        /// </summary>
        private static bool isIwdConvertLoaded = false;

        /// <summary>
        /// ロード済みかのフラグです。
        /// </summary>
        private static bool isBinderViewerLoaded = false;

        /// <summary>
        /// ロード済みかのフラグです。
        /// </summary>
        private static bool isShareLoaded = false;

        /// <summary>
        /// 排他制御用
        /// </summary>
        private static object s_lockObject = new object();

        /// <summary>
        /// <para>機能：エディター用用語集(gl)をアプリケーションのリソースに追加します。</para>
        /// <para>引数：なし</para>
        /// <para>戻り値：なし</para>
        /// <para>備考：追加は一度だけ行います</para>
        /// </summary>
        public static void AddGlossary()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
                // The flag is tested and set inside the lock, so two threads calling at once
                // cannot both see false and add the editor glossary twice. The lock object is
                // shared with the other three methods, so loads of different files also run one at
                // a time.
                lock (s_lockObject)
                {
                    if (!isLoaded)
                    {
                        CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, EDITOR_FILE_NAME);
                        // The flag is set only after AddGlossaryResource returns. If that call
                        // throws, the flag stays false and a later call tries again.
                        isLoaded = true;
                    }
                }
            }
            finally
            {
                // The end is logged in finally, so it appears even when adding the resource
                // throws.
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
        /// <summary>
        /// <para>機能：ビューアー用用語集(gl)をアプリケーションのリソースに追加します。</para>
        /// <para>引数：なし</para>
        /// <para>戻り値：なし</para>
        /// <para>備考：追加は一度だけ行います</para>
        /// </summary>
        public static void AddGlossaryForBinderViewer()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
                lock (s_lockObject)
                {
                    if (!isBinderViewerLoaded)
                    {
                        // This method has its own flag, so loading the viewer glossary does not
                        // depend on whether the editor glossary was loaded.
                        CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, VIEWER_FILE_NAME);
                        isBinderViewerLoaded = true;
                    }
                }
            }
            finally
            {
                // The end is logged in finally, as in AddGlossary.
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// <para>機能：シェア用用語集(gl)をアプリケーションのリソースに追加します。</para>
        /// <para>引数：なし</para>
        /// <para>戻り値：なし</para>
        /// <para>備考：追加は一度だけ行います</para>
        /// </summary>
        public static void AddGlossaryForShare()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
                lock (s_lockObject)
                {
                    if (!isShareLoaded)
                    {
                        // This uses the same once-only pattern as AddGlossary, guarded by
                        // isShareLoaded.
                        CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, SHARE_FILE_NAME);
                        isShareLoaded = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }

        /// <summary>
        /// <para>機能：IWD convert用用語集(gl)をアプリケーションのリソースに追加します。</para>
        /// <para>引数：なし</para>
        /// <para>戻り値：なし</para>
        /// <para>備考：追加は一度だけ行います</para>
        /// </summary>
        public static void AddGlossaryForIwdConvert()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
                lock (s_lockObject)
                {
                    if (!isIwdConvertLoaded)
                    {
                        // This uses the same once-only pattern, guarded by isIwdConvertLoaded; a
                        // failed add leaves the flag false for a retry.
                        CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, IWD_CONVERT_FILE_NAME);
                        isIwdConvertLoaded = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name,
                    null);
            }
        }
    }
}
