/*
 * Reads signature-field data for one page and creates circle, square, polygon, line, polyline,
 * ink, free-text and callout annotations on the wrapped page object m_dalviniaPage. Each creation
 * method casts the generic info object to its concrete type and reads the page size. It converts
 * the WPF coordinates into the library's fixed-point coordinates, builds a path state with
 * MakePathState, and calls the matching page creation method. The result is wrapped in a
 * CDtDALVINIAAnnotationAccess, which then gets the author and the private data. Library exceptions
 * go to SupportCPDFLAPIException, while any other exception is logged and rethrown. The free-text
 * and callout methods also lay out rich text and remove the new annotation again if that step
 * fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Diagnostics.CodeAnalysis;

using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.elroVo.Common.FontManager;
using Selnevel.elroVo.Common.ImageLib;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwDALVINIAFreeTextAnnotation = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAFreeTextAnnotation;
    using CIwDALVINIAInkAnnotation = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAInkAnnotation;
    using CIwDALVINIAAnnotation = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwDALVINIAAnnotation;
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    internal partial class CDtDALVINIAPageAccess : CDtPDFError
    {
        #region Signature

        /// <summary>
        /// 署名情報リストを取得
        /// </summary>
        /// <param name="i_sourcePageNumber">クエリー対象ページ番号</param>
        /// <param name="i_signatureIDList">対象署名ID</param>
        /// <param name="i_isVerify">署名一致チェックする</param>
        /// <param name="i_isMakeLogo">ロゴを作成する</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal IList<CDtSignatureData> GetPageSignatureData(int i_sourcePageNumber, IList<int> i_signatureIDList, bool i_isVerify, bool i_isMakeLogo)
        {
            // One CDtSignatureData is added per signature ID in the working list, in list order;
            // the list is returned even if it is empty.
            IList<CDtSignatureData> signatureDataList = new List<CDtSignatureData>();

            IList<int> sgnatureIDList = null;
            // An empty ID list means every field ID from getAcroFieldObjectIDTable is reported; a
            // null list throws NullReferenceException here, before anything is read.
            if (0 < i_signatureIDList.Count)
            {
                // The caller's IDs are copied into a new list, so the loop below does not
                // enumerate the caller's collection.
                sgnatureIDList = new List<int>(i_signatureIDList);
            }
            else
            {
                // With no IDs given, the loop works on the whole table returned by
                // getAcroFieldObjectIDTable.
                sgnatureIDList = new List<int>(getAcroFieldObjectIDTable());
            }

            //ページサイズ取得用
            Size pageSize = GetPageSize();

            // The signature ID is used as the AcroForm object ID, so each ID is looked up as a
            // field before its signature part is read.
            foreach (int sgnatureID in sgnatureIDList)
            {
                CDtSignatureData signatureData = new CDtSignatureData();

                //ページ番号を格納
                signatureData.PageNumber = i_sourcePageNumber;

                //署名ID(登録番号)
                signatureData.SignatureID = sgnatureID;

                //AcroFormフィールド
                CDtDALVINIAAcroFieldAccess acroField = GetAcroFieldAcccess(sgnatureID);
                // If GetAcroFieldAcccess returns null after a handled library exception, this call
                // throws NullReferenceException, which this method does not catch.
                CDtDALVINIASignatureFieldAccess signature = acroField.GetSignatureFieldAccess();

                //リードオンリーフィールドか
                signatureData.IsReadOnly = acroField.IsReadOnlyAcroField();

                //フィールド領域
                CIwDALVINIAFixedRect fixedRect = acroField.GetAcroFieldArea();

                //WPFはY座標の向きが異なるので反転して格納する
                signatureData.RectField = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(fixedRect, pageSize);

                //フィールドの署名状態(未署名 ,または 署名あり)
                signatureData.ValidState = signature.GetSignatureValidState();

                //署名一致結果
                //署名一致をチェックしない場合は手動で署名チェックする
                if (i_isVerify)
                {
                    // VerifySignature runs only when the caller asks for it; otherwise Verify
                    // holds Valid_NOCHECKING, which records that no check was made rather than a
                    // pass or a fail.
                    signatureData.Verify = signature.VerifySignature();
                }
                else
                {
                    // ValidState above is still read in both cases, so callers get the signed or
                    // unsigned state even when verification is skipped.
                    signatureData.Verify = SignatureValidState.Valid_NOCHECKING;
                }

                //証明書のファイルパス
                string certificatePath = TemporaryImagePath + CERTIFICATE_FILE_NAME;

                //署名証明書取得
                IwCertificateType certificateType = signature.GetCertificate(certificatePath);

                //取得した証明書が保存されているかをチェック
                bool isCertificate = new FileInfo(certificatePath).Exists;

                // The certificate file path is the same for every signature in the loop, built
                // from TemporaryImagePath and CERTIFICATE_FILE_NAME, and its existence is checked
                // once before branching on the returned type.
                if (certificateType == IwCertificateType.Signature_CT_PKCS7)
                {
                    //署名証明書のタイプ
                    signatureData.CertificateType = SignatureCertificateType.Signature_CT_PKCS7;

                    //PKCS7ファイルを格納
                    signatureData.SetPKCS7Data(certificatePath);
                }
                else if (certificateType == IwCertificateType.Signature_CT_X509)
                {
                    //署名証明書のタイプ
                    signatureData.CertificateType = SignatureCertificateType.Signature_CT_X509;

                    //X509形式を格納
                    if (isCertificate)
                    {
                        // The X509 certificate is loaded only when the file exists; if it is
                        // missing, X509Certificate stays unset while CertificateType still says
                        // X509. A file that X509Certificate2 cannot parse throws here, and this
                        // method does not catch it.
                        signatureData.X509Certificate = new X509Certificate2(certificatePath);
                    }
                }
                else
                {
                    //署名証明書のタイプ
                    signatureData.CertificateType = SignatureCertificateType.Signature_CT_None;
                }

                //表示
                signatureData.Visible = signature.IsSignatureVisible();

                //署名作成方法(署名時の形式)
                signatureData.SignMethod = signature.GetSigningMethod();

                //*追加プロパティ

                //署名者名
                signatureData.SignName = signature.GetSignatureName();

                //署名理由
                signatureData.SignReason = signature.GetSignatureReason();

                //ロケーション
                signatureData.SignLocation = signature.GetSignatureLocation();

                //連絡先
                signatureData.SignContactInfo = signature.GetSignatureContactInfo();

                //署名日時
                signatureData.SignatureDate = new DateTime();
                // The date starts as default(DateTime) with the enable flag false, so callers must
                // check IsSignatureDateEnable before trusting SignatureDate.
                signatureData.IsSignatureDateEnable = false;
                // A null return from GetSignatureDateTime leaves the defaults from the lines above
                // in place.
                DateTime? sigDate = signature.GetSignatureDateTime();
                // Only a returned value sets both the date and the flag, so the two always change
                // together.
                if (sigDate.HasValue == true)
                {
                    // The value is copied out of the nullable before the flag is raised.
                    signatureData.SignatureDate = sigDate.Value;
                    // From here on SignatureDate holds a real signing time for this entry.
                    signatureData.IsSignatureDateEnable = true;
                }

                //ロゴ画像ファイルパス
                if (i_isMakeLogo)
                {
                    // If converting the signature ID fails, the logo ID stays 0 and the logo file
                    // is still produced with 0 in its name prefix.
                    uint logoID = 0;

                    // The conversion is guarded on its own so that one failure does not drop the
                    // whole signature entry from the list.
                    try
                    {
                        // The signature's annotation ID is needed only to build the logo file name
                        // prefix.
                        logoID = convertSignatureIdToAnnotationId(signatureData.SignatureID);
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and swallowed here, unlike the other catch
                        // blocks in this file, which rethrow.
                        CDtDefines.LOGGER.LogErrorException(ex);
                    }

                    // The prefix combines this page's ID with the logo ID, so logo image files
                    // from different pages or annotations get different names in
                    // TemporaryImagePath.
                    string preFix = CDtDALVINIAAccessCommon.MakeImageFilePreFix(this._pageID, logoID);

                    // The path returned by GetSignatureLogo is stored as the logo path; no logo is
                    // asked for when i_isMakeLogo is false.
                    signatureData.LogoFilePath = signature.GetSignatureLogo(TemporaryImagePath, preFix);
                }

                //追加
                signatureDataList.Add(signatureData);
            }

            // The entries are in the same order as the IDs that were processed.
            return signatureDataList;
        }

        /// <summary>
        /// 指定した署名IDのAcroForm領域を取得
        /// </summary>
        /// <param name="iObjectID">署名ID（※注意）署名ID = Object ID</param>
        /// <returns>CDtDALVINIAAcroFieldAccess</returns>
        internal CDtDALVINIAAcroFieldAccess GetAcroFieldAcccess(int iObjectID)
        {
            // Stays null if the library throws and SupportCPDFLAPIException returns without
            // throwing.
            CDtDALVINIAAcroFieldAccess acroFieldAcccess = null;
            // Both the field lookup and the wrapper construction are covered by the same handlers.
            try
            {
                // The wrapper receives this page access as its owner, together with the raw field
                // found by object ID.
                acroFieldAcccess = new CDtDALVINIAAcroFieldAccess(m_dalviniaPage.GetAcroField(iObjectID), this);
            }
            catch (CIwAPIException ex)
            {
                // Library exceptions are routed to the shared handler; whether this method then
                // returns null depends on that handler.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // Any other exception is logged before it is rethrown.
                CDtDefines.LOGGER.LogErrorException(ex);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }

            return acroFieldAcccess;
        }
        #endregion

        #region Annotation

        /// <summary>
        /// 円形のアノテーションを生成する
        /// <para>アノテーションIDは、メソッド側で生成します。</para>
        /// </summary>
        /// <param name="i_willCreateAnnotation">生成するアノテーション情報</param>
        /// <returns>CDtDALVINIAAnnotationAccess</returns>
        internal CDtDALVINIAAnnotationAccess CreateCircleAnnotation(
            CDtAbstractAnnotationInfo i_willCreateAnnotation
            )
        {
            // If the info is not a CDtCircleAnnotationInfo, the as cast yields null, and the first
            // property access below throws NullReferenceException, which the general catch logs
            // and rethrows.
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = null;
            // The external rectangle is converted with the page size because WPF and the library
            // measure Y in opposite directions.
            try
            {
                //▼▼▼▼▼▼▼▼ ページサイズ取得処理設計書のストラテジー②を行う.限定的な処理なら直接型変換行う. ▼▼▼▼▼▼▼▼▼▼▼

                CDtCircleAnnotationInfo circleAnnotInfo = i_willCreateAnnotation as CDtCircleAnnotationInfo;

                //ページサイズ取得用
                Size pageSize = this.GetPageSize();

                //アノテーション外接矩形
                CIwDALVINIAFixedRect dalviniaRect =
                    CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(circleAnnotInfo.ExternalRect, pageSize);

                //グラフィック属性
                CIwPathState attribute = CDtDALVINIAAnnotationAccessEdit.MakePathState(circleAnnotInfo.AppAnnotationType,
                    circleAnnotInfo.TransFill,
                    circleAnnotInfo.TransStroke,
                    circleAnnotInfo.FillColor24Bit,
                    circleAnnotInfo.StrokeColor24Bit,
                    circleAnnotInfo.BorderlineStyle,
                    circleAnnotInfo.BorderlineWidth);

                //円アノテーション生成
                dalviniaAnnotationAccess = new CDtDALVINIAAnnotationAccess(m_dalviniaPage.CreateCircleAnnotation(dalviniaRect, attribute), _pageID, pageSize, this);

                //作成者を格納
                dalviniaAnnotationAccess.SetAnnotationAuthor(circleAnnotInfo.Author);

                //プライベートデータを格納する
                dalviniaAnnotationAccess.SetPrivateData(circleAnnotInfo);
            }
            catch (CIwAPIException ex)
            {
                // If this handler returns, the method returns whatever dalviniaAnnotationAccess
                // holds at that point, which is null when creation itself failed.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // Failures after creation, such as in SetAnnotationAuthor or SetPrivateData, are
                // logged here and rethrown.
                CDtDefines.LOGGER.LogErrorException(ex);
                // The annotation already created on the page is not removed on this path.
                throw;
            }

            // On success, the wrapper already carries the author and the private data.
            return dalviniaAnnotationAccess;
        }

        /// <summary>
        /// 四角形のアノテーションを生成する
        /// <para>アノテーションIDは、メソッド側で生成します。</para>
        /// </summary>
        /// <param name="i_willCreateAnnotation">生成するアノテーション情報</param>
        /// <returns>CDtDALVINIAAnnotationAccess</returns>
        internal CDtDALVINIAAnnotationAccess CreateSquareAnnotation(CDtAbstractAnnotationInfo i_willCreateAnnotation)
        {
            // Same sequence as the circle method, but it calls CreateSquareAnnotation with the
            // same kind of converted outer rectangle.
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = null;
            // A non-square info object yields null from the cast, and the resulting
            // NullReferenceException is logged and rethrown below.
            try
            {
                //▼▼▼▼▼▼▼▼ ページサイズ取得処理設計書のストラテジー②を行う.限定的な処理なら直接型変換行う. ▼▼▼▼▼▼▼▼▼▼▼

                CDtSquareAnnotationInfo squareAnnotInfo = i_willCreateAnnotation as CDtSquareAnnotationInfo;

                //ページサイズ取得用
                Size pageSize = this.GetPageSize();

                //アノテーション外接矩形
                CIwDALVINIAFixedRect cnplrect =
                    CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(squareAnnotInfo.ExternalRect, pageSize);

                //グラフィック属性
                CIwPathState attribute = CDtDALVINIAAnnotationAccessEdit.MakePathState(squareAnnotInfo.AppAnnotationType,
                    squareAnnotInfo.TransFill,
                    squareAnnotInfo.TransStroke,
                    squareAnnotInfo.FillColor24Bit,
                    squareAnnotInfo.StrokeColor24Bit,
                    squareAnnotInfo.BorderlineStyle,
                    squareAnnotInfo.BorderlineWidth);

                //四角アノテーション生成
                dalviniaAnnotationAccess = new CDtDALVINIAAnnotationAccess(m_dalviniaPage.CreateSquareAnnotation(cnplrect, attribute), _pageID, GetPageSize(), this);

                //作成者を格納
                dalviniaAnnotationAccess.SetAnnotationAuthor(squareAnnotInfo.Author);

                //プライベートデータを格納する
                dalviniaAnnotationAccess.SetPrivateData(squareAnnotInfo);
            }
            catch (CIwAPIException ex)
            {
                // The return value after a handled library exception follows the same rule as in
                // the circle method.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // Errors after the square is created are logged and rethrown without removing the
                // square from the page.
                CDtDefines.LOGGER.LogErrorException(ex);
                // The original stack trace is kept.
                throw;
            }

            // The wrapper is constructed with a second GetPageSize result, not with the pageSize
            // local used for the rectangle.
            return dalviniaAnnotationAccess;
        }

        /// <summary>
        /// ジグザグのアノテーションを生成する
        /// <para>アノテーションIDは、メソッド側で生成します。</para>
        /// </summary>
        /// <param name="i_willCreateAnnotation">生成するアノテーション情報</param>
        /// <returns>CDtDALVINIAAnnotationAccess</returns>
        internal CDtDALVINIAAnnotationAccess CreatePolygonAnnotation(
            CDtAbstractAnnotationInfo 			i_willCreateAnnotation
            )
        {
            // Builds a closed polygon from the info's vertex list.
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = null;
            // The cast is unchecked, so a wrong info type fails at the vertex count read with
            // NullReferenceException.
            try
            {
                //▼▼▼▼▼▼▼▼ ページサイズ取得処理設計書のストラテジー②を行う.限定的な処理なら直接型変換行う. ▼▼▼▼▼▼▼▼▼▼▼

                CDtPolygonAnnotationInfo polygonAnnotInfo 	= i_willCreateAnnotation as CDtPolygonAnnotationInfo;

                //ページサイズ取得用
                Size pageSize = GetPageSize();

                //アノテーション外形(閉じ領域)
                CIwDALVINIAFixedPoint[] dalviniaPoints = new CIwDALVINIAFixedPoint[polygonAnnotInfo.VerticesPositions.Count];
                // Vertices keep their order, so the point array matches the WPF vertex list one to
                // one; an empty list produces an empty array for the library call.
                for (int i = 0; i < polygonAnnotInfo.VerticesPositions.Count; i++)
                {
                    // Each vertex is flipped into library coordinates against the same page size.
                    dalviniaPoints[i] = CDtPDFModelCommon.ConvertToCPDFLPoint(polygonAnnotInfo.VerticesPositions[i], pageSize);
                }

                //グラフィック属性
                CIwPathState attribute = CDtDALVINIAAnnotationAccessEdit.MakePathState(polygonAnnotInfo.AppAnnotationType,
                    polygonAnnotInfo.TransFill,
                    polygonAnnotInfo.TransStroke,
                    polygonAnnotInfo.FillColor24Bit,
                    polygonAnnotInfo.StrokeColor24Bit,
                    polygonAnnotInfo.BorderlineStyle,
                    polygonAnnotInfo.BorderlineWidth);

                //ジグザグアノテーション生成
                dalviniaAnnotationAccess = new CDtDALVINIAAnnotationAccess(m_dalviniaPage.CreatePolygonAnnotation(dalviniaPoints, attribute), _pageID, pageSize, this);

                //作成者を格納
                dalviniaAnnotationAccess.SetAnnotationAuthor(polygonAnnotInfo.Author);

                //プライベートデータを格納する
                dalviniaAnnotationAccess.SetPrivateData(polygonAnnotInfo);
            }
            catch (CIwAPIException ex)
            {
                // A library exception raised for an invalid point array also ends up in this
                // handler.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // Other errors are logged before being rethrown.
                CDtDefines.LOGGER.LogErrorException(ex);
                // The stack trace is kept.
                throw;
            }

            // Returns null only if the library call failed and the handler did not throw.
            return dalviniaAnnotationAccess;
        }

        /// <summary>
        /// 線分のアノテーションを生成する
        /// <para>アノテーションIDは、メソッド側で生成します。</para>
        /// </summary>
        /// <param name="i_willCreateAnnotation">生成するアノテーション情報</param>
        /// <returns>CDtDALVINIAAnnotationAccess</returns>
        internal CDtDALVINIAAnnotationAccess CreateLineAnnotation(
            CDtAbstractAnnotationInfo 			i_willCreateAnnotation
            )
        {
            // The line variant reads the Line-prefixed colour, style and width properties instead
            // of the Fill and Border ones used by the shapes above.
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = null;
            // A wrong info type fails at the StartPoint read and is logged and rethrown.
            try
            {
                //▼▼▼▼▼▼▼▼ ページサイズ取得処理設計書のストラテジー②を行う.限定的な処理なら直接型変換行う. ▼▼▼▼▼▼▼▼▼▼▼

                CDtLineAnnotationInfo lineAnnotInfo 		= i_willCreateAnnotation as CDtLineAnnotationInfo;

                //ページサイズ取得用
                Size pageSize = GetPageSize();

                //始点・終点情報
                CIwDALVINIAFixedPoint dalviniaStartPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(lineAnnotInfo.StartPoint, pageSize);
                // Both end points use the same page size, so the line's direction is preserved
                // after the Y flip.
                CIwDALVINIAFixedPoint dalviniaEndPoint = CDtPDFModelCommon.ConvertToCPDFLPoint(lineAnnotInfo.EndPoint, pageSize);

                //グラフィック属性
                CIwPathState attribute = CDtDALVINIAAnnotationAccessEdit.MakePathState(
                    lineAnnotInfo.AppAnnotationType,
                    lineAnnotInfo.TransLineFill,
                    lineAnnotInfo.TransLineStroke,
                    lineAnnotInfo.LineFillColor24Bit,
                    lineAnnotInfo.LineStrokeColor24Bit,
                    lineAnnotInfo.LineStyle,
                    lineAnnotInfo.LineWidth);

                //Lineの場合はArrowが先、Circleが後とする
                IwEndPointStyle sPointStyle		= CDtDALVINIAAccessCommon.ConvertToCPDFLLineEndType(lineAnnotInfo.LineStartPointStyle);
                // Start and end styles are converted separately, so each end can have its own
                // marker or none.
                IwEndPointStyle ePointStyle		= CDtDALVINIAAccessCommon.ConvertToCPDFLLineEndType(lineAnnotInfo.LineEndPointStyle);

                //Arrow または Circle利用であれば設定する
                CIwEndPointSetting arrowCircleSetting = null;
                // The end-marker settings are built only when at least one end has a marker; with
                // two None ends, null is passed and ArrowUnitLength and CircleUnitRadius are
                // ignored.
                if(sPointStyle != IwEndPointStyle.None
                    || ePointStyle != IwEndPointStyle.None)
                {
                    // One settings object serves both ends, so the arrow length and circle radius
                    // cannot differ between the start and the end.
                    arrowCircleSetting = new CIwEndPointSetting();
                    // DoubleToFixed turns the WPF double into the library's fixed-point value.
                    arrowCircleSetting.ArrowUnitLength
                        = CIwTypeConverter.DoubleToFixed(lineAnnotInfo.ArrowUnitLength);

                    // The circle radius is set even when only arrows are used, because both values
                    // are always copied together.
                    arrowCircleSetting.CircleUnitRadius
                        = CIwTypeConverter.DoubleToFixed(lineAnnotInfo.CircleUnitRadius);
                }

                //直線アノテーション生成
                dalviniaAnnotationAccess = new CDtDALVINIAAnnotationAccess(
                    m_dalviniaPage.CreateLineAnnotation(
                    dalviniaStartPoint,
                    dalviniaEndPoint,
                    attribute,
                    sPointStyle,
                    ePointStyle,
                    arrowCircleSetting),
                    _pageID, pageSize, this);

                //作成者を格納
                dalviniaAnnotationAccess.SetAnnotationAuthor(lineAnnotInfo.Author);

                //プライベートデータを格納する
                dalviniaAnnotationAccess.SetPrivateData(lineAnnotInfo);
            }
            catch (CIwAPIException ex)
            {
                // The return value after a handled library exception follows the same rule as in
                // the other creation methods.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // Errors after the line exists are logged and rethrown, and the line stays on the
                // page.
                CDtDefines.LOGGER.LogErrorException(ex);
                // The stack trace is kept.
                throw;
            }

            // The wrapper holds the page size the points were converted with.
            return dalviniaAnnotationAccess;
        }

        /// <summary>
        /// 折れ線のアノテーションを生成する
        /// <para>アノテーションIDは、メソッド側で生成します。</para>
        /// </summary>
        /// <param name="i_willCreateAnnotation">生成するアノテーション情報</param>
        /// <returns>CDtDALVINIAAnnotationAccess</returns>
        internal CDtDALVINIAAnnotationAccess CreatePolylineAnnotation(
            CDtAbstractAnnotationInfo i_willCreateAnnotation
            )
        {
            // The same steps as the line method, but over a vertex array instead of two points.
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = null;
            // A wrong info type fails at the vertex count read.
            try
            {
                //▼▼▼▼▼▼▼▼ ページサイズ取得処理設計書のストラテジー②を行う.限定的な処理なら直接型変換行う. ▼▼▼▼▼▼▼▼▼▼▼

                CDtPolylineAnnotationInfo polylineAnnotInfo = i_willCreateAnnotation as CDtPolylineAnnotationInfo;

                //ページサイズ取得用
                Size pageSize = GetPageSize();

                //頂点
                CIwDALVINIAFixedPoint[] dalviniaPoints = new CIwDALVINIAFixedPoint[polylineAnnotInfo.VerticesPositions.Count];
                // Points keep their order, which sets which vertex is the start and which is the
                // end for the end markers.
                for (int i = 0; i < polylineAnnotInfo.VerticesPositions.Count; i++)
                {
                    // Every vertex is flipped against the same page size.
                    dalviniaPoints[i] = CDtPDFModelCommon.ConvertToCPDFLPoint(polylineAnnotInfo.VerticesPositions[i], pageSize);
                }

                //グラフィック属性
                CIwPathState attribute = CDtDALVINIAAnnotationAccessEdit.MakePathState(
                    polylineAnnotInfo.AppAnnotationType,
                    polylineAnnotInfo.TransLineFill,
                    polylineAnnotInfo.TransLineStroke,
                    polylineAnnotInfo.LineFillColor24Bit,
                    polylineAnnotInfo.LineStrokeColor24Bit,
                    polylineAnnotInfo.LineStyle,
                    polylineAnnotInfo.LineWidth);

                //Lineの場合はArrowが先、Circleが後とする
                IwEndPointStyle sPointStyle 		= CDtDALVINIAAccessCommon.ConvertToCPDFLLineEndType(polylineAnnotInfo.LineStartPointStyle);
                // The start style applies to the first vertex and the end style to the last one.
                IwEndPointStyle ePointStyle 		= CDtDALVINIAAccessCommon.ConvertToCPDFLLineEndType(polylineAnnotInfo.LineEndPointStyle);

                //Arrow または Circle利用であれば設定する
                CIwEndPointSetting arrowCircleSetting = null;
                // The settings stay null unless at least one end has a marker.
                if(sPointStyle != IwEndPointStyle.None
                    || ePointStyle != IwEndPointStyle.None)
                {
                    // Both ends share this single settings object.
                    arrowCircleSetting = new CIwEndPointSetting();
                    // The arrow length is copied whenever either end is styled.
                    arrowCircleSetting.ArrowUnitLength
                        = CIwTypeConverter.DoubleToFixed(polylineAnnotInfo.ArrowUnitLength);

                    // The circle radius is copied together with the arrow length.
                    arrowCircleSetting.CircleUnitRadius
                        = CIwTypeConverter.DoubleToFixed(polylineAnnotInfo.CircleUnitRadius);
                }

                //Polylineアノテーション生成
                dalviniaAnnotationAccess = new CDtDALVINIAAnnotationAccess(
                    m_dalviniaPage.CreatePolylineAnnotation(
                    dalviniaPoints,
                    attribute,
                    sPointStyle,
                    ePointStyle,
                    arrowCircleSetting),
                    _pageID, GetPageSize(), this);

                //作成者を格納
                dalviniaAnnotationAccess.SetAnnotationAuthor(polylineAnnotInfo.Author);

                //プライベートデータを格納する
                dalviniaAnnotationAccess.SetPrivateData(polylineAnnotInfo);
            }
            catch (CIwAPIException ex)
            {
                // Same handler as the other creation methods.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // Later failures are logged and rethrown.
                CDtDefines.LOGGER.LogErrorException(ex);
                // The stack trace is kept.
                throw;
            }

            // The wrapper is built with a fresh GetPageSize result, not with the pageSize local.
            return dalviniaAnnotationAccess;
        }

        /// <summary>
        /// ペンのアノテーションを生成する
        /// <para>アノテーションIDは、メソッド側で生成します。</para>
        /// </summary>
        /// <param name="i_willCreateAnnotation">生成するアノテーション情報</param>
        /// <returns>CDtDALVINIAAnnotationAccess</returns>
        internal CDtDALVINIAAnnotationAccess CreateInkAnnotation(CDtAbstractAnnotationInfo i_willCreateAnnotation)
        {
            // All strokes of the info go into a single ink annotation: the first stroke creates
            // it, and each later stroke is appended to it.
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = null;
            // A wrong info type fails at the InkStrokes read.
            try
            {
                //▼▼▼▼▼▼▼▼ ページサイズ取得処理設計書のストラテジー②を行う.限定的な処理なら直接型変換行う. ▼▼▼▼▼▼▼▼▼▼▼

                CDtInkAnnotationInfo inkAnnotInfo = i_willCreateAnnotation as CDtInkAnnotationInfo;

                //PenアノテーションはiFL-DTDおよびコアにてペンストロークの追加により座標系点配列が多次元化しました.
                //CDtInkAnnotationでは,PenアノテーションをPenストロークの個数だけ生成する形をとります.

                //Inkアノテーションで作り直し

                Size pageSize = this.GetPageSize();

                //▼▼▼Ink生成▼▼▼
                CIwDALVINIAAnnotation m_newInk = null;
                // The stroke count is read once; it decides which append is marked as the last.
                int p_inkLength = inkAnnotInfo.InkStrokes.Count;

                // Example with 3 strokes: i=0 creates the annotation, i=1 appends with isLastList
                // false, and i=2 appends with true. With a single stroke no append runs, so none
                // is ever flagged last. With zero strokes m_newInk stays null and null is wrapped
                // below.
                for (int i = 0; i < p_inkLength; i++)
                {
                    // A fresh point list per stroke keeps the strokes separate in the library.
                    List<CIwDALVINIAFixedPoint> strokesList = new List<CIwDALVINIAFixedPoint>();

                    // Each point of the stroke is converted from WPF units to library coordinates
                    // in drawing order.
                    foreach (Point p_stroke in inkAnnotInfo.InkStrokes[i].InkPoints)
                    {
                        //WPFの表示サイズの単位であるので
                        //CPDFLの表示をするときに必要なPoint座標系に変換して使う
                        CIwDALVINIAFixedPoint point = CDtPDFModelCommon.ConvertToCPDFLPoint(p_stroke, pageSize);

                        //配列にする
                        strokesList.Add(point);
                    }

                    // The library calls take arrays, so the list is copied into one per stroke.
                    CIwDALVINIAFixedPoint[] arStrokesPoints = strokesList.ToArray();

                    // The path state is built only once, when the first stroke creates the
                    // annotation; later strokes reuse its style.
                    if (m_newInk == null)
                    {
                        // int.MinValue is passed in the fill-colour position rather than a colour
                        // from the info; only the stroke colour comes from the info.
                        CIwPathState attribute = CDtDALVINIAAnnotationAccessEdit.MakePathState(
                            inkAnnotInfo.AppAnnotationType,
                            inkAnnotInfo.TransLineFill,
                            inkAnnotInfo.TransLineStroke,
                            int.MinValue,
                            inkAnnotInfo.LineStrokeColor24Bit,
                            inkAnnotInfo.LineStyle,
                            inkAnnotInfo.LineWidth);

                        //Inkアノテーションを新規に作成します
                        m_newInk = m_dalviniaPage.CreateInkAnnotation(
                            arStrokesPoints,
                            attribute);
                    }
                    else
                    {
                        // True only for the final stroke index, so the library is told on the last
                        // append that no more points follow.
                        bool isLastList = (i == p_inkLength - 1) ? true : false;

                        //Inkアノテーションを更新します
                        (m_newInk as CIwDALVINIAInkAnnotation).AddInkPoints(
                            arStrokesPoints,
                            isLastList);
                    }
                }

                // After the loop the same annotation, now holding every stroke, is wrapped once.
                dalviniaAnnotationAccess = new CDtDALVINIAAnnotationAccess(m_newInk, _pageID, pageSize, this);
                //▲▲▲Ink生成▲▲▲

                //作成者を格納
                dalviniaAnnotationAccess.SetAnnotationAuthor(inkAnnotInfo.Author);

                //プライベートデータを格納する
                dalviniaAnnotationAccess.SetPrivateData(inkAnnotInfo);
            }
            catch (CIwAPIException ex)
            {
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            }

            return dalviniaAnnotationAccess;
        }

        /// <summary>
        /// テキストボックスのアノテーションを生成する
        /// <para>アノテーションIDは、メソッド側で生成します。</para>
        /// </summary>
        /// <param name="i_willCreateAnnotation">生成するアノテーション情報</param>
        /// <returns>CDtDALVINIAAnnotationAccess</returns>
        internal CDtDALVINIAAnnotationAccess CreateFreeTextAnnotation(
            CDtAbstractAnnotationInfo i_willCreateAnnotation
            )
        {
            // Returns null if the text step is cancelled or fails, because the finally block
            // removes the annotation and clears this reference.
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = null;
            // isGenerated and isCanceled together decide whether the finally block removes the
            // annotation: both must be true.
            bool isGenerated = false;   //生成されたかどうか
            // It is set on a false text result, on a library exception, and on any other
            // exception.
            bool isCanceled = false;    //キャンセルされたかどうか
            // A wrong info type fails at the ExternalRect read, before anything exists on the
            // page, so nothing is removed.
            try
            {
                //▼▼▼▼▼▼▼▼ ページサイズ取得処理設計書のストラテジー②を行う.限定的な処理なら直接型変換行う. ▼▼▼▼▼▼▼▼▼▼▼

                CDtFreeTextAnnotationInfo freeAnnotInfo = i_willCreateAnnotation as CDtFreeTextAnnotationInfo;

                //ページサイズ取得用
                Size pageSize = this.GetPageSize();

                //矩形情報
                CIwDALVINIAFixedRect dalviniaRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(freeAnnotInfo.ExternalRect, pageSize);

                //フリーテキスト(CPDFL)
                CIwPathState attribute = CDtDALVINIAAnnotationAccessEdit.MakePathState(
                    freeAnnotInfo.AppAnnotationType,
                    freeAnnotInfo.TransFill,
                    freeAnnotInfo.TransStroke,
                    freeAnnotInfo.FillColor24Bit,
                    freeAnnotInfo.StrokeColor24Bit,
                    freeAnnotInfo.BorderlineStyle,
                    freeAnnotInfo.BorderlineWidth);

                // Passes no leader points, a None end style, and no end-marker settings, so the
                // box is created without a callout line.
                CIwDALVINIAFreeTextAnnotation freeTextAnnot = m_dalviniaPage.CreateFreeTextAnnotation(
                    dalviniaRect,
                    attribute,
                    null,
                    IwEndPointStyle.None,
                    null,
                    null,
                    null,
                    true);

                // Set right after creation, so any later cancellation removes this annotation from
                // the page.
                isGenerated = true;

                // The wrapper is created before the text step, which works on it.
                dalviniaAnnotationAccess = new CDtDALVINIAAnnotationAccess(
                    freeTextAnnot,
                    _pageID, pageSize, this);

                //作成者を格納
                dalviniaAnnotationAccess.SetAnnotationAuthor(freeAnnotInfo.Author);

                //テキストを格納
                Rect annotArea = dalviniaAnnotationAccess.GetAnnotationArea();
                // WillUpdateAppearance is called before the text layout; it is then matched by
                // UpdateAppearance on success or CancelAppearance on failure.
                dalviniaAnnotationAccess.WillUpdateAppearance(IwAnnotationType.AnnotationFreeText);
                // The rich text is laid out in the area the library reports for the new
                // annotation, together with the rotation angle and border width.
                bool result = dalviniaAnnotationAccess.CreateContentsEditorTextInfo(
                    freeAnnotInfo.RichTextData,
                    annotArea,
                    freeAnnotInfo.DrawRotateAngle,
                    freeAnnotInfo.BorderlineWidth);

                // A false result is treated as the user cancelling text extraction.
                if (result == true)
                {
                    // The appearance is committed, and the private data and path state are stored,
                    // only on success.
                    dalviniaAnnotationAccess.UpdateAppearance(IwAnnotationType.AnnotationFreeText);

                    //プライベートデータを格納する
                    dalviniaAnnotationAccess.SetPrivateData(freeAnnotInfo);

                    //グラフィック属性を格納する
                    dalviniaAnnotationAccess.SetPathState(attribute);
                }
                else
                {
                    //テキスト文字列抽出時キャンセルされた
                    isCanceled = true;
                    // Cancelling the appearance ends the pending update; the finally block then
                    // deletes the annotation.
                    dalviniaAnnotationAccess.CancelAppearance(IwAnnotationType.AnnotationFreeText);
                }
            }
            catch (CIwAPIException ex)
            {
                //テキスト文字列抽出時キャンセル
                isCanceled = true;
                // A library exception also counts as cancellation, so the created annotation is
                // removed whatever the handler does.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // Other failures are logged here.
                CDtDefines.LOGGER.LogErrorException(ex);
                // The flag is set before rethrowing so the finally block still removes the
                // annotation.
                isCanceled = true;
                // The finally block runs before the exception leaves the method.
                throw;
            }
            finally
            {
                //失敗したら消しておく
                if (isGenerated == true && isCanceled == true)
                {
                    //失敗したアノテーションを消しておく
                    IList<UInt32> removeIDList = new List<UInt32>();
                    // The ID is read from the wrapper, so removal relies on the wrapper having
                    // been constructed.
                    removeIDList.Add(dalviniaAnnotationAccess.GetAnnotationID());
                    // RemoveAnnotation takes a list; here it holds just this one ID.
                    RemoveAnnotation(removeIDList);

                    // Clearing the reference makes the method return null after a cancellation.
                    dalviniaAnnotationAccess = null;
                }
            }

            // Non-null only when the text was stored and the appearance committed.
            return dalviniaAnnotationAccess;
        }

        /// <summary>
        /// 吹き出し線アノテーションを生成します.
        /// 吹き出し線アノテーションはFreeTextアノテーションをマッピングしますがCPDFLメソッドで直接生成しないのはメモリ管理を厳密に行う必要がある為です.
        /// (注意)CreateFreeTextAnnotation()を呼んでいるのは,登録されたコールアウトアノテーションを選択したとき,TextBoxアノテーションと判定されない為です.
        /// あくまでも総称としてのFreeTextアノテーションであることを理解してください.
        /// </summary>
        internal CDtDALVINIAAnnotationAccess CreateCalloutAnnotation(
            CDtAbstractAnnotationInfo i_willCreateAnnotation
            )
        {
            // Uses the same generate-then-cancel cleanup as the free-text method, with an optional
            // leader line added.
            CDtDALVINIAAnnotationAccess dalviniaAnnotationAccess = null;
            // Together with isCanceled, decides whether the finally block removes the annotation.
            bool isGenerated = false;   //生成されたかどうか
            // It is set on a false text result or on any exception.
            bool isCanceled = false;    //キャンセルされたかどうか
            // A wrong info type fails before anything exists on the page.
            try
            {
                //▲▲▲▲▲▲▲▲ ページサイズ取得処理設計書のストラテジー②を行う.限定的な処理なら直接型変換行う. ▲▲▲▲▲▲▲▲▲▲▲

                CDtCalloutAnnotationInfo calloutAnnotInfo = i_willCreateAnnotation as CDtCalloutAnnotationInfo;

                //ページサイズ取得用
                Size pageSize = GetPageSize();

                //矩形情報
                CIwDALVINIAFixedRect dalviniaRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(calloutAnnotInfo.ExternalRect, pageSize);

                //フリーテキスト(CPDFL)
                CIwPathState attribute = CDtDALVINIAAnnotationAccessEdit.MakePathState(
                    calloutAnnotInfo.AppAnnotationType,
                    calloutAnnotInfo.TransFill,
                    calloutAnnotInfo.TransStroke,
                    calloutAnnotInfo.FillColor24Bit,
                    calloutAnnotInfo.StrokeColor24Bit,
                    calloutAnnotInfo.BorderlineStyle,
                    calloutAnnotInfo.BorderlineWidth);

                //カウトオーバーアノテーションの作成処理
                //点情報
                CIwDALVINIAFixedPoint[] callPoints = null;

                //引き出し線ある場合
                if (calloutAnnotInfo.IsStartPointExist == true && calloutAnnotInfo.IsMidPointExist && calloutAnnotInfo.IsEndPointExist)
                {
                    // With start, middle and end all present, the leader line has three points in
                    // that order.
                    callPoints = new CIwDALVINIAFixedPoint[3];
                    // Each point is converted against the same page size.
                    callPoints[0] = CDtPDFModelCommon.ConvertToCPDFLPoint(calloutAnnotInfo.StartPoint, pageSize);
                    // The middle point is the bend of the leader line.
                    callPoints[1] = CDtPDFModelCommon.ConvertToCPDFLPoint(calloutAnnotInfo.MidPoint, pageSize);
                    // The end point is the last of the three.
                    callPoints[2] = CDtPDFModelCommon.ConvertToCPDFLPoint(calloutAnnotInfo.EndPoint, pageSize);
                }
                else if (
                    calloutAnnotInfo.IsStartPointExist == true
                    && calloutAnnotInfo.IsMidPointExist == false
                    && calloutAnnotInfo.IsEndPointExist == true
                    )
                {
                    // Without a middle point the leader line is a straight two-point line; any
                    // other combination leaves callPoints null, giving a box with no leader line.
                    callPoints = new CIwDALVINIAFixedPoint[2];
                    // The start point comes first in the array.
                    callPoints[0] = CDtPDFModelCommon.ConvertToCPDFLPoint(calloutAnnotInfo.StartPoint, pageSize);
                    // The end point follows directly, with no bend.
                    callPoints[1] = CDtPDFModelCommon.ConvertToCPDFLPoint(calloutAnnotInfo.EndPoint, pageSize);
                }

                // Only the start style is read, so the leader line can carry a marker at its start
                // point only.
                IwEndPointStyle startPointStyle = CDtDALVINIAAccessCommon.ConvertToCPDFLLineEndType(calloutAnnotInfo.LineStartPointStyle);
                // Stays null when the start has no marker.
                CIwEndPointSetting arrowCircleSetting = null;
                // The marker settings are built only for a styled start.
                if (startPointStyle != IwEndPointStyle.None)
                {
                    // A single settings object holds both values.
                    arrowCircleSetting = new CIwEndPointSetting();
                    // The arrow length is converted to fixed point.
                    arrowCircleSetting.ArrowUnitLength
                        = CIwTypeConverter.DoubleToFixed(calloutAnnotInfo.ArrowUnitLength);

                    // The circle radius is copied together with the arrow length.
                    arrowCircleSetting.CircleUnitRadius
                        = CIwTypeConverter.DoubleToFixed(calloutAnnotInfo.CircleUnitRadius);
                }

                // The same free-text creation as the text-box method, but with the leader points,
                // the start style and the marker settings filled in.
                CIwDALVINIAFreeTextAnnotation freeTextAnnot = m_dalviniaPage.CreateFreeTextAnnotation(
                    dalviniaRect,
                    attribute,
                    callPoints,
                    startPointStyle,
                    arrowCircleSetting,
                    null,
                    null,
                    true);

                // From here on, a cancellation or failure removes this annotation.
                isGenerated = true;

                // The text step below works on this wrapper.
                dalviniaAnnotationAccess = new CDtDALVINIAAnnotationAccess(
                    freeTextAnnot,
                    _pageID, pageSize, this);

                //作成者を格納
                dalviniaAnnotationAccess.SetAnnotationAuthor(calloutAnnotInfo.Author);

                //テキストを格納
                Rect freeTextBoxArea = dalviniaAnnotationAccess.GetFreeTextBoxArea();
                // The text is laid out in the area from GetFreeTextBoxArea, where the text-box
                // method uses GetAnnotationArea.
                dalviniaAnnotationAccess.WillUpdateAppearance(IwAnnotationType.AnnotationFreeText);
                // A false result means the text step was cancelled.
                bool result = dalviniaAnnotationAccess.CreateContentsEditorTextInfo(
                    calloutAnnotInfo.RichTextData,
                    freeTextBoxArea,
                    calloutAnnotInfo.DrawRotateAngle,
                    calloutAnnotInfo.BorderlineWidth);

                // Success commits the appearance and stores the private data and path state.
                if(result == true)
                {
                    // Ends the update started by WillUpdateAppearance.
                    dalviniaAnnotationAccess.UpdateAppearance(IwAnnotationType.AnnotationFreeText);

                    //プライベートデータを格納する
                    dalviniaAnnotationAccess.SetPrivateData(calloutAnnotInfo);

                    //グラフィック属性を格納する
                    dalviniaAnnotationAccess.SetPathState(attribute);
                }
                else
                {
                    //テキスト文字列抽出時キャンセルされた
                    isCanceled = true;
                    // Ends the pending update before the finally block deletes the annotation.
                    dalviniaAnnotationAccess.CancelAppearance(IwAnnotationType.AnnotationFreeText);
                }
            }
            catch (CIwAPIException ex)
            {
                //テキスト文字列抽出時キャンセル
                isCanceled = true;
                // Marked as cancelled before the handler, so cleanup runs even if the handler
                // rethrows.
                SupportCPDFLAPIException(ex);
            }
            catch (Exception ex)
            {
                // Other failures are logged here.
                CDtDefines.LOGGER.LogErrorException(ex);
                // Set before rethrowing so the finally block still removes the annotation.
                isCanceled = true;
                // The stack trace is kept.
                throw;
            }
            finally
            {
                //失敗したら消しておく
                if (isGenerated == true && isCanceled == true)
                {
                    //失敗したアノテーションを消しておく
                    IList<UInt32> removeIDList = new List<UInt32>();
                    // The ID is read from the wrapper before removal.
                    removeIDList.Add(dalviniaAnnotationAccess.GetAnnotationID());
                    // Removes the one failed callout from the page.
                    RemoveAnnotation(removeIDList);

                    // The caller receives null after a cancellation.
                    dalviniaAnnotationAccess = null;
                }
            }

            // Non-null only when the text step succeeded.
            return dalviniaAnnotationAccess;
        }

        #endregion
    }
}
