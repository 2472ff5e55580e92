/*
 * Folds the settings of several selected annotations into one settings object: values shared by
 * every item keep their value, and values that differ become an indeterminate marker such as
 * MultiSelected, NaN, null, -1, 0, false or an empty string. Each Merge…SettingsList method uses
 * the first list element itself as the accumulator and prepares its text properties with
 * GetMultiSelectableClone. It then passes every later element, together with that accumulator, to
 * shared helpers that write the merged values into their second argument. Brushes go through
 * mergeSolidColorBrush, text formats through MergeTextPropertySettings, and text stamps add a
 * block-by-block merge that can append unused blocks to either list. IsMergedTextPropertySettings
 * and GetMergedBlockSetting read merged results back, and AdjustPreviewSettings and
 * UnsetPreviewSettings fill and clear the preview fields of a settings object from a view model.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Reflection;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// アノテーション設定のマージ処理クラス
    /// </summary>
    internal static class CDtAnnotationSettingsMerger
    {
        /// <summary>
        /// Prefix joined with a method name for the start, end and error log entries; it is a fixed
        /// string, so it stays as written even if the class is renamed.
        /// </summary>
        private const string CLASS_NAME = "CDtAnnotationSettingsMerger";
        #region 内部プロパティ/メソッド

        #region 内部メソッド
        /// <summary>
        /// 全角形状設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtShapeAnnotationSettings MergeRectangleSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            // Holds the first list element once the loop starts; if the list is empty the loop
            // never runs and the method returns null.
            CDtShapeAnnotationSettings mergedShapeSetting = null;

            // The finally block logs the end together with whatever the accumulator holds at that
            // moment, so the end entry is also written when the null check or a cast throws.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeRectangleSettingsList", "Argument1 = {0}", i_settingsList);

                // A null list is logged as an error and thrown as ArgumentNullException; an empty
                // list is accepted and yields null.
                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Cast throws InvalidCastException at the first element that is not a
                // CDtShapeAnnotationSettings, after earlier elements have already been merged;
                // element order decides which object becomes the result.
                foreach (CDtShapeAnnotationSettings settings in i_settingsList.Cast<CDtShapeAnnotationSettings>())
                {
                    if (mergedShapeSetting == null)
                    {
                        // No copy is made: the first element object is the result, so the caller's
                        // first item is changed by every later merge and is the same instance that
                        // is returned.
                        mergedShapeSetting = settings;
                        // Its popup text properties are swapped for the GetMultiSelectableClone
                        // result before any merge, so MergeTextPropertySettings later writes its
                        // markers into that object.
                        mergedShapeSetting.PopupTextProperty = settings.PopupTextProperty.GetMultiSelectableClone();
                    }
                    else
                    {
                        // アノテーション共通設定のマージ
                        mergeAbstractAnnotationSettings(settings, mergedShapeSetting);

                        #region // ポップアップテキスト項目のマージ処理
                        // テキスト書式設定
                        MergeTextPropertySettings(settings.PopupTextProperty, mergedShapeSetting.PopupTextProperty);

                        // 文字列の水平方向の配置
                        mergedShapeSetting.PopupTextAlignment = MergeTextAlignment(settings.PopupTextAlignment, mergedShapeSetting.PopupTextAlignment);

                        // 文字列の上下幅
                        mergedShapeSetting.PopupTextLineHeight = MergeLineHeight(settings.PopupTextLineHeight, mergedShapeSetting.PopupTextLineHeight);
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeRectangleSettingsList", "Return = {0}", mergedShapeSetting);
            }
            return mergedShapeSetting;
        }

        /// <summary>
        /// 円形状設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtShapeAnnotationSettings MergeEllipseSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            // Same fold as MergeRectangleSettingsList: the first element is the accumulator and is
            // returned, and later elements reduce differing common and popup values to markers.
            CDtShapeAnnotationSettings mergedShapeSetting = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeEllipseSettingsList", "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Example: for two ellipses with popup line heights 1.2 and 1.5, the result's
                // PopupTextLineHeight becomes NaN, while an alignment both share is kept.
                foreach (CDtShapeAnnotationSettings settings in i_settingsList.Cast<CDtShapeAnnotationSettings>())
                {
                    if (mergedShapeSetting == null)
                    {
                        mergedShapeSetting = settings;
                        mergedShapeSetting.PopupTextProperty = settings.PopupTextProperty.GetMultiSelectableClone();
                    }
                    else
                    {
                        // アノテーション共通設定のマージ
                        mergeAbstractAnnotationSettings(settings, mergedShapeSetting);

                        #region // ポップアップテキスト項目のマージ処理
                        // テキスト書式設定
                        MergeTextPropertySettings(settings.PopupTextProperty, mergedShapeSetting.PopupTextProperty);

                        // 文字列の水平方向の配置
                        mergedShapeSetting.PopupTextAlignment = MergeTextAlignment(settings.PopupTextAlignment, mergedShapeSetting.PopupTextAlignment);

                        // 文字列の上下幅
                        mergedShapeSetting.PopupTextLineHeight = MergeLineHeight(settings.PopupTextLineHeight, mergedShapeSetting.PopupTextLineHeight);
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeEllipseSettingsList", "Return = {0}", mergedShapeSetting);
            }
            return mergedShapeSetting;
        }

        /// <summary>
        /// ペン設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtShapeAnnotationSettings MergeInkSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            CDtShapeAnnotationSettings mergedShapeSetting = null;

            try
            {
                // MethodBase.GetCurrentMethod().Name evaluates to MergeInkSettingsList at run
                // time; the other merge methods spell their name as a literal, so only this tag
                // follows a rename of the method.
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Ink items are read as shape settings and merged exactly like rectangles,
                // including the shape line colour.
                foreach (CDtShapeAnnotationSettings settings in i_settingsList.Cast<CDtShapeAnnotationSettings>())
                {
                    if (mergedShapeSetting == null)
                    {
                        mergedShapeSetting = settings;
                        mergedShapeSetting.PopupTextProperty = settings.PopupTextProperty.GetMultiSelectableClone();
                    }
                    else
                    {
                        // アノテーション共通設定のマージ
                        mergeAbstractAnnotationSettings(settings, mergedShapeSetting);

                        #region // ポップアップテキスト項目のマージ処理
                        // テキスト書式設定
                        MergeTextPropertySettings(settings.PopupTextProperty, mergedShapeSetting.PopupTextProperty);

                        // 文字列の水平方向の配置
                        mergedShapeSetting.PopupTextAlignment = MergeTextAlignment(settings.PopupTextAlignment, mergedShapeSetting.PopupTextAlignment);

                        // 文字列の上下幅
                        mergedShapeSetting.PopupTextLineHeight = MergeLineHeight(settings.PopupTextLineHeight, mergedShapeSetting.PopupTextLineHeight);
                        #endregion
                    }
                }
            }
            finally
            {
                // The reflection lookup runs again here for the end entry, inside the finally
                // block.
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", mergedShapeSetting);
            }
            return mergedShapeSetting;
        }

        /// <summary>
        /// 直線設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtLineAnnotationSettings MergeLineSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            // The accumulator is typed as line settings so that the start and end markers can be
            // merged in addition to the popup fields.
            CDtLineAnnotationSettings mergedLineSetting = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeLineSettingsList", "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                foreach (CDtLineAnnotationSettings settings in i_settingsList.Cast<CDtLineAnnotationSettings>())
                {
                    if (mergedLineSetting == null)
                    {
                        mergedLineSetting = settings;
                        mergedLineSetting.PopupTextProperty = settings.PopupTextProperty.GetMultiSelectableClone();
                    }
                    else
                    {
                        // アノテーション共通設定のマージ
                        mergeAbstractAnnotationSettings(settings, mergedLineSetting);

                        #region // ポップアップテキスト項目のマージ処理
                        // テキスト書式設定
                        MergeTextPropertySettings(settings.PopupTextProperty, mergedLineSetting.PopupTextProperty);

                        // 文字列の水平方向の配置
                        mergedLineSetting.PopupTextAlignment = MergeTextAlignment(settings.PopupTextAlignment, mergedLineSetting.PopupTextAlignment);

                        // 文字列の上下幅
                        mergedLineSetting.PopupTextLineHeight = MergeLineHeight(settings.PopupTextLineHeight, mergedLineSetting.PopupTextLineHeight);
                        #endregion

                        #region // 直線終端書式
                        // Start and end markers are compared independently: two lines with the
                        // same start type but different end types keep the start type and get
                        // LineEndTypes.MultiSelected only for the end.
                        if (!object.Equals(settings.LineStartType, mergedLineSetting.LineStartType))
                        {
                            // Once set, the marker stays unless a later item itself carries
                            // LineEndTypes.MultiSelected, because any other value differs from it
                            // and sets it again.
                            mergedLineSetting.LineStartType = LineEndTypes.MultiSelected;
                        }

                        if (!object.Equals(settings.LineEndType, mergedLineSetting.LineEndType))
                        {
                            mergedLineSetting.LineEndType = LineEndTypes.MultiSelected;
                        }
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeLineSettingsList", "Return = {0}", mergedLineSetting);
            }
            return mergedLineSetting;
        }

        /// <summary>
        /// テキスト設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtTextAnnotationSettings MergeTextSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            CDtTextAnnotationSettings mergedTextSetting = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeTextSettingsList", "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Text annotations merge their main TextProperty, TextAlignment and TextLineHeight
                // rather than the popup fields used by the shape types.
                foreach (CDtTextAnnotationSettings settings in i_settingsList.Cast<CDtTextAnnotationSettings>())
                {
                    if (mergedTextSetting == null)
                    {
                        // IsEnabledFontName is read before the clone and written back after it, so
                        // the merged object starts with the first item's font-name state
                        // regardless of the value the clone carries.
                        bool isLastOriginalFontName = settings.TextProperty.IsEnabledFontName;
                        mergedTextSetting = settings;
                        mergedTextSetting.TextProperty = settings.TextProperty.GetMultiSelectableClone();
                        mergedTextSetting.TextProperty.IsEnabledFontName = isLastOriginalFontName;
                    }
                    else
                    {
                        // アノテーション共通設定のマージ( UI項目なし )
                        mergeAbstractAnnotationSettings(settings, mergedTextSetting);

                        #region // テキスト項目のマージ処理
                        // テキスト書式設定
                        MergeTextPropertySettings(settings.TextProperty, mergedTextSetting.TextProperty);

                        // 文字列の水平方向の配置
                        mergedTextSetting.TextAlignment = MergeTextAlignment(settings.TextAlignment, mergedTextSetting.TextAlignment);

                        // 文字列の上下幅
                        mergedTextSetting.TextLineHeight = MergeLineHeight(settings.TextLineHeight, mergedTextSetting.TextLineHeight);
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeTextSettingsList", "Return = {0}", mergedTextSetting);
            }
            return mergedTextSetting;
        }

        /// <summary>
        /// 日付印設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtStampAnnotationSettings MergeDateStampSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            CDtStampAnnotationSettings mergedDateStampSetting = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeDateStampSettingsList", "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Only the first stamp block (index 0) is merged for date stamps; further blocks
                // of the accumulator stay as the first item had them.
                foreach (CDtStampAnnotationSettings settings in i_settingsList.Cast<CDtStampAnnotationSettings>())
                {
                    if (mergedDateStampSetting == null)
                    {
                        mergedDateStampSetting = settings;
                        // With no blocks the clone step is skipped, and later items then merge
                        // only the common and date settings.
                        if ((0 < settings.BlockSettingList.Count) && (0 < mergedDateStampSetting.BlockSettingList.Count))
                        {
                            mergedDateStampSetting.BlockSettingList[0].TextProperty = settings.BlockSettingList[0].TextProperty.GetMultiSelectableClone();
                        }
                    }
                    else
                    {
                        // アノテーション共通設定のマージ( 図形項目なし )
                        mergeAbstractAnnotationSettings(settings, mergedDateStampSetting);

                        #region // 日付印項目のマージ処理
                        // 日付設定
                        mergeDatePropertySettings(settings.DateData, mergedDateStampSetting.DateData);

                        // Block 0 is merged only when both the incoming item and the accumulator
                        // have at least one block; otherwise block text and format are left
                        // unchanged for that item.
                        if ((0 < settings.BlockSettingList.Count) && (0 < mergedDateStampSetting.BlockSettingList.Count))
                        {
                            // テキスト書式設定
                            MergeTextPropertySettings(settings.BlockSettingList[0].TextProperty, mergedDateStampSetting.BlockSettingList[0].TextProperty);
                            // テキスト
                            if (!string.Equals(settings.BlockSettingList[0].Text, mergedDateStampSetting.BlockSettingList[0].Text))
                            {
                                // Differing block texts are blanked with string.Empty here,
                                // whereas MergeStampBlockSetting uses null for the same case.
                                mergedDateStampSetting.BlockSettingList[0].Text = string.Empty;
                            }
                        }
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeDateStampSettingsList", "Return = {0}", mergedDateStampSetting);
            }
            return mergedDateStampSetting;
        }

        /// <summary>
        /// テキスト印設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtTextStampAnnotationSettings MergeTextStampSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            CDtTextStampAnnotationSettings mergedTextStampSetting = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeTextStampSettingsList", "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Text stamps use mergeAbstractAnnotationSettingsOtherThanLineColor because the
                // frame line colour is merged inside mergeTextStampSettings, depending on the box
                // type.
                foreach (CDtTextStampAnnotationSettings settings in i_settingsList.Cast<CDtTextStampAnnotationSettings>())
                {
                    if (mergedTextStampSetting == null)
                    {
                        //初期設定は全部UIで項目が存在
                        mergedTextStampSetting = settings;
                        // Every block of the first item is prepared up front: its text properties
                        // are replaced by the GetMultiSelectableClone result, and IsUse is
                        // recomputed by isUseBlock from the stamp type and block content.
                        foreach (CDtStampBlockSetting blocksetting in mergedTextStampSetting.BlockSettingList)
                        {
                            blocksetting.TextProperty = blocksetting.TextProperty.GetMultiSelectableClone();
                            // This overwrites the stored IsUse for the first item only; later
                            // items keep their own IsUse values, which mergeTextStampSettings
                            // reads as they are.
                            blocksetting.IsUse = isUseBlock(settings.StampType, blocksetting);
                        }
                    }
                    else
                    {
                        // アノテーション共通設定のマージ
                        mergeAbstractAnnotationSettingsOtherThanLineColor(settings, mergedTextStampSetting);

                        // 日付印項目のマージ処理
                        // 日付設定
                        mergeDatePropertySettings(settings.DateData, mergedTextStampSetting.DateData);

                        //  テキスト印項目のマージ処理
                        mergeTextStampSettings(settings, mergedTextStampSetting);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeTextStampSettingsList", "Return = {0}", mergedTextStampSetting);
            }
            return mergedTextStampSetting;
        }

        /// <summary>
        /// 画像設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtImageAnnotationSettings MergeImageSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            CDtImageAnnotationSettings mergedImageSetting = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeImageSettingsList", "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Image items carry popup text like shapes; the image source and file are not
                // touched here, and AdjustPreviewSettings sets them from a view model.
                foreach (CDtImageAnnotationSettings settings in i_settingsList.Cast<CDtImageAnnotationSettings>())
                {
                    if (mergedImageSetting == null)
                    {
                        mergedImageSetting = settings;
                        mergedImageSetting.PopupTextProperty = settings.PopupTextProperty.GetMultiSelectableClone();
                    }
                    else
                    {
                        // アノテーション共通設定のマージ
                        mergeAbstractAnnotationSettings(settings, mergedImageSetting);

                        #region // ポップアップテキスト項目のマージ処理
                        // テキスト書式設定
                        MergeTextPropertySettings(settings.PopupTextProperty, mergedImageSetting.PopupTextProperty);

                        // 文字列の水平方向の配置
                        mergedImageSetting.PopupTextAlignment = MergeTextAlignment(settings.PopupTextAlignment, mergedImageSetting.PopupTextAlignment);

                        // 文字列の上下幅
                        mergedImageSetting.PopupTextLineHeight = MergeLineHeight(settings.PopupTextLineHeight, mergedImageSetting.PopupTextLineHeight);
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeImageSettingsList", "Return = {0}", mergedImageSetting);
            }
            return mergedImageSetting;
        }

        /// <summary>
        /// テキストメモ設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtTextMemoAnnotationSettings MergeTextMemoSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            CDtTextMemoAnnotationSettings mergedTextMemoSetting = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeTextMemoSettingsList", "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                foreach (CDtTextMemoAnnotationSettings settings in i_settingsList.Cast<CDtTextMemoAnnotationSettings>())
                {
                    if (mergedTextMemoSetting == null)
                    {
                        // Same font-name save and restore as in MergeTextSettingsList, applied to
                        // the memo's TextProperty.
                        bool isLastOriginalFontName = settings.TextProperty.IsEnabledFontName;
                        mergedTextMemoSetting = settings;
                        mergedTextMemoSetting.TextProperty = settings.TextProperty.GetMultiSelectableClone();
                        mergedTextMemoSetting.TextProperty.IsEnabledFontName = isLastOriginalFontName;
                    }
                    else
                    {
                        // アノテーション共通設定のマージ( UI項目なし )
                        mergeAbstractAnnotationSettings(settings, mergedTextMemoSetting);

                        #region // テキスト項目のマージ処理
                        // テキスト書式設定
                        MergeTextPropertySettings(settings.TextProperty, mergedTextMemoSetting.TextProperty);

                        // 文字列の水平方向の配置
                        mergedTextMemoSetting.TextAlignment = MergeTextAlignment(settings.TextAlignment, mergedTextMemoSetting.TextAlignment);

                        // 文字列の上下幅
                        mergedTextMemoSetting.TextLineHeight = MergeLineHeight(settings.TextLineHeight, mergedTextMemoSetting.TextLineHeight);
                        #endregion

                        #region // 直線終端書式
                        // Only the start marker is merged for memos; LineEndType is not compared,
                        // so the first item's value remains.
                        if (!object.Equals(settings.LineStartType, mergedTextMemoSetting.LineStartType))
                        {
                            mergedTextMemoSetting.LineStartType = LineEndTypes.MultiSelected;
                        }
                        #endregion

                        #region // 作成者
                        if (!string.Equals(settings.Author, mergedTextMemoSetting.Author))
                        {
                            // A differing author becomes an empty string, so a mixed selection
                            // shows no author.
                            mergedTextMemoSetting.Author = "";
                        }
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeTextMemoSettingsList", "Return = {0}", mergedTextMemoSetting);
            }
            return mergedTextMemoSetting;
        }

        /// <summary>
        /// 電子印鑑設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtSignatureAnnotationSettings MergeSignatureSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            CDtSignatureAnnotationSettings mergedSignatureSetting = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeSignatureSettingsList", "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                foreach (CDtSignatureAnnotationSettings settings in i_settingsList.Cast<CDtSignatureAnnotationSettings>())
                {
                    if (mergedSignatureSetting == null)
                    {
                        // Signatures have no text properties to prepare, so the first element is
                        // taken as it is.
                        mergedSignatureSetting = settings;
                    }
                    else
                    {
                        // アノテーション共通設定のマージ
                        mergeAbstractAnnotationSettings(settings, mergedSignatureSetting);

                        #region // 電子印鑑のマージ処理
                        // 設定オブジェクト
                        if (!object.Equals(settings.ESealData, mergedSignatureSetting.ESealData))
                        {
                            // ESealData is compared with object.Equals, which means reference
                            // equality unless its type overrides Equals; any mismatch clears it to
                            // null.
                            mergedSignatureSetting.ESealData = null;
                        }

                        // 印鑑イメージ情報
                        if (!string.Equals(settings.ESealDataImagePath, mergedSignatureSetting.ESealDataImagePath))
                        {
                            // An empty string, not null, marks differing image paths.
                            mergedSignatureSetting.ESealDataImagePath = "";
                        }

                        // 原本証明
                        if (!object.Equals(settings.IsWarrant, mergedSignatureSetting.IsWarrant))
                        {
                            // IsWarrant falls to false on a mismatch, so a mixed selection reads
                            // the same as one where every item is false.
                            mergedSignatureSetting.IsWarrant = false;
                        }
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeSignatureSettingsList", "Return = {0}", mergedSignatureSetting);
            }
            return mergedSignatureSetting;
        }

        /// <summary>
        /// 手書き文字設定項目のマージ処理
        /// </summary>
        /// <param name="i_settingsList">設定リスト</param>
        /// <returns>マージした設定</returns>
        internal static CDtManuscriptTextAnnotationSettings MergeManuscriptTextSettingsList(IEnumerable<CDtAbstractAnnotationSettings> i_settingsList)
        {
            CDtManuscriptTextAnnotationSettings mergedManuscriptTextSetting = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".MergeManuscriptTextSettingsList", "Argument1 = {0}", i_settingsList);

                if (i_settingsList == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_settingsList");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                // Handwriting items merge their popup fields like shapes, and also keep the first
                // item's font-name state across the clone, as the text merges do.
                foreach (CDtManuscriptTextAnnotationSettings settings in i_settingsList.Cast<CDtManuscriptTextAnnotationSettings>())
                {
                    if (mergedManuscriptTextSetting == null)
                    {
                        bool isLastOriginalFontName = settings.PopupTextProperty.IsEnabledFontName;
                        mergedManuscriptTextSetting = settings;
                        mergedManuscriptTextSetting.PopupTextProperty = settings.PopupTextProperty.GetMultiSelectableClone();
                        mergedManuscriptTextSetting.PopupTextProperty.IsEnabledFontName = isLastOriginalFontName;
                    }
                    else
                    {
                        // アノテーション共通設定のマージ
                        mergeAbstractAnnotationSettings(settings, mergedManuscriptTextSetting);

                        #region // ポップアップテキスト項目のマージ処理
                        // テキスト書式設定
                        MergeTextPropertySettings(settings.PopupTextProperty, mergedManuscriptTextSetting.PopupTextProperty);

                        // 文字列の水平方向の配置
                        mergedManuscriptTextSetting.PopupTextAlignment = MergeTextAlignment(settings.PopupTextAlignment, mergedManuscriptTextSetting.PopupTextAlignment);

                        // 文字列の上下幅
                        mergedManuscriptTextSetting.PopupTextLineHeight = MergeLineHeight(settings.PopupTextLineHeight, mergedManuscriptTextSetting.PopupTextLineHeight);
                        #endregion
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".MergeManuscriptTextSettingsList", "Return = {0}", mergedManuscriptTextSetting);
            }
            return mergedManuscriptTextSetting;
        }

        /// <summary>
        /// テキスト書式設定項目のマージ処理
        /// </summary>
        /// <param name="i_destSettings"> マージ対象のテキスト書式設定項目 </param>
        /// <param name="io_sourceSettings"> マージ処理を行うテキスト書式設定項目 </param>
        internal static void MergeTextPropertySettings(CDtTextPropertySettings i_destSettings, CDtTextPropertySettings io_sourceSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + ".mergeTextPropertySettings", "Argument1 = {0} : Argument2 = {1}", i_destSettings, io_sourceSettings);

                // Only the accumulator (second argument) must be non-null; a null first argument
                // is treated as differing in every field.
                if (io_sourceSettings == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_sourceSettings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                #region // 文字色
                if (i_destSettings == null)
                {
                    // With nothing to compare against, mergeSolidColorBrush returns null, so the
                    // font colour becomes indeterminate.
                    io_sourceSettings.FontColor = mergeSolidColorBrush(null, io_sourceSettings.FontColor);
                }
                else
                {
                    // Equal colours give a fresh brush of that colour; a colour mismatch or a null
                    // brush on either side gives null. Example: red against red keeps red, and red
                    // against blue gives null.
                    io_sourceSettings.FontColor = mergeSolidColorBrush(i_destSettings.FontColor, io_sourceSettings.FontColor);
                }
                #endregion

                #region // 書体名
                // The font name itself is left in place; only IsEnabledFontName is switched off to
                // mark a mismatch, and the comparison uses MatchingFontName rather than FontName.
                if (i_destSettings == null
                        || !string.Equals(i_destSettings.MatchingFontName, io_sourceSettings.MatchingFontName))
                {
                    io_sourceSettings.IsEnabledFontName = false;
                }
                #endregion

                #region // サイズ
                if (i_destSettings == null
                        || !object.Equals(i_destSettings.FontSize, io_sourceSettings.FontSize))
                {
                    // -1 marks a mixed font size, and IsMergedTextPropertySettings checks for
                    // exactly this value. Example: 10.5 against 12 gives -1, and 12 against 12
                    // keeps 12.
                    io_sourceSettings.FontSize = -1d;
                }
                #endregion

                #region // 太字
                // CanSettingBold is set to true on every merge regardless of the inputs, which is
                // why GetMergedBlockSetting recomputes and overwrites this flag afterwards.
                io_sourceSettings.CanSettingBold = true;
                if (i_destSettings == null
                        || !object.Equals(i_destSettings.IsBold, io_sourceSettings.IsBold))
                {
                    // A mixed bold state collapses to false, so it reads the same as all-not-bold;
                    // italic, underline and strikethrough below follow the same rule.
                    io_sourceSettings.IsBold = false;
                }
                #endregion

                #region // 斜体
                // As with bold, the italic flag is enabled unconditionally before the comparison.
                io_sourceSettings.CanSettingItalic = true;
                if (i_destSettings == null
                        || !object.Equals(i_destSettings.IsItalic, io_sourceSettings.IsItalic))
                {
                    io_sourceSettings.IsItalic = false;
                }
                #endregion

                #region // アンダーライン
                if (i_destSettings == null
                        || !object.Equals(i_destSettings.IsUnderline, io_sourceSettings.IsUnderline))
                {
                    io_sourceSettings.IsUnderline = false;
                }
                #endregion

                #region // 取り消し線
                if (i_destSettings == null
                        || !object.Equals(i_destSettings.IsStrikethrough, io_sourceSettings.IsStrikethrough))
                {
                    io_sourceSettings.IsStrikethrough = false;
                }
                #endregion
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + ".mergeTextPropertySettings", "Return = {0}", io_sourceSettings);
            }
        }

        /// <summary>
        /// マージされたテキスト書式設定かどうかの判定
        /// </summary>
        /// <param name="i_textPropertySettings">マージされていない場合はnull</param>
        /// <returns>bool true:マージされたもの、false:マージされていない</returns>
        internal static bool IsMergedTextPropertySettings(CDtTextPropertySettings i_textPropertySettings)
        {
            // Starts true and is cleared by the first field that is not at its merge marker; each
            // later check runs only while it is still true.
            bool bRet = true;
            // A null argument counts as not merged, not as fully merged.
            if (null != i_textPropertySettings)
            {
                if (bRet)
                {
                    // Each check compares against the marker that MergeTextPropertySettings
                    // writes: font name disabled, size -1, the four style flags false, and no
                    // colour.
                    bRet = i_textPropertySettings.IsEnabledFontName == false ? true : false;
                }
                if (bRet)
                {
                    // Example: an object with size -1 but bold true returns false at the bold
                    // check; with size 12 the chain already stops here.
                    bRet = i_textPropertySettings.FontSize == -1d ? true : false;
                }
                if (bRet)
                {
                    bRet = i_textPropertySettings.IsBold == false ? true : false;
                }
                if (bRet)
                {
                    bRet = i_textPropertySettings.IsItalic == false ? true : false;
                }
                if (bRet)
                {
                    bRet = i_textPropertySettings.IsUnderline == false ? true : false;
                }
                if (bRet)
                {
                    bRet = i_textPropertySettings.IsStrikethrough == false ? true : false;
                }
                if (bRet)
                {
                    // A null FontColor is the last condition; a brush of any colour makes the
                    // result false.
                    bRet = i_textPropertySettings.FontColor == null ? true : false;
                }
            }
            else
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// テキストの左右方向位置のマージ
        /// </summary>
        /// <param name="i_destTextAlignment"> マージ対象のテキストの文字列水平設定 </param>
        /// <param name="i_sourceTextAlignment"> マージ処理を行うテキストの文字列水平設定 </param>
        /// <returns> テキストの左右方向位置設定 </returns>
        internal static TextAlignment? MergeTextAlignment(TextAlignment? i_destTextAlignment, TextAlignment? i_sourceTextAlignment)
        {
            // Nullable equality: null against null counts as equal and stays null, and a value
            // against null differs. Example: Left and Left give Left, and Left and Center give
            // null.
            if (!i_destTextAlignment.Equals(i_sourceTextAlignment))
            {
                i_sourceTextAlignment = null;
            }
            return i_sourceTextAlignment;
        }

        /// <summary>
        /// テキストの上下幅のマージ
        /// </summary>
        /// <param name="i_destLineHeight"> マージ対象の行の高さ </param>
        /// <param name="i_sourceLineHeight"> マージ処理を行う行の高さ </param>
        /// <returns> テキストの上下幅 </returns>
        internal static double MergeLineHeight(double i_destLineHeight, double i_sourceLineHeight)
        {
            // Uses < and > rather than !=, so a NaN on either side compares neither way and the
            // second argument is returned unchanged. Example: 1.0 and 1.5 give NaN, 1.5 and 1.5
            // give 1.5, an accumulator at NaN stays NaN, and an incoming NaN against 1.5 returns
            // 1.5.
            if ((i_destLineHeight < i_sourceLineHeight) || (i_destLineHeight > i_sourceLineHeight))
            {
                i_sourceLineHeight = Double.NaN;
            }
            return i_sourceLineHeight;
        }

        /// <summary>
        /// 編集中の日付印プレビュー文言設定取得
        /// </summary>
        /// <param name="i_stampSettings">編集中の日付印設定</param>
        /// <returns>日付印ブロック設定</returns>
        internal static CDtStampBlockSetting GetMergedBlockSetting(CDtStampAnnotationSettings i_stampSettings)
        {
            CDtStampBlockSetting mergedBlockSetting = null;
            int blockCount = i_stampSettings.BlockSettingList.Count;
            // A single block is returned as its MultiSelectableClone result directly, keeping its
            // IsUse and CanSetting flags without any merging.
            if (1 == blockCount)
            {
                mergedBlockSetting = i_stampSettings.BlockSettingList[0].MultiSelectableClone();
            }
            else
            {
                // Flags are ORed over the blocks in use, so one block allowing bold is enough.
                // They are needed because MergeStampBlockSetting, through
                // MergeTextPropertySettings, forces both flags to true on the merged block.
                bool canSettingBold = false;
                bool canSettingItalic = false;
                for (int index = 0; index < blockCount; index++)
                {
                    // A null IsUse (mixed from an earlier merge) counts as in use; only an
                    // explicit false skips the block.
                    if (i_stampSettings.BlockSettingList[index].IsUse.HasValue)
                    {
                        // パターン使用に設定されていない場合は使用しない
                        if (false == i_stampSettings.BlockSettingList[index].IsUse.Value)
                        {
                            continue;
                        }
                    }

                    // 文字列改行のプレビュー表示対応のため、文字列太字、文字列斜体の設定可否のフラグを
                    // マージしてプレビュー表示を行います。
                    if (null != i_stampSettings.BlockSettingList[index].TextProperty)
                    {
                        if (true == i_stampSettings.BlockSettingList[index].TextProperty.CanSettingBold)
                        {
                            canSettingBold = true;
                        }
                        if (true == i_stampSettings.BlockSettingList[index].TextProperty.CanSettingItalic)
                        {
                            canSettingItalic = true;
                        }
                    }

                    // The first block in use becomes the base clone, and later used blocks are
                    // folded into it, so fields that differ between blocks become markers such as
                    // null text or NaN line spacing.
                    if (null == mergedBlockSetting)
                    {
                        mergedBlockSetting = i_stampSettings.BlockSettingList[index].MultiSelectableClone();
                    }
                    else
                    {
                        // ブロック設定項目のマージ処理
                        MergeStampBlockSetting(i_stampSettings.BlockSettingList[index], mergedBlockSetting);
                    }
                }

                // 文字列太字、文字列斜体の設定可否
                mergedBlockSetting.TextProperty.CanSettingBold = canSettingBold;
                mergedBlockSetting.TextProperty.CanSettingItalic = canSettingItalic;
            }

            // Example: with blocks whose IsUse is true, false and true, where only the third
            // allows italic, the result merges the first and third blocks and has CanSettingItalic
            // true.
            return mergedBlockSetting;
        }

        /// <summary>
        /// アノテーションプレビューサイズ調整
        /// </summary>
        /// <param name="i_lastSelectViewModel">制御オブジェクト</param>
        /// <param name="io_settings">設定オブジェクト</param>
        internal static void AdjustPreviewSettings(CDtAbstractAnnotationViewModel i_lastSelectViewModel, CDtAbstractAnnotationSettings io_settings)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".AdjustPreviewSettings", "Argument1 = {0} : Argument2 = {1}", i_lastSelectViewModel, io_settings);

                // Nothing is done when either argument is null or when the view model's annotation
                // type differs from the settings' type, so settings are only filled from a
                // matching view model.
                if (io_settings == null || i_lastSelectViewModel == null || i_lastSelectViewModel.AnnotationType != io_settings.AnnotationType)
                {
                    return;
                }

                // Only the three stamp types, the two image types and Signature are handled; any
                // other type falls through the switch and returns with the settings untouched.
                switch (io_settings.AnnotationType)
                {
                    case AnnotationTypes.VerticalTextStampV410:
                    case AnnotationTypes.DateStamp:
                    case AnnotationTypes.HorizontalTextStampV410:
                        {
                            // Precondition: settings with a stamp AnnotationType must be a
                            // CDtStampAnnotationSettings, since the result of the as cast is used
                            // directly.
                            var settings = io_settings as CDtStampAnnotationSettings;
                            // CanPreview is the only preview field for stamps;
                            // UnsetPreviewSettings sets it back to false.
                            settings.CanPreview = true;
                        }
                        return;

                    case AnnotationTypes.Image:
                    case AnnotationTypes.ImageStamp:
                        {
                            var settings = io_settings as CDtImageAnnotationSettings;
                            var viewModel = i_lastSelectViewModel as CDtImageAnnotationViewModel;

                            // The view model's current image is copied with CloneCurrentValue so
                            // the settings hold their own ImageSource object; when the view model
                            // has no image, the settings' source is cleared.
                            ImageSource source = viewModel.GetImageSource();
                            if (source != null)
                            {
                                settings.ImageSource = source.CloneCurrentValue();
                            }
                            else
                            {
                                settings.ImageSource = null;
                            }
                            // The source path is copied whether or not an image was found.
                            settings.SourceFile = viewModel.GetSourcePath();
                        }
                        return;

                    case AnnotationTypes.Signature:
                        {
                            //設定の種類がわからないので、サイズの制限を行わない。
                            var settings = io_settings as CDtSignatureAnnotationSettings;
                            var viewModel = i_lastSelectViewModel as CDtSignatureAnnotationViewModel;
                            // Only the seal image path is taken from the view model.
                            settings.ESealDataImagePath = viewModel.GetSourcePath();
                        }
                        return;
                }

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".AdjustPreviewSettings", "Result1 = {0}", io_settings);
            }
        }

        /// <summary>
        /// アノテーションプレビューサイズリセット
        /// </summary>
        /// <param name="io_settings"> 設定オブジェクト </param>
        internal static void UnsetPreviewSettings(CDtAbstractAnnotationSettings io_settings)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(CLASS_NAME + ".UnsetPreviewSettings", "Argument1 = {0}", io_settings);

                // A null argument is ignored; non-null settings of types not listed below are left
                // as they are.
                if (io_settings != null)
                {
                    switch (io_settings.AnnotationType)
                    {
                        case AnnotationTypes.VerticalTextStampV410:
                        case AnnotationTypes.DateStamp:
                        case AnnotationTypes.HorizontalTextStampV410:
                            {
                                CDtStampAnnotationSettings settings = io_settings as CDtStampAnnotationSettings;
                                settings.CanPreview = false;    // 項目として設けなければならない
                            }
                            return;

                        case AnnotationTypes.Image:
                        case AnnotationTypes.ImageStamp:
                            {
                                CDtImageAnnotationSettings settings = io_settings as CDtImageAnnotationSettings;
                                // Clears image, path and preview size; Size.Empty is WPF's empty
                                // size, whose Width and Height are negative infinity rather than
                                // zero.
                                settings.ImageSource = null;
                                settings.SourceFile = null;
                                settings.PreviewSize = System.Windows.Size.Empty;
                            }
                            return;

                        case AnnotationTypes.Signature:
                            {
                                CDtSignatureAnnotationSettings settings = io_settings as CDtSignatureAnnotationSettings;
                                // Signature previews keep only the seal image path, so that is all
                                // that is cleared.
                                settings.ESealDataImagePath = null;
                            }
                            return;
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(CLASS_NAME + ".UnsetPreviewSettings", "Result1 = {0}", io_settings);
            }
        }
        #endregion

        #region private メソッド
        /// <summary>
        /// 色のマージ
        /// </summary>
        /// <param name="i_destBrush"> マージ対象のブラシ </param>
        /// <param name="i_sourceBrush"> マージ処理を行うブラシ </param>
        /// <returns> マージされた実体線色 </returns>
        private static SolidColorBrush mergeSolidColorBrush(SolidColorBrush i_destBrush, SolidColorBrush i_sourceBrush)
        {
            // Stays null unless both brushes exist and carry the same colour.
            SolidColorBrush clonedBrushBrush = null;

            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + ".mergeSolidColorBrush", "Argument1 = {0} : Argument2 = {1}", i_destBrush, i_sourceBrush);

                // Only the Color values are compared, with all four channels including alpha;
                // other brush properties such as Opacity are not read, so brushes differing only
                // there count as equal.
                if ((null != i_destBrush) && (null != i_sourceBrush)
                        && Color.Equals(i_destBrush.Color, i_sourceBrush.Color))
                {
                    // A new brush is built from the colour instead of returning either input, so
                    // the merged settings do not share a brush instance with one of the items.
                    clonedBrushBrush = new SolidColorBrush(i_sourceBrush.Color);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + ".mergeSolidColorBrush", "Return = {0}", clonedBrushBrush);
            }
            // Example: red with red gives a new red brush; red with blue, or red with null, gives
            // null.
            return clonedBrushBrush;
        }

        /// <summary>
        /// アノテーション共通設定のマージ処理
        /// </summary>
        /// <param name="i_destSettings"> マージ対象のアノテーション設定項目 </param>
        /// <param name="io_sourceSettings"> マージ処理を行うアノテーション設定項目 </param>
        private static void mergeAbstractAnnotationSettings(
            CDtAbstractAnnotationSettings i_destSettings
            , CDtAbstractAnnotationSettings io_sourceSettings
            )
        {
            try
            {
                // The call below performs the null checks for both arguments, so reaching the
                // line-colour step means both are non-null.
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + ".mergeAbstractAnnotationSettings", "Argument1 = {0} : Argument2 = {1}", i_destSettings, io_sourceSettings);

                // 図形線色を除いたアノテーション共通設定のマージを行います。
                mergeAbstractAnnotationSettingsOtherThanLineColor(i_destSettings, io_sourceSettings);

                // アノテーション.図形.線.色（透過色無し）のマージを行います。
                io_sourceSettings.ShapeSettings.LineColor =
                    mergeSolidColorBrush(i_destSettings.ShapeSettings.LineColor, io_sourceSettings.ShapeSettings.LineColor);
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + ".mergeAbstractAnnotationSettings", "Return = {0}", io_sourceSettings);
            }
        }

        /// <summary>
        /// アノテーション共通設定のマージ処理(図形色無し)
        /// </summary>
        /// <param name="i_destSettings"> マージ対象のアノテーション設定項目 </param>
        /// <param name="io_sourceSettings"> マージ処理を行うアノテーション設定項目 </param>
        private static void mergeAbstractAnnotationSettingsOtherThanLineColor(
            CDtAbstractAnnotationSettings i_destSettings
            , CDtAbstractAnnotationSettings io_sourceSettings
            )
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + ".mergeAbstractAnnotationSettings", "Argument1 = {0} : Argument2 = {1}", i_destSettings, io_sourceSettings);

                #region // 引数が異常
                // Both arguments are required here, unlike MergeTextPropertySettings, which
                // accepts a null first argument.
                if (null == i_destSettings)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_destSettings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                if (null == io_sourceSettings)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_sourceSettings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion
                
                #region // 不透明度のマージ
                // Opacity falls to 0 on a mismatch. Example: values 50 and 100 give 0, and 50 and
                // 50 keep 50.
                if (!object.Equals(i_destSettings.ColorTransparent, io_sourceSettings.ColorTransparent))
                {
                    io_sourceSettings.ColorTransparent = 0;
                }
                #endregion

                #region // アノテーション.図形.面.色（透過色無し）のマージ
                // Fill colour follows the same brush rule as line colour: equal colours give a
                // fresh brush, anything else gives null.
                io_sourceSettings.ShapeSettings.FillColor =
                    mergeSolidColorBrush(i_destSettings.ShapeSettings.FillColor, io_sourceSettings.ShapeSettings.FillColor);
                #endregion
                
                #region // アノテーション.図形.線.種類のマージ
                // object.Equals on the boxed enums compares their values, and a mixed line type
                // becomes LineTypes.MultiSelected.
                if (!object.Equals(i_destSettings.ShapeSettings.LineType, io_sourceSettings.ShapeSettings.LineType))
                {
                    io_sourceSettings.ShapeSettings.LineType = LineTypes.MultiSelected;
                }
                #endregion
                
                #region // アノテーション.図形.線.太さのマージ
                // object.Equals on boxed doubles treats NaN as equal to NaN, so an accumulator
                // already at NaN remains NaN in every case. Example: thickness 1 against 2 gives
                // NaN.
                if (!object.Equals(i_destSettings.ShapeSettings.LineThickness, io_sourceSettings.ShapeSettings.LineThickness))
                {
                    io_sourceSettings.ShapeSettings.LineThickness = double.NaN;
                }
                #endregion
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + ".mergeAbstractAnnotationSettings", "Return = {0}", io_sourceSettings);
            }
        }

        /// <summary>
        /// 日付設定データマージ処理
        /// </summary>
        /// <param name="i_destSettings"> マージ先の日付設定データ </param>
        /// <param name="io_sourceSettings"> マージ元の日付設定データ </param>
        private static void mergeDatePropertySettings(CDtDateSettingsData i_destSettings, CDtDateSettingsData io_sourceSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + ".mergeDatePropertySettings", "Argument1 = {0} : Argument2 = {1}", i_destSettings, io_sourceSettings);

                #region // 引数が異常
                if (null == i_destSettings)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_destSettings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }

                if (null == io_sourceSettings)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_sourceSettings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion

                #region //　固定時刻のマージ処理
                // IsFixedTime can hold null, and null marks a mixed setting.
                if (!object.Equals(i_destSettings.IsFixedTime , io_sourceSettings.IsFixedTime))
                {
                    io_sourceSettings.IsFixedTime = null;
                }
                #endregion

                #region // 午前表記のマージ処理
                // string.Equals compares ordinally and case-sensitively, and differing designators
                // become null.
                if (!string.Equals(i_destSettings.AMDesignator, io_sourceSettings.AMDesignator))
                {
                    io_sourceSettings.AMDesignator = null;
                }
                #endregion

                #region // 午後表記のマージ処理
                if (!string.Equals(i_destSettings.PMDesignator, io_sourceSettings.PMDesignator))
                {
                    io_sourceSettings.PMDesignator = null;
                }
                #endregion

                #region // 暦のマージ処理
                // Name and type are both compared, but only the Calendar property is cleared;
                // CalendarName and CalendarType keep the accumulator's values.
                if (!(string.Equals(i_destSettings.CalendarName, io_sourceSettings.CalendarName)) ||
                     !(string.Equals(i_destSettings.CalendarType, io_sourceSettings.CalendarType)))
                {
                    io_sourceSettings.Calendar = null;
                }
                #endregion

                #region // カルチャ名のマージ処理
                if (!string.Equals(i_destSettings.Culture, io_sourceSettings.Culture))
                {
                    io_sourceSettings.Culture = null;
                }
                #endregion

                #region // 日付のマージ処理
                // Only the calendar day is compared, so the same day at different clock times
                // counts as equal and the accumulator keeps its full value; a missing date on
                // either side clears it.
                if (i_destSettings.Date == null || io_sourceSettings.Date == null || !DateTime.Equals(i_destSettings.Date.Value.Date, io_sourceSettings.Date.Value.Date))
                {
                    io_sourceSettings.Date = null;
                }
                #endregion

                #region // 時間のマージ処理
                // Only TimeOfDay is compared, so equal clock times on different days count as
                // equal; a missing time on either side clears it.
                if (i_destSettings.Time == null || io_sourceSettings.Time == null || !TimeSpan.Equals(i_destSettings.Time.Value.TimeOfDay, io_sourceSettings.Time.Value.TimeOfDay))
                {
                    io_sourceSettings.Time = null;
                }
                #endregion

                #region // 日付書式のマージ処理
                if (!string.Equals(i_destSettings.DateFormat, io_sourceSettings.DateFormat))
                {
                    io_sourceSettings.DateFormat = null;
                }
                #endregion
                
                #region // 日付計算時間（最大値）の日時を範囲を考慮して比較
                // The calculation range is widened to cover both items: the later maximum and,
                // below, the earlier minimum are kept. Example in abstract units: ranges 10–50 and
                // 20–80 merge to 10–80.
                if (i_destSettings.MaxDateTime > io_sourceSettings.MaxDateTime)
                {
                    io_sourceSettings.MaxDateTime = i_destSettings.MaxDateTime;
                }
                #endregion

                #region // 日付計算時間（最小値）の日時を範囲を考慮して比較
                if (i_destSettings.MinDateTime < io_sourceSettings.MinDateTime)
                {
                    io_sourceSettings.MinDateTime = i_destSettings.MinDateTime;
                }
                #endregion

                #region // 日付カレンダーサポート日時（最大値）の日時を範囲を考慮して比較
                // The supported range is narrowed instead: the earlier maximum and the later
                // minimum are kept, giving the part both calendars support. Example: 10–50 and
                // 20–80 give 20–50.
                if (i_destSettings.MaxCalendarSupportedDateTime < io_sourceSettings.MaxCalendarSupportedDateTime)
                {
                    io_sourceSettings.MaxCalendarSupportedDateTime = i_destSettings.MaxCalendarSupportedDateTime;
                }
                #endregion

                #region // 日付カレンダーサポート日時（最小値）の日時を範囲を考慮して比較
                // The operands are written in the other order, but this still keeps the larger of
                // the two minimums.
                if (io_sourceSettings.MinCalendarSupportedDateTime < i_destSettings.MinCalendarSupportedDateTime)
                {
                    io_sourceSettings.MinCalendarSupportedDateTime = i_destSettings.MinCalendarSupportedDateTime;
                }
                #endregion

            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + ".mergeDatePropertySettings", "Return = {0}", io_sourceSettings);
            }
        }

        /// <summary>
        /// テキスト印設定項目のマージメソッド
        /// </summary>
        /// <param name="i_destSettings">マージ対象のテキスト印設定項目</param>
        /// <param name="io_sourceSetting">マージ処理を行うテキスト印設定項目</param>
        private static void mergeTextStampSettings(CDtTextStampAnnotationSettings i_destSettings, CDtTextStampAnnotationSettings io_sourceSetting)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + ".mergeTextStampSettings", "Argument1 = {0} : Argument2 = {1}", i_destSettings, io_sourceSetting);

                #region // 枠色
                //ボックスの種類が不定ではないかつ枠の線色が不定などの表記がないかを比較
                if ((io_sourceSetting.StampBoxType != StampBoxTypes.None) && (i_destSettings.StampBoxType != StampBoxTypes.None))
                {
                    // 線色のマージ処理
                    io_sourceSetting.ShapeSettings.LineColor =
                        mergeSolidColorBrush(i_destSettings.ShapeSettings.LineColor, io_sourceSetting.ShapeSettings.LineColor);
                }
                else if (io_sourceSetting.StampBoxType == StampBoxTypes.None)
                {
                    // Reached when the accumulator has no box, whether or not the incoming item
                    // has one: the accumulator takes a CloneCurrentValue copy of the incoming line
                    // colour. When only the incoming item has no box, neither branch runs and the
                    // accumulator's colour stays.
                    io_sourceSetting.ShapeSettings.LineColor = i_destSettings.ShapeSettings.LineColor.CloneCurrentValue();
                }
                #endregion

                #region // 枠タイプ
                //比較
                if (!object.Equals(i_destSettings.StampBoxType, io_sourceSetting.StampBoxType))
                {
                    // The box type is merged after the colour step, so the colour logic sees the
                    // accumulator's type before it may become MultiSelected; since MultiSelected
                    // is not None, later items with a box then merge colours normally.
                    io_sourceSetting.StampBoxType = StampBoxTypes.MultiSelected;
                }
                #endregion

                #region // 枠上下
                // Both paddings use NaN as the mixed marker.
                if (!object.Equals(i_destSettings.PaddingTopBottom, io_sourceSetting.PaddingTopBottom))
                {
                    io_sourceSetting.PaddingTopBottom = double.NaN;
                }
                #endregion

                #region // 枠左右
                if (!object.Equals(i_destSettings.PaddingLeftRight, io_sourceSetting.PaddingLeftRight))
                {
                    io_sourceSetting.PaddingLeftRight = double.NaN;
                }
                #endregion

                #region // 枠のサイズ
                //元の設定のサイズを追加することでかぶっているなら無効化して差異があるなら該当するNaNに差し替える。
                Size mergeBoxSize = new Size(io_sourceSetting.BoxSize.Width, i_destSettings.BoxSize.Height);
                // The local Size starts with the accumulator's width and the incoming height, and
                // each dimension becomes NaN independently when it differs. Example: 100×40
                // against 100×60 gives 100×NaN.
                if (!object.Equals(i_destSettings.BoxSize.Width, io_sourceSetting.BoxSize.Width))
                {
                    mergeBoxSize.Width = double.NaN;
                }

                if (!object.Equals(i_destSettings.BoxSize.Height, io_sourceSetting.BoxSize.Height))
                {
                    mergeBoxSize.Height = double.NaN;
                }
                // BoxSize is a Size value, so the dimensions are changed on the local copy and
                // written back in one assignment.
                io_sourceSetting.BoxSize = mergeBoxSize;
                
                #endregion

                #region // 枠の角丸比率
                if (!object.Equals(i_destSettings.RoundRatio, io_sourceSetting.RoundRatio))
                {
                    io_sourceSetting.RoundRatio = double.NaN;
                }
                #endregion

                #region // パターン使用
                // A differing stamp pattern becomes DtStampStyles.None rather than a MultiSelected
                // value.
                if (!object.Equals(i_destSettings.StampType, io_sourceSetting.StampType))
                {
                    io_sourceSetting.StampType = DtStampStyles.None;
                }
                #endregion

                #region // ブロック項目
                // The accumulator's count is captured before the loop; its list may grow during
                // the loop, with each appended block landing at index i.
                int sourceCount = io_sourceSetting.BlockSettingList.Count;
                // Loops over the longer list so that every block position of either item is
                // visited.
                int maxCount = Math.Max(io_sourceSetting.BlockSettingList.Count, i_destSettings.BlockSettingList.Count);
                // Whether the incoming item is a blank stamp is evaluated once; the accumulator's
                // blank state is evaluated per index below, because earlier iterations change its
                // blocks.
                bool isBlankStamp = CDtTextStampUtility.IsBlankStamp(i_destSettings);

                for (int i = 0; i < maxCount; i++)
                {
                    if (i < sourceCount && i < i_destSettings.BlockSettingList.Count)
                    {
                        //通常のマージ
                        bool isBlankSource = CDtTextStampUtility.IsBlankStamp(io_sourceSetting);
                        // The incoming block takes part if its stamp is blank or the block is in
                        // use; the accumulator's block takes part if its stamp is blank or its
                        // IsUse is null (mixed) or true.
                        if (isBlankStamp == true || i_destSettings.BlockSettingList[i].IsUse.Value == true)
                        {
                            if (isBlankSource == true || !io_sourceSetting.BlockSettingList[i].IsUse.HasValue || io_sourceSetting.BlockSettingList[i].IsUse.Value == true)
                            {
                                // When both blocks take part, text format, alignment, IsUse, block
                                // type, text and spacing are compared field by field.
                                MergeStampBlockSetting(i_destSettings.BlockSettingList[i], io_sourceSetting.BlockSettingList[i]);
                            }
                            else
                            {
                                // The incoming block takes part but the accumulator's block is
                                // unused: the two-argument overload then copies the incoming
                                // block's format into the accumulator's.
                                mergeStampBlankBlockSetting(i_destSettings.BlockSettingList[i], io_sourceSetting.BlockSettingList[i]);
                            }
                        }
                        else
                        {
                            // The incoming block is unused and its stamp is not blank: formatting
                            // is taken from the incoming block only if the accumulator's block is
                            // also unused; otherwise the accumulator keeps its own.
                            mergeStampBlankBlockSetting(i_destSettings.BlockSettingList[i], io_sourceSetting.BlockSettingList[i]);
                        }
                    }
                    else
                    {
                        //存在しないので新規作製
                        bool isInner = true;
                        // Only one list has a block at i, so a new unused block (IsUse false) is
                        // appended to the shorter list and both then have one.
                        CDtStampBlockSetting blockSettingsAdd = null;
                        if (io_sourceSetting.BlockSettingList.Count <= i)
                        {
                            blockSettingsAdd = new CDtStampBlockSetting();
                            blockSettingsAdd.IsUse = false;
                            io_sourceSetting.BlockSettingList.Add(blockSettingsAdd);
                        }
                        else if (i_destSettings.BlockSettingList.Count <= i)
                        {
                            blockSettingsAdd = new CDtStampBlockSetting();
                            blockSettingsAdd.IsUse = false;
                            // The incoming item's list is modified as well: it gains an unused
                            // block, so the caller's item changes length.
                            i_destSettings.BlockSettingList.Add(blockSettingsAdd);
                            isInner = false;
                        }
                        // isInner true (the accumulator was short) copies the incoming block's
                        // format into the new accumulator block; false (the incoming item was
                        // short) keeps the accumulator's format. Either way the text becomes null
                        // and IsUse becomes null or false.
                        mergeStampBlankBlockSetting(isInner, i_destSettings.BlockSettingList[i], io_sourceSetting.BlockSettingList[i]);
                    }
                }
                #endregion
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + ".mergeTextStampSettings", "Result1 = {0}", io_sourceSetting);
            }
        }

        /// <summary>
        /// 日付印ブロック設定項目のマージ
        /// </summary>
        /// <param name="i_destSettings">マージ対象の日付印ブロック設定項目</param>
        /// <param name="io_sourceSettings">マージ処理を行う日付印ブロック設定項目</param>
        internal static void MergeStampBlockSetting(CDtStampBlockSetting i_destSettings, CDtStampBlockSetting io_sourceSettings)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(CLASS_NAME + ".mergeStampBlockSetting", "Argument1 = {0} : Argument2 = {1}", i_destSettings, io_sourceSettings);

                #region ヌルチェック
                // Only the accumulator block must exist; a null first argument marks every field
                // as mixed.
                if (null == io_sourceSettings)
                {
                    ArgumentNullException exception = new ArgumentNullException("io_sourceSettings");
                    CDtDefines.LOGGER.LogError("{0}", exception.Message);
                    throw exception;
                }
                #endregion

                #region // テキスト書式設定
                if (null == i_destSettings)
                {
                    // With nothing to compare against, a fresh text property is created, passed
                    // through GetMultiSelectableClone, and then merged against null, which sets
                    // every format field to its marker.
                    io_sourceSettings.TextProperty = new CDtTextPropertySettings();
                    io_sourceSettings.TextProperty = io_sourceSettings.TextProperty.GetMultiSelectableClone();
                    MergeTextPropertySettings(null, io_sourceSettings.TextProperty);
                }
                else
                {
                    // MergeTextPropertySettings throws ArgumentNullException if the accumulator
                    // block's TextProperty is null.
                    MergeTextPropertySettings(i_destSettings.TextProperty, io_sourceSettings.TextProperty);
                }
                #endregion

                #region // 文字列の水平方向の配置
                // Alignment is compared with != on the enum and falls to
                // DtTextStampAlignment.MultiSelected when it differs.
                if (null == i_destSettings || i_destSettings.TextAlignment != io_sourceSettings.TextAlignment)
                {
                    io_sourceSettings.TextAlignment = DtTextStampAlignment.MultiSelected;
                }
                #endregion

                #region // パターン使用
                // Null means mixed here; true against null also differs and gives null.
                if (null == i_destSettings || !object.Equals(i_destSettings.IsUse, io_sourceSettings.IsUse))
                {
                    io_sourceSettings.IsUse = null;
                }
                #endregion

                #region // ブロック項目
                // A mixed block type falls back to DtBlockType.Normal rather than to a
                // MultiSelected marker.
                if (null == i_destSettings || !object.Equals(i_destSettings.BlockType, io_sourceSettings.BlockType))
                {
                    io_sourceSettings.BlockType = DtBlockType.Normal;
                }
                #endregion

                #region // テキスト
                if (null == i_destSettings || !string.Equals(i_destSettings.Text, io_sourceSettings.Text))
                {
                    io_sourceSettings.Text = null;
                }
                #endregion

                #region // 文字列の間隔
                // Line spacing uses NaN; because object.Equals treats NaN as equal to NaN, two
                // blocks already at NaN stay NaN.
                if (null == i_destSettings || !object.Equals(i_destSettings.LineSpacing, io_sourceSettings.LineSpacing))
                {
                    io_sourceSettings.LineSpacing = Double.NaN;
                }
                #endregion
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(CLASS_NAME + ".mergeStampBlockSetting", "Result1 = {0}", io_sourceSettings);
            }
        }

        /// <summary>
        /// パターンの白紙時処理
        /// </summary>
        /// <param name="i_destSettings">白紙データ</param>
        /// <param name="io_sourceSettings">通常データ処理</param>
        private static void mergeStampBlankBlockSetting(CDtStampBlockSetting i_destSettings, CDtStampBlockSetting io_sourceSettings)
        {
            // Precondition: the first argument's IsUse must have a value. The accumulator's format
            // is kept (false) only when the incoming block is unused and the accumulator's is in
            // use or mixed; in every other case the incoming format is copied (true).
            if (!i_destSettings.IsUse.Value)
            {
                if (!io_sourceSettings.IsUse.HasValue || io_sourceSettings.IsUse.Value)
                {
                    mergeStampBlankBlockSetting(false, i_destSettings, io_sourceSettings);
                    return;
                }
            }
            // Example: if both the incoming and the accumulator blocks are unused, the flag is
            // true, so the incoming block's format replaces the accumulator's.
            mergeStampBlankBlockSetting(true, i_destSettings, io_sourceSettings);
        }

        /// <summary>
        /// パターンの白紙時処理
        /// </summary>
        /// <param name="i_destSettings">白紙データ</param>
        /// <param name="io_sourceSettings">通常データ処理</param>
        private static void mergeStampBlankBlockSetting(bool i_isBlankSource, CDtStampBlockSetting i_destSettings, CDtStampBlockSetting io_sourceSettings)
        {
            // A true flag copies block type (as Normal), text format, alignment and spacing from
            // the first argument into the second; false leaves the second argument's format as it
            // is.
            if (i_isBlankSource)
            {
                io_sourceSettings.BlockType = DtBlockType.Normal;
                // The text property is replaced by the GetMultiSelectableClone result of the
                // incoming one.
                io_sourceSettings.TextProperty = i_destSettings.TextProperty.GetMultiSelectableClone();
                io_sourceSettings.TextAlignment = i_destSettings.TextAlignment;
                io_sourceSettings.LineSpacing = i_destSettings.LineSpacing;
            }

            // Text is cleared in every case, whichever format was kept.
            io_sourceSettings.Text = null;
            // IsUse stays false only when both blocks are unused; if either is in use, or the
            // accumulator's is already mixed, it becomes null. Example: false and false give
            // false, and true and false give null.
            if (i_destSettings.IsUse.Value || !io_sourceSettings.IsUse.HasValue || io_sourceSettings.IsUse.Value)
            {
                io_sourceSettings.IsUse = null;
            }
            else
            {
                io_sourceSettings.IsUse = false;
            }

            // Both format flags are re-enabled whenever a text property exists, just as
            // MergeTextPropertySettings does.
            if (null != io_sourceSettings.TextProperty)
            {
                io_sourceSettings.TextProperty.CanSettingBold = true;
                io_sourceSettings.TextProperty.CanSettingItalic = true;
            }
        }

        /// <summary>
        /// 日付印に設定したパターンがブロック要素があるか判定
        /// </summary>
        /// <param name="i_stampStyle">パターン種類</param>
        /// <param name="i_blockSetting">日付項目設定</param>
        /// <returns>True：ブロックあり、False：なし</returns>
        private static bool isUseBlock(DtStampStyles i_stampStyle, CDtStampBlockSetting i_blockSetting)
        {
            bool isUse = false;    // パターン項目に値があるかの判定

            // Date and Name patterns count every block as used, whatever its content.
            if ((i_stampStyle == DtStampStyles.Date) || (i_stampStyle == DtStampStyles.Name))
            {
                isUse = true;
            }
            else if (i_blockSetting.BlockType != DtBlockType.Normal)
            {
                // Under other patterns only non-Normal blocks can count as used: one with text, or
                // one with a font name and a size above 0. Example: empty text, a font name and
                // size 10 count as used, while size 0 or the -1 mixed marker does not.
                if (!String.IsNullOrEmpty(i_blockSetting.Text))
                {
                    isUse = true;
                }
                else if ((null != i_blockSetting.TextProperty)
                         && !string.IsNullOrEmpty(i_blockSetting.TextProperty.FontName)
                         && (i_blockSetting.TextProperty.FontSize > 0))
                {
                    isUse = true;
                }
            }

            // Normal blocks under patterns other than Date and Name always return false.
            return isUse;
        }
        #endregion
        #endregion
    }
}
