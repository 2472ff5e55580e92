/*
 * Reads fax cooperation settings from the FAX configuration once, in the constructor, and uses
 * them to pull a fax number out of a document file name and to find address entries whose fax
 * number matches it. parseRegex drops a .pdf or .iwb extension and applies the configured name
 * rule, returning the named group picked by the selected send key. FaxCooperationSearch reduces
 * the search word and each address to digits and compares their last nine digits. Numbers shorter
 * than ten digits get a second chance with the area code, minus its first digit, put in front.
 * IsDocumentNameUserChanged rebuilds the rule from the selected position, split character and key,
 * and compares it with the stored rule.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Selnevel.elroVo.Configuration.SystemSettingsCommon;
using System.Collections.ObjectModel;
using System.IO;

namespace Selnevel.elroVo.CommonUI.FaxSendDialog
{
    /// <summary>
    /// Fax Send Dialog Co-operation manager class
    /// </summary>
    class CDtFaxCooperationManager
    {
        #region constant value
        /// <summary>
        /// PDF Extension
        /// </summary>
        public const string PDF_EXTENSION = ".pdf";
        /// <summary>
        /// IWB Extension
        /// </summary>
        public const string IWB_EXTENSION = ".iwb";
        #endregion
        #region Member Val
        /// <summary>
        /// DocumentName Matching value
        /// </summary>
        public bool IsDocumentNameMatching { get; set; }
        /// <summary>
        /// SplitCharacters value
        /// </summary>
        private IList<string> SplitCharacterList { get; set; }
        /// <summary>
        /// Selected SplitCharacters value
        /// </summary>
        private string SelectedSplitCharacter { get; set; }
        /// <summary>
        /// DocumentNameRule value
        /// </summary>
        private string DocumentNameRule { get; set; }
        /// <summary>
        /// FaxSendKey List value
        /// </summary>
        private IList<string> FaxSendKeyList { get; set; }
        /// <summary>
        /// Selected FaxSend Key value
        /// </summary>
        private string SelectedFaxSendKey { get; set; }
        /// <summary>
        /// Area code value
        /// </summary>
        private string AreaCode { get; set; }
        /// <summary>
        /// Selected DocumentNamePosition value
        /// </summary>
        private int SelectedDocumentNamePosition { get; set; }
        /// <summary>
        /// Target Address Book value
        /// </summary>
        internal int TargetAddressBook { get; set; }
        /// <summary>
        /// Matching send fax number
        /// </summary>
        internal bool IsMatchingSearchNumber
        {
            get
            {
                // True only when the selected key is exactly "faxNumber" (case-sensitive) and the
                // stored rule still equals the one rebuilt from the current selections.
                if (SelectedFaxSendKey.Equals("faxNumber") && (!IsDocumentNameUserChanged))
                {
                    return true;
                }

                return false;
            }
        }
        /// <summary>
        /// Case of DocumentName UserChange :true
        /// </summary>
        internal bool IsDocumentNameUserChanged
        {
            get
            {
                // The stored rule counts as unchanged only if it equals the rebuilt rule (ordinal,
                // case-sensitive) and the selected key appears in the configured key list. A null
                // rebuilt rule is always treated as changed.
                string currentRule = CDtRegularExpression.CreateRegularExpression(SelectedDocumentNamePosition, SelectedSplitCharacter, SelectedFaxSendKey);
                if ((currentRule != null) && (currentRule.Equals(DocumentNameRule) && FaxSendKeyList.Contains(SelectedFaxSendKey)))
                {
                    return false;
                }

                return true;
            }
        }
        #endregion

        #region Member Function
        /// <summary>
        /// constructor
        /// </summary>
        public CDtFaxCooperationManager()
        {
            // The finally block logs the function end even when reading the configuration throws.
            // Such exceptions are not caught here and reach the caller.
            try
            {
                CDtDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                CDtSystemConfiguration configuration = new CDtSystemConfiguration();
                // Every setting below is read from this one FAX configuration. Each local is
                // passed by ref, so if GetValueFAX leaves it unassigned, the initial value shown
                // is what gets stored.
                configuration.Open(false, CDtSystemConfiguration.DtConfigurationType.FAXConfiguration);
                bool isMatching = false;
                configuration.GetValueFAX<string, bool>("DocumentNameMatching", ref isMatching);
                IsDocumentNameMatching = isMatching;

                IList<string> lstCharacter = new List<string>();
                configuration.GetValueFAX<string, IList<string>>("SplitCharacterList", ref lstCharacter);
                SplitCharacterList = lstCharacter;
                string characterName = string.Empty;
                configuration.GetValueFAX<string, string>("SelectedSplitCharacter", ref characterName);
                SelectedSplitCharacter = characterName;
                string position = "1";
                configuration.GetValueFAX<string, string>("SelectedDocumentNamePosition", ref position);
                int resultValue = 0;
                // TryParse accepts signs and surrounding whitespace and does no range check, so
                // "-2" is kept as -2. Text such as "abc" is logged and replaced by position 1.
                if (Int32.TryParse(position, out resultValue))
                {
                    this.SelectedDocumentNamePosition = resultValue;
                }
                else
                {
                    CDtDefines.Logger.LogComment(15u, "Int32.Parse Error is SelectedDocumentNamePosition:{0}", position);
                    SelectedDocumentNamePosition = 1;
                }

                IList<string> lstFaxSendKey = new List<string>();
                configuration.GetValueFAX<string, IList<string>>("FAXSendKeyList", ref lstFaxSendKey);
                FaxSendKeyList = lstFaxSendKey;
                string faxSendKey = string.Empty;
                configuration.GetValueFAX<string, string>("SelectedFAXSendKey", ref faxSendKey);
                SelectedFaxSendKey = faxSendKey;
                string faxName = string.Empty;
                configuration.GetValueFAX<string, string>("DocumentNameRule", ref faxName);
                DocumentNameRule = faxName;
                string areaCode = string.Empty;
                configuration.GetValueFAX<string, string>("AreaCode", ref areaCode);
                AreaCode = areaCode;
                string targetAddressBook = "0";
                configuration.GetValueFAX<string, string>("TargetAddressBook", ref targetAddressBook);
                resultValue = 0;
                // Same parse-or-default pattern as the position, with 0 as the fallback, so "x"
                // yields TargetAddressBook 0.
                if (Int32.TryParse(targetAddressBook, out resultValue))
                {
                    this.TargetAddressBook = resultValue;
                }
                else
                {
                    CDtDefines.Logger.LogComment(15u, "Int32.Parse Error is TargetAddressBook:{0}", targetAddressBook);
                    TargetAddressBook = 0;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Analysis regulation function
        /// </summary>
        /// <param name="i_documentName"></param>
        /// <returns></returns>
        public string parseRegex(string i_documentName)
        {
            // Stays empty when nothing matches or when one of the caught exceptions occurs, so
            // callers cannot tell a failure from no match.
            string resultStr = "";
            try
            {
                string currentDocumentName = getDocumentName(i_documentName);

                // The pattern comes from configuration. A null rule throws ArgumentNullException
                // and an invalid pattern throws ArgumentException, and both end in the empty
                // result below.
                Regex currentRule = new Regex(DocumentNameRule, RegexOptions.IgnoreCase);

                MatchCollection matches = currentRule.Matches(currentDocumentName);

                // Every match in the collection overwrites resultStr, so the last match in the
                // name wins. With a rule whose named group is the selected key, "A_0312345678.pdf"
                // becomes "A_0312345678" and the result is that group's text.
                foreach (Match mat in matches)
                {
                    if (mat.Success)
                    {
                        // The "${name}" substitution returns the text captured by the group named
                        // after the selected send key.
                        resultStr = mat.Result("${" + SelectedFaxSendKey + "}");
                    }
                }
                return resultStr;
            }
            catch (ArgumentNullException exception)
            {
                // Caught before ArgumentException because it derives from it; the compiler rejects
                // the reverse order.
                CDtDefines.Logger.LogErrorException(exception);
                return resultStr;
            }
            catch (ArgumentOutOfRangeException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return resultStr;
            }
            catch (ArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return resultStr;
            }
            catch (NotSupportedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                return resultStr;
            }
        }
        /// <summary>
        /// Fax number search
        /// </summary>
        /// <param name="i_targetList"></param>
        /// <param name="i_searchWord"></param>
        /// <returns></returns>
        internal IList<CDtFaxAddress> FaxCooperationSearch(IList<CDtFaxAddress> i_targetList, string i_searchWord)
        {
            // Left null until the collection is created, so the catch blocks can tell whether to
            // allocate one.
            IList<CDtFaxAddress> result = null;
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);

                result = new Collection<CDtFaxAddress>();
                // A null search word makes Regex.Replace throw ArgumentNullException, which the
                // ArgumentException catch turns into an empty result.
                string searchWork = getCompareDocumentText(i_searchWord);
                CDtDefines.Logger.LogComment(15u, "Fax Cooperation Search : ListCount={0} SearchWordLength={1}", i_targetList != null ? i_targetList.Count : 0, searchWork.Length);
                // Fewer than nine digits never matches, so "12345678" returns an empty list
                // without scanning.
                if (searchWork.Length < 9)
                {
                    return result;
                }
                string faxNumber = string.Empty;
                string areaCode = string.Empty;
                // With AreaCode "03", areaCode becomes "3". A single-character or empty AreaCode
                // leaves areaCode empty, and nothing is prefixed.
                if (AreaCode.Length > 1)
                {
                    //Area code without its first digit
                    areaCode = AreaCode.Substring(1);
                }
                foreach (CDtFaxAddress fax in i_targetList)
                {
                    // Compare the last nine digits
                    faxNumber = getCompareDocumentText(fax.DisplayFaxNumber);
                    // Exact comparison of the last nine digits. For example, the search
                    // "03-1234-5678" reduces to "312345678", and an address "+81 3 1234 5678"
                    // reduces to the same value and is added.
                    if ((faxNumber.Length >= 9) && (faxNumber.Equals(searchWork)))
                    {
                        result.Add(fax);
                    }
                    else/*When there are fewer than 10 digits, prefix the area code before the comparison*/
                    {
                        // The fallback works on all the digits, not only the last nine.
                        faxNumber = Regex.Replace(fax.DisplayFaxNumber, @"[^0-9]", "");
                        // Only numbers under ten digits get the area-code treatment; longer ones
                        // that failed the first test are skipped.
                        if (faxNumber.Length < 10)
                        {
                            string compareNumber = faxNumber;
                            // Keeps only the last (10 − AreaCode.Length) digits, so with the first
                            // area digit dropped the result has at most nine digits. With AreaCode
                            // "03", "123456789" (9+2=11>10) becomes "23456789", then "323456789".
                            if ((faxNumber.Length + AreaCode.Length) > 10)
                            {
                                compareNumber = faxNumber.Substring(faxNumber.Length - (10 - AreaCode.Length));
                            }
                            if (!string.IsNullOrEmpty(areaCode))
                            {
                                compareNumber = areaCode + compareNumber;
                            }
                            // searchWork is exactly nine digits here, so only a prefixed number of
                            // exactly nine digits can match. With AreaCode "03", "12345678"
                            // becomes "312345678".
                            if (compareNumber.Equals(searchWork))
                            {
                                result.Add(fax);
                            }
                        }
                    }

                }
                CDtDefines.Logger.LogComment(15u, "Fax Cooperation Search : resultList.Count={0}", result.Count);
                return result;
            }
            catch (ArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                // Any matches collected before the exception are still returned.
                if (result == null)
                {
                    result = new Collection<CDtFaxAddress>();
                }
                return result;
            }
            catch (NotSupportedException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                if (result == null)
                {
                    result = new Collection<CDtFaxAddress>();
                }
                return result;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Comparison Acquire string
        /// </summary>
        /// <param name="i_documentName"></param>
        /// <returns></returns>
        private static string getCompareDocumentText(string i_documentName)
        {
            // Strips every non-digit and keeps at most the last nine, for example "03-1234-5678"
            // becomes "312345678". A null input throws ArgumentNullException from Regex.Replace.
            string numberOnly2 = string.Empty;
            numberOnly2 = Regex.Replace(i_documentName, @"[^0-9]", "");

            string resultStr2 = string.Empty;
            //Last nine digits at most
            if (numberOnly2.Length > 9)
            {
                resultStr2 = numberOnly2.Substring(numberOnly2.Length - 9);
            }
            else
            {
                resultStr2 = numberOnly2;
            }
            return resultStr2;
        }
        /// <summary>
        /// DocumentName Get
        /// </summary>
        /// <param name="i_targetPath"></param>
        /// <returns></returns>
        private static string getDocumentName(string i_targetPath)
        {
            string retDocument = i_targetPath;
            try
            {
                // GetExtension includes the dot, so the comparisons below use ".pdf" and ".iwb". A
                // null path gives a null extension, and null is returned unchanged.
                string extension = Path.GetExtension(i_targetPath);
                if (string.IsNullOrEmpty(extension))
                {
                    //No extension, keep the name as it is
                    return retDocument;
                }
                //case insensitive
                else if ((!CDtFaxCooperationManager.PDF_EXTENSION.Equals(extension, System.StringComparison.OrdinalIgnoreCase)
                    && (!CDtFaxCooperationManager.IWB_EXTENSION.Equals(extension, System.StringComparison.OrdinalIgnoreCase))))
                {
                    // Any other extension returns the full input, directory and extension
                    // included. For example, "report.docx" is kept as is.
                    return retDocument;
                }

                // Also drops any directory part, so @"C:\docs\ 0312345678 .pdf" becomes "
                // 0312345678 " before trimming.
                retDocument = Path.GetFileNameWithoutExtension(i_targetPath);
                //Path.GetFileNameWithoutExtension Extracted document name because it is.
                retDocument = retDocument.Trim();
                return retDocument;
            }
            catch (ArgumentException exception)
            {
                //Path contains invalid characters
                CDtDefines.Logger.LogErrorException(exception);
                // Falls back to the unmodified input so the rule is still applied to something.
                return i_targetPath;
            }
        }
        #endregion

    }
}
