/*
 * Converts one page of D&T annotation objects into PDF annotations through the PDF model given to
 * the constructor. ConvertIweAnnotation creates a temporary folder and converts each annotation
 * with one shared CDtToAnnotationInfo. It passes bitmap stamp results to the model's
 * ReplaceSupportedImageFile with that folder, then hands each result to createAnnotation.
 * createAnnotation adds the annotation with two error callbacks that set m_isCheckErrorContinue,
 * turns a set flag into a rounding record, and clears it. Records that gain a type are collected
 * into the result, and the temporary folder is removed when the page is done.
 */
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.elroVo.Common.DMImageLib;
using Selnevel.elroVo.DocumentModel.Common.AnnotationConvert;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter.Internal;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter
{
    /// <summary>
    /// PDFにD&Tの注釈情報(.ID4.iwe)を変換するコンバータクラス。
    /// </summary>
    public class CDtIweAnnotationConverter
    {
        #region Fields

        /// <summary>
        /// PDFドキュメントモデル
        /// </summary>
        private CDtPDFModel m_pdfModel;

        /// <summary>
        /// 注釈の変換を途中で止めずに続行するフラグ（作業継続のためにエラーハンドラからの設定される。）
        /// </summary>
        private bool m_isCheckErrorContinue;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// このクラスを直接インスタンス化することはできない。
        /// </summary>
        private CDtIweAnnotationConverter()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_pdfModel">PDFモデル</param>
        public CDtIweAnnotationConverter(CDtPDFModel i_pdfModel)
        {
            // The parameterless constructor is private, so outside code must come through here;
            // this check rejects a null model.
            if (null == i_pdfModel)
            {
                ArgumentNullException l_ex = new ArgumentNullException("i_pdfModel");
                CDtDefines.LOGGER.LogErrorException(l_ex);
                throw l_ex;
            }

            this.m_pdfModel = i_pdfModel;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// D&Tの注釈情報を、PDF注釈領域に変換する。
        /// </summary>
        /// <param name="i_dmAnnotationList">D&T文書の注釈情報１ページ分</param>
        /// <param name="i_pageNumber">対象とするページ番号（０始まり）</param>
        /// <param name="i_authorName">作者名として設定する文字列</param>
        /// <returns>変換された注釈に付加する情報</returns>
        [CLSCompliant(false)]
        public CDtIweAnnotationConvertResult ConvertIweAnnotation(IList<CDtDMAnnotation> i_dmAnnotationList, int i_pageNumber, string i_authorName)
        {
            CDtIweAnnotationConvertResult l_result = new CDtIweAnnotationConvertResult();
            CDtToAnnotationInfo l_toAnnotationInfo = null;

            //l_directoryPath配下のフォルダ・ファイルは変換終了後に削除する。
            string l_directoryPath = CDtDataConvertCommon.MakeTemporaryFolder();

            // The temporary folder is created before this try, so argument failures below still
            // reach the finally block that deletes it.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart("CDtIweAnnotationConverter.ConvertIweAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_dmAnnotationList, i_pageNumber, i_authorName);

                if (null == i_dmAnnotationList)
                {
                    ArgumentNullException l_ex = new ArgumentNullException("i_dmAnnotationList");
                    CDtDefines.LOGGER.LogErrorException(l_ex);
                    throw l_ex;
                }
                if (null == i_authorName)
                {
                    ArgumentNullException l_ex = new ArgumentNullException("i_authorName");
                    CDtDefines.LOGGER.LogErrorException(l_ex);
                    throw l_ex;
                }

                List<CDtRoundedIweAnnotationInfo> l_roundedInfo = new List<CDtRoundedIweAnnotationInfo>();
                // One instance serves the whole page. Text resources are requested for each text
                // annotation and released once in the finally block.
                l_toAnnotationInfo = new CDtToAnnotationInfo();

                foreach (CDtDMAnnotation l_dmAnnotation in i_dmAnnotationList)
                {
                    // Each annotation is handled on its own. OutOfMemoryException and a
                    // CIwAPIException with DalviniaErrorInvalidArgument stop the page;
                    // createAnnotation turns CPDFL allocation failures into the former. Any other
                    // exception is logged and the loop moves to the next annotation, leaving that
                    // record out of the report.
                    try
                    {
                        CDtRoundedIweAnnotationInfo l_roundInfo = new CDtRoundedIweAnnotationInfo();

                        if (isTextAnnotation(l_dmAnnotation.Kind))
                        {
                            //テキスト変換の場合はここでフォント情報を取得しておく。
                            l_toAnnotationInfo.PrepareConvertTextAnnotation(CDtToAnnotationInfo.DtConvertAnnotationKind.Iwe);
                        }

                        // The converter receives the rounding record and the temporary folder, and
                        // may set the record's type during conversion.
                        CDtAbstractAnnotationInfo l_abstractAnnotationInfo = l_toAnnotationInfo.DivideCallIweAnnotationConvertMethod(l_dmAnnotation, l_roundInfo, l_directoryPath);

                        // The stamp info and folder go to the model before the add. The folder is
                        // not deleted until the finally block, after every annotation on the page
                        // has been processed.
                        if (l_dmAnnotation.Kind == DtDMAnnotationKinds.BitmapStamp)
                        {
                            CDtStampAnnotationInfo l_info = l_abstractAnnotationInfo as CDtStampAnnotationInfo;
                            if (null != l_info)
                            {
                                this.m_pdfModel.GetPdfCommonIF().ReplaceSupportedImageFile(l_info, l_directoryPath);
                            }
                        }
                        // A null conversion result skips the add, but the record is still checked
                        // below in case the converter gave it a type.
                        if (null != l_abstractAnnotationInfo)
                        {
                            l_abstractAnnotationInfo.Author = i_authorName;
                            l_abstractAnnotationInfo.PageNumber = i_pageNumber;
                            this.createAnnotation(l_abstractAnnotationInfo, l_dmAnnotation.Kind, l_roundInfo);
                        }

                        // Reporting here depends on AnnotaionType, which createAnnotation sets
                        // whenever either error callback fired.
                        if (DtRoundedIweAnnotaionType.None != l_roundInfo.AnnotaionType)
                        {
                            l_roundedInfo.Add(l_roundInfo);
                        }
                    }
                    catch (OutOfMemoryException l_ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(l_ex);
                        throw;
                    }
                    catch (CIwAPIException l_ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(l_ex);
                        if (IwErrorCode.DalviniaErrorInvalidArgument == l_ex.ErrorCode)
                        {
                            throw;
                        }
                    }
                    catch (Exception l_ex)
                    {
                        CDtDefines.LOGGER.LogErrorException(l_ex);
                    }
                }

                // Only a page with reportable records is added to the result, keyed by the
                // caller's page number.
                if (0 < l_roundedInfo.Count)
                {
                    l_result.AddRoundedInfoList(i_pageNumber, l_roundedInfo);
                }
            }
            finally
            {
                //テキスト注釈後始末
                if (null != l_toAnnotationInfo)
                {
                    try
                    {
                        l_toAnnotationInfo.DisposeConvertTextAnnotation();
                    }
                    catch (Exception)
                    {
                        //失敗は知らない。
                    }
                    l_toAnnotationInfo.Dispose();
                    l_toAnnotationInfo = null;
                }

                //CPDFLで取り込むタイミングでテンポラリファイルを削除しておく。
                //こうしておけば、作業ごとにテンポラリファイルが残ることがなくなる。
                string l_deleteFolder = Path.GetDirectoryName(l_directoryPath);
                // GetDirectoryName gives the parent of the path MakeTemporaryFolder returned, and
                // that whole tree is deleted recursively. An exception thrown by Delete inside
                // this finally block would replace any exception already leaving the method.
                if (Directory.Exists(l_deleteFolder))
                {
                    Directory.Delete(l_deleteFolder, true);
                }

                CDtDefines.LOGGER.LogFunctionEnd("CDtIweAnnotationConverter.ConvertIweAnnotation", "Return = {0}", l_result);
            }
            return l_result;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// PDFに注釈情報を追加する
        /// </summary>
        /// <param name="i_abstractAnnotationInfo">アノテーション情報</param>
        /// <param name="i_dmAnnotationKind">D&T文書のアノテーションの種類</param>
        /// <param name="io_roundInfo">端数情報の格納先</param>
        private void createAnnotation(CDtAbstractAnnotationInfo i_abstractAnnotationInfo, DtDMAnnotationKinds i_dmAnnotationKind, CDtRoundedIweAnnotationInfo io_roundInfo)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIweAnnotationConverter.createAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_abstractAnnotationInfo, i_dmAnnotationKind, io_roundInfo);

                // Both callbacks only set m_isCheckErrorContinue and return true, so a text or
                // image problem does not abort the add.
                try
                {
                    this.m_pdfModel.GetPdfAnnotationIF().CreateWithoutUndoCache(i_abstractAnnotationInfo, convertIweAnnotationTextExceptionHandler, convertIweAnnotationImageExceptionHandler);
                }
                catch (CIwAPIException l_ex)
                {
                    // Allocation failures become OutOfMemoryException so the caller's dedicated
                    // catch rethrows them, and invalid arguments are rethrown as they are. Any
                    // other CIwAPIException is logged and ignored, and the flag check below still
                    // runs.
                    if (IwErrorCode.DalviniaErrorMemoryAllocationFailed == l_ex.ErrorCode)
                    {
                        throw new OutOfMemoryException("CPDFLでメモリ不足が発生しました", l_ex);
                    }
                    else if (IwErrorCode.DalviniaErrorInvalidArgument == l_ex.ErrorCode)
                    {
                        CDtDefines.LOGGER.LogErrorException(l_ex);
                        throw;
                    }
                    else
                    {
                        CDtDefines.LOGGER.LogErrorException(l_ex);

                        // 注釈の追加時にファイルの指定に不備がある場合でも処理を継続させるため、例外をスローしない
                    }
                }

                // Either callback sets the same flag, so in both cases the kind is recorded and
                // RoundedSettings becomes RoundededFont. A kind outside the five listed keeps its
                // AnnotaionType. Clearing the flag stops the next annotation on this instance from
                // inheriting it.
                if (this.m_isCheckErrorContinue)
                {
                    switch (i_dmAnnotationKind)
                    {
                        case DtDMAnnotationKinds.BitmapStamp:
                            io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.BitmapStamp;
                            break;
                        case DtDMAnnotationKinds.Memo:
                            io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Memo;
                            break;
                        case DtDMAnnotationKinds.Hilight:
                            io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Hilight;
                            break;
                        case DtDMAnnotationKinds.Text:
                            io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.Text;
                            break;
                        case DtDMAnnotationKinds.TextStamp:
                            io_roundInfo.AnnotaionType = DtRoundedIweAnnotaionType.TextStamp;
                            break;
                        default:
                            //この場合はありえない。
                            break;
                    }

                    io_roundInfo.RoundedSettings = DtRoundedSettings.RoundededFont;
                    this.m_isCheckErrorContinue = false;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIweAnnotationConverter.createAnnotation", "Result1 = {0}", io_roundInfo);
            }
        }

        /// <summary>
        /// テキスト注釈かどうかを返す
        /// </summary>
        /// <param name="i_dmAnnotationKind">D&T文書の注釈種別</param>
        /// <returns>true:文字系の注釈</returns>
        private static bool isTextAnnotation(DtDMAnnotationKinds i_dmAnnotationKind)
        {
            bool l_isText = false;

            // Memo, Hilight, Text and TextStamp return true. BitmapStamp and any other kind fall
            // to default and return false, so they never request text resources.
            switch (i_dmAnnotationKind)
            {
                case DtDMAnnotationKinds.Memo:
                    l_isText = true;
                    break;
                case DtDMAnnotationKinds.Hilight:
                    l_isText = true;
                    break;
                case DtDMAnnotationKinds.Text:
                    l_isText = true;
                    break;
                case DtDMAnnotationKinds.TextStamp:
                    l_isText = true;
                    break;
                default:
                    l_isText = false;
                    break;
            }
            return l_isText;
        }

        /// <summary>
        /// テキスト注釈に対するエラーハンドラ
        /// （エラーハンドラが呼ばれた場合はフォントダウンロードエラーを表す。）
        /// </summary>
        /// <param name="i_ex">発生した例外</param>
        /// <returns>true：エラーをキャンセルして作業の続行</returns>
        private bool convertIweAnnotationTextExceptionHandler(Exception i_ex)
        {
            // The exception is not inspected. Any call records the event and returns true so the
            // add continues.
            m_isCheckErrorContinue = true;
            return true;
        }

        /// <summary>
        /// イメージ注釈に対するエラーハンドラ
        /// </summary>
        /// <param name="i_ex">発生した例外</param>
        /// <returns>true：エラーをキャンセルして作業の続行</returns>
        private bool convertIweAnnotationImageExceptionHandler(Exception i_ex)
        {
            // Shares the text handler's flag and returns true, so an image error is recorded
            // exactly like a text error.
            m_isCheckErrorContinue = true;
            return true;
        }

        #endregion Private Methods
    }
}
