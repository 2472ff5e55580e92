/*
 * Gathers the extended information shown for a file or folder: header properties from the IWZ
 * property file that belongs to it, an IWE thumbnail set when thumbnails are allowed, and for PDF
 * files annotation data and thumbnails obtained through CDtExtendedRequestManager and merged in.
 * getIwzPropertiesSub pops each known property key out of the dictionary so that whatever remains
 * becomes the user index list, which makes the order and conditions of the pop calls significant.
 * The resulting State tells callers whether the work completed, should be retried or must not be
 * retried, and mergePdf reconciles the IWZ and PDF states.
 */
namespace Selnevel.elroVo.DMS.DBManager.Utility
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using Selnevel.elroVo.DMS.DBManager.Utility.Ipc;
    using Selnevel.elroVo.DMS.Utility;
    using Selnevel.elroVo.DMS.Utility.IwzToolkit;
    using Selnevel.elroVo.DocumentModel.Common.Thumbnail;

    /// <summary>
    /// elroVo Document Exploreからコールされるユーティリティクラス
    /// </summary>
    public static class CDtIwzUtility
    {
        /// <summary>
        /// ロガーの参照を取得
        /// </summary>
        private static CDtDbmLogging s_log = CDtDbmLogging.GetInstance();

        /// <summary>
        /// ファイルの拡張属性の取得
        /// </summary>
        /// <param name="i_arg">拡張属性の取得対象 (パス、拡張子、作成日時、更新日時、ファイルサイズ、優先度フラグ)</param>
        /// <returns> ファイルの拡張属性オブジェクト </returns>
        public static CDtExtendedInfo GetExtended(
            CDtExtendedInfoContainer i_arg)
        {
            if (i_arg == null)
            {
                return null;
            }

            string path         = i_arg.Path;
            string extension    = i_arg.Extension;
            bool? isThumbnailCache = i_arg.IsThumbnailCache;

            CDtDbmLogging.LogFunctionStart(
                "Path={0}, IsThumbnailCache={1}",
                path,
                isThumbnailCache);
         
            // The IWZ read runs for every extension; the PDF step below only adds to its result.
            CDtExtendedInfo iwz = GetIwzProperties(path, extension, isThumbnailCache);
            if (iwz == null)
            {
                return null;
            }

            try
            {
                // The extension is compared without a dot and ignoring case, so "PDF" and "pdf"
                // both take this branch.
                if (string.Compare("pdf", extension, StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    CDtIpcExtendedInfoArgument annotationTarget =
                        new CDtIpcExtendedInfoArgument(
                            i_arg.Path,
                            i_arg.Created,
                            i_arg.Modified,
                            i_arg.FileSize);

                    CDtExtendedInfo pdf = null;
                    using (CDtExtendedInfoContainer req = new CDtExtendedInfoContainer(annotationTarget, i_arg.IsFirstPriority))
                    {
                        s_log.LogComment(
                            10,
                            "IwzUtility GetExtended-Annotation Begin. target:{0}",
                            annotationTarget.Path);

                        // An unset cache flag is sent as true, matching getIwzPropertiesSub, which
                        // also treats null as allowing thumbnails.
                        if (isThumbnailCache.HasValue)
                        {
                            req.IsThumbnailCache = isThumbnailCache;
                        }
                        else
                        {
                            req.IsThumbnailCache = true;
                        }

                        pdf = CDtExtendedRequestManager.GetAnnotationExtended(req);

                        s_log.LogComment(
                            10,
                            "IzwUtility GetExtended-Annotation End. target:{0}",
                            annotationTarget.Path);
                    }

                    // A missing PDF result discards the IWZ result too: the caller gets null
                    // rather than partial data.
                    if (pdf == null)
                    {
                        return null;
                    }

                    mergePdf(iwz, pdf);
                }
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd("Path={0},Result={1}", path, iwz.ToString());
            }

            return iwz;
        }
        
        /// <summary>
        /// GetIwzPropertiesメソッドのサブメソッド
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="fileExtension">拡張子</param>
        /// <param name="isThumbnailCache">サムネイルキャッシュ有無</param>
        /// <returns>拡張プロパティ</returns>
        private static CDtExtendedInfo getIwzPropertiesSub(string path, string fileExtension, bool? isThumbnailCache)
        {
            // A blank or whitespace extension marks a folder: ("C:\docs", "") reads
            // C:\docs\dt.iwn, while ("C:\docs\a.iwe", "iwe") reads C:\docs\a.iwe.iwx.
            bool isFile = (string.IsNullOrWhiteSpace(fileExtension)) ? false : true;

            CDtExtendedInfo info = new CDtExtendedInfo();

            try
            {
                // NoRetry is the starting state; the branches below overwrite it, and any
                // exception turns it into ExtendedRetry.
                info.State = DtExtendedInfoState.ExtendedNoRetry;

                Dictionary<string, CDtIwzProperty> props = null;

                if (isFile)
                {
                    props = CDtIwzPropertiesReader.ReadFileProperties(path);
                }
                else
                {
                    props = CDtIwzPropertiesReader.ReadFolderProperties(path);
                }

                if (props != null && props.Count != 0)
                {
                    if (isFile)
                    {
                        // The as cast gives null when the key is missing, the conversion fails, or
                        // the converted value is of any other type such as int.
                        info.TotalPages = popConvertValue(props, "Selnevel.elroVo.TotalPages") as long?;

                        // アノテーション情報
                        info.HasAnnotation = popConvertValue(props, "Selnevel.elroVo.HasAnnotation") as bool?;
                        // Annotation keys are popped only when HasAnnotation is true; otherwise
                        // they stay in props and end up among the user indexes, and the memo keys
                        // follow the same rule.
                        if (info.HasAnnotation.HasValue)
                        {
                            if (info.HasAnnotation.Value)
                            {
                                info.SetTexts(popAnnotationValue(props));
                            }
                        }

                        // メモ
                        info.HasMemo = popConvertValue(props, "Selnevel.elroVo.HasMemo") as bool?;
                        if (info.HasMemo.HasValue)
                        {
                            if (info.HasMemo.Value)
                            {
                                info.Memo = popValue(props, "Selnevel.elroVo.Memo");
                                info.MemoColor = popValue(props, "Selnevel.elroVo.MemoColor");
                            }
                        }

                        info.ConvertCategory1 = popValue(props, "Selnevel.elroVo.ConvertCategory1");
                        info.ConvertCategory2 = popValue(props, "Selnevel.elroVo.ConvertCategory2");
                        info.ConvertCategory3 = popValue(props, "Selnevel.elroVo.ConvertCategory3");
                        info.ConvertTag = popValue(props, "Selnevel.elroVo.ConvertTag");
                        info.ConvertAuthor = popValue(props, "Selnevel.elroVo.ConvertAuthor");
                        info.ConvertComment = popValue(props, "Selnevel.elroVo.ConvertComment");

                        // ユーザインデックス項目
                        CDtIwzProperty[] userIndexes = new CDtIwzProperty[props.Values.Count];
                        // Every recognised key has been removed by now, so the copy holds only the
                        // leftover properties, in the dictionary's enumeration order.
                        props.Values.CopyTo(userIndexes, 0);
                        info.SetUserIndexes(userIndexes);
                    }
                    else
                    {
                        info.FolderColor = popValue(props, "Selnevel.elroVo.FolderColor");
                    }
                }

                // サムネイル情報
                CDtPDFThumbnailSet tbSet = null;
                // Thumbnails are used when the cache flag is null or true; false leads to the
                // ThumbnailDelete state below.
                bool useIwzThumbnail = (!isThumbnailCache.HasValue || isThumbnailCache.Value);

                // IWE thumbnails are produced only for files whose extension is iwe, in any case.
                if (isFile && "iwe".Equals(fileExtension, StringComparison.CurrentCultureIgnoreCase) && useIwzThumbnail)
                {
                    try
                    {
                        tbSet = getIweThumbnailSet(path);
                    }
                    catch (Exception e)
                    {
                        // A thumbnail failure is logged and swallowed, so properties already read
                        // still count and the state then depends on props alone.
                        s_log.LogErrorException(e);
                    }

                    if (tbSet != null)
                    {
                        CDtAnnotationUtility.SetThumbnails(tbSet, info);
                    }
                }

                if (!useIwzThumbnail)
                {
                    s_log.LogComment(10, "can not get thumbnail. target:{0}", isThumbnailCache);
                    // With thumbnails disallowed the state is ThumbnailDelete plus
                    // ExtendedCompleted, whatever props held.
                    info.State = DtExtendedInfoState.ThumbnailDelete | DtExtendedInfoState.ExtendedCompleted;
                }
                else
                {
                    // NoRetry only when no property file existed and no thumbnail was made; a
                    // property file that exists but has no values still counts as completed.
                    if (props == null && tbSet == null)
                    {
                        info.State = DtExtendedInfoState.ExtendedNoRetry;
                    }
                    else
                    {
                        info.State = DtExtendedInfoState.ExtendedCompleted;
                    }
                }
            }
            catch (Exception e)
            {
                s_log.LogErrorException(e);
                // Any exception, a parse failure included, yields the partly filled info marked
                // ExtendedRetry instead of propagating to the caller.
                info.State = DtExtendedInfoState.ExtendedRetry;
            }

            return info;
        }

        /// <summary>
        /// ファイルとフォルダの拡張プロパティ取得
        /// </summary>
        /// <param name="path"> ファイルパス </param>
        /// <param name="fileExtension"> 拡張子 </param>
        /// <returns> 拡張プロパティ </returns>
        public static CDtExtendedInfo GetIwzProperties(string path, string fileExtension)
        {
            CDtDbmLogging.LogFunctionStart("Path={0}", path);
            CDtExtendedInfo info = null;
            try
            {
                // This overload passes a null cache flag, which getIwzPropertiesSub treats like
                // true.
                info = getIwzPropertiesSub(path, fileExtension, null);
                return info;
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(
                    "Path={0}, Result={1}", path, (info == null ? "null" : info.ToString()));
                
                // .NET FrameWork 4.0 リソースリークの回避としてGCを含める
                System.GC.Collect();
                // Every call, a failing one included, forces a full collection and then waits 10
                // ms, so bulk use pays that cost per item.
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// ファイルとフォルダの拡張プロパティ取得
        /// </summary>
        /// <param name="path"> ファイルパス </param>
        /// <param name="fileExtension"> 拡張子 </param>
        /// <param name="isThumbnailCache">サムネイルキャッシュ有無</param>
        /// <returns> 拡張プロパティ </returns>
        public static CDtExtendedInfo GetIwzProperties(string path, string fileExtension, bool? isThumbnailCache)
        {
            CDtDbmLogging.LogFunctionStart("Path={0}", path);
            CDtExtendedInfo info = null;
            try
            {
                info = getIwzPropertiesSub(path, fileExtension, isThumbnailCache);
                return info;
            }
            finally
            {
                CDtDbmLogging.LogFunctionEnd(
                    "Path={0}, Result={1}", path, (info == null ? "null" : info.ToString()));

                // .NET FrameWork 4.0 リソースリークの回避としてGCを含める
                System.GC.Collect();
                // Same collection and 10 ms pause as the two-argument overload.
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>
        /// IWEファイルを表示するサムネイルの集合を返します。
        /// </summary>
        /// <param name="path">IWEファイルのパス</param>
        /// <returns>IWEファイルを表示するサムネイルの集合</returns>
        private static CDtPDFThumbnailSet getIweThumbnailSet(string path)
        {
            string className = CDtDbmLogging.GetClassMethodName();
            s_log.LogLocalFunctionStart(
                className,
                "Path={0}, Thread Apartment={1}",
                path,
                Thread.CurrentThread.GetApartmentState());

            try
            {
                CDtPDFThumbnailSet result = null;
                using (CDtIweThumbnailCreator creator = new CDtIweThumbnailCreator())
                {
                    // Only the target page's thumbnails are requested, and the creator is disposed
                    // when the using block ends, after the result has been taken.
                    result = creator.GetIweThumbnailSet(path, DtThumbnailSetType.eThumbnails_TargetPageOnly);
                }

                return result;
            }
            finally
            {
                s_log.LogLocalFunctionEnd(className, "Path={0} ", path);
            }
        }

        /// <summary>
        /// アノテーション値を "Selnevel.elroVo.AnnotationXX" 形式の string 配列に値を再編成して返却する
        /// </summary>
        /// <param name="props">プロパティ</param>
        /// <returns>アノテーション値。無い場合は NULL</returns>
        private static string[] popAnnotationValue(Dictionary<string, CDtIwzProperty> props)
        {
            // 副作用が発生するため、戻り値を使わない場合でもそのままにしておく
            List<string> result = new List<string>();
            // Keys run Annotation1, Annotation2 and so on up to Annotation100 and stop at the
            // first gap: keys 1, 2 and 4 give two texts and leave Annotation4 in props as a user
            // index.
            for (int i = 1; i <= 100; i++)
            {
                string pkey = "Selnevel.elroVo.Annotation" + i;
                string pval = popValue(props, pkey);
                if (pval == null)
                {
                    break;
                }

                result.Add(pval);
            }

            if (result.Count == 0)
            {
                return null;
            }

            return result.ToArray();
        }

        /// <summary>
        /// Dictionary から値を取り出し、そのキーの値を削除した値を返却する
        /// </summary>
        /// <param name="props">プロパティ</param>
        /// <param name="key">キー</param>
        /// <returns>値。無い場合は NULL</returns>
        private static string popValue(Dictionary<string, CDtIwzProperty> props, string key)
        {
            CDtIwzProperty valWk;
            if (props.TryGetValue(key, out valWk))
            {
                // Removing the key is the side effect callers depend on: a popped key no longer
                // shows up in the user index list.
                props.Remove(key);
                return valWk.Value;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Dictionary から値を取り出し、そのキーの値を削除してConvertValueメソッドを利用して
        /// 値を.NETフレームワーク型に変換した値を返します
        /// </summary>
        /// <param name="props">プロパティ</param>
        /// <param name="key">キー</param>
        /// <returns>変換した値。無い場合は NULL</returns>
        private static object popConvertValue(Dictionary<string, CDtIwzProperty> props, string key)
        {
            CDtIwzProperty valWk;
            if (props.TryGetValue(key, out valWk))
            {
                // The key is removed even when conversion gives null, so an unconvertible value is
                // neither returned nor kept as a user index.
                props.Remove(key);
                return convertValue(valWk.TypeName, valWk.Value);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 文字列を .NET フレームワークで使用できる型に変換する
        /// </summary>
        /// <param name="type">型名</param>
        /// <param name="value">値</param>
        /// <returns>変換した値</returns>
        private static object convertValue(string type, string value)
        {
            Type storageType = CDtCommonFunctions.GetTypeFromTypeName(type);
            object result = null;

            // When no type is found for the name the value is not converted and null comes back
            // instead of an exception.
            if (storageType != null)
            {
                result = CDtItemPropertyXmlConvertBase.ConvertStringToItemPropertyValue(value, storageType);
            }

            return result;
        }

        /// <summary>
        /// PDFの情報をIWZの情報にマージ
        /// </summary>
        /// <param name="iwzExt">IWZの拡張情報</param>
        /// <param name="pdfExt">PDFの拡張情報</param>
        private static void mergePdf(CDtExtendedInfo iwzExt, CDtExtendedInfo pdfExt)
        {
            if (iwzExt == null)
            {
                return;
            }

            if (pdfExt == null)
            {
                return;
            }
            
            // PDF thumbnails always replace the IWZ ones, even when the PDF side has none.
            iwzExt.SetThumbnailL(pdfExt.GetThumbnailL());
            iwzExt.SetThumbnailM(pdfExt.GetThumbnailM());
            iwzExt.SetThumbnailS(pdfExt.GetThumbnailS());

            // When the IWZ read did not complete, the PDF values replace annotation flag, texts
            // and page count outright; otherwise only the values the IWZ side lacks are filled in.
            if (iwzExt.State.HasFlag(DtExtendedInfoState.NotProcessed) ||
                iwzExt.State.HasFlag(DtExtendedInfoState.ExtendedNoRetry) ||
                iwzExt.State.HasFlag(DtExtendedInfoState.ExtendedRetry))
            {
                //マージ情報がなくて、マージする情報で置き換える
                iwzExt.HasAnnotation = pdfExt.HasAnnotation;
                iwzExt.SetTexts(pdfExt.GetTexts());
                iwzExt.TotalPages = pdfExt.TotalPages;
            }
            else
            {
                // 取れていないものを入れる
                if (iwzExt.HasAnnotation == null)
                {
                    iwzExt.HasAnnotation = pdfExt.HasAnnotation;
                }

                // An empty texts array counts as missing, the same as null.
                if (iwzExt.GetTexts() == null || iwzExt.GetTexts().Length == 0)
                {
                    iwzExt.SetTexts(pdfExt.GetTexts());
                }

                if (iwzExt.TotalPages == null)
                {
                    iwzExt.TotalPages = pdfExt.TotalPages;
                }
            }

            // The PDF state wins unless the IWZ side completed and the PDF side did not: IWZ
            // ExtendedCompleted with PDF ExtendedRetry keeps ExtendedCompleted, while IWZ
            // ExtendedNoRetry with PDF ExtendedRetry becomes ExtendedRetry.
            if (pdfExt.State.HasFlag(DtExtendedInfoState.ExtendedCompleted) ||
                (iwzExt.State.HasFlag(DtExtendedInfoState.ExtendedCompleted) == false))
            {
                iwzExt.State = pdfExt.State;
            }
        }
    }
}
