/*
 * Keeps the two import settings in static fields. Both are read once from the settings file on
 * first access and are guarded by a single lock. Every getter, setter and Save first calls load.
 * This ensures the file is read before any value is returned, changed or written. Setters change
 * only memory, and nothing reaches disk until Save writes both values together as name/value
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Writer.Import.Common.Defines;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.Common.CommonClasses
{
    /// <summary>
    /// インポートのユーザー設定
    /// </summary>
    /// <remarks>
    /// The import's user settings: the chosen import destination and whether the select document
    /// dialog is hidden. They are read on first use from UserConfig.xml in the user's WriterLib
    /// folder (the file that the binder editor's upgrade, 067, carries over) and written back by
    /// Save. A missing or unreadable file gives the defaults (binder editor, dialog shown).
    /// </remarks>
    public static class CDtUserConfiguration
    {
        #region Const

        /// <summary>
        /// ユーザー設定フォルダのコンポーネントID
        /// </summary>
        private const string COMPONENT_WRITER_LIBRARY_ID = "WriterLib";

        /// <summary>
        /// ユーザー設定ファイル名
        /// </summary>
        private const string USER_CONFIG_FILE_NAME = "UserConfig.xml";

        /// <summary>
        /// インポート先の設定名
        /// </summary>
        private const string PROPERTY_EXTERNAL_ACCESS_TYPE = "ExternalAccessType";

        /// <summary>
        /// ドキュメント選択ダイアログ非表示の設定名
        /// </summary>
        private const string PROPERTY_IS_HIDE_DIALOG = "IsHideDialog";

        #endregion

        #region Member

        /// <summary>
        /// ロック用オブジェクト
        /// </summary>
        private static readonly object s_lockObject = new object();

        /// <summary>
        /// 読み込み済みか
        /// </summary>
        private static bool s_isLoaded;

        /// <summary>
        /// インポート先
        /// </summary>
        private static DtExternalAccessType s_externalAccessType = DtExternalAccessType.DocumentBinder;

        /// <summary>
        /// ドキュメント選択ダイアログを表示しないか
        /// </summary>
        private static bool s_isHideSelectDocumentDialog;

        #endregion

        #region Property

        /// <summary>
        /// インポート先
        /// </summary>
        public static DtExternalAccessType ExternalAccessType
        {
            get
            {
                // Loading before the read means a caller never sees the default while a saved file
                // exists.
                load();
                return s_externalAccessType;
            }
            set
            {
                // Loading before the assignment matters. Otherwise a later first load would
                // overwrite a value set here with the file's value.
                load();
                s_externalAccessType = value;
            }
        }

        /// <summary>
        /// ドキュメント選択ダイアログを表示しないか
        /// </summary>
        public static bool IsHideSelectDocumentDialog
        {
            get
            {
                load();
                return s_isHideSelectDocumentDialog;
            }
            set
            {
                load();
                s_isHideSelectDocumentDialog = value;
            }
        }

        /// <summary>
        /// ユーザー設定ファイルのパス
        /// </summary>
        public static string FilePath
        {
            get
            {
                // Recomputed on every call rather than cached, under the WriterLib component
                // folder with the neutral locale.
                return Path.Combine(CIwAppEnvironment.GetLocalAppDataPath(COMPONENT_WRITER_LIBRARY_ID, LocaleType.Neutral), USER_CONFIG_FILE_NAME);
            }
        }

        #endregion

        #region Static Method

        /// <summary>
        /// ユーザー設定を保存する
        /// </summary>
        public static void Save()
        {
            try
            {
                CDtLoggerUtilies.s_Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                // load takes the same lock again. Monitor locks are reentrant on one thread, so
                // the nested call does not block.
                lock (s_lockObject)
                {
                    // If nothing was read yet, the file's values are loaded first, so Save writes
                    // them back instead of the defaults.
                    load();

                    // SortedList.Add throws on a duplicate key. The two property names here
                    // differ.
                    SortedList<string, string> values = new SortedList<string, string>();
                    // Stored as the enum member name, for example "DocumentBinder", which
                    // Enum.TryParse in load reads back.
                    values.Add(PROPERTY_EXTERNAL_ACCESS_TYPE, s_externalAccessType.ToString());
                    // Written as "True" or "False" in the invariant culture, which bool.TryParse
                    // accepts.
                    values.Add(PROPERTY_IS_HIDE_DIALOG, s_isHideSelectDocumentDialog.ToString(CultureInfo.InvariantCulture));

                    string filePath = FilePath;
                    // Creates the WriterLib folder on the first save. This does nothing if it
                    // already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    CDtPropertySettings.SetPropertyValues(filePath, values, true, new CDtPropertySettingsVersionInfo(), false);
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ユーザー設定を読み込む(初回のみ)
        /// </summary>
        private static void load()
        {
            lock (s_lockObject)
            {
                if (s_isLoaded)
                {
                    return;
                }
                // Set before reading, so a missing or failing file is not read again. The defaults
                // then stay for the rest of the process.
                s_isLoaded = true;

                try
                {
                    CDtLoggerUtilies.s_Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);

                    string filePath = FilePath;
                    // No file yet: the field defaults stay, that is DocumentBinder and false.
                    if (!File.Exists(filePath))
                    {
                        return;
                    }

                    SortedList<string, string> values = CDtPropertySettings.GetUserPropertyValues(filePath);

                    string value;
                    DtExternalAccessType externalAccessType;
                    // Enum.TryParse also accepts numeric text. For example, "99" parses even if no
                    // member has that value, so IsDefined rejects it and the default is kept.
                    if (values.TryGetValue(PROPERTY_EXTERNAL_ACCESS_TYPE, out value)
                        && Enum.TryParse(value, out externalAccessType)
                        && Enum.IsDefined(typeof(DtExternalAccessType), externalAccessType))
                    {
                        s_externalAccessType = externalAccessType;
                    }

                    bool isHideDialog;
                    // Text that is missing or not a boolean leaves the current value unchanged.
                    if (values.TryGetValue(PROPERTY_IS_HIDE_DIALOG, out value) && bool.TryParse(value, out isHideDialog))
                    {
                        s_isHideSelectDocumentDialog = isHideDialog;
                    }
                }
                catch (Exception exception)
                {
                    // An unreadable file leaves the defaults; the next Save writes a new one.
                    CDtLoggerUtilies.s_Logger.LogErrorException(exception);
                }
                finally
                {
                    CDtLoggerUtilies.s_Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        #endregion
    }
}
