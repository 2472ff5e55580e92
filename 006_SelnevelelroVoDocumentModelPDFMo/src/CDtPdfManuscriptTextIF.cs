/*
 * Gives page-level access to the text of a PDF through a CDtAccessPDF: it turns point pairs,
 * character-range lists and search hits into CDtTextSelectionPropertySettings (quads plus per-text
 * character ranges). Page text comes from GetSelectManuscritptTextCache, which caches one
 * CDtManuscriptTextCache per document number. The cache is emptied by ClearManuscriptTextCache, by
 * the PDF's ResetPageDataEvent and by Dispose. A point selection finds the character under the
 * start point and the character under, or else nearest to, the end point. It orders the two, moves
 * the end one character forward to make it exclusive, and collects every on-page character between
 * them. Search counts and search hits, and serialized text, are passed on to the PDF object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.elroVo.DocumentModel.PDFModel {
  /// <summary>
  /// Provide manuscript text access to pdf
  /// </summary>
  public class CDtPdfManuscriptTextIF:IDisposable {
    /// <summary>
    /// Prefix for every function start, end and error log entry written by this class.
    /// </summary>
    private const string LOG_CLASS_NAME = "CDtPdfManuscriptTextIF";
    /// <summary>
    /// Source of page text, rotation, size, search results and document-number mapping; set to null
    /// by Dispose.
    /// </summary>
    private CDtAccessPDF m_orignalPdf = null;
    /// <summary>
    /// Guards Dispose so unsubscribing and clearing run only once.
    /// </summary>
    private bool m_disposed;
    /// <summary>
    /// Created on the first cache lookup and keyed by the document number that
    /// ConvertToDocumentNumber returns, not by page index.
    /// </summary>
    private Dictionary<int, CDtManuscriptTextCache> m_manuscriptiTextCacheTable = null;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="i_orignalPdf"></param>
    public CDtPdfManuscriptTextIF( CDtAccessPDF i_orignalPdf ) {
      // The cache table is not built here; the first GetSelectManuscritptTextCache call creates
      // it.
      m_disposed = false;

      m_orignalPdf = i_orignalPdf;
      if( i_orignalPdf != null ) {
        // Whenever the PDF raises ResetPageDataEvent, the cached page text is dropped, so later
        // calls refetch it.
        m_orignalPdf.ResetPageDataEvent += new EventHandler( resetPageDataEventHandler );
      }
    }
    /// <summary>
    /// Dispose Object
    /// </summary>
    public void Dispose() {
      // Runs the shared cleanup, then suppresses finalization because nothing is left to release.
      this.Dispose( true );
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// Dispose Object
    /// </summary>
    /// <param name="bDispose"></param>
    protected virtual void Dispose( bool bDispose ) {
      if( !m_disposed ) {
        if( m_orignalPdf != null ) {
          // A new delegate to the same instance method compares equal, so this removes the handler
          // added in the constructor.
          m_orignalPdf.ResetPageDataEvent -= new EventHandler( resetPageDataEventHandler );
        }
        if( m_manuscriptiTextCacheTable != null ) {
          // Empties and drops the table; any later lookup would recreate it.
          m_manuscriptiTextCacheTable.Clear();
          m_manuscriptiTextCacheTable = null;
        }
        m_orignalPdf = null;
        m_disposed = true;
      }
    }
    /// <summary>
    ///  get withwardinfo
    /// </summary>
    /// <param name="i_pageIndex"></param> 
    /// <param name="i_startPosition"></param>
    /// <param name="i_endPosition"></param>
    /// <returns></returns> 
    public CDtTextSelectionPropertySettings GetManuscriptTextInfo( int i_pageIndex, Point i_startPosition, Point i_endPosition ) {
      CDtTextSelectionPropertySettings ret = null;
      try {
        // Trace FunctionStart Log
        CDtDefines.LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".GetManuscriptTextInfo", string.Format( "Argument1 = {0} : Argument2 = {1}", i_startPosition , i_endPosition  ) );

        // Fetches (or reuses) the page text that both points are tested against.
        CDtManuscriptTextCache selectManuscriptTextCache =this.GetSelectManuscritptTextCache( i_pageIndex );
        CDtCharPosition pos1 = getCharInfoOverCharcter( i_startPosition, selectManuscriptTextCache );
        // If the start point is not over a character, nothing is selected and null is returned.
        if( pos1 != null ) {
          CDtCharPosition pos2 = getCharInfoOverCharcter( i_endPosition, selectManuscriptTextCache );
          // The end point need not be over a character; when it is not, the character whose center
          // lies closest to it is used instead.
          if( pos2 == null ) {
            pos2 = getNearestCharInfo( i_endPosition, ref selectManuscriptTextCache );
          }
          CDtCharPosition startCharPosition;
          CDtCharPosition endCharPosition;
          // The user may drag backwards, so the earlier of the two positions in text order becomes
          // the start.
          if( isPos1StartPosition( pos1, pos2 ) ) {
            startCharPosition = pos1;
            endCharPosition = pos2;
          } else {
            startCharPosition = pos2;
            endCharPosition = pos1;
          }
          // Makes the end exclusive for createTextSelectionProperty, so the character under the
          // end point is included.
          inclementCharPosition( ref endCharPosition, ref selectManuscriptTextCache );
          ret = createTextSelectionProperty( startCharPosition, endCharPosition, ref selectManuscriptTextCache );
        }
      } catch( Exception ex ) {
        CDtDefines.LOGGER.LogErrorException( ex );
        throw;
      } finally {
        // Trace FunctionEnd Log
        CDtDefines.LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".GetManuscriptTextInfo", string.Format( "Return = {0}", ret ) );
      }
      return ret;
    }
    /// <summary>
    /// get wordinfo
    /// </summary> 
    /// <param name="i_pageIndex"></param>
    /// <param name="i_textInfo"></param>
    /// <returns></returns>
    public CDtTextSelectionPropertySettings GetManuscriptTextInfo( int i_pageIndex, IList<CDtManuscriptTextInfo> i_textInfo ) {
      CDtTextSelectionPropertySettings ret= null;
      try {
        // Trace FunctionStart Log
        CDtDefines.LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".GetManuscriptTextInfo", string.Format( "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_textInfo ) );
        // A null list gives a null result.
        if( i_textInfo != null ) {
          // When the list refers to a search hit, the result is rebuilt from the PDF's stored
          // search info rather than from the page text.
          int searchIndex = CDtManuscriptTextAnnotationInfo.GetSearchInfoIndex( i_textInfo );
          if( searchIndex >= 0 ) {
            ret = this.GetSearchInfo( searchIndex );
          } else {
            List<CDtQuad> quadList = new List<CDtQuad>();
            CDtManuscriptTextCache selectManuscriptTextCache = this.GetSelectManuscritptTextCache( i_pageIndex );
            for( int i = 0; i < i_textInfo.Count; i++ ) {
              CDtManuscriptTextInfo manuscriptTextInfo = i_textInfo[ i ];
              // Each entry is matched to a character list by ObjectIndex; only the first match is
              // used.
              for( int j = 0; j < selectManuscriptTextCache.ManuscriptCharInfoList.Count; j++ ) {
                if( manuscriptTextInfo.Index == selectManuscriptTextCache.ManuscriptCharInfoList[ j ].ObjectIndex ) {
                  CDtCharInfo[] charInfoList = selectManuscriptTextCache.ManuscriptCharInfoList[ j ].GetCharInfoList();
                  if( charInfoList == null ) break;
                  // The range is inclusive and clipped to the array: StartCharIndex 2,
                  // EndCharIndex 5 on a four-character list adds quads 2 and 3 only.
                  for( int k = manuscriptTextInfo.StartCharIndex; k <= manuscriptTextInfo.EndCharIndex; k++ ) {
                    if( charInfoList.Length <= k ) break;
                    quadList.Add( charInfoList[ k ].Quad );
                  }
                  break;
                }
              }
            }
            // The input list is passed through unchanged as the text info; only the quads are
            // newly built.
            ret = new CDtTextSelectionPropertySettings( quadList, i_textInfo );
          }
        }
      } catch( Exception ex ) {
        CDtDefines.LOGGER.LogErrorException( ex );
        throw;
      } finally {
        // Trace FunctionEnd Log
        CDtDefines.LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".GetManuscriptTextInfo", string.Format( "Return = {0}", ret ) );
      }
      return ret;
    }
    /// <summary>get search result count</summary>
    /// <param name="i_pageIndex"></param>
    /// <param name="i_wordList"> List of word search</param>
    /// <param name="i_mode">Seach mode</param>
    /// <param name="i_option"> Search options</param>
    /// <returns> The number of search results</returns>
    public int GetSearchCount( int i_pageIndex, IList<string> i_wordList, DtSearchMode i_mode, DtSearchOption i_option ) {
      int searchCount = 0;
      try {
        // Trace FunctionStart Log
        CDtDefines.LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".GetSearchCount", string.Format( "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndex, i_wordList, i_mode, i_option ) );
        // The count comes entirely from the PDF object; nothing in this class caches it.
        searchCount = m_orignalPdf.GetSearchCount( i_pageIndex, i_wordList, i_mode, i_option );
      } catch( Exception ex ) {
        CDtDefines.LOGGER.LogErrorException( ex );
        throw;
      } finally {
        // Trace FunctionEnd Log
        CDtDefines.LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".GetSearchCount", string.Format( "Return = {0}", searchCount ) );
      }
      return searchCount;
    }
    /// <summary> Get detailed search results</summary>
    /// <param name="i_wordIndex"> Word index</param>
    /// <returns>Detailed search results</returns>
    public CDtTextSelectionPropertySettings GetSearchInfo( int i_wordIndex ) {
      CDtTextSelectionPropertySettings textSelectionProperty = null;
      try {
        // Trace FunctionStart Log
        CDtDefines.LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".GetSearchInfo", string.Format( "Argument1 = {0}", i_wordIndex ) );

        // A null search info yields a null result.
        CDtManuscriptTextSearchInfo searchInfo = m_orignalPdf.GetSearchInfo( i_wordIndex );
        if( searchInfo != null) {
          List<CDtManuscriptTextInfo> manuscriptTextInfo = new List<CDtManuscriptTextInfo>();
          // Wraps the single hit as one text info built from its quad infos, word index and word.
          manuscriptTextInfo.Add( new CDtManuscriptTextInfo( searchInfo.QuadInfos, searchInfo.WordIndex, searchInfo.Word ) );
          textSelectionProperty = new CDtTextSelectionPropertySettings( searchInfo.QuadList, manuscriptTextInfo );
        }
      } catch( Exception ex ) {
        CDtDefines.LOGGER.LogErrorException( ex );
        throw;
      } finally {
        // Trace FunctionEnd Log
        CDtDefines.LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".GetSearchInfo", string.Format( "Return = {0}", textSelectionProperty ) );
      }
      return textSelectionProperty;
    }
    /// <summary>
    /// Get selected manuscript text cache
    /// </summary>
    /// <param name="i_pageIndex"></param>
    /// <returns></returns>
    public CDtManuscriptTextCache GetSelectManuscritptTextCache( int i_pageIndex ) {
      CDtManuscriptTextCache ret = null;
      try {
        // Trace FunctionStart Log
        CDtDefines.LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".GetSelectManuscritptTextCache", string.Format( "Argument1 = {0}", i_pageIndex ) );

        // Page indexes that map to the same document number share one cache entry.
        int documentNumber = m_orignalPdf.ConvertToDocumentNumber( i_pageIndex );
        if( m_manuscriptiTextCacheTable != null ) {
          m_manuscriptiTextCacheTable.TryGetValue( documentNumber, out ret );
        } else {
          // Lazy creation; a fresh table cannot hold an entry, so the fetch branch below follows.
          m_manuscriptiTextCacheTable = new Dictionary<int, CDtManuscriptTextCache>();
        }
        if( ret != null ) {
          // A cached entry may have been stored under another page index, so its page number and
          // rotation are refreshed for this call.
          ret.PageNumber = i_pageIndex;
          ret.SetPageRotate( m_orignalPdf.GetRotatePage( i_pageIndex ) );
        } else {
          // Cache miss: the page text is read from the PDF and stored for later calls.
          ret = m_orignalPdf.GetManuscriptText( i_pageIndex );
          if( ret == null ) {
            // A page without text data is treated as an error rather than cached as empty.
            throw new InvalidOperationException( "ManuscriptText==null" );
          }
          m_manuscriptiTextCacheTable.Add( documentNumber, ret );
        }
      } catch( Exception ex ) {
        CDtDefines.LOGGER.LogErrorException( ex );
        throw;
      } finally {
        // Trace FunctionEnd Log
        CDtDefines.LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".GetSelectManuscritptTextCache", string.Format( "Return = {0}", ret ) );
      }
      return ret;
    }
    /// <summary>
    ///  Clear manuscript text cache
    /// </summary> 
    public void ClearManuscriptTextCache() {
      try {
        // Trace FunctionStart Log
        CDtDefines.LOGGER.LogFunctionStart( LOG_CLASS_NAME + ".ClearManuscriptTextCache" );
        if( m_manuscriptiTextCacheTable != null) {
          // Keeps the table instance, unlike Dispose, so later lookups refill it.
          m_manuscriptiTextCacheTable.Clear();
        }
      } catch( Exception ex ) {
        CDtDefines.LOGGER.LogErrorException( ex );
        throw;
      } finally {
        // Trace FunctionEnd Log
        CDtDefines.LOGGER.LogFunctionEnd( LOG_CLASS_NAME + ".ClearManuscriptTextCache" );
      }
    }
    /// <summary>
    /// Get serialized contents text
    /// </summary>
    ///  <param name="i_pageIndex">index page</param>
    /// <param name="i_textInfoList">typt information list</param>
    /// <returns>text serialized content</returns>
    public string GetSerializedContentsText(int i_pageIndex, IList<CDtManuscriptTextInfo> i_textInfoList) {
      var ret = string.Empty;
      try {
        // Trace FunctionStart Log
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetSerializedContentsText",
          string.Format("Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_textInfoList));

        // Unlike the other public methods, this one has no catch block, so the exception is not
        // written to the error log; only the end log runs.
        if (i_textInfoList == null) {
          throw new ArgumentNullException("i_textInfoList");
        }
        var textInfoList = new List<CDtManuscriptTextInfo>();
        foreach(var textInfo in i_textInfoList){
          // Entries without usable start/end indexes are rebuilt from their quads: every character
          // whose center falls inside one of those quads is taken.
          if (!textInfo.IsValidStartEndIndex) {
            var quadInfos = textInfo.QuadInfos as CIwQuadInfo[];
            var tempQuadInfos = getCharInfoContainsCharCenter(i_pageIndex, quadInfos) as List<CDtManuscriptTextInfo>;
            textInfoList.AddRange(tempQuadInfos.ToArray());
          }else{
            textInfoList.Add(textInfo);
          }
        }
        // The PDF object turns the resolved character ranges into the serialized text.
        ret = m_orignalPdf.GetSerializedContentsText(i_pageIndex, textInfoList);
      } finally {
        // Trace FunctionEnd Log
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetSerializedContentsText",
          string.Format("Return = {0}", ret));
      }
      return ret;
    }
    /// <summary>
    /// Reset page data event handler
    /// </summary>
    /// <param name="i_sender"></param>
    /// <param name="i_args"></param>
    private void resetPageDataEventHandler( object i_sender, EventArgs i_args ) {
      // Same effect as ClearManuscriptTextCache, without logging.
      if( m_manuscriptiTextCacheTable != null ) {
        m_manuscriptiTextCacheTable.Clear();
      }
    }
    /// <summary>
    /// Get char information over charcter
    /// </summary>
    /// <param name="i_startPosition"></param>
    /// <param name="i_selectManuscriptTextCache"></param>
    /// <returns></returns>
    private static CDtCharPosition getCharInfoOverCharcter( Point i_startPosition, CDtManuscriptTextCache i_selectManuscriptTextCache ) {
      CDtCharPosition charPos = null;
      // No page text or no character lists means no hit.
      if( i_selectManuscriptTextCache == null || i_selectManuscriptTextCache.ManuscriptCharInfoList == null ) {
        return charPos;
      }
      // Characters whose quads do not touch the page rectangle are ignored, so off-page text
      // cannot be hit.
      Rect rect = new Rect( 0, 0, i_selectManuscriptTextCache.PageWidth, i_selectManuscriptTextCache.PageHeight );
      // Scans from the last text and last character backwards, so when quads overlap the later one
      // in list order wins; the outer loop stops as soon as a hit is found.
      for( int i = i_selectManuscriptTextCache.ManuscriptCharInfoList.Count - 1;0 <= i && charPos == null; i-- ) {
        CDtManuscriptCharInfoList manuscriptCharInfoList = i_selectManuscriptTextCache.ManuscriptCharInfoList[ i ];
        CDtCharInfo[] charInfoList = null;
        charInfoList = manuscriptCharInfoList.GetCharInfoList();
        if( charInfoList != null ) {
          for( int j = charInfoList.Length - 1;0 <= j; j-- ) {
            CDtCharInfo charInfo = charInfoList[ j ];
            if( charInfo != null && CDtPDFModelCommon.IsCross( charInfo.Quad, rect )
                                 && CDtPDFModelCommon.IsHit( i_startPosition, charInfo.Quad ) ) {
              charPos = new CDtCharPosition();
              charPos.TextIndex = i;
              charPos.CharcterIndex = j;
              break;
            }
          }
        }
      }
      return charPos;

    }
    /// <summary>
    /// Get char info contains char center
    /// </summary>
    /// <param name="i_pageIndex"></param>
    /// <param name="i_quadInfos"></param>
    /// <returns></returns>
    private IList<CDtManuscriptTextInfo> getCharInfoContainsCharCenter(int i_pageIndex, CIwQuadInfo[] i_quadInfos) {
      // Returns one entry per text index with the first and last character whose center lies
      // inside any of the given quads.
      var tempCDtQuads = new List<CDtManuscriptTextInfo>();
      var selctManuscriptTextCache = GetSelectManuscritptTextCache(i_pageIndex);
      var pageSize = m_orignalPdf.GetPageSize(i_pageIndex);
      // The page size is converted to device pixels so that each PDF quad can be mapped into the
      // same coordinates as the cached character quads.
      var pageDevPixels = new Size(CDtPDFModelCommon.PointToDevPixel(pageSize.Width), CDtPDFModelCommon.PointToDevPixel(pageSize.Height));
      foreach (var quadInfo in i_quadInfos) {
        var quad = CDtPDFModelCommon.ConvertToWPFQuad(quadInfo.DQuad, pageDevPixels);
        for (int i = 0, loopCnt = selctManuscriptTextCache.ManuscriptCharInfoList.Count; i < loopCnt; i++) {
          CDtManuscriptCharInfoList manuscriptCharInfoList = selctManuscriptTextCache.ManuscriptCharInfoList[i];
          CDtCharInfo[] charInfoList = null;
          charInfoList = manuscriptCharInfoList.GetCharInfoList();
          if (charInfoList != null) {
            int startCharIndex = -1;
            int endCharIndex = -1;
            // Any character between the first and last hit is included in the range even if its
            // own center was outside the quad.
            for (int j = 0, charInfoListCnt = charInfoList.Length; j < charInfoListCnt; j++) {
              var charInfo = charInfoList[j];
              if (charInfo != null && CDtPDFModelCommon.IsHit(CDtPDFModelCommon.GetCenterPoint(charInfo.Quad), quad)) {
                if (startCharIndex == -1) {
                  startCharIndex = j;
                }
                endCharIndex = j;
              }
            }
            if (startCharIndex != -1) {
              var isAlreadyExists = false;
              // A text already hit by an earlier quad is widened, not duplicated: hits 3–5 and
              // then 7–8 in text 2 become one entry 3–8.
              foreach (var tempQuad in tempCDtQuads) {
                if (tempQuad.Index == i) {
                  tempQuad.StartCharIndex = Math.Min(tempQuad.StartCharIndex, startCharIndex);
                  tempQuad.EndCharIndex = Math.Max(tempQuad.EndCharIndex, endCharIndex);
                  isAlreadyExists = true;
                  break;
                }
              }
              if (!isAlreadyExists) {
                var cDtQuad = new CDtManuscriptTextInfo(i, startCharIndex, endCharIndex);
                tempCDtQuads.Add(cDtQuad);
              }
            }
          }
        }
      }
      // Sorted by text index so the ranges follow text order regardless of quad order.
      tempCDtQuads.Sort(delegate(CDtManuscriptTextInfo a, CDtManuscriptTextInfo b) {
        return a.Index - b.Index;
      });
      return tempCDtQuads;
    }
    /// <summary>
    /// Get nearest char info
    /// </summary>
    /// <param name="i_pos"></param>
    /// <param name="i_selectManuscriptTextCache"></param>
    /// <returns></returns>
    private static CDtCharPosition getNearestCharInfo( Point i_pos, ref CDtManuscriptTextCache i_selectManuscriptTextCache ) {
      CDtCharPosition charPos = null;
      double distance = 0;
      if( i_selectManuscriptTextCache == null || i_selectManuscriptTextCache.ManuscriptCharInfoList == null ) {
        return charPos;
      }
      // Only characters touching the page rectangle are candidates, matching the rule in
      // getCharInfoOverCharcter.
      Rect rect = new Rect( 0, 0, i_selectManuscriptTextCache.PageWidth, i_selectManuscriptTextCache.PageHeight );
      for( int i = 0;i < i_selectManuscriptTextCache.ManuscriptCharInfoList.Count; i++ ) {
        CDtManuscriptCharInfoList manuscriptCharInfoList = i_selectManuscriptTextCache.ManuscriptCharInfoList[ i ];
        CDtCharInfo[] charInfoList = null;

        charInfoList = manuscriptCharInfoList.GetCharInfoList();
        for( int j = 0;j < charInfoList.Length; j++ ) {
          CDtCharInfo charInfo = charInfoList[ j ];
          // The first on-page character seeds the best distance; later ones replace it only when
          // strictly closer, so on a tie the earliest character in text order is kept.
          if( charInfo != null && charInfo != null && CDtPDFModelCommon.IsCross( charInfo.Quad, rect ) ) {
            Point centerPos = CDtPDFModelCommon.GetCenterPoint(charInfo.Quad);
            if( charPos == null ) {
              charPos = new CDtCharPosition();
              charPos.TextIndex = i;
              charPos.CharcterIndex = j;
              distance = CDtPDFModelCommon.GetDistance( centerPos, i_pos );
            } else {
              double thisDistance = CDtPDFModelCommon.GetDistance( centerPos, i_pos );
              if( System.Math.Abs( thisDistance ) < System.Math.Abs( distance ) ) {
                charPos.TextIndex = i;
                charPos.CharcterIndex = j;
                distance = thisDistance;
              }
            }
          }
        }
      }
      return charPos;
    }
    /// <summary>
    /// Check if pos1 is start position
    /// </summary>
    /// <param name="i_charPosition1"></param>
    /// <param name="i_charPosition2"></param>
    /// <returns></returns>
    private static bool isPos1StartPosition( CDtCharPosition i_charPosition1, CDtCharPosition i_charPosition2 ) {
      // Text index decides first, then character index; equal positions count as pos1 first.
      bool ret = false;
      if( i_charPosition1.TextIndex < i_charPosition2.TextIndex ) {
        ret = true;
      } else if( i_charPosition1.TextIndex == i_charPosition2.TextIndex
                   && i_charPosition1.CharcterIndex <= i_charPosition2.CharcterIndex ) {
        ret = true;
      }
      return ret;
    }
    /// <summary>
    /// Increment character position
    /// </summary>
    /// <param name="io_charPosition"></param>
    /// <param name="i_selectManuscriptTextCahe"></param>
    private static void inclementCharPosition( ref CDtCharPosition io_charPosition, ref CDtManuscriptTextCache i_selectManuscriptTextCahe ) {
      // The end position is passed in as an inclusive index and leaves exclusive for
      // createTextSelectionProperty.
      CDtCharInfo[] charInfoList = i_selectManuscriptTextCahe.ManuscriptCharInfoList[ io_charPosition.TextIndex ].GetCharInfoList();
      if( io_charPosition.CharcterIndex < charInfoList.Length - 1 ) {
        io_charPosition.CharcterIndex++;
      } else if( io_charPosition.TextIndex < i_selectManuscriptTextCahe.ManuscriptCharInfoList.Count - 1 ) {
        io_charPosition.TextIndex++;
        io_charPosition.CharcterIndex = 0;
      } else {
        // At the last character of the last text the index becomes the list length, which still
        // ends the loop after that final character.
        io_charPosition.CharcterIndex++;
      }
    }
    /// <summary>
    /// Create text selection property
    /// </summary>
    /// <param name="i_startCharPosition"></param>
    /// <param name="i_endCharPosition"></param>
    /// <param name="i_selectManuscriptTextCache"></param>
    /// <returns></returns>
    private static CDtTextSelectionPropertySettings createTextSelectionProperty( CDtCharPosition i_startCharPosition , CDtCharPosition i_endCharPosition, ref CDtManuscriptTextCache i_selectManuscriptTextCache ) {
      CDtTextSelectionPropertySettings ret = null;
      // Without page text no selection is built and null is returned.
      if( i_selectManuscriptTextCache == null ) {
        return ret;
      }
      CDtCharPosition startCharPosition;
      CDtCharPosition endCharPosition;
      // The order is checked again here, so the result is correct whichever of the two positions
      // the caller passes first.
      if( isPos1StartPosition( i_startCharPosition, i_endCharPosition ) ) {
        startCharPosition = i_startCharPosition;
        endCharPosition = i_endCharPosition;
      } else {
        startCharPosition = i_endCharPosition;
        endCharPosition = i_startCharPosition;
      }

      List<CDtManuscriptTextInfo> textInfo = new List<CDtManuscriptTextInfo>();
      List<CDtQuad> quadList = new List<CDtQuad>();

      Rect rect = new Rect( 0, 0, i_selectManuscriptTextCache.PageWidth, i_selectManuscriptTextCache.PageHeight );
      // Every text from the start to the end position is visited; within the end text, the end
      // character index is exclusive.
      for( int i = startCharPosition.TextIndex;i <= endCharPosition.TextIndex; i++ ) {
        CDtManuscriptCharInfoList manuscriptCharInfoList = i_selectManuscriptTextCache.ManuscriptCharInfoList[ i ];
        CDtCharInfo[] charInfoList = null;

        charInfoList = manuscriptCharInfoList.GetCharInfoList();
        if( charInfoList != null ) {
          int start = ( i == startCharPosition.TextIndex ) ? startCharPosition.CharcterIndex : 0;
          // Texts before the end text are taken up to their last character.
          int end = ( i == endCharPosition.TextIndex ) ? endCharPosition.CharcterIndex : charInfoList.Length;
          for( int j = start;j < end; j++ ) {
            CDtCharInfo charInfo = charInfoList[ j ];
            // Characters that are null or lie off the page are skipped; a skip breaks the run, so
            // the next character starts a new text info.
            if( charInfo != null && CDtPDFModelCommon.IsCross( charInfo.Quad, rect ) ) {
              CDtManuscriptTextInfo manuscriptTextInfo = null;
              bool isNewString = true;
              if( 0 < textInfo.Count ) {
                manuscriptTextInfo = textInfo[ textInfo.Count - 1 ];
                // The last run is continued only when its Index equals the loop position i and its
                // EndCharIndex is j - 1.
                if( manuscriptTextInfo.Index == i
                    && manuscriptTextInfo.EndCharIndex == j - 1 ) {
                  manuscriptTextInfo.EndCharIndex = j;
                  isNewString = false;
                }
              }
              if( isNewString ) {
                manuscriptTextInfo = new CDtManuscriptTextInfo();
                // New runs record the list's ObjectIndex as their Index.
                manuscriptTextInfo.Index = manuscriptCharInfoList.ObjectIndex;
                manuscriptTextInfo.StartCharIndex = j;
                manuscriptTextInfo.EndCharIndex = j;
                textInfo.Add( manuscriptTextInfo );
              }
              // One quad is added for every character taken, in text order.
              quadList.Add( charInfo.Quad );
            }
          }
        }
      }
      ret = new CDtTextSelectionPropertySettings( quadList, textInfo );
      return ret;
    }
  }
}
