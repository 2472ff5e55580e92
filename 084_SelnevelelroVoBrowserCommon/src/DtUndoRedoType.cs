namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// 元に戻す/やり直しの状態・種別。
    /// </summary>
    public enum DtUndoRedoType
    {
        None,
        Invalid,
        Normal,
        Undo,
        Redo,
        Both,
        UndoRegistered,
        RedoRegistered,
    }
}
