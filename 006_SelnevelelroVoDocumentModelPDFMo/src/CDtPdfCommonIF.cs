/*
 * Wraps a CDtAccessPDF that other objects share, and exposes image checks, undo/redo, copy state
 * and text-search geometry on top of it. IsImageCanBeUsed, Undo and Redo log their start and end,
 * log and rethrow any exception, and otherwise pass straight through. GetSearchTextInfo asks the
 * access object for the hit count, fetches each hit's quads, and sends hits with more than one
 * quad to SetMultipleQuadList, which joins quads that touch within QUAD_THRESHOLD into groups.
 * Dispose only drops the reference and leaves the access object to its owner.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Linq;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
  public class CDtPdfCommonIF : IDisposable
  {
    /// <summary>
    /// Tolerance, in the units of the quad coordinates, for treating two corners as touching: a gap
    /// of 0.2 between one quad's right edge and the next one's left edge counts as adjacent, and a
    /// gap of 0.3 does not.
    /// </summary>
    const Double QUAD_THRESHOLD = 0.25;

    #region Log
    private const String LOG_CLASS_NAME = "CDtPdfCommonIF";
    #endregion

    #region Private member
    /// <summary>
    /// Not owned here: Dispose clears this reference without disposing the object, and m_disposed
    /// makes that happen once.
    /// </summary>
    private CDtAccessPDF m_orignalPdf;
    private bool m_disposed;
    #endregion

    #region Constructor
    public CDtPdfCommonIF(CDtAccessPDF i_orignalPdf)
    {
      m_disposed = false;
      m_orignalPdf = i_orignalPdf;
    }
    #endregion

    #region Dispose
#pragma warning disable CS1591
    public void Dispose()
    {
      // If you need thread safety, use a lock around these  
      // operations, as well as in your methods that use the resource. 
      Dispose(/*bDispose:*/ true);

      // Take yourself off the Finalization queue  
      // to prevent finalization code for this object 
      // from executing a second time.
      GC.SuppressFinalize(this);
    }
