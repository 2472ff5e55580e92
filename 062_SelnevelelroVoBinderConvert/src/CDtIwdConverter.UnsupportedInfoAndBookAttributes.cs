/*
 * Converts print attributes read from an IWD source into the binder document and records which
 * attributes the binder cannot represent. The simple-convert methods write chapter or page values
 * only when the matching follow flag at that level is not 1. simpleConvertPageData first passes
 * the IWD id and value through lookup tables. The divide methods walk the book, chapter and
 * logical-page lists in m_iwdUnSupportedInformation and set flags on unsupported-settings objects;
 * the chapter and page variants set their ref argument to null when no flag was recorded. The
 * changeConvert methods each act on one attribute id and write document-level values; the paper
 * source and colour mode methods may also record the attribute through AddBookInformation on that
 * same m_iwdUnSupportedInformation object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Import;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using Selnevel.elroVo.EDoc;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Exception;

using IwdAttributeId = Selnevel.elroVo.Binder.Convert.IwdConvert.CDtIwdInformation.DtIwdAttributeId;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;

namespace Selnevel.elroVo.Binder.Convert
{
    using CDtAttributeInformation = Selnevel.elroVo.Binder.Convert.IwdConvert.CDtAttributeInformation;
    /// <summary>
    /// IWDコンバートクラス
    /// </summary>
    public partial class CDtIwdConverter
    {
        #region private関数定義

        #region シンプルコンバート用の関数

        /// <summary>
        /// IWD To バインダーシンプルコンバート(章属性)
        /// </summary>
        /// <param name="i_binderAttribute">バインダー属性</param>
        /// <param name="i_binderAttributeValue">バインダー属性値</param>
        /// <param name="i_attributeInformation">属性情報</param>
        /// <param name="i_iwdInformationAccessor">IWD情報情報アクセッサー</param>
        /// <param name="i_chapterNumber">章番号(0始まり)</param>
        private void simpleConvertChapterDataSetValue(
            DtAttribute i_binderAttribute, 
            object i_binderAttributeValue,
            CDtAttributeInformation i_attributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            int i_chapterNumber)
        {
            // The try/finally pairs every start log with an end log, even when a conversion below
            // throws. For example, Convert.ToByte raises FormatException for non-numeric text and
            // OverflowException for numbers outside 0–255.
            try
            {
                // Only the binder attribute, its value and the chapter number are logged; the IWD
                // attribute information and the accessor are not.
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_binderAttribute, i_binderAttributeValue, i_chapterNumber);

                // The switch uses the IWD attribute id, not the binder attribute, because each IWD
                // attribute is guarded by its own follow flag.
                switch (i_attributeInformation.Id)
                {
                    case IwdAttributeId.BorderLine:
                        // The chapter's PlFollowBookattr flag is read as a byte for the chapter
                        // being converted.
                        byte plFollowBookattr = i_iwdInformationAccessor.GetChapterAttributeByteValue(IwdAttributeId.PlFollowBookattr, i_chapterNumber, 0);
                        // Only a flag of exactly 1 suppresses the write. With a flag of 0, 2 or
                        // any other value, the chapter gets its own value.
                        if (!plFollowBookattr.Equals((byte)1))
                        {
                            // i_chapterNumber is passed through unchanged, so it must use the same
                            // 0-based numbering that SetChapterValue expects.
                            m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, i_binderAttribute, i_binderAttributeValue);
                        }
                        break;
                    // MsArrange depends on two flags at once, PoFollowBookattr and
                    // PzFollowBookattr.
                    case IwdAttributeId.MsArrange:
                        byte poFollowBookattr = i_iwdInformationAccessor.GetChapterAttributeByteValue(IwdAttributeId.PoFollowBookattr, i_chapterNumber, 0);
                        byte pzFollowBookattr = i_iwdInformationAccessor.GetChapterAttributeByteValue(IwdAttributeId.PzFollowBookattr, i_chapterNumber, 0);
                        // The value is written when either flag differs from 1 and skipped only
                        // when both are 1. For example, Po=1 and Pz=0 still writes the chapter
                        // value.
                        if (!poFollowBookattr.Equals((byte)1) ||
                            !pzFollowBookattr.Equals((byte)1))
                        {
                            m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, i_binderAttribute, i_binderAttributeValue);
                        }
                        break;
                    // PrintStyle and StapleChap share one case and are both governed by
                    // FnFollowBookattr.
                    case IwdAttributeId.PrintStyle:
                    case IwdAttributeId.StapleChap:
                        // This flag is read as a raw object and converted with Convert.ToByte. A
                        // null result becomes 0, which lets the write happen.
                        byte fnFollowBookattr = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(IwdAttributeId.FnFollowBookattr, i_chapterNumber), CultureInfo.InvariantCulture);
                        if (!fnFollowBookattr.Equals((byte)1))
                        {
                            m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, i_binderAttribute, i_binderAttributeValue);
                        }
                        break;
                    // PaperWatermark is governed by the chapter's EdFollowBookattr flag, read the
                    // same way as FnFollowBookattr.
                    case IwdAttributeId.PaperWatermark:
                        byte edFollowBookattr = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(IwdAttributeId.EdFollowBookattr, i_chapterNumber), CultureInfo.InvariantCulture);
                        if (!edFollowBookattr.Equals((byte)1))
                        {
                            m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, i_binderAttribute, i_binderAttributeValue);
                        }
                        break;
                    // Any other id is only logged at level 1u. Nothing is written and no exception
                    // reaches the caller.
                    default:
                        CDtDefines.LOGGER.LogComment(1u, "不正な章属性をシンプルコンバートしようとしました。{0}", i_attributeInformation);
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// IWD To バインダーシンプルコンバート(ページ情報)
        /// </summary>
        /// <param name="i_attributeInformation"></param>
        /// <param name="i_idConvertTable"></param>
        /// <param name="i_valueConvertTable"></param>
        /// <param name="i_iwdInformationAccessor"></param>
        /// <param name="i_chapterNumber"></param>
        /// <param name="i_logPageNumber"></param>
        private void simpleConvertPageData(
            CDtAttributeInformation i_attributeInformation,
            Dictionary<IwdAttributeId, DtAttribute> i_idConvertTable,
            Dictionary<IwdAttributeId, Dictionary<object, object>> i_valueConvertTable,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            int i_chapterNumber,
            int i_logPageNumber,
            CDtPrintSettings i_bookPrintSettings,
            CDtPrintSettings i_chapterPrintSettings)
        {
            // Unlike the chapter method, this one does its own table lookups before delegating the
            // write to simpleConvertPageDataSetValue.
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_attributeInformation, i_idConvertTable, i_valueConvertTable, i_chapterNumber, i_logPageNumber);
                // An IWD id missing from the id table is dropped silently.
                if (i_idConvertTable.ContainsKey(i_attributeInformation.Id))
                {
                    // The id must also be present in the value table. If it is in the id table but
                    // has no value-table entry, nothing is written, not even the raw value.
                    if (i_valueConvertTable.ContainsKey(i_attributeInformation.Id))
                    {
                        Dictionary<object, object> valueConvert = i_valueConvertTable[i_attributeInformation.Id];
                        object binderAttributeValue = null;
                        // A value found in the mapping is replaced by its mapped value; any other
                        // value passes through unchanged. For example, with the mapping {0 → A}, a
                        // value of 0 becomes A and a value of 5 stays 5.
                        if (valueConvert.ContainsKey(i_attributeInformation.Value))
                        {
                            binderAttributeValue = valueConvert[i_attributeInformation.Value];
                        }
                        else
                        {
                            binderAttributeValue = i_attributeInformation.Value;
                        }

                        // A null result skips the write. A mapping entry whose target is null
                        // therefore suppresses the attribute for that value.
                        if (binderAttributeValue != null)
                        {
                            DtAttribute binderAttributeId = i_idConvertTable[i_attributeInformation.Id];
                            // The follow-flag check for the page happens inside
                            // simpleConvertPageDataSetValue, not here.
                            simpleConvertPageDataSetValue(binderAttributeId, binderAttributeValue, i_attributeInformation, i_iwdInformationAccessor, i_chapterNumber, i_logPageNumber,i_bookPrintSettings, i_chapterPrintSettings);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// ページ属性セット
        /// </summary>
        /// <param name="i_attributeInformation"></param>
        /// <param name="i_idConvertTable"></param>
        /// <param name="i_valueConvertTable"></param>
        /// <param name="i_iwdInformationAccessor"></param>
        /// <param name="i_chapterNumber"></param>
        /// <param name="i_logPageNumber"></param>
        private void simpleConvertPageDataSetValue(
            DtAttribute i_binderAttributeId,
            object i_binderAttributeValue,
            CDtAttributeInformation i_attributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor,
            int i_chapterNumber,
            int i_logPageNumber,
            CDtPrintSettings i_bookPrintSettings,
            CDtPrintSettings i_chapterPrintSettings)
        {
            try
            {
                // This log uses a literal method name instead of reflection and records all eight
                // arguments.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.simpleConvertPageDataSetValue", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6} : Argument8 = {7}", i_binderAttributeId, i_binderAttributeValue, i_attributeInformation, i_iwdInformationAccessor, i_chapterNumber, i_logPageNumber, i_bookPrintSettings, i_chapterPrintSettings);

                // The position combines chapter and logical page, so the page value lands on that
                // page within that chapter.
                CDtTreePosition position = new CDtTreePosition(i_chapterNumber, i_logPageNumber);
                switch (i_attributeInformation.Id)
                {
                    // MsArrange and NoZoom share one case and are guarded by the page's
                    // PaFollowChapattr flag.
                    case IwdAttributeId.MsArrange:
                    case IwdAttributeId.NoZoom:
                        byte paFollowChaptattr = i_iwdInformationAccessor.GetLogPageAttributeByteValue(IwdAttributeId.PaFollowChapattr, i_chapterNumber, i_logPageNumber, 0);
                        // As at chapter level, only a flag of exactly 1 keeps the page from
                        // getting its own value.
                        if (!paFollowChaptattr.Equals((byte)1))
                        {
                            m_binderFile.EditDocument.SetPageValue(position, i_binderAttributeId, i_binderAttributeValue);
                        }
                        break;
                    // Any other page attribute is only logged, and nothing is written to the
                    // document.
                    default:
                        CDtDefines.LOGGER.LogComment(1u, "不正なページ属性をシンプルコンバートしようとしました。{0}", i_attributeInformation);
                        break;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.simpleConvertPageDataSetValue");
            }
        }
        #endregion

        #region iwd製品_バインダーでサポートしていない情報を分割する関数

        /// <summary>
        /// IWD非対応情報__本
        /// </summary>
        /// <param name="i_unSupportedDocumentSettings"></param>
        /// <param name="i_iwdInformationAccessor"></param>
        private void divideIwdBookDataUnSupportedInformation(
            CDtUnSupportedDocumentSettings i_unSupportedDocumentSettings,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                // A fixed type-name string is logged in place of the settings object itself.
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", "CDtUnSupportedDocumentSettings");

                //プリントスタイルの取得
                object iwdPrintStyle = i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.PrintStyle);
                // The print style is read once before the loop and reused by every booklet case. A
                // non-numeric style makes Convert.ToByte throw before any flag is set.
                byte printStyle = System.Convert.ToByte(iwdPrintStyle, CultureInfo.InvariantCulture);

                // Each book-level unsupported attribute is checked by id. Ids without a case are
                // ignored, and a duplicate entry sets the same flag again.
                foreach (CDtAttributeInformation information in m_iwdUnSupportedInformation.UnSupportedBookInformation)
                {
                    switch (information.Id)
                    {
                        // The custom-paper flag is set whenever PaperSize appears. The dimensions
                        // come from PaperSizeX and PaperSizeY, not from information.Value.
                        case IwdAttributeId.PaperSize:
                            //本の非対応情報：用紙サイズ
                            i_unSupportedDocumentSettings.IsDocumentCustomPaper = true;
                            object customPaperWidth = i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.PaperSizeX);
                            // Dividing by 100 turns hundredths of a millimetre into millimetres
                            // before MmToPt converts to integer points. For example, 21000 becomes
                            // 210.0 mm.
                            double customPaperWidthMm = System.Convert.ToDouble(customPaperWidth, CultureInfo.InvariantCulture) / 100;
                            int customPaperWidthPt = CIwUnitConverter.MmToPt(customPaperWidthMm);
                            object customPaperHeight = i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.PaperSizeY);
                            double customPaperHeightMm = System.Convert.ToDouble(customPaperHeight, CultureInfo.InvariantCulture) / 100;
                            int customPaperHeightPt = CIwUnitConverter.MmToPt(customPaperHeightMm);
                            // The paper name comes from BookattrPaperSizeStr and is converted with
                            // the invariant culture.
                            string customPaperName = System.Convert.ToString(i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.BookattrPaperSizeStr), CultureInfo.InvariantCulture);

                            // Name, height and width are stored together, with height and width in
                            // points.
                            i_unSupportedDocumentSettings.CustomPaperName = customPaperName;
                            i_unSupportedDocumentSettings.CustomPaperHeight = customPaperHeightPt;
                            i_unSupportedDocumentSettings.CustomPaperWidth = customPaperWidthPt;
                            break;
                        case IwdAttributeId.PostcardType:
                            //両面宛名
                            byte postcardType = System.Convert.ToByte(information.Value, CultureInfo.InvariantCulture);
                            // Only a postcard type of 2 sets the flag; every other value leaves it
                            // false.
                            if (postcardType == 2) // 宛名面無視
                            {
                                i_unSupportedDocumentSettings.IsDocumentPostcardType = true;
                            }
                            break;
                        //本の非対応情報：製本余白
                        case IwdAttributeId.BkltBind:
                        // BkltBind and BkltGutterShift share one gate: print style 2 and booklet
                        // method 3.
                        case IwdAttributeId.BkltGutterShift:
                            // Under any other print style, both booklet flags stay false whatever
                            // their values.
                            if (printStyle.Equals((byte)2))
                            {
                                byte bookletMethod = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.BookletMethod), CultureInfo.InvariantCulture);

                                // This branch separates the two ids that share the case.
                                if (IwdAttributeId.BkltGutterShift.Equals(information.Id))
                                {
                                    // The gutter-shift value is read from the book attribute
                                    // through the accessor, not from information.Value.
                                    byte bookattrBkltgutterShift = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.BkltGutterShift), CultureInfo.InvariantCulture);
                                    if (bookletMethod.Equals((byte)3) && bookattrBkltgutterShift.Equals((byte)1))
                                    {
                                        i_unSupportedDocumentSettings.IsDocumentBkltGutterShift = true;
                                    }
                                }
                                else
                                {
                                    // The bind setting comes from the list entry's own Value. Only
                                    // 1, together with booklet method 3, sets IsDocumentBkltBind.
                                    byte bkltBind = System.Convert.ToByte(information.Value, CultureInfo.InvariantCulture);
                                    if (bookletMethod.Equals((byte)3) && 1 == bkltBind)
                                    {
                                        i_unSupportedDocumentSettings.IsDocumentBkltBind = true;
                                    }
                                }
                            }
                            break;
                        //本の非対応情報：中綴じトリマー
                        case IwdAttributeId.BkltTrimmer:
                            // The trimmer flag needs print style 2, booklet method 3 and a
                            // non-zero value. For example, a value of 5 sets the flag.
                            if (printStyle.Equals((byte)2))
                            {
                                byte bookletMethod = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.BookletMethod), CultureInfo.InvariantCulture);
                                // The booklet method is read again in each case that needs it, so
                                // each case stands on its own.
                                if (bookletMethod.Equals((byte)3))
                                {
                                    byte bkltTrmMrgVal = System.Convert.ToByte(information.Value, CultureInfo.InvariantCulture);
                                    if (!bkltTrmMrgVal.Equals((byte)0))
                                    {
                                        i_unSupportedDocumentSettings.IsDocumentBkltTrimmer = true;
                                    }
                                }
                            }
                            break;
                        //本の非対応情報：中綴じ位置補正
                        case IwdAttributeId.BkltMsAdjust:
                            // Position adjustment uses the same print style 2 and booklet method 3
                            // gate.
                            if (printStyle.Equals((byte)2))
                            {
                                byte bookletMethod = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.BookletMethod), CultureInfo.InvariantCulture);
                                if (bookletMethod.Equals((byte)3))
                                {
                                    byte bkltMsAdjust = System.Convert.ToByte(information.Value, CultureInfo.InvariantCulture);
                                    // A value of 1 sets the reduce flag and 2 sets the move flag.
                                    // Other values set neither, so one entry sets at most one of
                                    // the two.
                                    if (bkltMsAdjust.Equals((byte)1))
                                    {
                                        i_unSupportedDocumentSettings.IsDocumentMsAdjustReduce = true;
                                    }
                                    else if (bkltMsAdjust.Equals((byte)2))
                                    {
                                        i_unSupportedDocumentSettings.IsDocumentMsAdjustMove = true;
                                    }
                                }
                            }
                            break;
                        //本の非対応情報：本文透かし
                        case IwdAttributeId.MsWatermark:
                            // Only a body watermark value of 1 sets the flag.
                            byte msWatermark = System.Convert.ToByte(information.Value, CultureInfo.InvariantCulture);
                            if (msWatermark.Equals((byte)1))
                            {
                                i_unSupportedDocumentSettings.IsDocumentMsWaterMark = true;
                            }
                            break;

                        //本の非対応情報：給紙トレイ自動
                        case IwdAttributeId.PaperSource:
                            // Only -1 sets IsDocumentPaperSource. A value of 0 does not, even
                            // though changeConvertPaperSource records both 0 and -1 as
                            // unsupported.
                            int paperSource = System.Convert.ToInt32(information.Value, CultureInfo.InvariantCulture);
                            if (paperSource.Equals(-1))
                            {
                                i_unSupportedDocumentSettings.IsDocumentPaperSource = true;
                            }
                            break;
                        //本の非対応情報：MonoカラーONOFF
                        case IwdAttributeId.ColorMonoPrint:
                            // The mere presence of ColorMonoPrint in the list sets the flag; its
                            // value is not inspected.
                            i_unSupportedDocumentSettings.IsDocumentColorMonoPrint = true;
                            break;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// IWD非対応情報：章
        /// </summary>
        /// <param name="io_settingsItem"></param>
        /// <param name="i_chapterIndex"></param>
        /// <param name="i_iwdInformationAccessor"></param>
        private void divideIwdChapterDataUnSupportedInformation(
            ref CDtUnSupportedChapterSettings io_settingsItem,
            int i_chapterIndex,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                // A fixed type-name string is logged here too, followed by the chapter index.
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", "CDtUnSupportedDocumentSettings", i_chapterIndex);

                // The chapter's unsupported list is looked up by its 0-based index.
                IList<CDtAttributeInformation> informationList = m_iwdUnSupportedInformation.UnSupportedChapterInformation[i_chapterIndex];
                // ChapterNo is stored 1-based. checked makes an index of int.MaxValue throw
                // OverflowException instead of wrapping to a negative number.
                io_settingsItem.ChapterNo = checked(i_chapterIndex + 1);

                // This stays true until a case records chapter-level information. True therefore
                // means nothing was found.
                bool isInformationList = true;

                foreach (CDtAttributeInformation information in informationList)
                {
                    switch (information.Id)
                    {
                        // PaperSize sets the custom-paper fields but does not clear
                        // isInformationList. A chapter whose only entry is PaperSize still ends
                        // with io_settingsItem set to null.
                        case IwdAttributeId.PaperSize:
                            //本の非対応情報__[本]に従っているか判定：用紙サイズ
                            io_settingsItem.IsChapterCustomPaper = true;
                            // The chapter dimensions use the same scaling as the book case. They
                            // are read with the chapter index from chapter attributes.
                            object customPaperWidth = i_iwdInformationAccessor.GetChapterAttributeInformation(IwdAttributeId.PaperSizeX, i_chapterIndex);
                            double customPaperWidthMm = System.Convert.ToDouble(customPaperWidth, CultureInfo.InvariantCulture) / 100;
                            int customPaperWidthPt = CIwUnitConverter.MmToPt(customPaperWidthMm);
                            object customPaperHeight = i_iwdInformationAccessor.GetChapterAttributeInformation(IwdAttributeId.PaperSizeY, i_chapterIndex);
                            double customPaperHeightMm = System.Convert.ToDouble(customPaperHeight, CultureInfo.InvariantCulture) / 100;
                            int customPaperHeightPt = CIwUnitConverter.MmToPt(customPaperHeightMm);
                            string customPaperName = System.Convert.ToString(i_iwdInformationAccessor.GetChapterAttributeInformation(IwdAttributeId.ChapterattrPaperSizeStr, i_chapterIndex), CultureInfo.InvariantCulture);

                            io_settingsItem.CustomPaperName = customPaperName;
                            io_settingsItem.CustomPaperHeight = customPaperHeightPt;
                            io_settingsItem.CustomPaperWidth = customPaperWidthPt;
                            break;

                        case IwdAttributeId.MsWatermark:
                            //章の非対応情報：本文透かし
                            byte edFollowBookattr = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(IwdAttributeId.EdFollowBookattr, i_chapterIndex), CultureInfo.InvariantCulture);
                            byte msWatermarkBookattr = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.MsWatermark), CultureInfo.InvariantCulture);
                            byte msWatermark = System.Convert.ToByte(information.Value, CultureInfo.InvariantCulture);
                            // For example, with a book watermark of 0, a chapter watermark of 1 is
                            // not flagged.
                            if (!edFollowBookattr.Equals((byte)1)
                                && msWatermark.Equals((byte)1)
                                && msWatermarkBookattr.Equals((byte)1))
                            {
                                io_settingsItem.IsChapterMsWatermark = true;
                                //章情報あり = true;
                                isInformationList = false;
                            }
                            break;
                        case IwdAttributeId.PaperSource:
                            //章の非対応情報：給紙トレイ
                            byte psFollowBookattr = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(IwdAttributeId.PsFollowBookattr, i_chapterIndex), CultureInfo.InvariantCulture);
                            int paperSource = System.Convert.ToInt32(information.Value, CultureInfo.InvariantCulture);
                            if (!psFollowBookattr.Equals((byte)1)
                                && paperSource.Equals(-1))
                            {
                                io_settingsItem.IsChapterPaperSource = true;
                                //章情報あり = true;
                                isInformationList = false;
                            }
                            break;
                        // Colour mode is flagged as soon as it appears, and it alone keeps the
                        // chapter item.
                        case IwdAttributeId.ColorMonoPrint:
                            //章の非対応情報：MonoカラーONOFF
                            io_settingsItem.IsChapterColorMonoPrint = true;
                            //章情報あり = true;
                            isInformationList = false;
                            break;
                    }
                }

                //章情報なし
                if (isInformationList)
                {
                    // Assigning null through ref replaces the caller's variable, so the caller
                    // must check for null after this call.
                    io_settingsItem = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// IWD非対応情報:logPage
        /// </summary>
        /// <param name="io_unSupportedPageSettings"></param>
        /// <param name="i_chapterIndex"></param>
        /// <param name="i_pageIndex"></param>
        /// <param name="i_iwdInformationAccessor"></param>
        /// <returns></returns>

        private bool divideIwdLogPageUnSupportedInformation(
            ref CDtUnSupportedPageSettings io_unSupportedPageSettings,
            int i_chapterIndex,
            int i_pageIndex,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            // The return value is kept separate from the ref settings. A TOC tag never counts as
            // page information.
            bool isUnSupportedTocPageTag = false;
            try
            {
                // The settings object is logged as a fixed type-name string; chapter and page
                // indexes are logged as values.
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", "CDtUnSupportedPageSettings", i_chapterIndex, i_pageIndex);

                // Chapter and page numbers are stored 1-based, with overflow checked as in the
                // chapter method.
                io_unSupportedPageSettings.ChapterNo = checked(i_chapterIndex + 1);
                io_unSupportedPageSettings.PageNo = checked(i_pageIndex + 1);

                // The lookup has two levels: the chapter index selects a dictionary, and the page
                // index selects that page's list. A page index that is not a key makes the
                // Dictionary indexer throw KeyNotFoundException.
                Dictionary<int, List<CDtAttributeInformation>> chapterInformation = m_iwdUnSupportedInformation.UnSupportedLogPageInformation[i_chapterIndex];
                IList<CDtAttributeInformation> informationList = chapterInformation[i_pageIndex];

                bool isInformationList = true;

                foreach (CDtAttributeInformation information in informationList)
                {
                    switch (information.Id)
                    {
                        // The page watermark check reads the page's EdFollowChapattr flag. It
                        // compares against the book-level MsWatermark, not the chapter's.
                        case IwdAttributeId.MsWatermark:
                            //本の非対応情報__[本]に従っているか判定：本文透かし
                            byte edFollowBookattr = System.Convert.ToByte(i_iwdInformationAccessor.GetLogPageAttributeInformation(IwdAttributeId.EdFollowChapattr, i_chapterIndex, i_pageIndex), CultureInfo.InvariantCulture);
                            byte msWatermarkBookattr = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(IwdAttributeId.MsWatermark), CultureInfo.InvariantCulture);
                            byte msWatermark = System.Convert.ToByte(information.Value, CultureInfo.InvariantCulture);
                            // As in the chapter method, all three conditions must hold before the
                            // page flag is set and the page item is kept.
                            if (!edFollowBookattr.Equals((byte)1)
                                && msWatermark.Equals((byte)1)
                                && msWatermarkBookattr.Equals((byte)1))
                            {
                                io_unSupportedPageSettings.IsPageMsWatermark = true;
                                //ページ情報あり = true;
                                isInformationList = false;
                            }
                            break;

                        // Page rotation is flagged as soon as it appears, with no follow-flag
                        // check.
                        case IwdAttributeId.PageRotation:
                            //ページの非対応情報__[本]に従っているか判定：ページ回転
                            io_unSupportedPageSettings.IsPagePageRotation = true;
                            //ページ情報あり = true;
                            isInformationList = false;
                            break;
                        case IwdAttributeId.ColorMonoPrint:
                            //ページの非対応情報：Mono設定
                            io_unSupportedPageSettings.IsPageColorMonoPrint = true;
                            //ページ情報あり = true;
                            isInformationList = false;
                            break;
                        // Any TOC tag value other than -1 makes the method return true. It neither
                        // sets a settings flag nor keeps the page item.
                        case IwdAttributeId.TocPageTag:
                            // For example, a tag of -1 is ignored and a tag of 0 returns true. A
                            // page with only a TOC tag returns true while its settings become
                            // null.
                            if (!System.Convert.ToInt32(information.Value, CultureInfo.InvariantCulture).Equals(-1))
                            {
                                isUnSupportedTocPageTag = true;
                            }
                            break;
                    }
                }

                //ページ情報なし
                if (isInformationList)
                {
                    // As in the chapter method, null through ref tells the caller this page has no
                    // unsupported page settings.
                    io_unSupportedPageSettings = null;
                }
            }
            finally
            {
                // The return value is logged in the finally block, so it shows the flag as it
                // stood when the method left.
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", isUnSupportedTocPageTag);
            }

            // The return happens after the finally block. An exception inside the loop therefore
            // propagates and no value is returned.
            return isUnSupportedTocPageTag;
        }

        #endregion

        #region 特殊コンバートその他

        /// <summary>
        /// 製本余白のコンバート実施
        /// </summary>
        /// <param name="i_iwdAttributeInformation"></param>
        /// <param name="i_iwdInformationAccessor"></param>
        private void changeConvertBindMargin(
            CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, i_iwdInformationAccessor);

                //検索処理
                bool founded = false;
                // The method can be called with any attribute; every id other than BindMargin
                // leaves the document untouched.
                if (i_iwdAttributeInformation.Id == IwdAttributeId.BindMargin)
                {
                    founded = true;
                }

                if (founded)
                {
                    //単位変換(10^-2㎜→mm)
                    double bindmarginConvMm = System.Convert.ToDouble(i_iwdAttributeInformation.Value, CultureInfo.InvariantCulture) / 100;
                    // The margin uses the same hundredths-of-a-millimetre scaling as paper size.
                    // For example, 500 becomes 5.0 mm before MmToPt gives integer points for
                    // BindingMarginWidth.
                    int bindmarginConvPt = CIwUnitConverter.MmToPt(bindmarginConvMm);
                    
                    //属性セット
                    m_binderFile.EditDocument.SetDocumentValue(DtAttribute.BindingMarginWidth, bindmarginConvPt);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 給紙トレイの特殊コンバート
        /// </summary>
        /// <param name="i_iwdAttributeInformation"></param>
        /// <param name="i_iwdInformationAccessor"></param>
        private void changeConvertPaperSource(
            CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, i_iwdInformationAccessor);

                //検索処理
                bool founded = false;
                // Only the PaperSource attribute is converted; any other id makes this a no-op.
                if (i_iwdAttributeInformation.Id == IwdAttributeId.PaperSource)
                {
                    founded = true;
                }

                if (founded)
                {
                    //コンバート
                    int paperSource = System.Convert.ToInt32(i_iwdAttributeInformation.Value, CultureInfo.InvariantCulture);
                    // Both 0 and -1 map to Auto and are recorded as unsupported book information.
                    // The book divide step later flags only -1 from that list.
                    if (paperSource == 0 || -1 == paperSource)
                    {
                        //給紙トレイ(0) or  給紙トレイ(auto)(-1) → 自動給紙(7)
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperSource,DtPaperSource.Auto);
                        // The attribute is added to the book list of m_iwdUnSupportedInformation.
                        // That is the same object whose UnSupportedBookInformation the book divide
                        // method iterates.
                        m_iwdUnSupportedInformation.AddBookInformation(i_iwdAttributeInformation);
                    }
                    else
                    {
                        //給紙トレイ(1) → 給紙トレイ1(1)
                        //給紙トレイ(2) → 給紙トレイ2(2)
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperSource, paperSource);

                    }
                }
            }
            finally
            {
                // The end log is written whether or not the tray value converted successfully.
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// MonoカラーonOffの特殊コンバート
        /// </summary>
        /// <param name="i_iwdAttributeInformation"></param>
        /// <param name="i_iwdInformationAccessor"></param>
        private void changeConvertColorMonoPrint(
            CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, i_iwdInformationAccessor);

                //検索処理
                bool founded = false;
                // Only the ColorMonoPrint attribute is converted; other ids do nothing.
                if (i_iwdAttributeInformation.Id == IwdAttributeId.ColorMonoPrint)
                {
                    founded = true;
                }

                // A value of 4 becomes Monochrome and is also recorded as unsupported. Every other
                // value is mapped by convertColorMode and is not recorded.
                if (founded)
                {
                    //コンバート
                    byte colorMonoPrint = System.Convert.ToByte(i_iwdAttributeInformation.Value, CultureInfo.InvariantCulture);
                    //文書がmonoなら
                    if (4 == colorMonoPrint)
                    {
                        // 文書の色設定をmonoに
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.ColorMode, DtColorMode.Monochrome);
                        // 本非サポート
                        m_iwdUnSupportedInformation.AddBookInformation(i_iwdAttributeInformation);
                    }
                    else
                    {
                        // The mapped colour mode replaces the document's colour setting directly.
                        DtColorMode colmod = convertColorMode(colorMonoPrint);
                        // 文書の色設定を書き換え
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.ColorMode, colmod);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// プリンタ名を変更(IWD→Binder)
        /// </summary>
        /// <param name="i_iwdAttributeInformation"></param>
        /// <param name="i_iwdInformationAccessor"></param>
        private void changeConvertBookDeviceName(
            CDtAttributeInformation i_iwdAttributeInformation,
            CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, i_iwdInformationAccessor);
                //検索処理
                bool founded = false;
                // Only the BookDeviceName attribute changes the binder's printer name.
                if (i_iwdAttributeInformation.Id == IwdAttributeId.BookDeviceName)
                {
                    founded = true;
                }

                if (founded)
                {
                    // The as cast yields null for a non-string Value, such as a number. That null
                    // then counts as empty, and the value is skipped.
                    String printerName = i_iwdAttributeInformation.Value as String;
                    
                    //製品名が空でない
                    bool isPrinterNameEmpty = String.IsNullOrEmpty(printerName);
                    // A null or empty name leaves the binder's printer name as it was.
                    if (!isPrinterNameEmpty)
                    {
                        //バインダーへ設定
                        this.m_binderFile.SetPrinterName(printerName);
                    }
                    else
                    {
                        //なにもしない
                    }
                   
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        #endregion

        #endregion


    }
}
