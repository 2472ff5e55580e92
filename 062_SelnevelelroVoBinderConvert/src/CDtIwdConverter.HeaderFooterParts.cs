using System;
using System.Drawing;
using System.Collections.Generic;
using static Selnevel.elroVo.Binder.Convert.CDtDefines;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.Conflict;
using Selnevel.elroVo.Binder.Convert.IwdConvert;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.DocumentModel.PDFModel;
using Selnevel.elroVo.DocumentModel.DesktopDocumentModel.AnnotationConverter;

namespace Selnevel.elroVo.Binder.Convert
{
    using CDtAttributeInformation = Selnevel.elroVo.Binder.Convert.IwdConvert.CDtAttributeInformation;
    /// <summary>
    /// IWDファイル変換クラス
    /// </summary>
    public partial class CDtIwdConverter
    {
        /// <summary>
        /// 指定ヘッダ・フッタ情報のヘッダ・フッタ領域を変換します。
        /// </summary>
        /// <param name="io_headerFooterArea">ヘッダ・フッタ領域</param>
        /// <param name="i_iwdHeaderFooterInformation">変換されるヘッダ・フッタ情報</param>
        /// <param name="i_iwdInformationAccessor">IWD情報アクセサ</param>
        /// <returns>非サポートのヘッダ・フッタ情報</returns>
        private CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter convertHeaderFooterArea(ref CDtHeaderFooterArea io_headerFooterArea, CDtIwdHeaderFooterInformation i_iwdHeaderFooterInformation, CDtIwdInformationAccessor i_iwdInformationAccessor)
        {
            // Starts as null so the finally block has a value to log even if an exception is
            // thrown before the record is created.
            CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter unSupportedHeaderFooter = null;
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", nameof(CDtHeaderFooterArea), nameof(CDtIwdHeaderFooterInformation), nameof(CDtIwdInformationAccessor));
                // This one record is passed by ref to all three position conversions, so the flags
                // it holds accumulate across them. For example, a vertical font lost only on the
                // Right position still sets IsLostVerticalFont in the returned record.
                unSupportedHeaderFooter = new CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter();
                // The positions are converted in the order Left, Center, Right. Each call clones
                // the existing NumberSettings of its position from io_headerFooterArea and then
                // replaces them, so Left, Center and Right must already be non-null on the area.
                convertHeaderFooterPosition(ref io_headerFooterArea, CDtHeaderFooterPosition.DtPosition.Left, i_iwdHeaderFooterInformation, i_iwdInformationAccessor, ref unSupportedHeaderFooter);
                convertHeaderFooterPosition(ref io_headerFooterArea, CDtHeaderFooterPosition.DtPosition.Center, i_iwdHeaderFooterInformation, i_iwdInformationAccessor, ref unSupportedHeaderFooter);
                convertHeaderFooterPosition(ref io_headerFooterArea, CDtHeaderFooterPosition.DtPosition.Right, i_iwdHeaderFooterInformation, i_iwdInformationAccessor, ref unSupportedHeaderFooter);
                // The draw option is replaced outright with the flags built from the IWD
                // attributes, not combined with any earlier value.
                io_headerFooterArea.DrawOption = convertHeaderFooterDrawOption(i_iwdHeaderFooterInformation);
                // The boxed value is unboxed as byte below. Unboxing needs the exact boxed type,
                // so a value stored as any other type would throw InvalidCastException.
                Object reverseLeftRightAttributeValue = CDtIwdHeaderFooterUtility.GetAttributeValue(i_iwdHeaderFooterInformation, CDtIwdInformation.DtIwdAttributeId.HfinfSettingMethod);
                if (reverseLeftRightAttributeValue != null)
                {
                    byte val = (byte)reverseLeftRightAttributeValue;
                    // Only the value 3 turns reversal on, and any other present value turns it
                    // off. When the attribute is absent, the area's previous
                    // IsReverseLeftRightPosition is left untouched.
                    io_headerFooterArea.IsReverseLeftRightPosition = val == 3;
                }
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", unSupportedHeaderFooter);
            }
            return unSupportedHeaderFooter;
        }

