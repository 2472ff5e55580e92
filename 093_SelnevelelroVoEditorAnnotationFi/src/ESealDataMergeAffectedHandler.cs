using Selnevel.elroVo.Editor.Annotation.FileControl.ESealXmlExtensions;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// 印影のマージで影響を受けた印影の通知。<br/>
    /// Called by CDtESealControl.MergeESealData once for each e-seal the merge removes, replaces,
    /// moves, registers or shows/hides in the user file.
    /// </summary>
    /// <param name="i_edit">編集の種類</param>
    /// <param name="i_oldId">編集前の印影ID (登録時は null)</param>
    /// <param name="i_newId">編集後の印影ID (削除時は null)</param>
    public delegate void ESealDataMergeAffectedHandler(ESealEdits i_edit, string i_oldId, string i_newId);
}
