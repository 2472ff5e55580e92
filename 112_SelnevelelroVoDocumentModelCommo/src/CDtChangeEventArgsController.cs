/*
 * Routes change packs to the Notifly subscriber, either at once or in batches. Outside a cache
 * window, TryNotify passes each pack straight to notifyChangeEventArgs. After BeginCache,
 * TryNotify merges each pack into the one cached CDtChangeIwbEventArgs instead, and EndCache
 * delivers that merged pack and closes the window. Every state change and delivery runs under
 * m_syncRoot, so the subscriber is invoked while that lock is held. A delivery with a subscriber
 * attached, or a failure inside TryNotify or EndCache, replaces the cached pack with a fresh empty
 * one through Reset.
 */
using System;
using System.Globalization;

namespace Selnevel.elroVo.DocumentModel.Common
{
    /// <summary>
    /// イベント引数のコントローラクラス.
    /// </summary>
    public class CDtChangeEventArgsController
    {
        /// <summary>ログのクラス名.</summary>
        private const string LOG_CLASS_NAME = "CDtChangeEventArgsController";


        #region プロパティ関数
        /// <summary>
        /// IWBから通知される変更データのパック.
        /// </summary>
        public CDtChangeIwbEventArgs ChangeEventArgs
        {
            // Returns whatever pack object is current. Reset swaps in a new instance, so a
            // reference read before a delivery or a Reset keeps pointing at the old pack.
            get { return _changeInfomation; }
        }
        #endregion


        #region メンバ変数
        /// <summary>
        /// キャッシュ中かどうか.
        /// </summary>
        private bool m_isBegin;

        /// <summary>
        /// キャッシュしている変更データのパック.
        /// </summary>
        private CDtChangeIwbEventArgs _changeInfomation;

        /// <summary>
        /// 排他制御用のオブジェクト.
        /// </summary>
        private readonly object m_syncRoot = new object();
        #endregion


        #region コンストラクタ
        /// <summary>
        /// デフォルト コンストラクタです。
        /// </summary>
        public CDtChangeEventArgsController()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("CDtChangeEventArgsController.CDtChangeEventArgsController"), null);

