/*
 * Tracks which preview pages currently hold a generated image and frees images when the process's
 * virtual memory grows too far past a baseline. SetUsedMemoryAtShowPreview records the baseline
 * and SetCacheThreshold sets the allowed growth in megabytes; IsOverThreshold compares current
 * usage with their sum. Add records pages in least-recently-used order and evicts first when over
 * the limit, while Remove and ClearCache drop entries. Eviction resets each chosen
 * CDtPreviewItemData so its image is regenerated later, and it skips pages still visible in the
 * preview area. Page indexes are checked against the PreviewInfoList of the thumbnail viewer
 * obtained from CDtEditorPreviewManager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Permissions;
using Selnevel.elroVo.Editor.Integrate.Preview;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer
{
    using DtImageCreateState = Selnevel.elroVo.Editor.Binder.Editor.DtImageCreateState;
  /// <summary>
  /// プレビュー情報のキャッシュクラス
  /// </summary>
  internal class CDtPreviewCacheManager
  {
    /// <summary>
    /// キャッシュ生成順に並んだページインデックスのリスト
    /// </summary>
    private List<int> m_cacheImageIndexList;
    /// <summary>
    /// Baseline virtual memory in bytes, captured by SetUsedMemoryAtShowPreview; it stays 0 until
    /// then, so IsOverThreshold measures from zero.
    /// </summary>
    public long m_usedMemoryAtShowPreview = 0;
    /// <summary>
    /// Allowed growth in bytes above the baseline; it is 0 until SetCacheThreshold runs, so any
    /// growth past the baseline counts as over.
    /// </summary>
    private long m_cacheThreshold = 0;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public CDtPreviewCacheManager()
    {
      // Index 0 holds the page least recently added or touched; Add appends to the end, so
      // eviction scanning from the front frees the oldest pages first.
      m_cacheImageIndexList = new List<int>();
    }

    /// <summary>
    /// オブジェクトの文字列表現を返します。
    /// </summary>
    /// <returns>オブジェクトを表する文字列</returns>
    public override string ToString()
    {
      return GetType().FullName;
    }

    /// <summary>
    /// プレビュー画面表示時に使用しているメモリ量を保持します。
    /// </summary>
    [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
    public void SetUsedMemoryAtShowPreview()
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
        //プロセスを取得
        Process process = Process.GetCurrentProcess();
        if (process != null)
        {
          // Reads the virtual memory size of the whole process in bytes, the same measure
          // IsOverThreshold reads later; calling this again replaces the baseline.
          m_usedMemoryAtShowPreview = process.VirtualMemorySize64;
        }
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        throw;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>
    /// キャッシュ起動クリアの閾値を設定します。
    /// </summary>
    /// <param name="i_cacheThreshold">プレビュー画面表示時に使用しているメモリ使用量からの余裕のサイズ</param>
    public void SetCacheThreshold(int i_cacheThreshold)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
        // Zero is accepted and makes any growth above the baseline count as over the threshold.
        if (i_cacheThreshold <0)
        {
          ArgumentOutOfRangeException argumentException = new ArgumentOutOfRangeException("i_cacheThreshold");
          CDtDefines.Logger.LogError("{0}", argumentException.Message);
          throw argumentException; 
        }
        // Converts megabytes to bytes; for example, 200 gives 209,715,200.
        m_cacheThreshold = i_cacheThreshold * 1024 * 1024;
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        throw;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>
    /// 閾値を超えていたらtrueを返します。
    /// </summary>
    /// <returns>
    /// true  - 閾値を上回っています。
    /// false - 閾値を下回っています。
    /// </returns>
    public bool IsOverThreshold()
    {
      bool isOverThreshold = false;
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
        //プロセスを取得
        Process process = Process.GetCurrentProcess();
        // The comparison is strict: with an 800 MB baseline and a 200 MB threshold, the result
        // turns true only once virtual memory exceeds 1000 MB, and equal usage is not over.
        if (process != null)
        {
          //初期化時に記憶したメモリ量と閾値を足して比べております。
          isOverThreshold =  m_cacheThreshold + m_usedMemoryAtShowPreview < process.VirtualMemorySize64;
        }
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        throw;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
      }
      return isOverThreshold;
    }

    /// <summary>
    /// キャッシュを追加します。
    /// </summary>
    /// <param name="i_pageIndex">プレビューページインデックス</param>
    public void Add(int i_pageIndex)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_pageIndex);
        bool isException = false;
        // The index is validated against the viewer's current PreviewInfoList, so callers must
        // pass indexes into that list.
        CDtMainWindow thumbnailViewer = CDtEditorPreviewManager.GetThumbnailViewer();
        //i_pageIndexが有効ならばキャッシュに追加
        if (0 <= i_pageIndex && i_pageIndex < thumbnailViewer.PreviewData.PreviewInfoList.Count)
        {
          CDtPreviewItemData previewItemData = thumbnailViewer.PreviewData.PreviewInfoList[i_pageIndex];
          if (previewItemData != null)
          {
            //キャッシュ内に含まれるか調べます。
            int cacheImageIndexList = m_cacheImageIndexList.IndexOf(i_pageIndex);
            //含まれなければ、キャッシュへの追加を行います。
            if (cacheImageIndexList < 0)
            {
              //閾値を超えていたらキャッシュをクリアします。
              if (IsOverThreshold())
              {
                // Frees at most one off-screen image now, and clearCache queues further rounds on
                // the dispatcher while usage stays over the threshold. The new page is appended
                // afterwards, so it is never its own eviction candidate in this call.
                clearCache(true);
              }
              m_cacheImageIndexList.Add(i_pageIndex);
            }
            //すでに含まれているなら、順序の入れ替えを行います。
            else
            {
              // Re-adding a cached page moves it to the end, marking it most recently used; no
              // eviction check runs on this path.
              m_cacheImageIndexList.RemoveAt(cacheImageIndexList);
              m_cacheImageIndexList.Add(i_pageIndex);
            }
          }
          else
          {
            isException = true;
          }
          
        }
        else
        {
          isException = true;
        }
        // An out-of-range index and a null list entry both end here with
        // ArgumentOutOfRangeException, logged once before the throw and again by the catch below.
        if (isException)
        {
          ArgumentOutOfRangeException argumentException = new ArgumentOutOfRangeException("i_pageIndex");
          CDtDefines.Logger.LogError("{0}", argumentException.Message);
          throw argumentException;
        }
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        throw;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>
    /// キャッシュを削除します。
    /// </summary>
    /// <param name="i_pageIndex">プレビューページインデックス</param>
    public void Remove(int i_pageIndex)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0}", i_pageIndex);
        CDtMainWindow thumbnailViewer = CDtEditorPreviewManager.GetThumbnailViewer();
        //i_pageIndexが有効ならばキャッシュから削除
        if (0 <= i_pageIndex && i_pageIndex < thumbnailViewer.PreviewData.PreviewInfoList.Count)
        {
          // A page that is not in the cache is silently ignored; only cached pages get their image
          // reset.
          int cacheImageIndexList= m_cacheImageIndexList.IndexOf(i_pageIndex);
          if ((0 <= cacheImageIndexList))
          {
            m_cacheImageIndexList.RemoveAt(cacheImageIndexList);
            CDtPreviewItemData previewData = thumbnailViewer.PreviewData.PreviewInfoList[i_pageIndex];
            clearCacheImage(previewData);
          }
        }
        else
        {
          // Out-of-range indexes throw even when the page was never cached.
          ArgumentOutOfRangeException argumentException = new ArgumentOutOfRangeException("i_pageIndex");
          CDtDefines.Logger.LogError("{0}", argumentException.Message);
          throw argumentException;
        }
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        throw;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>
    /// プレビュー画像のキャッシュをクリアします。
    /// </summary>
    /// <param name="i_isMinimalClear">
    /// true -  1枚クリアしたら終了
    /// false - 内部で保持しているクリア可能なキャッシュすべてをクリアする。
    /// </param>
    public void ClearCache(bool i_isMinimalClear)
    {
      try
      {
        CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
        // This public wrapper only adds function start and end logging; with false, every eligible
        // cached page is freed in a single pass.
        clearCache(i_isMinimalClear);
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        throw;
      }
      finally
      {
        CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
      }
    }
    #region 内部メソッド
    /// <summary>
    /// プレビュー画像のキャッシュクリアを行います。
    /// </summary>
    /// <param name="i_itemData">プレビューデータ</param>
    private static void clearCacheImage(CDtPreviewItemData i_itemData)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart("CDtPreviewCacheManager." + CIwLogger.GetMethodName(), null);
        // Resetting these four fields returns the item to the not-yet-generated state (Creating,
        // no image, not updated, fresh retry count), so the page can be rendered again when it is
        // shown.
        if (i_itemData != null)
        {
          //画像生成状態を作成中にする
          i_itemData.ImageState = DtImageCreateState.Creating;
          //プレビュー画像をnullにして、画像を削除する
          i_itemData.IconSource = null;
          i_itemData.IsUpdated = false;
          i_itemData.RetryCount = 0;
        }
        else
        {
          // A null item throws ArgumentNullException, which is logged before the throw and again
          // by the catch below.
          ArgumentNullException argumentNullException = new ArgumentNullException("i_itemData");
          CDtDefines.Logger.LogError("{0}", argumentNullException.Message);
          throw argumentNullException;
        }
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        throw;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd("CDtPreviewCacheManager." + CIwLogger.GetMethodName(), null);
      }
    }

    /// <summary>
    /// プレビュー画像のキャッシュクリアを行います。
    /// </summary>
    /// <param name="i_isMinimalClear">
    /// true -  1枚クリアしたら終了
    /// false - 内部で保持しているクリア可能なキャッシュすべてをクリアする。
    /// </param>
    private void clearCache(bool i_isMinimalClear)
    {
      try
      {
        CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), null);
        //閾値を超えていたらキャッシュをクリアします。
        if (IsOverThreshold())
        {
          //キャッシュを削除したページのページインデックスリスト
          List<int> isCleardCachePageList = new List<int>();

          // Work happens only while IsOverThreshold holds, so a queued SystemIdle round that finds
          // memory back under the limit does nothing and the chain of rounds stops.
          CDtMainWindow thumbnailViewer = CDtEditorPreviewManager.GetThumbnailViewer();
          //順にキャッシュのあるページインデックスを調べていきます。
          for (int index = 0; index < m_cacheImageIndexList.Count; index++)
          {
            // Entries whose index is no longer below PreviewInfoList.Count are skipped but stay in
            // the list; entries still in view or without an image are also kept.
            int cachedPageIndex = m_cacheImageIndexList[index];
            //過去の履歴からインデックスの有効かを調べます。
            if (cachedPageIndex < thumbnailViewer.PreviewData.PreviewInfoList.Count)
            {
              //ページが見えている範囲にあるかをIsWithinPreviewAreaをみて調べます。
              //見えている範囲になければキャッシュ画像として保持しているバッファを解放します。
              CDtPreviewItemData previewItemData =thumbnailViewer.PreviewData.PreviewInfoList[cachedPageIndex];
              // A candidate must be outside the preview area and still hold an image; for example,
              // with the list [4,9,2], where 4 is visible and 9 and 2 are off-screen with images,
              // a minimal clear frees only 9.
              if (!(previewItemData.IsWithinPreviewArea) && previewItemData.IconSource != null)
              {
                //プレビューページを示す情報が保持する画像のキャッシュをクリアします。
                clearCacheImage(previewItemData);
                //table削除する対象にページインデックスを追加します。
                isCleardCachePageList.Add(cachedPageIndex);
                //1つクリアして終了の場合はここで終わる。
                if (i_isMinimalClear)
                {
                  //配列から処理分を先に削除する
                  Action<bool> action = clearCache;
                  // Schedules another minimal round at SystemIdle priority, so eviction proceeds
                  // one image per idle turn until memory drops under the threshold.
                  thumbnailViewer.Dispatcher.BeginInvoke(action, System.Windows.Threading.DispatcherPriority.SystemIdle, i_isMinimalClear);
                  // Stops scanning; the freed index is still removed from the list below before
                  // returning.
                  break;
                }
              }
            }
          }
          //配列から削除する
          m_cacheImageIndexList = m_cacheImageIndexList.Except(isCleardCachePageList).ToList();
        }
      }
      catch (Exception exception)
      {
        CDtDefines.Logger.LogErrorException(exception);
        throw;
      }
      finally
      {
        CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), null);
      }
    }
    #endregion
  }
}
