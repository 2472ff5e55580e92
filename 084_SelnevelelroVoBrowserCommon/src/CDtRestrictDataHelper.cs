/*
 * Wraps the rule checks on a CDtRestrictData object for folder names, file names, paths, items,
 * document titles, version comments, extended properties and search condition names, and turns the
 * exceptions those checks throw into browser-level exceptions. Apart from
 * IsExceededLocationLength, each method either delegates to an overload with a fixed caller index
 * or does the same steps: log the start, swap a null restriction object for the result of
 * CDtBrowserUtility.ValidateArgument, optionally check a bare name, call the matching
 * CDtRestrictData method, and log the end in a finally block. Each catch clause throws a new
 * exception with a module ID looked up by this class's namespace and an error number from
 * CDtBrowserErrorCodeManager, keyed by a three-digit code and a caller index. For string-rule
 * violations it also builds a user message from a message ID. The class holds no state of its own
 * and only queries the singleton managers.
 */
namespace Selnevel.elroVo.Browser.Common
{
    using Selnevel.iW.Common.Exception;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Common.Data;
    using Selnevel.elroVo.Common.Utility;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 制約データ関連のUtilityクラスです。
    /// </summary>
    public static class CDtRestrictDataHelper
    {
        /// <summary>
        /// フォルダ名及びURLの入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_fullPath">フォルダ名またはURL</param>
        [System.CLSCompliant(false)]
        public static void FolderNameCheck(CDtRestrictData i_restrictData, string i_fullPath)
        {
            // The start log sits inside the try as well, so the finally block writes the end log
            // on every exit: after a passing check, after a catch clause throws its translated
            // exception, and when an exception of a type not caught here leaves the method
            // unchanged.
            try
            {
                // The logged name joins this class's type name with the name
                // CIwLogger.GetMethodName reports. The finally block repeats the same expression,
                // so start and end entries carry matching names only while the two expressions are
                // kept identical.
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                // ValidateArgument is called only when the restriction data is null, and its
                // return value replaces the parameter. The check below then runs on whatever it
                // returned. A non-null argument is used as passed and never reaches
                // ValidateArgument.
                if (null == i_restrictData)
                {
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                // The actual rules for the folder path are applied inside
                // CDtRestrictData.FolderNameCheck, and this wrapper only maps what that call
                // throws. An exception thrown from one catch clause is not caught by the later
                // clauses of the same try, so each violation is translated once and then leaves
                // the method after the finally block runs.
                i_restrictData.FolderNameCheck(i_fullPath);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException err)
            {
                // The caught type is named with its full Selnevel.elroVo.Common.Utility path, and
                // the unqualified type thrown here is built from a message, a module ID and an
                // error number. The caught exception is not passed on as inner, so only
                // err.Message and the limits copied below survive the translation.
                throw new CDtTextMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("002", 3))
                {
                    // Only these four limit properties are copied onto the new exception, and all
                    // four are copied whichever kind of text went over its limit. A handler that
                    // reads one of them gets the value from the underlying check and not a
                    // default.
                    FolderNameMaxLength    = err.FolderNameMaxLength,
                    FileNameMaxLength      = err.FileNameMaxLength,
                    DocumentTitleMaxLength = err.DocumentTitleMaxLength,
                    VersionCommentMaxLength = err.VersionCommentMaxLength
                };
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException err)
            {
                // The module ID is looked up by this class's namespace,
                // Selnevel.elroVo.Browser.Common. GetCurrentMethod inside a catch block still
                // returns the enclosing method. Moving these methods to another namespace changes
                // the lookup key in every handler.
                throw new CDtAddressMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("012", 3))
                {
                    // The key "012" separates an address-length overflow from the text-length
                    // case, which uses "002". AddressMaxLength is the only value taken over from
                    // the caught exception, besides its message.
                    AddressMaxLength = err.AddressMaxLength
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // GetProperty gives the error number as a string for the message text, while the
                // constructor gets GetPropertyNumber for the same key "022" and index 3. Both
                // lookups must use the same pair, or the number shown to the user and the number
                // stored on the exception will disagree.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("022", 3);

                // The invalid substring appears twice: as an argument for message MG_FLV_0047 and
                // as a separate constructor argument. The caught err is kept as the inner
                // exception. For example, a path rejected for a forbidden part string becomes a
                // CDtInvalidItemNameException with message ID MG_FLV_0047 and an error number from
                // key "022" at index 3.
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0047", err.InvalidPartString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("022", 3),
                    err.InvalidPartString,
                    "MG_FLV_0047");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // A prefix violation uses key "032" and message MG_FLV_0069. The prefix string
                // from err fills both the message and the new exception's string argument, and err
                // stays reachable as the inner exception.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("032", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0069", err.InvalidPrefixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("032", 3),
                    err.InvalidPrefixString,
                    "MG_FLV_0069");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // A postfix violation maps to key "042" and message MG_FLV_0070, with the same
                // structure as the prefix case.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("042", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0070", err.InvalidPostfixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("042", 3),
                    err.InvalidPostfixString,
                    "MG_FLV_0070");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // A CDtInvalidContinuedStringException maps to key "052" and message MG_FLV_0071.
                // Its InvalidContinuedString is shown to the user and stored on the new exception.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("052", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0071", err.InvalidContinuedString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("052", 3),
                    err.InvalidContinuedString,
                    "MG_FLV_0071");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // A CDtInvalidPerfectStringException maps to key "062" and message MG_FLV_0072.
                // This is the last of the five string-rule clauses, which share the exception type
                // and constructor shape and differ only in key, message ID and the string property
                // read.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("062", 3);
                
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0072", err.InvalidPerfectString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("062", 3),
                    err.InvalidPerfectString,
                    "MG_FLV_0072");
            }
            catch (CDtNameOrExtensionMaxLengthOverException err)
            {
                // A name-or-extension length overflow has no single offending substring. Message
                // MG_FLV_0237 therefore receives the folder, file and extension limits followed by
                // the error number, and string.Empty fills the argument where the other clauses
                // pass the invalid string.
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("072", 3);
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0237", err.FolderNameMaxLength, err.FileNameMaxLength, err.ExtensionMaxLength , errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("072", 3),
                    string.Empty,
                    "MG_FLV_0237"
                    );
            }
            finally
            {
                // The end log always passes null as its second argument, including when a
                // translated exception is on its way out, because the finally block runs before
                // that exception leaves the method.
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// フォルダ名及びURLの入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_folderName">フォルダ名</param>
        /// <param name="i_fullPath">フォルダ名またはURL</param>
        [System.CLSCompliant(false)]
        public static void FolderNameCheck(CDtRestrictData i_restrictData, string i_folderName, string i_fullPath)
        {
            // This overload uses the same translation table as the two-argument FolderNameCheck,
            // with keys "002" to "072" at index 3. The only difference is the extra rule it runs
            // on the bare folder name before the full path is checked.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                if (null == i_restrictData)
                {
                    // The null replacement has to happen before the two rule calls below, because
                    // both of them go through i_restrictData.
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                // フォルダ名に拡張子として扱われる文字列が入っていないかチェック
                i_restrictData.FolderNameRules.CanUseCharacterWithoutExtension(i_folderName);

                // The full-path check runs only if the folder name passed
                // CanUseCharacterWithoutExtension. An exception from either call ends up in the
                // same catch clauses with the same keys, so the resulting error number does not
                // show which of the two calls rejected the input.
                i_restrictData.FolderNameCheck(i_fullPath);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException err)
            {
                // The text-length translation here uses key "002" with index 3, exactly as in the
                // overload without a folder name. Both entry points therefore report one number
                // for this violation.
                throw new CDtTextMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("002", 3))
                {
                    FolderNameMaxLength    = err.FolderNameMaxLength,
                    FileNameMaxLength      = err.FileNameMaxLength,
                    DocumentTitleMaxLength = err.DocumentTitleMaxLength,
                    VersionCommentMaxLength = err.VersionCommentMaxLength
                };
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException err)
            {
                // Address overflow keeps key "012" in this overload too. If the keys of only one
                // FolderNameCheck overload are changed, the two entry points will report different
                // numbers for the same violation.
                throw new CDtAddressMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("012", 3))
                {
                    AddressMaxLength = err.AddressMaxLength
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // A part-string violation from either the folder-name rule or the path check
                // surfaces as MG_FLV_0047 under key "022".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("022", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0047", err.InvalidPartString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("022", 3),
                    err.InvalidPartString,
                    "MG_FLV_0047");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // The prefix case keeps key "032" and MG_FLV_0069. The exception may come from the
                // bare-name rule or from the path check.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("032", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0069", err.InvalidPrefixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("032", 3),
                    err.InvalidPrefixString,
                    "MG_FLV_0069");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // The postfix case uses key "042" and MG_FLV_0070, as in the two-argument
                // overload.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("042", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0070", err.InvalidPostfixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("042", 3),
                    err.InvalidPostfixString,
                    "MG_FLV_0070");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // The continued-string case uses key "052" and MG_FLV_0071.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("052", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0071", err.InvalidContinuedString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("052", 3),
                    err.InvalidContinuedString,
                    "MG_FLV_0071");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // The CDtInvalidPerfectStringException case uses key "062" and MG_FLV_0072.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("062", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0072", err.InvalidPerfectString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("062", 3),
                    err.InvalidPerfectString,
                    "MG_FLV_0072");
            }
            catch (CDtNameOrExtensionMaxLengthOverException err)
            {
                // The three length limits go into MG_FLV_0237 under key "072". string.Empty again
                // fills the invalid-string argument.
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("072", 3);
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0237", err.FolderNameMaxLength, err.FileNameMaxLength, err.ExtensionMaxLength, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("072", 3),
                    string.Empty,
                    "MG_FLV_0237"
                    );
            }
            finally
            {
                // The end log is written whether the name check, the path check or neither threw.
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ファイル名及びURLの入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_fullPath">フォルダ名またはURL</param>
        [System.CLSCompliant(false)]
        public static void FileNameCheck(CDtRestrictData i_restrictData, string i_fullPath)
        {
            // Delegates with caller index 3. Error numbers from this entry point therefore match
            // those of the FileNameCheck overload that takes a separate file name, which
            // hard-codes index 3.
            FileNameCheck(i_restrictData, i_fullPath, 3);
        }

        /// <summary>
        /// ファイル名及びURLの入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_fullPath">フォルダ名またはURL</param>
        /// <param name="i_callerIndex">呼び出し元Index</param>
        [System.CLSCompliant(false)]
        public static void FileNameCheck(CDtRestrictData i_restrictData, string i_fullPath, int i_callerIndex)
        {
            // The caller index is the second argument of every error-code lookup below and is
            // passed to CDtBrowserErrorCodeManager unchanged, without a range check here. The file
            // keys run from "082" to "202" in steps of ten.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                if (null == i_restrictData)
                {
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                // CDtRestrictData.FileNameCheck applies the file rules. Unlike the folder checks,
                // this method also catches CDtInvalidExtensionException and looks at its inner
                // exception to find the actual rule violation.
                i_restrictData.FileNameCheck(i_fullPath);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException err)
            {
                // A text-length overflow on a file uses key "082" rather than the folder key
                // "002". The same limit property set therefore produces a different error number
                // depending on which check ran.
                throw new CDtTextMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("082", i_callerIndex))
                {
                    FolderNameMaxLength    = err.FolderNameMaxLength,
                    FileNameMaxLength      = err.FileNameMaxLength,
                    DocumentTitleMaxLength = err.DocumentTitleMaxLength,
                    VersionCommentMaxLength = err.VersionCommentMaxLength
                };
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException err)
            {
                // An address overflow on a file maps to key "092" at the caller index, and
                // AddressMaxLength is copied from err.
                throw new CDtAddressMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("092", i_callerIndex))
                {
                    AddressMaxLength = err.AddressMaxLength
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // A part-string violation uses the same message ID as folders, MG_FLV_0047, but
                // key "102" with the caller index. For example, index 3 from the delegating
                // overload gives GetProperty("102", 3) and GetPropertyNumber("102", 3).
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("102", i_callerIndex);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0047", err.InvalidPartString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("102", i_callerIndex),
                    err.InvalidPartString,
                    "MG_FLV_0047");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // A forbidden prefix in the file path maps to key "112" and MG_FLV_0069, with err
                // kept as the inner exception.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("112", i_callerIndex);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0069", err.InvalidPrefixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("112", i_callerIndex),
                    err.InvalidPrefixString,
                    "MG_FLV_0069");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // A forbidden postfix maps to key "122" and MG_FLV_0070.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("122", i_callerIndex);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0070", err.InvalidPostfixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("122", i_callerIndex),
                    err.InvalidPostfixString,
                    "MG_FLV_0070");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // The continued-string case maps to key "132" and MG_FLV_0071.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("132", i_callerIndex);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0071", err.InvalidContinuedString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("132", i_callerIndex),
                    err.InvalidContinuedString,
                    "MG_FLV_0071");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // The CDtInvalidPerfectStringException case maps to key "142" and MG_FLV_0072.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("142", i_callerIndex);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0072", err.InvalidPerfectString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("142", i_callerIndex),
                    err.InvalidPerfectString,
                    "MG_FLV_0072");
            }
            catch (CDtNameOrExtensionMaxLengthOverException err)
            {
                // Key "152" carries the folder, file and extension limits into MG_FLV_0237, with
                // no offending string.
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("152", i_callerIndex);
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0237", err.FolderNameMaxLength, err.FileNameMaxLength, err.ExtensionMaxLength, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("152", i_callerIndex),
                    string.Empty,
                    "MG_FLV_0237"
                    );
            }
            catch (CDtInvalidExtensionException err)
            {
                // An extension failure is translated by testing its InnerException with as-casts.
                // The first cast that yields a non-null value throws. These branches use message
                // IDs MG_FLV_0085 to MG_FLV_0089, not the ones used when the same string exception
                // is thrown directly, and the new exception's inner is the unwrapped exception
                // rather than err.
                var invalidPrefix = err.InnerException as CDtInvalidPrefixStringException;
                if (null != invalidPrefix)
                {
                    // For example, an extension rejected for a forbidden prefix lands here: the
                    // error number comes from key "162" at the caller index, and the message is
                    // MG_FLV_0085 filled with the prefix string.
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("162", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0085", invalidPrefix.InvalidPrefixString, errorNumber),
                        invalidPrefix,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("162", i_callerIndex),
                        invalidPrefix.InvalidPrefixString,
                        "MG_FLV_0085");
                }

                // A postfix failure inside an extension error maps to key "172" and MG_FLV_0086,
                // with the postfix exception as inner.
                var invalidPostfix = err.InnerException as CDtInvalidPostfixStringException;
                if (null != invalidPostfix)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("172", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0086", invalidPostfix.InvalidPostfixString, errorNumber),
                        invalidPostfix,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("172", i_callerIndex),
                        invalidPostfix.InvalidPostfixString,
                        "MG_FLV_0086");

                }

                // A part-string failure inside an extension error maps to key "182" and
                // MG_FLV_0087. The casts here run in the order prefix, postfix, part, continued,
                // perfect, which differs from the order of the outer catch clauses.
                var invalidPart = err.InnerException as CDtInvalidPartStringException;
                if (null != invalidPart)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("182", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0087", invalidPart.InvalidPartString, errorNumber),
                        invalidPart,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("182", i_callerIndex),
                        invalidPart.InvalidPartString,
                        "MG_FLV_0087");
                }

                // A continued-string failure inside an extension error maps to key "192" and
                // MG_FLV_0088.
                var invalidContinued = err.InnerException as CDtInvalidContinuedStringException;
                if (null != invalidContinued)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("192", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0088", invalidContinued.InvalidContinuedString, errorNumber),
                        invalidContinued,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("192", i_callerIndex),
                        invalidContinued.InvalidContinuedString,
                        "MG_FLV_0088");
                }

                // A CDtInvalidPerfectStringException inside an extension error maps to key "202"
                // and MG_FLV_0089. This is the last cast tried.
                var invalidPerfect = err.InnerException as CDtInvalidPerfectStringException;
                if (null != invalidPerfect)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("202", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0089", invalidPerfect.InvalidPerfectString, errorNumber),
                        invalidPerfect,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("202", i_callerIndex),
                        invalidPerfect.InvalidPerfectString,
                        "MG_FLV_0089");
                }
            }
            finally
            {
                // The end log runs after any of the branches above has thrown, or after a normal
                // return.
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ファイル名及びURLの入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_fullPath">フォルダ名またはURL</param>
        [System.CLSCompliant(false)]
        public static void FileNameCheck(CDtRestrictData i_restrictData, string i_fileName, string i_fullPath)
        {
            // This overload uses the same keys as the indexed FileNameCheck but always with index
            // 3. It also runs FileNameRules.CanUseCharacter on the bare file name before the full
            // path is checked.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                if (null == i_restrictData)
                {
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                // ファイル名の入力有効文字チェック
                i_restrictData.FileNameRules.CanUseCharacter(i_fileName);

                // The path check is reached only when the bare file name passed. Exceptions from
                // either call share the catch clauses and keys below.
                i_restrictData.FileNameCheck(i_fullPath);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException err)
            {
                // The text-length key "082" at index 3 matches what the two-argument FileNameCheck
                // reports through its delegation.
                throw new CDtTextMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("082", 3))
                {
                    FolderNameMaxLength = err.FolderNameMaxLength,
                    FileNameMaxLength = err.FileNameMaxLength,
                    DocumentTitleMaxLength = err.DocumentTitleMaxLength,
                    VersionCommentMaxLength = err.VersionCommentMaxLength
                };
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException err)
            {
                // Address overflow uses key "092" at index 3, and AddressMaxLength is copied.
                throw new CDtAddressMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("092", 3))
                {
                    AddressMaxLength = err.AddressMaxLength
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // A part-string violation from the bare-name rule or the path check becomes
                // MG_FLV_0047 under key "102".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("102", 3);
                
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0047", err.InvalidPartString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("102", 3),
                    err.InvalidPartString,
                    "MG_FLV_0047");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // A prefix violation becomes MG_FLV_0069 under key "112".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("112", 3);
                
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0069", err.InvalidPrefixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("112", 3),
                    err.InvalidPrefixString,
                    "MG_FLV_0069");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // A postfix violation becomes MG_FLV_0070 under key "122".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("122", 3);
                
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0070", err.InvalidPostfixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("122", 3),
                    err.InvalidPostfixString,
                    "MG_FLV_0070");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // A continued-string violation becomes MG_FLV_0071 under key "132".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("132", 3);
                
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0071", err.InvalidContinuedString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("132", 3),
                    err.InvalidContinuedString,
                    "MG_FLV_0071");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // A CDtInvalidPerfectStringException becomes MG_FLV_0072 under key "142".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("142", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0072", err.InvalidPerfectString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("142", 3),
                    err.InvalidPerfectString,
                    "MG_FLV_0072");
            }
            catch (CDtNameOrExtensionMaxLengthOverException err)
            {
                // The three limits go into MG_FLV_0237 under key "152" at index 3.
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("152", 3);
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0237", err.FolderNameMaxLength, err.FileNameMaxLength, err.ExtensionMaxLength, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("152", 3),
                    string.Empty,
                    "MG_FLV_0237"
                    );
            }
            catch (CDtInvalidExtensionException err)
            {
                // Same inner-exception mapping as the indexed overload: keys "162" to "202" and
                // messages MG_FLV_0085 to MG_FLV_0089, with index 3 throughout.
                var invalidPrefix = err.InnerException as CDtInvalidPrefixStringException;
                if (null != invalidPrefix)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("162", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0085", invalidPrefix.InvalidPrefixString, errorNumber),
                        invalidPrefix,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("162", 3),
                        invalidPrefix.InvalidPrefixString,
                        "MG_FLV_0085");
                }

                // Postfix inside an extension error maps to key "172" and MG_FLV_0086.
                var invalidPostfix = err.InnerException as CDtInvalidPostfixStringException;
                if (null != invalidPostfix)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("172", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0086", invalidPostfix.InvalidPostfixString, errorNumber),
                        invalidPostfix,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("172", 3),
                        invalidPostfix.InvalidPostfixString,
                        "MG_FLV_0086");

                }

                // Part string inside an extension error maps to key "182" and MG_FLV_0087.
                var invalidPart = err.InnerException as CDtInvalidPartStringException;
                if(null != invalidPart)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("182", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0087", invalidPart.InvalidPartString, errorNumber),
                        invalidPart,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("182", 3),
                        invalidPart.InvalidPartString,
                        "MG_FLV_0087");
                }

                // Continued string inside an extension error maps to key "192" and MG_FLV_0088.
                var invalidContinued = err.InnerException as CDtInvalidContinuedStringException;
                if (null != invalidContinued)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("192", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0088", invalidContinued.InvalidContinuedString, errorNumber),
                        invalidContinued,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("192", 3),
                        invalidContinued.InvalidContinuedString,
                        "MG_FLV_0088");
                }

                // CDtInvalidPerfectStringException inside an extension error maps to key "202" and
                // MG_FLV_0089.
                var invalidPerfect = err.InnerException as CDtInvalidPerfectStringException;
                if (null != invalidPerfect)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("202", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0089", invalidPerfect.InvalidPerfectString, errorNumber),
                        invalidPerfect,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("202", 3),
                        invalidPerfect.InvalidPerfectString,
                        "MG_FLV_0089");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// フォルダ、URLやファイル名の入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_item">項目オブジェクト</param>
        [System.CLSCompliant(false)]
        public static void FolderFileNameCheck(CDtRestrictData i_restrictData, CDtItem i_item)
        {
            // The default caller index here is 6, not the 3 used by the other delegating
            // overloads. Error numbers from this entry point are therefore looked up at index 6 of
            // the item keys.
            FolderFileNameCheck(i_restrictData, i_item, 6);
        }

        /// <summary>
        /// フォルダ、URLやファイル名の入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_item">項目オブジェクト</param>
        /// <param name="i_callerIndex">呼び出し元Index</param>
        [System.CLSCompliant(false)]
        public static void FolderFileNameCheck(CDtRestrictData i_restrictData, CDtItem i_item, int i_callerIndex)
        {
            // The item-level check uses keys "212" to "332". The keys are the same for folders and
            // files, because this method does not look at the item's type itself.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                if (null == i_restrictData)
                {
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                // CDtRestrictData.FolderFileNameCheck receives the item itself, so it decides
                // there which rules apply. i_item is passed on as given. Only the overload that
                // also takes a name runs ValidateArgument on it.
                i_restrictData.FolderFileNameCheck(i_item);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException err)
            {
                // A text-length overflow on an item maps to key "212" at the caller index, and all
                // four limits are copied.
                throw new CDtTextMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("212", i_callerIndex))
                {
                    FolderNameMaxLength = err.FolderNameMaxLength,
                    FileNameMaxLength = err.FileNameMaxLength,
                    DocumentTitleMaxLength = err.DocumentTitleMaxLength,
                    VersionCommentMaxLength = err.VersionCommentMaxLength
                };
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException err)
            {
                // An address overflow on an item maps to key "222", and AddressMaxLength is
                // copied.
                throw new CDtAddressMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("222", i_callerIndex))
                {
                    AddressMaxLength = err.AddressMaxLength
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // A part-string violation maps to MG_FLV_0047 under key "232". The message ID is
                // shared with the folder and file checks, so only the error number shows that the
                // item check raised it.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("232", i_callerIndex);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0047", err.InvalidPartString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("232", i_callerIndex),
                    err.InvalidPartString,
                    "MG_FLV_0047");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // A prefix violation maps to MG_FLV_0069 under key "242".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("242", i_callerIndex);
                
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0069", err.InvalidPrefixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("242", i_callerIndex),
                    err.InvalidPrefixString,
                    "MG_FLV_0069");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // A postfix violation maps to MG_FLV_0070 under key "252".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("252", i_callerIndex);
                
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0070", err.InvalidPostfixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("252", i_callerIndex),
                    err.InvalidPostfixString,
                    "MG_FLV_0070");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // A continued-string violation maps to MG_FLV_0071 under key "262".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("262", i_callerIndex);
                
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0071", err.InvalidContinuedString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("262", i_callerIndex),
                    err.InvalidContinuedString,
                    "MG_FLV_0071");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // A CDtInvalidPerfectStringException maps to MG_FLV_0072 under key "272".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("272", i_callerIndex);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0072", err.InvalidPerfectString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("272", i_callerIndex),
                    err.InvalidPerfectString,
                    "MG_FLV_0072");
            }
            catch (CDtNameOrExtensionMaxLengthOverException err)
            {
                // The three length limits go into MG_FLV_0237 under key "282".
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("282", i_callerIndex);
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0237", err.FolderNameMaxLength, err.FileNameMaxLength, err.ExtensionMaxLength, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("282", i_callerIndex),
                    string.Empty,
                    "MG_FLV_0237"
                    );
            }
            catch (CDtInvalidExtensionException err)
            {
                // Extension failures during the item check are unwrapped as in FileNameCheck, with
                // keys "292" to "332" taking the place of "162" to "202". The message IDs
                // MG_FLV_0085 to MG_FLV_0089 are the same.
                var invalidPrefix = err.InnerException as CDtInvalidPrefixStringException;
                if (null != invalidPrefix)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("292", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0085", invalidPrefix.InvalidPrefixString, errorNumber),
                        invalidPrefix,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("292", i_callerIndex),
                        invalidPrefix.InvalidPrefixString,
                        "MG_FLV_0085");
                }

                // Postfix inside an extension error maps to key "302" and MG_FLV_0086.
                var invalidPostfix = err.InnerException as CDtInvalidPostfixStringException;
                if (null != invalidPostfix)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("302", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0086", invalidPostfix.InvalidPostfixString, errorNumber),
                        invalidPostfix,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("302", i_callerIndex),
                        invalidPostfix.InvalidPostfixString,
                        "MG_FLV_0086");

                }

                // Part string inside an extension error maps to key "312" and MG_FLV_0087.
                var invalidPart = err.InnerException as CDtInvalidPartStringException;
                if (null != invalidPart)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("312", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0087", invalidPart.InvalidPartString, errorNumber),
                        invalidPart,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("312", i_callerIndex),
                        invalidPart.InvalidPartString,
                        "MG_FLV_0087");
                }

                // Continued string inside an extension error maps to key "322" and MG_FLV_0088.
                var invalidContinued = err.InnerException as CDtInvalidContinuedStringException;
                if (null != invalidContinued)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("322", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0088", invalidContinued.InvalidContinuedString, errorNumber),
                        invalidContinued,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("322", i_callerIndex),
                        invalidContinued.InvalidContinuedString,
                        "MG_FLV_0088");
                }

                // CDtInvalidPerfectStringException inside an extension error maps to key "332" and
                // MG_FLV_0089.
                var invalidPerfect = err.InnerException as CDtInvalidPerfectStringException;
                if (null != invalidPerfect)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("332", i_callerIndex);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0089", invalidPerfect.InvalidPerfectString, errorNumber),
                        invalidPerfect,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("332", i_callerIndex),
                        invalidPerfect.InvalidPerfectString,
                        "MG_FLV_0089");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// フォルダ、URLやファイル名の入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_itemName">項目名</param>
        /// <param name="i_item">項目オブジェクト</param>
        [System.CLSCompliant(false)]
        public static void FolderFileNameCheck(CDtRestrictData i_restrictData, string i_itemName, CDtItem i_item)
        {
            // This overload hard-codes index 3, while the two-argument item overload defaults to
            // 6. The same violation therefore reports a different error number depending on which
            // overload the caller chose.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                if (null == i_restrictData)
                {
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                // Unlike the other item overloads, i_item goes through ValidateArgument when null,
                // because i_item.FileType is read right below.
                if (null == i_item)
                {
                    i_item = CDtBrowserUtility.ValidateArgument<CDtItem>(i_item, "i_item");
                }

                // フォルダ名の入力有効文字チェック
                if (DtItemType.FOLDER.Equals(i_item.FileType))
                {
                    // The name is checked against the folder rules only when FileType equals
                    // DtItemType.FOLDER. For any other type this call is skipped.
                    i_restrictData.FolderNameRules.CanUseCharacter(i_itemName);
                }

                // ファイル名の入力有効文字チェック
                if (DtItemType.FILE.Equals(i_item.FileType))
                {
                    // The file rules apply only when FileType equals DtItemType.FILE. If it equals
                    // neither constant, the name gets no character check here, and only the item
                    // check at the end runs.
                    i_restrictData.FileNameRules.CanUseCharacter(i_itemName);
                }

                // The item check runs last, after whichever name rule applied. A name violation
                // therefore ends the method before the item is examined, and both kinds of failure
                // share the keys below.
                i_restrictData.FolderFileNameCheck(i_item);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException err)
            {
                // A text-length overflow uses key "212" at index 3, and all four limits are
                // copied.
                throw new CDtTextMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("212", 3))
                {
                    FolderNameMaxLength = err.FolderNameMaxLength,
                    FileNameMaxLength = err.FileNameMaxLength,
                    DocumentTitleMaxLength = err.DocumentTitleMaxLength,
                    VersionCommentMaxLength = err.VersionCommentMaxLength
                };
            }
            catch (Selnevel.elroVo.Common.Utility.CDtAddressMaxLengthOverException err)
            {
                // An address overflow uses key "222" at index 3.
                throw new CDtAddressMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("222", 3))
                {
                    AddressMaxLength = err.AddressMaxLength
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // A part-string violation from the name rule or the item check becomes MG_FLV_0047
                // under key "232".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("232", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0047", err.InvalidPartString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("232", 3),
                    err.InvalidPartString,
                    "MG_FLV_0047");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // A prefix violation becomes MG_FLV_0069 under key "242".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("242", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0069", err.InvalidPrefixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("242", 3),
                    err.InvalidPrefixString,
                    "MG_FLV_0069");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // A postfix violation becomes MG_FLV_0070 under key "252".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("252", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0070", err.InvalidPostfixString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("252", 3),
                    err.InvalidPostfixString,
                    "MG_FLV_0070");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // A continued-string violation becomes MG_FLV_0071 under key "262".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("262", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0071", err.InvalidContinuedString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("262", 3),
                    err.InvalidContinuedString,
                    "MG_FLV_0071");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // A CDtInvalidPerfectStringException becomes MG_FLV_0072 under key "272".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("272", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0072", err.InvalidPerfectString, errNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("272", 3),
                    err.InvalidPerfectString,
                    "MG_FLV_0072");
            }
            catch (CDtNameOrExtensionMaxLengthOverException err)
            {
                // The three length limits go into MG_FLV_0237 under key "282".
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("282", 3);
                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0237", err.FolderNameMaxLength, err.FileNameMaxLength, err.ExtensionMaxLength, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("282", 3),
                    string.Empty,
                    "MG_FLV_0237"
                    );
            }
            catch (CDtInvalidExtensionException err)
            {
                // The inner-exception mapping uses keys "292" to "332" at index 3, with the same
                // message IDs as the indexed item overload.
                var invalidPrefix = err.InnerException as CDtInvalidPrefixStringException;
                if (null != invalidPrefix)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("292", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0085", invalidPrefix.InvalidPrefixString, errorNumber),
                        invalidPrefix,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("292", 3),
                        invalidPrefix.InvalidPrefixString,
                        "MG_FLV_0085");
                }

                // Postfix inside an extension error maps to key "302" and MG_FLV_0086.
                var invalidPostfix = err.InnerException as CDtInvalidPostfixStringException;
                if (null != invalidPostfix)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("302", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0086", invalidPostfix.InvalidPostfixString, errorNumber),
                        invalidPostfix,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("302", 3),
                        invalidPostfix.InvalidPostfixString,
                        "MG_FLV_0086");

                }

                // Part string inside an extension error maps to key "312" and MG_FLV_0087.
                var invalidPart = err.InnerException as CDtInvalidPartStringException;
                if (null != invalidPart)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("312", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0087", invalidPart.InvalidPartString, errorNumber),
                        invalidPart,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("312", 3),
                        invalidPart.InvalidPartString,
                        "MG_FLV_0087");
                }

                // Continued string inside an extension error maps to key "322" and MG_FLV_0088.
                var invalidContinued = err.InnerException as CDtInvalidContinuedStringException;
                if (null != invalidContinued)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("322", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0088", invalidContinued.InvalidContinuedString, errorNumber),
                        invalidContinued,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("322", 3),
                        invalidContinued.InvalidContinuedString,
                        "MG_FLV_0088");

                }

                // CDtInvalidPerfectStringException inside an extension error maps to key "332" and
                // MG_FLV_0089.
                var invalidPerfect = err.InnerException as CDtInvalidPerfectStringException;
                if (null != invalidPerfect)
                {
                    string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("332", 3);
                    throw new CDtInvalidItemNameException(
                        CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0089", invalidPerfect.InvalidPerfectString, errorNumber),
                        invalidPerfect,
                        CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                        CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("332", 3),
                        invalidPerfect.InvalidPerfectString,
                        "MG_FLV_0089");
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 文書名の入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_documentTitle">文書名</param>
        [System.CLSCompliant(false)]
        public static void DocumentTitleCheck(CDtRestrictData i_restrictData, string i_documentTitle)
        {
            // Delegates with caller index 3.
            DocumentTitleCheck(i_restrictData, i_documentTitle, 3);
        }

        /// <summary>
        /// 文書名の入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_documentTitle">文書名</param>
        /// <param name="i_callerIndex">呼び出し元Index</param>
        [System.CLSCompliant(false)]
        public static void DocumentTitleCheck(CDtRestrictData i_restrictData, string i_documentTitle, int i_callerIndex)
        {
            // Title checks catch fewer cases than the name checks: only text-length overflow and
            // the five string-rule exceptions. Address, name-or-extension and extension exceptions
            // are not caught here and leave the method unchanged if
            // CDtRestrictData.DocumentTitleCheck throws them.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                if (null == i_restrictData)
                {
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                i_restrictData.DocumentTitleCheck(i_documentTitle);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException err)
            {
                // A title over its length limit maps to key "342" at the caller index, and the
                // same four limits as in the name checks are copied.
                throw new CDtTextMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("342", i_callerIndex))
                {
                    FolderNameMaxLength = err.FolderNameMaxLength,
                    FileNameMaxLength = err.FileNameMaxLength,
                    DocumentTitleMaxLength = err.DocumentTitleMaxLength,
                    VersionCommentMaxLength = err.VersionCommentMaxLength
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // String violations in titles become CDtInvalidTitleException. Its constructor
                // call here takes no inner exception, so err itself is not attached. Only its
                // invalid string, reused in the message and as an argument, carries over. A
                // part-string violation maps to MG_FLV_0080 under key "352".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("352", i_callerIndex);

                throw new CDtInvalidTitleException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0080", err.InvalidPartString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("352", i_callerIndex),
                    err.InvalidPartString,
                    "MG_FLV_0080");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // A prefix violation in a title maps to MG_FLV_0081 under key "362".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("362", i_callerIndex);

                throw new CDtInvalidTitleException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0081", err.InvalidPrefixString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("362", i_callerIndex),
                    err.InvalidPrefixString,
                    "MG_FLV_0081");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // A postfix violation in a title maps to MG_FLV_0082 under key "372".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("372", i_callerIndex);

                throw new CDtInvalidTitleException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0082", err.InvalidPostfixString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("372", i_callerIndex),
                    err.InvalidPostfixString,
                    "MG_FLV_0082");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // A continued-string violation in a title maps to MG_FLV_0083 under key "382".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("382", i_callerIndex);

                throw new CDtInvalidTitleException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0083", err.InvalidContinuedString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("382", i_callerIndex),
                    err.InvalidContinuedString,
                    "MG_FLV_0083");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // A CDtInvalidPerfectStringException in a title maps to MG_FLV_0084 under key
                // "392".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("392", i_callerIndex);
                
                throw new CDtInvalidTitleException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0084", err.InvalidPerfectString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("392", i_callerIndex),
                    err.InvalidPerfectString,
                    "MG_FLV_0084");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 文書履歴コメントの入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_versionComment">文書履歴コメント</param>
        [System.CLSCompliant(false)]
        public static void DocumentVersionCommentCheck(CDtRestrictData i_restrictData, string i_versionComment)
        {
            // Delegates with caller index 3.
            DocumentVersionCommentCheck(i_restrictData, i_versionComment, 3);
        }

        /// <summary>
        /// 文書履歴コメントの入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_versionComment">文書履歴コメント</param>
        /// <param name="i_callerIndex">呼び出し元Index</param>
        [System.CLSCompliant(false)]
        public static void DocumentVersionCommentCheck(CDtRestrictData i_restrictData, string i_versionComment, int i_callerIndex)
        {
            // Mirrors DocumentTitleCheck with the same message IDs MG_FLV_0080 to MG_FLV_0084, but
            // with keys "402" to "452" and CDtInvalidVersionCommentException. Only the exception
            // type and the error number tell a version-comment violation apart from a title
            // violation.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                if (null == i_restrictData)
                {
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                i_restrictData.DocumentVersionCommentCheck(i_versionComment);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException err)
            {
                // A version comment over its length limit maps to key "402" at the caller index,
                // and all four limits are copied.
                throw new CDtTextMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("402", i_callerIndex))
                {
                    FolderNameMaxLength = err.FolderNameMaxLength,
                    FileNameMaxLength = err.FileNameMaxLength,
                    DocumentTitleMaxLength = err.DocumentTitleMaxLength,
                    VersionCommentMaxLength = err.VersionCommentMaxLength
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // A part-string violation maps to MG_FLV_0080 under key "412". As with titles, err
                // is not attached as an inner exception.
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("412", i_callerIndex);

                throw new CDtInvalidVersionCommentException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0080", err.InvalidPartString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("412", i_callerIndex),
                    err.InvalidPartString,
                    "MG_FLV_0080");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // A prefix violation maps to MG_FLV_0081 under key "422".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("422", i_callerIndex);

                throw new CDtInvalidVersionCommentException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0081", err.InvalidPrefixString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("422", i_callerIndex),
                    err.InvalidPrefixString,
                    "MG_FLV_0081");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // A postfix violation maps to MG_FLV_0082 under key "432".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("432", i_callerIndex);

                throw new CDtInvalidVersionCommentException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0082", err.InvalidPostfixString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("432", i_callerIndex),
                    err.InvalidPostfixString,
                    "MG_FLV_0082");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // A continued-string violation maps to MG_FLV_0083 under key "442".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("442", i_callerIndex);

                throw new CDtInvalidVersionCommentException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0083", err.InvalidContinuedString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("442", i_callerIndex),
                    err.InvalidContinuedString,
                    "MG_FLV_0083");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // A CDtInvalidPerfectStringException maps to MG_FLV_0084 under key "452".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("452", i_callerIndex);

                throw new CDtInvalidVersionCommentException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0084", err.InvalidPerfectString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("452", i_callerIndex),
                    err.InvalidPerfectString,
                    "MG_FLV_0084");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 汎用属性の入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_extendProperties">汎用属性</param>
        [System.CLSCompliant(false)]
        public static void ExtendPropertyCheck(CDtRestrictData i_restrictData, IList<CDtItemProperty> i_extendProperties)
        {
            // Delegates with caller index 3.
            ExtendPropertyCheck(i_restrictData, i_extendProperties, 3);
        }

        /// <summary>
        /// 汎用属性の入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_extendProperties">汎用属性</param>
        /// <param name="i_callerIndex">呼び出し元Index</param>
        [System.CLSCompliant(false)]
        public static void ExtendPropertyCheck(CDtRestrictData i_restrictData, IList<CDtItemProperty> i_extendProperties, int i_callerIndex)
        {
            // One call to CDtRestrictData.ExtendPropertyCheck covers the whole list, and only the
            // exception it throws is translated, so a call reports at most one violation. Besides
            // the five string rules, four range and digit exceptions are translated here, each
            // keeping its own limit values.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                if (null == i_restrictData)
                {
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                i_restrictData.ExtendPropertyCheck(i_extendProperties);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextRangeOverException err)
            {
                // A text-range overflow is rethrown under key "462" with only its message. No
                // limit values are copied, unlike the numeric and date cases below.
                throw new CDtTextRangeOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("462", i_callerIndex));
            }
            catch (Selnevel.elroVo.Common.Utility.CDtNumberRangeOverException err)
            {
                // A numeric range failure copies MinNumber and MaxNumber under key "472".
                throw new CDtNumberRangeOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("472", i_callerIndex))
                {
                    MinNumber = err.MinNumber,
                    MaxNumber = err.MaxNumber
                };
            }
            catch (Selnevel.elroVo.Common.Utility.CDtNumberDigitOverException err)
            {
                // A digit-count failure uses key "602" and copies Int32Count and DecimalCount.
                // That key lies outside the step-of-ten run of the neighbouring keys "462" to
                // "532".
                throw new CDtNumberDigitOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("602", i_callerIndex))
                {
                    Int32Count = err.Int32Count,
                    DecimalCount = err.DecimalCount
                };
            }
            catch (Selnevel.elroVo.Common.Utility.CDtDateTimeRangeOverException err)
            {
                // A date range failure copies MinDateTime and MaxDateTime under key "482".
                throw new CDtDateTimeRangeOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("482", i_callerIndex))
                {
                    MinDateTime = err.MinDateTime,
                    MaxDateTime = err.MaxDateTime
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // String violations in extended properties become
                // CDtInvalidExtendPropertyException without err attached as inner exception. They
                // reuse the same message IDs as titles and comments: a part string maps to
                // MG_FLV_0080 under key "492".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("492", i_callerIndex);
                throw new CDtInvalidExtendPropertyException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0080", err.InvalidPartString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("492", i_callerIndex),
                    err.InvalidPartString,
                    "MG_FLV_0080");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // A prefix violation maps to MG_FLV_0081 under key "502".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("502", i_callerIndex);
                throw new CDtInvalidExtendPropertyException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0081", err.InvalidPrefixString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("502", i_callerIndex),
                    err.InvalidPrefixString,
                    "MG_FLV_0081");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // A postfix violation maps to MG_FLV_0082 under key "512".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("512", i_callerIndex);
                throw new CDtInvalidExtendPropertyException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0082", err.InvalidPostfixString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("512", i_callerIndex),
                    err.InvalidPostfixString,
                    "MG_FLV_0082");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // A continued-string violation maps to MG_FLV_0083 under key "522".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("522", i_callerIndex);
                throw new CDtInvalidExtendPropertyException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0083", err.InvalidContinuedString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("522", i_callerIndex),
                    err.InvalidContinuedString,
                    "MG_FLV_0083");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // A CDtInvalidPerfectStringException maps to MG_FLV_0084 under key "532".
                string errNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("532", i_callerIndex);
                throw new CDtInvalidExtendPropertyException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0084", err.InvalidPerfectString, errNumber),
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("532", i_callerIndex),
                    err.InvalidPerfectString,
                    "MG_FLV_0084");
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ロケーションのフルパスが制約数を超えているかを取得します。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_item">項目オブジェクト</param>
        /// <returns>制約数を超えている場合、True。制約数を超えてない場合、False。</returns>
        [System.CLSCompliant(false)]
        public static bool IsExceededLocationLength(CDtRestrictData i_restrictData, CDtItem i_item)
        {
            // This method has no logging and no exception translation. Anything thrown by
            // ValidateArgument or by CDtRestrictData.IsExceededLocationLength reaches the caller
            // unchanged.
            if (null == i_restrictData)
            {
                i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
            }
            // The boolean from the restriction data is returned as it is, and i_item is passed on
            // without a check here.
            return i_restrictData.IsExceededLocationLength(i_item);
        }

        /// <summary>
        ///     カテゴリ検索条件名の入力チェックを行います。
        /// </summary>
        /// <param name="i_restrictData">制約データ</param>
        /// <param name="i_searchConditionName">カテゴリ検索条件名</param>
        ///  <exception cref="Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException">
        ///     カテゴリ検索条件名の文字列長が、制約長を超えています。
        /// </exception>
        /// <exception cref="Selnevel.elroVo.Common.Utility.CDtInvalidPartStringException">
        ///     カテゴリ検索条件名の内部に、入力有効文字以外の文字が含まれています。
        /// </exception>
        /// <exception cref="Selnevel.elroVo.Common.Utility.CDtInvalidPrefixStringException">
        ///     カテゴリ検索条件名に、制約データで指定された使用できない接頭辞を使用しています。
        /// </exception>
        /// <exception cref="Selnevel.elroVo.Common.Utility.CDtInvalidPostfixStringException">
        ///     カテゴリ検索条件名に、制約データで指定された使用できない接尾辞を使用しています。
        /// </exception>
        /// <exception cref="Selnevel.elroVo.Common.Utility.CDtInvalidContinuedStringException">
        ///     カテゴリ検索条件名に、制約データで指定された、その前、またはその後ろに続ける事のできない語句が含まれています。
        /// </exception>
        /// <exception cref="Selnevel.elroVo.Common.Utility.CDtInvalidPerfectStringException">
        ///     カテゴリ検索条件名に、制約データで指定された、使用できない語句を使用しています。
        /// </exception>
        [System.CLSCompliant(false)]
        public static void CategorySearchConditionNameCheck(CDtRestrictData i_restrictData, string i_searchConditionName)
        {
            // For each violation listed above, the exception that leaves this method is the one
            // built in the matching catch clause. That is either a CDtTextMaxLengthOverException
            // constructed here or a CDtInvalidItemNameException that keeps the caught exception as
            // its inner. Keys run from "542" to "592", always at index 3.
            try
            {
                CDtDefines.Logger.LogFunctionStart(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName());

                if (null == i_restrictData)
                {
                    i_restrictData = CDtBrowserUtility.ValidateArgument<CDtRestrictData>(i_restrictData, "i_restrictData");
                }

                // The check is delegated to SearchConditionNameCheck. Any exception type not
                // caught below, such as an address overflow, leaves the method unchanged.
                i_restrictData.SearchConditionNameCheck(i_searchConditionName);
            }
            catch (Selnevel.elroVo.Common.Utility.CDtTextMaxLengthOverException err)
            {
                // Only SearchConditionNameMaxLength is copied under key "542", not the folder,
                // file, title and comment limits that the other length translations copy.
                throw new CDtTextMaxLengthOverException(
                    err.Message,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("542", 3)) 
                {
                    SearchConditionNameMaxLength = err.SearchConditionNameMaxLength
                };
            }
            catch (CDtInvalidPartStringException err)
            {
                // Part, prefix, postfix and continued violations all share message MG_FLV_0374 and
                // differ only in key, from "552" to "582". A caller that needs to tell them apart
                // has to use the error number.
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("552", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0374", err.InvalidPartString, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("552", 3),
                    err.InvalidPartString,
                    "MG_FLV_0374");
            }
            catch (CDtInvalidPrefixStringException err)
            {
                // A prefix violation uses MG_FLV_0374 under key "562".
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("562", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0374", err.InvalidPrefixString, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("562", 3),
                    err.InvalidPrefixString,
                    "MG_FLV_0374");
            }
            catch (CDtInvalidPostfixStringException err)
            {
                // A postfix violation uses MG_FLV_0374 under key "572".
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("572", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0374", err.InvalidPostfixString, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("572", 3),
                    err.InvalidPostfixString,
                    "MG_FLV_0374");
            }
            catch (CDtInvalidContinuedStringException err)
            {
                // A continued-string violation uses MG_FLV_0374 under key "582".
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("582", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0374", err.InvalidContinuedString, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("582", 3),
                    err.InvalidContinuedString,
                    "MG_FLV_0374");
            }
            catch (CDtInvalidPerfectStringException err)
            {
                // Only the CDtInvalidPerfectStringException case uses a different message,
                // MG_FLV_0371, under key "592".
                string errorNumber = CDtBrowserErrorCodeManager.Instance.GetProperty("592", 3);

                throw new CDtInvalidItemNameException(
                    CDtBrowserMessageBoxHelper.GetMessageData("MG_FLV_0371", err.InvalidPerfectString, errorNumber),
                    err,
                    CDtBrowserModuleIDManager.Instance.GetProperty(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace),
                    CDtBrowserErrorCodeManager.Instance.GetPropertyNumber("592", 3),
                    err.InvalidPerfectString,
                    "MG_FLV_0371");
            }
            finally
            {
                // As in every logged method here, the end entry is written even when one of the
                // translated exceptions above is leaving the method.
                CDtDefines.Logger.LogFunctionEnd(typeof(CDtRestrictDataHelper).Name + "." + CIwLogger.GetMethodName(), null);
            }
        }
    }
}
