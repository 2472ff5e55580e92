/*
 * Builds one CDtAccessPDF from a model id and hands that same instance to a set of feature
 * objects. Each feature object is created on its first Get call and cached in its field, so later
 * calls return the same object. The page-update delegate is passed into the annotation and
 * black-out objects when they are created, and UpdatePage/UpdatePages invoke it directly. Dispose
 * releases every cached feature object first and the shared CDtAccessPDF last.
 * CreatePdfWorkerDocument is the one factory whose result is not cached.
 */
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System;
using System.Collections.Generic;

namespace Selnevel.elroVo.DocumentModel.PDFModel
{
  public class CDtPDFModel : IDisposable
  {
    #region Private member
    /// <summary>
    /// The single CDtAccessPDF behind every feature object this class creates; each constructor
    /// receives this same reference, and Dispose(bool) releases it after all of them.
    /// </summary>
    private CDtAccessPDF m_orignalPdf;             // クラスメンバ
    private CDtPdfBasicIF m_pdfBasicIF;
    private CDtPdfPageDataIF m_pdfPageDataIF;
    private CDtPdfAnnotationIF m_pdfAnnotationIF;
    private CDtPdfCommonIF m_pdfCommonIF;
    private CDtPdfObjectIF m_pdfObjectIF;
    private CDtPdfOutputIF m_pdfOutputIF;
    private CDtPdfPageEditIF m_pdfEditorIF;
    private CDtPdfBinderIF m_pdfBinderIF;
    private CDtPDFBlackOutIF m_pdfBlackOutIF;
    private CDtPdfBlockIF m_pdfBlockIF;
    private CDtPdfImageIF m_pdfImageIF;
    private CDtPdfManuscriptTextIF m_pdfManuscriptTextIF;
    private CDtPdfBatesNumberIF m_pdfBatesNumberIF;
    private CDtPDFStickyNoteImageIF m_pdfStickyNoteImageIF;
    #endregion

    #region Public member
    /// <summary>
    /// Called by UpdatePages with the list of changed page numbers. The annotation and black-out
    /// objects receive the value this property holds when they are first created, so it should be
    /// set before GetPdfAnnotationIF or GetPdfBlackOutIF is called; assigning it later does not
    /// change the value already passed to them.
    /// </summary>
    public NotifyUpdatePageCallbackDelegate NotifyUpdatePageHandler   // デリゲートハンドラ
    {
      get;
      set;
    }

    #endregion

    #region Constructor
    public CDtPDFModel(String i_modelId)
    {
      // Every feature object shares this one instance, so it is created here rather than on
      // demand.
      m_orignalPdf = new CDtAccessPDF(i_modelId);
    }
    #endregion

    #region Dispose
#pragma warning disable CS1591
    public void Dispose()
    {
      // If you need thread safety, use a lock around these  
      // operations, as well as in your methods that use the resource. 
      Dispose(/*bDispose:*/true);

      // Take yourself off the Finalization queue  
      // to prevent finalization code for this object 
      // from executing a second time.
      GC.SuppressFinalize(this);
    }
#pragma warning restore CS1591

    /// <summary>
    /// Each field is disposed and then set to null, so a second Dispose finds nothing left to
    /// release. The shared CDtAccessPDF comes last, after every object that holds a reference to
    /// it.
    /// </summary>
    protected virtual void Dispose(bool bDispose)
    {
      // If you need thread safety, use a lock around these  
      // operations, as well as in your methods that use the resource. 
      if (m_pdfCommonIF != null)
      {
        m_pdfCommonIF.Dispose();
        m_pdfCommonIF = null;
      }

      if (m_pdfAnnotationIF != null)
      {
        m_pdfAnnotationIF.Dispose();
        m_pdfAnnotationIF = null;
      }

      if (m_pdfPageDataIF != null)
      {
        m_pdfPageDataIF.Dispose();
        m_pdfPageDataIF = null;
      }

      if (m_pdfBasicIF != null)
      {
        m_pdfBasicIF.Dispose();
        m_pdfBasicIF = null;
      }

      if (m_pdfObjectIF != null)
      {
        m_pdfObjectIF.Dispose();
        m_pdfObjectIF = null;
      }

      if (m_pdfOutputIF != null)
      {
        m_pdfOutputIF.Dispose();
        m_pdfOutputIF = null;
      }
      if (m_pdfEditorIF != null)
      {
        m_pdfEditorIF.Dispose();
        m_pdfEditorIF = null;
      }
      if (m_pdfBinderIF != null)
      {
        m_pdfBinderIF.Dispose();
        m_pdfBinderIF = null;
      }
      if (m_pdfBlackOutIF != null)
      {
        m_pdfBlackOutIF.Dispose();
        m_pdfBlackOutIF = null;
      }
      if (m_pdfBlockIF != null)
      {
        m_pdfBlockIF.Dispose();
        m_pdfBlockIF = null;
      }

      if (m_pdfManuscriptTextIF != null)
      {
        m_pdfManuscriptTextIF.Dispose();
        m_pdfManuscriptTextIF = null;
      }

      if (m_pdfImageIF != null)
      {
        m_pdfImageIF.Dispose();
        m_pdfImageIF = null;
      }


      if (m_pdfBatesNumberIF != null)
      {
        m_pdfBatesNumberIF.Dispose();
        m_pdfBatesNumberIF = null;
      }

      if (m_pdfStickyNoteImageIF != null)
      {
        m_pdfStickyNoteImageIF.Dispose();
        m_pdfStickyNoteImageIF = null;
      }

      if (m_orignalPdf != null)
      {
        m_orignalPdf.Dispose();
        m_orignalPdf = null;
      }
    }
    #endregion

