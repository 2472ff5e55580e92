/*
 * Wraps the output-bar controller, reached through a logic view model, so callers can list, add,
 * edit, recolor, remove and run external output icons through CDtResultData results. The
 * constructor loads the glossary and builds the logic view model and the icon view model. Each
 * instance operation then passes that logic view model to the controller before its request. When
 * the controller fails without a message of its own, the operation attaches a generic MG_FLV_0019
 * message. PreExecute, the Execute overloads and their private helpers share m_rootItemInfo:
 * PreExecute may resolve it for an ActionFolder icon, the helpers use or replace it, and both
 * execute paths reset it to null on exit, so PreExecute has to run first wherever a helper does
 * not resolve it itself. Static helpers read the user output-bar XML and the plugin definition XML
 * to report whether user data exists and how many defined icons belong to known plugins.
 */
using System;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.Resource;
using Selnevel.elroVo.Browser.ViewModel.Logic;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// 外部出力アイコン管理クラスです。
    /// </summary>
    /// <remarks>外部出力アイコン管理クラスです。</remarks>
    public sealed class CDtOuterOutputIconManager : IDtOuterOutputIconManager, IDisposable
    {
        /// <summary>OuterOutputBarタグ</summary>
        private const string XML_NODE_OUTEROUTPUTBAR = "OuterOutputBar";

        /// <summary>PlugInName属性</summary>
        private const string XML_ATTRIBUTE_PLUING_NAME = "PlugInName";

        /// <summary>外部出力アイコンViewModel</summary>
        private CDtOuterOutputIconViewModel m_outerOutputIconViewModel = null;

        /// <summary>論理ViewModel</summary>
        private CDtLogicViewModel m_logicViewModel = null;

        /// <summary>ルートアイテム情報</summary>
        private IDtViewItemInfo m_rootItemInfo = null;

        /// <summary>コンストラクタです。</summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <param name="i_caption">キャプション</param>
        /// <remarks>コンストラクタです。</remarks>
        public CDtOuterOutputIconManager(Window i_ownerWindow, string i_caption)
        {
            // Any failure while loading the glossary or building either view model is logged and
            // rethrown as CDtCommonDialogInitializeFailedException, carrying the original
            // exception and a return code built from "20001", so construction either completes
            // with both view models or throws.
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), "Argument1 = {0}", i_caption);

                //  ビューモデルの生成
                CDtBrowserLibUtility.LoadGlossary(i_caption);
                // LoadGlossary runs first with the caption, which the one-argument constructor
                // passes as an empty string. The logic view model is created before the icon view
                // model because the latter is constructed with it; both are owned by this instance
                // and released in Dispose.
                m_logicViewModel = new CDtLogicViewModel();
                m_outerOutputIconViewModel = new CDtOuterOutputIconViewModel(i_ownerWindow, m_logicViewModel);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                // The code is built inside the catch, so it is only computed when construction
                // actually failed.
                int returnCode = CDtBrowserLibUtility.CreateReturnCode("20001");
                throw new CDtCommonDialogInitializeFailedException(ex.Message, ex, "MBL", returnCode);
            }
            finally
            {
                // Runs whether construction succeeded or threw, so every start log entry has a
                // matching end entry.
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(".ctor"), null, null);
            }
        }

        /// <summary>コンストラクタです。</summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <remarks>コンストラクタです。</remarks>
        public CDtOuterOutputIconManager(Window i_ownerWindow)
            : this(i_ownerWindow, string.Empty)
        {
        }

        #region "IDtOuterOutputIconManager メンバ"

        /// <summary>アイコン一覧の取得を行います。</summary>
        /// <returns>取得結果情報</returns>
        /// <remarks>アイコン一覧の取得を行います。</remarks>
        public CDtResultData GetIconList()
        {
            // Starts as Failure so the end log reports Failure if the controller throws; there is
            // no catch here, so such an exception reaches the caller instead of becoming a result.
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetIconList"), null);

                // Like every instance operation in this class, this first hands this manager's
                // logic view model to the controller through SetOutputBarItem and only then issues
                // the actual request.
                m_logicViewModel.OutputBarManager.Controller.SetOutputBarItem(m_logicViewModel);
                IList<CDtOuterOutputIconData> list = m_logicViewModel.OutputBarManager.Controller.GetOuterIconDataList();

                // The controller's list becomes DetailData and Success is set without inspecting
                // it, so an empty list is still reported as Success.
                resultData.DetailData = list;
                resultData.Result = DtResultType.Success;

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetIconList"), "Return = {0}", resultData.Result);
            }
        }

        /// <summary>アイコン一覧の取得を行います。</summary>
        /// <param name="i_functionName">実行機能名</param>
        /// <remarks>アイコン一覧の取得を行います。</remarks>
        /// <returns>取得結果情報</returns>
        public CDtResultData GetIconList(string i_functionName)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("GetIconList"), "Argument1 = {0}", i_functionName);

                m_logicViewModel.OutputBarManager.Controller.SetOutputBarItem(m_logicViewModel);
                // Same flow as the parameterless overload, except that the function name is passed
                // on to GetOuterIconDataList.
                IList<CDtOuterOutputIconData> list = m_logicViewModel.OutputBarManager.Controller.GetOuterIconDataList(i_functionName);

                resultData.DetailData = list;
                resultData.Result = DtResultType.Success;

                return resultData;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("GetIconList"), "Return = {0}", resultData.Result);
            }
        }

        /// <summary>アイコンの追加を行います。</summary>
        /// <param name="i_functionName">実行機能名</param>
        /// <returns>取得結果情報</returns>
        /// <remarks>アイコンの追加を行います。</remarks>
        public CDtResultData AddIcon(string i_functionName)
        {
            // The initial Failure result is replaced by the object the controller returns; the
            // failure branches below then adjust whichever object resultData holds at that point.
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("AddIcon"), "Argument1 = {0}", i_functionName);

                m_logicViewModel.OutputBarManager.Controller.SetOutputBarItem(m_logicViewModel);
                resultData = m_logicViewModel.OutputBarManager.Controller.AddOuterIconData(i_functionName);
                // A generic MG_FLV_0019 message is attached only when the controller reports
                // Failure without its own ErrorMessage, so a specific message from the controller
                // is kept. Each site has its own second code part: 011 for a silent failure here,
                // 021 for an exception.
                if (DtResultType.Failure.Equals(resultData.Result) == true
                    && resultData.ErrorMessage == null)
                {
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "011"));
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by the controller, is logged and turned into
                // a Failure result with code 021 rather than being rethrown to the caller.
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserUtility.CreateBrowserLibErrorCode("20", "021"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("AddIcon"), "Return = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>アイコンの編集を行います。</summary>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <returns>取得結果情報</returns>
        /// <remarks>アイコンの編集を行います。</remarks>
        [CLSCompliant(false)]
        public CDtResultData EditIcon(CDtOuterOutputIconData i_outerIconData)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("EditIcon"), "Argument1 = {0}", i_outerIconData);

                m_logicViewModel.OutputBarManager.Controller.SetOutputBarItem(m_logicViewModel);
                // EditIcon and EditIconColor share EditOuterIconData and differ only in the
                // command id, OutputIconEdit here against OutputIconColorEdit, and in their error
                // codes (031 and 041 here).
                resultData = m_logicViewModel.OutputBarManager.Controller.EditOuterIconData(i_outerIconData, DtCommandId.OutputIconEdit);
                if (DtResultType.Failure.Equals(resultData.Result) == true
                    && resultData.ErrorMessage == null)
                {
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "031"));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserUtility.CreateBrowserLibErrorCode("20", "041"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("EditIcon"), "Return = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>アイコン色の編集を行います。</summary>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <returns>取得結果情報</returns>
        /// <remarks>アイコン色の編集を行います。</remarks>
        [CLSCompliant(false)]
        public CDtResultData EditIconColor(CDtOuterOutputIconData i_outerIconData)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("EditIconColor"), "Argument1 = {0}", i_outerIconData);

                m_logicViewModel.OutputBarManager.Controller.SetOutputBarItem(m_logicViewModel);
                // The colour edit uses the OutputIconColorEdit command id, with code 141 for a
                // silent failure and 151 for an exception.
                resultData = m_logicViewModel.OutputBarManager.Controller.EditOuterIconData(i_outerIconData, DtCommandId.OutputIconColorEdit);
                if (DtResultType.Failure.Equals(resultData.Result) == true
                    && resultData.ErrorMessage == null)
                {
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "141"));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserUtility.CreateBrowserLibErrorCode("20", "151"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("EditIconColor"), "Return = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>アイコンの削除を行います。</summary>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <returns>取得結果情報</returns>
        /// <remarks>アイコンの削除を行います。</remarks>
        [CLSCompliant(false)]
        public CDtResultData RemoveIcon(CDtOuterOutputIconData i_outerIconData)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("RemoveIcon"), "Argument1 = {0}", i_outerIconData);

                m_logicViewModel.OutputBarManager.Controller.SetOutputBarItem(m_logicViewModel);
                // Removal follows the same pattern as the edits, with code 051 for a silent
                // controller failure and 061 for an exception.
                resultData = m_logicViewModel.OutputBarManager.Controller.RemoveOuterIconData(i_outerIconData);
                if (DtResultType.Failure.Equals(resultData.Result) == true
                    && resultData.ErrorMessage == null)
                {
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "051"));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserUtility.CreateBrowserLibErrorCode("20", "061"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("RemoveIcon"), "Return = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>制御メソッドの前実行メソッド</summary>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_outerFileData">外部ファイルデータ</param>
        /// <returns>取得結果情報</returns>
        /// <remarks>制御メソッドの前実行メソッド</remarks>
        [CLSCompliant(false)]
        public CDtResultData PreExecute(CDtOuterOutputIconData i_outerIconData, CDtOuterFileData i_outerFileData)
        {
            // PreExecute never resets m_rootItemInfo, so a value stored here survives until the
            // next Execute path finishes and clears it.
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("PreExecute"), "Argument1 = {0} : Argument2 = {1}", i_outerIconData, i_outerFileData);

                // Each argument goes through ValidateArgument only when it is null; a non-null
                // argument skips the call and is used as given.
                i_outerIconData = i_outerIconData ?? CDtBrowserUtility.ValidateArgument<CDtOuterOutputIconData>(i_outerIconData, "i_outerIconData");
                i_outerFileData = i_outerFileData ?? CDtBrowserUtility.ValidateArgument<CDtOuterFileData>(i_outerFileData, "i_outerFileData");

                // Only an icon whose FunctionName equals "ActionFolder" (ordinal, case-sensitive
                // comparison) gets a root item lookup here; any other icon goes straight to the
                // controller.
                if (i_outerIconData.FunctionName == "ActionFolder")
                {
                    CDtOuterActionFolderIconData outerIconData = i_outerIconData as CDtOuterActionFolderIconData;

                    //  フォルダ実行以外の場合
                    if (DtActionType.Folder.Equals(outerIconData.ActionType) == false)
                    {
                        // For any action type other than Folder, the root item is resolved from
                        // the icon's FolderPath and kept for the following Execute. The helpers do
                        // not resolve it themselves for that case. A Folder action is instead
                        // resolved later, from the library root path, in executeLibraryFile.
                        m_rootItemInfo = CDtBrowserFileUtility.GetRootItemInfo(outerIconData.FolderPath);
                        // A null root item ends the call with MG_ADR_0005 and code 131 before the
                        // controller's PreExecute is reached; the field then stays null.
                        if (m_rootItemInfo == null)
                        {
                            resultData.Result = DtResultType.Failure;
                            resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                                "MG_ADR_0005",
                                CDtBrowserUtility.CreateBrowserLibErrorCode("20", "131"));
                            return resultData;
                        }
                    }
                }

                m_logicViewModel.OutputBarManager.Controller.SetOutputBarItem(m_logicViewModel);
                // The controller's result is returned as is. A silent failure gets the generic
                // message with code 071, and an exception gets code 081.
                resultData = m_logicViewModel.OutputBarManager.Controller.PreExecute(i_outerIconData, i_outerFileData);
                if (DtResultType.Failure.Equals(resultData.Result) == true
                    && resultData.ErrorMessage == null)
                {
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "071"));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserUtility.CreateBrowserLibErrorCode("20", "081"));
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("PreExecute"), "Return = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>外部統合資料の実行を行います。</summary>
        /// <param name="i_libraryFileData">資料ファイルデータ</param>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_actionType">実行対象</param>
        /// <param name="i_releaseDelegate">ドキュメントモデルのリリースデリゲート</param>
        /// <returns>取得結果情報</returns>
        /// <remarks>外部統合資料の実行を行います。</remarks>
        [CLSCompliant(false)]
        public CDtResultData Execute(CDtLibraryFileData i_libraryFileData, CDtOuterOutputIconData i_outerIconData, DtActionType i_actionType, ReleaseDocumentModelDelegate i_releaseDelegate)
        {
            // Goes straight to the library helper with file type Library and skips the
            // four-argument overload; the helper clears m_rootItemInfo itself in its own finally.
            return this.executeLibraryFile(i_libraryFileData, DtOuterFileType.Library, i_actionType, i_outerIconData, i_releaseDelegate);
        }

        /// <summary>外部統合資料の実行を行います。</summary>
        /// <param name="i_outerFileData">外部ファイルデータ</param>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_releaseDelegate">ドキュメントモデルのリリースデリゲート</param>
        /// <returns>取得結果情報</returns>
        /// <remarks>外部統合資料の実行を行います。</remarks>
        [CLSCompliant(false)]
        public CDtResultData Execute(CDtOuterFileData i_outerFileData, CDtOuterOutputIconData i_outerIconData, ReleaseDocumentModelDelegate i_releaseDelegate)
        {
            // Defaults the action type to File and delegates to the four-argument overload.
            return this.Execute(i_outerFileData, DtActionType.File, i_outerIconData, i_releaseDelegate);
        }

        /// <summary>外部ファイルの実行を行います。</summary>
        /// <param name="i_outerFileData">外部ファイルデータ</param>
        /// <param name="i_actionType">実行対象</param>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_releaseDelegate">ドキュメントモデルのリリースデリゲート</param>
        /// <returns>取得結果情報</returns>
        /// <remarks>外部ファイルの実行を行います。</remarks>
        [CLSCompliant(false)]
        public CDtResultData Execute(CDtOuterFileData i_outerFileData, DtActionType i_actionType, CDtOuterOutputIconData i_outerIconData, ReleaseDocumentModelDelegate i_releaseDelegate)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("Execute"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_outerFileData, i_actionType, i_outerIconData);

                // A null file data throws ArgumentNullException. With no catch here, the exception
                // reaches the caller, while the finally still clears m_rootItemInfo and logs
                // Failure.
                if (i_outerFileData == null)
                {
                    CDtDefines.Logger.LogError("i_outerFileData is null");
                    throw new ArgumentNullException("i_outerFileData", "i_outerFileData is null");
                }

                //  ファイルの種類によって、実行を変更する
                if (DtOuterFileType.Library.Equals(i_outerFileData.OuterFileType) == true)
                {
                    // Library files run from their LibraryFileData, and every other file type runs
                    // from DirectReferencePath. In both cases the file type is forwarded unchanged
                    // so the helper can place it in the controller's argument list.
                    resultData = this.executeLibraryFile(i_outerFileData.LibraryFileData,
                        i_outerFileData.OuterFileType,
                        i_actionType,
                        i_outerIconData,
                        i_releaseDelegate
                        );
                }
                else
                {
                    resultData = this.executeOuterFile(i_outerFileData.DirectReferencePath,
                        i_outerFileData.OuterFileType,
                        i_actionType,
                        i_outerIconData,
                        i_releaseDelegate
                        );
                }
            }
            finally
            {
                // Cleared here as well, so a root item left by PreExecute does not carry over even
                // when the null check throws before any helper runs.
                m_rootItemInfo = null;
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("Execute"), "Return = {0}", resultData.Result);
            }

            return resultData;
        }
        #endregion "IDtOuterOutputIconManager メンバ"

        #region "private メソッド"

        /// <summary>外部統合資料を実行します。</summary>
        /// <param name="i_libraryFileData">資料ファイルデータ</param>
        /// <param name="i_outerFileType">外部ファイルタイプ</param>
        /// <param name="i_actionType">実行内容タイプ</param>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_releaseDelegate">ドキュメントモデルのリリースデリゲート</param>
        /// <returns>取得結果情報</returns>
        private CDtResultData executeLibraryFile(CDtLibraryFileData i_libraryFileData, DtOuterFileType i_outerFileType, DtActionType i_actionType, CDtOuterOutputIconData i_outerIconData, ReleaseDocumentModelDelegate i_releaseDelegate)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeLibraryFile"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_libraryFileData, i_outerFileType, i_actionType, i_outerIconData);

                // Unlike the public overload, a null library file data throws inside the try, so
                // the catch below turns it into a Failure result with code 121 instead of an
                // exception.
                if (i_libraryFileData == null)
                {
                    CDtDefines.Logger.LogError("i_libraryFileData is null");
                    throw new ArgumentNullException("i_libraryFileData", "i_libraryFileData is null");
                }

                // Only the first entry of Locations is used; an empty list throws here and
                // likewise ends in a Failure result with code 121.
                string targetLibraryPath = i_libraryFileData.Locations[0];
                string rootPath = i_libraryFileData.RootLocation;

                // A missing target path or root path, an action type of None, or no icon data all
                // fail early with code 091, before any root item work.
                if (string.IsNullOrEmpty(targetLibraryPath) == true
                    || string.IsNullOrEmpty(rootPath) == true
                    || DtActionType.None.Equals(i_actionType) == true
                    || i_outerIconData == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "091"));
                    return resultData;
                }

                if (i_outerIconData.FunctionName == "ActionFolder")
                {
                    // An ActionFolder run is refused with MG_OTB_0184 and code 171 when
                    // IsThererfore reports true for the root path; this check comes before any
                    // root item lookup.
                    if (CDtCommonDataUtility.IsThererfore(rootPath))
                    {
                        resultData.Result = DtResultType.Failure;
                        resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                            "MG_OTB_0184",
                            CDtBrowserUtility.CreateBrowserLibErrorCode("20", "171"));
                        return resultData;
                    }

                    //  フォルダ実行の場合
                    if (DtActionType.Folder.Equals(i_actionType) == true)
                    {
                        // For a Folder action the root item comes from the library root path and
                        // replaces anything PreExecute stored; other ActionFolder actions keep the
                        // value PreExecute stored.
                        m_rootItemInfo = CDtBrowserFileUtility.GetRootItemInfo(rootPath);
                    }
                }
                else if (i_outerIconData.FunctionName == "EditProperty")
                {
                    CDtOuterEditPropertyIconData outerIconData = i_outerIconData as CDtOuterEditPropertyIconData;
                    // For EditProperty the root item is always re-resolved from the icon's
                    // LibraryPath. If the icon is not the EditProperty data type, the cast yields
                    // null and the null-conditional passes null to GetRootItemInfo.
                    m_rootItemInfo = CDtBrowserFileUtility.GetRootItemInfo(outerIconData?.LibraryPath);
                }

                // A null root item fails with MG_ADR_0005 and code 101. For a function name other
                // than ActionFolder or EditProperty, nothing is assigned above, so the run
                // continues only if the field was already set.
                if (m_rootItemInfo == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_ADR_0005",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "101"));
                    return resultData;
                }

                //  引数の設定
                IList<object> list = new Collection<object>();
                // The controller receives only this untyped list, so the order and count of
                // entries are all it gets. ActionFolder passes nine values ending with the file
                // type. EditProperty passes eight and no file type. Any other function name leaves
                // the list empty.
                if (i_outerIconData.FunctionName == "ActionFolder")
                {
                    list.Add(m_logicViewModel.Agent.OwnerWindow);
                    list.Add(m_rootItemInfo);
                    list.Add(targetLibraryPath);
                    list.Add(rootPath);
                    list.Add(i_actionType);
                    list.Add(i_outerIconData);
                    list.Add(m_logicViewModel);
                    list.Add(i_releaseDelegate);
                    list.Add(i_outerFileType);
                }
                else if (i_outerIconData.FunctionName == "EditProperty")
                {
                    // The EditProperty order differs from ActionFolder: the logic view model and
                    // icon data come before the root item, and the action type is last.
                    list.Add(m_logicViewModel.Agent.OwnerWindow);
                    list.Add(m_logicViewModel);
                    list.Add(i_outerIconData);
                    list.Add(m_rootItemInfo);
                    list.Add(targetLibraryPath);
                    list.Add(i_releaseDelegate);
                    list.Add(rootPath);
                    list.Add(i_actionType);
                }

                m_logicViewModel.OutputBarManager.Controller.SetOutputBarItem(m_logicViewModel);
                // The controller's Execute result becomes the return value; a silent failure gets
                // the generic message with code 111.
                resultData = m_logicViewModel.OutputBarManager.Controller.Execute(i_outerIconData, list);
                if (DtResultType.Failure.Equals(resultData.Result)
                    && resultData.ErrorMessage == null)
                {
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "111"));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserUtility.CreateBrowserLibErrorCode("20", "121"));
            }
            finally
            {
                // The root item is cleared on every exit, whether the run succeeded, returned
                // early or threw, so a later run cannot reuse it without a new PreExecute or
                // lookup.
                m_rootItemInfo = null;
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeLibraryFile"), "Return = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>外部ファイルを実行します。</summary>
        /// <param name="i_directReferencePath">直接参照ファイルのパス</param>
        /// <param name="i_outerFileType">外部ファイルタイプ</param>
        /// <param name="i_actionType">実行内容タイプ</param>
        /// <param name="i_outerIconData">外部出力アイコンデータ</param>
        /// <param name="i_releaseDelegate">ドキュメントモデルのリリースデリゲート</param>
        /// <returns>取得結果情報</returns>
        private CDtResultData executeOuterFile(string i_directReferencePath, DtOuterFileType i_outerFileType, DtActionType i_actionType, CDtOuterOutputIconData i_outerIconData, ReleaseDocumentModelDelegate i_releaseDelegate)
        {
            CDtResultData resultData = new CDtResultData(DtResultType.Failure);

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("executeOuterFile"), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_directReferencePath, i_outerFileType, i_actionType, i_outerIconData);

                // Validation mirrors the library helper but checks the single direct reference
                // path; a failure here uses code 181.
                if (string.IsNullOrEmpty(i_directReferencePath) == true
                    || DtActionType.None.Equals(i_actionType) == true
                    || i_outerIconData == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_FLV_0019",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "181"));
                    return resultData;
                }

                // Only EditProperty resolves a root item here. An ActionFolder run uses only the
                // value PreExecute stored, which PreExecute sets only for non-Folder actions;
                // without it the run fails with code 191.
                if (i_outerIconData.FunctionName == "EditProperty")
                {
                    CDtOuterEditPropertyIconData outerIconData = i_outerIconData as CDtOuterEditPropertyIconData;
                    m_rootItemInfo = CDtBrowserFileUtility.GetRootItemInfo(outerIconData?.LibraryPath);
                }

                if (m_rootItemInfo == null)
                {
                    resultData.Result = DtResultType.Failure;
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                        "MG_ADR_0005",
                        CDtBrowserUtility.CreateBrowserLibErrorCode("20", "191"));
                    return resultData;
                }

                //  引数の設定
                IList<object> list = new Collection<object>();
                // ActionFolder passes eight values here, with the direct reference path in place
                // of the target and root paths. EditProperty passes seven, ending with the file
                // type and without the action type.
                if (i_outerIconData.FunctionName == "ActionFolder")
                {
                    list.Add(m_logicViewModel.Agent.OwnerWindow);
                    list.Add(m_rootItemInfo);
                    list.Add(i_directReferencePath);
                    list.Add(i_actionType);
                    list.Add(i_outerIconData);
                    list.Add(m_logicViewModel);
                    list.Add(i_releaseDelegate);
                    list.Add(i_outerFileType);
                }
                else if (i_outerIconData.FunctionName == "EditProperty")
                {
                    list.Add(m_logicViewModel.Agent.OwnerWindow);
                    list.Add(m_logicViewModel);
                    list.Add(i_outerIconData);
                    list.Add(m_rootItemInfo);
                    list.Add(i_directReferencePath);
                    list.Add(i_releaseDelegate);
                    list.Add(i_outerFileType);
                }

                m_logicViewModel.OutputBarManager.Controller.SetOutputBarItem(m_logicViewModel);
                // Same result handling as the library helper, with code 201 for a silent failure
                // and 211 for an exception.
                resultData = m_logicViewModel.OutputBarManager.Controller.Execute(i_outerIconData, list);
                if (DtResultType.Failure.Equals(resultData.Result)
                    && resultData.ErrorMessage == null)
                {
                    resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserUtility.CreateBrowserLibErrorCode("20", "201"));
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);

                resultData.Result = DtResultType.Failure;
                resultData.ErrorMessageData = CDtBrowserMessageBoxHelper.GetMessageData(
                    "MG_FLV_0019",
                    CDtBrowserUtility.CreateBrowserLibErrorCode("20", "211"));
            }
            finally
            {
                // Cleared on every exit for the same reason as in executeLibraryFile.
                m_rootItemInfo = null;
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("executeOuterFile"), "Return = {0}", resultData.Result);
            }

            return resultData;
        }

        /// <summary>
        /// ユーザー外部出力アイコン定義ファイルの存在判断
        /// </summary>
        /// <returns>判断結果</returns>
        public static bool IsExistsUserData()
        {
            bool isExists = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtOuterOutputIconManager." + CIwLogger.GetMethodName("IsExistsUserData"), null, null);

                // The file name is appended to the folder path by plain concatenation, with no
                // separator inserted here. Only existence is checked; the file's content is not
                // read.
                string userOutputBarFilePath = CDtOutputBarCommon.GetUserOutputBarDataFolderPath()
                                                + "UserOutputBarList.xml";
                // File.Exists returns false rather than throwing for an invalid or inaccessible
                // path, so the result is simply false in those cases.
                isExists = File.Exists(userOutputBarFilePath);

            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtOuterOutputIconManager." + CIwLogger.GetMethodName("IsExistsUserData"), "isExists:{0}", isExists);
            }

            return isExists;
        }

        #endregion "private メソッド"

        /// <summary>オーナーウィンドウの差し替え</summary>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        public void ReplaceOwnerWindow(Window i_ownerWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName("ReplaceOwnerWindow"), null, null);

                // The agent's owner window is what both execute helpers put first in each argument
                // list, so a replacement affects later runs. The icon view model, created with the
                // original window, is not touched here.
                m_logicViewModel.Agent.ReplaceOwnerWindow(i_ownerWindow);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName("ReplaceOwnerWindow"), null, null);
            }
        }

        #region IDisposable メンバ

        /// <summary>Disposeを実行します。</summary>
        /// <remarks>Disposeを実行します。</remarks>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Disposeを実行します。</summary>
        /// <param name="disposing">破棄中か？</param>
        /// <remarks>Disposeを実行します。</remarks>
        private void Dispose(bool disposing)
        {
            // Only the managed path does any work. The icon view model is disposed before the
            // logic view model it was built with, and both fields are nulled, so a second Dispose
            // does nothing.
            if (disposing)
            {
                if (m_outerOutputIconViewModel != null)
                {
                    m_outerOutputIconViewModel.Dispose();
                    m_outerOutputIconViewModel = null;
                }

                if (m_logicViewModel != null)
                {
                    m_logicViewModel.Dispose();
                    m_logicViewModel = null;
                }
            }
        }

        #endregion IDisposable メンバ

        /// <summary>外部出力アイコン定義のアイコン数を取得する。</summary>
        /// <returns>件数</returns>
        /// <remarks>外部出力アイコン定義のアイコン数</remarks>
        public static int GetOuterIconCount()
        {
            int outerIconCount = 0;

            try
            {

                // The path is built from the file name constant, while IsExistsUserData writes its
                // file name as a literal.
                string userOutputBarXmlPath = CDtOutputBarCommon.GetUserOutputBarDataFolderPath() + CDtBrowserDataFileConstants.OUTPUT_BAR_USER_LIST_XML_FILE_NAME;

                if (File.Exists(userOutputBarXmlPath) == true)
                {
                    // The plugin list is loaded only when the user file exists; with no user file
                    // the count stays 0 and PlugInDataSet.xml is never read.
                    IList<string> enableList = getOuterPluginNameList();

                    CDtXmlFileAccess accessor = new CDtXmlFileAccess();
                    XmlDocument xmlDocument = new XmlDocument();

                    accessor.LoadXmlFile(ref xmlDocument, userOutputBarXmlPath);
                    // Each element child of the root counts once when its functionName attribute
                    // names a known plugin, compared case-sensitively; non-element children are
                    // skipped. Example: children with functionName "A", "B" and no attribute,
                    // against plugins {"A"}, give 1. A missing attribute reads as an empty string,
                    // and empty names never enter the plugin list.
                    foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
                    {
                        XmlElement grp = node as XmlElement;
                        if (grp != null )
                        {
                            string function = grp.GetAttribute("functionName");
                            if(enableList.Contains(function) == true){
                                outerIconCount++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreadable user file or a plugin definition that is
                // missing or lacks a PlugInName attribute, is logged and reported as a count of 0
                // rather than thrown.
                CDtDefines.Logger.LogErrorException(ex);
                outerIconCount = 0;
            }

            return outerIconCount;
        }

        /// <summary>プラグインデータセット.xmlファイルからプラグイン名のリストを取得する。</summary>
        /// <returns>プラグイン名リスト</returns>
        private static IList<string> getOuterPluginNameList()
        {
            IList<string> list = new List<string>();

            //  プラグイン定義ファイルの読み込み
            XmlNode rootNode = CDtXmlFileAccess.GetProgramData("PlugInDataSet.xml") as XmlNode;
            // A missing program data result, or one that is not an XmlNode, throws
            // FormatException, which GetOuterIconCount turns into a count of 0.
            if (rootNode == null)
            {
                throw new FormatException(
                    string.Format(CultureInfo.CurrentCulture, "指定されたXMLファイルの内容が不正です。詳細：{0}", "XML data don't exist."));
            }

            foreach (XmlNode node in rootNode.ChildNodes)
            {
                if (node == null || node.Name == null)
                {
                    continue;
                }

                // Only children named OuterOutputBar, compared ignoring case, contribute. Each
                // must carry PlugInName, since getAttributeNode throws otherwise, and an empty
                // value is skipped. A duplicate name is added again but does not change the icon
                // count, which only tests membership.
                if (node.Name.Equals(XML_NODE_OUTEROUTPUTBAR, StringComparison.OrdinalIgnoreCase) == true)
                {
                    string pluginName = getAttributeNode(node, XML_ATTRIBUTE_PLUING_NAME).Value;

                    if (string.IsNullOrEmpty(pluginName) == false)
                    {
                        list.Add(pluginName);
                    }
                }
            }

            return list;
        }

        /// <summary>属性を取得する。</summary>
        /// <param name="i_rootNode">実体のルートノード</param>
        /// <param name="i_attributeName">属性名称</param>
        /// <returns>取得した属性ノード</returns>
        private static XmlNode getAttributeNode(XmlNode i_rootNode, string i_attributeName)
        {
            // Returns the attribute node itself so the caller reads its Value. A missing attribute
            // raises a FormatException naming the tag and the attribute, formatted with the
            // current thread's culture.
            XmlNode attributeNode = i_rootNode.Attributes.GetNamedItem(i_attributeName);

            if (attributeNode == null)
            {
                throw new FormatException(
                    string.Format(Thread.CurrentThread.CurrentCulture, "次の属性が指定されたタグに存在しません。 タグ：{0}  属性：{1}", i_rootNode.Name, i_attributeName));
            }

            return attributeNode;
        }
    }
}
