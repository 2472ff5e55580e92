/*
 * Holds the parameters for drawing a vertical text stamp annotation: the drawing info, resolution,
 * opacity options and parent size. The constructor only logs and leaves the drawing info null, so
 * callers must set it before use. ToString reports only the parent width and height.
 */
using System.Globalization;
using System.Text;
using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common {
    /// <summary>
    /// 縦書きの図形アノテーションを生成・更新するために保持するデータ構成
    /// </summary>
    internal class CDtVerticalTextStampAnnotationDrawArgs {

        #region constant

        /// <summary>
        /// このクラスのログ出力名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtVerticalTextStampAnnotationDrawArgs";

        #endregion

        #region properties

        /// <summary>
        /// 図形描画情報 M20120706-02
        /// </summary>
        internal CDtTextStampAnnotationDrawingInfo TextStampDrawingInfo { get; set; }

        /// <summary>
        /// 解像度
        /// </summary>
        internal double Resolution { get; set; }

        /// <summary>
        /// 不透明度を適用するか
        /// </summary>
        internal bool ReflectOpacity { get; set; }

        /// <summary>
        /// 透過イメージを作るか
        /// </summary>
        internal bool IsMakeTransparentImage { get; set; }

        /// <summary>
        /// 不透明度
        /// </summary>
        internal double Opacity { get; set; }

        /// <summary>
        /// 親幅
        /// </summary>
        internal double ParentWidth { get; set; }

        /// <summary>
        /// 親高さ
        /// </summary>
        internal double ParentHeight { get; set; }
        #endregion

        public CDtVerticalTextStampAnnotationDrawArgs() {
            try {
                CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CDtVerticalTextStampAnnotationDrawArgs");

                // Other properties keep their type defaults: zero for the numeric values and false
                // for both flags.
                this.TextStampDrawingInfo = null;

            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CDtVerticalTextStampAnnotationDrawArgs");
            }
        }

        public override string ToString() {

            StringBuilder l_ret = new StringBuilder();

            // Each entry starts with ", " and uses the current culture; a 100 by 50 parent gives
            // ", ParentWidth: 100, ParentHeight: 50".
            l_ret.AppendFormat(CultureInfo.CurrentCulture, ", ParentWidth: {0}", this.ParentWidth);
            l_ret.AppendFormat(CultureInfo.CurrentCulture, ", ParentHeight: {0}", this.ParentHeight);

            return l_ret.ToString();
        }
    }
}
