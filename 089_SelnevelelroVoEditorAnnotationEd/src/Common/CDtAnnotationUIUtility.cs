/*
 * Provides static helpers for the annotation editor UI. They merge, flatten and filter annotation
 * IDs and group lists, and encode group membership as clipboard text and decode it back. They also
 * hit-test characters on a page, check whether image files can be used, check whether annotations
 * or groups allow an operation, compare date settings, map add-button kinds to annotation types,
 * and refresh WPF bindings and collection views. The image checks share one temporary folder,
 * found by a fixed name: CreateTemporaryFolder empties and recreates it, and each checking method
 * deletes it in its finally block. Most methods log their start and end through CDtDefines.LOGGER
 * inside try/finally, so the end entry is written even when an exception escapes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Image;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.Editor.Annotation.FileControl;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// 注釈UIのユーティリティクラス
    /// </summary>
    internal static class CDtAnnotationUIUtility
    {
        #region 定数

        /// <summary>
        /// クラス名
        /// </summary>
        private const string CLASS_NAME = "CDtAnnotationUIUtility";

        /// <summary>
        /// 一時フォルダ
        /// </summary>
        private const string TEMPORARY_FOLDER_NAME = "AnnotationTemporary";

        #endregion

        #region インナークラス

        /// <summary>
        /// Windowsメッセージループ
        /// ※インナークラス
        /// </summary>
        internal static class CDtMessageLoop
        {
            /// <summary>
            /// メッセージを処理します。
            /// ※発生イベントでアプリケーションが固まってしまうことを防止するため
            /// </summary>
            /// <param name="i_waitPriority">処理の優先度</param>
            internal static void DoEvents(DispatcherPriority i_waitPriority)
            {
                // Runs a nested message loop so that pending dispatcher work is processed before
                // the caller goes on. Any failure is logged and swallowed, so the caller never
                // sees an exception from here.
                try
                {
                    DispatcherFrame frame = new DispatcherFrame();
                    // The frame-ending callback is queued at the given priority. Work the
                    // dispatcher takes before it (higher priority, or queued earlier at the same
                    // priority) runs inside the nested loop first.
                    Dispatcher.CurrentDispatcher.BeginInvoke(i_waitPriority, new DispatcherOperationCallback(exitFrames), frame);
                    // Blocks in a nested dispatcher loop until exitFrames sets Continue to false
                    // on this same frame. It must run on the thread that owns
                    // Dispatcher.CurrentDispatcher.
                    Dispatcher.PushFrame(frame);
                }
                catch (Exception errorEx)
                {
                    CDtDefines.LOGGER.LogErrorException(errorEx);
                }
            }

            /// <summary>
            /// 当該フレームを終了する
            /// </summary>
            /// <param name="i_frame">フレーム</param>
            private static object exitFrames(object i_frame)
            {
                // Matches the DispatcherOperationCallback signature, which needs an object return.
                // The value returned is always null and is not used.
                object result = null;
                try
                {
                    ((DispatcherFrame)i_frame).Continue = false;
                }
                catch (Exception errorEx)
                {
                    CDtDefines.LOGGER.LogErrorException(errorEx);
                }

                return result;
            }
        }
        #endregion

        #region パブリック/インターナルメソッド

        /// <summary>
        /// フレームワーク要素捜索処理
        /// </summary>
        /// <param name="i_object">検索オブジェクト</param>
        /// <returns>捜索したフレームワーク要素</returns>
        internal static FrameworkElement FindFrameworkElement(Object i_object)
        {
            // Walks up the tree until it reaches a FrameworkElement. Content elements follow their
            // logical Parent, and container visuals follow their visual Parent. Any other type, or
            // a chain that ends, gives null.
            FrameworkElement result = i_object as FrameworkElement;
            if (result == null)
            {
                FrameworkContentElement contentElement = i_object as FrameworkContentElement;
                if (contentElement != null)
                {
                    // Recurses on the parent. For example, an element inside a paragraph climbs
                    // paragraph by paragraph until it reaches the hosting FrameworkElement.
                    result = FindFrameworkElement(contentElement.Parent);
                }
                else
                {
                    ContainerVisual containerVisual = i_object as ContainerVisual;
                    if (containerVisual != null)
                    {
                        // ContainerVisual is not a FrameworkElement, so the search goes on through
                        // its visual parent. Each step recurses once, so the depth equals the
                        // number of non-framework ancestors.
                        result = FindFrameworkElement(containerVisual.Parent);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 注釈ID一覧とグルーピング情報一覧を結合する
        /// </summary>
        /// <param name="i_annotationIDs">注釈ID一覧</param>
        /// <param name="i_groupInfoList">グルーピング情報一覧</param>
        /// <returns>グルーピングを展開した【注釈ID一覧】</returns>
        internal static IList<uint> MergeIDListAndGroupList(IList<uint> i_annotationIDs, IList<CDtGroupInfo> i_groupInfoList)
        {
            IList<uint> result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtility.MergeIDListAndGroupList",
                    "Argument1 = {0} : Argument2 = {1}", i_annotationIDs, i_groupInfoList);

                // Copies the IDs into a new list, so the caller's list is never changed. Group IDs
                // are appended after them in group order, and duplicates are kept. For example,
                // [1,2] with groups [3,4] and [2] gives [1,2,3,4,2].
                List<uint> resultList = new List<uint>(i_annotationIDs);
                if (i_groupInfoList != null)
                {
                    // A null group list is allowed and leaves the copied IDs as the result. A null
                    // ID list is not guarded and makes the List constructor throw.
                    foreach (CDtGroupInfo tempInfo in i_groupInfoList)
                    {
                        foreach (uint id in tempInfo.IDList)
                        {
                            resultList.Add(id);
                        }
                    }
                }

                result = resultList;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAnnotationUIUtility.MergeIDListAndGroupList",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 注釈IDリストをクリップボード内の複合図形インデックスリストに変換する
        /// </summary>
        /// <param name="i_annotationIDs">IDリスト</param>
        /// <param name="i_groupInfoList">複合図形リスト</param>
        /// <returns>注釈リスト内の順番を格納した文字列</returns>
        internal static string ConvertGroupIndexListToClipData(IList<uint> i_annotationIDs, IList<CDtGroupInfo> i_groupInfoList)
        {
            string result = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtility.ConvertGroupIndexListToClipData",
                    "Argument1 = {0} : Argument2 = {1}", i_annotationIDs, i_groupInfoList);

                // If either list is null, the result stays an empty string.
                if (i_annotationIDs != null && i_groupInfoList != null)
                {
                    foreach (CDtGroupInfo groupInfo in i_groupInfoList)
                    {
                        foreach (uint id in groupInfo.IDList)
                        {
                            // Writes each group member as its position in i_annotationIDs. A
                            // member that is not in that list is written as -1. For example, IDs
                            // [10,20,30] with groups [20,30] and [10] give "1 2" for the first
                            // group.
                            result += i_annotationIDs.IndexOf(id) + " ";
                        }
                        // Removes the trailing space left after the last index before the group
                        // separator is added. The example text becomes "1 2,", then "1 2,0," after
                        // the second group.
                        result = result.TrimEnd();
                        result += ",";
                    }

                    // Only commas at the end are removed, so the example ends as "1 2,0". A group
                    // with no members leaves an empty segment between commas.
                    // ConvertClipDataToGroupIndexList skips such segments.
                    result = result.TrimEnd(',');
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAnnotationUIUtility.ConvertGroupIndexListToClipData",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// クリップボード内の複合図形インデックスリストを注釈インデックスリストに変換する
        /// </summary>
        /// <param name="i_clipDataGroupIndexesList">クリップボード内の複合図形インデックスリスト</param>
        /// <returns>注釈インデックスリスト(複合図形ごとに-1で区切る)</returns>
        internal static IList<int> ConvertClipDataToGroupIndexList(string i_clipDataGroupIndexesList)
        {
            IList<int> result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtAnnotationUIUtility.ConvertClipDataToGroupIndexList",
                    "Argument1 = {0}", i_clipDataGroupIndexesList);

                if (!string.IsNullOrEmpty(i_clipDataGroupIndexesList))
                {
                    // This is the reverse of ConvertGroupIndexListToClipData: commas separate
                    // groups and spaces separate indexes. A null or empty input leaves the result
                    // null, not an empty list.
                    string[] clipDataGroupIndexArray = i_clipDataGroupIndexesList.Split(',');
                    if (clipDataGroupIndexArray != null)
                    {
                        result = new List<int>();
                        foreach (string clipDataGroupIndex in clipDataGroupIndexArray)
                        {
                            if (!string.IsNullOrEmpty(clipDataGroupIndex))
                            {
                                // Empty segments, from ",," or repeated spaces, are skipped. A
                                // skipped group segment adds no -1 separator.
                                string[] clipDataAnnotationIndexArray = clipDataGroupIndex.Split(' ');
                                if (clipDataAnnotationIndexArray != null)
                                {
                                    foreach (string clipDataAnnotationIndex in clipDataAnnotationIndexArray)
                                    {
                                        if (!string.IsNullOrEmpty(clipDataAnnotationIndex))
                                        {
                                            // Any non-numeric token makes Convert.ToInt32 throw a
                                            // FormatException. It leaves the method after the end
                                            // log is written, and the caller gets no partial list.
                                            int index = Convert.ToInt32(clipDataAnnotationIndex, CultureInfo.InvariantCulture);
                                            result.Add(index);
                                        }
                                    }
                                    // Marks the end of each group. For example, "1 2,0" decodes to
                                    // [1,2,-1,0,-1].
                                    result.Add(-1);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtAnnotationUIUtility.ConvertClipDataToGroupIndexList",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 対象のグルーピング情報一覧から、注釈IDリストを取得します
        /// </summary>
        /// <param name="i_groupInfoList">グルーピング情報一覧</param>
        /// <returns>注釈IDリスト</returns>
        internal static IList<uint> GetAnnotationIDList(IList<CDtPDFGroupInfo> i_groupInfoList)
        {
            IList<uint> result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationUIUtility.GetAnnotationIDList", "Argument1 = {0}", i_groupInfoList);

                // Flattens the IDs of every group into one list in first-seen order. An ID that
                // appears in more than one group is kept once. For example, groups [5,6] and [6,7]
                // give [5,6,7].
                result = new List<uint>();
                // A null group list is not guarded and throws on enumeration.
                foreach (CDtPDFGroupInfo groupInfo in i_groupInfoList)
                {
                    foreach (uint id in groupInfo.IDList)
                    {
                        // A linear Contains on the growing list keeps only the first occurrence of
                        // each ID.
                        if (!result.Contains(id))
                        {
                            result.Add(id);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtAnnotationUIUtility.GetAnnotationIDList",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 選択されている注釈の情報をグルーピング情報単位から返します
        /// ※ページ単位ではありません
        /// </summary>
        /// <param name="updateAnnotationInfoOnWholeGroup">選択された注釈のグルーピング情報一覧</param>
        /// <param name="i_targetAnnotationIDList">対象の注釈IDリスト</param>
        /// <param name="i_targetPageNumber">対象のページ番号</param>
        /// <returns>対象となる注釈情報リスト</returns>
        internal static IList<CDtAbstractAnnotationInfo> GetSelectedAnnotationInfoOnWholeGroupList(IList<CDtAbstractAnnotationInfo> updateAnnotationInfoOnWholeGroup, IList<uint> i_targetAnnotationIDList, int i_targetPageNumber)
        {
            IList<CDtAbstractAnnotationInfo> result = null;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtAnnotationUIUtility.GetSelectedAnnotationInfoOnWholeGroupList", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", updateAnnotationInfoOnWholeGroup, i_targetAnnotationIDList, i_targetPageNumber);

                // Filters the infos to the target page. An info is kept when its own ID, its
                // group's ID, or the ID of any annotation in its group is a target. The if/else
                // chain and the break add each info at most once.
                result = new List<CDtAbstractAnnotationInfo>();

                foreach (CDtAbstractAnnotationInfo info in updateAnnotationInfoOnWholeGroup)
                {
                    // Infos on other pages are dropped even when their group is targeted.
                    if (info.PageNumber == i_targetPageNumber)
                    {
                        // A direct ID match wins, so the group is not examined for that info.
                        if (i_targetAnnotationIDList.Contains(info.AnnotationID))
                        {
                            result.Add(info);
                        }
                        else if (info.GroupInfo != null)
                        {
                            // A selection given as the group ID brings in every member of that
                            // group on the page.
                            if (i_targetAnnotationIDList.Contains(info.GroupInfo.ID))
                            {
                                result.Add(info);
                            }
                            else
                            {
                                // Selecting any one member of a group also brings in the other
                                // members on the same page. For example, targets [8] with group
                                // members [7,8,9] keep the infos for 7, 8 and 9.
                                foreach (uint id in info.GroupInfo.IDList)
                                {
                                    if (i_targetAnnotationIDList.Contains(id))
                                    {
                                        result.Add(info);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtAnnotationUIUtility.GetSelectedAnnotationInfoOnWholeGroupList",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// グルーピング情報から、注釈情報描画モードを取得します
        /// </summary>
        /// <param name="i_isBelongsToGroup">注釈はグルーピングに属しているかどうか？</param>
        /// <param name="i_groupInfoList">グルーピング情報一覧</param>
        /// <returns>注釈情報描画モード</returns>
        internal static DtGroupDrawingMode GetGroupDrawingMode(
            Boolean i_isBelongsToGroup,
            IList<CDtGroupInfo> i_groupInfoList)
        {
            DtGroupDrawingMode result = DtGroupDrawingMode.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtility.GetGroupDrawingMode",
                    "Argument1 = {0} : Argument2 = {1}", i_isBelongsToGroup, i_groupInfoList);

                // Membership takes precedence: an annotation that belongs to a group gets
                // GroupInnerSelect even if the list is non-empty. Otherwise a non-empty list gives
                // Group, and everything else stays None.
                if (i_isBelongsToGroup)
                {
                    result = DtGroupDrawingMode.GroupInnerSelect;
                }
                else if (i_groupInfoList != null && i_groupInfoList.Count > 0)
                {
                    result = DtGroupDrawingMode.Group;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAnnotationUIUtility.GetGroupDrawingMode",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// point単位からピクセル単位に変換します
        /// </summary>
        /// <param name="i_pointRect">point単位の矩形</param>
        /// <returns>ピクセル単位の矩形</returns>
        internal static Rect ConvertPoint2PixelRect(Rect i_pointRect)
        {
            Rect result = Rect.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtility.ConvertPoint2PixelRect",
                    "Argument1 = {0}", i_pointRect);

                // Converts position and size one by one with the same point-to-pixel function.
                // Width and height are scaled like the coordinates and are not derived from the
                // converted corners.
                result = new Rect(
                    CDtPDFModelCommon.PointToDevPixel(i_pointRect.X),
                    CDtPDFModelCommon.PointToDevPixel(i_pointRect.Y),
                    CDtPDFModelCommon.PointToDevPixel(i_pointRect.Width),
                    CDtPDFModelCommon.PointToDevPixel(i_pointRect.Height));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAnnotationUIUtility.ConvertPoint2PixelRect",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 文字情報にヒット有無を判定します
        /// ※後ろから検索して最初に見つかる文字情報を対象とします
        /// </summary>
        /// <param name="i_ptPosition">判定する座標</param>
        /// <param name="i_selectManuscriptTextCache">文字情報</param>
        /// <returns>文字情報</returns>
        internal static CDtCharInfo IsHitCharInfo(Point i_ptPosition, CDtManuscriptTextCache i_selectManuscriptTextCache)
        {
            CDtCharInfo result = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtility.IsHitCharInfo",
                    "Argument1 = {0} : Argument2 = {1}", i_ptPosition, i_selectManuscriptTextCache);

                CDtManuscriptTextCache plcManuscriptTextCache = i_selectManuscriptTextCache;
                if (plcManuscriptTextCache != null)
                {
                    if (plcManuscriptTextCache.ManuscriptCharInfoList != null)
                    {
                        // The page rectangle starts at the origin, so characters whose quads lie
                        // wholly outside the page area are not hit candidates.
                        Rect rectPageBounds = new Rect(0, 0, plcManuscriptTextCache.PageWidth, plcManuscriptTextCache.PageHeight);

                        //後ろのレイヤーから検索
                        for (int layerIndex = plcManuscriptTextCache.ManuscriptCharInfoList.Count - 1;
                             0 <= layerIndex && result == null;
                             layerIndex--)
                        {
                            // Layers are searched from the last to the first. The outer loop
                            // condition stops as soon as an inner loop has set the result, so a
                            // later layer hides any match in an earlier one.
                            CDtManuscriptCharInfoList manuscriptCharInfoList = plcManuscriptTextCache.ManuscriptCharInfoList[layerIndex];

                            CDtCharInfo[] charInfos = null;
                            charInfos = manuscriptCharInfoList.GetCharInfoList();
                            if (charInfos != null)
                            {
                                //後ろの文字情報から検索
                                for (int charIndex = charInfos.Length - 1;
                                     0 <= charIndex;
                                     charIndex--)
                                {
                                    // Characters are also searched from the last to the first. A
                                    // character must both overlap the page and contain the point.
                                    CDtCharInfo tempCharInfo = charInfos[charIndex];
                                    //文字情報が空じゃない
                                    //＆＆　ページの領域内に所存してる　＆＆　ヒットしてる
                                    if ((tempCharInfo != null) && (tempCharInfo != null) &&
                                        // 文字情報のQuadとページの領域内が重なってるかの状態を判定
                                        CDtPDFModelCommon.IsCross(tempCharInfo.Quad, rectPageBounds) &&
                                        // 文字情報のQuadに座標がヒットしてるの状態を判定
                                        CDtPDFModelCommon.IsHit(i_ptPosition, tempCharInfo.Quad))
                                    {
                                        // The first hit from the end ends this layer's loop. The
                                        // outer loop then sees a non-null result and stops too.
                                        result = tempCharInfo;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAnnotationUIUtility.IsHitCharInfo",
                    "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 一時フォルダを作成します
        /// </summary>
        /// <returns>一時フォルダパス</returns>
        internal static string CreateTemporaryFolder()
        {
            string location = string.Empty;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationUIUtilityCreateTemporaryFolder");

                // Every call resolves the same folder name, so all image checks share one
                // directory.
                location = CIwAppEnvironment.GetLocalTempPath(TEMPORARY_FOLDER_NAME);

                if (Directory.Exists(location))
                {
                    try
                    {
                        // Removes leftovers from an earlier check, on a best-effort basis. A
                        // failed delete, such as a file still in use, is ignored, and
                        // CreateDirectory below then keeps the existing folder along with its
                        // content.
                        Directory.Delete(location, true);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Does nothing if the folder still exists, so this line gets past a failed delete.
                // The path is returned even then.
                Directory.CreateDirectory(location);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationUIUtilityCreateTemporaryFolder", "Return = {0}", location);
            }

            return location;
        }

        /// <summary>
        /// フォルダを削除する
        /// </summary>
        /// <param name="i_folderPath">フォルダパス</param>
        internal static void DeleteFolder(string i_folderPath)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationUIUtilityDeleteFolder");

                // Null, empty or missing paths are skipped quietly. Delete failures are swallowed,
                // so callers can run this from finally blocks without masking their own result.
                if (!string.IsNullOrEmpty(i_folderPath) && Directory.Exists(i_folderPath))
                {
                    try
                    {
                        Directory.Delete(i_folderPath, true);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationUIUtilityDeleteFolder");
            }
        }

        /// <summary>
        /// 画像のサイズを取得する
        /// </summary>
        /// <param name="i_imageFilePath">画像ファイルパス</param>
        /// <returns>画像のサイズ</returns>
        internal static Size GetImageSize(string i_imageFilePath)
        {
            // DelayCreation defers decoding, so only the header is needed for the size. The Uri
            // constructor needs an absolute path, and exceptions from the Uri or the decoder reach
            // the caller. Width and Height are in device-independent units.
            BitmapFrame sourceFrame = BitmapFrame.Create(new Uri(i_imageFilePath), BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);
            return new Size(sourceFrame.Width, sourceFrame.Height);
        }

        /// <summary>
        /// 指定された画像ファイルに対応しているか判定を行う
        /// </summary>
        /// <param name="i_sourceFile">画像ファイルのファイルパス</param>
        /// <param name="i_actionHandler">エラーハンドラー</param>
        /// <returns>指定された画像ファイルを開けたか、開けなかったか</returns>
        internal static bool IsValidImage(string i_sourceFile, ErrorActionHandler i_actionHandler)
        {
            bool isImageValid = false;
            string temporaryFolderPath = string.Empty;

            // A missing handler is the only case that throws to the caller, because every later
            // failure is reported through the handler.
            if (null == i_actionHandler)
            {
                ArgumentNullException exception = new ArgumentNullException("i_actionHandler");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                throw exception;
            }

            // Returns before the main try, so no start log or temporary folder is used. The
            // handler gets an ArgumentException mode and the result is false.
            if (string.IsNullOrEmpty(i_sourceFile))
            {
                ArgumentException exception = new ArgumentException("ファイルパスが不正です");
                CDtDefines.LOGGER.LogError("{0}", exception.Message);
                i_actionHandler(exception, i_sourceFile, AccessImageErrorModes.ArgumentException);
                return isImageValid;
            }

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtilityIsValidImage",
                    "errorAction = {0}, sourceFile = ***\\{1}",
                    i_actionHandler.Method.Name,
                    Path.GetFileName(i_sourceFile));

                // The checks run in this order: existence, supported extension, conversion,
                // availability. Each failed step calls the handler once with its own error mode
                // and leaves the result false.
                FileInfo sourceFileInfo = new FileInfo(i_sourceFile);
                if (sourceFileInfo.Exists)
                {
                    // The extension is checked before any conversion, so unsupported types never
                    // touch the temporary folder.
                    if (isSupportImageExtensionFile(sourceFileInfo))
                    {
                        // Must come before the conversion below, which writes into this folder.
                        temporaryFolderPath = CreateTemporaryFolder();

                        string tempFile = null;
                        try
                        {
                            // Any conversion error is swallowed here. Whether the file works is
                            // decided by CheckImageAvailable below, not by this call.
                            tempFile = CDtImageConvert.GetSupportedImageFile(i_sourceFile, temporaryFolderPath);
                        }
                        catch { }

                        // A converted copy is deleted unless it is the source file itself,
                        // compared without case. This keeps the original file from being deleted.
                        if (tempFile != null && !string.Equals(i_sourceFile, tempFile, StringComparison.OrdinalIgnoreCase))
                        {
                            // 一時ファイルを削除する
                            DeleteTemporaryFiles(new List<string>() { tempFile });
                        }

                        // CheckImageAvailable calls CreateTemporaryFolder again for the same
                        // shared path, wiping it, and deletes it when it ends. The DeleteFolder in
                        // this method's finally then finds no folder and does nothing.
                        if (CheckImageAvailable(i_sourceFile, MethodBase.GetCurrentMethod()))
                        {
                            isImageValid = true;
                        }
                        else
                        {
                            i_actionHandler(null, i_sourceFile, AccessImageErrorModes.NotSupportFormat);
                        }
                    }
                    else
                    {
                        i_actionHandler(null, i_sourceFile, AccessImageErrorModes.NotSupportExtension);
                    }
                }
                else
                {
                    // Tells a missing file in an existing folder apart from a missing folder, so
                    // the handler gets the matching mode.
                    if (sourceFileInfo.Directory.Exists)
                    {
                        i_actionHandler(null, i_sourceFile, AccessImageErrorModes.FileNotFoundException);
                    }
                    else
                    {
                        i_actionHandler(null, i_sourceFile, AccessImageErrorModes.DirectoryNotFoundException);
                    }
                }
            }
            catch (NotSupportedException exception)
            {
                // Each known exception type is logged and turned into its matching error mode, and
                // the result stays false. Types not listed here propagate to the caller after the
                // finally block cleans up.
                CDtDefines.LOGGER.LogErrorException(exception);
                i_actionHandler(exception, i_sourceFile, AccessImageErrorModes.NotSupportedException);
            }
            catch (InvalidOperationException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_actionHandler(exception, i_sourceFile, AccessImageErrorModes.InvalidOperationException);
            }
            catch (DirectoryNotFoundException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_actionHandler(exception, i_sourceFile, AccessImageErrorModes.DirectoryNotFoundException);
            }
            catch (FileNotFoundException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_actionHandler(exception, i_sourceFile, AccessImageErrorModes.FileNotFoundException);
            }
            catch (FileFormatException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_actionHandler(exception, i_sourceFile, AccessImageErrorModes.FileFormatException);
            }
            catch (ArgumentException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_actionHandler(exception, i_sourceFile, AccessImageErrorModes.ArgumentException);
            }
            catch (UnauthorizedAccessException exception)
            {
                CDtDefines.LOGGER.LogErrorException(exception);
                i_actionHandler(exception, i_sourceFile, AccessImageErrorModes.UnauthorizedAccessException);
            }
            catch (UriFormatException exception)
            {
                // A malformed path is reported with mode None, not with its own mode.
                CDtDefines.LOGGER.LogErrorException(exception);
                i_actionHandler(exception, i_sourceFile, AccessImageErrorModes.None);
            }
            finally
            {
                // Runs on every path through the try, including exceptions, so the shared folder
                // does not outlive the check.
                DeleteFolder(temporaryFolderPath);
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationUIUtilityIsValidImage", "Return = {0}", isImageValid);
            }

            return isImageValid;
        }

        /// <summary>
        /// 指定された画像ファイルに対応しているか判定を行い、結果をコールバックで通知する
        /// </summary>
        /// <param name="i_imagePath">画像ファイルのファイルパス</param>
        /// <param name="i_checkImageAvailableCallBack">コールバックメソッド</param>
        /// <param name="i_callerMethod">呼び出し元メソッド</param>
        internal static void CheckImageAvailable(string i_imagePath, pCheckImageAvailableCallBackHandler i_checkImageAvailableCallBack, MethodBase i_callerMethod)
        {
            string temporaryFolderPath = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationUIUtilityCheckImageAvailable", "caller " + i_callerMethod.Name + "({0})", i_imagePath);

                // Same flow as the boolean overload, but the result goes to a callback, and a
                // conversion exception is handed over instead of being swallowed.
                temporaryFolderPath = CreateTemporaryFolder();

                bool isAvailable = false;
                string supportedFileName = string.Empty;
                Exception exp = null;

                try
                {
                    supportedFileName = CDtImageConvert.GetSupportedImageFile(i_imagePath, temporaryFolderPath);
                }
                catch (Exception ex)
                {
                    exp = ex;
                }

                // Availability here needs a non-empty file name. The boolean overload only needs
                // it to be non-null.
                if (!string.IsNullOrEmpty(supportedFileName))
                {
                    isAvailable = true;
                    if (!string.Equals(i_imagePath, supportedFileName))
                    {
                        // Removes the converted copy, unless it is the source path, compared with
                        // case. A failed delete is ignored.
                        try { File.Delete(supportedFileName); }
                        catch { }
                    }
                }

                // The callback is queued on the current dispatcher. It runs after this method has
                // returned and the temporary folder is gone, and it receives the path, the flag
                // and any exception.
                Dispatcher.CurrentDispatcher.BeginInvoke(i_checkImageAvailableCallBack, i_imagePath, isAvailable, exp);
            }
            finally
            {
                // The shared folder is removed whether or not conversion worked.
                DeleteFolder(temporaryFolderPath);
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationUIUtilityCheckImageAvailable");
            }
        }

        /// <summary>
        /// 指定された画像ファイルに対応しているか判定を行う
        /// </summary>
        /// <param name="i_imagePath">画像ファイルのファイルパス</param>
        /// <param name="i_callerMethod">呼び出し元メソッド</param>
        /// <returns>指定された画像ファイルを開けたか、開けなかったか</returns>
        internal static bool CheckImageAvailable(string i_imagePath, MethodBase i_callerMethod)
        {
            bool isAvailable = false;
            string temporaryFolderPath = string.Empty;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationUIUtilityCheckImageAvailable", "caller " + i_callerMethod.Name + "({0})", i_imagePath);

                temporaryFolderPath = CreateTemporaryFolder();

                string supportedFileName = null;
                try
                {
                    // Conversion errors are swallowed, so a failure only shows as a null file name
                    // and a false result.
                    supportedFileName = CDtImageConvert.GetSupportedImageFile(i_imagePath, temporaryFolderPath);
                }
                catch
                {
                }

                // Any non-null name counts as available. The converted copy is deleted unless it
                // is the source itself, compared without case.
                if (supportedFileName != null)
                {
                    isAvailable = true;
                    if (!string.Equals(i_imagePath, supportedFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        DeleteTemporaryFiles(new List<string>() { supportedFileName });
                    }
                }
            }
            finally
            {
                DeleteFolder(temporaryFolderPath);
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationUIUtilityCheckImageAvailable", "Return = {0}", isAvailable);
            }

            return isAvailable;
        }

        /// <summary>
        /// 注釈が可能な操作(移動、サイズ変更、削除、コピー、Z-Order変更、グルーピング、グルーピング解除)を行えるか判定
        /// </summary>
        /// <param name="i_checkAnnotation">注釈</param>
        /// <param name="i_operation">行いたい操作(移動、サイズ変更、削除、コピー、Z-Order変更、グルーピング、グルーピング解除)のOR値</param>
        /// <returns>{true: 注釈が可能な操作(移動、サイズ変更、削除、コピー、Z-Order変更、グルーピング、グルーピング解除)を全て行える, false: 注釈が可能な操作(移動、サイズ変更、削除、コピー、Z-Order変更、グルーピング、グルーピング解除)が1つでも行えない}</returns>
        internal static bool CheckAnnotationCapability(CDtAbstractAnnotationViewModel i_checkAnnotation, DtAnnotationCapabilities i_operation)
        {
            bool isPassCheck = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationUIUtilityCheckAnnotationCapability", "Argument1 = {0} : Argument2 = {1}", i_checkAnnotation, i_operation);

                // Every flag set in i_operation is checked against the matching permission. Each
                // failing check overwrites this variable, so only the last failure is kept, but
                // the result only asks whether any failure occurred.
                DtAnnotationCapabilities failCheckedOperation = DtAnnotationCapabilities.None;

                if (i_operation.HasFlag(DtAnnotationCapabilities.Move) && !i_checkAnnotation.IsMovable)
                {
                    failCheckedOperation = DtAnnotationCapabilities.Move;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.Resize) && !i_checkAnnotation.IsResizable)
                {
                    failCheckedOperation = DtAnnotationCapabilities.Resize;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.Delete) && !i_checkAnnotation.CanRemove)
                {
                    failCheckedOperation = DtAnnotationCapabilities.Delete;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.Copy) && !i_checkAnnotation.CanCopy)
                {
                    failCheckedOperation = DtAnnotationCapabilities.Copy;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.ChangeZOrder) && !i_checkAnnotation.CanChangeZindex)
                {
                    failCheckedOperation = DtAnnotationCapabilities.ChangeZOrder;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.CreateGroup) && !i_checkAnnotation.CanGroup)
                {
                    failCheckedOperation = DtAnnotationCapabilities.CreateGroup;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.CancelGroup) && !i_checkAnnotation.CanGroupCancel)
                {
                    failCheckedOperation = DtAnnotationCapabilities.CancelGroup;
                }

                // True only when no requested operation was refused. Passing None checks nothing
                // and gives true. A null annotation fails on the first property read only if that
                // flag is requested.
                if (failCheckedOperation == DtAnnotationCapabilities.None)
                {
                    isPassCheck = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationUIUtilityCheckAnnotationCapability", "Return = {0}", isPassCheck);
            }

            return isPassCheck;
        }

        /// <summary>
        /// 複合図形が可能な操作(移動、サイズ変更、削除、コピー、Z-Order変更、グルーピング、グルーピング解除)を行えるか判定
        /// </summary>
        /// <param name="i_checkGroup">複合図形</param>
        /// <param name="i_operation">行いたい操作(移動、サイズ変更、削除、コピー、Z-Order変更、グルーピング、グルーピング解除)のOR値</param>
        /// <returns>{true: 複合図形が可能な操作(移動、サイズ変更、削除、コピー、Z-Order変更、グルーピング、グルーピング解除)を全て行える, false: 複合図形が可能な操作(移動、サイズ変更、削除、コピー、Z-Order変更、グルーピング、グルーピング解除)が1つでも行えない}</returns>
        internal static bool CheckGroupCapability(CDtAnnotationGroupViewModel i_checkGroup, DtAnnotationCapabilities i_operation)
        {
            bool isPassCheck = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationUIUtilityCheckGroupCapability", "Argument1 = {0} : Argument2 = {1}", i_checkGroup, i_operation);

                // The same checks as CheckAnnotationCapability, applied to a group's permissions.
                // For example, Move|Delete on a group that cannot be deleted gives false.
                DtAnnotationCapabilities failCheckedOperation = DtAnnotationCapabilities.None;

                if (i_operation.HasFlag(DtAnnotationCapabilities.Move) && !i_checkGroup.IsMovable)
                {
                    failCheckedOperation = DtAnnotationCapabilities.Move;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.Resize) && !i_checkGroup.IsResizable)
                {
                    failCheckedOperation = DtAnnotationCapabilities.Resize;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.Delete) && !i_checkGroup.CanRemove)
                {
                    failCheckedOperation = DtAnnotationCapabilities.Delete;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.Copy) && !i_checkGroup.CanCopy)
                {
                    failCheckedOperation = DtAnnotationCapabilities.Copy;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.ChangeZOrder) && !i_checkGroup.CanChangeZindex)
                {
                    failCheckedOperation = DtAnnotationCapabilities.ChangeZOrder;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.CreateGroup) && !i_checkGroup.CanGroup)
                {
                    failCheckedOperation = DtAnnotationCapabilities.CreateGroup;
                }
                if (i_operation.HasFlag(DtAnnotationCapabilities.CancelGroup) && !i_checkGroup.CanGroupCancel)
                {
                    failCheckedOperation = DtAnnotationCapabilities.CancelGroup;
                }

                // True only when every requested flag is allowed. An empty request gives true.
                if (failCheckedOperation == DtAnnotationCapabilities.None)
                {
                    isPassCheck = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationUIUtilityCheckGroupCapability", "Return = {0}", isPassCheck);
            }

            return isPassCheck;
        }

        /// <summary>
        /// 一時ファイルを削除する
        /// </summary>
        /// <param name="i_temporaryFiles">一時ファイル</param>
        internal static void DeleteTemporaryFiles(IList<string> i_temporaryFiles)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtAnnotationUIUtilityDeleteTemporaryFiles", "Argument1 = {0}", i_temporaryFiles);

                // Each file is deleted on its own, and failures are swallowed, so one locked file
                // does not stop the rest. A null list throws on enumeration.
                foreach (string tempFile in i_temporaryFiles)
                {
                    try
                    {
                        File.Delete(tempFile);
                    }
                    catch { }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd("CDtAnnotationUIUtilityDeleteTemporaryFiles");
            }
        }

        /// <summary>
        /// Reads the edit-mode flag from the concrete view model type that matches the annotation
        /// type. A null view model gives false.
        /// </summary>
        internal static bool IsLastEditedAnnotationEditor(CDtAbstractAnnotationViewModel i_viewModel)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtility.IsLastEditedAnnotationEditor",
                    "Argument1 = {0}", i_viewModel);

                // 注釈内容・大きさのIsReadOnly判定
                ///     1.テキストボックス注釈・テキストメモ注釈・付箋注釈は注釈編集モードの項目を見る。
                ///     2.楕円注釈、四角形注釈は注釈編集モードの項目を見る。
                ///     3.線注釈は注釈編集モードの項目を見る。
                ///     4.ポップアップ注釈は注釈編集モードの項目を見る。
                ///     5.それ以外の注釈はtrue
                if (i_viewModel != null)
                {
                    // If the cast fails for a listed type, the flag is not read and the result
                    // stays false.
                    switch (i_viewModel.AnnotationType)
                    {
                        // Sticky note types share the text view model path with Text and
                        // TextBox.
                        case AnnotationTypes.Text:
                        case AnnotationTypes.TextBox:
                        case AnnotationTypes.StickyNoteL:
                        case AnnotationTypes.StickyNoteM:
                            {
                                CDtTextAnnotationViewModel viewModel = i_viewModel as CDtTextAnnotationViewModel;
                                if (viewModel != null)
                                {
                                    result = viewModel.IsLastEditedAnnotationEditor;
                                }
                            }
                            break;
                        case AnnotationTypes.TextMemo:
                            {
                                CDtTextMemoAnnotationViewModel viewModel = i_viewModel as CDtTextMemoAnnotationViewModel;
                                if (viewModel != null)
                                {
                                    result = viewModel.IsLastEditedAnnotationEditor;
                                }
                            }
                            break;
                        case AnnotationTypes.Line:
                            {
                                CDtLineAnnotationViewModel viewModel = i_viewModel as CDtLineAnnotationViewModel;
                                if (viewModel != null)
                                {
                                    result = viewModel.IsLastEditedAnnotationEditor;
                                }
                            }
                            break;
                        case AnnotationTypes.Ellipse:
                        case AnnotationTypes.RectAngle:
                            {
                                CDtShapeAnnotationViewModel viewModel = i_viewModel as CDtShapeAnnotationViewModel;
                                if (viewModel != null)
                                {
                                    result = viewModel.IsLastEditedAnnotationEditor;
                                }
                            }
                            break;
                        // Popup annotations use the base view model's popup flag, so no cast is
                        // needed.
                        case AnnotationTypes.Popup:
                            {
                                result = i_viewModel.IsPopupLastEditedAnnotationEditor;
                            }
                            break;
                        // Types not listed count as true, so they are treated like annotations
                        // last edited in the editor.
                        default:
                            {
                                result = true;
                            }
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAnnotationUIUtility.IsLastEditedAnnotationEditor",
                    "Argument1 = {0}", result);
            }
            return result;
        }
        
        /// <summary>
        /// The same dispatch over drawing infos. A null drawing info gives false.
        /// </summary>
        internal static bool IsLastEditedAnnotationEditor(CDtAbstractAnnotationDrawingInfo i_drawingInfo)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtility.IsLastEditedAnnotationEditor",
                    "Argument1 = {0}", i_drawingInfo);

                // 注釈内容・大きさのIsReadOnly判定
                ///     1.テキストボックス注釈・テキストメモ注釈は注釈編集モードの項目を見る。
                ///     2.楕円注釈、四角形注釈は注釈編集モードの項目を見る。
                ///     3.線注釈は注釈編集モードの項目を見る。
                ///     4.ポップアップ注釈は注釈編集モードの項目を見る。
                ///     5.それ以外の注釈はtrue
                if (i_drawingInfo != null)
                {
                    // Unlike the view-model overload, StickyNoteL and StickyNoteM are not listed
                    // here, so they reach the default branch and give true.
                    switch (i_drawingInfo.AnnotationType)
                    {
                        case AnnotationTypes.Text:
                        case AnnotationTypes.TextBox:
                            {
                                CDtTextAnnotationDrawingInfo info = i_drawingInfo as CDtTextAnnotationDrawingInfo;
                                if (info != null)
                                {
                                    result = info.IsLastEditedAnnotationEditor;
                                }
                            }
                            break;
                        case AnnotationTypes.TextMemo:
                            {
                                CDtTextMemoAnnotationDrawingInfo info = i_drawingInfo as CDtTextMemoAnnotationDrawingInfo;
                                if (info != null)
                                {
                                    result = info.IsLastEditedAnnotationEditor;
                                }
                            }
                            break;
                        case AnnotationTypes.Line:
                            {
                                CDtLineAnnotationDrawingInfo info = i_drawingInfo as CDtLineAnnotationDrawingInfo;
                                if (info != null)
                                {
                                    result = info.IsLastEditedAnnotationEditor;
                                }
                            }
                            break;
                        case AnnotationTypes.Ellipse:
                        case AnnotationTypes.RectAngle:
                            {
                                CDtShapeAnnotationDrawingInfo info = i_drawingInfo as CDtShapeAnnotationDrawingInfo;
                                if (info != null)
                                {
                                    result = info.IsLastEditedAnnotationEditor;
                                }
                            }
                            break;
                        case AnnotationTypes.Popup:
                            {
                                // A popup with no popup info gives false.
                                if (i_drawingInfo.PopupInfo != null)
                                {
                                    result = i_drawingInfo.PopupInfo.IsLastEditedAnnotationEditor;
                                }
                            }
                            break;
                        default:
                            {
                                result = true;
                            }
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAnnotationUIUtility.IsLastEditedAnnotationEditor",
                    "Return = {0}", result);
            }

            return result;
        }
        /// <summary>
        /// 日付フォーマットの条件式を比較した結果を取得する
        /// </summary>
        /// <returns>{true: 一致する, false: 一致しない}</returns>
        internal static bool DateSettingsPatternEquals(CDtDateSettingsData i_listItemDateSettingsData, CDtDateSettingsData i_selectedDateSettingsData)
        {
            bool isEquals = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtility.DateSettingsPatternEquals",
                    "Argument1 = {0} : Argument2 = {1}", i_listItemDateSettingsData, i_selectedDateSettingsData);

                //条件式が指定されていない場合は比較しない
                if ((null == i_listItemDateSettingsData) || (null == i_selectedDateSettingsData))
                {
                    // Returning from inside the try still runs the finally, so the end log shows
                    // false.
                    return false;
                }

                string listItemDateSettingsDataDateFormat = i_listItemDateSettingsData.DateFormat;
                string listItemDateSettingsDataCalendarName = i_listItemDateSettingsData.CalendarName;
                string listItemDateSettingsDataCalendarType = i_listItemDateSettingsData.CalendarType;
                string listItemDateSettingsDataCulture = i_listItemDateSettingsData.Culture;
                string listItemDateSettingsDataAMDesignator = i_listItemDateSettingsData.AMDesignator;
                string listItemDateSettingsDataPMDesignator = i_listItemDateSettingsData.PMDesignator;

                // Null or empty fields on the selected settings become empty strings. The list
                // item's fields are used as they are, so a null field on the list item never
                // matches.
                string selectedItemDateSettingsDataDateFormat = string.Empty;
                string selectedItemDateSettingsDataCalendarName = string.Empty;
                string selectedItemDateSettingsDataCalendarType = string.Empty;
                string selectedItemDateSettingsDataCulture = string.Empty;
                string selectedItemDateSettingsDataAMDesignator = string.Empty;
                string selectedItemDateSettingsDataPMDesignator = string.Empty;
                if (null != i_selectedDateSettingsData)
                {
                    if (!string.IsNullOrEmpty(i_selectedDateSettingsData.DateFormat))
                    {
                        selectedItemDateSettingsDataDateFormat = i_selectedDateSettingsData.DateFormat;
                    }
                    if (!string.IsNullOrEmpty(i_selectedDateSettingsData.CalendarName))
                    {
                        selectedItemDateSettingsDataCalendarName = i_selectedDateSettingsData.CalendarName;
                    }
                    if (!string.IsNullOrEmpty(i_selectedDateSettingsData.CalendarType))
                    {
                        selectedItemDateSettingsDataCalendarType = i_selectedDateSettingsData.CalendarType;
                    }
                    if (!string.IsNullOrEmpty(i_selectedDateSettingsData.Culture))
                    {
                        selectedItemDateSettingsDataCulture = i_selectedDateSettingsData.Culture;
                    }
                    if (!string.IsNullOrEmpty(i_selectedDateSettingsData.AMDesignator))
                    {
                        selectedItemDateSettingsDataAMDesignator = i_selectedDateSettingsData.AMDesignator;
                    }
                    if (!string.IsNullOrEmpty(i_selectedDateSettingsData.PMDesignator))
                    {
                        selectedItemDateSettingsDataPMDesignator = i_selectedDateSettingsData.PMDesignator;
                    }
                }

                // All six fields must match exactly, with case, using ordinal comparison. For
                // example, a different AM designator alone makes the result false.
                isEquals = ((string.Equals(listItemDateSettingsDataDateFormat, selectedItemDateSettingsDataDateFormat, StringComparison.Ordinal)) &&
                            (string.Equals(listItemDateSettingsDataCalendarName, selectedItemDateSettingsDataCalendarName, StringComparison.Ordinal)) &&
                            (string.Equals(listItemDateSettingsDataCalendarType, selectedItemDateSettingsDataCalendarType, StringComparison.Ordinal)) &&
                            (string.Equals(listItemDateSettingsDataCulture, selectedItemDateSettingsDataCulture, StringComparison.Ordinal)) &&
                            (string.Equals(listItemDateSettingsDataAMDesignator, selectedItemDateSettingsDataAMDesignator, StringComparison.Ordinal)) &&
                            (string.Equals(listItemDateSettingsDataPMDesignator, selectedItemDateSettingsDataPMDesignator, StringComparison.Ordinal)));
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                        "CDtAnnotationUIUtility.DateSettingsPatternEquals",
                        "Return = {0}", isEquals);
            }
            return isEquals;

        }

        /// <summary>
        /// DtAddButtonTypeをAnnotationTypesに変換する（ビューモデルクラスの変換用）
        /// </summary>
        /// <param name="i_addButtonType">追加ボタンの種類</param>
        /// <returns>注釈の種類</returns>
        internal static AnnotationTypes ConvertDtAddButtonTypeToAnnotationTypes(DtAddButtonType i_addButtonType)
        {
            AnnotationTypes result = AnnotationTypes.None;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtilityConvertDtAddButtonTypeToAnnotationTypes",
                    "Argument1 = {0}", i_addButtonType);

                // Some names differ between the two enums: Text gives FreeText, RectAngle gives
                // Square, Ellipse gives Circle, and TextNote gives Popup. The rest map to the type
                // of the same name.
                switch (i_addButtonType)
                {
                    case DtAddButtonType.Text:
                        result = AnnotationTypes.FreeText;
                        break;
                    case DtAddButtonType.DateStamp:
                        result = AnnotationTypes.DateStamp;
                        break;
                    case DtAddButtonType.Marker:
                        result = AnnotationTypes.Marker;
                        break;
                    case DtAddButtonType.RectAngle:
                        result = AnnotationTypes.Square;
                        break;
                    case DtAddButtonType.Image:
                        result = AnnotationTypes.Image;
                        break;
                    case DtAddButtonType.MaskEllipse:
                        result = AnnotationTypes.MaskEllipse;
                        break;
                    case DtAddButtonType.MaskRectAngle:
                        result = AnnotationTypes.MaskRectAngle;
                        break;
                    case DtAddButtonType.Line:
                        result = AnnotationTypes.Line;
                        break;
                    case DtAddButtonType.Ellipse:
                        result = AnnotationTypes.Circle;
                        break;
                    case DtAddButtonType.TextBox:
                        result = AnnotationTypes.TextBox;
                        break;
                    case DtAddButtonType.TextMemo:
                        result = AnnotationTypes.TextMemo;
                        break;
                    case DtAddButtonType.Signature:
                        result = AnnotationTypes.Signature;
                        break;
                    case DtAddButtonType.Highlight:
                        result = AnnotationTypes.Highlight;
                        break;
                    case DtAddButtonType.Underline:
                        result = AnnotationTypes.Underline;
                        break;
                    case DtAddButtonType.Strikethrough:
                        result = AnnotationTypes.Strikethrough;
                        break;
                    case DtAddButtonType.TextNote:
                        result = AnnotationTypes.Popup;
                        break;
                    case DtAddButtonType.Polygon:
                        result = AnnotationTypes.Polygon;
                        break;
                    case DtAddButtonType.Polyline:
                        result = AnnotationTypes.Polyline;
                        break;
                    case DtAddButtonType.Ink:
                        result = AnnotationTypes.Ink;
                        break;
                    case DtAddButtonType.StickyNoteL:
                        result = AnnotationTypes.StickyNoteL;
                        break;
                    case DtAddButtonType.StickyNoteM:
                        result = AnnotationTypes.StickyNoteM;
                        break;
                    // Buttons not listed, such as Stamp, give None.
                    default:
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtAnnotationUIUtilityConvertDtAddButtonTypeToAnnotationTypes",
                    "Return = {0}", result);
            }
            return result;
        }

        /// <summary>
        /// DtAddButtonTypeとAnnotationTypesを比較する
        ///（追加アイコンによって登録される1つの注釈が複数のパターンあるため）
        /// </summary>
        /// <param name="i_addButtonType">追加ボタンの種類</param>
        /// <param name="i_annotationTypes">注釈の種類</param>
        /// <returns>{true: 一致する, false: 一致しない}</returns>
        internal static bool CompareDtAddButtonTypeWithAnnotationTypes(DtAddButtonType i_addButtonType, AnnotationTypes i_annotationTypes)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtAnnotationUIUtilityCompareDtAddButtonTypeWithAnnotationTypes",
                    "Argument1 = {0} : Argument2 = {1}", i_addButtonType, i_annotationTypes);

                // 条件が一致するかチェック
                AnnotationTypes addAnnotationTypes = ConvertDtAddButtonTypeToAnnotationTypes(i_addButtonType);
                // A match through the direct mapping comes first. For the Stamp button, the
                // mapping gives None, so only the stamp rule below can give true for a stamp type.
                if (i_annotationTypes == addAnnotationTypes)
                {
                    result = true;
                }
                else
                {
                    // 追加アイコンのスタンプの場合は、スタンプアノテーションと動的スタンプアノテーションは同一とする
                    if (
                        (i_addButtonType == DtAddButtonType.Stamp)
                     && ((i_annotationTypes == AnnotationTypes.Stamp)
                      || (i_annotationTypes == AnnotationTypes.ImageStamp)
                      || (i_annotationTypes == AnnotationTypes.VerticalTextStampV410))
                       )
                    {
                        // The one add button covers all three stamp annotation types.
                        result = true;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                 "CDtAnnotationUIUtilityCompareDtAddButtonTypeWithAnnotationTypes",
                 "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 注釈情報からコメント文を取得する。
        /// </summary>
        /// <param name="info">注釈情報</param>
        /// <returns>コメント文</returns>
        internal static IEnumerable<string> GetAnnotationCommentStrings(CDtAbstractAnnotationInfo info)
        {
            // A lazy iterator: nothing, not even the type switch, runs until the caller
            // enumerates. A null info then throws on the first MoveNext, not at the call.
            switch (info.AppAnnotationType)
            {
                default:
                    break;
                case AnnotationTypes.FreeText:
                case AnnotationTypes.TextBox:
                case AnnotationTypes.StickyNoteL:
                case AnnotationTypes.StickyNoteM:
                    {
                        CDtFreeTextAnnotationInfo plcFreeTextAnnotationInfo = info as CDtFreeTextAnnotationInfo;
                        if (plcFreeTextAnnotationInfo != null)
                        {
                            // Free text, text box and sticky notes each give their body text, with
                            // null turned into an empty string. A failed cast gives nothing.
                            yield return plcFreeTextAnnotationInfo.RichTextData.Text ?? string.Empty;
                        }
                        break;
                    }
                case AnnotationTypes.TextMemo:
                    {
                        CDtCalloutAnnotationInfo plcCalloutAnnotationInfo = info as CDtCalloutAnnotationInfo;
                        if (plcCalloutAnnotationInfo != null)
                        {
                            yield return plcCalloutAnnotationInfo.RichTextData.Text ?? string.Empty;
                        }
                        break;
                    }
                case AnnotationTypes.HorizontalTextStampV410:
                case AnnotationTypes.DateStamp:
                case AnnotationTypes.ImageStamp:
                case AnnotationTypes.VerticalTextStampV410:
                    {
                        CDtStampAnnotationInfo plcStampAnnotationInfo = info as CDtStampAnnotationInfo;
                        if (plcStampAnnotationInfo != null)
                        {
                            // Stamps give one string for each text box in each block, in list
                            // order, with null text turned into an empty string.
                            foreach (CDtPDFTextStampBlockInfo plcBlockInfo in plcStampAnnotationInfo.PDFTextStampInfo.BlockTextInfoList)
                            {
                                foreach (CDtTextStampTextBoxInfo textInfo in plcBlockInfo.TextBoxInfoList)
                                {
                                    yield return textInfo.Text ?? string.Empty;
                                }
                            }
                        }
                        break;
                    }
            }

            {
                // After the type-specific strings, popup text is added for any type, but only when
                // it is not null, unlike the body texts.
                if (info.PopupInfo != null && info.PopupInfo.RichTextData != null)
                {
                    if (info.PopupInfo.RichTextData.Text != null)
                    {
                        yield return info.PopupInfo.RichTextData.Text;
                    }
                }
            }
        }

        internal static void UpdateBindingSource(FrameworkElement i_frameworkElement, DependencyProperty i_dependencyProperty)
        {
            // Pushes the target's current value back to the bound source. No binding means nothing
            // is done.
            BindingExpression bindingExpression =
                i_frameworkElement.GetBindingExpression(i_dependencyProperty);
            if (bindingExpression != null)
            {
                try
                {
                    // A detached binding throws InvalidOperationException. It is logged as a
                    // warning and the caller goes on.
                    bindingExpression.UpdateSource();
                }
                catch (System.InvalidOperationException)
                {
                    // このエラーは警告を出力して処理を継続する。
                    CDtDefines.LOGGER.LogWarning(
                        "The binding has been detached from its target. i_frameworkElement={0}, i_dependencyProperty={1}",
                        i_frameworkElement,
                        i_dependencyProperty.Name);
                }
            }
        }

        /// <summary>
        /// Re-reads the source value into the target property. No binding means nothing is done,
        /// and a detached binding is only logged.
        /// </summary>
        internal static void UpdateBindingTarget(FrameworkElement i_frameworkElement, DependencyProperty i_dependencyProperty)
        {
            BindingExpression bindingExpression =
                i_frameworkElement.GetBindingExpression(i_dependencyProperty);
            if (bindingExpression != null)
            {
                try
                {
                    bindingExpression.UpdateTarget();
                }
                catch (System.InvalidOperationException)
                {
                    // このエラーは警告を出力して処理を継続する。
                    CDtDefines.LOGGER.LogWarning(
                        "The binding has been detached from its target. i_frameworkElement={0}, i_dependencyProperty={1}",
                        i_frameworkElement,
                        i_dependencyProperty.Name);
                }
            }
        }

        /// <summary>
        /// Refreshes the default view of the collection so its filter and sort run again, but only
        /// for views that support filtering.
        /// </summary>
        internal static void RefreshCollectionView(System.Collections.IEnumerable i_source)
        {
            ICollectionView view = CollectionViewSource.GetDefaultView(i_source);
            if (view != null)
            {
                if (view.CanFilter)
                {
                    view.Refresh();
                }
            }
        }

        /// <summary>
        /// Lets the caller change filter or sort settings on the default view in one batch. A null
        /// callback, no view, or a view without filtering skips the call.
        /// </summary>
        internal static void FetchCollectionView(System.Collections.IEnumerable i_source, Action<ICollectionView> i_fetched)
        {
            if (i_fetched != null)
            {
                ICollectionView view = CollectionViewSource.GetDefaultView(i_source);
                if (view != null)
                {
                    if (view.CanFilter)
                    {
                        // DeferRefresh holds back re-evaluation until the using block ends.
                        // Several changes in the callback then cause only one refresh.
                        using (view.DeferRefresh())
                        {
                            i_fetched.Invoke(view);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the logical display rectangle around a page, with room for margins, scaled by the
        /// zoom. The caller must pass a non-zero scale, because it is used as a divisor.
        /// </summary>
        internal static Rect GetMaxDisplayPageRect(double i_scale, double i_pageWidth, double i_pageHeight,
                                                  Rect i_stickyNotePageBounds, Rect i_manuscriptPageBounds)
        {
            // The length before scaling is 0x1000 - 0x1C0 = 3648, and the cap is 19200 - 1 =
            // 19199. At scale 1.0 the length is 3648. At scale 0.1 it would be 36480, so the cap
            // gives 19199.
            const double DefaultLength = 1;
            const double DefaultMaxVisibleLength = 19200.0;

            //余剰領域（短辺１００％縮小時）
            double dMaxLogicalDisplayLength = 0x1000 - 0x1C0;

            //任意ズーム率で最大論理座標で表示可能な領域（余剰領域分追加）
            double dMaxImageLogicalDisplayLength = dMaxLogicalDisplayLength * (1.0 / i_scale);

            //最大描画可能値を超えていた場合は最大描画可能値を利用
            double dMinImageLogicalDisplayLength = Math.Min(dMaxImageLogicalDisplayLength, DefaultMaxVisibleLength - DefaultLength);

            //画像を最大論理座標で表示した場合の表示可能余白
            double dMaxImageMarginWidth = Math.Floor(dMinImageLogicalDisplayLength - i_pageWidth);
            // Margin equals the capped length minus the page size, rounded down. For example, a
            // 600x800 page at scale 1.0 gives margins 3048 and 2848 and the rectangle (-3048,
            // -2848, 6696, 6496).
            double dMaxImageMarginHeight = Math.Floor(dMinImageLogicalDisplayLength - i_pageHeight);

            double dHMarginToTranslateTo = dMaxImageMarginWidth;
            double dVMarginToTranslateTo = dMaxImageMarginHeight;
            double dRightMargin = dMaxImageMarginWidth;
            double dBottomMargin = dMaxImageMarginHeight;

            //付箋がある場合は付箋座標にあわせた座標を取得
            if (i_stickyNotePageBounds != Rect.Empty && i_manuscriptPageBounds != Rect.Empty)
            {
                // Offsets measure how far the sticky-note bounds reach past the manuscript page on
                // each side. Both rectangles must be non-empty for this adjustment.
                double dLeftMarginOffset = i_manuscriptPageBounds.Left - i_stickyNotePageBounds.Left;
                double dTopMarginOffset = i_manuscriptPageBounds.Top - i_stickyNotePageBounds.Top;
                double dRightMarginOffset = i_stickyNotePageBounds.Right - i_manuscriptPageBounds.Right;
                double dBottomMarginOffset = i_stickyNotePageBounds.Bottom - i_manuscriptPageBounds.Bottom;

                // The margin on one side is reduced by the overhang on the opposite side: the
                // right overhang shrinks the left margin. For example, manuscript (0,0,600,800)
                // and sticky notes (-50,0,700,800) cut both horizontal margins from 3048 to 2998.
                dHMarginToTranslateTo = dHMarginToTranslateTo - dRightMarginOffset;
                dVMarginToTranslateTo = dVMarginToTranslateTo - dBottomMarginOffset;

                dRightMargin = dRightMargin - dLeftMarginOffset;
                dBottomMargin = dBottomMargin - dTopMarginOffset;
            }

            //アプリケーション制御上に設定するLogicalRectDisplayArea
            return new Rect(
                -dHMarginToTranslateTo,
                -dVMarginToTranslateTo,
                i_pageWidth + dHMarginToTranslateTo + dRightMargin,
                i_pageHeight + dVMarginToTranslateTo + dBottomMargin);

        }

        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 画像ファイルが対応拡張子か判定を行う
        /// </summary>
        /// <param name="i_sourceFileInfo">画像ファイルのファイル情報</param>
        /// <returns>画像ファイルが対応拡張子か</returns>
        private static bool isSupportImageExtensionFile(FileInfo i_sourceFileInfo)
        {
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(
                    "CDtAnnotationUIUtilityisSupportImageExtensionFile",
                    "Argument1 = {0}", i_sourceFileInfo);

                // FileInfo.Extension includes the leading dot, and a file with no extension gives
                // an empty string. A match therefore needs a list entry in the same dotted form.
                string targetExtension = i_sourceFileInfo.Extension.ToUpperInvariant();
                foreach (string extension in CDtCodecInfo.GetExtentions())
                {
                    // The comparison ignores case, so upper-casing first does not change the
                    // outcome. The loop stops at the first match, and an empty extension list
                    // gives false.
                    result = String.Equals(targetExtension, extension, StringComparison.OrdinalIgnoreCase);
                    if (result)
                    {
                        break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(
                    "CDtAnnotationUIUtilityisSupportImageExtensionFile",
                    "Return = {0}", result);
            }

            return result;
        }
        #endregion
    }
}