        /// <summary>
        /// 指定ヘッダ・フッタ情報の指定位置に配置されるヘッダ・フッタ情報を変換します。
        /// </summary>
        /// <param name="io_headerFooterArea">ヘッダ・フッタ領域</param>
        /// <param name="i_targetPosition">ヘッダ・フッタを挿入する位置</param>
        /// <param name="i_iwdHeaderFooterInformation">変換されるヘッダ・フッタ情報</param>
        /// <param name="i_iwdInformationAccessor">IWD情報アクセサ</param>
        /// <param name="io_unSupportedHeaderFooter">非サポートのヘッダ・フッタ情報</param>
        private void convertHeaderFooterPosition(ref CDtHeaderFooterArea io_headerFooterArea, CDtHeaderFooterPosition.DtPosition i_targetPosition, CDtIwdHeaderFooterInformation i_iwdHeaderFooterInformation, CDtIwdInformationAccessor i_iwdInformationAccessor, ref CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter io_unSupportedHeaderFooter)
        {
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", nameof(CDtHeaderFooterArea), i_targetPosition, nameof(CDtIwdHeaderFooterInformation), nameof(CDtIwdInformationAccessor), io_unSupportedHeaderFooter);
                // Only the first face entry is used. Its annotation ids and coordinates serve all
                // three positions.
                CDtIwdHeaderFooterFaceInformation iwdHeaderFooterFaceInformation = i_iwdHeaderFooterInformation.HeaderFooterFaceInformationList[0];

                // 文字列設定
                String convertedText = String.Empty;
                CDtFontSettings convertedFontSettings = null;
                // The id is -1 when the face has no annotation id for this position. The resulting
                // object is then filtered by the type test below.
                int annotationID = getHeaderFooterAnnotationId(iwdHeaderFooterFaceInformation, i_targetPosition);
                Object headerFooterAnnotation = i_iwdInformationAccessor.GetAnnotationObject(annotationID);
                // If the object is null or is not a header/footer annotation, the text stays
                // String.Empty and the font settings stay null. The coordinates and number
                // settings are still converted and written, so the position is kept with empty
                // content.
                CDtPMHeaderFooterBase pmHeaderFooter = headerFooterAnnotation as CDtPMHeaderFooterBase;
                if(pmHeaderFooter != null)
                {
                    // The raw annotation text goes through ChangeHeaderFooterText before it is
                    // stored; the untransformed text is never assigned to the area.
                    convertedText = CDtIwdHeaderFooterUtility.ChangeHeaderFooterText(pmHeaderFooter.Text);
                    bool hasLostVerticalFont = false;
                    // convertFontSettings reports through its out parameter whether a vertical
                    // font could not be kept. In that case the original font name is copied into
                    // the shared record. A later position that also loses a vertical font
                    // overwrites the name stored by an earlier one.
                    convertedFontSettings = convertFontSettings(pmHeaderFooter.PMFont, out hasLostVerticalFont);
                    if (hasLostVerticalFont == true)
                    {
                        io_unSupportedHeaderFooter.IsLostVerticalFont = true;
                        io_unSupportedHeaderFooter.LostVerticalFontName = String.Copy(pmHeaderFooter.PMFont.FontName);
                    }
                }

                // 座標設定
                Point convertedCoordinates = default(Point);
                // The coordinates come from the face attributes, not from the annotation, so they
                // are set even when no annotation was found.
                convertedCoordinates = convertHeaderFooterCoordinates(iwdHeaderFooterFaceInformation, i_targetPosition);

                // ページ番号設定（ここでこのメソッドを呼び出す場合は必ずページ番号ありのため、IWD側にページ番号がなくても番号設定のインスタンスは生成しておく）
                CDtHeaderFooterNumberSettings convertedNumberSettings = null;
                // The current settings of the matching position are cloned and used as the base.
                // Only the three format properties are overwritten below, so any other settings
                // already on the area carry over through the clone and are not shared with the
                // original object.
                switch(i_targetPosition)
                {
                    case CDtHeaderFooterPosition.DtPosition.Left:
                        convertedNumberSettings = io_headerFooterArea.Left.NumberSettings.Clone();
                        break;
                    case CDtHeaderFooterPosition.DtPosition.Center:
                        convertedNumberSettings = io_headerFooterArea.Center.NumberSettings.Clone();
                        break;
                    case CDtHeaderFooterPosition.DtPosition.Right:
                        convertedNumberSettings = io_headerFooterArea.Right.NumberSettings.Clone();
                        break;
                }
                // The same header/footer information feeds every position. All three positions
                // therefore get identical number formats, and the unsupported start flags are set
                // again with the same result on each call.
                convertHeaderFooterNumberSettings(ref convertedNumberSettings, i_iwdHeaderFooterInformation, ref io_unSupportedHeaderFooter);

                // ヘッダ・フッタ領域へ反映
                switch (i_targetPosition)
                {
                    case CDtHeaderFooterPosition.DtPosition.Left:
                        io_headerFooterArea.Left.Text = convertedText;
                        io_headerFooterArea.Left.FontSettings = convertedFontSettings;
                        io_headerFooterArea.Left.Coordinates = convertedCoordinates;
                        io_headerFooterArea.Left.NumberSettings = convertedNumberSettings;
                        break;
                    case CDtHeaderFooterPosition.DtPosition.Center:
                        io_headerFooterArea.Center.Text = convertedText;
                        io_headerFooterArea.Center.FontSettings = convertedFontSettings;
                        io_headerFooterArea.Center.Coordinates = convertedCoordinates;
                        io_headerFooterArea.Center.NumberSettings = convertedNumberSettings;
                        break;
                    case CDtHeaderFooterPosition.DtPosition.Right:
                        io_headerFooterArea.Right.Text = convertedText;
                        io_headerFooterArea.Right.FontSettings = convertedFontSettings;
                        io_headerFooterArea.Right.Coordinates = convertedCoordinates;
                        io_headerFooterArea.Right.NumberSettings = convertedNumberSettings;
                        break;
                }
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ヘッダ・フッタ情報に指定されている印刷オプションをビューアライブラリ用に変換します。
        /// </summary>
        /// <param name="i_iwdHeaderFooterInformation">ヘッダ・フッタ情報</param>
        /// <returns>ビューアライブラリ用に変換された印刷オプション情報</returns>
        private DtHeaderFooterDrawOption convertHeaderFooterDrawOption(CDtIwdHeaderFooterInformation i_iwdHeaderFooterInformation)
        {
            // Starts at the enum's zero value, meaning no pages are suppressed. Each attribute
            // whose value is 1 ORs in one flag; for example, document-first = 1 and document-last
            // = 1 give FirstPage | LastPage. Absent attributes and values other than 1 add
            // nothing.
            DtHeaderFooterDrawOption drawOption = default(DtHeaderFooterDrawOption);
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", nameof(CDtIwdHeaderFooterInformation));

                //文書先頭印刷ページ非印刷
                Object documentFirstHeaderFooterNotPrint = CDtIwdHeaderFooterUtility.GetAttributeValue(i_iwdHeaderFooterInformation, CDtIwdInformation.DtIwdAttributeId.HfinfNoPrnDocFirst);
                if (documentFirstHeaderFooterNotPrint != null)
                {
                    // These suppression attributes are unboxed as byte, while the number-format
                    // and start attributes later in this file are unboxed as int. Each attribute
                    // must be stored with the type its reader expects.
                    byte val = (byte)documentFirstHeaderFooterNotPrint;
                    if (val == 1)
                    {
                        drawOption |= DtHeaderFooterDrawOption.FirstPage;
                    }
                }

                //章先頭印刷ページ非印刷
                Object chapterFirstHeaderFooterNotPrint = CDtIwdHeaderFooterUtility.GetAttributeValue(i_iwdHeaderFooterInformation, CDtIwdInformation.DtIwdAttributeId.HfinfNoPrnChapFirst);
                if (chapterFirstHeaderFooterNotPrint != null)
                {
                    byte val = (byte)chapterFirstHeaderFooterNotPrint;
                    if (val == 1)
                    {
                        drawOption |= DtHeaderFooterDrawOption.FirstPageInChapter;
                    }
                }

                //文書最終印刷ページ非印刷
                Object documentLastHeaderFooterNotPrint = CDtIwdHeaderFooterUtility.GetAttributeValue(i_iwdHeaderFooterInformation, CDtIwdInformation.DtIwdAttributeId.HfinfNoPrnDocLast);
                if (documentLastHeaderFooterNotPrint != null)
                {
                    byte val = (byte)documentLastHeaderFooterNotPrint;
                    if (val == 1)
                    {
                        drawOption |= DtHeaderFooterDrawOption.LastPage;
                    }
                }
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", drawOption);
            }
            return drawOption;
        }

