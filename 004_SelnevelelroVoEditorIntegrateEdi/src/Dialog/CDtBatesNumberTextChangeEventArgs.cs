using System;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// バーツ番号文字列入力部が、テキストボックスのテキストの変化に伴って発生するイベントの引数
    /// </summary>
    internal class CDtBatesNumberTextChangeEventArgs : EventArgs
    {
        /// <summary>
        /// 入力位置
        /// </summary>
        public DtBatesNumberTextInputPosition ChangePosition { get; private set; }

        /// <summary>
        /// 挿入する文字列
        /// </summary>
        public string NewText { get; set; }

        /// <summary>
        /// constructor
        /// </summary>
        private CDtBatesNumberTextChangeEventArgs()
        {
            // NewText starts empty rather than null, so handlers can read or append to it without
            // a null check.
            this.NewText = string.Empty;
        }

        /// <summary>
        /// 入力位置 指定のconstructor
        /// </summary>
        /// <param name="i_position">カーソルがいる位置</param>
        public CDtBatesNumberTextChangeEventArgs(DtBatesNumberTextInputPosition i_position)
            : this()
        {
            // The position is fixed at construction, since its setter is private. Only NewText can
            // be changed by handlers.
            this.ChangePosition = i_position;
        }
    }
}
