using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Selnevel.elroVo.Browser.Common
{
    /// <summary>
    /// ファイル一覧の列の構成 (CDtColumnConfig)。ファイル一覧のビュー (CDtFileListViewConverter) と
    /// ファイル一覧の管理 (CDtFileListManager) が列を読み、列の並べ替えを通知します。
    /// </summary>
    public interface IDtColumnConfig
    {
        /// <summary>
        /// 非表示の列を含むすべての列
        /// </summary>
        IList<CDtColumnInfo> AllColumns { get; }

        /// <summary>
        /// 表示中の列のコレクションが変わったときの処理 (GridView.Columns.CollectionChanged に登録します)。
        /// </summary>
        /// <param name="i_sender">イベントの送信元</param>
        /// <param name="i_e">イベント引数</param>
        void NotifyCollectionChangedEventHandler(Object i_sender, NotifyCollectionChangedEventArgs i_e);
    }
}
