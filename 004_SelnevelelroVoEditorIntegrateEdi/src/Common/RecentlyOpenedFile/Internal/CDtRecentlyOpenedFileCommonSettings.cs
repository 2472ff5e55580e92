/*
 * Reads two settings for the recent-files feature from the custom settings store, each loaded on
 * first use and then cached in static fields. One says whether recent files may be stored, default
 * true; the other chooses how the jump list shows them, default Original. A missing, unreadable or
 * unrecognised value leaves the default in place.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Integrate.Common;
using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Common.RecentlyOpenedFile.Internal
{
    /// <summary>
    /// 最近使ったファイルの共通設定
    /// </summary>
    internal static class CDtRecentlyOpenedFileCommonSettings
    {
        #region 定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string CLASS_NAME = "CDtRecentlyOpenedFileCommonSettings";

        /// <summary>
        /// リスト最大値
        /// </summary>
        internal static int LIST_MAX = 50;

        #endregion

        #region スタティック変数

        /// <summary>
        /// 最近使ったファイル登録可能フラグ読み込み済みフラグ
        /// </summary>
        private static bool s_LoadedCanStored = false;

        /// <summary>
        /// 最近使ったファイルへ登録可能フラグ
        /// </summary>
        private static bool s_CanStored = true;

        /// <summary>
        /// ジャンプリストを表示タイプ読み込み済みフラグ
        /// </summary>
        private static bool s_LoadedShowOSRecentCategory = false;

        /// <summary>
        /// ジャンプリストを表示タイプ
        /// </summary>
        private static DtJumpListDisplayType s_JumpListDisplayType = DtJumpListDisplayType.Original;

        #endregion

        #region public関数

        /// <summary>
        /// 最近開いたファイル情報登録可能フラグ取得
        /// </summary>
        /// <returns>最近開いたファイル情報登録可能フラグ</returns>
        internal static bool IsStoredRecentlyOpenedFile()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // まだ読み込んでない
                if (!s_LoadedCanStored)
                {
                    // The flag is set before reading, so a read that throws or gives a bad value
                    // is not retried; the default stays for the rest of the run.
                    s_LoadedCanStored = true;

                    // 読み込み試行
                    try
                    {
                        string canStoredRecentlyOpenedFile = CDtCustomSettings.Read(DtCustomSettingData.RecentlyOpenedFile);

                        // 吸出し出来た＋値が不正でない
                        bool result = false;
                        // bool.TryParse accepts "true" or "false" in any letter case; any other
                        // text keeps the current value.
                        if (!string.IsNullOrEmpty(canStoredRecentlyOpenedFile) 
                            && bool.TryParse(canStoredRecentlyOpenedFile, out result))
                        {
                            s_CanStored = result;
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.LogErrorException(ex);
                    }
                }

                // Later calls return this cached value without reading the settings again.
                return s_CanStored;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", new object[] { s_CanStored });
            }
        }

        /// <summary>
        /// ジャンプリスト表示タイプ	取得
        /// </summary>
        /// <returns>ジャンプリスト表示タイプ</returns>
        internal static DtJumpListDisplayType GetJumpListDisplayType()
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(CLASS_NAME + "." + CIwLogger.GetMethodName(), null);

                // まだ読み込んでない
                if (!s_LoadedShowOSRecentCategory)
                {
                    // Set before the read, so a failing read is not retried and the default
                    // Original is kept.
                    s_LoadedShowOSRecentCategory = true;

                    // 読み込み試行
                    try
                    {
                        string setting = CDtCustomSettings.Read(DtCustomSettingData.RecentlyOpenedFileJumpListDisplayType);
                        if (!string.IsNullOrEmpty(setting))
                        {
                            // Values are compared ignoring case, so "os" selects OS; unknown text
                            // keeps the previous value.
                            if (string.Equals("Original", setting, StringComparison.OrdinalIgnoreCase))
                            {
                                s_JumpListDisplayType = DtJumpListDisplayType.Original;
                            }
                            else if (string.Equals("OS", setting, StringComparison.OrdinalIgnoreCase))
                            {
                                s_JumpListDisplayType = DtJumpListDisplayType.OS;
                            }
                            else if (string.Equals("Both", setting, StringComparison.OrdinalIgnoreCase))
                            {
                                // "Both" sets the two flags together, so the manager builds its
                                // own category and also shows the Windows recent category.
                                s_JumpListDisplayType = DtJumpListDisplayType.Original | DtJumpListDisplayType.OS;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        CDtDefines.LogErrorException(ex);
                    }
                }

                // Later calls return this cached value.
                return s_JumpListDisplayType;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + "." + CIwLogger.GetMethodName(), "Return = {0}", new object[] { s_JumpListDisplayType });
            }
        }
        #endregion
    }
}
