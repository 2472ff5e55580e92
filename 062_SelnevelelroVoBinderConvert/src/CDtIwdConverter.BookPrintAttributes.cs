/*
 * Converts book-level attributes read from an .iwd file into values on the binder model. Each
 * method takes one attribute plus an accessor for the book's other attributes. It does nothing
 * unless that attribute is one it handles, reads any related attributes through the accessor, and
 * writes the results through m_binderFile.EditDocument. Shared state includes the paper-size
 * lookup table m_paperSizeValueConvertTable, the m_iwdUnSupportedInformation collector for values
 * the binder cannot hold, and the m_convertedBookAttribute set, which stops the margin group being
 * converted more than once. Each method logs its start and end around a try/finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.SWAT;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;
using Selnevel.elroVo.EDoc;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.Binder.Import;
using System.Diagnostics.Contracts;

namespace Selnevel.elroVo.Binder.Convert
{
    using CDtAttributeInformation = Selnevel.elroVo.Binder.Convert.IwdConvert.CDtAttributeInformation;
    /// <summary>
    /// .iwd形式のファイルをバインダーモデルに変換するクラスです。
    /// </summary>
    public partial class CDtIwdConverter
    {
        #region メソッド
        #region 属性変換系

        /// <summary>
        /// 縞模様属性変換
        /// </summary>
        /// <param name="i_iwdAttributeInformation">変換対象属性情報</param>
        /// <param name="i_iwdInformationAccessor">属性アクセサ</param>
        private void changeConvertDecoratePattern(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            // The finally block writes the end log even when a conversion throws, for example when
            // Convert.ToInt32 meets a value that is not numeric.
            try
            {
                // The accessor argument is passed straight to the log formatter here, while
                // changeConvertZoomForAreaPaper logs a fixed type name in its place.
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, i_iwdInformationAccessor);

                // If the attribute is not DecoratePattern the method returns without touching the
                // model, so it can be called for every attribute in turn.
                bool isConvertTargetAttribute = false;
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.DecoratePattern)
                {
                    isConvertTargetAttribute = true;
                }
                if (isConvertTargetAttribute)
                {
                    // Every write in this method, at document level and at chapter level, goes
                    // through this one editor.
                    CDtDocumentStructureEditor modelEditor = m_binderFile.EditDocument;
                    //「セット単位で綴じる」属性
                    //「セット単位で見開きにする」属性
                    //.iwdではチャプタとセットが同一属性で取り扱うので、ここで属性値を取得する。
                    //.iwdで縞模様セット属性の値が
                    // SETSIZEPERSHEET | SETBINDING | SETBOOKLET | UNIFORMINSERTCHAPTERPAPER
                    // の時のみUNIFORMINSERTCHAPTERPAPERを取得。それ以外false
                    //それを .iwdのbookコンテナの<UnifromInsertChapterPaper decorationpattern_23 integer 0 />で指定。
                    //
                    //.iwdは
                    //SETSIZEPERSHEET 0x01
                    //SETBINDING 0x02
                    //SETBOOKLET 0x04
                    //UNIFORMINSERTCHAPTERPAPERは 0x08
                    //ドキュメント属性値で{int:SetSizePerSheet:0x01},{int:SetBinding:0x02},{int:SetBooklet:0x04},{int:UnifiedBase:0x08}
                    bool isSetBinding = false;
                    // The binding and booklet flags are only recorded inside the bit loop; the
                    // first-chapter and tab adjustments run after the loop, once all bits are
                    // known.
                    bool isSetBooklet = false;
                    // Each key is a single-bit mask and each value is the document attribute
                    // switched on by that bit, so the order of enumeration does not change the
                    // result.
                    Dictionary<byte, DtAttribute> documentDecoratePatternAttribute = new Dictionary<byte, DtAttribute>();
                    documentDecoratePatternAttribute.Add(0x01, DtAttribute.SetSizePerSheet);
                    documentDecoratePatternAttribute.Add(0x02, DtAttribute.SetBinding);
                    documentDecoratePatternAttribute.Add(0x04, DtAttribute.SetBooklet);
                    documentDecoratePatternAttribute.Add(0x08, DtAttribute.UnifiedBase);
                    // The whole bit field is parsed once; a value that is not numeric throws here
                    // before any bit is applied.
                    int iwdAttributeValue = System.Convert.ToInt32(i_iwdAttributeInformation.Value, System.Globalization.CultureInfo.InvariantCulture);
                    foreach (KeyValuePair<byte, DtAttribute> attribute in documentDecoratePatternAttribute)
                    {
                        //ビットが立っているかチェック
                        int decoratePatternValue = System.Convert.ToInt32(attribute.Key, System.Globalization.CultureInfo.InvariantCulture);
                        // Example: a value of 0x0A (binary 1010) sets SetBinding (0x02) and
                        // UnifiedBase (0x08) to true. SetSizePerSheet and SetBooklet are not
                        // written at all, so a clear bit never forces an attribute to false and
                        // the model keeps whatever it held.
                        if ((iwdAttributeValue & decoratePatternValue) != 0)
                        {
                            //ビットが立っていたら変更
                            modelEditor.SetDocumentValue(attribute.Value, true);
                            //ビットの立っている属性をチェック
                            if (DtAttribute.SetBinding == attribute.Value)
                            {
                                // The flag brings in the first-chapter exclusion and the
                                // tab-string settings below.
                                isSetBinding = true;
                            }
                            else if (DtAttribute.SetBooklet == attribute.Value)
                            {
                                // The flag brings in the first-chapter exclusion check below.
                                isSetBooklet = true;
                            }
                        }
                    }
                    //合冊基準+最終ページ行の挿入NG属性
                    if (isSetBooklet)
                    {
                        // This is consulted only when the booklet bit was set; otherwise the
                        // chapter-level booklet value is left alone.
                        bool isInterLeaveNoInsertFirstChapter = i_iwdInformationAccessor.IsInterLeaveNoInsertFirstChapter();
                        if (isInterLeaveNoInsertFirstChapter)
                        {
                            // Index 0 addresses the first chapter, the one the accessor's check
                            // refers to.
                            int chapterNum = 0;
                            //目次は扉紙対象外
                            CDtPrintSettings chapterPrintSettings = modelEditor.GetChapterPrintSettings(chapterNum);
                            // When chapter 0 has no settings of its own, an empty settings object
                            // is attached before the chapter-level value is written just after.
                            if (chapterPrintSettings == null)
                            {
                                //目次が扉紙対象外とすると関連小冊子がいなくなるので対象外設定を外す
                                modelEditor.SetChapterPrintSettings(chapterNum, new CDtPrintSettings());                                
                            }
                            //セット単位で見開きにする属性を挿入禁止にする
                            modelEditor.SetChapterValue(chapterNum, DtAttribute.SetBooklet, false);
                        }
                    }
                    //合冊基準+リーフ属性
                    if (isSetBinding)
                    {
                        // The same first-chapter exclusion as for the booklet bit, applied to the
                        // binding attribute.
                        bool isTabPaperNoInsertFirstChapter = i_iwdInformationAccessor.IsTabPaperNoInsertFirstChapter();
                        if (isTabPaperNoInsertFirstChapter)
                        {
                            int chapterNum = 0;
                            //目次は扉紙対象外
                            CDtPrintSettings chapterPrintSettings = modelEditor.GetChapterPrintSettings(chapterNum);
                            if (chapterPrintSettings == null)
                            {
                                //目次が扉紙対象外とすると関連小冊子がいなくなるので対象外設定を外す
                                modelEditor.SetChapterPrintSettings(chapterNum, new CDtPrintSettings());
                            }
                            //合冊基準+リーフ属性を挿入禁止にする
                            modelEditor.SetChapterValue(chapterNum, DtAttribute.SetBinding, false);
                        }

                        // The tab string is fetched before IsPrint is known; its font and layout
                        // are used only when printing of the tab string is enabled.
                        CDtPMTabString tabPaperTabStringObject = i_iwdInformationAccessor.GetTabPaperTabStringObject();
                        // The as-cast yields null when the document holds no tab print settings or
                        // a value of another type, and then no tab setting is changed.
                        CDtTabPrintSettings modelTabPrintSettings = modelEditor.GetDocumentValue(DtAttribute.TabPrintSettings) as CDtTabPrintSettings;
                        if (modelTabPrintSettings != null)
                        {
                            //見出し印刷有効
                            modelTabPrintSettings.IsPrint = i_iwdInformationAccessor.IsTabPaperTabStringDrawing();
                            // Font and alignment are updated only when printing is on; with
                            // printing off they keep their previous values.
                            if (modelTabPrintSettings.IsPrint)
                            {
                                bool isNotSupportedVartical = false;
                                // convertFontSettings returns the converted font and reports
                                // through the out flag whether a vertical font could not be
                                // carried over.
                                modelTabPrintSettings.FontSettings = convertFontSettings(tabPaperTabStringObject.PMFont, out isNotSupportedVartical);
                                // The unsupported font name is recorded so it can be reported
                                // after conversion rather than silently dropped.
                                if (isNotSupportedVartical)
                                {
                                    //1.6互換対象外縦書きフォント名を格納
                                    m_iwdUnSupportedInformation.LostTabStringVerticalFontName = string.Copy(tabPaperTabStringObject.PMFont.FontName);
                                }

                                // Bottom positions fold into the matching top alignment.
                                // LeftBottom becomes LeftTop, RightBottom becomes RightTop and
                                // VerticalRightDown becomes VerticalRightTop, while
                                // VerticalLeftDown keeps its own value. Any layout not listed
                                // leaves Alignment unchanged.
                                switch (tabPaperTabStringObject.Layout)
                                {
                                    case DtPMTabLayout.LeftTop:
                                    case DtPMTabLayout.LeftBottom:
                                        modelTabPrintSettings.Alignment = DtTabPrintAlignment.LeftTop;
                                        break;
                                    case DtPMTabLayout.CenterTop:
                                        modelTabPrintSettings.Alignment = DtTabPrintAlignment.CenterTop;
                                        break;
                                    case DtPMTabLayout.RightTop:
                                    case DtPMTabLayout.RightBottom:
                                        modelTabPrintSettings.Alignment = DtTabPrintAlignment.RightTop;
                                        break;
                                    case DtPMTabLayout.VerticalLeftTop:
                                        modelTabPrintSettings.Alignment = DtTabPrintAlignment.VerticalLeftTop;
                                        break;
                                    case DtPMTabLayout.VerticalRightTop:
                                    case DtPMTabLayout.VerticalRightDown:
                                        modelTabPrintSettings.Alignment = DtTabPrintAlignment.VerticalRightTop;
                                        break;
                                    case DtPMTabLayout.VerticalLeftDown:
                                        modelTabPrintSettings.Alignment = DtTabPrintAlignment.VerticalLeftDown;
                                        break;
                                }
                            }

                            // The object is written back whether or not printing is on, so an
                            // IsPrint of false is stored too.
                            modelEditor.SetDocumentValue(DtAttribute.TabPrintSettings, modelTabPrintSettings);
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 「挿入ページのズーム」属性 -> 「部分印刷の有無」属性
        /// </summary>
        /// <param name="i_iwdAttributeInformation">変換対象属性情報</param>
        /// <param name="i_iwdInformationAccessor">属性アクセサ</param>
        private void changeConvertZoomForAreaPaper(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                // The accessor is logged as a fixed type-name string rather than as the object.
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, "CDtIwdInformationAccessor");

                bool isConvertTargetAttribute = false;
                // Only the ZoomForArea attribute triggers this method; ZoomForPaper is read as a
                // companion value.
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.ZoomForArea)
                {
                    isConvertTargetAttribute = true;
                }
                if (isConvertTargetAttribute)
                {
                    // ZoomForPaper is read here as a byte, with 0 passed as the second argument.
                    byte zoomForPaperValue = i_iwdInformationAccessor.GetBookAttributeByteValue(CDtIwdInformation.DtIwdAttributeId.ZoomForPaper, 0);
                    // Convert.ToByte throws OverflowException for a value outside 0 to 255.
                    byte zoomForAreaValue = System.Convert.ToByte(i_iwdAttributeInformation.Value, System.Globalization.CultureInfo.InvariantCulture);
                    //1.6互換ではズーム無効時も「部分印刷の有無」属性でON印刷を行っている。
                    //Selnevel.elroVo.Binderでは、ズーム無効時「部分印刷の無効」属性でのみOFF印刷となるため、常にONにするよう挙動合わせを行う。
                    //※「インポーズする面数」属性で指定している縮小率は、ズームの無効・有効に関係なく使用するため、.iwdと同一の挙動となる。
                    if (2 == zoomForAreaValue)
                    {
                        // ZoomForArea equal to 2 wins whatever ZoomForPaper holds. Example: area 2
                        // with paper 1 still gives fit-to-area centred on the page.
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.EnableScaleAccordingPartPrint, DtScaleAccordingPrintArea.FitPrintArea);
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PartPrintType, DtPrintAreaType.CenterOfPage);
                    }
                    else if (1 == zoomForPaperValue)
                    {
                        // Reached only when ZoomForArea is not 2. Example: area 0 with paper 1
                        // gives fit-to-area at the upper right of the page.
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.EnableScaleAccordingPartPrint, DtScaleAccordingPrintArea.FitPrintArea);
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PartPrintType, DtPrintAreaType.UpperRightOfPage);
                    }
                    else
                    {
                        //2と1以外はズーム無効
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.EnableScaleAccordingPartPrint, DtScaleAccordingPrintArea.OriginalSize);
                    }
                }
            }
            finally
            {
                // The end log matches the start log written at the top of the try block.
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 「出力用紙」属性変換
        /// </summary>
        /// <param name="i_iwdAttributeInformation">変換対象属性情報</param>
        /// <param name="i_iwdInformationAccessor">属性アクセサ</param>
        private void changeConvertPaperSize(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, i_iwdInformationAccessor);

                bool isConvertTargetAttribute = false;
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.PaperSize)
                {
                    isConvertTargetAttribute = true;
                }
                if (isConvertTargetAttribute)
                {
                    // The raw code is parsed first and is kept unless the lookup table below
                    // replaces it.
                    int iwdPaperSize = System.Convert.ToInt32(i_iwdAttributeInformation.Value, System.Globalization.CultureInfo.InvariantCulture);
                    // The table is looked up with the raw Value object, not the parsed int, so a
                    // hit depends on the key type and value stored in
                    // m_paperSizeValueConvertTable.
                    bool isConvertPaperSize = m_paperSizeValueConvertTable.ContainsKey(i_iwdAttributeInformation.Value);
                    if (isConvertPaperSize)
                    {
                        // When a mapping exists, the mapped code replaces the parsed one for all
                        // the steps that follow.
                        iwdPaperSize = System.Convert.ToInt32(m_paperSizeValueConvertTable[i_iwdAttributeInformation.Value], System.Globalization.CultureInfo.InvariantCulture);
                    }

                    // The code is written before the branch, so the mixed, undefined, extended and
                    // custom cases all record the same PaperSize.
                    m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperSize, iwdPaperSize);
                    // A mixed paper code stands for two sizes, and each is written to its own pair
                    // of attributes.
                    bool isMixedPaperSize = CDtMixedPaperInformation.IsMixedPaper(iwdPaperSize);
                    //混合用紙
                    if (isMixedPaperSize)
                    {
                        //定形側の用紙サイズを書き込み
                        Size fixedSize = CDtMixedPaperInformation.GetFixedPaperSize(iwdPaperSize, DtComponentMixedPaper.SmallPaper);
                        // The SmallPaper component fills the ordinary width and height.
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperWidth, fixedSize.Width);
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperHeight, fixedSize.Height);

                        //範囲指定側の用紙サイズを書き込み
                        Size rangeSize = CDtMixedPaperInformation.GetFixedPaperSize(iwdPaperSize, DtComponentMixedPaper.LargePaper);
                        // The LargePaper component goes to the separate large-paper width and
                        // height.
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.LargePaperWidth, rangeSize.Width);
                        m_binderFile.EditDocument.SetDocumentValue(DtAttribute.LargePaperHeight, rangeSize.Height);
                    }
                    //通常用紙
                    else
                    {
                        //不定形の場合は用紙幅と用紙高さどちらも 0 が入る
                        if (iwdPaperSize == 0)
                        {
                            // Code 0 stores zero for both dimensions instead of reading PaperSizeX
                            // and PaperSizeY.
                            m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperWidth, 0);
                            m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperHeight, 0);
                        }
                        else
                        {
                            // Codes defined in DtExtendedPaper also get zero width and height, so
                            // the explicit dimensions below are read only for codes that are
                            // neither 0 nor extended.
                            bool isDefined = Enum.IsDefined(typeof(DtExtendedPaper), iwdPaperSize);
                            if (isDefined)
                            {
                                m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperWidth, 0);
                                m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperHeight, 0);
                            }
                            else
                            {
                                object iwdWidth = i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PaperSizeX);
                                //mm単位に変換後、小数切り捨てをする
                                double iwdWidthDouble = System.Convert.ToDouble(iwdWidth, System.Globalization.CultureInfo.InvariantCulture) / 100d;
                                int modelWidth = CIwUnitConverter.MmToPt(iwdWidthDouble);
                                m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperWidth, modelWidth);

                                // The height follows the same steps as the width: divide by 100,
                                // then MmToPt.
                                object iwdHeight = i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PaperSizeY);
                                //mm単位に変換後、小数切り捨てをする
                                double iwdHeightDouble = System.Convert.ToDouble(iwdHeight, System.Globalization.CultureInfo.InvariantCulture) / 100d;
                                int modelHeight = CIwUnitConverter.MmToPt(iwdHeightDouble);
                                m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PaperHeight, modelHeight);

                                // For user paper codes the width and height are still written, and
                                // the attribute itself is also added to the unsupported
                                // information.
                                bool isUserPaperSize = CDtPaperUtility.IsUserPaperSize(iwdPaperSize);
                                if (isUserPaperSize)
                                {
                                    //.iwdで読み込んだ用紙名をバインダーに設定しない
                                    m_iwdUnSupportedInformation.AddBookInformation(i_iwdAttributeInformation);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 「動作環境」属性変換
        /// iWorkDecks2.0.3では通常印刷のものが動作環境のプリントスタイル概念に含まれているため、
        /// プリントスタイルが小冊子であることを示すBOOKLET属性の情報から小冊子印刷であることを取得する。
        /// 小冊子属性が見開きの場合は0x02
        /// 小冊子属性が表紙抜きの場合は0x03を格納
        /// </summary>
        /// <param name="i_iwdAttributeInformation">変換対象属性情報</param>
        /// <param name="i_iwdInformationAccessor">属性アクセサ</param>
        private void changeConvertPrintStyle(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, i_iwdInformationAccessor);
                bool isConvertTargetAttribute = false;

                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.PrintStyle)
                {
                    isConvertTargetAttribute = true;
                }

                if (isConvertTargetAttribute)
                {
                    // Values other than 2 pass through unchanged as the model print style.
                    byte iwdPrintStyle = System.Convert.ToByte(i_iwdAttributeInformation.Value, System.Globalization.CultureInfo.InvariantCulture);
                    // 2 is the booklet style. Its final value depends on BookletMethod: 3 gives
                    // style 3, 1 keeps 2, and anything else keeps 2 and logs a warning.
                    if (iwdPrintStyle.Equals((byte)2))
                    {
                        // BookletMethod is read with no fallback. Convert.ToByte turns a null
                        // result into 0, which falls into the logged else branch.
                        byte iwdBookletMethod = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.BookletMethod), System.Globalization.CultureInfo.InvariantCulture);
                        if (iwdBookletMethod.Equals((byte)3))
                        {
                            // Example: PrintStyle 2 with BookletMethod 3 writes 3 to the model.
                            iwdPrintStyle = 3;
                        }
                        else if (iwdBookletMethod.Equals((byte)1))
                        {
                            iwdPrintStyle = 2;
                        }
                        else
                        {
                            //smart以外かつ小冊子設定が「表紙付き」以外の場合は、見開き設定とする
                            iwdPrintStyle = 2;
                            // The unexpected booklet method value is only logged; the conversion
                            // goes on with style 2.
                            CDtDefines.LOGGER.LogComment(1, "コンバート対象外のドキュメント属性値の取得をしています{0}", iwdBookletMethod);
                        }
                    }

                    // The byte is widened to int because the model attribute is stored as an int.
                    int modelPrintStyle = System.Convert.ToInt32(iwdPrintStyle, System.Globalization.CultureInfo.InvariantCulture);
                    m_binderFile.EditDocument.SetDocumentValue(DtAttribute.PrintStyle, modelPrintStyle);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 余白関連属性変換
        /// </summary>
        /// <param name="i_iwdAttributeInformation">変換対象属性情報</param>
        /// <param name="i_iwdInformationAccessor">属性アクセサ</param>
        private void changeConvertMarginArea(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            try
            {
                // The method name is written as a literal here, unlike the reflection-built names
                // in the other methods.
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.changeConvertMarginArea", "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, i_iwdInformationAccessor);
                DtAttribute marginAreaAttribute = DtAttribute.MarginArea;
                // The first margin attribute seen adds MarginArea to m_convertedBookAttribute, and
                // every later margin attribute then finds the marker and skips, so all six values
                // are converted in one pass.
                bool isConvertTargetAttribute = false;

                //1つでも書かれていれば常に4つとも書かれているので一度だけでいい
                if (!m_convertedBookAttribute.Contains(marginAreaAttribute))
                {
                    List<CDtIwdInformation.DtIwdAttributeId> convertTargetId = new List<CDtIwdInformation.DtIwdAttributeId>
                    {
                        CDtIwdInformation.DtIwdAttributeId.PmarginLeft,
                        CDtIwdInformation.DtIwdAttributeId.PmarginTop,
                        CDtIwdInformation.DtIwdAttributeId.PmarginRight,
                        CDtIwdInformation.DtIwdAttributeId.PmarginBottom,
                        CDtIwdInformation.DtIwdAttributeId.PmarginOutside,
                        CDtIwdInformation.DtIwdAttributeId.PmarginInside
                    };

                    // An attribute that is not a margin does not add the marker, so a later margin
                    // attribute can still trigger the conversion.
                    if (convertTargetId.Contains(i_iwdAttributeInformation.Id))
                    {
                        isConvertTargetAttribute = true;
                        m_convertedBookAttribute.Add(marginAreaAttribute);
                    }
                }

                if (isConvertTargetAttribute)
                {
                    // A fresh margin object supplies the defaults; any side the accessor does not
                    // have keeps its default value.
                    CDtMarginArea modelMarginAreaValue = new CDtMarginArea();

                    //宣言
                    Dictionary<CDtIwdInformation.DtIwdAttributeId, int> documentMarginAreaAttribute = new Dictionary<CDtIwdInformation.DtIwdAttributeId, int>
                    {
                        { CDtIwdInformation.DtIwdAttributeId.PmarginLeft, modelMarginAreaValue.LeftMargin},
                        { CDtIwdInformation.DtIwdAttributeId.PmarginTop, modelMarginAreaValue.TopMargin},
                        { CDtIwdInformation.DtIwdAttributeId.PmarginRight, modelMarginAreaValue.RightMargin},
                        { CDtIwdInformation.DtIwdAttributeId.PmarginBottom, modelMarginAreaValue.BottomMargin},
                        { CDtIwdInformation.DtIwdAttributeId.PmarginOutside, modelMarginAreaValue.OutSideMargin},
                        { CDtIwdInformation.DtIwdAttributeId.PmarginInside, modelMarginAreaValue.InSideMargin}
                    };
                    // The keys are copied into a list so the loop can assign into the dictionary
                    // without enumerating it at the same time.
                    List<CDtIwdInformation.DtIwdAttributeId> iwdAttributeId = new List<CDtIwdInformation.DtIwdAttributeId>(documentMarginAreaAttribute.Keys);

                    //入力
                    foreach (CDtIwdInformation.DtIwdAttributeId attributeId in iwdAttributeId)
                    {
                        // A null result means the book lacks that margin, and the default taken
                        // from the new object stays in the dictionary.
                        object iwdAttributeValue = i_iwdInformationAccessor.GetBookAttributeInformation(attributeId);
                        if (iwdAttributeValue != null)
                        {
                            int iwdIntAttributeValue = System.Convert.ToInt32(iwdAttributeValue, System.Globalization.CultureInfo.InvariantCulture);
                            // Each raw margin goes through convertIwdAttributeValeToFixed, and the
                            // result is truncated to int by the cast.
                            documentMarginAreaAttribute[attributeId] = (int)convertIwdAttributeValeToFixed(iwdIntAttributeValue);
                        }
                    }

                    //印刷形式による上下左右の入れ替え判定
                    bool isPrintBooklet = false;
                    // Booklet handling applies only when PrintStyle is 2 and BookletMethod is 3.
                    // Both reads pass 1 as the second argument.
                    byte iwdPrintStyle = i_iwdInformationAccessor.GetBookAttributeByteValue(CDtIwdInformation.DtIwdAttributeId.PrintStyle, 1);
                    if (iwdPrintStyle.Equals((byte)2))
                    {
                        byte iwdBookletMethod = i_iwdInformationAccessor.GetBookAttributeByteValue(CDtIwdInformation.DtIwdAttributeId.BookletMethod, 1);
                        if (iwdBookletMethod.Equals((byte)3))
                        {
                            isPrintBooklet = true;
                        }
                    }

                    if (isPrintBooklet)
                    {
                        // In booklet mode the orientation decides which pair of sides is copied.
                        // Orientation 1 copies left and right, and any other value copies top and
                        // bottom. The sides not copied keep the defaults of the new object.
                        byte iwdDocOrientation = i_iwdInformationAccessor.GetBookAttributeByteValue(CDtIwdInformation.DtIwdAttributeId.DocOrientation, 1);
                        if (iwdDocOrientation.Equals((byte)1))
                        {
                            modelMarginAreaValue.LeftMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginLeft];
                            modelMarginAreaValue.RightMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginRight];
                        }
                        else
                        {
                            modelMarginAreaValue.TopMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginTop];
                            modelMarginAreaValue.BottomMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginBottom];
                        }
                        // Outside and inside margins are copied only in booklet mode; in the
                        // non-booklet branch they keep their defaults.
                        modelMarginAreaValue.OutSideMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginOutside];
                        modelMarginAreaValue.InSideMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginInside];
                    }
                    else
                    {
                        // Example: a non-booklet book copies all four sides, and its outside and
                        // inside values, even if present in the file, are not carried over.
                        modelMarginAreaValue.TopMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginTop];
                        modelMarginAreaValue.BottomMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginBottom];
                        modelMarginAreaValue.LeftMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginLeft];
                        modelMarginAreaValue.RightMargin = documentMarginAreaAttribute[CDtIwdInformation.DtIwdAttributeId.PmarginRight];
                    }

                    //バインダーに設定
                    m_binderFile.EditDocument.SetDocumentValue(marginAreaAttribute, modelMarginAreaValue);
                }
            }
            finally
            {
                // The end log uses the same hard-coded name as the start log.
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.changeConvertMarginArea");
            }
        }

        #endregion
        #endregion

    }
}
