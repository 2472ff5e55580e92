using Selnevel.elroVo.Editor.Annotation.FileControl.StampXmlExtensions;

namespace Selnevel.elroVo.Editor.Annotation.FileControl
{
    /// <summary>
    /// スタンプのマージで影響を受けたスタンプの通知。<br/>
    /// Called by CDtStampControl.MergeStampData once for each stamp the merge removes, replaces,
    /// moves, registers or shows/hides in the user file.
    /// </summary>
    /// <param name="i_edit">編集の種類</param>
    /// <param name="i_oldId">編集前のスタンプID (登録時は null)</param>
    /// <param name="i_newId">編集後のスタンプID (削除時は null)</param>
    public delegate void StampDataMergeAffectedHandler(StampEdits i_edit, string i_oldId, string i_newId);
}
