namespace Selnevel.elroVo.Browser.Common
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// プラグイン周知ポイント管理のインタフェイスです。
    /// </summary>
    public interface IDtPlugInPointManager
    {
        /// <summary>
        /// プラグインインスタンスリストを初期化（プラグイン周知ポイント管理インスタンス作成要求によって呼ばれます）
        /// </summary>
        /// <param name="plugInCollection">プラグイン情報コレクション</param>
        void ActiveAllPlugIns(Collection<CDtPlugInInfo> plugInCollection);
    }
}
