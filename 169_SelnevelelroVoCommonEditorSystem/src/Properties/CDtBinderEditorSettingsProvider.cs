/*
 * Reads and writes the settings declared on BinderEditorSettings, which names this class in its
 * SettingsProviderAttribute. The constructor builds three paths (two per-user files under the
 * local app-data folder, one common file), creates the local folder if needed, and test-loads each
 * user file once per process, deleting it if loading throws. SetPropertyValues keeps only
 * user-scoped properties not in s_invalidProperties, splits them between the two user files by
 * CDtBinderUtility.GetFileTypeForSavePropertys, and writes each group with its own version info.
 * GetPropertyValues picks a file per property by scope, using the common file when the user file
 * is absent. The two static flags are shared by every instance.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Security.Permissions;
using System.Xml;

using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.IO;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.PaperUtility;
using Selnevel.elroVo.Common.SystemSettings;
using Selnevel.elroVo.Common.SystemSettings.Common;
using Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common;


namespace Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Properties
{
    using CDtDefines = Selnevel.elroVo.Common.EditorSystemSettingsPlugin.Common.CDtDefines;
    /// <summary>
    /// ドメインモデル設定構成ファイルにアクセスするためのプロバイダクラスです。
    /// </summary>
    public class CDtBinderEditorSettingsProvider : LocalFileSettingsProvider
    {
        /// <summary>
        /// Derived by getScope from the property's attributes; None means neither scope attribute
        /// is present, and such a property is never written and is read from no file.
        /// </summary>
        private enum DtSettingScope
        {
            None,
            User,
            Application

        };

        /// <summary>
        /// Matches the CustomPaperMode setting, whose property on BinderEditorSettings has only a
        /// getter; putting it in s_invalidProperties keeps SetPropertyValues from saving it, while
        /// GetPropertyValues still reads it.
        /// </summary>
        private const string PROPERTY_NAME_CUSTOM_PAPER_MODE = "CustomPaperMode";

        /// <summary>
        /// Passed when writing UserConfig.xml together with the append-file-version flag set to
        /// true; USERSETTING_VERSION, left with its defaults, goes with UserBinderSettings.xml and
        /// the flag set to false.
        /// </summary>
        internal static readonly CDtPropertySettingsVersionInfo SYSTEMSETTING_VERSION = new CDtPropertySettingsVersionInfo() { MajorVersion = 4, MinorVersion = 2, Revision = 0 };
        internal static readonly CDtPropertySettingsVersionInfo USERSETTING_VERSION = new CDtPropertySettingsVersionInfo();

        /// <summary>
        /// The two user paths are per-user local files; m_commonConfigPath is both the home of
        /// application-scoped settings and the fallback for user settings whose file does not
        /// exist.
        /// </summary>
        private readonly string m_userSystemSettingsPath;
        private readonly string m_userBinderSettingsPath;
        private readonly string m_commonConfigPath;

        /// <summary>
        /// Built once at type initialisation; any name in this list is skipped by
        /// SetPropertyValues.
        /// </summary>
        private static readonly List<string> s_invalidProperties = getInvalidProperties();

        /// <summary>
        /// A flag becomes true only after a successful load, so a failed load leaves it false and
        /// the next provider instance tries again.
        /// </summary>
        private static bool s_isUserSystemSettingsFileLoaded = false;
        private static bool s_isUserBinderSettingsFileLoaded = false;
        
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public CDtBinderEditorSettingsProvider()
        {
            // 設定ファイルパスを取得
            m_userSystemSettingsPath = CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral) + @"\UserConfig.xml";
            m_userBinderSettingsPath = CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral) + @"\UserBinderSettings.xml";
            m_commonConfigPath = CIwAppEnvironment.GetCommonAppDataPath("BinderEditor", LocaleType.Neutral) + @"\CommonConfig.xml";

            // Makes sure the folder holding both user files exists before anything is written
            // there.
            if (!Directory.Exists(CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral)))
            {
                Directory.CreateDirectory(CIwAppEnvironment.GetLocalAppDataPath("BinderEditor", LocaleType.Neutral));
            }

            // The loaded document is discarded; the load only checks that the file can be read as
            // XML.
            try
            {
                if (!s_isUserSystemSettingsFileLoaded)
                {
                    XmlDocument systemSettingsDocument = new XmlDocument();
                    CIwFile.Load(ref systemSettingsDocument, m_userSystemSettingsPath);
                    s_isUserSystemSettingsFileLoaded = true;
                }
            }
            catch (Exception)
            {
                // Hands an unreadable file to CIwFile.Delete; once the file is gone,
                // GetPropertyValues falls back to the common config for those settings.
                CIwFile.Delete(m_userSystemSettingsPath);
                s_isUserSystemSettingsFileLoaded = false;
            }
            try
            {
                if (!s_isUserBinderSettingsFileLoaded)
                {
                    XmlDocument binderSettingsDocument = new XmlDocument();
                    CIwFile.Load(ref binderSettingsDocument, m_userBinderSettingsPath);
                    s_isUserBinderSettingsFileLoaded = true;
                }
            }
            catch (Exception)
            {
                CIwFile.Delete(m_userBinderSettingsPath);
                s_isUserBinderSettingsFileLoaded = false;
            }
        }

        /// <summary>
        /// 設定プロパティを設定します。
        /// </summary>
        /// <param name="context">設定値が発見されたコンテキスト</param>
        /// <param name="values">設定する値の配列</param>
        [PermissionSet(SecurityAction.Demand, Name="FullTrust")] 
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", context, values);

                // A null collection is rejected before any file is touched; the catch below logs
                // it and rethrows.
                if (values == null)
                {
                    const string paraName = "values";
                    ArgumentNullException exc = new ArgumentNullException(paraName);
                    throw exc;
                }

                List<SettingsPropertyValue> systemSettingList = new List<SettingsPropertyValue>();
                List<SettingsPropertyValue> binderSettingList = new List<SettingsPropertyValue>();

                // 設定値を編集
                foreach (SettingsPropertyValue value in values)
                {
                    // Application-scoped values are never written by this provider, and a
                    // user-scoped value whose file type matches neither case is dropped.
                    if (getScope(value.Property) == DtSettingScope.User && !s_invalidProperties.Contains(value.Name))
                    {
                        switch (CDtBinderUtility.GetFileTypeForSavePropertys(value.Name))
                        {
                            case DtBinderSettingFileType.UserSystemSettings:
                                systemSettingList.Add(value);
                                break;
                            case DtBinderSettingFileType.UserBinderSettings:
                                binderSettingList.Add(value);
                                break;
                        }
                    }
                }

                // Both files are written on every call, even when one of the lists is empty, and
                // the system-settings file is written first.
                setPropertyValues(m_userSystemSettingsPath, systemSettingList, DtSettingScope.User, CDtBinderEditorSettingsProvider.SYSTEMSETTING_VERSION, true);
                setPropertyValues(m_userBinderSettingsPath, binderSettingList, DtSettingScope.User, CDtBinderEditorSettingsProvider.USERSETTING_VERSION, false);
            }
            catch (OutOfMemoryException exc)
            {
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }
            catch (Exception exc)
            {
                // Every exception is logged and rethrown, so a failed save reaches the caller.
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 設定プロパティを取得します。
        /// </summary>
        /// <param name="context">設定値を取得するプロパティのコンテキスト</param>
        /// <param name="properties">取得する設定値プロパティのコレクション</param>
        /// <returns>プロパティの値のコレクション</returns>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            // Created outside the try so that whatever was collected before an error is still
            // returned.
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", context, properties);

                if (properties == null)
                {
                    const string paraName = "properties";
                    throw new ArgumentNullException(paraName);
                }

                // 初期値をセット
                string currentUserSettingPath = string.Empty;
                // These two start empty and take the field's path on the first property of each
                // file type, so each file keeps one path for the whole loop.
                string currentUserBinderSettingPath = string.Empty;
                // 他メソッドで使用しているプロパティを戻す
                foreach (SettingsProperty property in properties)
                {
                    SettingsPropertyValue propertyValue = new SettingsPropertyValue(property);
                    string settingPath = string.Empty;
                    DtSettingScope scope = getScope(property);
                    // Application scope reads the common file, User scope reads its type-specific
                    // file, and None leaves settingPath null so no serialized value is assigned.
                    switch (scope)
                    {
                        case DtSettingScope.Application:
                            settingPath = m_commonConfigPath;
                            break;
                        case DtSettingScope.User:
                            // If the file type matches neither case, settingPath stays empty,
                            // File.Exists returns false for it, and the common file is used.
                            switch (CDtBinderUtility.GetFileTypeForSavePropertys(propertyValue.Name))
                            {
                                case DtBinderSettingFileType.UserSystemSettings:
                                    if (string.IsNullOrEmpty(currentUserSettingPath))
                                    {
                                        currentUserSettingPath = m_userSystemSettingsPath;
                                    }
                                    settingPath = currentUserSettingPath;
                                    break;
                                case DtBinderSettingFileType.UserBinderSettings:
                                    if (string.IsNullOrEmpty(currentUserBinderSettingPath))
                                    {
                                        currentUserBinderSettingPath = m_userBinderSettingsPath;
                                    }
                                    settingPath = currentUserBinderSettingPath;
                                    break;
                            }

                            // Example: on a first run with no UserBinderSettings.xml, binder
                            // settings are read from CommonConfig.xml until a save creates the
                            // user file.
                            if (!File.Exists(settingPath))
                            {
                                settingPath = m_commonConfigPath;
                            }
                            break;
                        default:
                            settingPath = null;
                            break;
                    }

                    if (!string.IsNullOrEmpty(settingPath))
                    {
                        // Only the serialized string is set here; SettingsPropertyValue
                        // deserializes it into the property's type when the value is read.
                        propertyValue.SerializedValue = CDtPropertySettings.GetPropertyValues(settingPath, propertyValue.Name);
                    }

                    // Each property gets an entry even when no file was chosen, so the caller sees
                    // one value per requested property up to any failure.
                    values.Add(propertyValue);
                }
            }
            catch(OutOfMemoryException exc)
            {
                // Out-of-memory is rethrown, unlike other exceptions below.
                CDtDefines.LOGGER.LogErrorException(exc);
                throw;
            }
            catch (Exception exc)
            {
                // Other exceptions are logged and swallowed; the collection is returned without
                // the failing property and every one after it.
                CDtDefines.LOGGER.LogErrorException(exc);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(MethodBase.GetCurrentMethod().Name, "Return = {0}", values);
            }

            return values;
        }

        #region Private Method

        /// <summary>
        /// Holds the names that SetPropertyValues must not save; currently only CustomPaperMode.
        /// </summary>
        private static List<String> getInvalidProperties()
        {
            List<string> invalidProperties = new List<string>();
            invalidProperties.Add(PROPERTY_NAME_CUSTOM_PAPER_MODE);
            return invalidProperties;
        }

        /// <summary>
        /// i_property に指定されたプロパティのスコープを判定します。
        /// </summary>
        /// <param name="i_property">スコープ判定対象プロパティ</param>
        /// <returns>プロパティのスコープ。</returns>
        private static DtSettingScope getScope(SettingsProperty i_property)
        {
            // Stays None when the property carries neither scope attribute.
            DtSettingScope scope = DtSettingScope.None;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_property);
                // Application is tested first, so a property carrying both attributes counts as
                // Application.
                if (i_property.Attributes.ContainsKey(typeof(ApplicationScopedSettingAttribute)))
                {
                    scope = DtSettingScope.Application;
                }
                else if (i_property.Attributes.ContainsKey(typeof(UserScopedSettingAttribute)))
                {
                    scope = DtSettingScope.User;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", scope);
            }

            return scope;
        }

        /// <summary>
        /// Converts one group of values into a name-to-string map and writes it to a single file
        /// with the given version info.
        /// </summary>
        private static void setPropertyValues(string i_settingPath, IList<SettingsPropertyValue> i_propertyValueList, DtSettingScope i_settingScope, CDtPropertySettingsVersionInfo i_versionInfo, bool i_isAppendFileVersion)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(typeof(CDtBinderEditorSettingsProvider).Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_settingPath, i_propertyValueList, i_settingScope, i_versionInfo, i_isAppendFileVersion);
                // With scope None nothing is written, not even an empty map.
                if (i_settingScope != DtSettingScope.None)
                {
                    bool isUser = false;
                    // Keyed by property name in sorted order; Add throws ArgumentException if the
                    // same name appears twice.
                    SortedList<string, string> updatePropertyValues = new SortedList<string, string>();
                    if (DtSettingScope.User == i_settingScope)
                    {
                        isUser = true;
                    }

                    foreach (SettingsPropertyValue propertyValue in i_propertyValueList)
                    {
                        // The cast yields null when SerializedValue is not a string.
                        updatePropertyValues.Add(propertyValue.Name, propertyValue.SerializedValue as string);
                    }

                    CDtPropertySettings.SetPropertyValues(i_settingPath, updatePropertyValues, isUser, i_versionInfo, i_isAppendFileVersion);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(typeof(CDtBinderEditorSettingsProvider).Name + "." + CIwLogger.GetMethodName(MethodBase.GetCurrentMethod().Name));
            }
        }
        #endregion
    }

}
