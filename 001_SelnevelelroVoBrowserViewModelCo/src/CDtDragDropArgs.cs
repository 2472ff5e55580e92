/*
 * Bundles the state of one drag-and-drop operation for a command: the data object, the source and
 * target effects and panes, the key states, a marker index, and the WPF drag event args for
 * continue and feedback queries. It also has a slot for an exception. The source object is fixed
 * at construction. Everything else is settable, and the constructor gives each field a neutral
 * starting value.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System;
using System.Windows;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtDragDropArgs

    /// <summary>ドラッグ＆ドロップに渡すパラメータ</summary>
    public class CDtDragDropArgs : IDtCommandArgs
    {

        #region プロパティ
        /// <summary>DataObject（権限①）</summary>
        public IDataObject DataObject { get; set; }

        /// <summary>ドラッグ元エフェクト</summary>
        public DragDropEffects DragEffects { get; set; }

        /// <summary>ドラッグ元ペイン</summary>
        public DtPaneType DragPane { get; set; }

        /// <summary>ドロップ先エフェクト（権限＠）</summary>
        public DragDropEffects DropEffects { get; set; }

        /// <summary>ドロップ先ペイン（権限③）</summary>
        public DtPaneType DropPane { get; set; }

        /// <summary>キー</summary>
        public DragDropKeyStates KeyStates { get; set; }

        /// <summary>表示位置インデックス</summary>
        public int MarkerIndex { get; set; }

        /// <summary>ドラッグ＆ドロップの発生源</summary>
        private object m_source;

        /// <summary>ドラッグ＆ドロップの発生源</summary>
        public object Source
        {
            get
            {
                return m_source;
            }
        }

        /// <summary>continueドラッグ</summary>
        public QueryContinueDragEventArgs QueryContinueDrag { get; set; }

        /// <summary>フィードバック</summary>
        public GiveFeedbackEventArgs GiveFeedBack { get; set; }

        /// <summary>例外（チェック用、発生しなくても引数とは断言しない）</summary>
        public Exception Exception { get; set; }
        #endregion

        #region コンストラクタ
        /// <summary>コンストラクタ</summary>
        public CDtDragDropArgs(object i_source)
        {
            // The drag source has no setter, so it is fixed here for the life of the args.
            m_source = i_source;

            // Effects start at None, so no copy or move is implied until a handler sets them.
            DragEffects = DragDropEffects.None;

            DropEffects = DragDropEffects.None;

            // Both panes start as Unknown, so a pane that is never assigned can be told apart from
            // a real one.
            DragPane = DtPaneType.Unknown;

            DropPane = DtPaneType.Unknown;

            // The marker index starts at zero, the first display position.
            MarkerIndex = 0;
        }

        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列</summary>
        public string ToCommandLogString()
        {
            // Only effects and panes are logged; the source, data object, key states, marker index
            // and exception are not. With the constructor defaults this gives "DragEffects:None
            // DropEffects:None DragPane:Unknown DropPane:Unknown".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "DragEffects:{0} DropEffects:{1} DragPane:{2} DropPane:{3}",
                DragEffects, DropEffects, DragPane, DropPane);
        }

        #endregion
    }

    #endregion
}
