/*
 * Part of the binder file converter. It declares the conversion kinds and the delegate signatures
 * for converting at book, chapter and logical-page level, and adds two helpers. canReadFile probes
 * a binder file by opening and at once closing it. It turns each exception type into a
 * DtOpenIwdResult instead of throwing, so callers can branch on the outcome. setAnnotationFontInfo
 * reads the converter's m_iwdUnSupportedInformation state and copies the distinct font names of
 * its CDtRoundedIwdAnnotationInfo entries into the conversion information passed in.
 */
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert.Abstract;
using Selnevel.elroVo.DocumentModel.Common.Import;
using Selnevel.elroVo.DocumentModel.Common.OutputSettings;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.EDoc;
using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Convert
{
    using CDtAttributeInformation = Selnevel.elroVo.Binder.Convert.IwdConvert.CDtAttributeInformation;
    /// <summary>
    /// 結合ファイルコンバータクラス
    /// </summary>
    public partial class CDtIwdConverter
    {
        /// <summary>
        /// 変換別種類
        /// </summary>
        private enum DtConvertType
        {
            /// <summary>
            /// なし
            /// </summary>
            None = 0,
            /// <summary>
            /// 簡易変換
            /// </summary>
            Simple = 1,
            /// <summary>
            /// 変換実施
            /// </summary>
            Change = 2,
            /// <summary>
            /// 未サポート
            /// </summary>
            UnSupported = 3
        }

        /// <summary>
        /// 結合ファイル/原稿梱包/部単位原稿梱包(TOC)を変換する メソッドのデリゲートです。
        /// </summary>
        /// <param name="i_iwdAttributeInformation">結合ファイル属性取得オブジェクト</param>
        /// <param name="i_iwdInformationAccessor">結合ファイルアクセサ</param>
        private delegate void changeConvertBookMethod(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor);

        /// <summary>
        /// 部単位原稿梱包を変換する メソッドのデリゲートです。
        /// </summary>
        /// <param name="i_iwdAttributeInformation">結合ファイル属性取得オブジェクト</param>
        /// <param name="i_iwdInformationAccessor">結合ファイルアクセサ</param>
        /// <param name="i_chapterNumber">部番号</param>
        private delegate void changeConvertChapterMethod(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor, int i_chapterNumber);

        /// <summary>
        /// ページ単位原稿梱包を変換する メソッドのデリゲートです。
        /// </summary>
        /// <param name="i_iwdAttributeInformation">結合ファイル属性取得オブジェクト</param>
        /// <param name="i_iwdInformationAccessor">結合ファイルアクセサ</param>
        /// <param name="i_chapterNumber">部番号</param>
        /// <param name="i_logPageNumber">ページ番号</param>
        private delegate void changeConvertLogPageMethod(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor, int i_chapterNumber, int i_logPageNumber);

        /// <summary>
        /// 結合ファイルの読込み可能の判定
        /// </summary>
        /// <param name="i_iwdFilePath">結合ファイルパス</param>
        /// <returns>ファイルオープン結果</returns>
        private static DtOpenIwdResult canReadFile(string i_iwdFilePath)
        {
            // Stays Success only when the open below completes; each catch overwrites it with a
            // specific failure.
            DtOpenIwdResult result = DtOpenIwdResult.Success;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_iwdFilePath);

                // The stream is disposed straight away and no content is read. Only the ability to
                // open the file for reading is tested, not whether its contents are a valid binder
                // file.
                using (var fs = File.OpenRead(i_iwdFilePath))
                {
                }
            }
            catch (UnauthorizedAccessException uae)
            {
                CDtDefines.LOGGER.LogErrorException(uae);
                // UnauthorizedAccessException does not derive from IOException, so it gets its own
                // result. File.OpenRead raises it for missing permission and also for a path that
                // names a directory.
                result = DtOpenIwdResult.NotPermited;
            }
            catch (FileNotFoundException fnfe)
            {
                CDtDefines.LOGGER.LogErrorException(fnfe);
                // FileNotFoundException derives from IOException, so this catch must stay above
                // the IOException one. Otherwise missing files would be reported as IOError.
                result = DtOpenIwdResult.FileIsNotExist;
            }
            catch (IOException ioe)
            {
                CDtDefines.LOGGER.LogErrorException(ioe);
                // Other I/O failures end here, for example a DirectoryNotFoundException or a file
                // held open by another process.
                result = DtOpenIwdResult.IOError;
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                // Anything else becomes Invalid, for example the ArgumentException raised for an
                // empty or malformed path, or ArgumentNullException for null.
                result = DtOpenIwdResult.Invalid;
            }
            finally
            {
                // Logs the final result on every path, including failures that were turned into a
                // return value instead of thrown.
                CDtDefines.LOGGER.LogLocalFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }

            return result;
        }

        /// <summary>
        /// 結合ファイル変換情報にフォント情報を設定する
        /// </summary>
        /// <param name="i_iwdConvertInformation">結合ファイル変換情報</param>
        private void setAnnotationFontInfo(CDtIwdConvertInformation i_iwdConvertInformation)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", "CDtIwdConvertInformation");

                // Both the annotation conversion result and its RoundedAnnotationList must exist.
                // Otherwise LostAnnotationStringVerticalFontName is left exactly as it was before
                // the call.
                if ((m_iwdUnSupportedInformation.AnnotationConvertResult != null) &&
                    (m_iwdUnSupportedInformation.AnnotationConvertResult.RoundedAnnotationList != null))
                {
                    // A fresh list replaces any earlier one, so calling this twice does not pile
                    // up names from both calls.
                    i_iwdConvertInformation.LostAnnotationStringVerticalFontName = new List<string>();
                    foreach (IList<CDtRoundedIwdAnnotationInfo> annotationInfoList in m_iwdUnSupportedInformation.AnnotationConvertResult.RoundedAnnotationList.Values)
                    {
                        foreach (CDtRoundedIwdAnnotationInfo annotationInfo in annotationInfoList)
                        {
                            // Entries with a null or empty font name add nothing.
                            if (!string.IsNullOrEmpty(annotationInfo.FontName))
                            {
                                // The Contains check keeps the list free of duplicates and in
                                // first-seen order. For font names A, B, A and an empty name
                                // across the lists, the result is A, B.
                                if (!i_iwdConvertInformation.LostAnnotationStringVerticalFontName.Contains(annotationInfo.FontName))
                                {
                                    i_iwdConvertInformation.LostAnnotationStringVerticalFontName.Add(annotationInfo.FontName);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);

                // Rethrows the original exception after logging, so callers see the failure
                // unchanged.
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
}
