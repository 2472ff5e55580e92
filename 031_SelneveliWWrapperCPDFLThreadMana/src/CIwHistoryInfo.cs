/*
 * Read-only-from-outside view of one managed undo/redo history entry. The constructor takes the
 * annotation ID and markup quads from the managed entry and wraps its page in a CIwDALVINIAPage
 * bound to the given thread.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// Undo情報クラス
    /// </summary>
    public class CIwHistoryInfo
    {
        #region メンバ
        /// <summary>
        /// 注釈ID
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 AnnotationID
        {
            get;
            private set;
        }

        /// <summary>
        /// Undo/Redo履歴があるページ
        /// </summary>
        public CIwDALVINIAPage DalviniaPage
        {
            get;
            private set;
        }

        /// <summary>
        /// テキスト付箋の場合にマークアップ対象テキストの領域
        /// </summary>
        public CIwQuadInfo[] MarkupTextQuad
        {
            get;
            private set;
        }
        #endregion メンバ

        #region コンストラクタ

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        private CIwHistoryInfo()
        {
            // The private default constructor is reachable only from inside this class, so outside
            // code can only build instances from a managed entry.
            this.AnnotationID = 0;
            this.DalviniaPage = null;
            this.MarkupTextQuad = null;
        }

        #endregion

        #region CIwHistoryInfo
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_iwHistoryInfo">Undo情報クラス</param>
        /// <param name="i_thread">スレッド</param>
        public CIwHistoryInfo(Managed.CIwHistoryInfo i_iwHistoryInfo, CIwSynchronousThread i_thread)
        {
            try
            {
                // A null entry throws ArgumentNullException. i_thread is not checked here and goes
                // straight to the page wrapper.
                if (i_iwHistoryInfo == null)
                {
                    ArgumentNullException exception = new ArgumentNullException("i_iwHistoryInfo");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }

                AnnotationID = i_iwHistoryInfo.AnnotationID;
                // The managed page is passed to the CIwDALVINIAPage constructor as is, null
                // included.
                DalviniaPage = new CIwDALVINIAPage(i_iwHistoryInfo.DALVINIAPage, i_thread);
                MarkupTextQuad = i_iwHistoryInfo.MarkupTextQuad;
            }
            finally
            {
                //nothing
            }
        }
        #endregion

    }
}
