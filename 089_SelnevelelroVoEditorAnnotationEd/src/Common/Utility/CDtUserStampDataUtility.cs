/*
 * Moves stamp records between a stamp control rooted at a temporary folder and the annotation
 * settings used to write image and text stamps, in both directions. Reading starts in
 * ReflectImageStampData or ReflectTextStampData: each builds its own CDtStampControl, calls
 * GetStampData to find the base record and, when asked, its newest non-placement impression, and
 * passes the preferred record to the matching ToSettings method. Writing goes through
 * SaveToImageStampData or SaveToTextStampData, which update or create that impression, time-stamp
 * it and replace it in the store, so the next read with last values picks it up; RemoveStampData
 * unregisters those impressions again. The ReflectStampDateText overloads refresh date data and
 * date block text, and the private converters map enums, fonts and blocks between the two models.
 * No state is kept between calls, and every internal method logs entry and exit in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using PDFModelCommon=Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using FileControl=Selnevel.elroVo.Editor.Annotation.FileControl;
using AnnotationSettings = Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility
{
    /// <summary>
    /// 印影データユーティリティクラス
    /// </summary>
    internal static class CDtUserStampDataUtility
    {
        /// <summary>タイプ名</summary>
        private const string TYPE_NAME = "CDtStampDataUtility";

        /// <summary>
        /// 画像印影データの反映処理
        /// </summary>
        /// <param name="i_stampData">印影データ</param>
        /// <param name="i_isReflectImageSource">画像ソースを反映するかどうか</param>
        /// <param name="i_useLastValue">最新値利用フラグ</param>
        /// <param name="i_temporaryPath">印影データ保存フォルダパス</param>
        /// <param name="io_imageStampSettings">印影書込み設定</param>
        /// <returns>変換結果</returns>
        internal static bool ReflectImageStampData(
            object i_stampData,
            bool i_isReflectImageSource,
            bool i_useLastValue,
            string i_temporaryPath,
            FileControl.AnnotationSettings.CDtImageAnnotationSettings io_imageStampSettings)
        {
            // Loads the stored stamp whose ID matches the given stamp object and writes it into
            // the image stamp settings. The argument object only supplies StampID; the values
            // themselves come from a fresh read of the store under i_temporaryPath, so values held
            // only in the passed object are not used. Returns false when the argument is not a
            // CDtStampData, when no stored entry matches, or when ReflectImageStampDataToSettings
            // fails. result starts as false so the finally block logs false if an exception
            // escapes.
            bool result = false;

            // The as cast yields null for any other type or for null, which keeps baseStampData
            // null and leads to a false result without touching the settings.
            FileControl.CDtStampData stampData = i_stampData as FileControl.CDtStampData;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + ".ReflectImageStampData",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}",
                    stampData,
                    i_isReflectImageSource,
                    i_useLastValue,
                    i_temporaryPath,
                    io_imageStampSettings);

                // Stays null unless a stored entry is found, and null is what the settings step
                // treats as nothing to reflect.
                FileControl.CDtStampData baseStampData = null;
                if (null != stampData)
                {
                    // Each call builds its own stamp control, so no store state is shared between
                    // calls of this class; Initialize runs before GetStampData starts enumerating.
                    FileControl.IDtStampControl stampControl = new FileControl.CDtStampControl();
                    stampControl.Initialize(i_temporaryPath);

                    Tuple<FileControl.CDtStampData, FileControl.CDtStampImpressionData> dataTuple = 
                        GetStampData(stampControl, stampData.StampID, i_useLastValue);
                    // With i_useLastValue true, the newest non-placement impression of this stamp
                    // wins over the base entry, so the last-used opacity and preview size are
                    // reflected; with false, Item2 is always null and the base entry is used. If
                    // both items are null, baseStampData stays null and the result is false.
                    baseStampData = dataTuple.Item2 ?? dataTuple.Item1;

                    // For a user stamp the image path is always taken from the base entry, even
                    // when an impression was chosen above, so the settings show the base entry's
                    // image while opacity and size come from the impression. This changes the
                    // in-memory impression object; when Item2 is null it assigns the base entry's
                    // path to itself.
                    if (dataTuple.Item1 != null &&
                        dataTuple.Item1.Stamp == FileControl.Stamps.User)
                    {
                        baseStampData.ImageSource = dataTuple.Item1.ImageSource;
                    }
                }

                // Called even when baseStampData is null; the callee then returns false and leaves
                // the settings unchanged.
                result = ReflectImageStampDataToSettings(baseStampData, i_isReflectImageSource, io_imageStampSettings);
            }
            finally
            {
                // Runs on success and on exceptions alike, logging the current result and the
                // settings as they stand.
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + ".ReflectImageStampData",
                    "Return = {0} : Result1 = {1}",
                    result,
                    io_imageStampSettings);
            }
            return result;
        }

        /// <summary>
        /// 画像印影データの反映処理
        /// </summary>
        /// <param name="i_stampData">印影データ</param>
        /// <param name="i_isReflectImageSource">画像ソースを反映するかどうか</param>
        /// <param name="io_imageStampSettings">印影書込み設定</param>
        /// <returns>変換結果</returns>
        internal static bool ReflectImageStampDataToSettings(
            FileControl.CDtStampData i_stampData,
            bool i_isReflectImageSource,
            FileControl.AnnotationSettings.CDtImageAnnotationSettings io_imageStampSettings)
        {
            // Copies one stamp record into image annotation settings, and is also usable directly
            // by callers that already hold a record. Null input returns false with no change. The
            // image source either goes through CDtImageDataUtility.ReflectImageData or is stored
            // as a plain path; only when that step succeeds are the ID, preview size, placement
            // flag and opacity written.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + ".ReflectImageStampDataToSettings",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_stampData,
                    i_isReflectImageSource,
                    io_imageStampSettings);

                if (null != i_stampData)
                {
                    // True asks for the image itself to be loaded into the settings; false only
                    // records the stored path and always counts as success.
                    if (i_isReflectImageSource)
                    {
                        //記録してあるファイルパス設定以外の場合はロード処理を行う
                        result = CDtImageDataUtility.ReflectImageData(i_stampData.ImageSource, io_imageStampSettings);
                    }
                    else
                    {
                        //記録してあるファイルパスを設定する
                        io_imageStampSettings.SourceFile = i_stampData.ImageSource;
                        result = true;
                    }

                    // On a failed load none of the fields below change, so the settings keep their
                    // previous StampID and preview size.
                    if(result)
                    {
                        io_imageStampSettings.StampID = i_stampData.StampID;
                        // Reset first so that a base stamp or a placement impression ends with
                        // Size.Empty, meaning no stored preview size; only a non-placement
                        // impression sets a size below.
                        io_imageStampSettings.PreviewSize = Size.Empty;
                        io_imageStampSettings.IsPlacement = false;
                        io_imageStampSettings.ColorOpacity = i_stampData.Opacity;

                        FileControl.CDtStampImpressionData impressionData = i_stampData as FileControl.CDtStampImpressionData;
                        if (null != impressionData)
                        {
                            // Impressions carry their own IDs; replacing StampID with BaseID keeps
                            // the settings keyed to the base stamp, which is the ID GetStampData
                            // and SaveToImageStampData search by. Example: an impression with
                            // BaseID "S1", Width 120, Height 80 and IsPlacement false gives
                            // StampID "S1" and PreviewSize 120 by 80.
                            io_imageStampSettings.StampID = impressionData.BaseID;
                            if (!impressionData.IsPlacement)
                            {
                                io_imageStampSettings.PreviewSize = new Size(impressionData.Width, impressionData.Height);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + ".ReflectImageStampDataToSettings",
                    "Return = {0} : Result1 = {1}",
                    result,
                    io_imageStampSettings);
            }
            return result;
        }

        /// <summary>
        /// テキスト印影データの反映処理(ユーザー選択)
        /// </summary>
        /// <param name="i_stampData">印影データ</param>
        /// <param name="io_textStampSettings">テキスト印影注釈の書込み設定</param>
        /// <returns>変換結果</returns>
        internal static bool ReflectTextStampData(
            object i_stampData,
            bool i_useLastValue,
            string i_temporaryPath,
            FileControl.AnnotationSettings.CDtTextStampAnnotationSettings io_textStampSettings)
        {
            // Text counterpart of ReflectImageStampData: only StampID is taken from the argument
            // and the record is re-read from the store, preferring the newest non-placement
            // impression when i_useLastValue is true. There is no user-stamp image step here.
            // Returns false when the argument is not a CDtStampData or when no stored entry
            // matches.
            bool result = false;

            FileControl.CDtStampData stampData = i_stampData as FileControl.CDtStampData;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + ".ReflectTextStampData",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    stampData,
                    i_useLastValue,
                    i_temporaryPath,
                    io_textStampSettings);

                FileControl.CDtStampData baseStampData = null;
                if (null != stampData)
                {
                    FileControl.IDtStampControl stampControl = new FileControl.CDtStampControl();
                    stampControl.Initialize(i_temporaryPath);
                    Tuple<FileControl.CDtStampData, FileControl.CDtStampImpressionData> dataTuple =
                        GetStampData(stampControl, stampData.StampID, i_useLastValue);
                    // Same preference as in the image path: the impression when one was found,
                    // else the base entry, else null.
                    baseStampData = dataTuple.Item2 ?? dataTuple.Item1;
                }
                
                // Called with null when nothing matched, which yields false and no change to the
                // settings.
                result = ReflectTextStampDataToSettings(baseStampData, io_textStampSettings);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + ".ReflectTextStampData",
                    "Return = {0} : Result1 = {1}",
                    result,
                    io_textStampSettings);
            }
            return result;
        }

        /// <summary>
        /// テキスト印影データの反映処理
        /// </summary>
        /// <param name="i_stampData">印影データ</param>
        /// <param name="io_textStampSettings">テキスト印影注釈の書込み設定</param>
        /// <returns>変換結果</returns>
        internal static bool ReflectTextStampDataToSettings(
            FileControl.CDtStampData i_stampData,
            FileControl.AnnotationSettings.CDtTextStampAnnotationSettings io_textStampSettings)
        {
            // Fills text stamp settings from a stamp record: opacity, frame color, date settings,
            // blocks, box shape, padding, box size, round ratio and style. Null input returns
            // false with no change; otherwise the result is true unless an exception escapes, in
            // which case the settings may already be partly written.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + ".ReflectTextStampData",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_stampData,
                    io_textStampSettings);

                if (null != i_stampData)
                {
                    io_textStampSettings.ColorOpacity = i_stampData.Opacity;
                    // The as cast gives null when the background is not a SolidColorBrush, so
                    // LineColor becomes null for gradient or other brush types.
                    io_textStampSettings.ShapeSettings.LineColor = i_stampData.StampShapeData.Background as SolidColorBrush;
                    // The clone, not the record's own date object, is edited below when the
                    // current time is applied.
                    io_textStampSettings.DateData = i_stampData.DateData.Clone();

                    // A stamp without a fixed time always shows the time of this call; a fixed
                    // stamp keeps its stored date and time.
                    if (false == io_textStampSettings.DateData.IsFixedTime)
                    {
                        DateTime now = DateTime.Now;
                        io_textStampSettings.DateData.Date = now;
                        io_textStampSettings.DateData.Time = now;
                    }

                    // Maximum and minimum are both set to the chosen instant, pinning the allowed
                    // range to one value; the calendar-supported bounds come from the calendar
                    // held in the cloned date data.
                    io_textStampSettings.DateData.MaxDateTime = (DateTime)io_textStampSettings.DateData.DateTime;
                    io_textStampSettings.DateData.MinDateTime = (DateTime)io_textStampSettings.DateData.DateTime;
                    io_textStampSettings.DateData.MaxCalendarSupportedDateTime = io_textStampSettings.DateData.Calendar.MaxSupportedDateTime;
                    io_textStampSettings.DateData.MinCalendarSupportedDateTime = io_textStampSettings.DateData.Calendar.MinSupportedDateTime;

                    // True only when the record has exactly one block;
                    // convertStampBlockDataToStampBlockSetting then fills that block even if its
                    // IsUse is false. Example: a record with three blocks gives false, so any
                    // unused block among them gets only IsUse copied.
                    bool isMultipleBlock = 1 == i_stampData.StampBlockData.Count;
                    // Cleared first so that index i of BlockSettingList matches index i of
                    // StampBlockData inside the loop.
                    io_textStampSettings.BlockSettingList.Clear();
                    for (int i = 0; i < i_stampData.StampBlockData.Count; i++)
                    {
                        io_textStampSettings.BlockSettingList.Add(convertStampBlockDataToStampBlockSetting(i_stampData.StampBlockData[i], isMultipleBlock));
                        // Date blocks get their text regenerated from the date settings, using its
                        // format, culture, calendar and AM/PM designators, instead of keeping the
                        // stored text. The test uses the converted block type, so it only applies
                        // to blocks whose type was filled in.
                        if (PDFModelCommon.DtBlockType.Date == io_textStampSettings.BlockSettingList[i].BlockType)
                        {
                            io_textStampSettings.BlockSettingList[i].Text
                                = FileControl.CDtDateSettingsData.GetDateString(
                                    (DateTime)io_textStampSettings.DateData.DateTime,
                                    io_textStampSettings.DateData.DateFormat,
                                    io_textStampSettings.DateData.Culture,
                                    io_textStampSettings.DateData.Calendar,
                                    io_textStampSettings.DateData.AMDesignator,
                                    io_textStampSettings.DateData.PMDesignator);
                        }
                    }

                    // Unlisted box values, RoundSquare included, fall to RoundSquare;
                    // SaveToTextStampData uses the mirror mapping, so the listed shapes survive a
                    // save and reload.
                    switch (i_stampData.StampShapeData.Box)
                    {
                    case FileControl.StampBoxes.Square:
                        io_textStampSettings.StampBoxType = PDFModelCommon.StampBoxTypes.Square;
                        break;
                    case FileControl.StampBoxes.Oval:
                        io_textStampSettings.StampBoxType = PDFModelCommon.StampBoxTypes.Oval;
                        break;
                    case FileControl.StampBoxes.Round:
                        io_textStampSettings.StampBoxType = PDFModelCommon.StampBoxTypes.Round;
                        break;
                    case FileControl.StampBoxes.None:
                        io_textStampSettings.StampBoxType = PDFModelCommon.StampBoxTypes.None;
                        break;
                    default:
                        io_textStampSettings.StampBoxType = PDFModelCommon.StampBoxTypes.RoundSquare;
                        break;
                    }
                    // Overwritten below with BaseID for impressions, so the settings always carry
                    // the base stamp's ID.
                    io_textStampSettings.StampID = i_stampData.StampID;
                    io_textStampSettings.IsPlacement = false;

                    io_textStampSettings.PaddingTopBottom = i_stampData.StampShapeData.PaddingTopBottom;
                    io_textStampSettings.PaddingLeftRight = i_stampData.StampShapeData.PaddingLeftRight;
                    io_textStampSettings.BoxSize = new Size(i_stampData.StampShapeData.BoxWidth, i_stampData.StampShapeData.BoxHeight);
                    io_textStampSettings.RoundRatio = i_stampData.StampShapeData.RoundRatio;
                    // Example: DateSealStamp becomes SimpleDate, NameSealStamp becomes Name, and
                    // any unlisted type becomes None.
                    io_textStampSettings.StampType = convertStampStyles(i_stampData.StampType);

                    FileControl.CDtStampImpressionData impressionData = i_stampData as FileControl.CDtStampImpressionData;
                    if (null != impressionData)
                    {
                        io_textStampSettings.StampID = impressionData.BaseID;
                    }

                    result = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + ".ReflectTextStampData",
                    "Return = {0} : Result1 = {1}",
                    result,
                    io_textStampSettings);
            }
            return result;
        }

        /// <summary>
        /// テキスト印影データの反映処理
        /// </summary>
        /// <param name="i_dateSettingsData">日付データ</param>
        /// <param name="i_isFixedTime">固定されているかどうか</param>
        /// <param name="io_dateStampSettings">テキスト注釈、テキスト印影注釈の書込み設定</param>
        /// <returns>変換結果</returns>
        internal static bool ReflectStampDateText(
            FileControl.CDtDateSettingsData i_dateSettingsData,
            bool i_isFixedTime,
            DateTime i_setDate,
            FileControl.AnnotationSettings.CDtStampAnnotationSettings io_dateStampSettings)
        {
            // Sets the date data of stamp settings from a date settings object and regenerates
            // date block text. Format, culture, calendar and AM/PM designators are taken from
            // i_dateSettingsData; when the time is not fixed, i_setDate is ignored and the current
            // time is used. The result is true unless an exception escapes.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_dateSettingsData,
                    i_isFixedTime,
                    i_setDate,
                    io_dateStampSettings);

                DateTime setDate = i_setDate;
                if (!i_isFixedTime)
                {
                    setDate = DateTime.Now;
                }
                // Drops cached culture data so culture-sensitive information reflects the current
                // system regional settings before any date string is built.
                CultureInfo.CurrentCulture.ClearCachedData();

                io_dateStampSettings.DateData.IsFixedTime = i_isFixedTime;
                io_dateStampSettings.DateData.Date = setDate;
                io_dateStampSettings.DateData.Time = setDate;
                io_dateStampSettings.DateData.DateFormat = i_dateSettingsData.DateFormat;
                io_dateStampSettings.DateData.Culture = i_dateSettingsData.Culture;
                io_dateStampSettings.DateData.Calendar = i_dateSettingsData.Calendar;
                io_dateStampSettings.DateData.AMDesignator = i_dateSettingsData.AMDesignator;
                io_dateStampSettings.DateData.PMDesignator = i_dateSettingsData.PMDesignator;

                // Same single-instant range as in ReflectTextStampDataToSettings, but built from
                // setDate rather than from the stored date.
                io_dateStampSettings.DateData.MaxDateTime = setDate;
                io_dateStampSettings.DateData.MinDateTime = setDate;
                // Read after Calendar was assigned above, so the supported bounds belong to the
                // calendar just taken from i_dateSettingsData.
                io_dateStampSettings.DateData.MaxCalendarSupportedDateTime = io_dateStampSettings.DateData.Calendar.MaxSupportedDateTime;
                io_dateStampSettings.DateData.MinCalendarSupportedDateTime = io_dateStampSettings.DateData.Calendar.MinSupportedDateTime;

                // A DateStamp annotation keeps its date in the first block only, so just block 0
                // is updated and an empty list is left alone. V410 horizontal and vertical text
                // stamps can mix block kinds, so every block of Date type is updated. Any other
                // annotation type only gets its date data changed.
                if (PDFModelCommon.AnnotationTypes.DateStamp == io_dateStampSettings.AnnotationType)
                {
                    if (0 < io_dateStampSettings.BlockSettingList.Count)
                    {
                        io_dateStampSettings.BlockSettingList[0].Text = io_dateStampSettings.DateData.GetDateString();
                    }
                }
                else if (PDFModelCommon.AnnotationTypes.HorizontalTextStampV410 == io_dateStampSettings.AnnotationType ||
                    PDFModelCommon.AnnotationTypes.VerticalTextStampV410 == io_dateStampSettings.AnnotationType)
                {
                    foreach (AnnotationSettings.CDtStampBlockSetting block in io_dateStampSettings.BlockSettingList)
                    {
                        if (PDFModelCommon.DtBlockType.Date == block.BlockType)
                        {
                            block.Text = io_dateStampSettings.DateData.GetDateString();
                        }
                    }
                }
                result = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }
            return result;
        }
         
        /// <summary>
        /// テキスト印影データの反映処理
        /// </summary>
        /// <param name="i_perttern">書式</param>
        /// <param name="i_isFixedTime">固定されているかどうか</param>
        /// <param name="io_dateStampSettings">テキスト注釈、テキスト印影注釈の書込み設定</param>
        /// <returns>変換結果</returns>
        internal static bool ReflectStampDateText(
            string i_perttern,
            bool i_isFixedTime,
            DateTime i_setDate,
            FileControl.AnnotationSettings.CDtStampAnnotationSettings io_dateStampSettings)
        {
            // Same as the overload above, except that only the format pattern is replaced;
            // culture, calendar and designators keep the values already in the settings. It is
            // also the fallback target of the three-argument overload, which passes the current
            // culture's short date pattern.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}",
                    i_perttern,
                    i_isFixedTime,
                    i_setDate,
                    io_dateStampSettings);

                DateTime setDate = i_setDate;
                if (!i_isFixedTime)
                {
                    setDate = DateTime.Now;
                }
                CultureInfo.CurrentCulture.ClearCachedData();

                io_dateStampSettings.DateData.IsFixedTime = i_isFixedTime;
                io_dateStampSettings.DateData.Date = setDate;
                io_dateStampSettings.DateData.Time = setDate;
                // The pattern is stored as given; GetDateString below combines it with the culture
                // and calendar already present in the date data.
                io_dateStampSettings.DateData.DateFormat = i_perttern;
                io_dateStampSettings.DateData.MaxDateTime = setDate;
                io_dateStampSettings.DateData.MinDateTime = setDate;
                io_dateStampSettings.DateData.MaxCalendarSupportedDateTime = io_dateStampSettings.DateData.Calendar.MaxSupportedDateTime;
                io_dateStampSettings.DateData.MinCalendarSupportedDateTime = io_dateStampSettings.DateData.Calendar.MinSupportedDateTime;

                if (PDFModelCommon.AnnotationTypes.DateStamp == io_dateStampSettings.AnnotationType)
                {
                    if (0 < io_dateStampSettings.BlockSettingList.Count)
                    {
                        io_dateStampSettings.BlockSettingList[0].Text = io_dateStampSettings.DateData.GetDateString();
                    }
                }
                else if (PDFModelCommon.AnnotationTypes.HorizontalTextStampV410 == io_dateStampSettings.AnnotationType ||
                    PDFModelCommon.AnnotationTypes.VerticalTextStampV410 == io_dateStampSettings.AnnotationType)
                {
                    foreach (AnnotationSettings.CDtStampBlockSetting block in io_dateStampSettings.BlockSettingList)
                    {
                        if (PDFModelCommon.DtBlockType.Date == block.BlockType)
                        {
                            block.Text = io_dateStampSettings.DateData.GetDateString();
                        }
                    }
                }
                result = true;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }
            return result;
        }

        /// <summary>
        /// テキスト印影データの反映処理
        /// </summary>
        /// <param name="i_isFixedTime">固定されているかどうか</param>
        /// <param name="io_dateStampSettings">テキスト注釈、テキスト印影注釈の書込み設定</param>
        /// <returns>変換結果</returns>
        internal static bool ReflectStampDateText(
            bool i_isFixedTime,
            DateTime i_setDate,
            FileControl.AnnotationSettings.CDtStampAnnotationSettings io_dateStampSettings)
        {
            // Refreshes the date and the date block text using the format, culture and calendar
            // already held in the settings, without clearing cached culture data. Null settings
            // raise ArgumentNullException, which is logged before it is thrown.
            bool result = false;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_isFixedTime,
                    i_setDate,
                    io_dateStampSettings);
                if (null == io_dateStampSettings)
                {
                    ArgumentNullException e = new ArgumentNullException("io_dateStampSettings");
                    CDtDefines.LOGGER.LogError("{0}", e.Message);
                    throw e;
                }

                DateTime setDate = i_setDate;
                // As in the other overloads, a non-fixed stamp takes the current time and
                // i_setDate only counts when the time is fixed.
                if (!i_isFixedTime)
                {
                    setDate = DateTime.Now;
                }
                // The inner try guards reading the calendar and building date strings; if any of
                // it throws, the catch below rebuilds the date data with the current culture's
                // short date pattern.
                try
                {
                    io_dateStampSettings.DateData.IsFixedTime = i_isFixedTime;
                    io_dateStampSettings.DateData.Date = setDate;
                    io_dateStampSettings.DateData.Time = setDate;
                    io_dateStampSettings.DateData.MaxDateTime = setDate;
                    io_dateStampSettings.DateData.MinDateTime = setDate;
                    io_dateStampSettings.DateData.MaxCalendarSupportedDateTime = io_dateStampSettings.DateData.Calendar.MaxSupportedDateTime;
                    io_dateStampSettings.DateData.MinCalendarSupportedDateTime = io_dateStampSettings.DateData.Calendar.MinSupportedDateTime;

                    if (PDFModelCommon.AnnotationTypes.DateStamp == io_dateStampSettings.AnnotationType)
                    {
                        if (0 < io_dateStampSettings.BlockSettingList.Count)
                        {
                            io_dateStampSettings.BlockSettingList[0].Text = io_dateStampSettings.DateData.GetDateString();
                        }
                    }
                    else if (PDFModelCommon.AnnotationTypes.HorizontalTextStampV410 == io_dateStampSettings.AnnotationType ||
                        PDFModelCommon.AnnotationTypes.VerticalTextStampV410 == io_dateStampSettings.AnnotationType)
                    {
                        foreach (AnnotationSettings.CDtStampBlockSetting block in io_dateStampSettings.BlockSettingList)
                        {
                            if (PDFModelCommon.DtBlockType.Date == block.BlockType)
                            {
                                // Only blocks in use are refreshed here; IsUse is compared with
                                // true, so a null value counts as not in use.
                                if (true == block.IsUse)
                                {
                                    block.Text = io_dateStampSettings.DateData.GetDateString();
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Falls back to the pattern overload with isFixedTime false, which replaces
                    // setDate with the current time and clears cached culture data; its result is
                    // not used. Example: under a culture whose short date pattern is "yyyy/MM/dd",
                    // date blocks end up in that form. An exception thrown by the fallback itself
                    // passes through the finally block to the caller.
                    ReflectStampDateText(
                        CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern,
                        false,
                        setDate,
                        io_dateStampSettings);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name,
                    "Return = {0}",
                    result);
            }
            return result;
        }

        /// <summary>
        /// テキスト印影データのフォント名設定
        /// </summary>
        /// <param name="io_replaceTextStampAnnotationSettings">注釈設定</param>
        internal static void ReflectTextStampDefaultFontName(FileControl.AnnotationSettings.CDtTextStampAnnotationSettings io_replaceTextStampAnnotationSettings)
        {
            // Fills in a default font name for used blocks that have none, chosen from application
            // resources by annotation type and stamp style. Only four combinations have a default:
            // horizontal Date and SimpleDate, vertical Date and Name; every other combination
            // leaves the blocks unchanged.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + "." + CIwLogger.GetMethodName("ReflectTextStampDefaultFontName"),
                    "Argument1 = {0}",
                    io_replaceTextStampAnnotationSettings);

                string font = null;
                if (PDFModelCommon.AnnotationTypes.HorizontalTextStampV410 == io_replaceTextStampAnnotationSettings.AnnotationType)
                {
                    if (PDFModelCommon.DtStampStyles.Date == io_replaceTextStampAnnotationSettings.StampType)
                    {
                        // FindResource throws when the key is missing; the as cast yields null
                        // when the resource is not a string, and a null font skips the loop below.
                        font = Application.Current.FindResource("GL_ANO_1003_0003") as string;
                    }
                    else if (PDFModelCommon.DtStampStyles.SimpleDate == io_replaceTextStampAnnotationSettings.StampType)
                    {
                        font = Application.Current.FindResource("GL_ANO_1003_0006") as string;
                    }
                }
                else if (PDFModelCommon.AnnotationTypes.VerticalTextStampV410 == io_replaceTextStampAnnotationSettings.AnnotationType)
                {
                    if (PDFModelCommon.DtStampStyles.Date == io_replaceTextStampAnnotationSettings.StampType)
                    {
                        // The "@" prefix selects the vertical-writing variant of a font under
                        // Windows font naming, which fits the vertical annotation type.
                        font = "@" + Application.Current.FindResource("GL_ANO_1003_0011");
                    }
                    else if (PDFModelCommon.DtStampStyles.Name == io_replaceTextStampAnnotationSettings.StampType)
                    {
                        font = "@" + Application.Current.FindResource("GL_ANO_1003_0008");
                    }
                }

                if (!string.IsNullOrEmpty(font))
                {
                    foreach (FileControl.AnnotationSettings.CDtStampBlockSetting block
                        in io_replaceTextStampAnnotationSettings.BlockSettingList)
                    {
                        // Names already set are kept; only blocks in use whose FontName is null or
                        // empty receive the default.
                        if (true == block.IsUse &&
                            true == string.IsNullOrEmpty(block.TextProperty.FontName))
                        {
                            block.TextProperty.FontName = font;
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + "." + CIwLogger.GetMethodName("ReflectTextStampDefaultFontName"),
                    "Result1 = {0}",
                    io_replaceTextStampAnnotationSettings);
            }
        }
        
        /// <summary>
        /// 印影データ取得処理 
        /// </summary>
        /// <param name="i_stampControl">応用制御ハンドル</param>
        /// <param name="i_baseStampDataID">ベース印影データID</param>
        /// <param name="i_getLastValue">最終値取得フラグ</param>
        /// <returns>印影データ</returns>
        /// <remarks>戻り値の印影イメージは3つのパターンが得られます。
        /// 1.Item1が取得対象印影イメージ、Item2が取得対象最終印影イメージの場合 … 最終値取得フラグがTRUEの場合のみ発生
        /// 2.Item1が取得対象印影イメージ、Item2がnullの場合 … 最終値取得フラグがFALSEの場合のみ発生
        /// 3.Item1がnull、Item2がnullの場合 … 指定された印影はControlToolで管理されていないので上記２つを満たすことはない。
        /// </remarks>
        internal static Tuple<FileControl.CDtStampData, FileControl.CDtStampImpressionData> GetStampData(
            FileControl.IDtStampControl i_stampControl,
            string i_baseStampDataID,
            bool i_getLastValue)
        {
            // Scans every entry the stamp control yields and returns a tuple of the base record
            // whose StampID equals i_baseStampDataID and, when i_getLastValue is true, the newest
            // non-placement impression whose BaseID equals it. With i_getLastValue false the scan
            // stops at the first match and Item2 is null. Either item may be null when nothing
            // matches; the tuple itself is created whenever the scan finishes without an
            // exception.
            Tuple<FileControl.CDtStampData, FileControl.CDtStampImpressionData> data = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + ".GetStampData",
                    "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}",
                    i_stampControl,
                    i_baseStampDataID,
                    i_getLastValue);

                FileControl.CDtStampData baseData = null;
                FileControl.CDtStampImpressionData impressionData = null;

                // FindStampData starts the enumeration that NextStampData walks, and the same flag
                // is passed to it; NextStampData returning null ends the loop.
                i_stampControl.FindStampData(i_getLastValue);
                for (FileControl.CDtStampData stampData = i_stampControl.NextStampData(); null != stampData; stampData = i_stampControl.NextStampData())
                {
                    if (null != stampData)
                    {
                        // An entry matching the ID is taken as the base; when the scan continues,
                        // a later entry with the same ID replaces an earlier one.
                        if (stampData.StampID.Equals(i_baseStampDataID))
                        {
                            baseData = stampData;
                            if (!i_getLastValue)
                            {
                                break;
                            }
                        }
                        else
                        {
                            // Impressions are matched by BaseID, not by their own StampID, and
                            // placement impressions are skipped. An entry whose StampID equals the
                            // ID goes to the branch above and is never considered here.
                            if (i_getLastValue)
                            {
                                FileControl.CDtStampImpressionData impData = stampData as FileControl.CDtStampImpressionData;
                                if (null != impData &&
                                    impData.BaseID.Equals(i_baseStampDataID) &&
                                    !impData.IsPlacement)
                                {
                                    // The strict comparison keeps the first of equal dates.
                                    // Example: impressions dated 10:00 and 11:00 give the 11:00
                                    // one; two dated 11:00 give the one yielded first.
                                    if (null == impressionData ||
                                        impressionData.ImpressionDate < impData.ImpressionDate)
                                    {
                                        impressionData = impData;
                                    }
                                }
                            }
                        }
                    }
                }
                data = Tuple.Create<FileControl.CDtStampData, FileControl.CDtStampImpressionData>(baseData, impressionData);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + ".GetStampData",
                    "Return = {0}",
                    data);
            }
            return data;
        }
        
        /// <summary>
        /// 画像印影データ作成処理
        /// </summary>
        /// <param name="i_annotationSettings">アノテーション属性設定</param>
        /// <param name="i_temporaryPath">印影データ保存フォルダパス</param>
        /// <returns>印影データ</returns>
        internal static FileControl.CDtStampData SaveToImageStampData(
            FileControl.AnnotationSettings.CDtAbstractAnnotationSettings i_annotationSettings,
            string i_temporaryPath)
        {
            // Stores the current image settings as the stamp's last-used values. Non-image
            // settings, or a StampID that no base entry matches, give null and leave the store
            // unchanged. The record written is the base itself when it already is an impression,
            // else the newest non-placement impression of the base, else a new non-placement
            // impression made from the base.
            FileControl.CDtStampData stampData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + ".SaveToImageStampData",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_annotationSettings,
                    i_temporaryPath);

                FileControl.AnnotationSettings.CDtImageAnnotationSettings imageSettings =
                    i_annotationSettings as FileControl.AnnotationSettings.CDtImageAnnotationSettings;
                if (null != imageSettings)
                {
                    FileControl.IDtStampControl stampControl = new FileControl.CDtStampControl();
                    stampControl.Initialize(i_temporaryPath);

                    Tuple<FileControl.CDtStampData, FileControl.CDtStampImpressionData> dataTuple = 
                        GetStampData(stampControl, imageSettings.StampID, true);

                    if (null != dataTuple.Item1)
                    {
                        FileControl.CDtStampImpressionData tmpImpressionData = dataTuple.Item2;
                        // When the base entry is itself an impression, it is updated in place
                        // instead of any impression found by BaseID.
                        if (dataTuple.Item1.Stamp == FileControl.Stamps.Impression)
                        {
                            tmpImpressionData = dataTuple.Item1 as FileControl.CDtStampImpressionData;
                        }

                        // A new non-placement impression is built from the base entry and
                        // registered as an Impression, so later GetStampData calls with
                        // getLastValue true can find it by its BaseID.
                        if(null == tmpImpressionData)
                        {
                            tmpImpressionData = new FileControl.CDtStampImpressionData(
                                dataTuple.Item1,
                                FileControl.CDtStampImpressionData.IMPRESSION_NON_PLACEMENT);
                            stampControl.RegisterStampData(tmpImpressionData, FileControl.Stamps.Impression);
                        }

                        // The image path always comes from the base entry, while opacity and
                        // preview size come from the settings.
                        tmpImpressionData.Opacity = imageSettings.ColorOpacity;
                        tmpImpressionData.ImageSource = dataTuple.Item1.ImageSource;
                        tmpImpressionData.Width = imageSettings.PreviewSize.Width;
                        tmpImpressionData.Height = imageSettings.PreviewSize.Height;
                        // The newest ImpressionDate makes this record the one GetStampData picks
                        // on the next read with last values.
                        tmpImpressionData.ImpressionDate = DateTime.Now;

                        // ReplaceStampData is called for found and newly registered records alike,
                        // after all fields are set.
                        stampControl.ReplaceStampData(tmpImpressionData);
                        stampData = tmpImpressionData;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + ".SaveToImageStampData",
                    "Return = {0}",
                    stampData);
            }
            return stampData;
        }

        /// <summary>
        /// テキスト印影データ作成処理
        /// </summary>
        /// <param name="i_annotationSettings">アノテーション属性設定</param>
        /// <param name="i_temporaryPath">印影データ保存フォルダパス</param>
        /// <returns>印影データ</returns>
        internal static FileControl.CDtStampData SaveToTextStampData(
            FileControl.AnnotationSettings.CDtAbstractAnnotationSettings i_annotationSettings,
            string i_temporaryPath)
        {

            // Text counterpart of SaveToImageStampData: picks or creates the same kind of
            // non-placement impression, then copies opacity, frame color, padding, box size, round
            // ratio, style, blocks, box shape and a clone of the date settings from the text
            // settings. Non-text settings or a StampID without a base entry give null and leave
            // the store unchanged.
            FileControl.CDtStampData stampData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + ".SaveToTextStampData",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_annotationSettings,
                    i_temporaryPath);

                FileControl.AnnotationSettings.CDtTextStampAnnotationSettings textSettings =
                    i_annotationSettings as FileControl.AnnotationSettings.CDtTextStampAnnotationSettings;
                if (null != textSettings)
                {
                    FileControl.IDtStampControl stampControl = new FileControl.CDtStampControl();
                    stampControl.Initialize(i_temporaryPath);

                    Tuple<FileControl.CDtStampData, FileControl.CDtStampImpressionData> dataTuple = 
                        GetStampData(stampControl, textSettings.StampID, true);

                    if (null != dataTuple.Item1)
                    {
                        FileControl.CDtStampImpressionData tmpImpressionData = dataTuple.Item2;
                        if (dataTuple.Item1.Stamp == FileControl.Stamps.Impression)
                        {
                            tmpImpressionData = dataTuple.Item1 as FileControl.CDtStampImpressionData;
                        }

                        if (null == tmpImpressionData)
                        {
                            tmpImpressionData = new FileControl.CDtStampImpressionData(
                                dataTuple.Item1,
                                FileControl.CDtStampImpressionData.IMPRESSION_NON_PLACEMENT);
                            stampControl.RegisterStampData(tmpImpressionData, FileControl.Stamps.Impression);
                        }

                        tmpImpressionData.Opacity = textSettings.ColorOpacity;
                        tmpImpressionData.StampShapeData.Background = textSettings.ShapeSettings.LineColor;
                        tmpImpressionData.StampShapeData.PaddingTopBottom = textSettings.PaddingTopBottom;
                        tmpImpressionData.StampShapeData.PaddingLeftRight = textSettings.PaddingLeftRight;
                        tmpImpressionData.StampShapeData.BoxWidth = textSettings.BoxSize.Width;
                        tmpImpressionData.StampShapeData.BoxHeight = textSettings.BoxSize.Height;
                        tmpImpressionData.StampShapeData.RoundRatio = textSettings.RoundRatio;
                        // Example: SimpleDate becomes DateSealStamp, Image becomes ImageStamp;
                        // Date, None and any unlisted style become DateStamp.
                        tmpImpressionData.StampType = convertStampTypes(textSettings.StampType);

                        // The block list is rebuilt from scratch, so a block removed from the
                        // settings does not survive in the stored record.
                        tmpImpressionData.StampBlockData.Clear();
                        for (int i = 0; i < textSettings.BlockSettingList.Count; i++)
                        {
                            tmpImpressionData.StampBlockData.Add(convertStampBlockSettingToStampBlockData(textSettings.BlockSettingList[i]));
                        }

                        // Mirror of the mapping in ReflectTextStampDataToSettings; any unlisted
                        // box type is stored as RoundSquare.
                        switch (textSettings.StampBoxType)
                        {
                        case PDFModelCommon.StampBoxTypes.Square:
                            tmpImpressionData.StampShapeData.Box = FileControl.StampBoxes.Square;
                            break;
                        case PDFModelCommon.StampBoxTypes.Oval:
                            tmpImpressionData.StampShapeData.Box = FileControl.StampBoxes.Oval;
                            break;
                        case PDFModelCommon.StampBoxTypes.Round:
                            tmpImpressionData.StampShapeData.Box = FileControl.StampBoxes.Round;
                            break;
                        case PDFModelCommon.StampBoxTypes.None:
                            tmpImpressionData.StampShapeData.Box = FileControl.StampBoxes.None;
                            break;
                        default:
                            tmpImpressionData.StampShapeData.Box = FileControl.StampBoxes.RoundSquare;
                            break;
                        }
                        tmpImpressionData.DateData = textSettings.DateData.Clone();
                        // As in the image path, the current time marks this record as the newest
                        // for the next read with last values.
                        tmpImpressionData.ImpressionDate = DateTime.Now;

                        stampControl.ReplaceStampData(tmpImpressionData);
                        stampData = tmpImpressionData;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + ".SaveToTextStampData",
                    "Return = {0}",
                    stampData);
            }
            return stampData;
        }

        /// <summary>
        /// 印影データの削除処理
        /// </summary>
        /// <param name="i_stampID">印影ID</param>
        /// <param name="i_temporaryPath">印影データ保存フォルダパス</param>
        /// <returns>管理している印影データ</returns>
        internal static FileControl.CDtStampData RemoveStampData(string i_stampID, string i_temporaryPath)
        {
            // Unregisters every non-placement impression derived from the given stamp ID and
            // returns the first non-impression entry with that ID, or null if there is none. The
            // base entry itself and placement impressions stay registered.
            FileControl.CDtStampData stampData = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    TYPE_NAME + ".RemoveStampData",
                    "Argument1 = {0} : Argument2 = {1}",
                    i_stampID,
                    i_temporaryPath);

                IList<FileControl.CDtStampImpressionData> removeDataList = new List<FileControl.CDtStampImpressionData>();

                FileControl.IDtStampControl stampControl = new FileControl.CDtStampControl();
                stampControl.Initialize(i_temporaryPath);

                // Same flag that GetStampData passes when last values are requested.
                stampControl.FindStampData(true);
                FileControl.CDtStampData stamp = stampControl.NextStampData();
                while (null != stamp)
                {
                    // Impressions are matched by BaseID and are never returned; only a
                    // non-impression entry can become the return value, and the null check keeps
                    // the first match.
                    FileControl.CDtStampImpressionData impStamp = stamp as FileControl.CDtStampImpressionData;
                    if (null != impStamp)
                    {
                        //非配置印影のみを削除対象とする
                        if (impStamp.BaseID.Equals(i_stampID) &&
                            !impStamp.IsPlacement)
                        {
                            removeDataList.Add(impStamp);
                        }
                    }
                    else
                    {
                        if (null == stampData &&
                            stamp.StampID.Equals(i_stampID))
                        {
                            stampData = stamp;
                        }
                    }
                    stamp = stampControl.NextStampData();
                }

                // Removal runs only after the scan has finished, so the store is not changed while
                // NextStampData is still walking it.
                foreach (FileControl.CDtStampImpressionData data in removeDataList)
                {
                    stampControl.UnRegisterStampData(data);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    TYPE_NAME + ".RemoveStampData",
                    "Return = {0}",
                    stampData);
            }
            return stampData;
        }

        /// <summary>
        /// テキスト配置の変換
        /// </summary>
        /// <param name="i_alignType">変換値</param>
        /// <returns></returns>
        private static PDFModelCommon.DtTextStampAlignment convertTextStampAlignment(FileControl.DtStampAlignType i_alignType)
        {
            // Maps the stored alignment to the settings alignment one to one for the five named
            // values; anything else becomes None. convertStampAlignType maps None back to Left, so
            // None does not survive a save and reload.
            PDFModelCommon.DtTextStampAlignment result = PDFModelCommon.DtTextStampAlignment.None;
            switch (i_alignType)
            {
            case FileControl.DtStampAlignType.Left:
                result = PDFModelCommon.DtTextStampAlignment.Left;
                break;
            case FileControl.DtStampAlignType.Center:
                result = PDFModelCommon.DtTextStampAlignment.Center;
                break;
            case FileControl.DtStampAlignType.Right:
                result = PDFModelCommon.DtTextStampAlignment.Right;
                break;
            case FileControl.DtStampAlignType.Bottom:
                result = PDFModelCommon.DtTextStampAlignment.Bottom;
                break;
            case FileControl.DtStampAlignType.Top:
                result = PDFModelCommon.DtTextStampAlignment.Top;
                break;
            default:
                result = PDFModelCommon.DtTextStampAlignment.None;
                break;
            }
            return result;
        }

        /// <summary>
        /// ブロックタイプ変換
        /// </summary>
        /// <param name="i_blockType">変換値</param>
        /// <returns></returns>
        private static PDFModelCommon.DtBlockType convertBlockType(FileControl.DtStampBlockType i_blockType)
        {
            // Stored TextBlock corresponds to Normal and RectangleBlock to Date;
            // convertStampBlockType is the exact inverse for these two, and everything else maps
            // to None both ways.
            PDFModelCommon.DtBlockType result = PDFModelCommon.DtBlockType.None;
            switch (i_blockType)
            {
            case FileControl.DtStampBlockType.TextBlock:
                result = PDFModelCommon.DtBlockType.Normal;
                break;
            case FileControl.DtStampBlockType.RectangleBlock:
                result = PDFModelCommon.DtBlockType.Date;
                break;
            case FileControl.DtStampBlockType.None:
            default:
                result = PDFModelCommon.DtBlockType.None;
                break;
            }
            return result;
        }

        /// <summary>
        /// スタンプスタイル変換
        /// </summary>
        /// <param name="i_stampTypes">変換値</param>
        /// <returns></returns>
        private static PDFModelCommon.DtStampStyles convertStampStyles(FileControl.StampTypes i_stampTypes)
        {
            // Five stored types have a matching style; anything else becomes None.
            PDFModelCommon.DtStampStyles result = PDFModelCommon.DtStampStyles.None;
            switch (i_stampTypes)
            {
            case FileControl.StampTypes.DateSealStamp:
                result = PDFModelCommon.DtStampStyles.SimpleDate;
                break;
            case FileControl.StampTypes.TextStamp:
                result = PDFModelCommon.DtStampStyles.Text;
                break;
            case FileControl.StampTypes.NameSealStamp:
                result = PDFModelCommon.DtStampStyles.Name;
                break;
            case FileControl.StampTypes.DateStamp:
                result = PDFModelCommon.DtStampStyles.Date;
                break;
            case FileControl.StampTypes.ImageStamp:
                result = PDFModelCommon.DtStampStyles.Image;
                break;
            default:
                result = PDFModelCommon.DtStampStyles.None;
                break;
            }
            return result;
        }

        /// <summary>
        /// テキスト印影データブロック変換
        /// </summary>
        /// <param name="i_stampBlockData">変換元印影ブロックデータ</param>
        /// <returns>変換後テキスト印影データブロック</returns>
        private static AnnotationSettings.CDtStampBlockSetting convertStampBlockDataToStampBlockSetting(
            FileControl.CDtStampBlockData i_stampBlockData,
            bool i_isOneBlockStamp)
        {
            // Only IsUse is copied in every case. Type, text, alignment, line spacing and font
            // properties are filled when the block is in use or i_isOneBlockStamp is true; the
            // non-short-circuit | gives the same result as || here because both operands are plain
            // values. Otherwise those fields keep whatever a new CDtStampBlockSetting starts with.
            AnnotationSettings.CDtStampBlockSetting result = new AnnotationSettings.CDtStampBlockSetting();
            result.IsUse = i_stampBlockData.IsUse;
            if(i_stampBlockData.IsUse | i_isOneBlockStamp)
            {
                result.BlockType = convertBlockType(i_stampBlockData.BlockType);
                result.Text = i_stampBlockData.Text;
                result.TextAlignment = convertTextStampAlignment(i_stampBlockData.Align);

                result.LineSpacing = i_stampBlockData.FontData.LineSpacing;

                Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtTextPropertySettings textPropertySettings =
                    new Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtTextPropertySettings();
                // The stored font size is a string parsed with the invariant culture, matching the
                // invariant formatting in convertStampBlockSettingToStampBlockData. Example: 10.5
                // saved as "10.5" reads back as 10.5 even where the current culture uses a comma
                // as decimal separator.
                textPropertySettings.FontSize = Convert.ToDouble(i_stampBlockData.FontData.FontSize, CultureInfo.InvariantCulture);
                textPropertySettings.FontName = i_stampBlockData.FontData.Win32FontFamilyString;
                textPropertySettings.SetTextDecorationCollection(i_stampBlockData.FontData.TextDecorationCollection);
                textPropertySettings.FontWeight = i_stampBlockData.FontData.FontWeight;
                textPropertySettings.FontStyle = i_stampBlockData.FontData.FontStyle;
                // The as cast leaves FontColor null when the foreground is not a SolidColorBrush.
                textPropertySettings.FontColor = i_stampBlockData.FontData.Foreground as SolidColorBrush;

                result.TextProperty = textPropertySettings;
            }
            return result;
        }

        /// <summary>
        /// テキスト印影データブロック変換
        /// </summary>
        /// <param name="i_stampBlockSetting">変換元テキスト印影データブロック</param>
        /// <returns>変換後印影ブロックデータ</returns>
        private static FileControl.CDtStampBlockData convertStampBlockSettingToStampBlockData(
            AnnotationSettings.CDtStampBlockSetting i_stampBlockSetting)
        {
            // Builds a stored block from a settings block. Font data is built only when
            // TextProperty is set; otherwise FontData keeps whatever a new CDtStampBlockData has.
            // Decoration and font style are not copied as values but rebuilt from the
            // IsStrikethrough, IsUnderline, IsBold and IsItalic flags.
            FileControl.CDtStampBlockData result = new FileControl.CDtStampBlockData();
            result.Align = convertStampAlignType(i_stampBlockSetting.TextAlignment);

            if (null != i_stampBlockSetting.TextProperty)
            {
                FileControl.CDtStampFontData textFontData = new FileControl.CDtStampFontData();
                Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.CDtTextPropertySettings textSetting = i_stampBlockSetting.TextProperty;
                textFontData.Foreground = textSetting.FontColor;
                textFontData.FontSize = textSetting.FontSize.ToString(CultureInfo.InvariantCulture);
                textFontData.FontFamily = textSetting.FontFamily;
                textFontData.Win32FontFamilyString = textSetting.FontName;
                textFontData.StampTextDecoration = convertStampTextDecorations(textSetting.IsStrikethrough, textSetting.IsUnderline);
                textFontData.StampFontStyle = convertStampFontStyle(textSetting.IsBold, textSetting.IsItalic);

                result.FontData = textFontData;
                // Line spacing is stored through FontData, so it is only written when a
                // TextProperty exists.
                result.FontData.LineSpacing = i_stampBlockSetting.LineSpacing;
            }
            result.BlockType = convertStampBlockType(i_stampBlockSetting.BlockType);
            // A null IsUse is stored as false.
            result.IsUse = i_stampBlockSetting.IsUse == null ? false : (bool)i_stampBlockSetting.IsUse;
            result.Text = i_stampBlockSetting.Text;

            return result;
        }

        /// <summary>
        /// 書式方向変換
        /// </summary>
        /// <param name="i_textStampAlignment">変換値</param>
        /// <returns></returns>
        private static FileControl.DtStampAlignType convertStampAlignType(PDFModelCommon.DtTextStampAlignment i_textStampAlignment)
        {
            // Inverse of convertTextStampAlignment for the five named values; None and unlisted
            // values become Left.
            FileControl.DtStampAlignType result = FileControl.DtStampAlignType.Left;
            switch (i_textStampAlignment)
            {
            case PDFModelCommon.DtTextStampAlignment.Left:
                result = FileControl.DtStampAlignType.Left;
                break;
            case PDFModelCommon.DtTextStampAlignment.Center:
                result = FileControl.DtStampAlignType.Center;
                break;
            case PDFModelCommon.DtTextStampAlignment.Right:
                result = FileControl.DtStampAlignType.Right;
                break;
            case PDFModelCommon.DtTextStampAlignment.Bottom:
                result = FileControl.DtStampAlignType.Bottom;
                break;
            case PDFModelCommon.DtTextStampAlignment.Top:
                result = FileControl.DtStampAlignType.Top;
                break;
            case PDFModelCommon.DtTextStampAlignment.None:
            default:
                result = FileControl.DtStampAlignType.Left;
                break;
            }
            return result;
        }

        /// <summary>
        /// ブロックタイプ変換
        /// </summary>
        /// <param name="i_blockType">変換値</param>
        /// <returns></returns>
        private static FileControl.DtStampBlockType convertStampBlockType(PDFModelCommon.DtBlockType i_blockType)
        {
            // Normal becomes TextBlock and Date becomes RectangleBlock; None and unlisted values
            // become None.
            FileControl.DtStampBlockType result = FileControl.DtStampBlockType.None;
            switch (i_blockType)
            {
            case PDFModelCommon.DtBlockType.Normal:
                result = FileControl.DtStampBlockType.TextBlock;
                break;
            case PDFModelCommon.DtBlockType.Date:
                result = FileControl.DtStampBlockType.RectangleBlock;
                break;
            case PDFModelCommon.DtBlockType.None:
            default:
                result = FileControl.DtStampBlockType.None;
                break;
            }
            return result;
        }

        /// <summary>
        /// 印影文字修飾変換
        /// </summary>
        /// <param name="i_isStrikethrough">中線があるか</param>
        /// <param name="i_isUnderline">下線があるか</param>
        /// <returns>印影文字修飾</returns>
        private static FileControl.StampTextDecorations convertStampTextDecorations(bool i_isStrikethrough, bool i_isUnderline)
        {
            // Combines the two flags into one of four values: both set gives
            // StrikethroughAndUnderline, either alone gives its own value, neither gives None.
            FileControl.StampTextDecorations result = FileControl.StampTextDecorations.None;
            if (i_isStrikethrough && i_isUnderline)
            {
                result = FileControl.StampTextDecorations.StrikethroughAndUnderline;
            }
            else if (i_isStrikethrough && !i_isUnderline)
            {
                result = FileControl.StampTextDecorations.Strikethrough;
            }
            else if (!i_isStrikethrough && i_isUnderline)
            {
                result = FileControl.StampTextDecorations.Underline;
            }
            else
            {
                result = FileControl.StampTextDecorations.None;
            }
            return result;
        }

        /// <summary>
        /// 印影文字スタイル
        /// </summary>
        /// <param name="i_isBold">太文字</param>
        /// <param name="i_isItalic">イタリック文字</param>
        /// <returns>印影文字スタイル</returns>
        private static FileControl.StampFontStyles convertStampFontStyle(bool i_isBold, bool i_isItalic)
        {
            // Same scheme for font style: bold and italic together give BoldItalic, either alone
            // gives its own value, neither gives Normal.
            FileControl.StampFontStyles result = FileControl.StampFontStyles.Normal;
            if (i_isItalic && i_isBold)
            {
                result = FileControl.StampFontStyles.BoldItalic;
            }
            else if (i_isItalic && !i_isBold)
            {
                result = FileControl.StampFontStyles.Italic;
            }
            else if (!i_isItalic && i_isBold)
            {
                result = FileControl.StampFontStyles.Bold;
            }
            else
            {
                result = FileControl.StampFontStyles.Normal;
            }
            return result;
        }

        /// <summary>
        /// 書込み用印影スタイル変換
        /// </summary>
        /// <param name="i_stampStyles">印影スタイル</param>
        /// <returns>書込み用印影スタイル</returns>
        private static FileControl.StampTypes convertStampTypes(Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.DtStampStyles i_stampStyles)
        {
            // Inverse of convertStampStyles, except that None and unlisted styles become
            // DateStamp. Example: a record whose type was unlisted reads back as None, is saved as
            // DateStamp, and then reads back as Date.
            FileControl.StampTypes result = FileControl.StampTypes.DateStamp;
            switch (i_stampStyles)
            {
            case PDFModelCommon.DtStampStyles.SimpleDate:
                result = FileControl.StampTypes.DateSealStamp;
                break;
            case PDFModelCommon.DtStampStyles.Text:
                result = FileControl.StampTypes.TextStamp;
                break;
            case PDFModelCommon.DtStampStyles.Name:
                result = FileControl.StampTypes.NameSealStamp;
                break;
            case PDFModelCommon.DtStampStyles.Image:
                result = FileControl.StampTypes.ImageStamp;
                break;
            case PDFModelCommon.DtStampStyles.Date:
            default:
                result = FileControl.StampTypes.DateStamp;
                break;
            }
            return result;
        }
    }
}
