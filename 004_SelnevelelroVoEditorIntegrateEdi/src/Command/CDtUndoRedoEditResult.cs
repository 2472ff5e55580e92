/*
 * Result returned by the page edit commands. On top of the base result it holds the change
 * notification data, the command kind and the page index that was current before the edit. Four
 * constructors cover each combination of change data and kind; any value not passed stays null,
 * and OldCurrentPageIndex stays 0 until a command sets it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.DocumentModel.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Command
{
    /// <summary>
    /// 編集操作結果クラス
    /// </summary>
    public class CDtUndoRedoEditResult : CDtUndoRedoCommandResult
    {
        /// <summary>
        /// May be null; the page command base class replaces a null with the view model's last
        /// change notification.
        /// </summary>
        private CDtChangeEventArgs m_chnageEventArgs;

        /// <summary>
        /// 変更内容を取得します。
        /// </summary>
        public CDtChangeEventArgs ChangeEventArgs
        {
            get
            {
                return this.m_chnageEventArgs;
            }
            set
            {
                this.m_chnageEventArgs = value;
            }
        }

        /// <summary>
        /// 種別
        /// </summary>
        public Enum CommandKind { get; set; }


        /// <summary>
        /// 古い現在のページのインデックスを取得または設定します。
        /// </summary>
        public Int32 OldCurrentPageIndex { get; set; }

        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        public CDtUndoRedoEditResult(String i_modeKey)
            : base(i_modeKey)
        {
        }
        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_changeEventArgs">変更内容情報を管理するインスタンス</param>
        public CDtUndoRedoEditResult(String i_modeKey,CDtChangeEventArgs i_changeEventArgs)
            : base(i_modeKey)
        {
            // The command kind stays null with this constructor.
            this.m_chnageEventArgs = i_changeEventArgs;
        }
        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_commandKind">種別</param>
        public CDtUndoRedoEditResult(String i_modeKey, Enum i_commandKind)
            : base(i_modeKey)
        {
            // Change data stays null here; results returned through the page command base class
            // get it filled in afterwards.
            CommandKind = i_commandKind;
        }
        /// <summary>
        /// インスタンスを初期化する。
        /// </summary>
        /// <param name="i_modeKey">モードキー</param>
        /// <param name="i_commandKind">種別</param>
        /// <param name="i_changeEventArgs">変更内容情報を管理するインスタンス</param>
        public CDtUndoRedoEditResult(String i_modeKey, Enum i_commandKind,CDtChangeEventArgs i_changeEventArgs)
            : base(i_modeKey)
        {
            this.m_chnageEventArgs = i_changeEventArgs;
            CommandKind = i_commandKind;
        }
        /// <summary>
        /// インスタンスの文字列表現を返します。
        /// </summary>
        /// <returns>インスタンスの文字列表現</returns>
        public override string ToString()
        {
            // CommandKind and OldCurrentPageIndex are left out of the string.
            return String.Format(CultureInfo.CurrentCulture, "Base : {0} ChangeEventArgs : {1}", base.ToString(), this.ChangeEventArgs);
        }
    }
}
