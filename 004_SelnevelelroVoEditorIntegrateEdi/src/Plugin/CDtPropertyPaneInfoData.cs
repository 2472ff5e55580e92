/*
 * Immutable result of a GetPropertyPaneInfoDataHandler carrying only whether the property pane is
 * shown; CDtPropertyPaneInfo copies it when loading.
 */
namespace Selnevel.elroVo.Editor.Integrate.Editor.Plugin
{
    /// <summary>
    /// プロパティペインの表示情報
    /// </summary>
    public class CDtPropertyPaneInfoData
    {
        /// <summary>
        /// プロパティペインの表示情報を生成する
        /// </summary>
        /// <param name="i_isPropertyPaneVisible">プロパティペインを表示するかどうか</param>
        public CDtPropertyPaneInfoData(bool i_isPropertyPaneVisible)
        {
            this.IsPropertyPaneVisible = i_isPropertyPaneVisible;
        }

        /// <summary>プロパティペインを表示するかどうか</summary>
        public bool IsPropertyPaneVisible { get; private set; }
    }
}