    #region Method
    public CDtPdfAnnotationIF GetPdfAnnotationIF()
    {
      if (m_pdfAnnotationIF == null)
      {
        m_pdfAnnotationIF = new CDtPdfAnnotationIF(m_orignalPdf, NotifyUpdatePageHandler);
      }
      return m_pdfAnnotationIF;
    }

    public CDtPdfCommonIF GetPdfCommonIF()
    {
      if (m_pdfCommonIF == null)
      {
        m_pdfCommonIF = new CDtPdfCommonIF(m_orignalPdf);
      }
      return m_pdfCommonIF;
    }

    public CDtPdfPageDataIF GetPdfPageDataIF()
    {
      if (m_pdfPageDataIF == null)
      {
        m_pdfPageDataIF = new CDtPdfPageDataIF(m_orignalPdf);
      }
      return m_pdfPageDataIF;
    }
    public CDtPdfObjectIF GetPdfObjectIF()
    {
      if (m_pdfObjectIF == null)
      {
        m_pdfObjectIF = new CDtPdfObjectIF(m_orignalPdf);
      }
      return m_pdfObjectIF;
    }
    public CDtPdfPageEditIF GetPdfPageEditIF()
    {
      if (m_pdfEditorIF == null)
      {
        m_pdfEditorIF = new CDtPdfPageEditIF(m_orignalPdf);
      }
      return m_pdfEditorIF;
    }
    public CDtPdfBasicIF GetPdfBasicIF()
    {
      if (m_pdfBasicIF == null)
      {
        m_pdfBasicIF = new CDtPdfBasicIF(m_orignalPdf);
      }
      return m_pdfBasicIF;
    }

    public CDtPdfOutputIF GetPdfOutputIF()
    {
      if (m_pdfOutputIF == null)
      {
        m_pdfOutputIF = new CDtPdfOutputIF(m_orignalPdf);
      }
      return m_pdfOutputIF;
    }

    /// <summary>
    /// CPDFL解放
    /// </summary>
    public void DeletePdfOutputIF()
    {
      // Releases only the output object and clears its field, so the next GetPdfOutputIF call
      // builds a fresh one over the same CDtAccessPDF, which stays open.
      if (m_pdfOutputIF != null)
      {
        m_pdfOutputIF.Dispose();
        m_pdfOutputIF = null;
      }
    }

    public CDtPdfBinderIF GetPdfBinderIF()
    {
      if (m_pdfBinderIF == null)
      {
        m_pdfBinderIF = new CDtPdfBinderIF(m_orignalPdf);
      }
      return m_pdfBinderIF;
    }

    public CDtPDFBlackOutIF GetPdfBlackOutIF()
    {
      if (m_pdfBlackOutIF == null)
      {
        m_pdfBlackOutIF = new CDtPDFBlackOutIF(m_orignalPdf, NotifyUpdatePageHandler);
      }
      return m_pdfBlackOutIF;
    }

    public CDtPdfBlockIF GetPdfBlockIF()
    {
      if (m_pdfBlockIF == null)
      {
        m_pdfBlockIF = new CDtPdfBlockIF(m_orignalPdf);
      }
      return m_pdfBlockIF;
    }

    public CDtPdfManuscriptTextIF GetPdfManuscriptTextIF()
    {
      if (m_pdfManuscriptTextIF == null)
      {
        m_pdfManuscriptTextIF = new CDtPdfManuscriptTextIF(m_orignalPdf);
      }
      return m_pdfManuscriptTextIF;
    }

    public CDtPdfImageIF GetPdfImageIF()
    {
      if (m_pdfImageIF == null)
      {
        m_pdfImageIF = new CDtPdfImageIF(m_orignalPdf);
      }
      return m_pdfImageIF;
    }

    public CDtPdfBatesNumberIF GetPdfBatesNumberIF()
    {
      if (m_pdfBatesNumberIF == null)
      {
        m_pdfBatesNumberIF = new CDtPdfBatesNumberIF(m_orignalPdf);
      }
      return m_pdfBatesNumberIF;
    }

    public CDtPDFStickyNoteImageIF GetStickyNoteImageIF()
    {
      if (m_pdfStickyNoteImageIF == null)
      {
        m_pdfStickyNoteImageIF = new CDtPDFStickyNoteImageIF(m_orignalPdf);
      }
      return m_pdfStickyNoteImageIF;
    }

    /// <summary>
    /// PDFワーカーインスタンスを生成する
    /// </summary>
    /// <returns>PDFワーカーインスタンス</returns>
    public CDtPdfWorkerDocument CreatePdfWorkerDocument()
    {
      CDtPdfWorkerDocument l_pdfWorkerDocument = null;

      // After Dispose the access object is null, and this method returns null instead of a worker.
      if (m_orignalPdf != null)
      {
        // A new worker is built on each call and is not kept in a field, so this model's Dispose
        // does not release it.
        l_pdfWorkerDocument = new CDtPdfWorkerDocument(m_orignalPdf.GetPDFDocumentInstance()); 
      }

      return l_pdfWorkerDocument;
    }

    /// <summary>
    /// PDFビュワーのレスポンス向上のため引数１つ版追加
    /// </summary>
    /// <param name="i_updatePage">1指定ページ</param>
    public void UpdatePage(Int32 i_updatePage)
    {
      // Wraps the single page in a one-element list so both entry points share the same
      // notification path.
      UpdatePages(new List<Int32>() { i_updatePage });
    }

    public void UpdatePages(IList<Int32> i_updatePages)
    {
      // With no handler attached, the update is dropped without any error.
      if (NotifyUpdatePageHandler != null)
      {
        NotifyUpdatePageHandler(i_updatePages);
      }
    }
    #endregion
  }
}
