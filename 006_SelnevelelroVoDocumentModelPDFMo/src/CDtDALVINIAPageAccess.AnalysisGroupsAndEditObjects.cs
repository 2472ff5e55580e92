/*
 * Bridges one PDF page wrapper (m_dalviniaPage) and the model layer: it classifies and analyzes
 * the page's annotations, manages annotation groups, reads, sets and removes page boundary boxes,
 * and queries and edits the page's content objects. Widget annotations take a separate signature
 * path that depends on converting between annotation IDs and signature IDs; all other annotations
 * are analyzed by their own access object. Content editing goes through a contents-editor access,
 * usually from getDALVINIAContentsEditorAccess, whose object IDs are positions that may belong to
 * a nested editor inside a group object. Many methods share one error pattern: CIwAPIException
 * goes to SupportCPDFLAPIException, and any other exception is logged and rethrown. Creating an
 * annotation group first dissolves the existing groups of the given annotations through
 * CancelAnnotationGroup, then groups the collected IDs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    /// <summary>
    /// PDFの1ページ目の情報
    /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.cs
    /// </summary>
    internal partial class CDtDALVINIAPageAccess : CDtPDFError
    {

        #region メンバー関数

        /// <summary>
        /// アノテーションを解析する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.AllOfAnnotationType(CIwDALVINIAAnnotationObject i_Annot, DtDataExclusion i_isNotDataAccess)
        /// </summary>
        /// <param name="i_annotationAccess">アノテーションの識別ID</param>
        /// <param name="i_dataExclusion">アノテーション情報に追加される情報の排他条件</param>
        /// <returns>CDtCAO_Definition.AnnotationTypes</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal AnnotationTypes AnalyzeAllAnnotationTypes(CDtDALVINIAAnnotationAccess i_annotationAccess
                                                         , DtDataExclusion i_dataExclusion)
        {
            // Unknown is also the final result for a widget whose signature-ID conversion throws,
            // because that exception is logged and not rethrown.
            var ret = AnnotationTypes.Unknown;
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = i_annotationAccess;
            // Widgets are classified here by the page rather than by the annotation access,
            // because the answer depends only on whether the page can map the annotation ID to a
            // signature ID.
            if (dalviniaAnnotationAccess.GetAnnotationType() == IwAnnotationType.AnnotationWidget)
            {
                // 署名の場合
                uint annotationId = dalviniaAnnotationAccess.GetAnnotationID();
                try
                {
                    // The returned signature ID is discarded; the call serves only as a test, and
                    // only when it completes without throwing does the type become Signature.
                    this.convertAnnotationIdToSignatureId(annotationId);
                    ret = AnnotationTypes.Signature;
                }
                catch (Exception e)
                {
                    // Swallowed on purpose for the classification: a widget that cannot be mapped
                    // to a signature yields Unknown instead of an error.
                    CDtDefines.LOGGER.LogErrorException(e);
                }
            }
            else
            {
                // 署名以外
                ret = dalviniaAnnotationAccess.AnalyzeAnnotationTypes(i_dataExclusion); 
            }
            return ret;
        }

        /// <summary>
        /// アノテーションを解析する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.AllOfAnnotationType(CIwDALVINIAAnnotationObject i_Annot)
        /// </summary>
        /// <param name="i_annotationAccess">アノテーションの識別ID</param>
        /// <returns>CDtCAO_Definition.AnnotationTypes</returns>
        internal AnnotationTypes AnalyzeAllAnnotationTypes(CDtDALVINIAAnnotationAccess i_annotationAccess)
        {
            // Passing DtDataExclusion.None means no part of the analysis is excluded.
            return this.AnalyzeAllAnnotationTypes(i_annotationAccess, DtDataExclusion.None);
        }

        /// <summary>
        /// アノテーション情報を解析する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.AllOfAnnotationInfo()
        /// </summary>
        /// <param name="i_annotationID">アノテーションの識別ID</param>
        /// <returns>アノテーション情報</returns>
        internal CDtAbstractAnnotationInfo AnalyzeAllAnnotationInfo(uint i_annotationID)
        {
            // The ID is resolved to an access object first; exceptions thrown by LoadAnnotation
            // reach the caller without being logged by this method.
            CDtDALVINIAAnnotationAccess annot = this.LoadAnnotation(i_annotationID);
            return this.AnalyzeAllAnnotationInfo(annot);
        }

        /// <summary>
        /// アノテーション情報を解析する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.AllOfAnnotationInfo()
        /// </summary>
        /// <param name="i_annotationID">アノテーションの識別ID</param>
        /// <param name="i_dataExclusion">アノテーション情報に追加される情報の排他条件</param>
        /// <returns>アノテーション情報</returns>
        internal CDtAbstractAnnotationInfo AnalyzeAllAnnotationInfo(uint i_annotationID, DtDataExclusion i_dataExclusion)
        {
            // Same resolution as the single-argument overload, but the exclusion flags are
            // forwarded, for example to skip writing the signature logo file.
            CDtDALVINIAAnnotationAccess annot = this.LoadAnnotation(i_annotationID);
            return this.AnalyzeAllAnnotationInfo(annot, i_dataExclusion);
        }

        /// <summary>
        /// アノテーション情報を解析する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.AllOfAnnotationInfo(CIwDALVINIAAnnotationObject i_Annotaion)
        /// </summary>
        /// <param name="i_annotationAccess">アノテーションの識別ID</param>
        /// <returns>アノテーション情報</returns>
        internal CDtAbstractAnnotationInfo AnalyzeAllAnnotationInfo(CDtDALVINIAAnnotationAccess i_annotationAccess)
        {
            CDtAbstractAnnotationInfo info = null;
            try
            {
                // The two-argument overload already logs and rethrows its own failures, so an
                // exception passing through here is logged again before it is rethrown.
                info = this.AnalyzeAllAnnotationInfo(i_annotationAccess, DtDataExclusion.None);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return info;
        }

        /// <summary>
        /// アノテーション情報を解析する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.AllOfAnnotationInfo(CIwDALVINIAAnnotationObject i_Annotaion)
        /// </summary>
        /// <param name="i_annotationAccess">アノテーションの識別ID</param>
        /// <param name="i_dataExclusion">アノテーション情報に追加される情報の排他条件</param>
        /// <returns>アノテーション情報</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal CDtAbstractAnnotationInfo AnalyzeAllAnnotationInfo(CDtDALVINIAAnnotationAccess i_annotationAccess, DtDataExclusion i_dataExclusion)
        {
            // info stays null when a widget's signature lookup or signature analysis fails,
            // because the inner catch below does not rethrow.
            CDtAbstractAnnotationInfo info = null;
            try
            {
                CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = i_annotationAccess;
                // Widgets follow the signature path; every other annotation type is analyzed by
                // its own access object.
                if (dalviniaAnnotationAccess.GetAnnotationType() == IwAnnotationType.AnnotationWidget)
                {
                    uint annotationId = dalviniaAnnotationAccess.GetAnnotationID();
                    // int.MinValue is only an initial value: it is either replaced by the
                    // conversion or never used, because the analysis call sits in the same try
                    // block.
                    int signatureId = int.MinValue;
                    try
                    {
                        signatureId = this.convertAnnotationIdToSignatureId(annotationId);
                        // AnalyzeSignatureInfo handles CIwAPIException itself, so when that
                        // handler returns normally, info can be a partly filled signature object
                        // rather than null.
                        info = this.AnalyzeSignatureInfo(annotationId, signatureId, i_dataExclusion);
                    }
                    catch (Exception e)
                    {
                        // Failures in the signature path end here and leave info null; the outer
                        // catch only sees failures from GetAnnotationType, GetAnnotationID or the
                        // non-widget analysis.
                        CDtDefines.LOGGER.LogErrorException(e);
                    }
                }
                else
                {
                    // The non-widget result, including its type, comes entirely from the
                    // annotation access object.
                    info = dalviniaAnnotationAccess.AnalyzeAnnotationInfo(i_dataExclusion);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return info;
        }
       

        /// <summary>
        /// アノテーションが有効かどうかの判定を返す
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.IsVaildAnnotationType
        /// </summary>
        /// <param name="i_annotationIndex">アノテーション識別子</param>
        /// <returns>判定</returns>
        internal bool IsValidAnnotationType(uint i_annotationIndex)
        {
            bool ret = false;
            try
            {
                // Unlike most methods here, this one uses LoadAnnotationIndex, so the argument is
                // a position in the page's annotation list, as in the loop of
                // GetExistOutsideStickyNoteAnnotation, not an annotation ID.
                ret = this.LoadAnnotationIndex(i_annotationIndex).IsValidAnnotationType();
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// 署名情報を解析する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.AllOfAnnotationInfo(CIwDALVINIAAnnotationObject i_Annotaion)
        /// </summary>
        /// <param name="i_signatureID">署名の識別ID</param>
        /// <param name="i_dataExclusion">アノテーション情報に追加される情報の排他条件</param>
        /// <returns>署名情報</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal CDtSignatureAnnotationInfo AnalyzeSignatureInfo(int i_signatureID, DtDataExclusion i_dataExclusion)
        {
            // 0 is the annotation ID used when the conversion fails, so the result still carries
            // the requested signature ID but reports annotation ID 0.
            uint annotationId = 0;
            try
            {
                annotationId = this.convertSignatureIdToAnnotationId(i_signatureID);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                // 解析不能だが、処理を続行する
            }
            // In the three-argument overload the annotation ID only fills info.AnnotationID and
            // the image-file prefix; the field itself is found by signature ID.
            return this.AnalyzeSignatureInfo(annotationId, i_signatureID, i_dataExclusion);
        }

        /// <summary>
        /// 署名情報を解析する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.AllOfAnnotationInfo(CIwDALVINIAAnnotationObject i_Annotaion)
        /// </summary>
        /// <param name="i_annotationID">アノテーションの識別ID</param>
        /// <param name="i_signatureID">署名の識別ID</param>
        /// <param name="i_dataExclusion">アノテーション情報に追加される情報の排他条件</param>
        /// <returns>アノテーション情報</returns>
        internal CDtSignatureAnnotationInfo AnalyzeSignatureInfo(uint i_annotationID, int i_signatureID, DtDataExclusion i_dataExclusion)
        {
            CDtSignatureAnnotationInfo info = null;
            try
            {
                // Created before any wrapper call, so if SupportCPDFLAPIException returns normally
                // after a failure, the caller receives this object with only the fields set before
                // that failure.
                info = new CDtSignatureAnnotationInfo(AnnotationTypes.Signature);
                // The acro field is looked up by signature ID, which is why the annotation ID may
                // be 0 here without breaking the lookup.
                CDtDALVINIAAcroFieldAccess dalviniaAcroFieldAccess = this.GetAcroFieldAcccess(i_signatureID);
                CDtDALVINIASignatureFieldAccess sigAccess = dalviniaAcroFieldAccess.GetSignatureFieldAccess();

                info.AnnotationID = i_annotationID;
                info.SignatureID = i_signatureID;
                // _pageID is the same value used to build the logo file prefix below.
                info.PageNumber = this._pageID;
                CIwDALVINIAFixedRect areaAsRectangle = dalviniaAcroFieldAccess.GetAcroFieldArea();
                // The wrapper's fixed-point field rectangle is converted to a System.Windows Rect,
                // and the conversion needs the current page size.
                info.ExternalRect = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(areaAsRectangle, this.GetPageSize());
                // The prefix combines page ID and annotation ID, so the logo file name follows the
                // annotation ID stored in info.
                string filePrefix = CDtDALVINIAAccessCommon.MakeImageFilePreFix(this._pageID, info.AnnotationID);
                // With ImageStampLogoFilePath excluded, no logo file is written under TemporaryImagePath
                // and LogoFilePath is the empty string.
                if (!i_dataExclusion.HasFlag(DtDataExclusion.ImageStampLogoFilePath))
                {
                    // The string returned by GetSignatureLogo, written under TemporaryImagePath
                    // with the prefix above, becomes LogoFilePath.
                    info.LogoFilePath = sigAccess.GetSignatureLogo(this.TemporaryImagePath, filePrefix);
                }
                else
                {
                    info.LogoFilePath = string.Empty;
                }

                // Signature time is optional in the wrapper's result, hence the nullable.
                DateTime? dt = sigAccess.GetSignatureDateTime();
                if (dt.HasValue)
                {
                    info.SignatureDate = dt.Value;
                }
                else
                {
                    // A missing signing time becomes DateTime.MaxValue, so callers must test for
                    // that value rather than for null, and an ascending sort by date puts undated
                    // signatures last.
                    info.SignatureDate = DateTime.MaxValue;
                }
            }
            catch (CIwAPIException cpdfl)
            {
                // If this handler returns normally, the partly filled info object is returned.
                SupportCPDFLAPIException(cpdfl);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return info;
        }



        /// <summary>
        /// 手記で書かれた文字を抽出する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.GetManuscriptCharList
        /// </summary>
        /// <returns>手記で書いた文字列</returns>
        internal IList<CDtManuscriptCharInfoList> GetManuscriptText()
        {
            // 結果情報のインスタンス
            var ret = new List<CDtManuscriptCharInfoList>();

            try
            {
                // ページのコンテンツエディタアクセスを得る
                IwPatternMatchingOption option = IwPatternMatchingOption.PattarnMatching_BaselineTextObject;
                // A new contents editor is built with baseline text-object matching; option is
                // passed by ref, so the value the wrapper leaves in it is the one passed to each
                // edit object below.
                CDtDALVINIAContentsEditorAccess dalviniaContentsEditorAccess = new CDtDALVINIAContentsEditorAccess(this.m_dalviniaPage.GetContentsEditor(ref option), this);
                // Page size is read once and reused for every edit object.
                Size pageSize = this.GetPageSize();

                // 編集オブジェクト一つ一つについて
                foreach (CDtDALVINIAEditObjectAccess dalviniaEditObjectAccess in dalviniaContentsEditorAccess.GetEditObjects())
                {
                    // Each edit object appends its handwritten-character entries into the shared
                    // ret list, so entries appear in the editor's object order.
                    dalviniaEditObjectAccess.GetManuscriptCharInfoList(pageSize, option, ret);
                }
            }
            catch (CIwAPIException cpdfl)
            {
                // If the handler returns normally, ret is returned holding whatever entries were
                // appended before the failure.
                SupportCPDFLAPIException(cpdfl);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }

            // 戻り値
            return ret;
        }

        /// <summary>
        /// 関連アノテーションID一覧を取得する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.GetGroupIDList()
        /// </summary>
        /// <param name="i_annotationID">アノテーションの識別ID</param>
        /// <returns>関連アノテーションID一覧</returns>
        internal IList<uint> GetGroupIDList(uint i_annotationID)
        {
            // If no annotation can be loaded for the ID, the overload's null check makes the
            // result null.
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = this.LoadAnnotation(i_annotationID);
            return this.GetGroupIDList(dalviniaAnnotationAccess);
        }

        /// <summary>
        /// 関連アノテーションID一覧を取得する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.GetGroupIDList()
        /// </summary>
        /// <param name="i_annotationAccess">アノテーションの識別ID</param>
        /// <returns>関連アノテーションID一覧</returns>
        internal IList<uint> GetGroupIDList(CDtDALVINIAAnnotationAccess i_annotationAccess)
        {
            // Null, not an empty list, is returned when the access is null or no group root is
            // found; CancelAnnotationGroup treats null as "not grouped".
            IList<uint> retList = null;
            try
            {
                if (i_annotationAccess != null)
                {
                    // uint.MaxValue acts as the no-root marker, judging by the test that follows.
                    uint topParentId = this.getTopParentID(i_annotationAccess);
                    if (topParentId != uint.MaxValue)
                    {
                        // The root ID is always first, followed by whatever getGroupIDList adds
                        // for that root; CancelAnnotationGroup expects the queried ID may appear
                        // in this list and removes it.
                        retList = new List<uint>();
                        retList.Add(topParentId);
                        this.getGroupIDList(topParentId, retList);
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retList;
        }

        /// <summary>
        /// アノテーショングループを作成する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.CreateAnnotationGroup()
        /// </summary>
        /// <param name="i_annotationIDs">アノテーションの識別ID一覧</param>
        /// <returns>解除されたグループの関連アノテーションID一覧</returns>
        internal IList<uint> CreateAnnotationGroup(IList<uint> i_annotationIDs)
        {
            IList<uint> retIDs = null;
            try
            {
                // Existing groups are dissolved first and all their members collected. Example:
                // for input [5], if GetGroupIDList(5) returns [7, 5, 8], CancelAnnotationGroup
                // returns [5, 7, 8], so the new group absorbs the whole former group.
                retIDs = this.CancelAnnotationGroup(i_annotationIDs);
                // Count is 0 only for null or empty input, and then nothing is created; a single
                // ungrouped ID gives Count 1, and a group of that one annotation is created.
                if (retIDs.Count > 0)
                {
                    // The page wrapper groups by annotation index, so each collected ID is loaded
                    // and mapped to its index, in the same order as retIDs.
                    uint[] indexDalviniaIDs = new uint[retIDs.Count];
                    for (int i = 0; i < retIDs.Count; i++)
                    {
                        CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = this.LoadAnnotation(retIDs[i]);
                        indexDalviniaIDs[i] = dalviniaAnnotationAccess.GetIndexDALVINIAAnnotationAccess();
                    }
                    this.m_dalviniaPage.CreateAnnotationGroup(indexDalviniaIDs);
                }
            }
            catch (CIwAPIException cpdflException)
            {
                // If this handler returns normally, retIDs is returned even though the old groups
                // are already dissolved and the new group may not exist.
                CDtPDFError.SupportCPDFLAPIException(cpdflException);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retIDs;
        }

        /// <summary>
        /// アノテーショングループを解除する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.CancelAnnotationGroup()
        /// </summary>
        /// <param name="i_annotationIDs">アノテーションの識別ID一覧</param>
        /// <returns>解除されたグループの関連アノテーションID一覧</returns>
        internal IList<uint> CancelAnnotationGroup(IList<uint> i_annotationIDs)
        {
            // This list is both the result and the record of IDs already handled.
            IList<uint> retIDs = new List<uint>();
            try
            {
                // Null input gives an empty list, not null, which CreateAnnotationGroup relies on
                // when it reads Count.
                if (i_annotationIDs != null)
                {
                    foreach (uint annotationId in i_annotationIDs)
                    {
                        // An ID already in the result, because it was given twice or came in as a
                        // member of an earlier ID's group, is skipped, so each group is dissolved
                        // only once.
                        if (!retIDs.Contains(annotationId))
                        {
                            retIDs.Add(annotationId);
                            // Null here means the annotation belongs to no group, and only the ID
                            // itself is added.
                            IList<uint> groupIDs = this.GetGroupIDList(annotationId);
                            if (groupIDs != null)
                            {
                                // Each ID that getGroupParentIDList yields from the group list is
                                // dissolved through the single-ID overload, before the members are
                                // added.
                                foreach (uint parentId in this.getGroupParentIDList(groupIDs))
                                {
                                    this.CancelAnnotationGroup(parentId);
                                }
                                // The queried ID was already added above, so its occurrence is
                                // removed from the group list before the remaining members are
                                // appended.
                                groupIDs.Remove(annotationId);
                                foreach (uint aId in groupIDs)
                                {
                                    retIDs.Add(aId);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retIDs;
        }

        /// <summary>
        /// アノテーショングループを解除する
        /// iWPDFModel.DataAccess.PDF.PDFModel.CDtCAO_DALVINIAPagePair.CancelAnnotationGroup()
        /// </summary>
        /// <param name="i_parentID">親アノテーションID</param>
        internal void CancelAnnotationGroup(uint i_parentID)
        {
            try
            {
                // The page wrapper cancels a group by annotation index, so the parent ID is first
                // resolved to its index.
                uint indexDalviniaId = this.LoadAnnotation(i_parentID).GetIndexDALVINIAAnnotationAccess();
                this.m_dalviniaPage.CancelAnnotationGroup(indexDalviniaId);
            }
            catch (CIwAPIException cpdflException)
            {
                CDtPDFError.SupportCPDFLAPIException(cpdflException);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// BoundaryBoxの設定
        /// </summary>
        /// <param name="i_pdfBoxType">PDFBoxの種別</param>
        /// <param name="i_pdfCoordinateType">PDF座標の種別</param>
        /// <param name="i_left">左端(PDF座標)</param>
        /// <param name="i_top">上端(PDF座標)</param>
        /// <param name="i_right">右端(PDF座標)</param>
        /// <param name="i_bottom">下端(PDF座標)</param>
        internal void SetBoundaryBox(IwPdfBoxType i_pdfBoxType,
            IwCoordinateType i_pdfCoordinateType,
            int i_left, int i_top, int i_right, int i_bottom)
        {
            try
            {
                // The ints are cast straight to IW_DALVINIA_FIXED without
                // CIwTypeConverter.DoubleToFixed, which MoveObjects uses for its double offsets.
                this.m_dalviniaPage.SetBoundaryBox(i_pdfBoxType,
                    i_pdfCoordinateType,
                    (IW_DALVINIA_FIXED)i_left, (IW_DALVINIA_FIXED)i_top,
                    (IW_DALVINIA_FIXED)i_right, (IW_DALVINIA_FIXED)i_bottom);
            }
            catch (CIwAPIException cpdfl)
            {
                CDtPDFError.SupportCPDFLAPIException(cpdfl);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// BoundaryBoxの取得
        /// </summary>
        /// <param name="i_pdfBoxType">PDFBoxの種別</param>
        /// <param name="i_pdfCoordinateType">PDF座標の種別</param>
        /// <param name="io_left">左端(PDF座標)</param>
        /// <param name="io_top">上端(PDF座標)</param>
        /// <param name="io_right">右端(PDF座標)</param>
        /// <param name="io_bottom">下端(PDF座標)</param>
        internal void GetBoundaryBox(IwPdfBoxType i_pdfBoxType,
            IwCoordinateType i_pdfCoordinateType,
            ref IW_DALVINIA_FIXED io_left, ref IW_DALVINIA_FIXED io_top,
            ref IW_DALVINIA_FIXED io_right, ref IW_DALVINIA_FIXED io_bottom)
        {
            try
            {
                // The four ref arguments receive the box edges from the wrapper, in the box type
                // and coordinate type requested.
                this.m_dalviniaPage.GetBoundaryBox(i_pdfBoxType,
                    i_pdfCoordinateType,
                    ref io_left, ref io_top,
                    ref io_right, ref io_bottom);
            }
            catch (CIwAPIException cpdfl)
            {
                CDtPDFError.SupportCPDFLAPIException(cpdfl);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// BoundaryBoxの削除
        /// </summary>
        /// <param name="i_pdfBoxType">BoundaryBoxの種類</param>
        internal void RemoveBoundaryBox(IwPdfBoxType i_pdfBoxType)
        {
            try
            {
                this.m_dalviniaPage.RemoveBoundaryBox(i_pdfBoxType);
            }
            catch (CIwAPIException cpdfl)
            {
                CDtPDFError.SupportCPDFLAPIException(cpdfl);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// GroupObjectをばらして、指定されたオブジェクトの各IDのリストを取得する
        /// </summary>
        /// <param name="i_groupObjectID">Group化されているオブジェクトのID</param>
        /// <returns>グループから指定した各オブジェクトのIDのリスト</returns>
        internal IList<int> GetEditGroupObjectIDs(int i_groupObjectID)
        {
            // Null is returned when the group object ID has no edit object; this method has no
            // try/catch, so wrapper exceptions reach the caller unlogged.
            IList<int> objectIndexes = null;
            // コンテンツエディターへのアクセス
            CDtDALVINIAContentsEditorAccess contentAccess = this.getDALVINIAContentsEditorAccess();
            // 編集オブジェクトのアクセスを取得
            CDtDALVINIAEditObjectAccess editObjectAccess = contentAccess.GetEditObject(i_groupObjectID);
            // Only this null case is guarded; a found object is assumed to have a nested contents
            // editor.
            if (editObjectAccess != null)
            {
                // 編集オブジェクトからObjectInfoを取得し、Pointの一覧を取得する
                objectIndexes = collectEditObjectIDs(editObjectAccess.GetContentsEditor());
            }
            return objectIndexes;
        }

        /// <summary>
        /// GroupObjectをばらして、指定された範囲の中に入っているオブジェクトの領域とImagePathのリストを取得する
        /// </summary>
        /// <param name="i_groupObjectID">Group化されているオブジェクトのID</param>
        /// <param name="i_objectIndexes">Groupから取り出したいObjectID</param>
        /// <returns>指定範囲の中のオブジェクトの領域とImagePath</returns>
        internal IList<Tuple<EditObjectType, Rect>> GetEditGroupObjectInfos(int i_groupObjectID, IList<int> i_objectIndexes)
        {
            // Checked before any wrapper call, so a null list fails without touching the page.
            if (i_objectIndexes == null)
            {
                throw new ArgumentNullException("i_objectIndexes");
            }
            IList<Tuple<EditObjectType, Rect>> objectInfos = null;
            // コンテンツエディターへのアクセス
            // コンテンツエディターへのアクセスを取得 
            CDtDALVINIAContentsEditorAccess contentAccess = this.getDALVINIAContentsEditorAccess();
            // 編集オブジェクトのアクセスを取得
            CDtDALVINIAEditObjectAccess editObjectAccess = contentAccess.GetEditObject(i_groupObjectID);
            if (editObjectAccess != null)
            {
                // The requested indexes are positions inside this nested editor of the group, not
                // positions in the page-level editor.
                CDtDALVINIAContentsEditorAccess subContentsEditor = editObjectAccess.GetContentsEditor();
                // 編集オブジェクトからObjectInfoを取得し、Pointの一覧を取得する
                objectInfos = this.collectEditObjectInfos(subContentsEditor, i_objectIndexes);
            }
            return objectInfos;
        }

        /// <summary>
        /// Collects type and rectangle of every object inside each Group child of the given object,
        /// skipping non-group children; returns null when the object is not found and an empty list
        /// when it has no group children.
        /// </summary>
        internal IList<Tuple<EditObjectType, Rect>> GetBatesEditObjectInfos(int i_batesObjectID)
        {
            IList<Tuple<EditObjectType, Rect>> retList = null;
            // コンテンツエディターへのアクセス
            // コンテンツエディターへのアクセスを取得 
            CDtDALVINIAContentsEditorAccess contentAccess = this.getDALVINIAContentsEditorAccess();
            // 編集オブジェクトのアクセスを取得
            CDtDALVINIAEditObjectAccess editObjectAccess = contentAccess.GetEditObject(i_batesObjectID);
            if (editObjectAccess != null)
            {
                IList<CDtDALVINIAEditObjectAccess> objectInfo = editObjectAccess.GetContentsEditor().GetEditObjects();
                retList = new List<Tuple<EditObjectType, Rect>>();
                foreach (CDtDALVINIAEditObjectAccess item in objectInfo)
                {
                    if (item.GetEditObjectType() == IwEditObjectType.Group)
                    {
                        CDtDALVINIAContentsEditorAccess subContentsEditor = item.GetContentsEditor();
                        // The nested object count fixes the range of positions to request.
                        int count = subContentsEditor.GetEditObjectNumber();
                        IList<int> itemIndex = new List<int>();
                        for (int i = 0; i < count; i++)
                        {
                            // Every position is requested: for a count of 3 the list is [0, 1, 2].
                            itemIndex.Add(i);
                        }
                        // 編集オブジェクトからObjectInfoを取得し、Pointの一覧を取得する
                        foreach (Tuple<EditObjectType, Rect> tp in this.collectEditObjectInfos(subContentsEditor, itemIndex))
                        {
                            retList.Add(tp);
                        }
                    }
                }
            }
            return retList;
        }

        /// <summary>
        /// GroupObjectをばらして、指定された範囲の中に入っているオブジェクトのデータのリストを取得する
        /// </summary>
        /// <param name="i_groupObjectID">Group化されたコンテンツ編集オブジェクトのID</param>
        /// <param name="i_objectIndexes">取得したいオブジェクトのIDのリスト</param>
        /// <returns></returns>
        internal IList<CDtEditObjectInfo> GetEditGroupObjectData(int i_groupObjectID, IList<int> i_objectIndexes)
        {
            if (i_objectIndexes == null)
            {
                throw new ArgumentNullException("i_objectIndexes");
            }
            IList<CDtEditObjectInfo> objectInfos = null;
            // コンテンツエディターへのアクセス
            // コンテンツエディターへのアクセスを取得 
            CDtDALVINIAContentsEditorAccess contentAccess = this.getDALVINIAContentsEditorAccess();
            // 編集オブジェクトのアクセスを取得
            CDtDALVINIAEditObjectAccess editObjectAccess = contentAccess.GetEditObject(i_groupObjectID);
            if (editObjectAccess != null)
            {
                // Like GetEditGroupObjectInfos, the indexes address objects inside the group's
                // nested editor.
                CDtDALVINIAContentsEditorAccess insideContentsEditorAccess = editObjectAccess.GetContentsEditor();

                // 編集オブジェクトからObjectDataを取得し、EditObjectInfoを取得する
                objectInfos = this.collectEditObjectData(insideContentsEditorAccess, i_objectIndexes, true);
            }
            return objectInfos;
        }

        /// <summary>
        /// ContentsEditorに含まれたオブジェクトの各IDのリストを取得
        /// </summary>
        /// <returns>「Edit_SubContentsEditor」以外のオブジェクト群IDのリスト</returns>
        internal IList<int> GetObjectIDs()
        {
            // Uses the page-level editor, so the IDs are positions at the top level of the page
            // contents.
            return collectEditObjectIDs(this.getDALVINIAContentsEditorAccess());
        }

        /// <summary>
        /// ContentsEditorに含まれたオブジェクトの各領域とImagePathのリストを取得
        /// </summary>
        /// <param name="i_objectIndexes">取得したいオブジェクトのIDのリスト</param>
        /// <returns>オブジェクトの各領域とImagePath情報のリスト</returns>
        internal IList<Tuple<EditObjectType, Rect>> GetObjectInfos(IList<int> i_objectIndexes)
        {
            if (i_objectIndexes == null)
            {
                throw new ArgumentNullException("i_objectIndexes");
            }
            var dalviniaEditorAccess = this.getDALVINIAContentsEditorAccess();
            // Same collection as the group variant, but over the page-level editor, so the indexes
            // are top-level positions.
            return this.collectEditObjectInfos(dalviniaEditorAccess, i_objectIndexes);
        }

        /// <summary>
        /// ContentsEditorに含まれたオブジェクトの各データ一覧を取得
        /// </summary>
        /// <param name="i_objectIndexes">取得したいオブジェクトのIDのリスト</param>
        /// <returns>オブジェクトの各データ一覧</returns>
        internal IList<CDtEditObjectInfo> GetEditObjectData(IList<int> i_objectIndexes)
        {
            if (i_objectIndexes == null)
            {
                throw new ArgumentNullException("i_objectIndexes");
            }
            var dalviniaEditorAccess = this.getDALVINIAContentsEditorAccess();
            // Same flag value as GetEditGroupObjectData, but over the page-level editor.
            return this.collectEditObjectData(dalviniaEditorAccess, i_objectIndexes, true);
        }

        /// <summary>
        /// 編集オブジェクトを移動する
        /// </summary>
        /// <param name="i_objectIndexList">移動するオブジェクトのID</param>
        /// <param name="i_xPixel">移動するX方向への距離</param>
        /// <param name="i_yPixel">移動するY方向への距離</param>
        internal void MoveObjects(int[] i_objectIndexList, double i_xPixel, double i_yPixel)
        {
            // The double offsets go unchanged to the editor access, which does any conversion.
            this.getDALVINIAContentsEditorAccess().MoveObjects(i_objectIndexList, i_xPixel, i_yPixel);
        }

        /// <summary>
        /// 編集オブジェクトを複数を移動する
        /// </summary>
        /// <param name="i_movementInfoDictionary">移動するオブジェクトのIDに対する移動する量の辞書</param>
        internal void MoveObjects(IDictionary<int, Vector> i_movementInfoDictionary)
        {
            try
            {
                var dalviniaEditorAccess = this.getDALVINIAContentsEditorAccess();
                // オブジェクトごとの移動処理
                foreach (var item in i_movementInfoDictionary)
                {
                    // Each key is an object position in the page-level editor, and its Vector is a
                    // displacement, not a target position.
                    var eo = dalviniaEditorAccess.GetEditObject(item.Key);
                    // Each Vector component is converted with CIwTypeConverter.DoubleToFixed, then
                    // cast to the wrapper's fixed type, so each object can get its own offset.
                    IW_DALVINIA_FIXED dx = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(item.Value.X);
                    IW_DALVINIA_FIXED dy = (IW_DALVINIA_FIXED)CIwTypeConverter.DoubleToFixed(item.Value.Y);
                    // Objects move one at a time in dictionary order; if an exception stops the
                    // loop, the objects already moved stay moved.
                    eo.MoveEditObject(dx, dy);
                }
            }
            catch (CIwAPIException cpdflEx)
            {
                // Same handler as elsewhere, reached here through this class's name.
                CDtDALVINIAPageAccess.SupportCPDFLAPIException(cpdflEx);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// 編集オブジェクトを削除する
        /// </summary>
        /// <param name="i_objectIndexList">削除するオブジェクトのID</param>
        internal void RemoveObjects(int[] i_objectIndexList)
        {
            this.getDALVINIAContentsEditorAccess().RemoveEditObjects(i_objectIndexList);
        }

        /// <summary>
        /// 指定したオブジェクトのフォント設定を変更する
        /// </summary>
        /// <param name="i_objectIndexes">指定したオブジェクトのIDのリスト</param>
        /// <param name="i_textInfo">設定するテキスト情報</param>
        internal void SetEditTextFontSettings(int[] i_objectIndexes, CDtPDFTextInfo i_textInfo)
        {
            // コンテンツエディタアクセス
            CDtDALVINIAContentsEditorAccess dalviniaContentsEditorAccess = this.getDALVINIAContentsEditorAccess();
            // One text state is built from the text info and page size and applied to every target
            // object.
            CIwTextState dalviniaTextState = CDtDALVINIAAnnotationAccessEdit.MakeTextState(i_textInfo, this.GetPageSize());
            // 指定したオブジェクトの繰り返し
            foreach (int objectIndex in i_objectIndexes)
            {
                // Each target gets the same text state; an exception part way through leaves
                // earlier objects changed.
                dalviniaContentsEditorAccess.GetEditObject(objectIndex).SetTextState(dalviniaTextState);
            }
        }

        /// <summary>
        /// 指定したオブジェクトの重なり順変更する
        /// </summary>
        /// <param name="i_targetObjects">指定したオブジェクトのIDのリスト</param>
        /// <param name="i_overlapOrder">オブジェクトの重なり方</param>
        internal void SetEditObjectZOrder(int[] i_targetObjects, OrderType i_overlapOrder)
        {
            // コンテンツエディタアクセス
            CDtDALVINIAContentsEditorAccess dalviniaContentsEditorAccess = this.getDALVINIAContentsEditorAccess();
            // 指定したオブジェクトの繰り返し
            foreach (int objectIndex in i_targetObjects)
            {
                // Z-order is set separately for each object in array order, so the order of the
                // array can affect the final stacking among the targets.
                dalviniaContentsEditorAccess.SetZOrder(objectIndex, i_overlapOrder);
            }
        }

        /// <summary>
        /// ページに編集テキストを作成する
        /// </summary>
        /// <param name="i_textInfo">新規テキストの情報</param>
        /// <returns>作成した編集テキストのオブジェクトID</returns>
        internal int CreateEditText(CDtPDFTextInfo i_textInfo)
        {
            // Only the object ID of the newly created text object is returned to the caller.
            return this.getDALVINIAContentsEditorAccess().CreateEditText(i_textInfo, this.GetPageSize(), false).ObjectID;
        }

        /// <summary>
        /// 塗りつぶし注釈を作成する
        /// </summary>
        /// <param name="i_quadArray">4角形配列</param>
        /// <param name="i_redactColor">塗りつぶし色</param>
        internal void CreateRedactAnnotation(CDtQuad[] i_quadArray, int i_redactColor)
        {
            try
            {
                Size pageSize = this.GetPageSize();
                // One wrapper quad per input quad, in the same order; null input fails when Length
                // is read and is logged and rethrown by the general catch.
                CIwDQuad[] quadArray = new CIwDQuad[i_quadArray.Length];
                int QuadCnt = 0;
                foreach(CDtQuad quadTemp in i_quadArray)
                {
                    // Each quad is converted to wrapper coordinates using the current page size.
                    var cpdflQuad = CDtPDFModelCommon.ConvertToCPDFLQuad(quadTemp, pageSize);
                    // Equivalent to quadArray[QuadCnt] = cpdflQuad; the counter tracks the
                    // position within the foreach.
                    quadArray.SetValue(cpdflQuad, QuadCnt);
                    QuadCnt++;
                }
                // The color integer is passed through unchanged.
                this.m_dalviniaPage.CreateRedactAnnotation(quadArray, i_redactColor);
            }
            catch (CIwAPIException cpdflException)
            {
                CDtPDFError.SupportCPDFLAPIException(cpdflException);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// ページ編集の機能、選択したオブジェクトをコピーする
        /// </summary>
        /// <param name="i_targetObjects">指定したオブジェクトのIDのリスト</param>
        internal void CopyObjects(int[] i_targetObjects)
        {
            // コンテンツエディタアクセス
            CDtDALVINIAContentsEditorAccess dalviniaContentsEditorAccess = this.getDALVINIAContentsEditorAccess();
            // PasteObjects takes no object list, so the objects it pastes depend on what an
            // earlier copy or cut left behind.
            dalviniaContentsEditorAccess.CopyObjects(i_targetObjects);
        }

        /// <summary>
        /// ページ編集の機能、選択したオブジェクトをカットする
        /// </summary>
        /// <param name="i_targetObjects">指定したオブジェクトのIDのリスト</param>
        internal void CutObjects(int[] i_targetObjects)
        {
            // コンテンツエディタアクセス
            CDtDALVINIAContentsEditorAccess dalviniaContentsEditorAccess = this.getDALVINIAContentsEditorAccess();
            // Unlike CopyObjects, this call takes the selected objects away from the page
            // contents.
            dalviniaContentsEditorAccess.CutObjects(i_targetObjects);
        }

        /// <summary>
        /// ページ編集の機能、前に選択したオブジェクトをペーストする
        /// </summary>
        /// <param name="i_dx">貼り付ける座標x</param>
        /// <param name="i_dy">貼り付ける座標y</param>
        /// <returns>ID</returns>
        internal int PasteObjects(double i_dx, double i_dy)
        {
            // コンテンツエディタアクセス
            CDtDALVINIAContentsEditorAccess dalviniaContentsEditorAccess = this.getDALVINIAContentsEditorAccess();
            // The two offsets are wrapped in a Point, and null is passed where the overload below
            // passes a source document.
            return dalviniaContentsEditorAccess.PasteObjects(new Point(i_dx, i_dy), null);
        }

        /// <summary>
        /// Pastes with a displacement, optionally from another document, and returns the type and
        /// rectangle of each pasted object by collecting them from the returned access list.
        /// </summary>
        internal IList<Tuple<EditObjectType, Rect>> PasteObjects(Point i_dislocate, bool i_requestResultData, CIwDALVINIADocument i_sourceDocument)
        {
            IList<CDtDALVINIAEditObjectAccess> editDALVINIAObjList;
            // コンテンツエディタアクセス
            CDtDALVINIAContentsEditorAccess dalviniaContentsEditorAccess = this.getDALVINIAContentsEditorAccess();
            editDALVINIAObjList = dalviniaContentsEditorAccess.PasteObjects(i_dislocate, i_requestResultData, i_sourceDocument);
            return this.collectEditObjectInfos(editDALVINIAObjList);
        }

        /// <summary>
        /// ヒットするかどうかの判定
        /// </summary>
        /// <param name="i_elementIndex">編集オブジェクトのインデックス</param>
        /// <param name="i_hitPosition">PDF座標</param>
        /// <returns>ヒットする時はTrue、ヒットしない時はFalse</returns>
        public bool IsEditObjectHit(int i_elementIndex, Point i_hitPosition)
        {
            bool isHit = false;
            try
            {
                // Page size is needed to test the given PDF-coordinate point against the object;
                // if the wrapper handler returns normally, false is returned.
                isHit = this.getDALVINIAContentsEditorAccess().GetEditObject(i_elementIndex).IsHit(i_hitPosition, this.GetPageSize());
            }
            catch (CIwAPIException cpdflException)
            {
                CDtPDFError.SupportCPDFLAPIException(cpdflException);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return isHit;
        }

        /// <summary>
        /// ページ更新のモード設定
        /// </summary>
        /// <param name="i_updatePageContentsByManual">ページ更新</param>
        internal void SetManualUpdate(bool i_updatePageContentsByManual)
        {
            // The flag is passed straight to the editor access; UpdatePageContents below is the
            // matching explicit update call.
            this.getDALVINIAContentsEditorAccess().SetManualUpdate(i_updatePageContentsByManual);
        }

        /// <summary>
        /// ページ更新
        /// </summary>
        internal void UpdatePageContents()
        {
            this.getDALVINIAContentsEditorAccess().UpdatePageContents();
        }

        /// <summary>
        /// ページのContentsEditorアクセスを取得する
        /// </summary>
        /// <returns>ContentsEditorアクセス</returns>
        internal CDtDALVINIAContentsEditorAccess GetPageContentsEditorAccess()
        {
            CDtDALVINIAContentsEditorAccess contentsEditor = null;
            try
            {
                // Same access as the other editing methods use, but wrapper errors are routed to
                // the handler; if it returns normally, the result is null.
                contentsEditor = this.getDALVINIAContentsEditorAccess();
            }
            catch (CIwAPIException cpdflException)
            {
                CDtPDFError.SupportCPDFLAPIException(cpdflException);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return contentsEditor;
        }

        /// <summary>
        /// ページ上のバーツ番号を消す
        /// </summary>
        /// <returns>バーツ番号が削除された場合は、True</returns>
        internal bool RemoveAllBatesNumberObjects()
        {
            bool retFlag = false;
            try
            {
                // Positions are collected during the scan and removed in one call afterwards, so
                // every collected index refers to the editor as it was scanned.
                List<int> removeEditObjectsId = new List<int>();
                var option = IwPatternMatchingOption.PattarnMatching_BaselineTextObject;
                // A fresh editor with PattarnMatching_BaselineTextObject is built here instead of using
                // getDALVINIAContentsEditorAccess.
                CDtDALVINIAContentsEditorAccess dalviniaContentsEditorAccess = new CDtDALVINIAContentsEditorAccess(this.m_dalviniaPage.GetContentsEditor(ref option), this);
                // Positions run from 0 to the count minus one and are passed to GetEditObject.
                int editObjectCnt = dalviniaContentsEditorAccess.GetEditObjectNumber();

                for (int i = 0; i < editObjectCnt; i++)
                {
                    CDtDALVINIAEditObjectAccess dalviniaEditObjectAccess = dalviniaContentsEditorAccess.GetEditObject(i);
                    IwEditObjectType iwEditObjectType = dalviniaEditObjectAccess.GetEditObjectType();

                    switch (iwEditObjectType)
                    {
                        // Only an image whose piece info carries Bates-number data is marked; an
                        // image without piece info or without that data is kept.
                        case IwEditObjectType.Image:
                            // 編集オブジェクトが常に加工画像の場合
                            CDtDALVINIAPieceInfoAccess dalviniaPieceInfoAccess = dalviniaEditObjectAccess.GetPieceInfo();
                            if (dalviniaPieceInfoAccess != null)
                            {
                                if (dalviniaPieceInfoAccess.GetBatesNumberData() != null)
                                {
                                    // 該当する場合、親グループがありそれがバーツ番号によるものの場合も含める
                                    removeEditObjectsId.Add(i);
                                }
                            }
                            break;
                        // Every Group object is marked for removal, whether or not it holds
                        // Bates-number data.
                        case IwEditObjectType.Group:
                            removeEditObjectsId.Add(i);
                            break;
                    }
                }

                // True is returned only when something was removed; a page with no such images and
                // no groups returns false.
                if (0 < removeEditObjectsId.Count)
                {
                    // editObjectの配列に変換して、削除する
                    dalviniaContentsEditorAccess.RemoveEditObjects(removeEditObjectsId.ToArray());
                    retFlag = true;
                }
            }
            catch (CIwAPIException cpdflException)
            {
                CDtPDFError.SupportCPDFLAPIException(cpdflException);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retFlag;
        }

        /// <summary>
        /// 指定ページのPDFに付箋注釈のアノテーションが、ページ外に存在するかどうかを返す。
        /// </summary>
        /// <param name="i_hasOwnerAuthority">true:編集権限あり false:編集権限なし null:条件分岐しない(編集された状態を取得する)</param>
        /// <returns>指定ページのPDFに付箋注釈のアノテーションが、ページ外に存在する場合はtrueでそれ以外はfalse</returns>
        public bool GetExistOutsideStickyNoteAnnotation(bool? i_hasOwnerAuthority)
        {
            bool existsOutside = false;
            try
            {
                // With no annotations the loop is skipped and the result is false.
                uint annotationNum = this.GetAnnotationObjectNumber();
                if (0 < annotationNum)
                {
                    // Size.Empty marks "not yet read", so the page size is fetched only when the
                    // first sticky note is found.
                    Size pageSize = Size.Empty;
                    Rect pageRect = Rect.Empty;

                    for (uint i = 0; i < annotationNum; i++)
                    {
                        CDtDALVINIAAnnotationAccess dalviniaAnnotation = this.LoadAnnotationIndex(i);
                        // Only true keeps all data; false and null both exclude the logo file, so
                        // the signature logo is written only for an explicit true.
                        DtDataExclusion dataExclusion = i_hasOwnerAuthority == true ? DtDataExclusion.None : DtDataExclusion.ImageStampLogoFilePath;
                        // Each annotation is fully analyzed, including the signature path for
                        // widgets, even though only sticky notes are tested.
                        CDtAbstractAnnotationInfo info = this.AnalyzeAllAnnotationInfo(dalviniaAnnotation, dataExclusion);
                        if (info != null)
                        {
                            if (info.AppAnnotationType == AnnotationTypes.StickyNote)
                            {
                                if (pageSize.IsEmpty)
                                {
                                    pageSize = this.GetPageSize();
                                    pageRect = new Rect(new Point(), pageSize);
                                }
                                // Example: with a 600 by 800 page, a note at (590, 10) sized 20 by
                                // 20 overlaps and is not contained, so the result is true; a note
                                // at (700, 10) does not overlap at all and is ignored.
                                if (pageRect.IntersectsWith(info.ExternalRect))
                                {
                                    // ページと一部分でも重なっているが完全に含まれるわけではない場合
                                    if (!pageRect.Contains(info.ExternalRect))
                                    {
                                        existsOutside = true;
                                        // The first sticky note that lies partly outside the page
                                        // ends the scan.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return existsOutside;
        }

        #endregion
    }
}
