/*
 * Decides whether variable printing can be output. A database file path must be set, and at least
 * one field somewhere in the document must be bound to the database. CanVariablePrint gathers
 * every field from every page into one collection and passes it to existDBField, which stops at
 * the first field that CDtFieldAnalyzer reports as bound. ExistDBField runs the same check on a
 * list of field IDs, resolved through the data manager's field dictionary, and IsSettingDBFilePath
 * exposes the path check for a data manager. Each helper logs a start entry and an end entry, the
 * end entry in a finally block so it is written even when the body throws.
 */
using System;
using System.Reflection;

using Selnevel.elroVo.Editor.Variable.VariableLib.Document;
using Selnevel.elroVo.Editor.Variable.VariableLib.DataBase;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableLib;
using Selnevel.elroVo.Editor.Variable.Common.Exception;
using System.Collections.ObjectModel;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Common
{
    /// <summary>
    /// 可変印刷チェッククラス
    /// </summary>
    internal static class CDtCanVariablePrintChecker
    {
        /// <summary>
        /// 可変印刷が出力可能かどうかチェックします。
        /// </summary>
        /// <param name="variableDocument">データベース情報で配組されている可変印刷ドキュメント情報</param>
        /// <param name="variableDataBase">データベース情報</param>
        /// <returns>可変印刷が出力可能かどうか</returns>
        internal static bool CanVariablePrint(CDtVariableDocument variableDocument, CDtVariableDataBase variableDataBase)
        {
            Boolean canVariablePrint = false;

            // Without a database file path the pages are never scanned and the result stays false.
            if (isSettingDBFilePath(variableDataBase))
            {
                // Fields from all pages are flattened into one list, so one bound field on any
                // page is enough: three pages where only the second page's single field is bound
                // still yield true.
                Collection<CDtField> dbFields = new Collection<CDtField>();
                foreach (VariableLib.Document.CDtVariablePage page in variableDocument.VariablePageCollection)
                {
                    foreach (VariableLib.Field.CDtField field in page.GetFieldCollection())
                    {
                        dbFields.Add(field);
                    }
                }
                
                // An empty document, or pages with no fields, give an empty list and therefore
                // false.
                canVariablePrint = existDBField(dbFields);
            }


            return canVariablePrint;
        }

        /// <summary>
        /// データマネージャにFilePathが設定されているかどうか確認します。
        /// </summary>
        /// <param name="variableDataManager"></param>
        /// <returns></returns>
        internal static Boolean IsSettingDBFilePath(CDtVariableDataManager variableDataManager)
        {
            // Only the data manager's VariableDataBase is checked; the path test itself is done by
            // isSettingDBFilePath.
            return isSettingDBFilePath(variableDataManager.VariableDataBase);
        }

        /// <summary>
        /// DBフィールドが1つでも存在するか確認します。
        /// </summary>
        /// <param name="i_FIDs"></param>
        /// <param name="variableDataManager"></param>
        /// <returns></returns>
        internal static Boolean ExistDBField(Collection<String> i_FIDs, CDtVariableDataManager variableDataManager)
        {
            Boolean canVariablePrint = false;

            try
            {
                // The null check runs before the start log entry, so a null list produces only an
                // end entry, which reports false.
                if (i_FIDs == null)
                    throw new CDtArgumentException("i_FIDs", "VRL", MethodBase.GetCurrentMethod());

                CDtDefines.Logger.LogFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name),
                    "Argument1 = {0}", i_FIDs.Count);

                // The IDs are turned into field objects by the data manager's field dictionary,
                // and then the same any-field-bound test is applied.
                canVariablePrint = existDBField(variableDataManager.FieldDictionary.GetFieldCollection(i_FIDs));
                
                return canVariablePrint;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name),
                    "Return = {0}", canVariablePrint);
            }
        }

        /// <summary>
        /// データベースファイルが設定されているか調べます
        /// </summary>
        /// <param name="variableDataBase"></param>
        /// <returns></returns>
        private static Boolean isSettingDBFilePath(CDtVariableDataBase variableDataBase)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), null, null);

                Boolean isSettingDBFilePath = false;
                
                // A null path and an empty path both count as not set.
                if (!String.IsNullOrEmpty(variableDataBase.FilePath))
                {
                    isSettingDBFilePath = true;
                }

                return isSettingDBFilePath;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name), null, null);
            }
        }

        /// <summary>
        /// フィールドコレクションにDBと結合しているフィールドがあるかどうか確認します。
        /// 1つでも結合しているフィールドがあればTrue。
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        private static Boolean existDBField(Collection<CDtField> fields)
        {
            Boolean existDBField = false;

            try
            {
                CDtDefines.Logger.LogFunctionStart(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name),
                   "Argument1 = {0}", fields.Count);
         
                // Scanning stops at the first bound field, so the order of fields changes only how
                // much work is done, not the result.
                foreach (CDtField field in fields)
                {
                    if (CDtFieldAnalyzer.ExistDBField(field))
                    {
                        existDBField = true;
                        break;
                    }
                }

                return existDBField;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(String.Concat(MethodBase.GetCurrentMethod().DeclaringType.Name, ".", MethodBase.GetCurrentMethod().Name),
                    "Return = {0}", existDBField);
            }
        }
    }
}
