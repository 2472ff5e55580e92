/*
 * Decides whether a stamp is blank, from either its settings or its drawing info, and maps the two
 * V410 text stamp annotation types to a direction value. Both blank checks apply the same rule:
 * exactly one block, with IsUse explicitly set to false. A null argument raises
 * ArgumentNullException and an empty block list raises ArgumentException, each logged first. The
 * direction lookup accepts only the horizontal and vertical V410 types and throws for any other
 * type.
 */
using System;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using AnnoStampSettings = Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility
{
    /// <summary>
    /// テキストスタンプユーティリティ
    /// </summary>
    internal static class CDtTextStampUtility
    {
        /// <summary>
        /// 空スタンプ判定メソッド(設定情報)
        /// </summary>
        /// <param name="i_stampAnnotationSettings"> スタンプ注釈データ </param>
        /// <returns> true:空スタンプの設定である / false:空スタンプの設定でない </returns>
        internal static bool IsBlankStamp(AnnoStampSettings.CDtStampAnnotationSettings i_stampAnnotationSettings)
        {
            // Null input and an empty block list are rejected, so the check below only sees stamps
            // that have at least one block.
            if (i_stampAnnotationSettings == null)
            {
                CDtDefines.LOGGER.LogError("i_stampAnnotationSettingsが不正です", i_stampAnnotationSettings);
                throw new ArgumentNullException("i_stampAnnotationSettings");
            }
            if (i_stampAnnotationSettings.BlockSettingList.Count == 0)
            {
                ArgumentException l_argumentException = new ArgumentException("i_stampAnnotationSettingsが不正です。", "i_stampAnnotationSettings");
                CDtDefines.LOGGER.LogError("{0}", l_argumentException.Message);
                throw l_argumentException;
            }

            // For example, one block with IsUse false gives true, one block with IsUse null gives
            // false, and two blocks give false whatever their flags are.
            bool l_return = false;
            if (i_stampAnnotationSettings.BlockSettingList.Count == 1)
            {
                if (i_stampAnnotationSettings.BlockSettingList[0].IsUse.HasValue)
                {
                    l_return = i_stampAnnotationSettings.BlockSettingList[0].IsUse.Value == false ? true : false;
                }
            }
            return l_return;
        }

        /// <summary>
        /// 空スタンプ判定メソッド(描画情報)
        /// </summary>
        /// <param name="i_stampAnnotationDrawingInfo"> スタンプ注釈データ </param>
        /// <returns> true:空スタンプの設定である / false:空スタンプの設定でない </returns>
        internal static bool IsBlankStamp(CDtStampAnnotationDrawingInfo i_stampAnnotationDrawingInfo)
        {
            // This drawing-info overload applies the same rule as the settings overload, so a
            // stamp is judged the same way from either representation.
            if (i_stampAnnotationDrawingInfo == null)
            {
                CDtDefines.LOGGER.LogError("i_stampAnnotationDrawingInfoが不正です", i_stampAnnotationDrawingInfo);
                throw new ArgumentNullException("i_stampAnnotationDrawingInfo");
            }
            if (i_stampAnnotationDrawingInfo.BlockInfoList.Count == 0)
            {
                ArgumentException l_argumentException = new ArgumentException("i_stampAnnotationDrawingInfoが不正です。", "i_stampAnnotationDrawingInfo");
                CDtDefines.LOGGER.LogError("{0}", l_argumentException.Message);
                throw l_argumentException;
            }

            // True only for a single block whose IsUse has a value and that value is false; a
            // missing value counts as not blank.
            bool l_return = false;
            if (i_stampAnnotationDrawingInfo.BlockInfoList.Count == 1)
            {
                if (i_stampAnnotationDrawingInfo.BlockInfoList[0].IsUse.HasValue)
                {
                    l_return = i_stampAnnotationDrawingInfo.BlockInfoList[0].IsUse.Value == false ? true : false;
                }
            }
            return l_return;
        }

        /// <summary>
        /// 周回テキストスタンプの回転方向を取得する
        /// </summary>
        /// <param name="i_annotationType"> 対象のテキストスタンプの注釈Type </param>
        /// <returns> テキストスタンプの回転方向 </returns>
        /// <remarks> 周回テキストスタンプの回転方向を以下の通り変数に格納する。<br/>
        /// Line Clockwise（周回テキストスタンプ（B）に該当） ： Clockwise<br/>
        /// Line CounterClockwise（周回テキストスタンプ（A）に該当） ： CounterClockwise </remarks>
        internal static DtTextStampDirection GetTextStampDirection(AnnotationTypes i_annotationType)
        {
            // Any annotation type other than the two V410 text stamps is logged and rejected with
            // ArgumentException.
            if (i_annotationType != AnnotationTypes.HorizontalTextStampV410 &&
                    i_annotationType != AnnotationTypes.VerticalTextStampV410)
            {
                CDtDefines.LOGGER.LogError("対象外の注釈Typeです", i_annotationType);
                throw new ArgumentException("対象外の注釈Typeです");
            }

            // HorizontalTextStampV410 maps to Horizontal; the only other type that reaches this
            // line is VerticalTextStampV410, which maps to Vertical.
            return i_annotationType == AnnotationTypes.HorizontalTextStampV410 ? DtTextStampDirection.Horizontal : DtTextStampDirection.Vertical;
        }
    }
}
