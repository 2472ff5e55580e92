/*
 * Loads the add-in's text resources from an ini file into nested maps, from section name to key to
 * text, and answers lookups by section and key. Loading always reads the original-locale file
 * first. It may then replace that data with a selected-language or locale-specific file, chosen
 * from the product info. Each file is parsed line by line into glossary, message and word
 * sections. The word entries are then substituted into glossary and message texts wherever <word
 * key> appears. The map is replaced as a whole on each successful read, so lookups always see one
 * file's data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;

namespace Selnevel.elroVo.Common.AddIn.Therefore
{
    /// <summary>
    /// リソース、メッセージ定義を
    /// iniファイルから取得する。
    /// </summary>
    internal class CDtResource
    {
        /// <summary>
        /// Glossary,Worde,Messageのリソース情報がキーで参照できるリソースマップ
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> m_glossaryMessageData;

        /// ロケールに応じて選ばれたリソースデータをロードする
        public void LoadGlossaryMessageResource(string i_fileName)
        {
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);
                // Null or empty names are rejected before any file access. The ArgumentException
                // is logged and rethrown by the outer catch.
                if (string.IsNullOrEmpty(i_fileName))
                {
                    StringWriter writer = new StringWriter();
                    writer.Write("Argument Null or Empty : " + "i_fileName");
                    throw new ArgumentException(writer.ToString());
                }

                var productInfo = CIwAppEnvironment.GetProductInfo();

                // Glossaryのパスを取得
                string glossaryPath = getGlossaryPath(i_fileName, RegistryLocaleType.OriginalLocaleString);

                // The original-locale file must exist, since getGlossaryPath throws otherwise. Its
                // data stays in place whenever a later branch returns early or fails to find its
                // file.
                m_glossaryMessageData = readIniFile(glossaryPath);

                // A non-empty selected language takes priority; the locale setting is checked only
                // when no language is selected.
                if (string.IsNullOrEmpty(productInfo.SelectedLanguageString) == false)
                {
                    // Selecting the original language keeps the data already read and returns
                    // without a second read.
                    if (productInfo.OriginalLocaleString == productInfo.SelectedLanguageString)
                    {
                        // 原文モード(呼出し条件が、SelectedLanguage == OriginalLocaleString で正常)
                        CDtThereforeAddInDefines.Logger.LogComment(15, "OriginalLocalString.(Special Case)");
                        return;
                    }

                    // A missing selected-language file is tolerated. getGlossaryPath throws
                    // FileNotFoundException before the map is replaced, the warning is logged, and
                    // control falls to the end with the original-locale data kept.
                    try
                    {
                        // 言語(chn等)を判別し、Glossaryのパスを取得
                        glossaryPath = getGlossaryPath(i_fileName, RegistryLocaleType.SelectedLanguageString);

                        m_glossaryMessageData = readIniFile(glossaryPath);
                        CDtThereforeAddInDefines.Logger.LogComment(15, "SelectedLanguageString.");
                        return;
                    }
                    catch (FileNotFoundException exception)
                    {
                        CDtThereforeAddInDefines.Logger.LogWarning("selected Language do not exist. ex:{0}", exception);
                    }
                }
                else if (string.IsNullOrEmpty(productInfo.LocaleString) == false)
                {
                    if (productInfo.OriginalLocaleString == productInfo.LocaleString)
                    {
                        // この場合、OriginalLocaleル上、言語リソースの読み込みはしない(原語モード)
                        CDtThereforeAddInDefines.Logger.LogComment(15, "OriginalLocalString.(Special Case)");
                        return;
                    }
                    else
                    {
                        // 言語(chn等)を判別し、Glossaryのパスを取得
                        glossaryPath = getGlossaryPath(i_fileName, RegistryLocaleType.LocaleString);

                        // Unlike the selected-language branch, a missing locale file is not caught
                        // here. The FileNotFoundException leaves through the outer catch, and the
                        // original-locale data already loaded remains in the field.
                        m_glossaryMessageData = readIniFile(glossaryPath);
                        CDtThereforeAddInDefines.Logger.LogComment(15, "LocalString.");
                        return;

                    }
                }

                // Reached when neither a language nor a locale is set, or when the
                // selected-language file was missing; the original-locale data is used.
                CDtThereforeAddInDefines.Logger.LogComment(15, "OriginalLocalString.(Nomal Case)");
                return;
            }
            catch (Exception exp)
            {
                CDtThereforeAddInDefines.Logger.LogErrorException(exp);
                throw;
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);
            }
        }

        /// 指定したセクションのキー名に対応したリソース文字列を返す。
        public string GetResourceString(string i_sectionName, string i_keyName)
        {
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);

                string resourceString = null;
                Dictionary<string, string> stockData = null;

                // Needs a prior successful LoadGlossaryMessageResource, since the map is null
                // until then. Returns null when either the section or the key is absent. Sections
                // are stored under "glossary", "message" and "word", and both lookups are
                // case-sensitive.
                if (m_glossaryMessageData.TryGetValue(i_sectionName, out stockData))
                {
                    stockData.TryGetValue(i_keyName, out resourceString);
                }

                return resourceString;
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);
            }
        }

        /// <summary>
        /// Glossaryのパスを返す
        /// </summary>
        /// <param name="i_fileName">Glossaryのファイル名</param>
        /// <param name="i_localeType">言語リソースと共通リソースかの区別</param>
        /// <returns>Glossaryのフルパス</returns>
        private static string getGlossaryPath(string i_fileName, RegistryLocaleType i_localeType)
        {
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(
                    MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);

                // CIwAppEnvironment builds the path from the file name and the locale type; this
                // method only checks that the file exists.
                string glossaryPath = CIwAppEnvironment.GetResourcePath(i_fileName, i_localeType);

                // A missing file becomes FileNotFoundException. That lets
                // LoadGlossaryMessageResource tell this case apart and, for the selected language,
                // keep the original-locale data.
                if (File.Exists(glossaryPath) == false)
                {
                    // 言語ファイルが見つからなくても、デフォルトにもどれば構わない。
                    throw new FileNotFoundException("glossary file do not exist");
                }

                return glossaryPath;
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);
            }
        }

        /// <summary>
        /// iniファイルの読み込みを行い、対応するリソースマップを作成して返す。
        /// </summary>
        /// <param name="i_iniFilePath">iniファイルのパス名</param>
        private static Dictionary<string, Dictionary<string, string>> readIniFile(string i_iniFilePath)
        {
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);

                // 戻り値用作業変数を用意
                Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();

                // 作業変数を初期化
                Dictionary<string, string> resourceStack = null;
                string lineBuffer = null;
                // setKey and resourceStack hold the section being read. A section is stored in
                // result only when the next header appears, or at end of file for the last
                // section.
                string setKey = null;

                // ファイルを一行ずつ読み込み
                using (System.IO.StreamReader file = new System.IO.StreamReader(i_iniFilePath))
                {
                    //それぞれの読み込んだ行単位での処理
                    while ((lineBuffer = file.ReadLine()) != null)
                    {
                        // A header must match the whole line ignoring case, such as "[Glossary]",
                        // with no spaces around it. The parser expects [glossary], [message] and
                        // [word] in that order, each once. The [message] and [word] headers store
                        // the previous section under setKey, and a null or repeated key there
                        // makes Dictionary.Add throw.
                        if (string.Compare("[" + CDtThereforeAddInDefines.GLOSSARY + "]", lineBuffer, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // glossaryセクションでのリソース読み込み開始
                            setKey = CDtThereforeAddInDefines.GLOSSARY;
                            resourceStack = new Dictionary<string, string>();
                        }
                        else if (string.Compare("[" + CDtThereforeAddInDefines.MESSAGE + "]", lineBuffer, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // glossaryセクションのリソース格納処理
                            result.Add(setKey, resourceStack);

                            // messageセクションでのリソース読み込み開始
                            setKey = CDtThereforeAddInDefines.MESSAGE;
                            resourceStack = new Dictionary<string, string>();
                        }
                        else if (string.Compare("[" + CDtThereforeAddInDefines.WORD + "]", lineBuffer, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // messageセクションのリソース格納処理
                            result.Add(setKey, resourceStack);

                            // wordセクションでのリソース読み込み開始
                            setKey = CDtThereforeAddInDefines.WORD;
                            resourceStack = new Dictionary<string, string>();
                        }
                        else
                        {
                            // リソース格納処理
                            int startIndex = lineBuffer.IndexOf("=", StringComparison.OrdinalIgnoreCase);
                            int lengthIndex = lineBuffer.Length;

                            // startIndex > 0 requires an '=' that is not the first character, and
                            // lengthIndex > 2 requires at least three characters. So "=x", "ab"
                            // and "a=" are skipped, while "ab=" is stored with an empty value.
                            if (startIndex > 0 && lengthIndex > 2)
                            {
                                // The line splits at the first '=' only, so "KEY=a=b" stores
                                // "a=b". Keys and values are not trimmed, and a key repeated
                                // within one section makes Add throw.
                                resourceStack.Add(lineBuffer.Substring(0, startIndex), lineBuffer.Substring(startIndex + 1));
                            }
                        }
                    }

                    // The last section is stored only if it has at least one entry.
                    if (resourceStack.Count != 0)
                    {
                        // wordセクションの最終リソースの格納を行う
                        result.Add(setKey, resourceStack);
                    }
                }

                // Word substitution runs on the parsed maps before they are returned, so the
                // stored texts already have <word> markers expanded.
                return replaceKeyWord(result);
            }
            catch (Exception e)
            {
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);
            }
        }

        /// <summary>
        /// wordリソースマップのKey値が存在する場合、該当するValue値に
        /// alertしているリソースの置き換えを行う関数
        /// </summary>
        /// <param name="i_iniResource">読み込んだiniのリソースマップ変数</param>
        /// <returns>置き換え処理を行った結果のリソースマップ</returns>
        private static Dictionary<string, Dictionary<string, string>> replaceKeyWord(Dictionary<string, Dictionary<string, string>> i_iniResource)
        {
            try
            {
                //関数開始ログ
                CDtThereforeAddInDefines.Logger.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);

                // 返却用を別途、退避作業用オブジェクトを用意する。
                // 作業用リソースオブジェクトを i_iniResource を deep cloese した情報で作る
                Dictionary<string, Dictionary<string, string>> saveBuffer = deepClone(i_iniResource);
                // All three sections are required; these indexers throw KeyNotFoundException if
                // glossary, message or word was not stored. Keys are enumerated from the clone
                // while values are reassigned in i_iniResource. This way the collections being
                // enumerated are not modified during the loops.
                Dictionary<string, string> wordSaveBuffer = saveBuffer[CDtThereforeAddInDefines.WORD];
                Dictionary<string, string> glossaryResource = i_iniResource[CDtThereforeAddInDefines.GLOSSARY];

                // glossaryで、wordを置き換える
                foreach (string glossaryKey in saveBuffer[CDtThereforeAddInDefines.GLOSSARY].Keys)
                {
                    foreach (string wordKey in wordSaveBuffer.Keys)
                    {
                        // The test looks for the bare key, but Replace targets "<key>", so text
                        // that has the key without brackets passes the test and stays unchanged.
                        // Example: the word entry PRODUCT=Foo turns "<PRODUCT> Editor" into "Foo
                        // Editor".
                        if (glossaryResource[glossaryKey].Contains(wordKey))
                        {
                            // <>付きのkeyをvalueで置き換える。
                            glossaryResource[glossaryKey] = glossaryResource[glossaryKey].Replace("<" + wordKey + ">", wordSaveBuffer[wordKey]);
                        }
                    }
                }

                // Message texts get the same substitution. Word values are not expanded on their
                // own. A <key> inside a substituted word value is expanded only if a word key
                // checked later in the loop matches it.
                Dictionary<string, string> messageResource = i_iniResource[CDtThereforeAddInDefines.MESSAGE];

                // messageで、wordを置き換える
                foreach (string messageKey in saveBuffer[CDtThereforeAddInDefines.MESSAGE].Keys)
                {
                    foreach (string wordKey in wordSaveBuffer.Keys)
                    {
                        if (messageResource[messageKey].Contains(wordKey))
                        {
                            // <>付きのkeyをvalueで置き換える。
                            messageResource[messageKey] = messageResource[messageKey].Replace("<" + wordKey + ">", wordSaveBuffer[wordKey]);
                        }
                    }
                }

                // The input maps are returned with glossary and message values rewritten in place,
                // and the clone is dropped.
                return i_iniResource;
            }
            catch (Exception e)
            {
                CDtThereforeAddInDefines.Logger.LogErrorException(e);
                throw;
            }
            finally
            {
                //関数終了ログ
                CDtThereforeAddInDefines.Logger.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, ParameterMetadatas.None);
            }
        }

        /// <summary>
        /// i_iniResourceのディープコピーリストを取る。
        /// </summary>
        /// <param name="i_iniResources">クローンを取りたいインスタンス</param>
        private static Dictionary<string, Dictionary<string, string>> deepClone(Dictionary<string, Dictionary<string, string>> i_iniResources)
        {
            Dictionary<string, Dictionary<string, string>> retDict = new Dictionary<string, Dictionary<string, string>>();

            foreach (string key in i_iniResources.Keys)
            {
                // Each inner dictionary is copied, so the caller can reassign values in the
                // original while enumerating this copy. The strings are shared, but strings are
                // immutable, so sharing them does not link the two maps.
                Dictionary<string, string> dataDict = new Dictionary<string, string>(i_iniResources[key]);
                retDict.Add(key, dataDict);
            }

            return retDict;
        }
    }
}