        /// <summary>
        /// ヘッダ・フッタ情報に指定されているページ番号情報をビューアライブラリ用に変換します。
        /// </summary>
        /// <param name="io_headerFooterNumberSettings">ビューアライブラリ用に変換されたページ番号情報</param>
        /// <param name="i_iwdHeaderFooterInformation">ヘッダ・フッタ情報</param>
        /// <param name="io_unSupportedHeaderFooter">サポートされていないページ番号情報</param>
        private void convertHeaderFooterNumberSettings(ref CDtHeaderFooterNumberSettings io_headerFooterNumberSettings, CDtIwdHeaderFooterInformation i_iwdHeaderFooterInformation, ref CDtUnSupportedHeaderFooterSettings.CDtHeaderFooter io_unSupportedHeaderFooter)
        {
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", nameof(CDtHeaderFooterNumberSettings), nameof(CDtIwdHeaderFooterInformation), io_unSupportedHeaderFooter);

                // Three formats are converted: page number, chapter number and page-within-chapter
                // number. The start-position and start-number settings are not converted at all.
                // When the IWD marks one as specified (value 1), only the matching flag in the
                // unsupported record is raised.
                io_headerFooterNumberSettings.PageNumberFormat = convertHaederFooterNumberFormat(CDtIwdInformation.DtIwdAttributeId.HfinfPnFormat, i_iwdHeaderFooterInformation);
                if (convertHeaderFooterStartingNumberSpecify(CDtIwdInformation.DtIwdAttributeId.HfinfPnStartPageApp, i_iwdHeaderFooterInformation))
                {
                    io_unSupportedHeaderFooter.IsStartPage = true;
                }
                if (convertHeaderFooterStartingNumberSpecify(CDtIwdInformation.DtIwdAttributeId.HfinfPnStartNoApp, i_iwdHeaderFooterInformation))
                {
                    io_unSupportedHeaderFooter.IsStartPageNumber = true;
                }
                io_headerFooterNumberSettings.ChapterNumberFormat = convertHaederFooterNumberFormat(CDtIwdInformation.DtIwdAttributeId.HfinfCnFormat, i_iwdHeaderFooterInformation);
                if (convertHeaderFooterStartingNumberSpecify(CDtIwdInformation.DtIwdAttributeId.HfinfCnStartChapApp, i_iwdHeaderFooterInformation))
                {
                    io_unSupportedHeaderFooter.IsStartChapter = true;
                }
                if (convertHeaderFooterStartingNumberSpecify(CDtIwdInformation.DtIwdAttributeId.HfinfCnStartNoApp, i_iwdHeaderFooterInformation))
                {
                    io_unSupportedHeaderFooter.IsStartChapterNumber = true;
                }
                io_headerFooterNumberSettings.ChapterPageNumberFormat = convertHaederFooterNumberFormat(CDtIwdInformation.DtIwdAttributeId.HfinfCpnFormat, i_iwdHeaderFooterInformation);
                if (convertHeaderFooterStartingNumberSpecify(CDtIwdInformation.DtIwdAttributeId.HfinfCpnStartNoApp, i_iwdHeaderFooterInformation))
                {
                    io_unSupportedHeaderFooter.IsInnerChapterPageNumber = true;
                }
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// ヘッダ・フッタ制御情報に指定されているヘッダ・フッタ設定種別をビューアライブラリ用に変換します。
        /// </summary>
        /// <param name="i_iwdHeaderFooterControlInformation">ヘッダ・フッタ制御情報</param>
        /// <returns>ビューアライブラリ用に変換されたヘッダ・フッタ設定種別</returns>
        private DtHeaderFooterSettingType convertHeaderFooterSettingType(CDtIwdHeaderFooterControlInformation i_iwdHeaderFooterControlInformation)
        {
            // The default value is returned when the control information is null or the pattern is
            // neither 1 nor 2. An unknown pattern is also logged as a comment.
            DtHeaderFooterSettingType iwdHeaderFooterSettingType = default(DtHeaderFooterSettingType);
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", nameof(CDtIwdHeaderFooterControlInformation));

                //ヘッダ・フッタ制御情報の取得に失敗していなければ、設定パターンを設定する
                if (i_iwdHeaderFooterControlInformation != null)
                {
                    // The pattern number is obtained from the control information by
                    // CDtIwdHeaderFooterUtility rather than read directly from an attribute here.
                    int headerFooterSettingsPattern = CDtIwdHeaderFooterUtility.GetHeaderFooterSettingsPattern(i_iwdHeaderFooterControlInformation);
                    switch (headerFooterSettingsPattern)
                    {
                        case 1: //手差し
                            iwdHeaderFooterSettingType = DtHeaderFooterSettingType.DtManual;
                            break;
                        case 2: //自動
                            iwdHeaderFooterSettingType = DtHeaderFooterSettingType.DtAuto;
                            break;
                        default:
                            LOGGER.LogComment(1, "IWD内のヘッダ・フッタ設定方法{0}が不正です", headerFooterSettingsPattern);
                            break;
                    }
                }
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", iwdHeaderFooterSettingType);
            }
            return iwdHeaderFooterSettingType;
        }

