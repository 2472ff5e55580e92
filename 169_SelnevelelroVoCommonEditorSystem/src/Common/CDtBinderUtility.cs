/*
 * Sorts setting property names into two setting files by checking which of two fixed name lists
 * contains them. GetFileTypeForSavePropertys checks the user system list first and the binder list
 * second, and returns None for a name in neither. Both lists are built lazily on first use and
 * then cached in static fields. GetUserSystemSettingKeys also hands the system list to callers
 * such as ImportSystemSetting.
 */
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.iW.Common.Library.Log;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common
{
    /// <summary>
    /// BinderEditorSetting用ユーティリティクラス
    /// </summary>
    public static class CDtBinderUtility
    {
        /// <summary>
        /// ユーザー設定情報ファイルに保存するキーリスト
        /// </summary>
        private static List<string> _userSystemSettingKeys;

        /// <summary>
        /// バインダー設定情報ファイルに保存するキーリスト
        /// </summary>
        private static List<string> _userBinderSettingKeys;

        /// <summary>
        /// 設定情報ファイルを取得
        /// </summary>
        /// <param name="i_settingsPropertyName">設定キー名</param>
        /// <returns>設定情報ファイルの種類</returns>
        public static DtBinderSettingFileType GetFileTypeForSavePropertys(string i_settingsPropertyName)
        {
            DtBinderSettingFileType ret = DtBinderSettingFileType.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtBinderUtility." + CIwLogger.GetMethodName("GetFileTypeForSavePropertys"),
                    "Argument1 = {0}",
                    i_settingsPropertyName);

                // INPUT CHECK
                if (string.IsNullOrEmpty(i_settingsPropertyName))
                {
                    // A null or empty name throws ArgumentException. The finally still logs the
                    // end, with ret still None.
                    throw new ArgumentException("", "i_settingsPropertyName");
                }

                // The two lists share no name. For example, IsCenterImpose gives
                // UserSystemSettings, Zoom gives UserBinderSettings, and an unknown name such as
                // Width gives None.
                if (isUserSystemSetting(i_settingsPropertyName))
                {
                    ret = DtBinderSettingFileType.UserSystemSettings;
                }
                else if (isUserBinderSetting(i_settingsPropertyName))
                {
                    ret = DtBinderSettingFileType.UserBinderSettings;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtBinderUtility." + CIwLogger.GetMethodName("GetFileTypeForSavePropertys"),
                    "Return = {0}",
                    ret);
            }
            return ret;
        }
        
        /// <summary>
        /// ユーザー設定情報ファイルに保存するキーを一覧で取得する
        /// </summary>
        public static IList<string> GetUserSystemSettingKeys()
        {
            if (_userSystemSettingKeys == null)
            {
                // Built on the first call and cached. Every later call returns this same list
                // instance, so a change made by any caller would affect all later lookups.
                _userSystemSettingKeys = new List<string>()
                {
                    "IsCenterImpose",
                    "IsClipByPrintableArea",
                    "IsConfirmPrintSettingsReset",
                    "IsImportOriginalDocument",
                    "IsNotifyLayoutedPrint",
                    "IsPreviewWithColorMode",
                    "IsShowEcoStapleMaximumOverSideMessage",
                    "IsShowImportDialog",
                    "IsSmoothOfGraphics",
                    "IsSmoothOfImage",
                    "IsSmoothOfText",
                    "PreviewCacheThreshold",
                    "IsConfirmExportPdfA"
                };
            }

            return _userSystemSettingKeys;
        }

        /// <summary>
        /// ユーザー設定情報ファイルの設定かを判別
        /// </summary>
        /// <param name="i_settingsPropertyName">設定キー名</param>
        private static bool isUserSystemSetting(string i_settingsPropertyName)
        {
            bool ret = false;

            // List.Contains uses ordinal, case-sensitive string equality, so isCenterImpose does
            // not match IsCenterImpose.
            ret = GetUserSystemSettingKeys().Contains(i_settingsPropertyName);
            
            return ret;
        }

        /// <summary>
        /// バインダー設定情報ファイルの設定かを判別
        /// </summary>
        /// <param name="i_settingsPropertyName">設定キー名</param>
        private static bool isUserBinderSetting(string i_settingsPropertyName)
        {
            bool ret = false;
            if (_userBinderSettingKeys == null)
            {
                // Built lazily like the system list, but only this method ever reads it.
                _userBinderSettingKeys = new List<string>() 
                {
                    "Zoom",
                    "ZoomMode",
                    "PageListPanelVisiblity",
                    "PrintSettingsPanelVisiblity",
                    "PageListPanelWidth",
                    "IsSelectedPageTree",
                    "IsSelectedOriginalDocumentList"
                };
            }

            ret = _userBinderSettingKeys.Contains(i_settingsPropertyName);

            return ret;
        }
    }
}
