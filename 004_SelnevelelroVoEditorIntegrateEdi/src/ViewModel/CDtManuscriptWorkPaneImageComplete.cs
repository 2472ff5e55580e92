using Selnevel.elroVo.Editor.Integrate.Editor.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor.ViewModel
{
    /// <summary>
    /// 原稿作業ウィンドウのイメージ制御が、ページのイメージを更新し終えたときの処理
    /// </summary>
    /// <param name="i_createData">更新したイメージのデータ (イメージを消したときは null)</param>
    public delegate void CDtManuscriptWorkPaneImageComplete(CDtImageCreateData i_createData);
}
