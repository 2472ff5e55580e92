/*
 * Rectangle decoration that adds an outline width and color to the base fields. Clone extends the
 * base copy with those two values.
 */
namespace Selnevel.elroVo.Binder.Prepress {
    using System;
    using System.Drawing;
    using System.Globalization;
    using Selnevel.iW.Common.Library.Log;

    public class CDtDecorationItemRectangle : CDtDecorationItem {

       #region プロパティ
        private const string CLASS_NAME = "CDtDecorationItemRectangle";

        public override DtDecorationItemKind Kind {
            get { return  DtDecorationItemKind.Rectangle; }
        }

        public int LineWidth { get; internal set; }
        public Color LineColor { get; internal set; }

       #endregion

       #region 公開メソッド
        public CDtDecorationItemRectangle() {
            LineWidth = 0;
            // Holds the default Color value, equal to Color.Empty, until internal code sets a
            // color.
            LineColor = new Color();
        }
        /// <summary>
        /// オブジェクトの文字列表現
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString() {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0} LineWidth: {1} LineColor: {2}", base.ToString(), LineWidth, LineColor.ToString());
        }
       /// <summary>
        /// このオブジェクトインスタンスの複製を作成します
        /// </summary>
        public override CDtDecorationItem Clone() {
            const string rm = CLASS_NAME + ".Clone";
            CDtDecorationItemRectangle clone = null;

            try {
                CDtDefines.LOGGER.LogFunctionStart(rm);

                // The base Clone instantiates this object's runtime type, so the as-cast yields
                // the new rectangle with position, size and Transparent already copied.
                clone = base.Clone() as CDtDecorationItemRectangle;

                clone.LineWidth = this.LineWidth;
                // Width is an int and Color is a struct, so both are copied by value.
                clone.LineColor = this.LineColor;

            } catch (Exception ex) {
                CDtDefines.LOGGER.LogErrorException(ex);
                throw;
            } finally {
                CDtDefines.LOGGER.LogFunctionEnd(rm, "Return = {0}", clone);
            }

            return clone;
        }
       #endregion
    }
}
