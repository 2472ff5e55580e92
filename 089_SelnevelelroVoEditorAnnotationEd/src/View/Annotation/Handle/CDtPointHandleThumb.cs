/*
 * Handle thumb that adds the center coordinates CenterX and CenterY, as dependency properties, to
 * CDtHandleThumb. Both are registered with AffectsArrange and AffectsParentArrange, so changing
 * either one makes this thumb and its parent arrange again. The handle type, ID, margin and scale
 * behavior all come from the base class.
 */
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor.View.Annotation.Handle
{
    /// <summary>
    /// 始端部の変更ポイント（自由形状用）
    /// </summary>
    /// <remarks>
    /// 本クラスは、始端部の変更ポイントです。
    /// </remarks>
    /// <threadsafety instance="false"/>
    internal class CDtPointHandleThumb : CDtHandleThumb
    {
        #region DependencyProperties

        /// <summary>X値の依存プロパティ</summary>
        internal static readonly DependencyProperty CenterXProperty =
            DependencyProperty.Register("CenterX", typeof(Double), typeof(CDtPointHandleThumb),
            new FrameworkPropertyMetadata(0.0,
            FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsParentArrange));

        /// <summary>Y値の依存プロパティ</summary>
        internal static readonly DependencyProperty CenterYProperty =
            DependencyProperty.Register("CeonterY", typeof(Double), typeof(CDtPointHandleThumb),
            new FrameworkPropertyMetadata(0.0,
            FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsParentArrange));
        #endregion DependencyProperties

        #region Constructor/Finalize

        /// <summary> デフォルトコンストラクタ </summary>
        /// <remarks>ダミーなので、使用しないでください。 </remarks>
        internal CDtPointHandleThumb() : this(DtResizeHandleType.None, 0)
        {
        }

        /// <summary> 標準コンストラクタ </summary>
        /// <param name="i_handleType"> サムに関係付けられているリサイズポイント種別 </param>
        /// <param name="i_handleID"> サムに関係付けられているハンドルID </param>
        internal CDtPointHandleThumb(DtResizeHandleType i_handleType, int i_handleID) : base(i_handleType, i_handleID)
        {
            // The constructor only logs; every field is set by the base constructor.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name,
                    "Argument1 = {0} : Argument2 = {1}", i_handleType, i_handleID);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        #endregion Constructor/Finalize

        #region Properties

        /// <summary>X値</summary>
        internal double CenterX
        {
            get
            {
                // Read through the dependency property, so a bound or animated value is returned,
                // not a separate backing field.
                return (double)GetValue(CenterXProperty);
            }
            set
            {
                // Assigning this invalidates the arrange of the thumb and its parent, as the
                // metadata flags require.
                SetValue(CenterXProperty, value);
            }
        }

        /// <summary>Y値</summary>
        internal double CenterY
        {
            get
            {
                // Uses the CenterYProperty field directly, so this accessor works whatever name
                // the property was registered under.
                return (double)GetValue(CenterYProperty);
            }
            set
            {
                // Like CenterX, assigning this invalidates the arrange of the thumb and its
                // parent.
                SetValue(CenterYProperty, value);
            }
        }
        #endregion Properties

        /// <summary>
        /// 情報を文字列に変換します。
        /// </summary>
        /// <returns>情報を表した文字列</returns>
        public override String ToString()
        {
            // 複数箇所から参照されるためCDtDefines.GetStringForLogMessageを使用しない
            return String.Format(System.Globalization.CultureInfo.CurrentCulture,
                "Base: {0} CenterX: {1} CenterY: {2}", base.ToString(), CenterX, CenterY);
        }
    }
}
