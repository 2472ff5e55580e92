/*
 * Carries the arguments for a memo command: the item acted on, how its memo is updated, whether
 * the window closes, and whether a conflict check runs. The item, update type and close flag are
 * read-only after construction. The conflict-check flag starts true and can be changed later. The
 * log string combines all four values, with the item address passed through GetHashString.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using System.Windows;

namespace Selnevel.elroVo.Browser.ViewModel.Common
{
    #region CDtMemoArgs

    /// <summary>メモコマンドに渡すパラメータ</summary>
    public class CDtMemoArgs : IDtCommandArgs
    {
        #region プロパティ

        /// <summary>メモ更新方法</summary>
        private DtMemoUpdateType m_memoUpdateType;

        /// <summary>操作対象アイテム</summary>
        private IDtViewItemInfo m_item;

        /// <summary>ウィンドウが閉じられるタイミングか</summary>
        private bool m_isNecessaryToBeClosed = true;

        /// <summary>競合チェックが必要か</summary>
        private bool m_isNecessaryCompetitionCheck = true;

        /// <summary>コンストラクタ</summary>
        /// <param name="i_item">操作対象アイテム</param>
        /// <param name="i_memoUpdateType">メモ更新方法</param>
        /// <param name="i_isNecessaryToBeClosed">ウィンドウが閉じられるタイミングか</param>
        public CDtMemoArgs(IDtViewItemInfo i_item, DtMemoUpdateType i_memoUpdateType, bool i_isNecessaryToBeClosed)
        {
            // The conflict-check flag is not a constructor argument. It stays true until
            // IsNecessaryCompetitionCheck is assigned.
            m_item = i_item;
            m_memoUpdateType = i_memoUpdateType;
            // The constructor argument overrides the field initializer of true, so the close flag
            // always reflects what the caller passed.
            m_isNecessaryToBeClosed = i_isNecessaryToBeClosed;
        }

        /// <summary>MemoUpdateType</summary>
        public DtMemoUpdateType MemoUpdateType
        {
            get { return m_memoUpdateType; }
        }

        /// <summary>操作対象アイテム</summary>
        public IDtViewItemInfo Item
        {
            get { return m_item; }
        }

        /// <summary>ウィンドウが閉じられるタイミングか</summary>
        public bool IsNecessaryToBeClosed
        {
            get { return m_isNecessaryToBeClosed; }
        }

        /// <summary>競合チェックが必要か</summary>
        public bool IsNecessaryCompetitionCheck
        {
            get { return m_isNecessaryCompetitionCheck; }
            // This is the only writable property, so a handler can turn off the conflict check on
            // an existing args object.
            set { m_isNecessaryCompetitionCheck = value; }
        }

        #endregion

        #region logクラスメソッド

        /// <summary>ログ出力用文字列</summary>
        public string ToCommandLogString()
        {
            // Item is hashed through GetHashString, and a null item passes null. A sample output
            // is "MemoUpdateType:X IsNecessaryToBeClosed:True IsNecessaryCompetitionCheck:True
            // Item:<hash>".
            return string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "MemoUpdateType:{0} IsNecessaryToBeClosed:{1} IsNecessaryCompetitionCheck:{2} Item:{3}",
                MemoUpdateType, IsNecessaryToBeClosed, IsNecessaryCompetitionCheck,
                CIwLogger.GetHashString(m_item?.Address));
        }

        #endregion
    }

    #endregion
}
