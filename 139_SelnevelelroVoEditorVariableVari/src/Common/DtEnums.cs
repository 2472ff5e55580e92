/*
 * Declares two enums for the variable editor: the kinds of object alignment and the kinds of data
 * an undo buffer entry holds.
 */
using System.ComponentModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Common
{
    /// <summary>
    /// 2373 オブジェクト整列時の種別
    /// </summary>
    public enum DtAlignTypes
    {
        Top,
        Bottom,
        Left,
        Right,
        HorizontalCenter,
        VerticalCenter,
    }
    /// <summary>
    /// Undoバッファのデータ種別
    /// </summary>
    public enum DtUndoBufferDataType
    {
        Text,
        Decoration,
        Position,
    }
}
