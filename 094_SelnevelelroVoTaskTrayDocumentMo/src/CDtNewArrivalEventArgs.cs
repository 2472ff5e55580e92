using System;
using System.Collections;

namespace Selnevel.elroVo.TaskTray.DocumentMonitor
{
    /// <summary>
    /// 新着監視イベント引数クラスです。
    /// </summary>
    /// <remarks>
    /// <pre>
    /// 新着監視の結果を取得する際に使用します。
    /// </pre>
    /// </remarks>
    public class CDtNewArrivalEventArgs : EventArgs
    {
        #region -Instance variable-

        /// <summary>
        /// 結果
        /// </summary>
        private ArrayList m_resultList;

        #endregion -Instance variable-

        #region -Properties-

        /// <summary>
        /// キャビネットパスを取得設定します
        /// </summary>
        /// <remarks>
        /// <pre>
        /// 本プロパティの値を入力値として利用しています。
        /// </pre>
        /// </remarks>
        /// <value>キャビネットパス</value>
        public string CabinetPath { get; set; }

        /// <summary>
        /// フォルダパスを取得設定します
        /// </summary>
        /// <remarks>
        /// <pre>
        /// 本プロパティの値を入力値として利用しています。
        /// </pre>
        /// </remarks>
        /// <value>フォルダパス</value>
        public string FolderPath { get; set; }

        /// <summary>
        /// フォルダ名を取得設定します。
        /// </summary>
        /// <remarks>
        /// <pre>
        /// 本プロパティは出力する値を格納します。
        /// </pre>
        /// </remarks>
        /// <value>フォルダ名</value>
        public string FolderName { get; set; }

        /// <summary>
        /// ファイルパスを取得設定します。
        /// </summary>
        /// <remarks>
        /// <pre>
        /// 本プロパティは出力する値を格納します。
        /// </pre>
        /// </remarks>
        /// <value>ファイルパス</value>
        public string FilePath { get; set; }

        /// <summary>
        /// 結果リストを取得します。
        /// </summary>
        /// <remarks>
        /// <pre>
        /// 本プロパティから取得する値はCDtNewArrivalResultクラスを保持しています。
        /// </pre>
        /// </remarks>
        /// <value>結果リスト</value>
        public ArrayList ResultList { get { return m_resultList; } }

        #endregion -Properties-

        #region -Public Methods-

        /// <summary>
        /// 結果リストを設定する
        /// </summary>
        /// <param name="i_resultList">結果リスト</param>
        public void SetResultList(ArrayList i_resultList)
        {
            // Stores the caller's list itself, not a copy, so changes made through either
            // reference show in ResultList. Until this is called, ResultList returns null.
            m_resultList = i_resultList;
        }

        #endregion -Public Methods-
    }
}
