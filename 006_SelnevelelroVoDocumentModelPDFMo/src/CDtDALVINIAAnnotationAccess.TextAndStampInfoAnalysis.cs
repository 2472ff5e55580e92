/*
 * Builds free-text and stamp annotation info objects for the current annotation from its path
 * state, its content edit objects and its private data. Free-text analysis takes border and fill
 * attributes from the path state and settles one transparency value. It uses that value to fill
 * the rich-text data, and then possibly rebuilds that data from private data and patches the fill
 * color. Stamp analysis branches on the NeedOwnerAuthority exclusion flag. Without that flag it
 * walks the edit objects for the frame figure, logo, text and bounding box, then normalizes the
 * text into blocks through analyzeStampBlockInfoList; with it, only private data and fixed zero
 * border values are used. Every path ends by deciding IsLastEditedAnnotationEditor from the
 * private data.
 */
namespace Selnevel.elroVo.DocumentModel.PDFModel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using Selnevel.iW.Common.Library.Data;
    using Selnevel.iW.Wrapper.CPDFL.Common;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    internal partial class CDtDALVINIAAnnotationAccess : CDtPDFError
    {
        /// <summary>
        ///     FreeTextアノテーション情報を解析する。
        /// </summary>
        /// <param name="i_annotationTypes">アノテーション種別</param>
        /// <returns>アノテーション情報</returns>
        private CDtFreeTextAnnotationInfo analyzeFreeTextAnnotationInfo(AnnotationTypes i_annotationTypes)
        {
            // Passes DtDataExclusion.None, so with this overload the edit-object transparency
            // lookup below always runs.
            return this.analyzeFreeTextAnnotationInfo(i_annotationTypes, DtDataExclusion.None);
        }

        /// <summary>
        ///     FreeTextアノテーション情報を解析する。
        /// </summary>
        /// <param name="i_annotationTypes">アノテーション種別</param>
        /// <param name="i_dataExclusion">取得対象外データ</param>
        /// <returns>アノテーション情報</returns>
        private CDtFreeTextAnnotationInfo analyzeFreeTextAnnotationInfo(AnnotationTypes i_annotationTypes, DtDataExclusion i_dataExclusion)
        {
            CDtFreeTextAnnotationInfo freeTextInfo = null;
            // The null initializer is replaced at once, so this method never returns null.
            freeTextInfo = new CDtFreeTextAnnotationInfo(i_annotationTypes);

            IwValidPathStateFlag validFlags = IwValidPathStateFlag.ValidPathState_All;
            // The path state is fetched once with all flags valid and used twice: here for the
            // figure info, and again by complementFillColorValue when the fill color is corrected.
            CIwPathState pathState = this.GetPathState(validFlags);
            CDtPDFCircumFigureInfo fgInfo;

            // The free-text frame is always reported as Square; the figure info's own
            // CircumFigureType is not copied.
            freeTextInfo.CircumFigureType = StampBoxTypes.Square;

            // 記したほうで、収集してみる
            fgInfo = collectCircumFigureInfo(pathState);
            /////////////////////////////////////////////////////////////
            // NOTE: 線の色は、空の場合黒になる様子
            /////////////////////////////////////////////////////////////
            freeTextInfo.BorderlineStyle = fgInfo.BorderlineStyle;
            // Only style, width, the two colors, the two transparencies and the enabled path-state
            // type are carried over from the collected figure info.
            freeTextInfo.BorderlineWidth = fgInfo.LineWidth;
            freeTextInfo.FillColor24Bit = fgInfo.FillColor24Bit;
            freeTextInfo.TransFill = fgInfo.TransFill;
            freeTextInfo.StrokeColor24Bit = fgInfo.StrokeColor24Bit;
            freeTextInfo.TransStroke = fgInfo.TransStroke;
            freeTextInfo.EnablePathStateType = fgInfo.EnablePathStateType;

            //// 矩形描画時に矩形に付与されている回転情報
            freeTextInfo.DrawRotateAngle = this.getRotate();

            //// プライベート情報
            freeTextInfo.PrivateData = this.GetPrivateData();

            //// CNPLで編集中の場合、アノテーションに対応するコンテンツ編集情報が一つしかない、
            //// かつ、アノテーションに対する編集状態はREADになっていない値で返す
            double lastTransparency = double.MinValue;
            // double.MinValue marks "no transparency found yet". When NeedOwnerAuthority is
            // excluded the edit objects are not read, and the value falls straight to the
            // private-data fallback below.
            if (!(i_dataExclusion.HasFlag(DtDataExclusion.NeedOwnerAuthority)))
            {
                /////////////////////////////////////////////
                // [I_CDT_RD_DALVINIA_01]FreeText Annotationの編集時透過度がRichTextObjectに上書きされる事があったので再取得 ※20160212修正
                /////////////////////////////////////////////
                IList<CDtDALVINIAEditObjectAccess> editObjList = this.GetContentsEditor(IwAnnotationType.AnnotationFreeText).GetEditObjects();
                // Only Text edit objects supply a transparency. Other object types leave the
                // marker untouched and the loop moves on.
                foreach (CDtDALVINIAEditObjectAccess editObj in editObjList)
                {
                    IwEditObjectType editObjType = editObj.GetEditObjectType();
                    if (editObjType == IwEditObjectType.Text)
                    {
                        lastTransparency = editObj.GetTransparency();
                    }

                    // Checked after every object, so the first Text object that yields a real
                    // value ends the search and later Text objects are ignored.
                    if (lastTransparency != double.MinValue)
                    {
                        break;
                    }
                }
            }

            // Fallback order is the RichTextObject private data's Transparency if it has a value,
            // otherwise the figure's fill transparency. For example, rich-text private data with
            // no Transparency and a TransFill of 0.5 gives 0.5.
            if (lastTransparency == double.MinValue)
            {
                // A failed cast leaves this null, so private data of any other kind goes straight
                // to TransFill.
                CDtPDFPrivateDataRichTextObject richTextObjectPrivateData = freeTextInfo.PrivateData as CDtPDFPrivateDataRichTextObject;
                if (null != richTextObjectPrivateData)
                {
                    if (richTextObjectPrivateData.Transparency.HasValue)
                    {
                        lastTransparency = richTextObjectPrivateData.Transparency.Value;
                    }
                    else
                    {
                        lastTransparency = freeTextInfo.TransFill;
                    }
                }
                else
                {
                    lastTransparency = freeTextInfo.TransFill;
                }
            }

            //// アノテーションの文字列を取得する
            string annotationString = this.GetAnnotationString();
            // With an empty or null annotation string, RichTextData is left as the constructor
            // made it and no character states are read.
            if (!string.IsNullOrEmpty(annotationString))
            {
                IwValidCharStateFlag vFlags = IwValidCharStateFlag.ValidCharState_All;
                CIwCharState[] charStates = this.GetCharState(vFlags, 0, -1);
                // AdjustPDFRichTextData writes into freeTextInfo.RichTextData, which is passed in
                // rather than returned.
                CDtDALVINIAAnnotationAccessEdit.AdjustPDFRichTextData(freeTextInfo.AppAnnotationType, annotationString, lastTransparency, charStates, freeTextInfo.RichTextData);
            }

            // Must run after PrivateData is set, because the decision is made from that private
            // data.
            freeTextInfo.IsLastEditedAnnotationEditor = this.isLastEditedAnnotationEditor(freeTextInfo.PrivateData);

            // [I_CDT_RD_DALVINIA_30]矩形を編集した際に解析した線種がCLOUD(CloudyMode)となる事があるので補正する事とした。
            if (freeTextInfo.IsLastEditedAnnotationEditor && freeTextInfo.BorderlineStyle == LineTypes.Cloud)
            {
                // A Cloud border on an annotation last edited by the editor clears the flag, so
                // the private-data rich text and the fill-color correction below are both skipped.
                freeTextInfo.IsLastEditedAnnotationEditor = false;
            }

            // The rich text built above is replaced from private data using the same
            // lastTransparency, so both sources see one transparency value.
            if (freeTextInfo.IsLastEditedAnnotationEditor)
            {
                //// 文字列装飾情報を差し替える
                analyzePrivateDataToRichTextData(freeTextInfo.AppAnnotationType, freeTextInfo.PrivateData, lastTransparency, freeTextInfo.RichTextData);

                /////////////////////////////////////
                // CNPLのfill色処理説明
                // 
                // まず編集中の場合に値が得られないCNPL側都合のバグが長らく存在している。
                //  それ対策として原因となっている部分をiWDT内で持つ情報で補正している。
                //  背景色が中途半端な塗りかつ輪郭線があると判断される場合。
                //
                // 背景色がカラーオブジェクトから得られない場合、背景が塗られているかはパスステートに頼る。
                // パスステートからも背景が途中でぬられていると言ってきた場合、それは背景の色属性を集めた
                // カラーオブジェクトから得られない場合のケースになる。
                //
                // また背景色有りで凸や凹のカウドモードの場合、同じく背景色属性を集めたカラーオブジェクトから
                // 属性が得られないためパスステートで判断をしている。
                //
                // # この判別は背景色のαがそもそも0の場合判断できない。
                // # 中途半端に塗られているか否かはおおよそDwordの値が特定されるかで判断している。
                /////////////////////////////////////
                Int32 fillColor = freeTextInfo.FillColor24Bit;
                // A property cannot be passed by ref, so the fill color goes through a local and
                // is written back after complementFillColorValue has adjusted it against the path
                // state.
                complementFillColorValue(pathState, ref fillColor);
                freeTextInfo.FillColor24Bit = fillColor;
            }

            return freeTextInfo;
        }

        /// <summary>
        ///     StampAnnotation情報を解析する。
        /// </summary>
        /// <param name="i_annotationType">アノテーション種別</param>
        /// <param name="i_dataExclusion">取得対象外データ種別</param>
        /// <returns>取得データ</returns>
        private CDtStampAnnotationInfo analyzeStampAnnotationInfo(AnnotationTypes i_annotationType, DtDataExclusion i_dataExclusion)
        {
            CDtStampAnnotationInfo stampAnnotationInfo = null;

            // The owner-authority path reads edit objects and may extract the logo; the other path
            // relies on private data alone.
            if (!(i_dataExclusion.HasFlag(DtDataExclusion.NeedOwnerAuthority)))
            {
                stampAnnotationInfo = this.analyzeStampAnnotationInfoWithOwnerAuthority(i_annotationType, i_dataExclusion);
            }
            else
            {
                stampAnnotationInfo = this.analyzeStampAnnotationInfoWithoutOwnerAuthority(i_annotationType);
            }

            return stampAnnotationInfo;
        }

        /// <summary>
        ///     StampアノテーションにOwner権限の情報を解析する。
        /// </summary>
        /// <param name="i_annotationType">アノテーションタイプ</param>
        /// <param name="i_dataExclusion">解析対象外データ</param>
        /// <returns>Stampアノテーション</returns>
        [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "There are necessary to determine attribute of stamp annotation.")]
        [SuppressMessage(
        "Microsoft.Maintainability", 
        "CA1502:AvoidExcessiveComplexity",
        Justification = "There are necessary to determine attribute of stamp annotation.")]
        private CDtStampAnnotationInfo analyzeStampAnnotationInfoWithOwnerAuthority(AnnotationTypes i_annotationType, DtDataExclusion i_dataExclusion)
        {
            CDtStampAnnotationInfo stampAnnotationInfo = null;
            // The edit objects are read as a stamp annotation regardless of the requested
            // annotation type.
            IList<CDtDALVINIAEditObjectAccess> editObjects = this.GetContentsEditor(IwAnnotationType.AnnotationStamp).GetEditObjects();
            CDtPDFCircumFigureInfo circumFigureInfo = null;
            stampAnnotationInfo = new CDtStampAnnotationInfo(i_annotationType);

            // Private data is read once and used for the version check, the ID and style, text
            // normalization and the stored PrivateData.
            CDtPDFPrivateData privateData = this.GetPrivateData();
            double? textTransparency;
            // Stays null unless the single-group conversion below happens; a value here later
            // overrides both fill and stroke transparency.
            textTransparency = null;

            //// OBJECT STAMPはCNPL経由でのLAYERになっているが、専用アノテで作成したコンテンツ編集情報にコンバートして処理する。
            if ((i_annotationType == AnnotationTypes.FileAttachment || i_annotationType == AnnotationTypes.Sound) && 
                editObjects.Count == 1 && editObjects[0].GetEditObjectType() == IwEditObjectType.Group)
            {
                // The group's transparency is captured before the list is replaced by the group's
                // children, because the group object itself is not kept.
                textTransparency = editObjects[0].GetTransparency();

                //// Converts object stamp contents editors.
                editObjects = editObjects[0].GetContentsEditor().GetEditObjects();
            }

            List<CDtPDFTextInfo> textInfoList = new List<CDtPDFTextInfo>();

            // The annotation's rotation is the default; version-2 private data lets each Image or
            // Text object replace it, so the last such object wins.
            stampAnnotationInfo.DrawRotateAngle = this.getRotate();
            foreach (CDtDALVINIAEditObjectAccess editObj in editObjects)
            {
                IwEditObjectType editObjType = editObj.GetEditObjectType();

                // For Line, Rectangle and Ellipse, the type set here is overwritten below by the
                // figure info's own CircumFigureType whenever GetEditCircumFigureInfo returns an
                // object.
                switch (editObjType)
                {
                    case IwEditObjectType.Line:
                        stampAnnotationInfo.CircumFigureType = StampBoxTypes.None;
                        circumFigureInfo = editObj.GetEditCircumFigureInfo();
                        break;

                    case IwEditObjectType.Rectangle:
                        stampAnnotationInfo.CircumFigureType = StampBoxTypes.Square;
                        circumFigureInfo = editObj.GetEditCircumFigureInfo();
                        break;

                    case IwEditObjectType.Ellipse:
                        stampAnnotationInfo.CircumFigureType = StampBoxTypes.Oval;
                        IW_DALVINIA_FIXED radiusXx = 0;
                        IW_DALVINIA_FIXED radiusYy = 0;

                        stampAnnotationInfo.PDFTextStampInfo.SquareRadius = new CDtSquareRadius(
                            CIwTypeConverter.FixedToDouble((int)radiusXx), 
                            CIwTypeConverter.FixedToDouble((int)radiusYy));
                        circumFigureInfo = editObj.GetEditCircumFigureInfo();
                        break;

                    case IwEditObjectType.Image:
                        // The logo file is only extracted when ImageStampLogoFilePath is not
                        // excluded. It is written using TemporaryImagePath and PreFix.
                        if (!i_dataExclusion.HasFlag(DtDataExclusion.ImageStampLogoFilePath))
                        {
                            stampAnnotationInfo.LogoFilePath = this.GetLogo(this.TemporaryImagePath, this.PreFix);
                        }

                        // Any Image object makes the stamp editable, whatever the other objects
                        // are.
                        stampAnnotationInfo.ReadOnly = false;
                        circumFigureInfo = editObj.GetEditCircumFigureInfo();

                        // CNPLからいらない情報が返る事があるので矯正化
                        if (circumFigureInfo.BorderlineStyle == LineTypes.Cloud)
                        {
                            // A Cloud border reported for an image object is forced to Solid
                            // before the attributes are copied.
                            circumFigureInfo.BorderlineStyle = LineTypes.Solid;
                        }
                        
                        break;

                    case IwEditObjectType.Text:
                        // Text infos are kept in object order. The first one's transparency serves
                        // borderless stamps, and the whole list feeds block normalization.
                        CDtPDFTextInfo textInfo = editObj.GetEditTextInfo(i_dataExclusion);
                        textInfoList.Add(textInfo);
                        break;
                }

                if (editObjType == IwEditObjectType.Image || editObjType == IwEditObjectType.Text)
                {
                    if (privateData != null && privateData.IsVersion2())
                    {
                        stampAnnotationInfo.DrawRotateAngle = editObj.GetRotate();
                    }
                }

                // Figure info is applied only for the object that produced it and is cleared at
                // the end of this block, so a later Text object cannot reapply an earlier frame's
                // attributes.
                if (circumFigureInfo != null)
                {
                    stampAnnotationInfo.CircumFigureType = circumFigureInfo.CircumFigureType;
                    stampAnnotationInfo.BorderlineStyle = circumFigureInfo.BorderlineStyle;
                    stampAnnotationInfo.BorderlineWidth = circumFigureInfo.LineWidth;
                    stampAnnotationInfo.StrokeColor24Bit = circumFigureInfo.StrokeColor24Bit;
                    stampAnnotationInfo.FillColor24Bit = circumFigureInfo.FillColor24Bit;
                    stampAnnotationInfo.TransFill = circumFigureInfo.TransFill;
                    stampAnnotationInfo.TransStroke = circumFigureInfo.TransStroke;

                    // The box excludes the clip area and comes back in page coordinates. It is
                    // converted with the page size, then shifted by the annotation area's origin
                    // so it becomes local to the annotation.
                    CIwDQuad boundingBox = editObj.GetEditObjectBBoxWithoutClipArea();
                    Rect boundingRect = CDtDALVINIAAccessCommon.ConvertToSystemWindowsRect(
                        new CIwDALVINIAFixedRect { Left = boundingBox.TopLeftX, Top = boundingBox.TopLeftY, Right = boundingBox.BottomRightX, Bottom = boundingBox.BottomRightY },
                        this.m_pageSize);
                    Rect anotRect = this.GetAnnotationArea();
                    boundingRect.Offset(-anotRect.X, -anotRect.Y);
                    /////////////////////////////
                    // NOTE: 
                    // CNPLはローカル座標を返てくるが一見すべての情報をベースにした枠線情報で返ってくる話になっている。但し実際は
                    // 　　　形状の中心線に左右に同じだけの枠線が出来ている描画結果になる。
                    //       EOLで描け内側にだけ枠線が出来るように調整する。
                    /////////////////////////////
                    double lineWidth = CDtDataConvertCommon.ConvertPointToDevPixel(stampAnnotationInfo.BorderlineWidth);
                    // Inflate grows every side by half the line width. For example, a 2-pixel line
                    // turns a 100 by 50 rect at (10,10) into 102 by 52 at (9,9).
                    boundingRect.Inflate(lineWidth / 2, lineWidth / 2);
                    stampAnnotationInfo.PDFTextStampInfo.BorderRect = boundingRect;
                    circumFigureInfo = null;
                }
            }

            /////////////////////////////
            // プライベート情報,解析
            /////////////////////////////
            CDtPDFPrivateDataStamp privStamp = privateData as CDtPDFPrivateDataStamp;
            if (privStamp != null)
            {
                if (privStamp.StampID != null)
                {
                    stampAnnotationInfo.StampID = privStamp.StampID;
                }

                if (privStamp.StampStyle.HasValue)
                {
                    stampAnnotationInfo.StampStyle = privStamp.StampStyle.Value;
                }
                else
                {
                    // Without a stored style, the style follows the annotation type: TextStamp
                    // gives Text, ImageStamp gives Image, and anything else gives None.
                    switch (stampAnnotationInfo.AppAnnotationType)
                    {
                        case AnnotationTypes.TextStamp:
                            stampAnnotationInfo.StampStyle = DtStampStyles.Text;
                            break;
                        case AnnotationTypes.ImageStamp:
                            stampAnnotationInfo.StampStyle = DtStampStyles.Image;
                            break;
                        default:
                            stampAnnotationInfo.StampStyle = DtStampStyles.None;
                            break;
                    }
                }

                // For FileAttachment and Sound, the text-stamp private data's box type overrides
                // the type taken from the edit objects.
                if (stampAnnotationInfo.AppAnnotationType == AnnotationTypes.FileAttachment || stampAnnotationInfo.AppAnnotationType == AnnotationTypes.Sound)
                {
                    CDtPDFPrivateDataTextStamp textStampAnnot = privStamp as CDtPDFPrivateDataTextStamp;
                    if (textStampAnnot != null)
                    {
                        if (textStampAnnot.StampBoxType.HasValue)
                        {
                            stampAnnotationInfo.CircumFigureType = textStampAnnot.StampBoxType.Value;
                        }

                        if (textStampAnnot.OffsetAdjustment != null)
                        {
                            stampAnnotationInfo.PDFTextStampInfo.OffsetAdjustment = textStampAnnot.OffsetAdjustment;
                        }
                    }
                }
            }

            // Only TextStamp, FileAttachment and Sound get normalized text blocks; ImageStamp and
            // other types keep an empty block list.
            if (stampAnnotationInfo.AppAnnotationType == AnnotationTypes.TextStamp || stampAnnotationInfo.AppAnnotationType == AnnotationTypes.FileAttachment || stampAnnotationInfo.AppAnnotationType == AnnotationTypes.Sound)
            {
                CDtNormalizeStampAnalyzeData normalizedStampData = normalizeStampAnalyzeData(stampAnnotationInfo.AppAnnotationType, privateData, textInfoList);
                // A stamp with no frame has its border values zeroed, and both transparencies come
                // from the first text object when there is one.
                if (stampAnnotationInfo.CircumFigureType == StampBoxTypes.None)
                {
                    // 枠線が無いスタンプは線スタイル、幅、色の情報が無い
                    stampAnnotationInfo.BorderlineStyle = LineTypes.Solid;
                    stampAnnotationInfo.BorderlineWidth = 0;
                    stampAnnotationInfo.StrokeColor24Bit = 0;
                    stampAnnotationInfo.FillColor24Bit = 0;

                    if (textInfoList.Count != 0)
                    {
                        stampAnnotationInfo.TransFill = textInfoList[0].TextTransparency;
                        stampAnnotationInfo.TransStroke = textInfoList[0].TextTransparency;
                    }
                }

                // A group transparency from the object-stamp conversion takes precedence over
                // every transparency set earlier.
                if (textTransparency.HasValue)
                {
                    stampAnnotationInfo.TransFill = textTransparency.Value;
                    stampAnnotationInfo.TransStroke = textTransparency.Value;
                }
                else if (circumFigureInfo == null && textInfoList.Count == 0)
                {
                    stampAnnotationInfo.TransFill = 0.0;
                    stampAnnotationInfo.TransStroke = 0.0;
                }

                if (normalizedStampData.DateSettings != null)
                {
                    stampAnnotationInfo.DateDetailSettings = normalizedStampData.DateSettings;
                }

                // analyzeStampBlockInfoList reads the stamp edit objects again on its own to find
                // the group transparency; the block order is kept when the blocks are appended.
                IList<CDtPDFTextStampBlockInfo> textStampBlockList = analyzeStampBlockInfoList(i_annotationType, normalizedStampData.BlockDataList);

                foreach (CDtPDFTextStampBlockInfo block in textStampBlockList)
                {
                    stampAnnotationInfo.PDFTextStampInfo.BlockTextInfoList.Add(block);
                }
            }

            //// プライベート情報
            stampAnnotationInfo.PrivateData = privateData;

            bool isEditor = false;
            // True from private data settles the flag. Otherwise only an image stamp that
            // IsESealAnnotation recognizes among the possibly converted edit objects can still be
            // marked, through the parameterless check.
            if (!this.isLastEditedAnnotationEditor(stampAnnotationInfo.PrivateData))
            {
                if (AnnotationTypes.ImageStamp == i_annotationType && this.IsESealAnnotation(editObjects))
                {
                    isEditor = this.isLastEditedAnnotationEditor();
                }
                else
                {
                    isEditor = false;
                }
            }
            else
            {
                isEditor = true;
            }

            stampAnnotationInfo.IsLastEditedAnnotationEditor = isEditor;
            return stampAnnotationInfo;
        }

        /// <summary>
        ///     StampアノテーションをOwner権限無しで解析する。
        /// </summary>
        /// <param name="i_annotationType">アノテーションタイプ</param>
        /// <returns>Stampアノテーション</returns>
        private CDtStampAnnotationInfo analyzeStampAnnotationInfoWithoutOwnerAuthority(AnnotationTypes i_annotationType)
        {
            // !!!!!!!!!!!!!!!!!!!!!!!!
            // CNPLに渡された Stamp Annotation APでは 必ずLayerとしてSetされる仕様
            // !!!!!!!!!!!!!!!!!!!!!!!!

            //// #1:プライベート情報
            CDtStampAnnotationInfo stampAnnotationInfo = new CDtStampAnnotationInfo(i_annotationType);

            // No edit objects are read on this path, so rotation comes from the annotation and
            // everything else comes from private data.
            CDtPDFPrivateData privateData = this.GetPrivateData();
            stampAnnotationInfo.DrawRotateAngle = this.getRotate();
            CDtPDFPrivateDataStamp privStamp = privateData as CDtPDFPrivateDataStamp;
            if (privStamp != null)
            {
                if (privStamp.StampID != null)
                {
                    stampAnnotationInfo.StampID = privStamp.StampID;
                }

                if (privStamp.StampStyle.HasValue)
                {
                    stampAnnotationInfo.StampStyle = privStamp.StampStyle.Value;
                }
                else
                {
                    switch (stampAnnotationInfo.AppAnnotationType)
                    {
                        case AnnotationTypes.TextStamp:
                            stampAnnotationInfo.StampStyle = DtStampStyles.Text;
                            break;
                        case AnnotationTypes.ImageStamp:
                            stampAnnotationInfo.StampStyle = DtStampStyles.Image;
                            break;
                        default:
                            stampAnnotationInfo.StampStyle = DtStampStyles.None;
                            break;
                    }
                }

                //// Note: 現在、textStampは枠線しか返っていない様子
                if (stampAnnotationInfo.AppAnnotationType == AnnotationTypes.FileAttachment || stampAnnotationInfo.AppAnnotationType == AnnotationTypes.Sound)
                {
                    CDtPDFPrivateDataTextStamp textStampAnnot = privStamp as CDtPDFPrivateDataTextStamp;
                    if (textStampAnnot != null)
                    {
                        if (textStampAnnot.StampBoxType.HasValue)
                        {
                            stampAnnotationInfo.CircumFigureType = textStampAnnot.StampBoxType.Value;
                        }

                        if (textStampAnnot.OffsetAdjustment != null)
                        {
                            stampAnnotationInfo.PDFTextStampInfo.OffsetAdjustment = textStampAnnot.OffsetAdjustment;
                        }
                    }
                }
            }

            // Border and transparency values are fixed at zero or Solid whatever box type the
            // private data gave, because no figure info is available.
            stampAnnotationInfo.BorderlineStyle = LineTypes.Solid;
            stampAnnotationInfo.BorderlineWidth = 0;
            stampAnnotationInfo.StrokeColor24Bit = 0;
            stampAnnotationInfo.FillColor24Bit = 0;
            stampAnnotationInfo.TransFill = 0;
            stampAnnotationInfo.TransStroke = 0;

            //// #1:プライベート情報
            stampAnnotationInfo.PrivateData = privateData;

            bool isEditor = false;
            // Unlike the owner-authority path, there is no e-seal fallback; the flag follows the
            // private data alone.
            if (!this.isLastEditedAnnotationEditor(stampAnnotationInfo.PrivateData))
            {
                isEditor = false;
            }
            else
            {
                isEditor = true;
            }

            stampAnnotationInfo.IsLastEditedAnnotationEditor = isEditor;
            return stampAnnotationInfo;
        }

        /// <summary>
        /// Produces one block info per normalized block, in input order. An empty input list gives
        /// an empty result.
        /// </summary>
        private IList<CDtPDFTextStampBlockInfo> analyzeStampBlockInfoList(AnnotationTypes i_annotationType, IList<CDtNormalizeStampBlockAnalyzeData> i_blockDataList) 
        {
            List<CDtPDFTextStampBlockInfo> textStampBlockInfoList = new List<CDtPDFTextStampBlockInfo>();

            double? textTransparency;
            textTransparency = null;

            // These edit objects are read only to pick up a group transparency for FileAttachment
            // and Sound stamps, the same way as in the owner-authority analysis.
            IList<CDtDALVINIAEditObjectAccess> editObjects = this.GetContentsEditor(IwAnnotationType.AnnotationStamp).GetEditObjects();

            //// OBJECT STAMPはCNPL経由でのLAYERになっているが、専用アノテで作成したコンテンツ編集情報にコンバートして処理する。
            if ((i_annotationType == AnnotationTypes.FileAttachment || i_annotationType == AnnotationTypes.Sound) &&
                editObjects.Count == 1 && editObjects[0].GetEditObjectType() == IwEditObjectType.Group)
            {
                textTransparency = editObjects[0].GetTransparency();

                //// Converts object stamp contents editors.
                editObjects = editObjects[0].GetContentsEditor().GetEditObjects();
            }

            for (int blockIndex = 0; blockIndex < i_blockDataList.Count; blockIndex++)
            {
                CDtPDFTextStampBlockInfo textStampBlockInfo = new CDtPDFTextStampBlockInfo();
                CDtNormalizeStampBlockAnalyzeData blockData = i_blockDataList[blockIndex];

                // Each line of the block becomes its own text box, in order.
                foreach(string lineText in blockData.LineTextList)
                {
                    CDtTextStampTextBoxInfo textStampTextBoxInfo = new CDtTextStampTextBoxInfo();
                    textStampTextBoxInfo.Text = lineText;
                    textStampBlockInfo.TextBoxInfoList.Add(textStampTextBoxInfo);
                }

                CDtPDFPrivateDataFontSettings fontSettings = blockData.FontSettings;
                // An empty name stands for "no font settings"; it is passed to
                // AdjustPDFTextStampBlockInfo and is not written back below.
                string fontName = string.Empty;
                if (fontSettings != null)
                {
                    fontName = fontSettings.FontName;   
                }

                CDtDALVINIAAnnotationAccessEdit.AdjustPDFTextStampBlockInfo(blockData.PDFTextInfoList, fontName, textStampBlockInfo);

                // Written after AdjustPDFTextStampBlockInfo, so a non-empty private-data font name
                // wins over whatever that call set.
                if (!string.IsNullOrEmpty(fontName))
                {
                    textStampBlockInfo.TextFontSettings.FontName = fontName;
                }

                // [I_CDT_RD_DALVINIA_31]テキストボックスを無しのブロックと判断すべきであるが、CNPLから規約フォントが返ってくる
                // 場合が前提でこの矯正化をしていたので、CNPLから値が返ってくる事を前提に把握したい他プロパティの登録情報が
                // 有れば、それよりフォント設定情報にテキストボックスが無しであるという情報が登録される。
                textStampBlockInfo.InvalidTextProperty &= ~DtInvalidTextPropertyFlags.None;

                bool isEmptyText = false;
                // Text is also treated as empty when it holds only Environment.NewLine sequences;
                // for example, two line breaks and nothing else count as empty.
                if (string.IsNullOrEmpty(textStampBlockInfo.Text))
                {
                    isEmptyText = true;
                }
                else if (string.IsNullOrEmpty(textStampBlockInfo.Text.Replace(Environment.NewLine, string.Empty)))
                {
                    isEmptyText = true;
                }

                //// いずれも存在した場合、テキストボックス無しの情報になったので、
                //// 各文字属性情報もブロックで解析した情報を反映する。
                if (fontSettings != null && isEmptyText)
                {
                    if (fontSettings.FontSize.HasValue)
                    {
                        textStampBlockInfo.TextFontSettings.FontSize = fontSettings.FontSize.Value;
                    }

                    if (fontSettings.TextColor.HasValue)
                    {
                        textStampBlockInfo.TextFontSettings.Color = fontSettings.TextColor.Value;
                    }

                    if (fontSettings.IsBold.HasValue)
                    {
                        textStampBlockInfo.TextFontSettings.IsBold = fontSettings.IsBold.Value;
                    }

                    if (fontSettings.IsItalic.HasValue)
                    {
                        textStampBlockInfo.TextFontSettings.IsItalic = fontSettings.IsItalic.Value;
                    }
                }

                if (fontSettings != null && fontSettings.IsUnderline.HasValue)
                {
                    textStampBlockInfo.TextFontSettings.IsUnderline = fontSettings.IsUnderline.Value;
                }

                if (fontSettings != null && fontSettings.IsStrikethrough.HasValue)
                {
                    textStampBlockInfo.TextFontSettings.IsStrikethrough = fontSettings.IsStrikethrough.Value;
                }

                // The group transparency is given only to blocks whose text is non-empty, which
                // includes text that is only line breaks.
                if (textTransparency.HasValue && !string.IsNullOrEmpty(textStampBlockInfo.Text))
                {
                    textStampBlockInfo.TextFontSettings.Transparency = textTransparency.Value;
                }

                // An explicit alignment wins. Otherwise Left replaces None, and any alignment
                // AdjustPDFTextStampBlockInfo already set is kept.
                if (blockData.TextStampAlignment.HasValue)
                {
                    textStampBlockInfo.TextStampAlignment = blockData.TextStampAlignment.Value;
                }
                else if (textStampBlockInfo.TextStampAlignment == DtTextStampAlignment.None)
                {
                    textStampBlockInfo.TextStampAlignment = DtTextStampAlignment.Left;
                }

                // The block index is passed so that a block without an explicit type can be
                // classed by its position.
                textStampBlockInfo.BlockType = getStampBlockType(blockData, blockIndex);
                if (blockData.LineSpacing.HasValue)
                {
                    textStampBlockInfo.LineSpacing = blockData.LineSpacing.Value;
                }

                textStampBlockInfoList.Add(textStampBlockInfo);
            }

            return textStampBlockInfoList;
        }

        /// <summary>
        /// Uses the explicit block type when present. Otherwise a block with text infos is Date at
        /// index 1 and Normal elsewhere, and a block with no text infos stays None. For example,
        /// three text blocks without types give Normal, Date, Normal.
        /// </summary>
        private static DtBlockType getStampBlockType(CDtNormalizeStampBlockAnalyzeData i_blockData, int i_blockIndex)
        {
            DtBlockType blockType = DtBlockType.None;

            if (i_blockData.BlockType.HasValue)
            {
                blockType = i_blockData.BlockType.Value;
            }
            else if (i_blockData.PDFTextInfoList.Count > 0)
            {
                blockType = i_blockIndex == 1 ? DtBlockType.Date : DtBlockType.Normal;
            }

            return blockType;
        }

        private static CDtNormalizeStampAnalyzeData normalizeStampAnalyzeData(AnnotationTypes i_annotationType, CDtPDFPrivateData i_privateData, IList<CDtPDFTextInfo> i_pdfTextInfo)
        {
            CDtNormalizeStampAnalyzeData stampAnalyzeData = null;
            // FileAttachment and Sound use the V410 normalization, TextStamp uses the date-stamp
            // normalization, and any other type gets a new empty result object.
            if (i_annotationType == AnnotationTypes.FileAttachment || i_annotationType == AnnotationTypes.Sound)
            {
                stampAnalyzeData = normalizeStampV410AnalyzeData(i_privateData, i_pdfTextInfo);
            }
            else if (i_annotationType == AnnotationTypes.TextStamp)
            {
                stampAnalyzeData = normalizeDateStampAnalyzeData(i_privateData, i_pdfTextInfo);
            }
            else
            {
                stampAnalyzeData = new CDtNormalizeStampAnalyzeData();
            }

            return stampAnalyzeData;
        }
    }
}
