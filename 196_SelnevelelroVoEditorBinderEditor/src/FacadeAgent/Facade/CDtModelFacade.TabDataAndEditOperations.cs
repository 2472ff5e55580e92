/*
 * Gives the view-model layer one facade over the desktop document model. It covers custom tab data
 * lookups, a print page preview, and document edits: undo, redo, blank page insert, chapter and
 * page delete, divide, clone and move, partial export and import, and binding layout merge. Every
 * public method follows one shape: log the start, wrap the model call in an Action that writes
 * into a captured local, run that Action through CDtModelTaskFactory.RunNew on
 * DesktopDocumentModel.TaskScheduler, then return the local and log the end in a finally block.
 * Edit methods wrap the CDtChangeResultSet filled by BinderDocumentEdit in a CDtModelMessage, log
 * any failure and rethrow it unchanged. The using aliases map CDtArgumentException,
 * CDtDataException and CDtInvalidOperationException to ArgumentException, InvalidDataException and
 * InvalidOperationException, and CDtControlException to CIwException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade.Utility;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Preview;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.Tasks;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.BinderLibraryHandler.Extra.Element;
using Selnevel.elroVo.Library.UI;
using CDtArgumentException = System.ArgumentException;
using CDtControlException = Selnevel.iW.Common.Exception.CIwException;
using CDtDataException = System.IO.InvalidDataException;
using CDtInvalidOperationException = System.InvalidOperationException;

namespace Selnevel.elroVo.Editor.Binder.Editor.FacadeAgent.Facade
{
    /// <summary>
    /// モデルファサードクラス
    /// </summary>
    public abstract partial class CDtModelFacade
    {
        #region ビューモデル層で使用するモデル層情報取得メソッド

        /// <summary>
        /// ExtraTable.mdb内容取得処理
        /// ・カスタムタブデータ（複数）を取得する
        /// </summary>
        /// <returns>カスタムタブデータリスト</returns>
        public IList<CDtTabCustomData> GetCustomTabDataList()
        {
            // Stays null until the sorted copy is built, so if the lookup or the sort throws, the
            // end log in the finally block reports null.
            IList<CDtTabCustomData> customTabDataList = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetCustomTabDataList");
                // Receives the unsorted list straight from the data access object. It serves only
                // as the source for the sorted copy that is returned.
                IList<CDtTabCustomData> customDataList = null;

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    // Runs on the model's task scheduler rather than the caller's thread. The
                    // value reaches the outer method through the variable the lambda captures.
                    customDataList = CDtExtraTabDataAccessObject.GetCustomTabDataList();
                };
                // The sort right after this reads customDataList as soon as RunNew returns, so
                // this method depends on RunNew having finished the action by then.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);

                //  データベース上は、ソートされていないため、取得時にデータ名でソートする
                customTabDataList = new List<CDtTabCustomData>(from data in customDataList orderby data.DataName select data);
            }
            finally
            {
                // Runs on success and on failure alike. On failure it logs whatever
                // customTabDataList held, which is still null.
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetCustomTabDataList", "Return = {0}", customTabDataList);
            }
            // Returns a new List instance, so adding or removing items in it leaves the data
            // access object's list untouched. Names are ordered by the default string comparer,
            // and records with equal names keep their retrieved order because LINQ OrderBy is
            // stable.
            return customTabDataList;
        }

        /// <summary>
        /// ExtraTable.mdb内容取得処理
        /// ・標準フォーマットのタブデータを取得する
        /// </summary>
        /// <returns>標準フォーマットのタブデータ</returns>
        public CDtTabCustomData GetDefaultCustomTabData()
        {
            // Null until the action assigns it. The value is returned exactly as the data access
            // object produced it, with no extra check here.
            CDtTabCustomData result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetDefaultCustomTabData");

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    result = CDtExtraTabDataAccessObject.GetDefaultCustomTabData();
                };
                // Same pattern as GetCustomTabDataList: result is read immediately after RunNew
                // returns, so the action must have completed by then.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetDefaultCustomTabData", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// Looks up the preset tab shape for a paper id and a tab count through the data access
        /// object. It uses the same run-on-model-scheduler pattern as the other lookups, and both
        /// arguments are passed on unchanged and shown in the start log.
        /// </summary>
        public CDtTabShape GetPresetTabShape(int i_paperId, int i_tabCount)
        {
            // Null until the action assigns it; the end log reports null if the lookup throws.
            CDtTabShape result = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetPresetTabShape", "Argument1 = {0} : Argument2 = {1}", i_paperId, i_tabCount);

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    result = CDtExtraTabDataAccessObject.GetPresetTabShape(i_paperId, i_tabCount);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                // The end log writes the shape object through its own ToString formatting via the
                // logger's format string.
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetPresetTabShape", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// ExtraTable.mdb内容取得処理
        /// ・標準フォーマットのタブページ用紙タイプ
        /// </summary>
        /// <returns>標準フォーマットのタブページ用紙タイプ</returns>
        public DtTabPaperFormat GetDefaultTabPaperFormat()
        {
            // A4TabNone is only the starting value, since the action always overwrites it. It
            // appears in the end log only when the lookup throws before assigning.
            DtTabPaperFormat tabPaperFormat = DtTabPaperFormat.A4TabNone;
            try
            {
                // The log name is built from the runtime type plus CIwLogger.GetMethodName(). A
                // derived facade class therefore logs under its own type name, unlike the methods
                // above that log a fixed CDtModelFacade prefix.
                CDtDefines.Logger.LogFunctionStart(GetType() + "." + CIwLogger.GetMethodName());

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    tabPaperFormat = CDtExtraTabDataAccessObject.GetDefaultTabFormat();
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType() + "." + CIwLogger.GetMethodName(), "Return = {0}", tabPaperFormat);
            }
            return tabPaperFormat;
        }

        /// <summary>
        /// データ名が未設定でカスタムタブ数、レイアウト種類、サイズが未設定のカスタムタブデータを取得する
        /// </summary>
        /// <returns></returns>
        public CDtTabCustomData CreateEmptyTabCustomData()
        {
            // Holds the new record produced by the data access object. Null is returned only if
            // the action never assigns it.
            CDtTabCustomData emptyCustomTabData = null;
            try
            {
                // Uses the runtime type name in the log, the same way as GetDefaultTabPaperFormat.
                CDtDefines.Logger.LogFunctionStart(GetType() + "." + CIwLogger.GetMethodName());

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    emptyCustomTabData = CDtExtraTabDataAccessObject.CreateEmptyTabCustomData();
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                // Logs the fixed text CDtTabCustomData instead of the object, so the end log reads
                // the same whether or not creation succeeded.
                CDtDefines.Logger.LogFunctionEnd(GetType() + "." + CIwLogger.GetMethodName(), "Return = {0}", "CDtTabCustomData");
            }
            return emptyCustomTabData;
        }

        /// <summary>
        /// カスタムタブデータリストから引数で要求されるデータ名のユニーク性について検索し，存在しない場合はtrue結果を返却する
        /// </summary>
        /// <param name="i_tabDataName">データ名</param>
        /// <returns>
        /// true : カスタムタブデータリストにデータ名が存在しない
        /// false : カスタムタブデータリストにデータ名が存在する
        /// </returns>
        public bool IsUniqueCustomTabDataName(string i_tabDataName)
        {
            // The starting value false means the name is not unique. It is what the end log shows
            // if the lookup throws.
            bool result = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.IsUniqueCustomTabDataName", "Argument1 = {0}", i_tabDataName);

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    // i_tabDataName goes to the data access object unchanged. The facade does no
                    // trimming, case folding or null check of its own.
                    result = CDtExtraTabDataAccessObject.IsUniqueCustomTabDataName(i_tabDataName);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.IsUniqueCustomTabDataName", "Return = {0}", result);
            }
            // true means the name was not found among the stored custom tab data, so a new record
            // may use it.
            return result;
        }

        /// <summary>
        /// "【<基底文字列> + <番号>】"形式のデータ名を生成する
        /// </summary>
        /// <param name="i_baseName">基底文字列</param>
        /// <returns>"【<基底文字列> + <番号>】"形式のデータ名</returns>
        public string CreateUniqueDataName(string i_baseName)
        {
            // string.Empty is only the starting value. It reaches the end log only if the action
            // throws before assigning.
            string result = string.Empty;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.CreateUniqueDataName", "Argument1 = {0}", i_baseName);

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    // The facade adds nothing to i_baseName. The numbering and the bracketed
                    // format described in the summary come from the data access object's result.
                    result = CDtExtraTabDataAccessObject.CreateUniqueDataName(i_baseName);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.CreateUniqueDataName", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// タブページ用紙タイプからタブ作成枚数を返却する
        /// </summary>
        /// <param name="i_tabPaperFormat">タブページ用紙タイプ</param>
        /// <returns>タブ作成枚数</returns>
        public int ConvertPresetTabCount(DtTabPaperFormat i_tabPaperFormat)
        {
            // 0 is the starting value and is what the end log reports if the conversion throws.
            int result = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.ConvertPresetTabCount", "Argument1 = {0}", i_tabPaperFormat);

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    // Maps a paper format to its preset tab count. ConvertPresetTabPaperFormat
                    // below does the reverse mapping, and both delegate to the data access object.
                    result = CDtExtraTabDataAccessObject.ConvertPresetTabCount(i_tabPaperFormat);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.ConvertPresetTabCount", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// タブ作成枚数からタブページ用紙タイプを返却する
        /// </summary>
        /// <param name="i_tabCount">カスタムタブデータインスタンス</param>
        /// <returns>タブページ用紙タイプ</returns>
        public DtTabPaperFormat ConvertPresetTabPaperFormat(int i_tabCount)
        {
            // CustomTab is the starting value. It appears in the end log only if the conversion
            // throws before assigning.
            DtTabPaperFormat result = DtTabPaperFormat.CustomTab;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.ConvertPresetTabPaperFormat", "Argument1 = {0}", i_tabCount);

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    // Maps a tab count back to a paper format, the reverse of
                    // ConvertPresetTabCount. The summary calls the argument a data instance, but
                    // the code passes a plain int.
                    result = CDtExtraTabDataAccessObject.ConvertPresetTabPaperFormat(i_tabCount);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.ConvertPresetTabPaperFormat", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// ExtraTable.mdbの各レコードから最大のデータ名長を求め，返却する
        /// </summary>
        /// <returns>データ名長最大値</returns>
        public int GetCustomDataNameGreatestLength()
        {
            // 0 is reported in the end log if the scan of the stored records throws before
            // assigning.
            int result = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetCustomDataNameGreatestLength");

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    // The maximum is computed by the data access object over all stored records;
                    // the facade only forwards it.
                    result = CDtExtraTabDataAccessObject.GetCustomDataNameGreatestLength();
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetCustomDataNameGreatestLength", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// ExtraTable.mdbの各レコードから最大のカスタムタブ登録数を求め，返却する
        /// </summary>
        /// <returns>カスタムタブ登録数最大値</returns>
        public int GetCustomDataGreatestRegistrationCount()
        {
            // 0 until assigned, as in GetCustomDataNameGreatestLength.
            int result = 0;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetCustomDataGreatestRegistrationCount");

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                Action action = () =>
                {
                    // Like the name length above, this maximum is taken over all stored records by
                    // the data access object.
                    result = CDtExtraTabDataAccessObject.GetCustomDataGreatestRegistrationCount();
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetCustomDataGreatestRegistrationCount", "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// 印刷ページプレビュー取得処理
        /// </summary>
        /// <param name="i_imageInformation">イメージ情報</param>
        /// <param name="i_cancellationToken">キャンセレーショントークン</param>
        /// <param name="o_warning">ページイメージ警告</param>
        /// <returns>印刷ページプレビュー</returns>
        public ImageSource GetPrintPagePreview(CDtImageInformation i_imageInformation, CancellationToken i_cancellationToken, ref DtPageImageWarning o_warning)
        {
            // Stays null when cancellation was already requested before the action ran, or when
            // the requested layouts reach past the last page of the document. Callers receive null
            // in both cases.
            ImageSource pagePreview = null;
            // A ref parameter can't be used inside a lambda, so the action writes into this local
            // instead. It is copied to o_warning once the task has run.
            DtPageImageWarning warning = DtPageImageWarning.None;
            try
            {
                // The start log records only the image information; the token is not logged.
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.GetPrintPagePreview", "Arg1 = {0}", i_imageInformation);
                Action action = () => {
                    // Cancellation is checked once, before any work. A request made after this
                    // point is seen only by BinderSettings.GetPrintPagePreview, which receives the
                    // same token.
                    if (!(i_cancellationToken.IsCancellationRequested))
                    {
                        // -1 means no page was found. It is below any page count of zero or more,
                        // so with no layouts, or only empty page lists, the preview is still
                        // requested.
                        Int32 pageIndex = -1;
                        foreach (CDtLayoutInformation currentLayoutInformation in i_imageInformation.LayoutInformations)
                        {
                            // Index of the last entry in this layout's page list. An empty list
                            // gives -1, which the following check skips.
                            Int32 informationPageCount = currentLayoutInformation.PageInformations.Count - 1;
                            if (0 <= informationPageCount)
                            {
                                // Only the last entry of each layout's page list is examined. Its
                                // PageIndex is taken as that layout's furthest page.
                                CDtPageInformation informationPosition = currentLayoutInformation.PageInformations[informationPageCount];
                                // Keeps the largest last-page index over all layouts. Example:
                                // layouts ending at PageIndex 3 and 7 give 7; a document with 8
                                // pages (indexes 0 to 7) passes the check below, while one with 7
                                // pages does not, and the preview stays null.
                                pageIndex = Math.Max(pageIndex, informationPosition.PageIndex);
                            }
                        }
                        // The page count is read inside the action, so it is taken on the model
                        // scheduler just before the rendering call.
                        Int32 pageCount = DesktopDocumentModel.GetPageCount();
                        if (pageIndex < pageCount)
                        {
                            // warning is passed by ref and may be set by the preview call. It
                            // stays None when this call is skipped.
                            pagePreview = BinderSettings.GetPrintPagePreview(i_imageInformation, i_cancellationToken, ref warning);
                        }
                    }
                };

                //  プレビューのデータベースアクセス抑止のためタスクを使用する
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
            }
            finally
            {
                // The end log does not include the preview or the warning.
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.GetPrintPagePreview");
            }
            // Assigned after the try/finally, so if the task throws, o_warning keeps the caller's
            // value. In the skipped cases it is set to None.
            o_warning = warning;
            // Null when cancelled or out of range, as traced above.
            return pagePreview;
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        protected CDtModelFacade()
        {
        }

        /// <summary>
        /// 画像拡張子リスト排他用オブジェクト
        /// </summary>
        private static object s_lockImageExtensionListObject = new object();

        /// <summary>
        /// 画像拡張子リスト
        /// </summary>
        private static ReadOnlyCollection<string> s_imageExtensionList = null;

        /// <summary>
        /// ヘッダー/フッター代替作成パラメータクラス
        /// </summary>
        private class CDtHeaderFooterAlternativeCreateParameter
        {
            /// <summary>
            /// 描画データ種別
            /// </summary>
            public CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType DrawingType
            {
                // Auto-properties with public setters, so a parameter object can be changed after
                // creation. This includes one returned by GetDefault, which builds a new instance
                // on every call.
                get;
                set;
            }

            /// <summary>
            /// テキスト
            /// </summary>
            public string Text
            {
                get;
                set;
            }

            /// <summary>
            /// 画像ファイルパス
            /// </summary>
            public string ImageFilePath
            {
                get;
                set;
            }

            /// <summary>
            /// 画像ID
            /// </summary>
            public Guid ImageID
            {
                get;
                set;
            }

            /// <summary>
            /// 画像拡大縮小種別
            /// </summary>
            public CDtHeaderFooterPosition.DtHeaderFooterImageScalingType ImageScalingType
            {
                get;
                set;
            }

            /// <summary>
            /// 画像倍率
            /// </summary>
            public int ImageScale
            {
                get;
                set;
            }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="i_drawingType">描画データ種別</param>
            /// <param name="i_text">テキスト</param>
            /// <param name="i_imageFilePath">画像ファイルパス</param>
            /// <param name="i_imageID">画像ID</param>
            /// <param name="i_imageScaingType">画像拡大縮小種別</param>
            /// <param name="i_imageScale">画像倍率</param>
            public CDtHeaderFooterAlternativeCreateParameter(CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType i_drawingType, string i_text, string i_imageFilePath, Guid i_imageID, CDtHeaderFooterPosition.DtHeaderFooterImageScalingType i_imageScaingType, int i_imageScale)
            {
                // Stores each argument as given with no validation, so text, path, id and scale
                // may be empty or zero.
                this.DrawingType = i_drawingType;
                this.Text = i_text;
                this.ImageFilePath = i_imageFilePath;
                this.ImageID = i_imageID;
                this.ImageScalingType = i_imageScaingType;
                this.ImageScale = i_imageScale;
            }

            /// <summary>
            /// 既定値のパラメータを取得する
            /// </summary>
            /// <returns>既定値のパラメータ</returns>
            public static CDtHeaderFooterAlternativeCreateParameter GetDefault()
            {
                // The default is a text drawing with empty text and path, Guid.Empty as the image
                // id, the zero value of the scaling enum and a scale of 0.
                return new CDtHeaderFooterAlternativeCreateParameter(CDtHeaderFooterPosition.DtHeaderFooterDrawingDataType.Text, string.Empty, string.Empty, Guid.Empty, default(CDtHeaderFooterPosition.DtHeaderFooterImageScalingType), 0);
            }
        }

        #region ビューモデル層で使用するモデル層情報操作メソッド
  
        #region 文書操作関連

        /// <summary>
        /// Undo処理
        /// ・文書に対して最後に行った操作を取り消す
        /// ・実行可能かどうかを確認する場合は事前に<see cref="CanUndo"/>メソッドで確認を行います。
        /// </summary>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtDataException">Undo失敗</exception>
        /// <exception cref="CDtInvalidOperationException">Undo操作不正例外</exception>
        public CDtModelMessage Undo()
        {
            // Filled by UndoDocument inside the action and then wrapped into the returned
            // CDtModelMessage. Per the summary, the message may carry no information, an empty
            // list or informational messages.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.Undo");
                Action action = () =>
                {
                    // The change set comes back through an out argument. The lambda can assign the
                    // captured local because it is an ordinary local, not a ref or out parameter
                    // of Undo.
                    BinderDocumentEdit.UndoDocument(out changeResultSet);
                };
                // Runs the undo on the model scheduler, like the lookups above. changeResultSet is
                // read on the next line, so the action must be complete by then.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                // Returning from inside try still runs finally, so the end log is written after
                // the message object is built.
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtDataException exception)
            {
                // Only the data exception is shown to the user, using the CDtDataExceptionEx005
                // text of the core resources. The window comes before logging and the rethrow.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx005, exception);
                CDtDefines.Logger.LogErrorException(exception);
                // A bare throw keeps the original stack trace, so callers see where the model
                // failed.
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                // Logged only, with no window. The summary points callers to CanUndo for checking
                // beforehand.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                // Catch-all for any other exception type. C# requires it to follow the specific
                // handlers, and it also only logs and rethrows.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                // The end log is written on both the normal and the exception path.
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.Undo");
            }
        }

        /// <summary>
        /// Redo処理
        /// ・文書に対して最後に行ったUndo処理を取り消す
        /// ・実行可能かどうかを確認する場合は事前に<see cref="CanRedo"/>メソッドで確認を行います。
        /// </summary>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtDataException">Redo失敗</exception>
        /// <exception cref="CDtInvalidOperationException">Redo操作不正例外</exception>
        public CDtModelMessage Redo()
        {
            // Filled by RedoDocument through its out argument and wrapped into the returned
            // message, as in Undo.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.Redo");
                Action action = () =>
                {
                    // Redo replays the last undone change. The summary points callers to CanRedo
                    // to check whether there is one.
                    BinderDocumentEdit.RedoDocument(out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtDataException exception)
            {
                // Same handling as Undo, but with the CDtDataExceptionEx006 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx006, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                // No window for an invalid operation; it is only logged and rethrown.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.Redo");
            }
        }
        #endregion

        #region ページ操作関連
        /// <summary>
        /// 白紙ページ挿入処理
        /// ・文書の指定位置に白紙ページを挿入する
        /// </summary>
        /// <param name="i_toPagePosition">挿入ページ位置</param>
        /// <param name="i_pageWidth">挿入ページ幅</param>
        /// <param name="i_pageHeight">挿入ページ高さ</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">白紙ページ挿入操作不正例外</exception>    
        public CDtModelMessage InsertBlankPage(CDtCompositionPlace i_toPagePosition, Double i_pageWidth,
            Double i_pageHeight)
        {
            // Filled by the model's InsertBlankPage and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.InsertBlankPage", "Arg1 = {0} : Arg2 = {1} : Arg3 = {2}", i_toPagePosition, i_pageWidth, i_pageHeight);
                Action action = () =>
                {
                    // Position, width and height are passed on unchanged. The facade does no range
                    // check of its own.
                    BinderDocumentEdit.InsertBlankPage(i_toPagePosition, i_pageWidth, i_pageHeight, out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx010 text before it is logged and
                // rethrown.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx010, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.InsertBlankPage");
            }
        }
        #endregion

        #region チャプター操作関連

        /// <summary>
        ///     チャプター削除処理
        ///     ・チャプター位置の指定に従いチャプターを削除する
        /// </summary>
        /// <param name="i_chpaterIndexList">チャプター位置リスト(ソート済み)</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">チャプター削除操作不正例外</exception>
        public CDtModelMessage DeleteChapters(IList<Int32> i_chpaterIndexList)
        {
            // Filled by the model's DeleteChapters and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.DeleteChapters", "Arg1 = {0}", i_chpaterIndexList);
                Action action = () =>
                {
                    // The summary requires i_chpaterIndexList to be sorted. The facade passes it
                    // on as is, without sorting or checking it.
                    BinderDocumentEdit.DeleteChapters(i_chpaterIndexList, out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx012 text before it is logged and
                // rethrown.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx012, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.DeleteChapters");
            }
        }

        /// <summary>
        /// ページ分割処理
        /// ・チャプターからページを分割する
        /// </summary>
        /// <param name="i_dividePageIndexList">分割ページインデックスリスト</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外(ページ位置指定不正、指定ページ数が規定値を超える）</exception>
        /// <exception cref="CDtDataException">データ異常例外(製本不整合を含む文書データ不整合のためページ分割不可）</exception>
        /// <exception cref="CDtInvalidOperationException">ページ分割操作不正例外</exception>    
        public CDtModelMessage DividePages(IList<Int32> i_dividePageIndexList)
        {
            // This method names its local changeResult, but it is used exactly like
            // changeResultSet in the other edit methods.
            CDtChangeResultSet changeResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.DividePages", "Arg1 = {0}", i_dividePageIndexList);
                Action action = () =>
                {
                    // The summary lists a position error or too many pages as argument exceptions,
                    // and a binding mismatch as a data exception. All of them come from the model
                    // call here.
                    BinderDocumentEdit.DividePages(i_dividePageIndexList, out changeResult);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResult);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx011 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx011, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.DividePages");
            }
        }

        /// <summary>
        /// 指定位置に新規チャプター追加処理
        /// ・文書に対して指定位置に新規チャプターを追加する
        /// ・追加チャプターは製本物に対し、挿入する
        ///  　・指定位置が製本物での途中の場合は前方に挿入する
        ///　 　・指定位置が製本物になかった場合は後方に挿入する
        /// </summary>
        /// <param name="i_toChapterIndex">挿入チャプター位置（挿入位置＋１を指す便宜上のチャプターインデックス値）</param>
        /// <param name="i_chapterName">挿入チャプター情報（チャプター名称）</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">新規チャプター追加操作不正例外</exception>
        public CDtModelMessage InsertNewChapter(Int32 i_toChapterIndex, String i_chapterName)
        {
            // Filled by the model's InsertNewChapter and wrapped into the returned message.
            CDtChangeResultSet changeResult = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.InsertNewChapter", "Arg1 = {0} : Arg2 = {1}", i_toChapterIndex, i_chapterName);
                Action action = () =>
                {
                    // i_toChapterIndex follows the summary's convention of pointing one past the
                    // insert position. It goes to the model unchanged, together with the chapter
                    // name.
                    BinderDocumentEdit.InsertNewChapter(i_toChapterIndex, i_chapterName, out changeResult);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResult);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx002 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx002, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.InsertNewChapter");
            }
        }

        /// <summary>
        ///     チャプター名変更処理
        ///     ・対象のチャプター位置のチャプター名を指定の名称に変更する
        /// </summary>
        /// <param name="i_targetChapterIndex">変更対象チャプター位置</param>
        /// <param name="i_chapterName">変更後のチャプター名</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">チャプター名変更操作不正例外</exception>
        public CDtModelMessage RenameChapter(Int32 i_targetChapterIndex, String i_chapterName)
        {
            // Filled by the model's RenameChapter and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.RenameChapter", "Arg1 = {0} : Arg2 = {1}", i_targetChapterIndex, i_chapterName);
                Action action = () =>
                {
                    // Neither the index nor the new name is checked here. Checks, if any, happen
                    // in the model call.
                    BinderDocumentEdit.RenameChapter(i_targetChapterIndex, i_chapterName, out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx015 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx015, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.RenameChapter");
            }
        }

        /// <summary>
        /// 目次更新処理
        /// ・指定されたチャプター位置の目次情報を引数のチャプターコンテンツデータを指定した数式データに更新する。
        /// </summary>
        /// <param name="i_chapterIndex">指定チャプター位置</param>
        /// <param name="i_contentsInformation">指定目次情報</param>
        /// <param name="i_drawCharactersResultMethod">指定描画関数デリゲート</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数指定例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">目次更新操作不正例外</exception>    
        public CDtModelMessage UpdateContents(Int32 i_chapterIndex, IDtContentsInformation i_contentsInformation, Action<Boolean> i_drawCharactersResultMethod)
        {
            // Filled by the model's UpdateContents and wrapped into the returned message.
            CDtChangeResultSet changeResult = null;
            try
            {
                // The third log argument is the delegate itself, so the start log shows its
                // default string form rather than any result.
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.UpdateContents", "Arg1 = {0} : Arg2 = {1} : Arg3 = {2}", i_chapterIndex, i_contentsInformation, i_drawCharactersResultMethod);
                Action action = () =>
                {
                    // i_drawCharactersResultMethod is handed to the model. If the model invokes it
                    // during UpdateContents, that call happens inside the action on the model
                    // scheduler, not on the caller's thread.
                    BinderDocumentEdit.UpdateContents(i_chapterIndex, i_contentsInformation, i_drawCharactersResultMethod, out changeResult);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResult);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx017 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx017, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.UpdateContents");
            }
        }

        /// <summary>
        /// チャプター分割処理
        /// ・指定ページ位置でチャプターを分割する
        /// </summary>
        /// <param name="i_pageIndex">チャプター分割指定ページ位置(製本物を考慮した割当物上のページ位置）</param>
        /// <param name="i_chapterName">新チャプター情報（新規に作成するチャプター名。省略時は「新規チャプター」とする。）</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">チャプター分割操作不正例外</exception>    
        public CDtModelMessage DivideChapter(Int32 i_pageIndex, String i_chapterName)
        {
            // Filled by the model's DivideChapter and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.DivideChapter", "Arg1 = {0} : Arg2 = {1}", i_pageIndex, i_chapterName);
                Action action = () =>
                {
                    // i_pageIndex is a position among assigned objects, taking binding objects
                    // into account, as the summary states. The name may be omitted, in which case
                    // the model's default name applies.
                    BinderDocumentEdit.DivideChapter(i_pageIndex, i_chapterName, out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx014 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx014, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.DivideChapter");
            }
        }

        #endregion
        #region 部分データ関連

        /// <summary>
        ///     部分文書エクスポート処理
        /// </summary>
        /// <param name="i_temporaryFolderPath">一時フォルダーパス</param>
        /// <param name="i_indexList">指定チャプター位置リスト(0始まりの昇順にされていること)</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtControlException">コントロール異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">データ状態異常不正例外</exception>
        public CDtModelMessage ExportPortionDocumentAfterDeleteChapters(string i_temporaryFolderPath, IList<Int32> i_indexList)
        {
            // Receives the change set from the delete step only; the export step produces none.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.ExportPortionDocumentAfterDeleteChapters", "Arg1 = {0} : Arg2 = {1}", i_temporaryFolderPath, i_indexList);
                Action action = () =>
                {
                    // Export runs first so the chapters still exist when they are written to
                    // i_temporaryFolderPath. Reversing the two calls would export from a document
                    // that no longer contains them.
                    BinderDocumentEdit.ExportPortionDocument(i_temporaryFolderPath, DtCompositionKind.Chapter, i_indexList);
                    // Both calls use the same index list, which the summary requires to be
                    // zero-based and ascending. If the export throws, the delete is never reached.
                    BinderDocumentEdit.DeleteChapters(i_indexList, out changeResultSet);
                };
                // Both steps run in one action, so together they take one pass through the model
                // scheduler.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                // Unlike the edit methods above, this method has no data exception handler and no
                // catch-all. No error window is shown, and other exception types propagate without
                // an error log entry, although the finally still logs the end.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtControlException exception)
            {
                // A CIwException, via the CDtControlException alias, is logged and rethrown like
                // the other handled types.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.ExportPortionDocumentAfterDeleteChapters");
            }
        }

        /// <summary>
        /// 部分文書インポート処理
        /// </summary>
        /// <param name="i_directory">インポートするディレクトリ</param>
        /// <param name="i_toPosition">挿入ページ位置</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtControlException">コントロール異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">データ状態異常不正例外</exception>
        public CDtModelMessage ImportPortionDocument(string i_directory, CDtCompositionPlace i_toPosition)
        {
            // Filled by the model's ImportPortionDocument and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.ImportPortionDocument", "Argument1 = {0} : Argument2 = {1}", i_directory, i_toPosition);
                Action action = () =>
                {
                    // Reads the portion document from i_directory and inserts it at i_toPosition.
                    // Neither argument is checked in the facade.
                    BinderDocumentEdit.ImportPortionDocument(i_directory, i_toPosition, out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                // Same handler set as the export method: no window, and no catch-all, so unlisted
                // exception types escape without an error log entry.
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtControlException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.ImportPortionDocument");
            }
        }
        #endregion

        #region 製本物操作
        /// <summary>
        /// 製本物レイアウトの情報を、引数で指定した割当物に適用する
        /// ・対象には、少なくとも1ページ以上の割当物を最小単位とした範囲が割り当てられていなければならない
        /// ・転送されるすべての割当物が折丁数値の整合性、割当ページ数に整合性があることを条件に、引数の情報を適用して動作する
        /// </summary>
        /// <param name="i_mergeObjectLayoutInfo">製本物レイアウト情報</param>
        /// <param name="i_cancellationToken">キャンセレーショントークン</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtInvalidOperationException">操作不正例外</exception>
        /// <exception cref="CDtDataException">文書情報の折丁仕様をサポートしていないページ数を指定している</exception>
        public CDtModelMessage MergeObjectLayout(CDtMergeObjectLayoutInfo i_mergeObjectLayoutInfo, CancellationToken i_cancellationToken)
        {
            // Filled by the model's MergeObjectLayout and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                // Only the layout info is logged, not the token.
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.MergeObjectLayout", "Arg1 = {0}", i_mergeObjectLayoutInfo);
                Action action = () =>
                {
                    //  ビューモデルでLayoutマージ実行前にキャンセレーションチェックしているためここでは行わない
                    BinderDocumentEdit.MergeObjectLayout(i_mergeObjectLayoutInfo, i_cancellationToken, out changeResultSet);
                };
                // The token is forwarded into the model call, so only the model can react to
                // cancellation while the merge runs.
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // Here the data exception handler comes after the invalid operation handler. The
                // order has no effect, because these exception types are unrelated. It shows the
                // CDtDataExceptionEx007 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx007, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.MergeObjectLayout");
            }
        }

        /// <summary>
        /// チャプター複製処理
        /// ・文書に対して指定位置にチャプターを複製する
        /// ・複製チャプターは製本物に対し、挿入する
        /// 　戻り:　・指定位置が製本物での途中の場合は前方に挿入する
        /// 　　　　　指定位置が製本物になかった場合は後方に挿入する
        /// </summary>
        /// <param name="i_sourceChapterIndexList">複製元チャプター位置</param>
        /// <param name="i_toChapterIndex">挿入先指定チャプター位置（挿入位置＋１を指す便宜上のチャプターインデックス値）（挿入先ページ位置）</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">チャプター複製操作不正例外</exception>
        public CDtModelMessage CloneChapters(IList<Int32> i_sourceChapterIndexList, Int32 i_toChapterIndex)
        {
            // Filled by the model's CloneChapters and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.CloneChapters", "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndexList, i_toChapterIndex);
                Action action = () =>
                {
                    // The source list and the target index, which points one past the insert
                    // position per the summary, go to the model unchanged.
                    BinderDocumentEdit.CloneChapters(i_sourceChapterIndexList, i_toChapterIndex, out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx003 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx003, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.CloneChapters");
            }
        }

        /// <summary>
        /// ページ複製処理
        /// ・文書に対して指定位置にページを複製する
        /// </summary>
        /// <param name="i_sourcePageIndexList">複製元ページ位置リスト</param>
        /// <param name="i_toPagePosition">挿入ページ位置</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">ページ複製操作不正例外</exception>    
        public CDtModelMessage ClonePages(IList<Int32> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition)
        {
            // Filled by the model's ClonePages and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.ClonePages", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPagePosition);
                Action action = () =>
                {
                    // Source page indexes and the target place are passed on unchanged. The facade
                    // does no ordering or duplicate check.
                    BinderDocumentEdit.ClonePages(i_sourcePageIndexList, i_toPagePosition, out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx008 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx008, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.ClonePages");
            }
        }

        /// <summary>
        /// チャプター移動処理
        /// ・文書に対して指定位置に複数のチャプターを移動する
        /// ・移動チャプターは製本物に対し、挿入する
        ///　 戻り:　・指定位置が製本物での途中の場合は前方に挿入する
        ///　　　　　 指定位置が製本物になかった場合は後方に挿入する
        /// </summary>
        /// <param name="i_sourceChapterIndexList">移動元チャプター位置リスト</param>
        /// <param name="i_toChapterIndex">挿入先指定チャプター位置（挿入位置＋１を指す便宜上のチャプターインデックス値）（挿入先ページ位置）</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">チャプター移動操作不正例外</exception>
        public CDtModelMessage MoveChapters(IList<Int32> i_sourceChapterIndexList, Int32 i_toChapterIndex)
        {
            // Filled by the model's MoveChapters and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.MoveChapters", "Argument1 = {0} : Argument2 = {1}", i_sourceChapterIndexList, i_toChapterIndex);
                Action action = () =>
                {
                    // Same argument convention as CloneChapters, but the chapters are moved rather
                    // than copied.
                    BinderDocumentEdit.MoveChapters(i_sourceChapterIndexList, i_toChapterIndex, out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx004 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx004, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.MoveChapters");
            }
        }

        /// <summary>
        /// ページ移動処理
        /// ・文書に対して指定位置に複数ページを移動する
        /// </summary>
        /// <param name="i_sourcePageIndexList">移動元ページ位置リスト</param>
        /// <param name="i_toPagePosition">挿入ページ位置</param>
        /// <returns>
        /// メッセージ設定情報リスト
        /// <list type="bullet">
        ///     <item>List.null    ：
        ///         <description>未発生</description>
        ///     </item>
        ///     <item>List.Count=0 ：
        ///         <description>情報メッセージなし</description>
        ///     </item>
        ///     <item>List.Count>0 ：
        ///         <description>情報メッセージあり</description>
        ///     </item>
        /// </list>
        /// </returns>
        /// <exception cref="CDtArgumentException">引数不正例外</exception>
        /// <exception cref="CDtDataException">データ異常例外</exception>
        /// <exception cref="CDtInvalidOperationException">ページ移動操作不正例外</exception>    
        public CDtModelMessage MovePages(IList<Int32> i_sourcePageIndexList, CDtCompositionPlace i_toPagePosition)
        {
            // Filled by the model's MovePages and wrapped into the returned message.
            CDtChangeResultSet changeResultSet = null;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtModelFacade.MovePages", "Argument1 = {0} : Argument2 = {1}", i_sourcePageIndexList, i_toPagePosition);
                Action action = () =>
                {
                    // Source page indexes and the target place go to the model unchanged, as in
                    // ClonePages.
                    BinderDocumentEdit.MovePages(i_sourcePageIndexList, i_toPagePosition, out changeResultSet);
                };
                CDtModelTaskFactory.RunNew(DesktopDocumentModel.TaskScheduler, action);
                return new CDtModelMessage(changeResultSet);
            }
            catch (CDtArgumentException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtDataException exception)
            {
                // A data exception shows the CDtDataExceptionEx009 text.
                CDtAlertWindow.ShowError(CDtBinderResource.Instance.Core.CDtDataExceptionEx009, exception);
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (CDtInvalidOperationException exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            catch (Exception exception)
            {
                CDtDefines.Logger.LogErrorException(exception);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtModelFacade.MovePages");
            }
        }
        #endregion
        #endregion

    }
}