                // 同期情報クラスのインスタンスを生成.
                this._changeInfomation = new CDtChangeIwbEventArgs();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("CDtChangeEventArgsController.CDtChangeEventArgsController"), null);
            }
        }
        #endregion


        #region デリゲート、イベント
        /// <summary> 同期情報の通知 </summary>
        public Action<CDtChangeEventArgs> Notifly;
        #endregion


        #region インターフェース

        /// <summary>
        /// 変更データのキャッシュを開始する.
        /// </summary>
        public void BeginCache()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("CDtChangeEventArgsController.BeginCache"), null);

                lock(m_syncRoot)
                {
                    // While this is true, TryNotify merges instead of delivering. Calls do not
                    // nest: two BeginCache calls are closed by a single EndCache.
                    this.m_isBegin = true;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("CDtChangeEventArgsController.BeginCache"), null);
            }
        }

        /// <summary>
        /// 変更データのキャッシュを終了する.
        /// </summary>
        public void EndCache()
        {
            try 
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("CDtChangeEventArgsController.EndCache"), null);
                
                // The cached pack is delivered whether or not BeginCache was called before.
                lock (m_syncRoot)
                {
                    // キャッシュを開始してる場合はここで一旦通知（実際に通知するかは、パック内のbool値をチェック）
                    notifyChangeEventArgs(_changeInfomation);
                }
            } 
            catch (Exception)
            {
                // On failure the cached changes are dropped before the exception is rethrown, so a
                // later EndCache does not deliver them again.
                Reset();
                
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("CDtChangeEventArgsController.EndCache"), null);
                
                // Runs on success and on failure, so the cache window is always closed once
                // EndCache is entered.
                this.m_isBegin = false;
            }
        }

        /// <summary>
        /// 変更データのパックを、
        /// 通知を試行する.
        /// </summary>
        /// <param name="i_eventArgs">変更データのパック.</param>
        /// <returns>通知の有無.</returns>
        public bool TryNotify(CDtChangeEventArgs i_eventArgs)
        {
            bool do_notify = false;
            
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("CDtChangeEventArgsController.TryNotify"), string.Format("Argument1 = {0}","CDtChangeEventArgs"));
                
                lock (m_syncRoot)
                {
                    // Example: with no BeginCache, the pack is passed on and true is returned,
                    // even if it holds no changes and the subscriber is never called. After
                    // BeginCache, the pack is folded into the cached pack and false is returned.
                    if (!this.m_isBegin)
                    {
                        // A direct delivery also runs Reset when a subscriber is attached, so the
                        // cached pack is replaced here too.
                        notifyChangeEventArgs(i_eventArgs);
                        do_notify = true;
                    }
                    else
                    {
                        mergeChangeEventArgs(i_eventArgs);
                        do_notify = false;
                    }
                }
            }
            catch (Exception)
            {
                Reset();
                
                throw;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("CDtChangeEventArgsController.TryNotify"), string.Format("Return = {0}", do_notify));
            }
            
            return do_notify;
        }

        /// <summary>
        /// キャッシュ情報すべてをデフォルト値に戻す.
        /// </summary>
        public void Reset()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(string.Format("CDtChangeEventArgsController.Reset"), null);
                
                lock (m_syncRoot)
                {
                    // A new object is assigned rather than the old one being cleared, so a pack
                    // already handed to the subscriber stays intact.
                    _changeInfomation = new CDtChangeIwbEventArgs();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(string.Format("CDtChangeEventArgsController.Reset"), null);
            }
        }

        /// <summary>
        /// 文字列表現.
        /// </summary>
        /// <returns>文字列表現</returns>
        public override string ToString()
        {
            var str = string.Empty;

            try
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                builder.AppendFormat(CultureInfo.CurrentCulture, ", ChangeEventArgs: {0}", ChangeEventArgs);

                str = builder.ToString();
            }
            catch (Exception)
            {
                str = string.Empty;
                throw;
            }

            return str;
        }
        #endregion
        

        #region メンバー関数
        /// <summary>
        /// 変更データのパックを、
        /// アプリケーション層へ通知.
        /// </summary>
        /// <param name="i_changeEventArgs">変更データのパック.</param>
        private void notifyChangeEventArgs(CDtChangeEventArgs i_changeEventArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(string.Format("CDtChangeEventArgsController.notifyChangeEventArgs"), string.Format("Argument1 = {0}","CDtChangeEventArgs"));
                
                // With no subscriber, nothing is delivered and Reset is skipped, so the cached
                // pack keeps its data for a later EndCache.
                if (this.Notifly != null)
                {
                    // 何かしらの変更がある場合のみ通知
                    if (i_changeEventArgs.HasChangedData())
                    {
                        // The subscriber gets the same object, not a copy. Because C# lock is
                        // reentrant, it may call back into this controller on the same thread,
                        // while other threads calling in wait until it returns.
                        this.Notifly(i_changeEventArgs);
                    }
                    
                    // Runs even when the pack had no changes, so an empty cache is also renewed.
                    Reset();
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(string.Format("CDtChangeEventArgsController.notifyChangeEventArgs"), null);
            }
        }

        /// <summary>
        /// 変更データのパックを、
        /// キャッシュしている変更データのパックとマージ.
        /// </summary>
        /// <param name="i_changeEventArgs">変更データのパック.</param>
        private void mergeChangeEventArgs(CDtChangeEventArgs i_changeEventArgs)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(string.Format("CDtChangeEventArgsController.mergeChangeEventArgs"), string.Format("Argument1 = {0}","CDtChangeEventArgs"));

                // A null pack is ignored. Merge is virtual, so a plain CDtChangeEventArgs
                // contributes only what CDtChangeEventArgs.Merge handles.
                if (i_changeEventArgs != null)
                {
                    _changeInfomation.Merge(i_changeEventArgs);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(string.Format("CDtChangeEventArgsController.mergeChangeEventArgs"), null);
            }
        }
        #endregion
    }
}
