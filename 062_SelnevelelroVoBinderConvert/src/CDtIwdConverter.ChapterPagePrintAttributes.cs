/*
 * Converts chapter-level and page-level print settings, read through the accessor from the source
 * file, into values on the binder's edit document. Each method receives one source attribute and
 * acts only if its Id is the one it handles. Most also require the matching "follow" flag to be 0.
 * The value is then mapped through lookup tables kept on the converter and written with
 * SetChapterValue or SetPageValue, and settings that cannot be carried over are recorded in
 * m_iwdUnSupportedInformation. The paper-size method also decides orientation and page layout, and
 * the zoom method uses m_convertedChapterAttribute so it runs at most once per chapter. Each
 * method keeps its start and end performance log calls paired through try/finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Selnevel.iW.Common.Library.Data;
using Selnevel.elroVo.Binder;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using Selnevel.elroVo.DocumentModel.Common;
using System.Drawing;

namespace Selnevel.elroVo.Binder.Convert {
    using CDtAttributeInformation = Selnevel.elroVo.Binder.Convert.IwdConvert.CDtAttributeInformation;
    public partial class CDtIwdConverter {

        //--------------------------------------------------------------------------
        // 機能：用紙サイズ・用紙方向・ページレイアウトの変換
        // 返却値:なし
        // 引数 ：i_iwdAttributeInformation 指定用紙サイズ
        //        i_iwdInformationAccessor   変換対象DTRファイル
        //        i_chapterNumber            チャプター番号
        //--------------------------------------------------------------------------
        private void changeConvertPaperSize(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor, int i_chapterNumber) {
            // The finally block writes the end log even when a Convert call below throws, for
            // example on a value outside the byte range.
            try {
                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                    , new object[] {i_iwdAttributeInformation, i_iwdInformationAccessor, i_chapterNumber });

                //変換条件:
                //（条件１）変換元チャプターで、用紙サイズAttrが指定されていること
                //（条件２）本の指定値に追従しない設定（値が「０」）であること
                bool bIsExecute = false;

                //（条件１）変換元チャプターで、用紙サイズAttrが指定されていること
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.PaperSize) {
                    //（条件２）本の指定値に追従しない設定（値が「０」）であること
                    object targetValue    = i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PoFollowBookattr, i_chapterNumber);
                    // The follow flag is read as a byte. Convert.ToByte turns a null object into
                    // 0, and throws OverflowException if the value is outside 0–255.
                    byte   targetByteValue = System.Convert.ToByte(targetValue, System.Globalization.CultureInfo.InvariantCulture);
                    // Only the exact value 0 enables conversion; any non-zero flag leaves
                    // bIsExecute false, and the paper-size branch below is skipped.
                    if (targetByteValue == 0) {
                        bIsExecute = true;
                    }
                    else {
                        //変換しない
                    }
                }

                // Despite its name, this flag becomes true whenever this method has written a
                // chapter paper size, that is, for every non-mixed size, including 0 and extended
                // sizes. It gates both the orientation conversion and the paper-size route into
                // the page-layout conversion below.
                bool bIsPaperSizeSameAsBook = false;
                // Reached only when the attribute is PaperSize and the chapter does not follow the
                // book's paper orientation setting.
                if (bIsExecute == true) {
                    //用紙サイズの値を取得する
                    int targetValue = System.Convert.ToInt32(i_iwdAttributeInformation.Value, System.Globalization.CultureInfo.InvariantCulture);

                    //コンバートテーブルに存在する場合のみ、テーブルの変換を実施する
                    if (m_paperSizeValueConvertTable.ContainsKey(i_iwdAttributeInformation.Value) == true) {
                        // The lookup uses the boxed Value object as its key, so a key matches only
                        // when it has the same type and value as Value. Without a match, the
                        // parsed integer is used unchanged.
                        targetValue = System.Convert.ToInt32(m_paperSizeValueConvertTable[i_iwdAttributeInformation.Value], System.Globalization.CultureInfo.InvariantCulture);
                    }

                    //混載用紙サイズの場合は、変換しない
                    bool bIsMixedPaper = CDtMixedPaperInformation.IsMixedPaper(targetValue);

                    // For a mixed paper size nothing is written here, and bIsPaperSizeSameAsBook
                    // stays false. The orientation step is then skipped, and the layout step can
                    // only run through the chapter's own PlFollowBookattr being 0.
                    if (bIsMixedPaper == false) {

                        //---------------
                        //変換処理開始
                        //---------------

                        //チャプター単位の用紙サイズを更新する
                        m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperSize, targetValue);

                        // Value 0 writes size 0 together with zero width and height. No dimensions
                        // are read from the source in this case.
                        if (targetValue == 0) {
                            //「指定なし」の場合は、横サイズ・縦サイズを"0"で更新する
                            m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperWidth, 0);
                            // Width is written before height in every branch, and both are always
                            // written together with PaperSize.
                            m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperHeight, 0);
                        }
                        else {
                            // A size defined in DtExtendedPaper also gets width and height 0. Only
                            // other non-zero sizes reach the dimension reading below.
                            bool bIsDefined = Enum.IsDefined(typeof(DtExtendedPaper), targetValue);

                            // For extended sizes, the dimensions are not read from the book or the
                            // chapter.
                            if (bIsDefined == true) {
                                //拡張用紙が選択された場合は、横サイズ・縦サイズを"0"で更新する
                                m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperWidth, 0);
                                m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperHeight, 0);
                            }
                            else {
                                // All point values start at 0. The "both zero" test further down
                                // uses this to tell whether the book's dimensions were taken.
                                object    targetPaperSizeX     = null;
                                double    targetPaperSizeXMm     = 0.0;
                                int       targetPaperSizeXPt     = 0;
                                object    targetPaperSizeY     = null;
                                double    targetPaperSizeYMm     = 0.0;
                                int       targetPaperSizeYPt     = 0;

                                //ユーザ定義用紙サイズの場合
                                bool bIsUserPaperSize = CDtPaperUtility.IsUserPaperSize(targetValue);

                                // For a user-defined size, the book's dimensions are used only
                                // when the book has the same paper size. In either case, the
                                // chapter attribute is then recorded as unsupported.
                                if (bIsUserPaperSize == true) {
                                    // The book's raw PaperSize value is compared with targetValue,
                                    // which may already have been translated through
                                    // m_paperSizeValueConvertTable.
                                    int tmpBookPsize = System.Convert.ToInt32(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PaperSize), System.Globalization.CultureInfo.InvariantCulture);

                                    //本の用紙サイズと同じ場合は、本の横サイズ・縦サイズを採用する
                                    if (tmpBookPsize == targetValue) {
                                        // Book dimensions are stored in 1/100 mm; for example,
                                        // 21000 becomes 210.0 mm before MmToPt turns it into
                                        // points.
                                        targetPaperSizeX = i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PaperSizeX);
                                        targetPaperSizeXMm = System.Convert.ToDouble(targetPaperSizeX, System.Globalization.CultureInfo.InvariantCulture) / 100.0; //単位は1/100mm
                                        targetPaperSizeXPt = CIwUnitConverter.MmToPt(targetPaperSizeXMm);

                                        // The height follows the same path as the width:
                                        // hundredths of a millimetre, then millimetres, then
                                        // points.
                                        targetPaperSizeY = i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PaperSizeY);
                                        targetPaperSizeYMm = System.Convert.ToDouble(targetPaperSizeY, System.Globalization.CultureInfo.InvariantCulture) / 100.0; //単位は1/100mm
                                        targetPaperSizeYPt = CIwUnitConverter.MmToPt(targetPaperSizeYMm);
                                    }

                                    // Recorded for every user-defined size, even when the book's
                                    // dimensions were adopted above.
                                    m_iwdUnSupportedInformation.AddChapterInformation(i_chapterNumber, i_iwdAttributeInformation);
                                }

                                // Falls back to the chapter's own PaperSizeX and PaperSizeY when
                                // no book dimensions were taken. That covers non-user sizes, a
                                // book size that differs, or book dimensions that convert to 0
                                // points. If only one book dimension is non-zero, the book values
                                // are kept.
                                if (targetPaperSizeXPt == 0 && targetPaperSizeYPt == 0) {
                                    //チャプター属性を利用して取得する。
                                    targetPaperSizeX = i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PaperSizeX, i_chapterNumber);
                                    // The chapter's dimensions use the same 1/100 mm unit as the
                                    // book's.
                                    targetPaperSizeXMm = System.Convert.ToDouble(targetPaperSizeX, System.Globalization.CultureInfo.InvariantCulture) / 100.0; //単位は1/100mm
                                    targetPaperSizeXPt = CIwUnitConverter.MmToPt(targetPaperSizeXMm);

                                    targetPaperSizeY = i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PaperSizeY, i_chapterNumber);
                                    targetPaperSizeYMm = System.Convert.ToDouble(targetPaperSizeY, System.Globalization.CultureInfo.InvariantCulture) / 100.0; //単位は1/100mm
                                    targetPaperSizeYPt = CIwUnitConverter.MmToPt(targetPaperSizeYMm);
                                }

                                // Width and height are written in points, the unit MmToPt
                                // produces.
                                m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperWidth, targetPaperSizeXPt);
                                m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperHeight, targetPaperSizeYPt);
                            }
                        }
                        // Set after every non-mixed write, so orientation is converted together
                        // with any paper size this method stored.
                        bIsPaperSizeSameAsBook = true;
                    }
                    else {
                        //混載用紙のため、変換処理をしない
                    }

                }

                // Holds the chapter's raw orientation byte once read. It stays 0 when the
                // orientation is not converted, and it is read later only when
                // bIsPaperSizeSameAsBook is true.
                byte targetValueDby = 0;

                // Orientation is converted only together with a paper size written by this call.
                // It never happens on its own.
                if (bIsPaperSizeSameAsBook == true) {
                    //チャプターの用紙方向を変換する
                    targetValueDby = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.DocOrientation, i_chapterNumber), System.Globalization.CultureInfo.InvariantCulture);
                    // The raw source byte is translated through
                    // m_paperOrientationValueConvertTable before being written. The untranslated
                    // byte is kept in targetValueDby for later comparison with the book's raw
                    // orientation.
                    DtPaperOrient targetValue            = (DtPaperOrient)m_paperOrientationValueConvertTable[targetValueDby];
                    m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperOrient, targetValue);
                }


                {
                    //ページレイアウトの変換
                    //（条件）本の指定値に追従しない変換元チャプター、または以下全てを満たす変換元チャプター
                    //　　1. 用紙サイズを変換したこと
                    //　　2. 本の用紙方向が、チャプターの用紙方向と異なること
                    //　　3. 本の指定値に追従する設定（値が「１」）であること
                    //　　4. 本のページレイアウトが２，４，５のいずれかであること
                    byte tmpDocOrientationByte   = 0;
                    // Layout and order stay 0 unless one of the branches below chooses a source
                    // for them.
                    byte tmpPageLayout           = 0;
                    byte tmpPageOrder            = 0;
 
                    // Set either by the chapter not following the book's layout, or by the
                    // four-part rule in the else branch.
                    bool shouldExecutePlayoutConvert = false;
                    // This flag is read for every attribute passed in, even when the paper-size
                    // conditions above failed. A chapter with its own layout is therefore
                    // converted regardless of paper size.
                    byte tmpPlFollowBookattr = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PlFollowBookattr, i_chapterNumber), System.Globalization.CultureInfo.InvariantCulture);
                    // With the flag at 0, the chapter's own PageLayout and PageOrder are the
                    // source values.
                    if (tmpPlFollowBookattr == 0) {
                        //ページレイアウトが本の指定値に追従しない場合
                        //チャプターのレイアウトを採用する
                        tmpPageLayout      = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PageLayout, i_chapterNumber) , System.Globalization.CultureInfo.InvariantCulture);
                        // The chapter's PageOrder is read only in this branch; the else branch
                        // takes it from the book.
                        tmpPageOrder       = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PageOrder, i_chapterNumber) , System.Globalization.CultureInfo.InvariantCulture);
                        shouldExecutePlayoutConvert = true;
                    }
                    else {
                        // Without a converted paper size there is no chapter orientation to
                        // compare, so the rule that follows cannot apply.
                        if (bIsPaperSizeSameAsBook == true) {
                            // チャプターの用紙方向と本の用紙方向が異なる場合
                            tmpDocOrientationByte = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.DocOrientation)    , System.Globalization.CultureInfo.InvariantCulture);
                            // Both sides are raw source orientation bytes, compared before any
                            // table translation.
                            if (tmpDocOrientationByte != targetValueDby) {
                                // Requires the flag to be exactly 1. Any other non-zero value
                                // leaves the layout unconverted.
                                if (tmpPlFollowBookattr == 1) {
                                    // Only book layouts 2, 4 and 5 trigger the conversion. Every
                                    // other value falls through the switch and leaves the flag
                                    // false.
                                    switch (System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PageLayout), System.Globalization.CultureInfo.InvariantCulture)) {
                                        case 2:
                                        case 4:
                                        case 5:
                                            shouldExecutePlayoutConvert = true;
                                            break;
                                    }
                                }
                            }
                        }
                        // In this branch the layout and order come from the book, not the chapter.
                        // They are copied into the chapter because its orientation differs from
                        // the book's.
                        if (shouldExecutePlayoutConvert) {
                            tmpPageLayout      = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PageLayout), System.Globalization.CultureInfo.InvariantCulture);
                            tmpPageOrder       = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PageOrder), System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }

                    // Writes the layout, then the order, then derives the column and row counts
                    // from the converted layout.
                    if (shouldExecutePlayoutConvert == true) {
                        // The raw byte is translated through m_pageLayoutValueConvertTable. The
                        // resulting playoutValue is also passed to GetPageLayoutRowColumn below.
                        DtPageLayout playoutValue            = (DtPageLayout)m_pageLayoutValueConvertTable[tmpPageLayout];
                        m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PageLayout, playoutValue);
                        DtPageLayoutOrder playoutOrderValue  = (DtPageLayoutOrder)m_pageLayoutOrderValueConvertTable[tmpPageOrder];
                        m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PageLayoutOrder, playoutOrderValue);

                       //ページレイアウトに合わせて、段数・行数を設定する
                       byte targetValuePsd = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PrintStyle), System.Globalization.CultureInfo.InvariantCulture);
                       // The simple-value table is indexed first by attribute Id, which yields the
                       // table for print-style values.
                       Dictionary<object, object> printStyleConvertTable = m_bookAttributeSimpleValueConvertTable[CDtIwdInformation.DtIwdAttributeId.PrintStyle];

                        DtPrintStyle dtPrintStyle = (DtPrintStyle)printStyleConvertTable[targetValuePsd];
                        byte targetValueCorient = 0;
                        // Uses the chapter's orientation when it was converted above, otherwise
                        // the book's. For example, with PlFollowBookattr 0 and a mixed paper size,
                        // the book's orientation is used.
                        if (bIsPaperSizeSameAsBook == true) {
                            targetValueCorient          = targetValueDby;
                        }
                        else {
                            targetValueCorient          = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.DocOrientation), System.Globalization.CultureInfo.InvariantCulture);
                        }

                        // The orientation is translated through the same table used for
                        // PaperOrient, so the counts match the orientation stored above when it
                        // was converted.
                        DtPaperOrient dtPaperOrient = (DtPaperOrient)m_paperOrientationValueConvertTable[targetValueCorient];
                        // Counts are computed for DtPrintMode.Simple from the print style,
                        // converted layout and orientation. The returned Column and Row are
                        // written as separate chapter values.
                        DT_PAGE_LAYOUT resultValue = CDtConflictUtility.GetPageLayoutRowColumn(DtPrintMode.Simple, dtPrintStyle, playoutValue, dtPaperOrient);

                        m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PageLayoutColumns, resultValue.Column);
                        m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PageLayoutRows, resultValue.Row);

                    }
                }
            }
            finally {

                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, System.Array.Empty<object>());
            }
        }

        //--------------------------------------------------------------------------
        // 機能：印刷方法の変換
        // 返却値:なし
        // 引数 ：i_iwdAttributeInformation 　　指定印刷方式
        //        i_iwdInformationAccessor   　　変換対象DTRファイル
        //        i_chapterNumber            　　チャプター番号
        //--------------------------------------------------------------------------
        private void changeConvertPrintStyle(CDtAttributeInformation i_iwdAttributeInformation
                                           , CDtIwdInformationAccessor i_iwdInformationAccessor
                                           , int i_chapterNumber) {
            // The finally block writes the end log even if a Convert call below throws.
            try {
                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                                                                                             , new object[] { i_iwdAttributeInformation
                                                                                                            , i_iwdInformationAccessor
                                                                                                            , i_chapterNumber});
                //変換条件:
                //（条件１）変換元チャプターで、印刷方法Attrが指定されていること
                //（条件２）本の指定値に追従しない設定（値が「０」）であること
                bool bIsExecute = false;

                //（条件１）変換元チャプターで、印刷方法Attrが指定されていること
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.PrintStyle) {
                    //（条件２）本の指定値に追従しない設定（値が「０」）であること
                    byte targetValue = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.FnFollowBookattr, i_chapterNumber), System.Globalization.CultureInfo.InvariantCulture);
                    // FnFollowBookattr must be 0. Any other value leaves the chapter's print style
                    // unconverted.
                    if (targetValue == 0) {
                        bIsExecute = true;
                    }
                    else {
                        //変換しない
                    }
                }

                // From here on, the chapter's own print style value is the source.
                if (bIsExecute == true) {
                    //変換元チャプターの印刷方法の値を取得する
                    byte tmpPrintStyle = System.Convert.ToByte(i_iwdAttributeInformation.Value, System.Globalization.CultureInfo.InvariantCulture);

                    // Only value 2 is rewritten, according to the book's booklet method. Every
                    // other print style is written through unchanged.
                    if (tmpPrintStyle.Equals((byte)2)) {
                        //印刷方法が「２」の場合は、本の製本方法に応じて変換する
                        byte tmpBookletMethod = System.Convert.ToByte(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.BookletMethod), System.Globalization.CultureInfo.InvariantCulture);

                        // Booklet method 3 turns print style 2 into 3. For example, a chapter
                        // value of 2 with a book method of 3 writes 3.
                        if (tmpBookletMethod.Equals((byte)3)) {
                            tmpPrintStyle = 3;
                        }
                        else if (tmpBookletMethod.Equals((byte)1)) {
                            // Booklet method 1 keeps print style 2.
                            tmpPrintStyle = 2;
                        }
                        else {
                            //コンバート対象外の値の場合は「２」とする
                            tmpPrintStyle = 2;
                            // Any other booklet method also gives 2, and the unexpected method
                            // value is written to the log at level 1.
                            CDtDefines.LOGGER.LogComment(1u, "コンバート対象外のドキュメント属性値の取得をしています{0}", new object[] { tmpBookletMethod });
                        }
                    }
                    else {
                        //それ以外は変更しない
                    }

                    // The byte is widened to int and written to PAGE_LAYOUT_MERGE as it is,
                    // without any lookup table.
                    int previousIntValue = System.Convert.ToInt32(tmpPrintStyle, System.Globalization.CultureInfo.InvariantCulture);
                    m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PAGE_LAYOUT_MERGE, previousIntValue);

                }
            }
            finally {

                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, System.Array.Empty<object>());
            }
        }

        //--------------------------------------------------------------------------
        // 機能：給紙トレイの変換
        // 返却値:なし
        // 引数 ：i_iwdAttributeInformation 　　給紙トレイ
        //        i_iwdInformationAccessor   　　変換対象DTRファイル
        //        i_chapterNumber            　　チャプター番号
        //--------------------------------------------------------------------------
        private void changeConvertPaperSource(CDtAttributeInformation i_iwdAttributeInformation
                                           , CDtIwdInformationAccessor i_iwdInformationAccessor
                                           , int i_chapterNumber) {
            // The finally block writes the end log even if a Convert call below throws.
            try {
                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                                                                                             , new object[] { i_iwdAttributeInformation
                                                                                                            , i_iwdInformationAccessor
                                                                                                            , i_chapterNumber});
                //変換条件:
                //（条件１）変換元チャプターで、給紙トレイAttrが指定されていること
                //（条件２）本の指定値に追従しない設定（値が「０」）であること
                bool bIsExecute = false;

                //（条件１）変換元チャプターで、給紙トレイAttrが指定されていること
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.PaperSource) {
                    //（条件２）本の指定値に追従しない設定（値が「０」）であること
                    byte targetValue = System.Convert.ToByte(i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PsFollowBookattr, i_chapterNumber), System.Globalization.CultureInfo.InvariantCulture);
                    // PsFollowBookattr must be 0 for the chapter's tray to be converted.
                    if (targetValue == 0) {
                        bIsExecute = true;
                    }
                }

                // Only the Id test and the follow flag gate this conversion.
                if (bIsExecute == true) {
                    // The value is read as a signed int so that -1 can be recognised.
                    int iTrayChapterOption = System.Convert.ToInt32(i_iwdAttributeInformation.Value, System.Globalization.CultureInfo.InvariantCulture);
                    // Trays 0 and -1 are written as DtPaperSource.Auto, and the chapter attribute
                    // is recorded as unsupported.
                    if ((iTrayChapterOption == 0) || (iTrayChapterOption == (-1))) {
                        //給紙トレイの値が「0」または「-1」の場合はサポート外のため、自動に設定し、
                        //変換不能な項目として登録する
                        m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperSource, DtPaperSource.Auto);
                        // The Auto write comes before recording, so the chapter still receives a
                        // tray value.
                        m_iwdUnSupportedInformation.AddChapterInformation(i_chapterNumber, i_iwdAttributeInformation);
                    }
                    else {
                        // Every other tray number is written as the same integer, without a lookup
                        // table.
                        m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PaperSource, iTrayChapterOption);
                    }
                }
            }
            finally {

                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, System.Array.Empty<object>());
            }
        }

        //--------------------------------------------------------------------------
        // 機能：カラー指定の変換
        // 返却値:なし
        // 引数 ：i_iwdAttributeInformation 　　カラー指定
        //        i_iwdInformationAccessor   　　変換対象DTRファイル
        //        i_chapterNumber            　　チャプター番号
        //--------------------------------------------------------------------------
        private void changeConvertColorMonoPrint(CDtAttributeInformation i_iwdAttributeInformation
                                                , CDtIwdInformationAccessor i_iwdInformationAccessor
                                                , int i_chapterNumber) {
            // The finally block writes the end log even if a Convert call below throws.
            try {
                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                                                                                             , new object[] { i_iwdAttributeInformation
                                                                                                            , i_iwdInformationAccessor
                                                                                                            , i_chapterNumber});
                //変換条件:
                //（条件１）変換元チャプター属性として、カラー指定Attr（ColorMonoPrint）が存在すること
                //（条件２）本の指定値に追従しない設定（値が「０」）であること
                bool bIsExecute = false;

                //（条件１）変換元チャプター属性として、カラー指定Attr（ColorMonoPrint）が存在すること
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.ColorMonoPrint) {
                    //（条件２）本の指定値に追従しない設定（値が「０」）であること
                    object targetValueObj = i_iwdInformationAccessor.GetChapterAttributeInformation(CDtIwdInformation.DtIwdAttributeId.CmFollowBookattr, i_chapterNumber);
                    // CmFollowBookattr must be 0 for the chapter's colour setting to be
                    // considered.
                    byte targetValue = System.Convert.ToByte(targetValueObj, System.Globalization.CultureInfo.InvariantCulture);
                    if (targetValue == 0) {
                        //（条件３）ドキュメント属性のDocColorがカラーでないこと
                        DtColorMode docValue = (DtColorMode)m_binderFile.EditDocument.GetDocumentValue(DtAttribute.ColorMode);
                        // If the document is already Color, the chapter setting is not written and
                        // is recorded as unsupported instead.
                        if (DtColorMode.Color != docValue) {
                            bIsExecute = true;
                        }
                        else {
                            //変換非対象
                            m_iwdUnSupportedInformation.AddChapterInformation(i_chapterNumber, i_iwdAttributeInformation);
                        }
                    }
                    else {
                        //変換非対象
                    }
                }

                // Reached only with the follow flag at 0 and a non-colour document.
                if (bIsExecute == true) {
                    //偶奇指定（値が「４」）以外の場合のみ変換する
                    byte previousByteValue = System.Convert.ToByte(i_iwdAttributeInformation.Value, System.Globalization.CultureInfo.InvariantCulture);
                    // Value 4 is not written and is recorded as unsupported. Every other value is
                    // mapped by convertColorMode and written to the chapter.
                    if (previousByteValue != 4) {
                        DtColorMode colorMode = convertColorMode(previousByteValue);
                        m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.ColorMode, colorMode);
                    }
                    else {
                        //変換非対象
                        m_iwdUnSupportedInformation.AddChapterInformation(i_chapterNumber, i_iwdAttributeInformation);
                    }
                }
            }
            finally {

                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, System.Array.Empty<object>());
            }
        }


        //--------------------------------------------------------------------------
        // 機能：用紙・印刷領域に合わせたズーム指定の変換
        // 返却値:なし
        // 引数 ：i_iwdAttributeInformation 　　ズーム指定
        //        i_iwdInformationAccessor   　　変換対象DTRファイル
        //        i_chapterNumber            　　チャプター番号
        //--------------------------------------------------------------------------
        private void changeConvertZoomForAreaPaper(CDtAttributeInformation i_iwdAttributeInformation
                                                , CDtIwdInformationAccessor i_iwdInformationAccessor
                                                , int i_chapterNumber) {
            // The method name in the start log is a fixed string, unlike the reflection-based
            // names in the other methods.
            try {
                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionStart("CDtIwdConverter.changeConvertZoomForAreaPaper", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}"
                                                                                                      , new object[] { i_iwdAttributeInformation
                                                                                                                     , i_iwdInformationAccessor
                                                                                                                     , i_chapterNumber });
                // Both zoom attributes convert to this one target, which is why it also serves as
                // the marker in m_convertedChapterAttribute.
                DtAttribute docScaleAccordingPrintArea = DtAttribute.ScaleAccordingPrintArea;
                // Stays false when the chapter was already handled or the Id is not a zoom
                // attribute.
                bool bIsExecute = false;

                //同じチャプターで、この属性の変換を複数回行わないように、
                //メンバ変数[m_convertedChapterAttribute]で、変換済みのチャプター属性を管理する。
                if (m_convertedChapterAttribute.ContainsKey(i_chapterNumber) == false) {
                    // The per-chapter list is created on first use, so the Contains check below
                    // always finds an entry.
                    m_convertedChapterAttribute.Add(i_chapterNumber, new List<DtAttribute>());
                }

                // ZoomForPaper and ZoomForArea both lead here, and only the first one seen for a
                // chapter does any work. The result does not depend on arrival order, because both
                // values are read again below.
                if (m_convertedChapterAttribute[i_chapterNumber].Contains(docScaleAccordingPrintArea) == false) {
                    //変換対象属性が、[用紙に合わせたズーム]か[印刷領域に合わせたズーム]であること
                    if ((CDtIwdInformation.DtIwdAttributeId.ZoomForPaper == i_iwdAttributeInformation.Id)
                     || (CDtIwdInformation.DtIwdAttributeId.ZoomForArea == i_iwdAttributeInformation.Id)) {
                        //用紙方向の追従設定（未指定時は「１」）
                        byte porientValue = i_iwdInformationAccessor.GetChapterAttributeByteValue(CDtIwdInformation.DtIwdAttributeId.PoFollowBookattr, i_chapterNumber, 1);

                        //ズームの追従設定（未指定時は「１」）
                        byte pzoomValue = i_iwdInformationAccessor.GetChapterAttributeByteValue(CDtIwdInformation.DtIwdAttributeId.PzFollowBookattr, i_chapterNumber, 1);

                        //どちらかが本の指定値に追従しない場合は、変換を実施する
                        if ((porientValue == 0) || (pzoomValue == 0)) {
                            // Either follow flag at 0 enables the conversion; both must be 1 (or
                            // unspecified) to skip it.
                            bIsExecute = true;
                        }

                        // The chapter is marked even when bIsExecute is false. The second zoom
                        // attribute of the same chapter would check the same flags, so nothing is
                        // lost.
                        m_convertedChapterAttribute[i_chapterNumber].Add(docScaleAccordingPrintArea);
                    }
                }

                // The chapter's two zoom values are read directly, not taken from the attribute
                // passed in.
                if (bIsExecute == true) {
                    //チャプター属性の値を取得
                    byte zoomForPaperValue       = i_iwdInformationAccessor.GetChapterAttributeByteValue(CDtIwdInformation.DtIwdAttributeId.ZoomForPaper, i_chapterNumber, 0);
                    // Like ZoomForPaper, this value defaults to 0 when unspecified.
                    byte zoomForAreaValue        = i_iwdInformationAccessor.GetChapterAttributeByteValue(CDtIwdInformation.DtIwdAttributeId.ZoomForArea, i_chapterNumber, 0);
                    //属性 SCALE_ACCORDING_PRINT_AREAの値
                    DtScaleAccordingPrintArea DocScaleAccordingPrintArea = DtScaleAccordingPrintArea.OriginalSize;
                    //属性 PRINT_AREA_TYPEの値
                    DtPrintAreaType DocPrintAreaType = default(DtPrintAreaType);

                    // ZoomForArea 2 has priority. For example, paper 1 with area 2 gives
                    // FitPrintArea with PageBorder, while paper 1 with area 0 gives FitPrintArea
                    // with Bbox.
                    if (zoomForAreaValue == 2) {
                        DocScaleAccordingPrintArea = DtScaleAccordingPrintArea.FitPrintArea;
                        DocPrintAreaType = DtPrintAreaType.PageBorder;
                    }
                    else if (zoomForPaperValue == 1) {
                        // Reached only when ZoomForArea is not 2.
                        DocScaleAccordingPrintArea = DtScaleAccordingPrintArea.FitPrintArea;
                        DocPrintAreaType = DtPrintAreaType.Bbox;
                    }
                    else {
                        // Any other combination keeps the original size.
                        DocScaleAccordingPrintArea = DtScaleAccordingPrintArea.OriginalSize;
                        // The document's current PrintAreaType is copied into the chapter, so the
                        // chapter states it explicitly.
                        DocPrintAreaType = (DtPrintAreaType)m_binderFile.EditDocument.GetDocumentValue(DtAttribute.PrintAreaType);
                    }

                    // The scale and the area type are always written as a pair.
                    m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.ScaleAccordingPrintArea, DocScaleAccordingPrintArea);
                    m_binderFile.EditDocument.SetChapterValue(i_chapterNumber, DtAttribute.PrintAreaType, DocPrintAreaType);
                }
            }
            finally {
                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionEnd("CDtIwdConverter.changeConvertZoomForAreaPaper", null);
            }
        }

        //--------------------------------------------------------------------------
        // 機能：カラー指定の変換
        // 返却値:なし
        // 引数 ：i_iwdAttributeInformation         カラー指定
        //        i_iwdInformationAccessor          変換対象DTRファイル
        //        i_chapterNumber                   チャプター番号
        //        i_logPageNumber                   ページ番号
        //--------------------------------------------------------------------------
        private void changeConvertColorMonoPrint(CDtAttributeInformation i_iwdAttributeInformation
                                                , CDtIwdInformationAccessor i_iwdInformationAccessor
                                                , int i_chapterNumber
                                                , int i_logPageNumber) {
            // The finally block writes the end log even if a Convert call below throws.
            try {
                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                    , new object[] { i_iwdAttributeInformation
                                   , i_iwdInformationAccessor
                                   , i_chapterNumber
                                   , i_logPageNumber });

                //変換条件:
                //（条件１）変換元個別ページで、カラー指定Attrが指定されていること
                //（条件２）チャプターの指定値に追従しない設定（値が「０」）であること
                bool bIsExecute = false;

                //（条件１）変換元個別ページで、カラー指定Attrが指定されていること
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.ColorMonoPrint) {
                    //（条件２）チャプターの指定値に追従しない設定（値が「０」）であること
                    object targetValueObj = i_iwdInformationAccessor.GetLogPageAttributeInformation(CDtIwdInformation.DtIwdAttributeId.CmFollowChapattr, i_chapterNumber, i_logPageNumber);
                    // A page follows its chapter rather than the book, so the page-level flag
                    // CmFollowChapattr is checked.
                    byte targetValue = System.Convert.ToByte(targetValueObj, System.Globalization.CultureInfo.InvariantCulture);
                    if (targetValue == 0) {
                        //（条件３）ドキュメント属性のDocColorがカラーでないこと
                        DtColorMode docValue = (DtColorMode)m_binderFile.EditDocument.GetDocumentValue(DtAttribute.ColorMode);
                        // As at chapter level, a document already set to Color blocks the page
                        // value, and the page attribute is recorded as unsupported.
                        if (DtColorMode.Color != docValue) {
                            bIsExecute = true;
                        }
                        else {
                            //変換非対象
                            m_iwdUnSupportedInformation.AddLogPageInformation(i_chapterNumber, i_logPageNumber, i_iwdAttributeInformation);
                        }
                    }
                    else {
                        //変換非対象
                    }
                }

                // From here on this follows the chapter overload, but the target is a single page.
                if (bIsExecute == true) {
                    //偶奇指定（値が「４」）以外の場合のみ変換する
                    byte previousByteValue = System.Convert.ToByte(i_iwdAttributeInformation.Value, System.Globalization.CultureInfo.InvariantCulture);

                    // Value 4 is recorded as unsupported for the page. All other values go through
                    // convertColorMode.
                    if (previousByteValue != 4) {
                        DtColorMode colorMode = convertColorMode(previousByteValue);
                        // The page is addressed by a CDtTreePosition built from the chapter and
                        // page numbers, and written with SetPageValue.
                        m_binderFile.EditDocument.SetPageValue(new CDtTreePosition(i_chapterNumber, i_logPageNumber), DtAttribute.ColorMode, colorMode);
                    }
                    else {
                        //偶奇は指定できないので変換非対象
                        m_iwdUnSupportedInformation.AddLogPageInformation(i_chapterNumber, i_logPageNumber, i_iwdAttributeInformation);
                    }
                }
            }
            finally {
                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, System.Array.Empty<object>());
            }
        }

        //--------------------------------------------------------------------------
        // 機能：ページ回転情報の変換
        // 返却値:なし
        // 引数 ：i_iwdAttributeInformation         ページ回転
        //        i_iwdInformationAccessor          変換対象DTRファイル
        //        i_chapterNumber                   チャプター番号
        //        i_logPageNumber                   ページ番号
        //--------------------------------------------------------------------------
        private void changeConvertPageRotation(CDtAttributeInformation i_iwdAttributeInformation
                                             , CDtIwdInformationAccessor i_iwdInformationAccessor
                                             , int i_chapterNumber
                                             , int i_logPageNumber) {
            // The finally block writes the end log even if the code below throws.
            try {
                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}"
                    , new object[] { i_iwdAttributeInformation
                                   , i_iwdInformationAccessor
                                   , i_chapterNumber
                                   , i_logPageNumber });
                //変換条件:
                //（条件１）変換元ページでページ回転情報Attrが指定されていること
                bool bIsExecute = false;

                //（条件１）変換元ページでページ回転Attrが指定されていること
                if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.PageRotation) {
                    // No follow flag is checked; the Id test alone enables rotation.
                    bIsExecute = true;
                }

                //ページ回転
                if (bIsExecute == true) {
                    //回転情報
                    byte iwdValue = (byte)i_iwdAttributeInformation.Value;

                    // The cast above unboxes Value directly, so it must hold a boxed byte. Unlike
                    // the other methods, no Convert call is used here.
                    DtAngle targetValue = DtAngle.Angle0;
                    // Maps the source rotation codes 0 to 3 to DtAngle values.
                    switch (iwdValue) {
                    case 0:
                        //"回転なし"の場合
                        targetValue = DtAngle.Angle0;
                        break;

                    // Code 1 (turn left 90) maps to Angle270.
                    case 1:
                        //"左回転90度"の場合
                        targetValue = DtAngle.Angle270;
                        break;

                    case 2:
                        //"180度回転"の場合
                        targetValue = DtAngle.Angle180;
                        break;

                    // Code 3 (turn right 90) maps to Angle90.
                    case 3:
                        //"右回転90度"の場合
                        targetValue = DtAngle.Angle90;
                        break;

                    // Unknown rotation values leave Angle0, so nothing is written for them.
                    default:
                        break;
                    }

                    // Only a real rotation is written, so code 0 and unknown codes leave the page
                    // untouched.
                    if (targetValue.Equals(DtAngle.Angle0) != true) {
                        //回転なしの場合は変換実施しない
                        CDtTreePosition pagePos     = new CDtTreePosition(i_chapterNumber, i_logPageNumber);
                        // The tree position is turned into a page index, because the Document
                        // calls below take an index.
                        int             tmpPageIndex = m_binderFile.EditDocument.GetPageIndex(pagePos);
                        
                        //回転記録設定
                        m_binderFile.Document.SetRotatePage(tmpPageIndex, (int)targetValue, false);
                        // The page size is read after the rotation is set, and passed to
                        // UpdatePaperSize for the same page position.
                        Size             tmpNewPageSize = m_binderFile.Document.GetPageSize(tmpPageIndex);
                        m_binderFile.EditDocument.UpdatePaperSize(pagePos, tmpNewPageSize);

                        //本の用紙サイズが0(指定なし)の場合は、
                        //変換できない項目として登録する。
                        if (System.Convert.ToInt16(i_iwdInformationAccessor.GetBookAttributeInformation(CDtIwdInformation.DtIwdAttributeId.PaperSize)
                                                                  , System.Globalization.CultureInfo.InvariantCulture).Equals((Int16)0) == true) {
                            // When the book's paper size is 0, the rotation is still applied, but
                            // the page attribute is also recorded as unsupported.
                            m_iwdUnSupportedInformation.AddLogPageInformation(i_chapterNumber, i_logPageNumber, i_iwdAttributeInformation);
                        }
                    }
                }
            }
            finally {

                //パフォーマンスログ
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null, System.Array.Empty<object>());
            }
        }
    }
}