#pragma warning restore CS1591

    protected virtual void Dispose(bool bDispose)
    {
      // If you need thread safety, use a lock around these  
      // operations, as well as in your methods that use the resource. 
      if (!m_disposed)
      {
        m_orignalPdf = null;

        m_disposed = true;
      }
    }
    #endregion

    #region Public method

    /* **********************************************************************/
    /*                        [ IsImageCanBeUsed ]                          */
    /*                                                                      */
    /*  Name    : IsImageCanBeUsed                                          */ 
    /*  Function: 埋め込み出来るイメージか調べる                                */
    /*  Input   : imageFilePath       イメージファイルパス                    */
    /*  Output  : true:埋め込み出来る, false:出来ない                         */
    /* **********************************************************************/
    public bool IsImageCanBeUsed(String i_imageFilePath)
    {
      // When the access object throws, the exception is logged and rethrown, and the finally block
      // still writes the end entry with the result still false.
      Boolean l_result = false;

      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsImageCanBeUsed", "Argument1 = {0}", i_imageFilePath);
        l_result = m_orignalPdf.IsImageCanBeUsed(i_imageFilePath);
      }
      catch (Exception e)
      {
        CDtDefines.LOGGER.LogErrorException(e);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsImageCanBeUsed", "Return = {0}", l_result);
      }

      return l_result;
    }

    /// <summary>
    /// 使用できないイメージを使用できるイメージに置き換える
    /// </summary>
    /// <param name="io_stampAnnotationInfo">公印アノテーションデータ構造</param>
    /// <param name="i_temporaryImageFolder">テンポラリイメージファイル格納ディレクトリ</param>
    /// <returns>true:処理成功、false:処理失敗</returns>
    public bool ReplaceSupportedImageFile(CDtStampAnnotationInfo io_stampAnnotationInfo, String i_temporaryImageFolder)
    {
      // Returns true only when the logo file was unusable and a converted copy in the temporary
      // folder passes the same check; LogoFilePath is then rewritten to that copy. An already
      // usable file, a null argument, an empty or still unusable conversion, or any exception all
      // give false with the path unchanged, so false alone does not mean the image is unusable.
      bool l_result = false;
      try
      {
        if ((i_temporaryImageFolder != null) && (io_stampAnnotationInfo != null))
        {
          string l_imageFile = io_stampAnnotationInfo.LogoFilePath;

          if (!IsImageCanBeUsed(l_imageFile))
          {
            string l_convertedImageFile = CDtPDFModelCommon.GetConvertedImageFile(l_imageFile, i_temporaryImageFolder);
            if (!String.IsNullOrEmpty(l_convertedImageFile) && IsImageCanBeUsed(l_convertedImageFile))
            {
              io_stampAnnotationInfo.LogoFilePath = l_convertedImageFile;
              l_result = true;
            }
          }
        }
      }
      catch
      {
      }

      // Exceptions from IsImageCanBeUsed, which it logs and rethrows, stop at the empty catch
      // above, so callers see them only as a false result.
      return l_result;
    }
    /// <summary>
    /// Undoする。
    /// </summary>
    public void Undo()
    {
      // Passes straight through to the access object; a failure is logged and rethrown, and the
      // end entry is still written.
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Undo", null);

        m_orignalPdf.Undo();

        return;
      }
      catch (Exception e)
      {
        CDtDefines.LOGGER.LogErrorException(e);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Undo", null);
      }
    }

    /// <summary>
    /// Redoする。
    /// </summary>
    public void Redo()
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Redo", null);

        m_orignalPdf.Redo();

        return;
      }
      catch (Exception e)
      {
        CDtDefines.LOGGER.LogErrorException(e);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Redo", null);
      }
    }
    /// <summary>
    /// テキストの座標取得・・パフォーマンス
    /// 矩形座標は凸面体になっている
    /// </summary>
    /// <param name="pageIndex">ページインデックス</param>
    /// <param name="wordList">文字列</param>
    /// <param name="searchMode">SearchMode On,On</param>
    /// <param name="searchOption">検索オプション　1.大文字小文字,2.単語単位</param>
    /// <returns>テキスト座標</returns>
    public PdfQuad[][][] GetSearchTextInfo(Int32 pageIndex, IList<String> wordList,
      DtSearchMode searchMode, DtSearchOption searchOption)
    {
      // The result holds one entry per hit, each entry holds groups, and each group holds joined
      // or neighbouring quads. GetSearchCount is called first, and its count sets which
      // GetSearchInfo indexes (0 to count-1) are read. A count of zero returns an empty array.
      try
      {
        IList<CDtManuscriptTextSearchInfo> l_manuscriptTextSearchInfoList = new List<CDtManuscriptTextSearchInfo>();
        //Get no.of searched text found
        Int32 l_searchCount = m_orignalPdf.GetSearchCount(pageIndex, wordList, searchMode, searchOption);
        PdfQuad[] l_quadList = new PdfQuad[l_searchCount];
        // Passed by ref into SetMultipleQuadList, which reassigns it at its start; its value is
        // not read again here.
        PdfQuad l_quadPrev = null;
        PdfQuad[][] l_pdfQuadArrays = new PdfQuad[0][];
        PdfQuad[][][] l_pdfQuadLists = new PdfQuad[l_searchCount][][];

        if (l_searchCount > 0)
        {
          for (Int32 l_index = 0; l_index < l_searchCount; l_index++)
          {
            // Mono search一つ文字列ずつ検索
            List<List<PdfQuad>> l_orgList = new List<List<PdfQuad>>();
            List<PdfQuad> l_resultList = new List<PdfQuad>();
            l_manuscriptTextSearchInfoList.Add(m_orignalPdf.GetSearchInfo(l_index));

            // Each hit is assumed to carry at least one quad, since the single-quad branch below
            // reads index 0.
            l_quadList = new PdfQuad[l_manuscriptTextSearchInfoList[l_index].QuadList.Count];

            Int32 tempPdfSetCount = 0;
            foreach (CDtQuad l_pdfBufferQuad in l_manuscriptTextSearchInfoList[l_index].QuadList.ToArray())
            {
              l_quadList[tempPdfSetCount] = new PdfQuad(l_pdfBufferQuad.LeftTop, l_pdfBufferQuad.RightTop,
                l_pdfBufferQuad.LeftBottom, l_pdfBufferQuad.RightBottom);
              tempPdfSetCount++;
            }

            // Only hits with two or more quads go through grouping; a single quad becomes a group
            // of one.
            if(l_quadList.Length >1)
            {
              l_orgList = SetMultipleQuadList(l_quadList, ref l_quadPrev);
            }
            else //if we have just one element
            {
              l_resultList.Add(l_quadList[0]);
              l_orgList.Add(l_resultList);
            }

            l_pdfQuadArrays = new PdfQuad[l_orgList.Count][];

            for (Int32 l_bufferCount = 0; l_bufferCount < l_orgList.Count; l_bufferCount++)
            {
              l_pdfQuadArrays[l_bufferCount] = new PdfQuad[l_orgList[l_bufferCount].Count];
              for (Int32 l_tempCount = 0; l_tempCount < l_orgList[l_bufferCount].Count; l_tempCount++)
              {
                l_pdfQuadArrays[l_bufferCount][l_tempCount] = l_orgList[l_bufferCount][l_tempCount];
              }
            }
            
            // Every quad is built again, IsVertical included, so the returned PdfQuad objects are
            // separate from the ones SetMultipleQuadList changed in place.
            l_pdfQuadLists[l_index] = new PdfQuad[l_pdfQuadArrays.Length][];
            for (Int32 l_setQuadCount =0; l_setQuadCount<l_pdfQuadArrays.Length;l_setQuadCount++)
            {
              l_pdfQuadLists[l_index][l_setQuadCount] = new PdfQuad[l_pdfQuadArrays[l_setQuadCount].Length];
              for (Int32 l_pdfQuadSetCount = 0; l_pdfQuadSetCount < l_pdfQuadArrays[l_setQuadCount].Length; l_pdfQuadSetCount++)
              {
                l_pdfQuadLists[l_index][l_setQuadCount][l_pdfQuadSetCount] = new PdfQuad(l_pdfQuadArrays[l_setQuadCount][l_pdfQuadSetCount].TopLeft,
                  l_pdfQuadArrays[l_setQuadCount][l_pdfQuadSetCount].TopRight,
                  l_pdfQuadArrays[l_setQuadCount][l_pdfQuadSetCount].BottomLeft,
                  l_pdfQuadArrays[l_setQuadCount][l_pdfQuadSetCount].BottomRight,
                  l_pdfQuadArrays[l_setQuadCount][l_pdfQuadSetCount].IsVertical);
              }
            }
          }
        }

        return l_pdfQuadLists;
      }
      catch (Exception e)
      {
        CDtDefines.LOGGER.LogErrorException(e);
        throw;
      }
      finally
      {
      }
    }

    /// <summary>
    /// Walks the quads in order and compares each one with quadPrev, which always holds the
    /// previous quad's own corners from before any merge. Four tests are tried in turn, and a quad
    /// that passes none closes the current group. Merges replace entries of quadArr in place.
    /// Example: A, B, C in a row, each touching the next: B becomes a quad from A's left edge to
    /// B's right edge, then C becomes one from that left edge to C's right edge, and the group ends
    /// up holding only that last quad.
    /// </summary>
    private static List<List<PdfQuad>> SetMultipleQuadList(PdfQuad[] quadArr, ref PdfQuad quadPrev)
    {
      try
      {
        List<List<PdfQuad>> l_pdfQuadList = new List<List<PdfQuad>>();
        List<PdfQuad> l_pdfQuadBuffer = new List<PdfQuad>();

        quadPrev = new PdfQuad(quadArr[0].TopLeft, quadArr[0].TopRight, quadArr[0].BottomLeft, quadArr[0].BottomRight);
        for (int index =1;index < quadArr.Length; index++)
        {
          // 水平に並んだトップ矩形
          if (Math.Abs(quadArr[index].TopLeft.X - quadPrev.TopRight.X) < QUAD_THRESHOLD)
          {
            // Horizontal join: the current top-left corner lies within the threshold of the
            // previous top-right corner in both X and Y, for example (50.1, 10.05) against (50,
            // 10).
            if (Math.Abs(quadArr[index].TopLeft.Y - quadPrev.TopRight.Y) < QUAD_THRESHOLD)
            {
              //check & Remove element
              if(l_pdfQuadBuffer.Contains(quadArr[index-1]))
              {
                l_pdfQuadBuffer.Remove(quadArr[index - 1]);
              }
              // MultiQuadに変更
              quadPrev = new PdfQuad(quadArr[index].TopLeft, quadArr[index].TopRight, quadArr[index].BottomLeft, quadArr[index].BottomRight);
              // The left edge comes from quadArr[index-1], which may already be a merge, so a run
              // keeps growing from the first quad's left edge; the earlier entry was removed
              // above, so only the widest quad stays in the group.
              quadArr[index] = new PdfQuad(quadArr[index - 1].TopLeft, quadArr[index].TopRight, quadArr[index - 1].BottomLeft, quadArr[index].BottomRight);
              l_pdfQuadBuffer.Add(quadArr[index]);

              continue;
            }
          }
          // 水平に並んだボトム矩形（2つの単語で噛み合った場合）
          if (Math.Abs(quadArr[index].TopLeft.X - quadPrev.TopRight.X) < QUAD_THRESHOLD)
          {
            // The X edges touch but the tops do not line up. If either right-hand corner of the
            // previous quad lies strictly between the current TopLeft.Y and BottomLeft.Y, both
            // quads stay in the group unmerged. The remove-then-add keeps quadArr[index-1] from
            // appearing twice.
            if ((quadPrev.BottomRight.Y > quadArr[index].TopLeft.Y && quadPrev.BottomRight.Y < quadArr[index].BottomLeft.Y) ||
              (quadPrev.TopRight.Y > quadArr[index].TopLeft.Y && quadPrev.TopRight.Y < quadArr[index].BottomLeft.Y))
            {
              //check & Remove element
              if (l_pdfQuadBuffer.Contains(quadArr[index - 1]))
              {
                l_pdfQuadBuffer.Remove(quadArr[index - 1]);
              }
              quadPrev = new PdfQuad(quadArr[index].TopLeft, quadArr[index].TopRight, quadArr[index].BottomLeft, quadArr[index].BottomRight);
              l_pdfQuadBuffer.Add(quadArr[index - 1]);
              l_pdfQuadBuffer.Add(quadArr[index]);

              continue;
            }
          }
          //縦に並んだ左側矩形
          if (Math.Abs(quadArr[index].TopLeft.X - quadPrev.BottomLeft.X) < QUAD_THRESHOLD)
          {
            // Vertical join: the current top-left touches the previous bottom-left within the
            // threshold; the merged quad spans from the previous top edge to the current bottom
            // edge and is marked vertical.
            if (Math.Abs(quadArr[index].TopLeft.Y - quadPrev.BottomLeft.Y) < QUAD_THRESHOLD)
            {
              //check & Remove element
              if (l_pdfQuadBuffer.Contains(quadArr[index - 1]))
              {
                l_pdfQuadBuffer.Remove(quadArr[index - 1]);
              }
              // MultiQuadに変更
              quadPrev = new PdfQuad(quadArr[index].TopLeft, quadArr[index].TopRight, quadArr[index].BottomLeft, quadArr[index].BottomRight);
              quadArr[index] = new PdfQuad(quadArr[index - 1].TopLeft, quadArr[index - 1].TopRight, quadArr[index].BottomLeft, quadArr[index].BottomRight);
              quadArr[index].IsVertical = true;
              l_pdfQuadBuffer.Add(quadArr[index]);

              continue;
            }
          }
          // 縦に並んだ右側矩形（2つの単語で噛み合った場合）
          if (Math.Abs(quadArr[index].TopLeft.Y - quadPrev.BottomLeft.Y) < QUAD_THRESHOLD)
          {
            // Vertical neighbour without a merge: the Y values line up and one of the previous
            // bottom corners lies strictly inside the current quad's X span, so both quads are
            // kept and both are marked vertical.
            if ((quadPrev.BottomLeft.X > quadArr[index].TopLeft.X && quadPrev.BottomLeft.X < quadArr[index].TopRight.X) ||
              (quadPrev.BottomRight.X > quadArr[index].TopLeft.X && quadPrev.BottomRight.X < quadArr[index].TopRight.X))
            {
              //check & Remove element
              if (l_pdfQuadBuffer.Contains(quadArr[index - 1]))
              {
                l_pdfQuadBuffer.Remove(quadArr[index - 1]);
              }
              quadPrev = new PdfQuad(quadArr[index].TopLeft, quadArr[index].TopRight, quadArr[index].BottomLeft, quadArr[index].BottomRight);
              quadArr[index - 1].IsVertical = true;
              quadArr[index].IsVertical = true;
              l_pdfQuadBuffer.Add(quadArr[index - 1]);
              l_pdfQuadBuffer.Add(quadArr[index]);

              continue;
            }
          }

          // No test matched: the previous quad is added if missing, the group is closed and a new
          // one started, so a quad that touches nothing forms a group by itself.
          if (!l_pdfQuadBuffer.Contains(quadArr[index - 1]))
          {
            l_pdfQuadBuffer.Add(quadArr[index - 1]);
          }
          quadPrev = new PdfQuad(quadArr[index].TopLeft, quadArr[index].TopRight, quadArr[index].BottomLeft, quadArr[index].BottomRight);
          l_pdfQuadList.Add(l_pdfQuadBuffer);
          l_pdfQuadBuffer = new List<PdfQuad>();
        }

        // 最後の矩形を追加
        if (quadArr.Length > 1)
        {
          // The loop only adds the previous quad of each step, so the final quad is added here
          // unless a join already put it in; for two or more quads the result therefore always has
          // at least one group.
          if (!l_pdfQuadBuffer.Contains(quadArr[quadArr.Length - 1]))
          {
            l_pdfQuadBuffer.Add(quadArr[quadArr.Length - 1]);
          }
          l_pdfQuadList.Add(l_pdfQuadBuffer);
        }

        return l_pdfQuadList;
      }
      catch (Exception e)
      {
        CDtDefines.LOGGER.LogErrorException(e);
        throw;
      }
      finally
      {
      }
    }

    /// <summary>
    /// 複製情報を取得する。
    /// </summary>
    /// <returns>複製情報</returns>
    public DtPdfCopiedDataState GetPdfCopyDataState()
    {
      // Unlike the other methods, this call has no logging or exception handling around it.
      return m_orignalPdf.GetPdfCopiedDataState();
    }
    #endregion

  }
}
