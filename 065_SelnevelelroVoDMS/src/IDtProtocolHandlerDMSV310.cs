using System;
using System.Collections.Generic;

using Selnevel.elroVo.Common.Data;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// プロトコルハンドラ
    /// DMS単体用 v3.1
    /// </summary>
    public interface IDtProtocolHandlerDMSV310 : IDtProtocolHandlerDMS
    {
        #region メソッド

        #region ファイルシステムウォッチ連携機能

        /// <summary>
        /// ファイルシステムイベント登録
        /// </summary>
        /// <param name="i_path">パス</param>
        /// <param name="i_notifyFilter">パスの変更フィルター</param>
        /// <param name="i_eventHandler">呼び出されるイベントハンドラ。</param>
        /// <param name="i_option">オプション。</param>
        void AddFileSystemWatcher(string i_path, System.IO.NotifyFilters i_notifyFilter, EventHandler<CDtFileSystemEventArgs> i_eventHandler, DtFileSystemWatcherOption i_option);

        /// <summary>
        /// ファイルシステムイベント登録解除
        /// </summary>
        /// <param name="i_path">パス</param>
        void RemoveFileSystemWatcher(string i_path);

        /// <summary>
        /// ファイルシステムイベント登録解除(一括)
        /// </summary>
        void ClearFileSystemWatcher();

        /// <summary>
        /// 登録したパスのリストを取得
        /// </summary>
        /// <returns>文字列の配列</returns>
        /// <remarks>(呼び出される可能性のあるメソッド定義：IList&lt;string&gt; GetFileSystemWatcherPathList()</remarks>
        IList<string> GetFileSystemWatcherPathList();

        #endregion ファイルシステムウォッチ連携機能

        #endregion メソッド
    }

}
