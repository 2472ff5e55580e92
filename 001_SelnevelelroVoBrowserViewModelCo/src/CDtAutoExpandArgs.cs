/*
 * Carries the tree node that an auto-expand command should open, plus an optional drag data
 * object, and builds a log string from the node's address. The target node is fixed when the
 * object is created. The data object can be replaced at any time.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System.Windows;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtAutoExpandArgs

    /// <summary>自動ツリーコマンドに渡すパラメータ</summary>
    public class CDtAutoExpandArgs : IDtCommandArgs
    {

        #region プロパティ
        /// <summary>DataObject</summary>
        public IDataObject DataObject { get; set; }

        /// <summary>遷移先</summary>
        private CDtTreeItemViewModel m_targetNode = null;
        /// <summary>遷移先</summary>
        public CDtTreeItemViewModel TargetNode
        {
            get
            {
                return m_targetNode;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>コンストラクタ</summary>
        /// <param name="i_targetNode">targetNode</param>
        public CDtAutoExpandArgs(CDtTreeItemViewModel i_targetNode)
        {
            // The target is set only here, because TargetNode has no setter; pointing at another
            // node needs a new args object.
            m_targetNode = i_targetNode;
        }

        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列</summary>
        public string ToCommandLogString()
        {
            // With null-conditional access, a null target node or a node without a ViewItem passes
            // null to GetHashString instead of throwing.
            return CIwLogger.GetHashString(m_targetNode?.ViewItem?.Address);
        }

        #endregion

    }

    #endregion
}
