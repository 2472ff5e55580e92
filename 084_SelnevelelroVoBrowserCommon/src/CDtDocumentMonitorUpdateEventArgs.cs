using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.Browser.Common
{
    /*! \brief ブラウザフレーム間 文書更新情報 EventArgsクラス
     * 
     */
    /// <summary>
    /// ブラウザフレーム間 文書更新情報 EventArgsクラス
    /// </summary>
    public class CDtDocumentMonitorUpdateEventArgs : EventArgs
    {
        /*! \brief 変更文書ファイルパス（共通用）
         * 
         */
        IList<string> m_documentPathList;

        /*! \brief 特殊文書監視用のデータ
         * 
         */
        Object m_detailData;

        /*! \brief フォルダパス
         * 
         */
        string m_folderPath = string.Empty;

        /// <summary>
        /// 変更文書パスのリスト
        /// </summary>
        public IList<string> DocumentPathList
        {
            // This is null until SetDocumentPathList is called. The list is kept by reference, so
            // changes the caller makes afterwards show through here.
            get { return m_documentPathList; }
        }

        /// <summary>
        /// フォルダパス
        /// </summary>
        public string FolderPath
        {
            // The default is an empty string rather than null, unless null is assigned explicitly.
            get { return m_folderPath; }
            set { m_folderPath = value; }
        }

        /// <summary>
        /// 特殊文書監視用のデータ
        /// </summary>
        public Object DetailData
        {
            get { return m_detailData; }
            set { m_detailData = value; }
        }

        /// <summary>
        /// 文書パスのリストのセット
        /// （セットした後は、DocumentPathListで取得）
        /// </summary>
        /// <param name="i_documentPathList">文書パスのリスト</param>
        public void SetDocumentPathList(IList<string> i_documentPathList)
        {
            m_documentPathList = i_documentPathList;
        }
    }
}
