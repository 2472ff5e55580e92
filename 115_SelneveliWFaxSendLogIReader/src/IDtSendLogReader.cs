using System;
using System.Collections.Generic;

namespace Selnevel.iW.FaxSendLog.IReader
{
    /// <summary>
    /// FAX送信履歴テーブル読み込みクラスのインターフェース。
    /// </summary>
    public interface IDtSendLogReader
    {
        /// <summary>
        /// <para>FAX送信履歴を読み込む。</para>
        /// </summary>
        /// <param name="i_cabinetPath">読み込む情報の先頭カラムと同じ文字列。</param>
        /// <param name="i_documentID">読み込む情報の末尾カラムと同じ文字列。</param>
        /// <param name="i_sendAfter">有効日付に範囲指定する開始日付。</param>
        /// <returns>i_cabinetPath ～ i_documentID間の情報</returns>
        IDictionary<string, Object> Read(string i_cabinetPath, string i_documentID, DateTime i_sendAfter);
    }
}
