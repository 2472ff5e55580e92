/*
 * A view model for stamp annotations that holds one stamp drawing info object and builds two
 * things from it. GetAnnotationSettings builds a settings object from the author, the stamp line
 * color, the opacity, the date pattern, the fixed time, the first Date block and the popup text.
 * UpdateRenderData renders a drawing for date stamps by painting a UI element into a rectangle of
 * the view model's size. The public constructor puts the same object into both the base
 * m_drawingInfo field and the typed m_stampDrawingInfo field, and the methods read from both
 * fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation
{
    /// <summary>
    /// Stamp Annotation Model for UI
    /// </summary>
    internal class CDtStampAnnotationViewModel : CDtAbstractAnnotationViewModel
    {
        /// <summary>
        /// StampDrawingInfo
        /// </summary>
        private CDtStampAnnotationDrawingInfo m_stampDrawingInfo;

        /// <summary>
        /// 日付情報を持つか
        /// </summary>
        internal bool HasDateDetailDefault
        {
            // Reads through the base field rather than m_stampDrawingInfo; after the public
            // constructor both refer to the same object.
            get { return ((CDtStampAnnotationDrawingInfo)m_drawingInfo).HasDateDetailDefault; }
        }

        #region constructor

        /// <summary>
        /// Constructor
        /// Used only to serialize this class,so Don't call this
        /// </summary>
        protected CDtStampAnnotationViewModel()
        {
            try
            {
                // The start and end calls pair up through try/finally, so the end entry is logged
                // even when the body throws.
                s_logger.LogLocalFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_information">Stamp Annotation Drawing Infomation</param>
        internal CDtStampAnnotationViewModel(CDtStampAnnotationDrawingInfo i_information)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument = {0}", new object[] { i_information });
                // Both fields get the same reference: base members use m_drawingInfo, while this
                // class reads stamp-only members from m_stampDrawingInfo without casting.
                m_drawingInfo = i_information;
                m_stampDrawingInfo = i_information;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }

        #endregion constructor

        /// Convert自身の情報を文字列に変換する
        public override string ToString()
        {
            // Formatted with the current culture, so the rendering of the boolean and of the base
            // text can differ between locales.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0}, HasDateDetailDefault: {1}",
                base.ToString(), HasDateDetailDefault);
        }

        /// <summary>
        /// 注釈設定を取得する
        /// </summary>
        /// <param name="i_isAdjustInvalidProperty">無効なプロパティの値を正しいものに調整するか</param>
        /// <returns>
        /// 注釈設定
        /// </returns>
        /// <remarks>スタンプにポップアップの設定を追加</remarks>
        internal override CDtAbstractAnnotationSettings GetAnnotationSettings(bool i_isAdjustInvalidProperty)
        {
            CDtStampAnnotationSettings returnValue = null;
            try
            {
                s_logger.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name
                    , "Argument1 = {0}", new object[] { i_isAdjustInvalidProperty });

                // The settings object is created for the current annotation type; the same type is
                // assigned again further down.
                var settings = new CDtStampAnnotationSettings(AnnotationType);
                //Editor固有設定
                settings.Author = this.Author;
                // Fill is transparent and the line is solid with zero thickness, so the line color
                // is the only shape value taken from the stamp.
                settings.ShapeSettings.FillColor = Brushes.Transparent;
                settings.ShapeSettings.LineType = LineTypes.Solid;
                settings.ShapeSettings.LineThickness = 0;
                // CloneCurrentValue gives the settings its own brush, so later changes to one
                // brush don't reach the other.
                settings.ShapeSettings.LineColor = m_stampDrawingInfo.ShapeSettings.LineColor.CloneCurrentValue();
                settings.ColorOpacity = m_stampDrawingInfo.Opacity;

                settings.DateData.AMDesignator = m_stampDrawingInfo.AMDesignator;
                settings.DateData.PMDesignator = m_stampDrawingInfo.PMDesignator;
                settings.DateData.Culture = m_stampDrawingInfo.DatePatternCulture;
                settings.DateData.DateFormat = m_stampDrawingInfo.DatePatternFormat;

                // The calendar is set only when a culture name is present; otherwise the calendar
                // and its supported range keep the settings' defaults.
                if (!System.String.IsNullOrEmpty(m_stampDrawingInfo.DatePatternCulture))
                {
                    settings.DateData.SetCalender(m_stampDrawingInfo.DatePatternCalendarInfo, m_stampDrawingInfo.DatePatternCalendarType, m_stampDrawingInfo.DatePatternCulture);
                    // These bounds come from the Calendar that SetCalender has just set up, so
                    // they must follow that call.
                    settings.DateData.MaxCalendarSupportedDateTime = settings.DateData.Calendar.MaxSupportedDateTime;
                    settings.DateData.MinCalendarSupportedDateTime = settings.DateData.Calendar.MinSupportedDateTime;
                }

                DateTime fixedTime;
                // FixedTime is a string parsed with the invariant culture; if it is null or
                // doesn't parse, the date fields keep their defaults.
                if (m_stampDrawingInfo.FixedTime != null &&
                    DateTime.TryParse(m_stampDrawingInfo.FixedTime, System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None, out fixedTime))
                {
                    settings.DateData.Date = fixedTime;
                    settings.DateData.Time = fixedTime;
                    // Setting both the maximum and the minimum to the parsed value pins the
                    // allowed range to that single instant.
                    settings.DateData.MaxDateTime = fixedTime;
                    settings.DateData.MinDateTime = fixedTime;
                }
                // Copied whether or not the parse above succeeded.
                settings.DateData.IsFixedTime = m_stampDrawingInfo.IsFixedTime;

                CDtStampBlockDrawingInfo blockToCopy = null;
                // Only the first block of type Date is copied and the loop stops there; if there
                // is no such block, nothing is added to BlockSettingList.
                foreach (var blockINfo in m_stampDrawingInfo.BlockInfoList)
                {
                    if(blockINfo.BlockType == DtBlockType.Date)
                    {
                        blockToCopy = blockINfo;
                        break;
                    }
                }

                if (blockToCopy != null)
                {
                    var setting = new CDtStampBlockSetting();
                    //共通
                    setting.BlockType = blockToCopy.BlockType;
                    setting.IsUse = blockToCopy.IsUse;
                    setting.LineSpacing = blockToCopy.LineSpacing;
                    setting.Text = blockToCopy.Text;
                    setting.TextAlignment = blockToCopy.TextAlignment;
                    // TextProperty is cloned, while the other block values are assigned directly.
                    setting.TextProperty = blockToCopy.TextProperty.Clone();

                    settings.BlockSettingList.Add(setting);
                }

                settings.AnnotationType = AnnotationType;

                //ポップアップの設定を追加
                if (m_drawingInfo.PopupInfo != null)
                {
                    // Popup text settings are filled in only when popup info exists, and only here
                    // is i_isAdjustInvalidProperty passed on.
                    var popupRichTextPropertySettings = GetPopupRichTextPropertySettings(i_isAdjustInvalidProperty);
                    settings.PopupTextProperty = popupRichTextPropertySettings.TextFontPropertySettings;
                    settings.PopupTextAlignment = popupRichTextPropertySettings.TextAlignment;
                    settings.PopupTextLineHeight = popupRichTextPropertySettings.LineHeight;
                }
                // Assigned only after every step has succeeded, so if the body throws, the end log
                // records a null return value.
                returnValue = settings;
            }
            finally
            {
                s_logger.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name
                    , "Return = {0}", new object[] { returnValue });
            }
            return returnValue;
        }

        /// <summary>
        /// Update Rendering data for Drawing
        /// </summary>
        /// <param name="i_renderMode">Ui Mode</param>
        protected override void UpdateRenderData(DtRenderMode i_renderMode)
        {
            try
            {
                s_logger.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name
                    , "Argument = {0}", new object[] { i_renderMode });

                // None asks for the view model's current render mode; if that is also None, no
                // drawing is made.
                var actualRenderMode = i_renderMode;
                //Check Mode use the current renderMode
                if (DtRenderMode.None.Equals(actualRenderMode))
                {
                    actualRenderMode = GetCurrentRenderMode();
                }

                Drawing renderDrawing = null;

                //need check renderMode by each settings
                if (!DtRenderMode.None.Equals(actualRenderMode))
                {
                    switch (AnnotationType)
                    {
                        // Only the date stamp produces a drawing; any other type leaves
                        // RenderDrawing null.
                        case AnnotationTypes.DateStamp:
                            var stampAnnotationUIElement =
                                Editor.View.Annotation.CDtAnnotationDrawer.GetDateStampAnnotationUIElement(
                                    m_stampDrawingInfo);
                            var drawingGroup = new DrawingGroup();
                            // Disposing the DrawingContext closes it and stores what was drawn in
                            // the group, so the group is complete only after the using block ends.
                            using (DrawingContext drawingContext = drawingGroup.Open())
                            {
                                // The VisualBrush paints the stamp element as the fill of the
                                // rectangle.
                                var visualBrush = new VisualBrush(stampAnnotationUIElement);
                                // The rectangle runs from the origin to Width by Height with no
                                // pen, so there is no outline.
                                drawingContext.DrawRectangle(visualBrush, null, new Rect(0, 0, Width, Height));
                            }
                            renderDrawing = drawingGroup;
                            break;
                    }
                }

                // Assigned even when null, which clears any drawing left from an earlier call for
                // other annotation types or the None mode.
                RenderDrawing = renderDrawing;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, string.Empty, null);
            }
        }
    }
}
