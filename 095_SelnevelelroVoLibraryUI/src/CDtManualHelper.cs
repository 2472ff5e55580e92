/*
 * Opens help for the application, either an installed HTML manual or an online manual. Execute
 * takes the manual version the application supports and compares it with manual entries from
 * per-locale settings and one default entry. It opens the entry for the current locale if one
 * matches that version, else the first version match, else it shows an error message chosen by
 * what was wrong. ExecuteOnlineManual loads a glossary dictionary and opens the URL stored there
 * for the current edition. startProcess launches the path or URL and turns launch failures into
 * message boxes, staying silent when the user cancels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Exception;
using Selnevel.iW.Common.Library.Language;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.Library.UI
{
    public static class CDtManualHelper
    {
        /// <summary>
        /// Logger taken from CDtDefines and shared by every method for start, end and error
        /// entries.
        /// </summary>
        private static readonly CIwLogger LOGGER = CDtDefines.Logger;

        /// <summary>
        /// One manual candidate: the version it provides, its locale code and its install folder.
        /// </summary>
        private class CDtManualInfo
        {
            public String Version
            {
                get;
                set;
            }

            public String Language
            {
                get;
                set;
            }

            public String InstallPath
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Native error code that startProcess treats as a cancel by the user; it shows no message
        /// for it.
        /// </summary>
        const int WIN32_ERROR_CANCELED = 1223;

        public static void Execute(Window i_window)
        {
            string className = "CDtManualHelper";
            string methodName = CIwLogger.GetMethodName("Execute");
            LOGGER.LogFunctionStart(className + "." + methodName);

            try
            {
                // An empty supported version stops at once with the MG_COM_0002 message, before
                // any manual entry is read.
                String version = CIwAppEnvironment.GetSupportedManualVersion();
                if (String.IsNullOrEmpty(version))
                {
                    CDtCommonMessage.ShowMessageBox(i_window, "MG_COM_0002", "EUIL00002");
                    return;
                }
                CDtManualInfo defaultInfo = getDefaultManualInfo();
                ICollection<CDtManualInfo> languageInfoList = getLanguageManualInfoList();
                String currentLanguage = CIwLanguage.GetCurrentLocale().LocaleCode;
                CDtManualInfo languageMeetsVersionInfo = null;
                // For example, with version "3.1", current locale "ja-JP" and entries en-US 3.1
                // and ja-JP 3.1, en-US is remembered as the fallback and ja-JP opens straight
                // away. If only en-US 3.1 exists, the loop ends with en-US remembered.
                foreach (CDtManualInfo manualInfo in languageInfoList)
                {
                    if (manualInfo.Version == version)
                    {
                        if (languageMeetsVersionInfo == null)
                        {
                            languageMeetsVersionInfo = manualInfo;
                        }
                        if (manualInfo.Language == currentLanguage)
                        {
                            startProcess(i_window, getManualPath(manualInfo));
                            return;
                        }
                    }
                }
                // The default entry is checked with the same rule, but it becomes the fallback
                // only if no per-locale entry matched the version.
                if (defaultInfo.Version == version)
                {
                    if (languageMeetsVersionInfo == null)
                    {
                        languageMeetsVersionInfo = defaultInfo;
                    }
                    if (defaultInfo.Language == currentLanguage)
                    {
                        startProcess(i_window, getManualPath(defaultInfo));
                        return;
                    }
                }
                if (languageMeetsVersionInfo != null)
                {
                    // No entry matched the current locale, so the first version match opens
                    // instead.
                    startProcess(i_window, getManualPath(languageMeetsVersionInfo));
                    return;
                }
                // Reached only when nothing matched the version exactly; an incomplete default
                // entry gets its own message.
                if (String.IsNullOrEmpty(defaultInfo.Version) || String.IsNullOrEmpty(defaultInfo.Language) || String.IsNullOrEmpty(defaultInfo.InstallPath))
                {
                    CDtCommonMessage.ShowMessageBox(i_window, "MG_COM_0003", "EUIL00003");
                    return;
                }
                // The comparison ignores case; a mismatch here means no installed manual has the
                // supported version.
                if (!String.Equals(version, defaultInfo.Version, StringComparison.InvariantCultureIgnoreCase))
                {
                    CDtCommonMessage.ShowMessageBox(i_window, "MG_COM_0004", "EUIL00004");
                    return;
                }
                // Reached when the versions differ only in case, for example "3.1A" against
                // "3.1a": the exact check above failed but this one passed.
                CDtCommonMessage.ShowMessageBox(i_window, "MG_COM_0002", "EUIL00002");
            }
            finally
            {
                // Logged in finally so the end entry also appears on the early returns.
                LOGGER.LogFunctionEnd(className + "." + methodName);
            }
        }

        public static void ExecuteOnlineManual(Window i_window)
        {
            string className = "CDtManualHelper";
            string methodName = CIwLogger.GetMethodName("ExecuteOnlineManual");
            try
            {
                LOGGER.LogFunctionStart(className + "." + methodName);

                // This loads the glossary file into the application resources, which is where the
                // URL keys looked up below come from.
                CDtGlossaryHelper.AddGlossaryResource(Application.Current.Resources.MergedDictionaries, "gl_elrovo_onlinemanual.xaml");
                string webmanualurl = string.Empty;

                // The Lite edition uses its own URL key; every other edition uses
                // GL_WebManual_URL.
                if (CIwAppEnvironment.GetEdition().Equals(EditionType.Lite))
                {
                    // TryFindResource gives null for a missing key, and a non-string value also
                    // becomes null through "as"; startProcess then reports an empty path.
                    webmanualurl = Application.Current.TryFindResource("GL_WebManual_URL_Lite") as string;
                }
                else
                {
                    webmanualurl = Application.Current.TryFindResource("GL_WebManual_URL") as string;
                }
                startProcess(i_window, webmanualurl);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                LOGGER.LogErrorException(ex);
                CDtCommonMessage.ShowMessageBox(i_window, "MG_COM_0002", "EUIL00005");
            }
            catch (XamlParseException ex)
            {
                LOGGER.LogErrorException(ex);
                CDtCommonMessage.ShowMessageBox(i_window, "MG_COM_0002", "EUIL00006");
            }
            finally
            {
                LOGGER.LogFunctionEnd(className + "." + methodName);
            }
        }

        /// <summary>
        /// Returns true once the launch call has been made and false on an empty path or a handled
        /// failure, after showing a message where one applies.
        /// </summary>
        private static bool startProcess(Window i_window, String i_manualPath)
        {
            String className = MethodBase.GetCurrentMethod().DeclaringType.Name;
            String methodName = MethodBase.GetCurrentMethod().Name;

            try
            {
                LOGGER.LogFunctionStart(className + "." + methodName);
                // The path is logged before it is checked, so empty or blank paths also appear in
                // the log.
                LOGGER.LogComment(65535u, "ManualPath:{0}", i_manualPath);

                // 指定パスが空の場合、エラーメッセージを表示して処理中止
                if (String.IsNullOrWhiteSpace(i_manualPath))
                {
                    CDtCommonMessage.ShowMessageBox(i_window, "MG_COM_0002", "EUIL00002");
                    return false;
                }

                LOGGER.LogComment(15u, className + "." + methodName, "StartProcess:{0} at {1}", i_manualPath);
                // Process.Start on a file path or URL hands it to the shell, which opens it with
                // the program associated with it.
                System.Diagnostics.Process.Start(i_manualPath);
                return true;
            }
            catch (Win32Exception ex)
            {
                LOGGER.LogError("Win32Exception:Message = {0}, ErrorCode = {1}", ex.Message, ex.ErrorCode);
                // Indicates that user cancelled the operation
                int nativeErrorCode = ex.NativeErrorCode;
                // A cancel by the user returns quietly; any other Win32 failure shows the general
                // error message.
                if (WIN32_ERROR_CANCELED == nativeErrorCode)
                {
                    return false;
                }

                CDtCommonMessage.ShowMessageBox(i_window, "MG_COM_0002", "EUIL00002");
                return false;
            }
            catch (ObjectDisposedException ex)
            {
                LOGGER.LogErrorException(ex);
                CDtCommonMessage.ShowMessageBox(i_window, "MG_COM_0002", "EUIL00002");
                return false;
            }
            finally
            {
                LOGGER.LogFunctionEnd(className + "." + methodName);
            }

        }

        private static String getManualPath(CDtManualInfo i_manualInfo)
        {
            // Builds InstallPath, locale code, "UserGuide" and "index.html" joined by the platform
            // separator, for example "C:\M" and "en-US" give "C:\M\en-US\UserGuide\index.html". An
            // InstallPath ending in a separator yields a doubled one.
            return i_manualInfo.InstallPath
                  + System.IO.Path.DirectorySeparatorChar
                  + i_manualInfo.Language
                  + System.IO.Path.DirectorySeparatorChar
                  + "UserGuide"
                  + System.IO.Path.DirectorySeparatorChar
                  + "index.html";
        }

        /// <summary>
        /// The default entry is built as it is and may have empty fields; Execute checks those only
        /// when no version match exists.
        /// </summary>
        private static CDtManualInfo getDefaultManualInfo()
        {
            return new CDtManualInfo()
            {
                Version = CIwAppEnvironment.GetManualVersion(),
                Language = CIwAppEnvironment.GetManualLanguage(),
                InstallPath = CIwAppEnvironment.GetManualInstallPath()
            };
        }

        /// <summary>
        /// Keeps only locales whose manual entry is complete, in the order the locale list returns
        /// them; that order decides which version match becomes the fallback in Execute.
        /// </summary>
        private static ICollection<CDtManualInfo> getLanguageManualInfoList()
        {
            ICollection<CDtManualInfo> languageInfoList = new List<CDtManualInfo>();
            ICollection<CIwLocaleData> localeDataList = CIwAppEnvironment.GetLocaleList();
            foreach (CIwLocaleData localeData in localeDataList)
            {
                CDtManualInfo languageInfo = getLanguageManualInfo(localeData);
                if (languageInfo != null)
                {
                    languageInfoList.Add(languageInfo);
                }
            }
            return languageInfoList;
        }

        private static CDtManualInfo getLanguageManualInfo(CIwLocaleData i_localData)
        {
            CDtManualInfo info = new CDtManualInfo();
            String version = CIwAppEnvironment.GetLanguageManualVersion(i_localData.LocaleId);
            String installPath = CIwAppEnvironment.GetLanguageManualInstallPath(i_localData.LocaleId);
            // A locale lacking either a version or an install path yields null and is left out of
            // the candidate list.
            if (String.IsNullOrEmpty(version) || String.IsNullOrEmpty(installPath))
            {
                return null;
            }
            info.Version = version;
            info.InstallPath = installPath;
            // The locale code is what Execute compares with the current locale and what
            // getManualPath uses as the folder name.
            info.Language = i_localData.LocaleCode;
            return info;
        }
    }
}
