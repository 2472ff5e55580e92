using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Library.UI
{
    /// <summary>
    /// This is helper class for Glossary DLL.
    /// </summary>
    public static class CDtGlossaryHelper
    {
        #region [field]

        /// <summary>
        /// Has logger.
        /// </summary>
        private static readonly CIwLogger LOGGER = CDtDefines.Logger;

        #endregion

        #region [method]

        /// <summary>
        /// Add glossary dll to ResourceDictionary.
        /// </summary>
        /// <param name="i_resourceDictionaries">Set ResourceDictionary Collection that has appended with WPF form.</param>
        /// <param name="i_fileName">Glossary file name.</param>
        /// <exception cref="FileNotFoundException">glossary file do not exist.</exception>
        /// <exception cref="ArgumentException">Argument Null : i_resourceDictionaries.</exception>
        /// <exception cref="ArgumentException">Argument Null or Empty : i_fileName.</exception>
        public static void AddGlossaryResource(Collection<ResourceDictionary> i_resourceDictionaries, string i_fileName)
        {
            LOGGER.LogFunctionStart("CDtGlossaryHelper." + CIwLogger.GetMethodName(), "fileName = {0}", i_fileName);

            if (i_resourceDictionaries == null)
            {
                throw new ArgumentException("Argument Null : i_resourceDictionaries");
            }

            if (string.IsNullOrEmpty(i_fileName))
            {
                throw new ArgumentException("Argument Null or Empty : i_fileName");
            }

            // get ProductInfo.
            var info = CIwAppEnvironment.GetProductInfo();
            LOGGER.LogComment(65535u, "ProductInfo({0})", info.ToString());

            // comparee Glossary uri
            var l_uriList = i_resourceDictionaries.Select(rd => rd.Source).ToList();

            // use as Standard Case.(en,Comment)
            var l_standardCaseUri = getGlossaryUri(i_fileName, RegistryLocaleType.OriginalLocaleString);

            // Duplicate checks compare against the Sources captured before this method added
            // anything, so calling it again for the same file adds nothing new.
            if (!l_uriList.Contains(l_standardCaseUri))
            {
	            var l_standardCaseGlossaryResourceDictionary = getGlossary(l_standardCaseUri);
                i_resourceDictionaries.Add(l_standardCaseGlossaryResourceDictionary);
            }


            // Everything from here on is best effort: any exception, including a missing locale
            // file, is logged at 131 and not rethrown. Only the standard file above is required
            // and can fail the call.
            try
            {
                // First use Selected Language.
                if (!string.IsNullOrEmpty(info.SelectedLanguageString))
                {

                    // A selected language equal to the original locale leaves only the standard
                    // file, and the system locale is not consulted either.
                    if (info.OriginalLocaleString == info.SelectedLanguageString)
                    {
                        // Pass as Standard Case.
                        LOGGER.LogFunctionEnd("CDtGlossaryHelper." + CIwLogger.GetMethodName(), "OriginalLocalString.(Special Case)");
                        return;
                    }

                    // Case of Selected Language Glossary.
                    try
                    {
                        // If this file is missing, the catch below only logs a warning and control
                        // falls through to 127. LocaleString is not tried, because it sits in the
                        // else-if branch.
                        var l_selectedLanguageCaseUri = getGlossaryUri(i_fileName, RegistryLocaleType.SelectedLanguageString);
                        if (!l_uriList.Contains(l_selectedLanguageCaseUri))
                        {
                            var l_selectedLanguageGlossaryResourceDictionary = getGlossary(l_selectedLanguageCaseUri);
                            i_resourceDictionaries.Add(l_selectedLanguageGlossaryResourceDictionary);
                        }

                        // Return normal end.
                        LOGGER.LogFunctionEnd("CDtGlossaryHelper." + CIwLogger.GetMethodName(), "SelectedLanguageString.");
                        return;
                    }
                    catch (FileNotFoundException l_e)
                    {
                        // NG -> end as Standard Case.
                        LOGGER.LogWarning("selected Language do not exist. ex:{0}", l_e);
                    }
                }
                // Next use Local Language.
                else if (!string.IsNullOrEmpty(info.LocaleString))
                {

                    if (info.OriginalLocaleString == info.LocaleString)
                    {
                        // Pass as Standard Case.
                        LOGGER.LogFunctionEnd("CDtGlossaryHelper." + CIwLogger.GetMethodName(), "OriginalLocalString.(Special Case)");
                        return;
                    }

                    // Case of Locale language Glossary.
                    var l_localCaseUri = getGlossaryUri(i_fileName, RegistryLocaleType.LocaleString);
                    // A missing locale file throws FileNotFoundException here, which the outer
                    // catch logs as an error.
                    if (!l_uriList.Contains(l_localCaseUri))
                    {
                        var l_localGlossaryResourceDictionary = getGlossary(l_localCaseUri);
                        i_resourceDictionaries.Add(l_localGlossaryResourceDictionary);
                    }

                    // Return normal end.
                    LOGGER.LogFunctionEnd("CDtGlossaryHelper." + CIwLogger.GetMethodName(), "LocalString.");
                    return;
                }

                // This is reached when neither language string is set, or when the
                // selected-language file was missing.
                LOGGER.LogFunctionEnd("CDtGlossaryHelper." + CIwLogger.GetMethodName(), "OriginalLocalString.(Nomal Case)");
            }
            catch (Exception l_e)
            {
                LOGGER.LogErrorException(l_e);
            }

        }


        /// <summary>
        /// Get glossary for ResouceDictinary.
        /// </summary>
        /// <param name="i_glossaryUri">glossary uri.</param>
        /// <returns>glossary</returns>
        private static ResourceDictionary getGlossary(Uri i_glossaryUri)
        {
            // Setting Source loads the dictionary at once, so a file that exists but fails to load
            // throws here.
            return new ResourceDictionary { Source = i_glossaryUri };

        }

        /// <summary>
        /// Make glossary Uri.
        /// </summary>
        /// <param name="i_fileName">Glossary file name.</param>
        /// <param name="i_localeType">Parameters about Locale.</param>
        /// <returns>GlossaryUri.</returns>
        private static Uri getGlossaryUri(string i_fileName, RegistryLocaleType i_localeType)
        {
            string l_file = CIwAppEnvironment.GetResourcePath(i_fileName, i_localeType);

            // The file is checked first so that a missing file surfaces as FileNotFoundException,
            // which the selected-language catch relies on.
            if (!File.Exists(l_file))
            {
                throw new FileNotFoundException("glossary file do not exist:" + l_file, l_file);
            }

            // The absolute path becomes a file URI, which is compared against the existing Source
            // values.
            return new Uri(l_file, UriKind.Absolute);

        }

        #endregion

    }
}
