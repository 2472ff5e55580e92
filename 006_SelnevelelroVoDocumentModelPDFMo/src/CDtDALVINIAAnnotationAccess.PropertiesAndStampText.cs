/*
 * Reads and writes the properties of one native annotation wrapper, `m_dalviniaAnnotation`: type,
 * author, title, creation and modified dates, private data, outer and popup rectangles, the
 * free-text inner box and callout points, and a stamp's image resource. Rectangles are converted
 * between the native fixed rectangle and a WPF `Rect` through `CDtDALVINIAAccessCommon`, using
 * `m_pageSize`. Most accessors send `CIwAPIException` to `SupportCPDFLAPIException` and return a
 * default value if that returns; they log and rethrow every other exception. The summaries
 * describe an appearance cycle: `WillUpdateAppearance` first, then either `UpdateAppearance` or
 * `CancelAppearance` for the same type. `CreateContentsInStampAnnotation` splits stamp text into
 * blocks and lines, creates one edit-text object per text run, moves and rotates it to match the
 * stamp angle, clips it, and then draws the separators.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using Selnevel.iW.Common.Library.Data;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.ThreadManaged.CIwAPIException;
    internal partial class CDtDALVINIAAnnotationAccess : CDtPDFError
    {
        /// <summary>
        /// private データ編集と変更日付設定
        /// </summary>
        /// <param name="i_annotationInfo">注釈情報</param>
        internal void UpdatePrivateData(CDtAbstractAnnotationInfo i_annotationInfo)
        {
            // The current private data is read before anything is decided, because
            // `isUpdatePrivateData` needs it. When that check fails, the method returns without
            // touching the annotation, and the modified date stays unchanged too.
            CDtPDFPrivateData privateData = GetPrivateData();
            if (!isUpdatePrivateData(i_annotationInfo.AppAnnotationType, privateData)) { return; }

            // Every branch of the switch below overwrites this value, so the empty string never
            // reaches `SetPrivateData`.
            string newPrivateData = string.Empty;
            // One date object is built and used twice: inside the serialized private data and as
            // the annotation's modified date. This keeps the two timestamps identical.
            CIwDate newModifyDate = makeModifyDate();
            switch (i_annotationInfo.AppAnnotationType)
            {
                case AnnotationTypes.DateStamp:
                case AnnotationTypes.ImageStamp:
                case AnnotationTypes.HorizontalTextStampV410:
                case AnnotationTypes.VerticalTextStampV410:
                    // All four stamp kinds must arrive as `CDtStampAnnotationInfo`. Any other info
                    // class throws `InvalidCastException` here, and nothing in this method catches
                    // it.
                    CDtStampAnnotationInfo stampAnnotationInfo = (CDtStampAnnotationInfo)i_annotationInfo;
                    // Horizontal and vertical text stamps share one serializer. Date stamps use
                    // their own, and the only case left, `ImageStamp`, falls to the final `else`.
                    if (i_annotationInfo.AppAnnotationType == AnnotationTypes.HorizontalTextStampV410 || i_annotationInfo.AppAnnotationType == AnnotationTypes.VerticalTextStampV410)
                    {
                        newPrivateData = new CDtPDFPrivateDataTextStamp(stampAnnotationInfo, newModifyDate).Serialize();
                    }
                    else if (i_annotationInfo.AppAnnotationType == AnnotationTypes.DateStamp)
                    {
                        newPrivateData = new CDtPDFPrivateDataDateStamp(stampAnnotationInfo, newModifyDate).Serialize();
                    }
                    else
                    {
                        newPrivateData = new CDtPDFPrivateDataImageStamp(stampAnnotationInfo, newModifyDate).Serialize();
                    }
                    break;
                // Callout, FreeText and ManuscriptText all serialize through
                // `CDtPDFPrivateDataRichTextObject`. Each casts the info to its own class, so a
                // mismatched info object throws `InvalidCastException`.
                case AnnotationTypes.Callout:
                    newPrivateData = new CDtPDFPrivateDataRichTextObject((CDtCalloutAnnotationInfo)i_annotationInfo, newModifyDate).Serialize();
                    break;
                case AnnotationTypes.FreeText:
                    newPrivateData = new CDtPDFPrivateDataRichTextObject((CDtFreeTextAnnotationInfo)i_annotationInfo, newModifyDate).Serialize();
                    break;
                case AnnotationTypes.ManuscriptText:
                    newPrivateData = new CDtPDFPrivateDataRichTextObject((CDtManuscriptTextAnnotationInfo)i_annotationInfo, newModifyDate).Serialize();
                    break;
                // For every other type, the existing private data is kept and only its modify date
                // is refreshed. Fresh data is built from the annotation info only when none exists
                // yet.
                default:
                    if (privateData != null)
                    { // update datetime 'modifyDate'
                        privateData.UpdateModifyDate(newModifyDate);
                    }
                    else
                    {
                        privateData = new CDtPDFPrivateData(i_annotationInfo, newModifyDate);
                    }
                    newPrivateData = privateData.Serialize();
                    break;
            }
            // Both writes happen only after serialization has succeeded. This method has no
            // try/catch, so a native failure here reaches the caller, and the modified date may
            // not be set.
            m_dalviniaAnnotation.SetPrivateData(newPrivateData);
            m_dalviniaAnnotation.SetModifiedDate(newModifyDate);
        }

        /// <summary>
        /// 編集
        /// </summary>
        /// <param name="i_editAnnotationCommand">編集タイプ</param>
        internal bool CanEdit(IwEditAnnotationCommand i_editAnnotationCommand)
        {
            // The result starts as false and is filled through `ref` by the native call. If
            // `SupportCPDFLAPIException` returns instead of throwing, the caller gets false.
            bool retVal = false;
            try
            {
                m_dalviniaAnnotation.CanEdit(i_editAnnotationCommand, ref retVal);
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                // Non-API exceptions are logged and then rethrown with `throw;`, which keeps the
                // original stack trace. The accessors below follow the same pattern.
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// アノテーションの種別取得
        /// </summary>
        /// <returns>アノテーションの種別ID</returns>
        internal IwAnnotationType GetAnnotationType()
        {
            // This sentinel is returned only when the API-exception handler returns without
            // throwing. Callers can compare against it to detect that case.
            IwAnnotationType retVal = (IwAnnotationType)unchecked(-1);
            try
            {
                // This is the wrapper's own method returning `IwAnnotationType`, not
                // `Object.GetType`. `createStampText` relies on it to pick a contents editor.
                retVal = m_dalviniaAnnotation.GetType();
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retVal;
        }

        /// <summary>    
        /// アノテーションの編集者取得 
        /// </summary>
        /// <returns>アノテーションの編集者</returns>
        internal string GetAnnotationAuthor()
        {
            // An empty string is returned when the native read fails and the handler does not
            // throw.
            string retVal = string.Empty;
            try
            {
                retVal = m_dalviniaAnnotation.GetAuthor();
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retVal;
        }

        /// <summary>    
        /// アノテーションの編集者設定 
        /// </summary>
        /// <param name="i_author">作成者</param>
        /// <returns>false:失敗 true:成功</returns>
        internal bool SetAnnotationAuthor(string i_author)
        {
            // The result stays true unless the native setter throws. Only the API-exception path
            // can hand false back to the caller, because the other catch rethrows.
            bool retVal = true;
            try
            {
                m_dalviniaAnnotation.SetAuthor(i_author);
            }
            catch (CIwAPIException e)
            {
                retVal = false;
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                retVal = false;
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retVal;
        }

        /// <summary>
        /// 注釈の作成日付を取得する
        /// </summary>
        /// <returns>注釈の作成日付</returns>
        internal CIwDate GetAnnotationCreationDate()
        {
            // A blank date is passed by `ref` so the native call can fill it in.
            CIwDate retVal = new CIwDate();
            try
            {
                m_dalviniaAnnotation.GetCreationDate(ref retVal);
            }
            catch (CIwAPIException exp)
            {
                // An invalid-argument error is swallowed silently and the method returns null. Any
                // other code goes through `SupportCPDFLAPIException` and also yields null if that
                // returns. Callers must therefore handle a null date.
                IwErrorCode ec = (IwErrorCode)0;
                GetCPDFLErrorCode(exp, ref ec);
                if (ec != IwErrorCode.DalviniaErrorInvalidArgument)
                {
                    SupportCPDFLAPIException(exp);
                }
                retVal = null;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retVal;
        }

        /// <summary>    
        /// アノテーションのタイトル設定 
        /// </summary>
        internal void SetAnnotationTitle(string i_title)
        {
            try
            {
                m_dalviniaAnnotation.SetTitle(i_title);
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>    
        /// アノテーションの変更時間取得 
        /// </summary>
        /// <returns>アノテーションの変更時間</returns>
        internal CIwDate GetAnnotationModifiedDate()
        {
            CIwDate retVal = new CIwDate();
            try
            {
                // Same pattern as the creation date: an invalid-argument error gives null with no
                // further handling, and any other API error is passed to the support handler
                // first.
                m_dalviniaAnnotation.GetModifiedDate(ref retVal);
            }
            catch (CIwAPIException exp)
            {
                IwErrorCode ec = (IwErrorCode)0;
                GetCPDFLErrorCode(exp, ref ec);
                if (ec != IwErrorCode.DalviniaErrorInvalidArgument)
                {
                    SupportCPDFLAPIException(exp);
                }
                retVal = null;
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return retVal;
        }

        /// <summary> 
        /// ロゴ画像のインポート 
        /// </summary> 
        /// <param name="szDataPath">データパス</param> 
        /// <param name="szPreFix">プレフィックス</param> 
        internal string GetLogo(string szDataPath, string szPreFix)
        {
            // Null is the result whenever the image resource cannot be fetched and the outer
            // handler does not throw.
            string szImageResource = null;
            try
            {
                // Only stamp annotations are expected here. For any other type stampAnnotation is null, and the
                // call below throws NullReferenceException, which the last catch logs and
                // rethrows.
                CIwDALVINIAStampAnnotation stampAnnotation = m_dalviniaAnnotation as CIwDALVINIAStampAnnotation;
                try
                {
                    // The first attempt uses the prefix exactly as given.
                    szImageResource = stampAnnotation.GetImageResource(szDataPath, szPreFix);
                }
                catch (CIwAPIException exp)
                {
                    IwErrorCode ec = (IwErrorCode)0;
                    // If the first attempt fails with invalid-argument, it is retried once with
                    // `'!'` appended to the prefix; for example, prefix `"img"` becomes `"img!"`.
                    // Any other error, or an error code that cannot be read, goes to the outer
                    // catch.
                    if (GetCPDFLErrorCode(exp, ref ec) && ec == IwErrorCode.DalviniaErrorInvalidArgument)
                    {
                        szImageResource = stampAnnotation.GetImageResource(szDataPath, szPreFix + '!');
                    }
                    else
                    {
                        // Rethrowing here hands the error to the outer API catch, which sees the
                        // original exception.
                        throw;
                    }
                }
            }
            catch (CIwAPIException exp)
            {
                IwErrorCode ec = (IwErrorCode)0;
                // If an error code can be extracted, the result is quietly null and the support
                // handler is skipped. This also covers a failed retry. `SupportCPDFLAPIException`
                // runs only when `GetCPDFLErrorCode` returns false.
                if (GetCPDFLErrorCode(exp, ref ec))
                {
                    szImageResource = null;
                }
                else
                {
                    SupportCPDFLAPIException(exp);
                }
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return szImageResource;
        }

        /// <summary>
        /// 注釈の範囲を取得する
        /// </summary>
        /// <returns>注釈の範囲</returns>
        internal CIwDALVINIAFixedRect GetAnnotationCircumRect()
        {
            // The native coordinates are returned unconverted. If the handler swallows an API
            // error, the caller gets this default rectangle instead.
            CIwDALVINIAFixedRect myRect = new CIwDALVINIAFixedRect();
            try
            {
                IW_DALVINIA_FIXED Left, Top, Right, Bottom;
                // The four values are zeroed because C# requires `ref` arguments to be definitely
                // assigned before the call.
                Left = Top = Right = Bottom = (IW_DALVINIA_FIXED)0;
                m_dalviniaAnnotation.GetRect(ref Left, ref Top, ref Right, ref Bottom);

                myRect.Left = Left;
                myRect.Top = Top;
                myRect.Right = Right;
                myRect.Bottom = Bottom;
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return myRect;
        }

        /// <summary>
        /// 注釈の範囲を取得する
        /// </summary>
        /// <returns>注釈の範囲</returns>
        internal Rect GetAnnotationArea()
        {
            // `Rect.Empty` is returned when the native read fails and the handler returns, so
            // callers can test for it.
            Rect rect = Rect.Empty;
            try
            {
                IW_DALVINIA_FIXED Left, Top, Right, Bottom;
                Left = Top = Right = Bottom = (IW_DALVINIA_FIXED)0;
                m_dalviniaAnnotation.GetRect(ref Left, ref Top, ref Right, ref Bottom);

                CIwDALVINIAFixedRect myRect = new CIwDALVINIAFixedRect { Left = Left, Top = Top, Right = Right, Bottom = Bottom };

                // Unlike `GetAnnotationCircumRect`, the native rectangle is converted to a WPF
                // `Rect`. The result depends on `m_pageSize`, so that field must describe the
                // annotation's page.
                rect = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(myRect, m_pageSize);
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return rect;
        }

        /// <summary>
        /// 注釈のテキストボックスの範囲を取得する
        /// </summary>
        /// <returns>注釈のテキストボックスの範囲</returns>
        internal Rect GetFreeTextBoxArea()
        {
            Rect rect = Rect.Empty;
            try
            {
                // This expects a free-text annotation. For any other type freeTextAnnot is null, and the
                // NullReferenceException is logged and rethrown. GetFreeTextCalloutPosition and
                // SetFreeTextBoxRect have the same precondition.
                CIwDALVINIAFreeTextAnnotation freeTextAnnot = m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation;
                // Starts as null; `GetInnerRect` supplies the rectangle through `ref`.
                CIwDALVINIAFixedRect innerRect = null;
                freeTextAnnot.GetInnerRect(ref innerRect);

                rect = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(innerRect, m_pageSize);
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return rect;
        }

        /// <summary>
        /// 折れ線を取得する
        /// </summary>
        /// <returns>折れ線の配列</returns>
        internal CIwDALVINIAFixedPoint[] GetFreeTextCalloutPosition()
        {
            // Null is returned when the API error is handled without throwing.
            CIwDALVINIAFixedPoint[] ret = null;
            try
            {
                ret = (m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation).GetCalloutPosition();
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// 注釈の範囲を設定する
        /// </summary>
        /// <param name="i_annotationArea">注釈の範囲</param>
        internal void SetAnnotationRect(Rect i_annotationArea)
        {
            try
            {
                // This is the inverse of the conversion in `GetAnnotationArea`: the WPF area
                // becomes a native rectangle for the same `m_pageSize` before `SetRect` is called.
                CIwDALVINIAFixedRect circumRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(i_annotationArea, m_pageSize);
                m_dalviniaAnnotation.SetRect(circumRect.Left, circumRect.Top, circumRect.Right, circumRect.Bottom);
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 注釈関連のポップアップの範囲を設定する
        /// </summary>
        /// <param name="i_annotationArea">注釈の範囲</param>
        internal void SetPopupAnnotationRect(Rect i_annotationArea)
        {
            try
            {
                CIwDALVINIAFixedRect circumRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(i_annotationArea, m_pageSize);
                // An annotation with no popup is skipped silently. Otherwise the popup gets
                // exactly the rectangle passed in, converted the same way as in
                // `SetAnnotationRect`.
                CIwDALVINIAPopupAnnotation popupAnnotation = m_dalviniaAnnotation.GetPopup();
                if (popupAnnotation != null)
                {
                    popupAnnotation.SetRect(circumRect.Left, circumRect.Top, circumRect.Right, circumRect.Bottom);
                }
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 注釈のテキストボックスの範囲を設定する
        /// </summary>
        /// <param name="i_freeTextBoxArea">テキストボックスの範囲</param>
        internal void SetFreeTextBoxRect(Rect i_freeTextBoxArea)
        {
            try
            {
                // The converted rectangle is passed as one object to `SetInnerRect`, not as four
                // edges as `SetRect` takes.
                CIwDALVINIAFixedRect circumRect = CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(i_freeTextBoxArea, m_pageSize);

                (m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation).SetInnerRect(circumRect);
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 外観を変更する事を通知（編集・削除時に使用）
        /// </summary>
        internal void WillUpdateAppearance(IwAnnotationType i_annotationType)
        {
            try
            {
                // The caller supplies the type; it is not read from the annotation. Only stamp and
                // free-text types are notified, and every other type does nothing. If the supplied
                // type does not match the wrapper's real class, the `as` cast yields null, and the
                // resulting `NullReferenceException` is logged and rethrown.
                switch (i_annotationType)
                {
                    case IwAnnotationType.AnnotationStamp: (m_dalviniaAnnotation as CIwDALVINIAStampAnnotation).WillUpdateAppearance(); break;
                    case IwAnnotationType.AnnotationFreeText: (m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation).WillUpdateAppearance(); break;
                    default:
                        break;
                }
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 外観を更新する（編集・削除時に使用）
        /// </summary>
        internal void UpdateAppearance(IwAnnotationType i_annotationType)
        {
            try
            {
                // Uses the same dispatch as `WillUpdateAppearance`, so the type passed here should
                // be the one used for that notification.
                switch (i_annotationType)
                {
                    case IwAnnotationType.AnnotationStamp: (m_dalviniaAnnotation as CIwDALVINIAStampAnnotation).UpdateAppearance(); break;
                    case IwAnnotationType.AnnotationFreeText: (m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation).UpdateAppearance(); break;
                    default:
                        break;
                }
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// 外観の更新を事前通知したけど、結局実行しないケースに設定する
        /// </summary>
        /// <param name="i_annotationType">アノテーションの種別ID</param>
        internal void CancelAppearance(IwAnnotationType i_annotationType)
        {
            try
            {
                // Uses the same dispatch again. Per its summary, this ends a notification whose
                // change was not carried out, as the alternative to `UpdateAppearance`.
                switch (i_annotationType)
                {
                    case IwAnnotationType.AnnotationStamp: (m_dalviniaAnnotation as CIwDALVINIAStampAnnotation).CancelUpdateAppearance(); break;
                    case IwAnnotationType.AnnotationFreeText: (m_dalviniaAnnotation as CIwDALVINIAFreeTextAnnotation).CancelUpdateAppearance(); break;
                    default:
                        break;
                }
            }
            catch (CIwAPIException e)
            {
                SupportCPDFLAPIException(e);
            }
            catch (Exception e)
            {
                CDtDefines.LOGGER.LogErrorException(e);
                throw;
            }
        }

        /// <summary>
        /// スタンプ内容の作成
        /// </summary>
        /// <param name="i_stampAnnotationInfo">スタンプアノテーション情報</param>
        /// <param name="i_clipArea">クリッピングエリア</param>
        public bool CreateContentsInStampAnnotation(CDtStampAnnotationInfo i_stampAnnotationInfo, Rect i_clipArea)
        {
            //戻り値初期化
            bool isSuccess = true;

            //Stamp テキスト情報
            CDtPDFTextStampInfo textStampInfo = i_stampAnnotationInfo.PDFTextStampInfo;

            //Stamp テキスト情報コレクション
            IList<CDtPDFTextInfo> pdfTextInfoList = textStampInfo.PDFTextInfoList;

            //スタンプ回転角取得
            double rotate = i_stampAnnotationInfo.DrawRotateAngle;


            // The text stamp info is dereferenced above, so it must not be null. With no text
            // runs, nothing is drawn, the separators are skipped as well, and the method still
            // returns true.
            if ((pdfTextInfoList != null) && (pdfTextInfoList.Count > 0))
            {

                //クリッピングエリア
                Rect clipArea = i_clipArea;
                // WPF's `Rect.Empty` holds infinite position and negative-infinite size. It is
                // replaced here by a zero-sized rectangle at the origin, and that finite rectangle
                // is what every created object gets as its clip.
                if (clipArea == Rect.Empty)
                {
                    clipArea = new Rect();
                }

                //テキスト座標群を含むBlockテキスト情報の作成
                foreach (CDtNormalizeStampBlockDrawingData text in normalizeStampDrawingData(i_stampAnnotationInfo.PDFTextStampInfo).BlockDataList)
                {
                    //日付スタンプアノテーションの場合は横書き
                    bool isHorizontal = (i_stampAnnotationInfo.AppAnnotationType != AnnotationTypes.VerticalTextStampV410);
                    // Only `VerticalTextStampV410` is laid out vertically; every other type is
                    // horizontal. A failing block sets the result to false but does not stop later
                    // blocks. Decoration is added only to blocks whose text was created fully.
                    if (createStampText(text, rotate, clipArea, isHorizontal))
                    {
                        //スタンプテキスト描画装飾作成
                        createStampTextDecoration(text, rotate, clipArea);
                    }
                    else
                    {
                        isSuccess = false;
                    }
                }

                //スタンプテキスト区切り記号
                double strokeWidth = CDtDataConvertCommon.ConvertPointToDevPixel(i_stampAnnotationInfo.BorderlineWidth);
                Rect drawRect = i_stampAnnotationInfo.ExternalRect;
                int borderLineColor = i_stampAnnotationInfo.StrokeColor24Bit;
                double fillOpacity = i_stampAnnotationInfo.TransFill;
                IList<CDtTextStampSeparatorInfo> separatorInfo = textStampInfo.SeparatorInfo;

                // Separators are drawn once, after all blocks, even if some text creation failed.
                // Their outcome does not affect `isSuccess`.
                createStampSeparator(drawRect, strokeWidth, borderLineColor, fillOpacity, rotate, clipArea, separatorInfo);

            }

            return isSuccess;
        }

        /// <summary>
        /// PDFスタンプ情報の描画情報への正規化
        /// </summary>
        /// <param name="i_textStampInfo"></param>
        private static CDtNormalizeStampDrawingData normalizeStampDrawingData(CDtPDFTextStampInfo i_textStampInfo)
        {
            // Cuts the flat run list into per-line runs. A single cursor, `pdfTextInfoLisIndex`,
            // is shared by every block and line, so runs are consumed strictly in order across the
            // whole stamp.
            CDtNormalizeStampDrawingData retVal = new CDtNormalizeStampDrawingData();

            //__m_pdfTextInfoListのインデックス

            int pdfTextInfoLisIndex = 0;

            //ブロックレベルの反復
            foreach (var blockInfo in i_textStampInfo.BlockTextInfoList)
            {
                CDtNormalizeStampBlockDrawingData blockData = new CDtNormalizeStampBlockDrawingData();

                // A block without font settings is still added, but with no lines. This keeps the
                // block count equal to `BlockTextInfoList`, and none of its runs are consumed.
                if (blockInfo.TextFontSettings != null)
                {
                    CDtPDFTextBoxFontSettings tempFontSettings = blockInfo.TextFontSettings;

                    blockData.IsUnderline = tempFontSettings.IsUnderline;
                    blockData.IsStrikethrough = tempFontSettings.IsStrikethrough;

                    //行レベルの反復
                    foreach (var lineInfo in blockInfo.TextBoxInfoList)
                    {
                        //行レベルの描画情報作成
                        CDtNormalizeStampLineDrawingData lineData = new CDtNormalizeStampLineDrawingData();

                        //位置,サイズ
                        lineData.TextRectangle = lineInfo.TextRect;

                        // A line with empty text consumes no runs and is not added to the block,
                        // so the next line starts at the same cursor.
                        if (!string.IsNullOrEmpty(lineInfo.Text))
                        {
                            // 改行位置 or 最後まで追加
                            int lineLength = 0;
                            // Runs are taken until one of three things happens: a newline run
                            // (consumed but not stored), the summed run lengths exactly equal the
                            // line text length, or the list ends. For a line "ABCD" with runs
                            // "AB", "C", "\n": "AB" gives 2, "C" gives 3, then the newline is
                            // consumed and the loop stops with two runs.
                            while (pdfTextInfoLisIndex < i_textStampInfo.PDFTextInfoList.Count)
                            {
                                CDtPDFTextInfo pdfTextInfo = i_textStampInfo.PDFTextInfoList[pdfTextInfoLisIndex++];
                                if (CDtPDFTextInfoAnalyzer.IsNewline(pdfTextInfo.Text))
                                {
                                    break;
                                }
                                lineData.PDFTextInfoList.Add(pdfTextInfo);
                                lineLength += pdfTextInfo.Text.Length;
                                // The check is an exact match. If run lengths step past the line
                                // length (for example 3 then 6 for a 4-character line), the loop
                                // carries on until a newline or the end of the list.
                                if (lineLength == lineInfo.Text.Length)
                                {
                                    break;
                                }

                            }

                            blockData.LineDataList.Add(lineData);
                        }
                    }
                }

                retVal.BlockDataList.Add(blockData);
            }

            return retVal;
        }

        /// <summary>
        /// Each block asks for a contents editor based on the annotation's native type. Each run in
        /// each line becomes one edit-text object, which is moved and rotated when the stamp is
        /// rotated and then clipped. Returns false if any object could not be created.
        /// </summary>
        private bool createStampText(CDtNormalizeStampBlockDrawingData i_blockTextDrawingData, double i_rotate, Rect i_clipArea, bool i_isHorizontal)
        {
            bool isSuccess = true;

            // BlockText親アノテーションの作成 
            var contentsEditor = GetContentsEditor(GetAnnotationType());

            //行レベルのループ
            foreach (var lineData in i_blockTextDrawingData.LineDataList)
            {
                //テキスト会情報数
                int textInfoCount = lineData.PDFTextInfoList.Count;


                // The `break` on a failed creation leaves only this line's loop. Later lines of
                // the block are still processed, but the result stays false.
                for (int i = 0; i < textInfoCount; i++)
                {
                    //PDFテキスト情報
                    CDtPDFTextInfo pdfTextInfo = lineData.PDFTextInfoList[i];

                    //テキスト描画オブジェクト
                    CDtDALVINIAEditObjectAccess editObjectAccess = null;

                    // 配置を横書きに決める
                    if (i_isHorizontal)
                    {
                        // The third argument selects horizontal (true) or vertical (false) layout.
                        editObjectAccess = contentsEditor.CreateEditText(pdfTextInfo, m_pageSize, true);

                    }
                    else
                    {
                        editObjectAccess = contentsEditor.CreateEditText(pdfTextInfo, m_pageSize, false);
                    }

                    // 描画オブジェクト作成 NGだったら
                    if (editObjectAccess == null)
                    {
                        isSuccess = false;
                        break;
                    }

                    // スタンプ回転角があったら
                    if (i_rotate != 0)
                    {
                        Rect beforeObjectBBox = lineData.TextRectangle;
                        // The newly created object's bounds are read back in native form and
                        // converted to a WPF `Rect`. They are compared with the line's layout
                        // rectangle, `beforeObjectBBox`, to work out where the rotated text should
                        // sit.
                        CIwDQuad geometryBBox = editObjectAccess.GetEditObjectBBox();
                        Rect rectTemp = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(
                                    new CIwDALVINIAFixedRect
                                    {
                                        Left = geometryBBox.TopLeftX,
                                        Top = geometryBBox.TopLeftY,
                                        Right = geometryBBox.BottomRightX,
                                        Bottom = geometryBBox.BottomRightY
                                    }, m_pageSize);
                        Rect nowObjectBBox = Rect.Empty;
                        Point movePos = new Point();

                        if (i_rotate == 90)
                        {

                            // A quarter turn swaps width and height, so the expected box is
                            // anchored from the line rectangle's right edge with the created box's
                            // height as its width. For example, a created box 40 wide and 10 high
                            // gives an expected box 10 wide and 40 high.
                            movePos.X = rectTemp.Left - beforeObjectBBox.Left;
                            movePos.Y = rectTemp.Bottom - beforeObjectBBox.Top;
                            nowObjectBBox = new Rect(
                                beforeObjectBBox.Right - movePos.Y,
                                beforeObjectBBox.Top + movePos.X,
                                rectTemp.Bottom - rectTemp.Top,
                                rectTemp.Right - rectTemp.Left);
                        }
                        else if (i_rotate == 180)
                        {
                            // A half turn keeps width and height. The expected box is placed back
                            // from the line rectangle's right and bottom edges by the measured
                            // offsets.
                            movePos.X = rectTemp.Right - beforeObjectBBox.Left;
                            movePos.Y = rectTemp.Bottom - beforeObjectBBox.Top;
                            nowObjectBBox = new Rect(
                                beforeObjectBBox.Right - movePos.X,
                                beforeObjectBBox.Bottom - movePos.Y,
                                rectTemp.Right - rectTemp.Left,
                                rectTemp.Bottom - rectTemp.Top);
                        }
                        else if (i_rotate == 270)
                        {
                            // Three-quarter turn: width and height are swapped again. The expected
                            // box is anchored from the line rectangle's left and bottom edges.
                            movePos.X = rectTemp.Right - beforeObjectBBox.Left;
                            movePos.Y = rectTemp.Top - beforeObjectBBox.Top;
                            nowObjectBBox = new Rect(
                                beforeObjectBBox.Left + movePos.Y,
                                beforeObjectBBox.Bottom - movePos.X,
                                rectTemp.Bottom - rectTemp.Top,
                                rectTemp.Right - rectTemp.Left);
                        }
                        // The centre of the expected box is the target point used to find the
                        // correction below.
                        Point centerPosEsterrorQuad = new Point(nowObjectBBox.X + nowObjectBBox.Width / 2, nowObjectBBox.Y + nowObjectBBox.Height / 2);

                        CDtQuad EsterrorQuad = CDtPDFModelCommon.ConvertPixcelQuad(geometryBBox);
                        // The offset is found from the target centre and the object's current quad
                        // converted to pixels. It is then converted from device pixels to points,
                        // with Y negated, and passed to `MoveEditObject` before `SetRotate`
                        // applies the angle as a fixed value.
                        Point needErrorfixPoint = CDtDALVINIAAccessCommon.CalculateErrcoordinate(centerPosEsterrorQuad, EsterrorQuad, m_pageSize);

                        // pixelからpointへ単位変換
                        editObjectAccess.MoveEditObject((IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(needErrorfixPoint.X), (IW_DALVINIA_FIXED)CIwUnitConverter.DevPixelToPt(needErrorfixPoint.Y * -1));

                        // ローテート角度を渡して編集オブジェクトローテート
                        // ddegreeからFIXEDへ角度変換
                        editObjectAccess.SetRotate(CIwTypeConverter.DoubleToFixed(i_rotate));
                    }

                    // クリップエリアをセットする
                    editObjectAccess.SetClipArea(i_clipArea, m_pageSize);
                }
            }
            // True only if every run in every line of this block produced an edit object. Each
            // created object also received the clip area.
            return isSuccess;
        }
    }
}