        /// <summary>
        /// ヘッダ・フッタ情報に指定されているヘッダ・フッタが挿入できる開始章・終了章の指定をコンバートして取得します。
        /// </summary>
        /// <param name="i_iwdHeaderFooterInformation">ヘッダ・フッタ情報</param>
        /// <returns>ヘッダ・フッタが挿入できる開始章・終了章情報</returns>
        private CDtHeaderFooterRange convertHeaderFooterRange(CDtIwdHeaderFooterInformation i_iwdHeaderFooterInformation)
        {
            // Stays null unless both the start and the end chapter attributes are present. A
            // single bound on its own produces no range.
            CDtHeaderFooterRange iwdHeaderFooterRange = null;
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", nameof(CDtIwdHeaderFooterInformation));

                Object headerFooterStartChapter = CDtIwdHeaderFooterUtility.GetAttributeValue(i_iwdHeaderFooterInformation, CDtIwdInformation.DtIwdAttributeId.HfinfStartChap);
                Object headerFooterEndChapter = CDtIwdHeaderFooterUtility.GetAttributeValue(i_iwdHeaderFooterInformation, CDtIwdInformation.DtIwdAttributeId.HfinfEndChap);
                if (headerFooterStartChapter != null && headerFooterEndChapter != null)
                {
                    iwdHeaderFooterRange = new CDtHeaderFooterRange();
                    // IWD chapter numbers are 1-based and the range is 0-based; for example, start
                    // 3 and end 5 become Start 2 and End 4. The values must be boxed ints, and
                    // checked makes a stored int.MinValue throw OverflowException instead of
                    // wrapping around.
                    iwdHeaderFooterRange.Start = checked((int)headerFooterStartChapter - 1);
                    iwdHeaderFooterRange.End = checked((int)headerFooterEndChapter - 1);
                }
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", iwdHeaderFooterRange);
            }
            return iwdHeaderFooterRange;
        }

        /// <summary>
        /// 文字列アノテーションのアノテーションIDを取得します。
        /// </summary>
        /// <param name="i_iwdHeaderFooterFaceInformation">ヘッダ・フッタ面情報</param>
        /// <param name="i_targetPosition">取得するアノテーションIDの位置（左・中央・右）</param>
        /// <returns>アノテーションID</returns>
        private int getHeaderFooterAnnotationId(CDtIwdHeaderFooterFaceInformation i_iwdHeaderFooterFaceInformation, CDtHeaderFooterPosition.DtPosition i_targetPosition)
        {
            // -1 is returned when the face has no annotation id attribute for the requested
            // position.
            int annotationId = -1;
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", nameof(CDtIwdHeaderFooterFaceInformation), i_targetPosition);

                // Preset to the Left attribute, so any position value outside the three cases
                // reads the Left id.
                CDtIwdInformation.DtIwdAttributeId annotationIdAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidLeft;
                switch (i_targetPosition)
                {
                    case CDtHeaderFooterPosition.DtPosition.Left:
                        annotationIdAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidLeft;
                        break;
                    case CDtHeaderFooterPosition.DtPosition.Center:
                        annotationIdAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidCenter;
                        break;
                    case CDtHeaderFooterPosition.DtPosition.Right:
                        annotationIdAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFaceAnnidRight;
                        break;
                }
                Object headerFooterFaceAnnotationId = CDtIwdHeaderFooterUtility.GetFaceAttributeValue(i_iwdHeaderFooterFaceInformation, annotationIdAttributeId);
                if (headerFooterFaceAnnotationId != null)
                {
                    // Unboxed as int; a boxed value of any other type throws InvalidCastException
                    // rather than being converted.
                    annotationId = (int)headerFooterFaceAnnotationId;
                }
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", annotationId);
            }
            return annotationId;
        }

        /// <summary>
        /// 文字列アノテーションの座標を取得します
        /// </summary>
        /// <param name="i_iwdHeaderFooterFaceInformation">ヘッダ・フッタ面情報</param>
        /// <param name="i_targetPosition">取得する文字列アノテーションの位置（左・中央・右）</param>
        /// <returns>座標値[X座標/Y座標]</returns>
        private Point convertHeaderFooterCoordinates(CDtIwdHeaderFooterFaceInformation i_iwdHeaderFooterFaceInformation, CDtHeaderFooterPosition.DtPosition i_targetPosition)
        {
            Point point = default(Point);
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", nameof(CDtIwdHeaderFooterFaceInformation), i_targetPosition);

                // アノテーション座標を取得
                CDtIwdInformation.DtIwdAttributeId verticalCoordinateAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFacePosLeftVer;
                // Preset to the Left attributes for the same reason as in
                // getHeaderFooterAnnotationId.
                CDtIwdInformation.DtIwdAttributeId horizontalCoordinateAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFacePosLeftHor;
                switch (i_targetPosition)
                {
                    case CDtHeaderFooterPosition.DtPosition.Left:
                        verticalCoordinateAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFacePosLeftVer;
                        horizontalCoordinateAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFacePosLeftHor;
                        break;
                    case CDtHeaderFooterPosition.DtPosition.Center:
                        verticalCoordinateAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFacePosCenterVer;
                        horizontalCoordinateAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFacePosCenterHor;
                        break;
                    case CDtHeaderFooterPosition.DtPosition.Right:
                        verticalCoordinateAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFacePosRightVer;
                        horizontalCoordinateAttributeId = CDtIwdInformation.DtIwdAttributeId.HfinfFacePosRightHor;
                        break;
                }
                int x = 0;
                // The horizontal attribute is never read for Center, whose raw X is always 0. Left
                // and Right use their stored X, or 0 when it is absent.
                if(i_targetPosition != CDtHeaderFooterPosition.DtPosition.Center)
                {
                    Object xOfAttrValue = CDtIwdHeaderFooterUtility.GetFaceAttributeValue(i_iwdHeaderFooterFaceInformation, horizontalCoordinateAttributeId);
                    if (xOfAttrValue != null)
                    {
                        x = (int)xOfAttrValue;
                    }
                }
                // Y is read for every position and falls back to 0 when absent.
                int y = 0;
                Object yOfAttrValue = CDtIwdHeaderFooterUtility.GetFaceAttributeValue(i_iwdHeaderFooterFaceInformation, verticalCoordinateAttributeId);
                if (yOfAttrValue != null)
                {
                    y = (int)yOfAttrValue;
                }

                // Both raw values go through convertIwdAttributeValeToFixed and are then cast to
                // int to build the Point. A missing coordinate therefore becomes whatever that
                // conversion yields for 0.
                point = new Point((int)convertIwdAttributeValeToFixed(x), (int)convertIwdAttributeValeToFixed(y));
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", point);
            }
            return point;
        }

        /// <summary>
        /// ヘッダ・フッタ情報に指定されているページ番号フォーマットをビューアライブラリ用に変換します。
        /// </summary>
        /// <param name="i_numberFormatAttributeId">変換を行うページ番号フォーマット種類</param>
        /// <param name="i_iwdHeaderFooterInformation">ヘッダ・フッタ情報</param>
        /// <returns>ビューアライブラリ用に変換されたページ番号フォーマット</returns>
        private DtHeaderFooterNumberFormat convertHaederFooterNumberFormat(CDtIwdInformation.DtIwdAttributeId i_numberFormatAttributeId, CDtIwdHeaderFooterInformation i_iwdHeaderFooterInformation)
        {
            // The default is returned when the attribute is absent or its code is outside 1 to 10.
            // Each code maps to exactly one format; for example, 3 gives AlphabetSmall and 6 gives
            // RomanianCapital.
            DtHeaderFooterNumberFormat numberFormat = default(DtHeaderFooterNumberFormat);
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_numberFormatAttributeId, nameof(CDtIwdHeaderFooterInformation));

                Object numberFormatAttribute = CDtIwdHeaderFooterUtility.GetAttributeValue(i_iwdHeaderFooterInformation, i_numberFormatAttributeId);
                if (numberFormatAttribute != null)
                {
                    // Unboxed as int, so the attribute must be stored as a boxed int for any of
                    // the cases to be reached.
                    switch ((int)numberFormatAttribute)
                    {
                        case 1:
                            numberFormat = DtHeaderFooterNumberFormat.Arabia;
                            break;
                        case 2:
                            numberFormat = DtHeaderFooterNumberFormat.DtNumberWithPoint;
                            break;
                        case 3:
                            numberFormat = DtHeaderFooterNumberFormat.AlphabetSmall;
                            break;
                        case 4:
                            numberFormat = DtHeaderFooterNumberFormat.AlphabetCapital;
                            break;
                        case 5:
                            numberFormat = DtHeaderFooterNumberFormat.RomanianSmall;
                            break;
                        case 6:
                            numberFormat = DtHeaderFooterNumberFormat.RomanianCapital;
                            break;
                        case 7:
                            numberFormat = DtHeaderFooterNumberFormat.FullwidthDecimal;
                            break;
                        case 8:
                            numberFormat = DtHeaderFooterNumberFormat.DtFullWidthNumberWithPoint;
                            break;
                        case 9:
                            numberFormat = DtHeaderFooterNumberFormat.DtDaedthong;
                            break;
                        case 10:
                            numberFormat = DtHeaderFooterNumberFormat.DtThai;
                            break;
                    }
                }
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", numberFormat);
            }
            return numberFormat;
        }

        /// <summary>
        /// ヘッダ・フッタ情報に指定されているページ番号の印刷開始指定値をブール値に変換します。
        /// </summary>
        /// <param name="i_startingNumberAppointAttributeId">変換を行うページ番号の印刷開始指定種類</param>
        /// <param name="i_iwdHeaderFooterInformation">ヘッダ・フッタ情報</param>
        /// <returns>ブール値に変換された印刷開始指定</returns>
        private bool convertHeaderFooterStartingNumberSpecify(CDtIwdInformation.DtIwdAttributeId i_startingNumberAppointAttributeId, CDtIwdHeaderFooterInformation i_iwdHeaderFooterInformation)
        {
            // Returns true only when the attribute is present and equals 1. Absence or any other
            // value gives false, which means no unsupported flag is raised by the caller.
            bool isStartingNumberSpecify = false;
            try
            {
                LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_startingNumberAppointAttributeId, nameof(CDtIwdHeaderFooterInformation));

                Object startingNumberAppointAttribute = CDtIwdHeaderFooterUtility.GetAttributeValue(i_iwdHeaderFooterInformation, i_startingNumberAppointAttributeId);
                if (startingNumberAppointAttribute != null)
                {
                    int val = (int)startingNumberAppointAttribute;
                    if (val == 1)
                    {
                        isStartingNumberSpecify = true;
                    }
                }
            }
            finally
            {
                LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", isStartingNumberSpecify);
            }
            return isStartingNumberSpecify;
        }

		/// <summary>
		/// 用紙透かしが有効な場合、透かしをスタンプに変換して編集文書へ設定します。
		/// </summary>
		/// <param name="i_iwdAttributeInformation">属性情報</param>
		/// <param name="i_iwdInformationAccessor">IWD情報アクセサ</param>
		private void changeConvertPaperWatermark(CDtAttributeInformation i_iwdAttributeInformation, CDtIwdInformationAccessor i_iwdInformationAccessor)
		{
			try
			{
				LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_iwdAttributeInformation, i_iwdInformationAccessor);

				// Only a PaperWatermark attribute whose byte value is 1 enables the conversion.
				// Any other attribute id passes through without effect, so the method can be
				// called for every attribute in turn.
				bool isWatermarkPrint = false;
				if (i_iwdAttributeInformation.Id == CDtIwdInformation.DtIwdAttributeId.PaperWatermark && i_iwdAttributeInformation.Value != null)
				{
					isWatermarkPrint = ((byte)i_iwdAttributeInformation.Value == 1 /*用紙透かし:有効*/);
				}

				if (isWatermarkPrint)
				{
					// A null watermark list skips the conversion entirely, and the stamp settings
					// on the edit document are then left unchanged.
					IList<Object> watermarks = i_iwdInformationAccessor.GetPaperWatermarkObjectList();
					if (watermarks != null)
					{
						// The code relies on the document's StampSetting value being a
						// CDtStampManager. New stamps are added to the existing manager, so stamps
						// it already holds are kept.
						var stampManager = m_binderFile.EditDocument.GetDocumentValue(DtAttribute.StampSetting) as CDtStampManager;
						foreach (var watermark in watermarks)
						{
							// The type test uses exact type equality, so objects of any other
							// type, subclasses included, are skipped without being logged.
							if (watermark.GetType().Equals(typeof(CDtPMWaterMarkText)))
							{
								// テキストスタンプ
								var outTextWatermark = (CDtPMWaterMarkText)watermark;
								// Text watermarks are added without any validity probe, unlike
								// image watermarks below.
								var textStamp = createTextStamp(outTextWatermark);

								stampManager.AddStamp(textStamp);
							}
							else if (watermark.GetType().Equals(typeof(CDtPMWaterMarkImage)))
							{
								// イメージスタンプ
								var outImageWatermark = (CDtPMWaterMarkImage)watermark;
								// Each image stamp is created inside a using block, so it is
								// disposed when the block ends.
								using (var imageStamp = createImageStamp(outImageWatermark))
								{
									bool canAddImageStamp = false;
									try
									{
										// The image is loaded once only to test that it can be
										// decoded. It is released right away so the stamp does not
										// keep the loaded image while it waits to be added.
										imageStamp.LoadImage();
										canAddImageStamp = true;
										imageStamp.ReleaseImage();
									}
									catch (Exception ex)
									{
										// 非サポートな画像データ
										m_iwdUnSupportedInformation.UnSupportedImageStampList.Add(imageStamp.Name);
										// A stamp whose image cannot be loaded is not carried
										// over. Its name goes to the unsupported image stamp list,
										// which can then be reported to the caller.
										LOGGER.LogComment(1, "非サポートのイメージスタンプは引き継がない.{0}", ex);
									}

									if (canAddImageStamp)
									{
										stampManager.AddStamp(imageStamp);
									}

								}
							}
						}

						// The Stamp flag and the manager are written back only when the manager
						// holds at least one stamp. That count includes stamps that were present
						// before this call, not only the ones added here.
						if (stampManager.StampList.Count > 0)
						{
							m_binderFile.EditDocument.SetDocumentValue(DtAttribute.Stamp, true);
							m_binderFile.EditDocument.SetDocumentValue(DtAttribute.StampSetting, stampManager);
						}
					}
				}
			}
			finally
			{
				LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
			}
		}

	}
}
