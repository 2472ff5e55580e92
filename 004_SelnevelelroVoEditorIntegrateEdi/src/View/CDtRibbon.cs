using System.Globalization;

namespace Selnevel.elroVo.Editor.Integrate.Editor.View
{
    /// <summary>
    /// メインウィンドウのリボン (リボンのビューモデルがタブを作る)
    /// </summary>
    /// <remarks>
    /// Its own type lets the main window tell which pane has the keyboard focus.
    /// </remarks>
    public class CDtRibbon : System.Windows.Controls.Ribbon.Ribbon
    {
        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
        }
    }
}
