/*
 * Provides annotation and signature operations on a PDF through a shared CDtAccessPDF accessor:
 * creating, editing, resizing, moving, duplicating, grouping, reordering, cutting, pasting,
 * deleting and undoing annotations, plus hit tests and data queries. Most mutating methods open an
 * edit with BeginEditObject and finish with EndEditObject, or with CancelEditObject when an
 * exception is caught or a registered text or image callback fired. After a change they notify the
 * page-update delegate through the updatePage helpers, which decide whether the out-of-area
 * sticky-note cache is refreshed. Caller callbacks are parked in fields for the length of one call
 * and reached through private relay handlers that set flags the calling method checks before
 * committing. Results are often widened with the other members of their annotation groups, and
 * static helpers build throwaway documents to compute cloud outlines and stamp preview images.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;
using System.IO;
using Selnevel.elroVo.Common.ImageLib;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Drawing.Imaging;
namespace Selnevel.elroVo.DocumentModel.PDFModel
{
  using CIwAPIException = Selnevel.iW.Wrapper.CPDFL.Common.CIwAPIException;
  /// <summary>
  /// PDF操作インスタンス.
  /// </summary>
  public class CDtPdfAnnotationIF : IDisposable
  {
    /// <summary>
    /// クラス名.
    /// </summary>
    private const string LOG_CLASS_NAME = "CDtPdfAnnotationIF";

    /// <summary>
    /// 新規作成するアノテーションの関連付けを行うアクセサ.
    /// </summary>
    private CDtAccessPDF m_orignalPdf;

    /// <summary>
    /// このインスタンスが既に不要とされたか否か.
    /// </summary>
    private bool m_disposed;

    /// <summary>
    /// Createで元々設定されていた親のHandlerを一時的に保持する変数.
    /// </summary>
    private TellCreateTextExceptionHandler m_createTextExceptionParentHandler;

    /// <summary>
    /// Createで一時的に設定したHandlerからのCallBackが呼ばれた場合True.
    /// </summary>
    private bool m_callCreateTextExceptionHandler = false;

    /// <summary>
    /// SetTextEditDataで元々設定されていた親のHandlerを一時的に保持する変数.
    /// </summary>
    private TellCreateTextExceptionHandler m_editTextExceptionParentHandler;

    /// <summary>
    /// SetTextEditDataで一時的に設定したHandlerからのCallBackが呼ばれた場合True.
    /// </summary>
    private bool m_callEditTextExceptionHandler = false;

    /// <summary>
    /// Createで元々設定されていた親のHandlerを一時的に保持する変数.
    /// </summary>
    private TellExportImageExceptionHandler m_exportImageExceptionParentHandler;

    /// <summary>
    /// ExportImageで一時的に設定したHandlerからのCallBackが呼ばれた場合True.
    /// </summary>
    private bool m_callExportImageExceptionHandler = false;

    /// <summary>
    /// ページ更新通知の設定.
    /// </summary>
    private NotifyUpdatePageCallbackDelegate notifyUpdatePageHandler = null;

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="i_orignalPdf">基礎PDF操作アクセス.</param>
    public CDtPdfAnnotationIF(CDtAccessPDF i_orignalPdf, NotifyUpdatePageCallbackDelegate i_notifyUpdatePageHandler)
    {
      // The accessor is shared, not owned: Dispose only drops this reference, so disposing the
      // accessor stays with whoever created it. Every instance method dereferences it, so the
      // instance is usable only until Dispose has run. The delegate may be null; each notify step
      // checks it before calling.
      this.m_disposed = false;
      this.m_orignalPdf = i_orignalPdf;
      this.notifyUpdatePageHandler = i_notifyUpdatePageHandler;
    }

    #region IDisposable Members
    /// <summary>
    /// このインスタンスのリソースを解放します.
    /// </summary>
    public void Dispose()
    {
      // Dispose(bool bDispose)が実体.
      this.Dispose(true);

      // GCのFinalize呼び出しを抑止させる.
      // (そういう用途に使われることはないが...)
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// このインスタンスのリソースを解放します.
    /// </summary>
    /// <param name="bDispose">TRUEの場合、Dispose()から呼ばれる.
    /// FALSEの場合、ファイナライザ(デストラクタ)から呼ばれる.</param>
    protected virtual void Dispose(bool bDispose)
    {
      // Repeated calls are harmless: the reference is cleared only on the first call, and bDispose
      // is not consulted because no other resources are held here.
      if (!this.m_disposed)
      {
        // 基礎PDF操作アクセスはここでIDisposableしない.
        this.m_orignalPdf = null;
      }

      // 既に解放済みであると通知する.
      this.m_disposed = true;
    }
    #endregion

    /// <summary>
    /// 新規にアノテーションを追加します.
    /// </summary>
    /// <param name="i_willCreateAnnotation">作成するアノテーションの情報.</param>
    /// <param name="i_createTextExceptionHandler">時間超過時のコールバック関数.</param>
    /// <param name="i_exportImageExceptionHandler">DALVINIAExportImageメソッドで例外が発生した場合に呼び出されるコールバック関数.</param>
    /// <returns>作成されたアノテーションの情報.</returns>
    public CDtAbstractAnnotationInfo Create(CDtAbstractAnnotationInfo i_willCreateAnnotation, TellCreateTextExceptionHandler i_createTextExceptionHandler, TellExportImageExceptionHandler i_exportImageExceptionHandler)
    {
      CDtAbstractAnnotationInfo ret = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Create", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_willCreateAnnotation, i_createTextExceptionHandler, i_exportImageExceptionHandler);

        // BeginEditObject runs before the null check so that the catch block's CancelEditObject
        // always pairs with an open edit, even when the argument itself is rejected.
        this.m_orignalPdf.BeginEditObject();

        if (i_willCreateAnnotation == null)
        {
          throw new ArgumentNullException("i_willCreateAnnotation");
        }

        // The caller's handlers are parked in fields and both flags reset before any work, because
        // the relay handlers registered below read these fields and set these flags while
        // CreatePDFGenuineAnnotation runs. A true flag left over from an earlier call would
        // otherwise make this call cancel.
        this.m_createTextExceptionParentHandler = i_createTextExceptionHandler;
        this.m_callCreateTextExceptionHandler = false;

        this.m_exportImageExceptionParentHandler = i_exportImageExceptionHandler;
        this.m_callExportImageExceptionHandler = false;

        int pageIndex = i_willCreateAnnotation.PageNumber;

        this.m_orignalPdf.LoadDrawingPage(pageIndex);

        // The sticky-note state is sampled before the annotation is added, so
        // updatePageForAddAnnotation can decide from the page's state before creation whether a
        // full cache refresh is needed.
        bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(pageIndex);

        // The text relay is always registered here, while the image relay is registered only when
        // the caller supplied an image handler; the list overload of Create registers both without
        // condition.
        this.m_orignalPdf.SetExportCreateTextExceptionCallback(new TellCreateTextExceptionHandler(this.createTextExceptionHandler));

        if (i_exportImageExceptionHandler != null)
        {
          this.m_orignalPdf.SetExportImageExceptionCallback(new TellExportImageExceptionHandler(this.exportImageExceptionHandler));
        }

        // With a zero offset and ratio 1 positions and sizes stay as they are; the call still
        // recomputes arrow and circle unit lengths from the line width. Old-data correction is off
        // for this path.
        transformIndividualAnnotation(i_willCreateAnnotation, new Point(0, 0), 1, false);
        ret = this.m_orignalPdf.CreatePDFGenuineAnnotation(i_willCreateAnnotation, true);

        // The parent handlers are dropped as soon as creation returns, so a relay invoked
        // afterwards by the accessor only sets its flag and forwards to nobody.
        this.m_createTextExceptionParentHandler = null;
        this.m_exportImageExceptionParentHandler = null;

        // A set flag means a text or image callback fired during creation: the edit is cancelled
        // and the flags are reset, yet ret is still returned exactly as CreatePDFGenuineAnnotation
        // produced it.
        if (!this.m_callCreateTextExceptionHandler && !this.m_callExportImageExceptionHandler)
        {
          // 作成したアノテーションのセットを更新.
          List<CDtAbstractAnnotationInfo> pages = new List<CDtAbstractAnnotationInfo>();
          // A null creation result leaves the list empty; updatePageForAddAnnotation then finds no
          // sticky note in it and only notifies the page.
          if (ret != null)
          {
            pages.Add(ret);
          }
          this.updatePageForAddAnnotation(pageIndex, existOutsideStickyNote, pages);

          this.m_orignalPdf.EndEditObject();
        }
        else
        {
          this.m_callCreateTextExceptionHandler = false;
          this.m_callExportImageExceptionHandler = false;
          this.m_orignalPdf.CancelEditObject();
        }
      }
      catch (Exception err)
      {
        // Cancels the open edit before rethrowing; this path also covers the ArgumentNullException
        // thrown after BeginEditObject.
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Create", "Return = {0}", ret);
      }
      return ret;
    }

    /// <summary>
    /// 新規にアノテーションを追加します.
    /// </summary>
    /// <param name="i_willCreateAnnotationList">作成するアノテーションの情報リスト.</param>
    /// <param name="i_isSummarizeInGroup">アノテーションがグループされているか.</param>
    /// <param name="i_createTextExceptionHandler">時間超過時のコールバック関数.</param>
    /// <param name="i_exportImageExceptionHandler">DALVINIAExportImageメソッドで例外が発生した場合に呼び出されるコールバック関数.</param>
    /// <returns>作成されたアノテーションの情報リスト.</returns>
    public IList<CDtAbstractAnnotationInfo> Create(IList<CDtAbstractAnnotationInfo> i_willCreateAnnotationList, bool i_isSummarizeInGroup, TellCreateTextExceptionHandler i_createTextExceptionHandler, TellExportImageExceptionHandler i_exportImageExceptionHandler)
    {
      IList<CDtAbstractAnnotationInfo> ret = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Create", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_willCreateAnnotationList, i_isSummarizeInGroup, i_createTextExceptionHandler, i_exportImageExceptionHandler);

        this.m_orignalPdf.BeginEditObject();

        if (i_willCreateAnnotationList == null)
        {
          throw new ArgumentNullException("i_willCreateAnnotationList");
        }

        // The page comes from the first element only, so every annotation in the list is created
        // on that page. An empty list throws ArgumentOutOfRangeException here, which the catch
        // block turns into a cancelled edit.
        int pageIndex = i_willCreateAnnotationList[0].PageNumber;

        this.m_createTextExceptionParentHandler = i_createTextExceptionHandler;
        this.m_callCreateTextExceptionHandler = false;

        this.m_exportImageExceptionParentHandler = i_exportImageExceptionHandler;
        this.m_callExportImageExceptionHandler = false;

        this.m_orignalPdf.LoadDrawingPage(pageIndex);

        bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(pageIndex);

        this.m_orignalPdf.SetExportCreateTextExceptionCallback(new TellCreateTextExceptionHandler(this.createTextExceptionHandler));
        this.m_orignalPdf.SetExportImageExceptionCallback(new TellExportImageExceptionHandler(this.exportImageExceptionHandler));

        IList<uint> CreatedAnnotationIDs = new List<uint>();
        // The page's current rotation is saved because the loop rotates the page temporarily for
        // each annotation and the original must be put back afterwards.
        int rotateAngle = this.m_orignalPdf.GetRotateCurrentPage();

        ret = new List<CDtAbstractAnnotationInfo>();

        foreach (CDtAbstractAnnotationInfo annotation in i_willCreateAnnotationList)
        {
          // The page is rotated by its own angle plus the inverse of the annotation's angle, and
          // the annotation is then drawn unrotated. Example: page at 90 and annotation at 270 give
          // inverse (360 - 270) % 360 = 90 and rotating (90 + 90) % 360 = 180; an annotation at 0
          // gives inverse 0, leaving the page at 90.
          int annotationAngle = (int)annotation.DrawRotateAngle;
          int inverseAngle = (360 - annotationAngle) % 360;
          int rotating = (rotateAngle + inverseAngle) % 360;
          this.m_orignalPdf.SetRotatePage(pageIndex, rotating);
          // This overwrites DrawRotateAngle on the caller's object; from here on the rotation is
          // carried only by the temporarily set page rotation.
          annotation.DrawRotateAngle = 0;

          transformIndividualAnnotation(annotation, new Point(0, 0), 1, false);
          CDtAbstractAnnotationInfo newAnnotationInfo =
               this.m_orignalPdf.CreatePDFGenuineAnnotation(annotation, true);

          if (newAnnotationInfo != null)
          {
            // Inserting at index 0 stores the IDs in reverse creation order; an annotation that
            // yields no result contributes no ID.
            CreatedAnnotationIDs.Insert(0, newAnnotationInfo.AnnotationID);
          }
        }

        // Puts back the rotation saved before the loop once every annotation has been processed.
        this.m_orignalPdf.SetRotatePage(pageIndex, rotateAngle);

        //GroupInfoで指定されたアノテーションを１つのグループにする.
        if (0 < CreatedAnnotationIDs.Count)
        {
          // A group is built only when grouping is requested and at least two annotations were
          // created; otherwise the created annotations are reloaded by ID. When none was created,
          // ret stays the empty list made before the loop.
          if (i_isSummarizeInGroup && 1 < CreatedAnnotationIDs.Count)
          {
            ret = this.m_orignalPdf.CreateAnnotationGroup(pageIndex, CreatedAnnotationIDs);
          }
          else
          {
            ret = this.m_orignalPdf.GetPageAnnotationData(pageIndex, CreatedAnnotationIDs, DtDataExclusion.None);
          }
        }

        this.m_createTextExceptionParentHandler = null;
        this.m_exportImageExceptionParentHandler = null;

        if (!this.m_callCreateTextExceptionHandler && !this.m_callExportImageExceptionHandler)
        {
          // The whole result list is checked for sticky-note types, so a group result containing a
          // note or free text limits the cache refresh to those IDs when no out-of-area note
          // existed before.
          this.updatePageForAddAnnotation(pageIndex, existOutsideStickyNote, ret);
          this.m_orignalPdf.EndEditObject();
        }
        else
        {
          this.m_callCreateTextExceptionHandler = false;
          this.m_callExportImageExceptionHandler = false;
          this.m_orignalPdf.CancelEditObject();
        }
      }
      catch (Exception err)
      {
        // Cancelling here also undoes the temporary page rotations if the edit covers them; the
        // saved rotation is otherwise only restored on the normal path after the loop.
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Create", "Return = {0}", ret);
      }
      return ret;
    }

    /// <summary>
    /// 新規にアノテーションを作成します.
    /// </summary>
    /// <param name="i_willCreateAnnotation">作成するアノテーションの情報.</param>
    /// <param name="i_createTextExceptionHandler">時間超過時のコールバック関数.</param>
    /// <param name="i_exportImageExceptionHandler">DALVINIAExportImageメソッドで例外が発生した場合に呼び出されるコールバック関数.</param>
    /// <returns>作成されたアノテーションの情報.</returns>
    public CDtAbstractAnnotationInfo CreateWithoutUndoCache(CDtAbstractAnnotationInfo i_willCreateAnnotation, TellCreateTextExceptionHandler i_createTextExceptionHandler, TellExportImageExceptionHandler i_exportImageExceptionHandler)
    {
      CDtAbstractAnnotationInfo ret = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateWithoutUndoCache", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_willCreateAnnotation, i_createTextExceptionHandler, i_exportImageExceptionHandler);

        // Unlike Create, no BeginEditObject/EndEditObject bracket is opened, the callback flags
        // are never checked afterwards and no page update is sent; the result of
        // CreatePDFGenuineAnnotation is returned directly.
        if (i_willCreateAnnotation == null)
        {
          throw new ArgumentNullException("i_willCreateAnnotation");
        }

        this.m_createTextExceptionParentHandler = i_createTextExceptionHandler;
        this.m_callCreateTextExceptionHandler = false;

        this.m_exportImageExceptionParentHandler = i_exportImageExceptionHandler;
        this.m_callExportImageExceptionHandler = false;

        this.m_orignalPdf.LoadDrawingPage(i_willCreateAnnotation.PageNumber);

        this.m_orignalPdf.SetExportCreateTextExceptionCallback(new TellCreateTextExceptionHandler(this.createTextExceptionHandler));
        this.m_orignalPdf.SetExportImageExceptionCallback(new TellExportImageExceptionHandler(this.exportImageExceptionHandler));

        // Passing true enables the old-data correction in transformIndividualAnnotation for
        // polylines whose start or end style is Circle, replacing those endpoints with a computed
        // cap centre.
        transformIndividualAnnotation(i_willCreateAnnotation, new Point(0, 0), 1, true);
        ret = this.m_orignalPdf.CreatePDFGenuineAnnotation(i_willCreateAnnotation, true);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateWithoutUndoCache", "Return = {0}", ret);
      }
      return ret;
    }

    /// <summary>
    /// 電子印影欄表示時に新規で印影を作成し、Undo情報を残さないで即座に追加する.
    /// </summary>
    /// <param name="i_willCreateAnnotation">作成するアノテーションの情報.</param>
    /// <param name="i_createTextExceptionHandler">時間超過時のコールバック関数.</param>
    /// <param name="i_exportImageExceptionHandler">DALVINIAExportImageメソッドで例外が発生した場合に呼び出されるコールバック関数.</param>
    /// <returns>作成されたアノテーションの情報.</returns>
    public CDtAbstractAnnotationInfo CreateImmediatelyESeal(CDtAbstractAnnotationInfo i_willCreateAnnotation, TellCreateTextExceptionHandler i_createTextExceptionHandler, TellExportImageExceptionHandler i_exportImageExceptionHandler)
    {
      CDtAbstractAnnotationInfo ret = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateImmediatelyESeal", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_willCreateAnnotation, i_createTextExceptionHandler, i_exportImageExceptionHandler);

        if (i_willCreateAnnotation == null)
        {
          throw new ArgumentNullException("i_willCreateAnnotation");
        }

        // Works like Create but without an edit bracket: nothing is committed or cancelled here,
        // so a fired callback only suppresses the page notification and resets the flags.
        this.m_createTextExceptionParentHandler = i_createTextExceptionHandler;
        this.m_callCreateTextExceptionHandler = false;

        this.m_exportImageExceptionParentHandler = i_exportImageExceptionHandler;
        this.m_callExportImageExceptionHandler = false;

        int pageIndex = i_willCreateAnnotation.PageNumber;
        this.m_orignalPdf.LoadDrawingPage(pageIndex);

        this.m_orignalPdf.SetExportCreateTextExceptionCallback(new TellCreateTextExceptionHandler(this.createTextExceptionHandler));
        if (i_exportImageExceptionHandler != null)
        {
          this.m_orignalPdf.SetExportImageExceptionCallback(new TellExportImageExceptionHandler(this.exportImageExceptionHandler));
        }
        transformIndividualAnnotation(i_willCreateAnnotation, new Point(0, 0), 1, false);
        ret = this.m_orignalPdf.CreatePDFGenuineAnnotation(i_willCreateAnnotation, true);

        this.m_createTextExceptionParentHandler = null;
        this.m_exportImageExceptionParentHandler = null;

        if (!this.m_callCreateTextExceptionHandler && !this.m_callExportImageExceptionHandler)
        {
          // The sticky-note cache is not refreshed; only the update delegate is told about this
          // page.
          this.updatePage(pageIndex, false);
        }
        else
        {
          this.m_callCreateTextExceptionHandler = false;
          this.m_callExportImageExceptionHandler = false;
        }
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateImmediatelyESeal", "Return = {0}", ret);
      }
      return ret;
    }

    /// <summary>
    /// アノテーションのプロパティデータを変更する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_propertyType">グループ指定が含まれるかを表す.</param>
    /// <param name="i_annotationInfoList">アノテーションのプロパティデータリスト.</param>
    /// <param name="i_editTextExceptionHandler">時間超過時のコールバック関数.</param>
    /// <returns>1アノテーションのみ選択されている場合は変更後のプロパティデータ、それ以外はnull.</returns>
    public IList<CDtAbstractAnnotationInfo> SetPropertyData(int i_pageIndex, AnnotationPropertyType i_propertyType, IList<CDtAbstractAnnotationInfo> i_annotationInfoList, TellCreateTextExceptionHandler i_editTextExceptionHandler)
    {
      IList<CDtAbstractAnnotationInfo> changedAnnotatinInfoList = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetPropertyData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndex, i_propertyType, i_annotationInfoList, i_editTextExceptionHandler);

        if (i_annotationInfoList == null)
        {
          throw new ArgumentNullException("i_annotationInfoList");
        }

        // Only the edit-text relay is used by this method; the image relay is not registered, so
        // no image callback can cancel a property change.
        this.m_editTextExceptionParentHandler = i_editTextExceptionHandler;
        this.m_callEditTextExceptionHandler = false;

        this.m_orignalPdf.LoadDrawingPage(i_pageIndex);

        this.m_orignalPdf.SetExportCreateTextExceptionCallback(new TellCreateTextExceptionHandler(this.editTextExceptionHandler));

        // The inner try owns the edit bracket: any exception between BeginEditObject and the
        // commit cancels the edit and is rethrown to the outer catch, which only logs.
        try
        {
          this.m_orignalPdf.BeginEditObject();

          // グループ情報が含まれる変更では、各アノテーションが返却される.
          changedAnnotatinInfoList = this.m_orignalPdf.SetPropertyData(i_pageIndex, i_propertyType, i_annotationInfoList);

          this.m_editTextExceptionParentHandler = null;

          // When the text callback fired, the edit is cancelled and the result nulled so the
          // fallback below reloads the annotations as they now stand.
          if (!this.m_callEditTextExceptionHandler)
          {
            this.updatePage(i_pageIndex, false);
            this.m_orignalPdf.EndEditObject();
          }
          else
          {
            this.m_callCreateTextExceptionHandler = false;
            this.m_orignalPdf.CancelEditObject();
            changedAnnotatinInfoList = null;
          }
        }
        catch
        {
          this.m_orignalPdf.CancelEditObject();
          throw;
        }

        // 変更するアノテーションは必ず1つであるため、IDで検索する必要はない.
        // グループ情報が含まれない変更では、アノテーションが一つ返却される.(以前と動作は変わらない)
        // グループ情報が含まれる変更では、CPDFLで持つグループ情報の返却が存在しないため、ここで検索する.
        if (changedAnnotatinInfoList == null)
        {
          // 変更するアノテーションは必ず1つであるため、CPDFLでの返却データも1つである.
          IList<uint> annotationIDList = new List<uint>();
          // This fallback runs both after a cancelled edit and when the accessor returned null;
          // the IDs are taken from the input list in its order and their current data reloaded.
          foreach (var annotationInfo in i_annotationInfoList)
          {
            annotationIDList.Add(annotationInfo.AnnotationID);
          }

          // ここで取得されるアノテーションにはグループ情報は含まれないが、以前と動作は変わらない.
          changedAnnotatinInfoList = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, annotationIDList, DtDataExclusion.None);
        }

        // Whichever path produced the list, group members not already in it are appended before it
        // is returned.
        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, changedAnnotatinInfoList);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetPropertyData", "Return = {0}", changedAnnotatinInfoList);
      }
      return changedAnnotatinInfoList;      
    }

    /// <summary>
    /// このアノテーションのテキストを編集する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIds">アノテーションID.</param>
    /// <param name="i_annotaionInfoList">アノテーション情報リスト.</param>
    /// <param name="i_editTextExceptionHandler">時間超過時のコールバック関数.</param>
    /// <returns>アノテーションの編集後情報.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> SetTextEditData(int i_pageIndex, IList<uint> i_annotationIds, IList<CDtAbstractAnnotationInfo> i_annotaionInfoList, TellCreateTextExceptionHandler i_editTextExceptionHandler)
    {
      IList<CDtAbstractAnnotationInfo> ret = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetTextEditData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndex, i_annotationIds, i_annotaionInfoList, i_editTextExceptionHandler);

        // Both lists must be non-null and non-empty; null and empty are rejected alike with
        // ArgumentException.
        if (i_annotationIds == null || i_annotationIds.Count == 0)
        {
          throw new ArgumentException("引数が不正", "i_annotationIds");
        }

        if (i_annotaionInfoList == null || i_annotaionInfoList.Count == 0)
        {
          throw new ArgumentException("引数が不正", "i_annotaionInfoList");
        }

        // The lists are parallel: element i of the ID list is paired with element i of the info
        // list, so their counts must match exactly.
        if (i_annotationIds.Count != i_annotaionInfoList.Count)
        {
          throw new InvalidOperationException("i_annotationIdsとi_annotaionInfoListの数が異なる");
        }

        this.m_editTextExceptionParentHandler = i_editTextExceptionHandler;
        this.m_callEditTextExceptionHandler = false;

        this.m_orignalPdf.LoadDrawingPage(i_pageIndex);

        this.m_orignalPdf.SetExportCreateTextExceptionCallback(new TellCreateTextExceptionHandler(this.editTextExceptionHandler));

        try
        {
          this.m_orignalPdf.BeginEditObject();

          int sourceCount = i_annotationIds.Count;

          for (int i = 0; i < sourceCount; i++)
          {
            CDtAbstractAnnotationInfo annoInfo = this.m_orignalPdf.SetTextEditData(i_pageIndex, i_annotationIds[i], i_annotaionInfoList[i]);
            // Because the count was checked to be at least one, ret is created on the first
            // iteration and this method does not return null on a normal path.
            if (ret == null)
            {
              ret = new List<CDtAbstractAnnotationInfo>();
            }
            if (annoInfo != null)
            {
              ret.Add(annoInfo);
            }
            else
            {
              // When the accessor returns no edited info for an ID, the annotation's current data
              // is reloaded instead, so each ID contributes whatever the reload finds, possibly
              // nothing.
              IList<CDtAbstractAnnotationInfo> info = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, new List<uint>() { i_annotationIds[i] }, DtDataExclusion.None);
              if (info != null)
              {
                foreach (var j in info)
                {
                  ret.Add(j);
                }
              }
            }
          }

          this.m_editTextExceptionParentHandler = null;

          // Unlike SetPropertyData, a fired callback cancels the edit but keeps the collected ret,
          // which then still has group members appended below.
          if (!this.m_callEditTextExceptionHandler)
          {
            this.updatePage(i_pageIndex, false);
            this.m_orignalPdf.EndEditObject();
          }
          else
          {
            this.m_callEditTextExceptionHandler = false;
            this.m_orignalPdf.CancelEditObject();
          }
        }
        catch
        {
          this.m_orignalPdf.CancelEditObject();
          throw;
        }

        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, ret);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetTextEditData", "Return = {0}", ret);
      }
      return ret;
    }

    /// <summary>
    /// グループ化を行う.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">アノテーションID(内部管理.)リスト.</param>
    /// <returns>グループ化後の情報.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> CreateAnnotationGroup(int i_pageIndex, IList<uint> i_annotationIDs)
    {
      IList<CDtAbstractAnnotationInfo> ret = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CreateAnnotationGroup", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_annotationIDs);

        this.m_orignalPdf.BeginEditObject();

        // The accessor's result is returned without group augmentation, and afterwards only the
        // update delegate is notified; the sticky-note cache is left as it is.
        ret = this.m_orignalPdf.CreateAnnotationGroup(i_pageIndex, i_annotationIDs);

        this.updatePage(i_pageIndex, false);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CreateAnnotationGroup", "Return = {0}", ret);
      }
      return ret;
    }

    /// <summary>
    /// グループ化解除を行う.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">アノテーションID(内部管理.)リスト.</param>
    /// <returns>グループ化解除後の情報.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> CancelAnnotationGroup(int i_pageIndex, IList<uint> i_annotationIDs)
    {
      IList<CDtAbstractAnnotationInfo> ret = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CancelAnnotationGroup", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_annotationIDs);

        this.m_orignalPdf.BeginEditObject();

        // Mirrors CreateAnnotationGroup: the ungrouped result is returned as the accessor produced
        // it and only the page notification is sent.
        ret = this.m_orignalPdf.CancelAnnotationGroup(i_pageIndex, i_annotationIDs);

        this.updatePage(i_pageIndex, false);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CancelAnnotationGroup", "Return = {0}", ret);
      }
      return ret;
    }


    /// <summary>
    /// アノテーションを移動する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">アノテーションID(内部管理.)リスト.</param>
    /// <param name="i_ptPosition">移動先の座標(Pixel)</param>
    /// <returns>アノテーションの移動後情報.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> MoveAnnotation(int i_pageIndex, IList<uint> i_annotationIDs, Point i_ptPosition)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".MoveAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_annotationIDs, i_ptPosition);

        this.m_orignalPdf.BeginEditObject();

        // Sampled before the move so updatePageForMoveAnnotation knows whether a sticky note lay
        // outside the page area beforehand.
        bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(i_pageIndex);

        retAnnotationInfo = this.m_orignalPdf.MoveAnnotation(i_pageIndex, i_annotationIDs, i_ptPosition);

        // Group members are appended before the page update, so the sticky-note check below also
        // sees notes that were moved along with their group.
        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, retAnnotationInfo);

        this.updatePageForMoveAnnotation(i_pageIndex, existOutsideStickyNote, retAnnotationInfo);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".MoveAnnotation", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// アノテーションを移動する(スタンプ・韓国電子印鑑用).
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDPointList">アノテーションIDのリスト.</param>
    /// <param name="i_annotationMovePointList">アノテーションの移動先座標のリスト.</param>
    /// <returns>アノテーションの移動後情報.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> MoveAnnotations( int i_pageIndex,
                                                             IList<uint> i_annotationIDPointList,
                                                             IList<Point> i_annotationMovePointList)
    {
      List<CDtAbstractAnnotationInfo> retAnnotationsList = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".MoveAnnotations", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_annotationIDPointList, i_annotationMovePointList);

        if (i_annotationIDPointList == null)
        {
          throw new ArgumentNullException("i_annotationIDPointList");
        }
        if (i_annotationMovePointList == null)
        {
          throw new ArgumentNullException("i_annotationMovePointList");
        }

        this.m_orignalPdf.BeginEditObject();

        bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(i_pageIndex);

        retAnnotationsList = new List<CDtAbstractAnnotationInfo>();
        // The ID list drives the loop and the point list is read at the same index; a shorter
        // point list throws ArgumentOutOfRangeException and the catch cancels the whole edit. Each
        // annotation is moved on its own so it can receive its own target point.
        for (int annoPointCount = i_annotationIDPointList.Count, pointCount = 0; pointCount < annoPointCount; pointCount++)
        {
          IList<uint> annoIDList = new List<uint>() { i_annotationIDPointList[pointCount] };
          IList<CDtAbstractAnnotationInfo> retAnnotation = this.m_orignalPdf.MoveAnnotation(i_pageIndex, annoIDList, i_annotationMovePointList[pointCount]);
          // Results of all single moves are gathered into one list so group augmentation and the
          // page update run once for the batch.
          retAnnotationsList.AddRange(retAnnotation);
        }
        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, retAnnotationsList);

        this.updatePageForMoveAnnotation(i_pageIndex, existOutsideStickyNote, retAnnotationsList);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".MoveAnnotations", "Return = {0}", retAnnotationsList);
      }

      return retAnnotationsList;
    }

    /// <summary>
    /// アノテーションを削除する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">アノテーションIDリスト.</param>
    /// <returns>アノテーションが削除されたときグループ化アノテーションのアノテーション情報.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> DeleteAnnotation(int i_pageIndex, IList<uint> i_annotationIDs)
    {
      IList<CDtAbstractAnnotationInfo> infoList = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeleteAnnotation", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_annotationIDs);

        this.m_orignalPdf.BeginEditObject();

        bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(i_pageIndex);

        // The accessor's returned list is passed through without group augmentation.
        infoList = this.m_orignalPdf.DeleteAnnotation(i_pageIndex, i_annotationIDs);

        // The pre-delete flag is the only input: true refreshes the whole page's sticky-note
        // cache, false only notifies the page.
        this.updatePageForRemoveAnnotation(i_pageIndex, existOutsideStickyNote);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeleteAnnotation", "Return = {0}", infoList);
      }

      return infoList;
    }

    /// <summary>
    /// 電子印影欄表示時に印影を削除し、Undo情報を残さないで即座に削除する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationID">削除するアノテーションのID.</param>
    [CLSCompliant(false)]
    public void DeleteImmediatelyESeal(int i_pageIndex, uint i_annotationID)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DeleteImmediatelyESeal", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_annotationID);

        try {
          // A one-element list is built because the accessor deletes by ID list; no edit bracket
          // is opened, so the deletion is not wrapped as an undoable edit here.
          this.m_orignalPdf.DeleteAnnotation(i_pageIndex, new List<uint>() { i_annotationID });
        }
        catch(NullReferenceException)
        {
          //印刷の場合、非表示されている電子印影はハッシュテーブルに登録をしていないためNullReferenceExceptionが発生してしまう
          //処理に影響はしないため、NullReferenceExceptionは空とする
        }

        // The page is notified even when the deletion hit the swallowed NullReferenceException;
        // the sticky-note cache is not refreshed.
        this.updatePage(i_pageIndex, false);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DeleteImmediatelyESeal");
      }
    }

    /// <summary>
    /// アノテーションをリサイズする.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationInfo">アノテーションのプロパティ.</param>
    /// <param name="i_editTextExceptionHandler">時間超過時のコールバック関数.</param>
    /// <returns>アノテーションのリサイズ後情報.</returns>
    public IList<CDtAbstractAnnotationInfo> ResizeAnnotation(int i_pageIndex, CDtAbstractAnnotationInfo i_annotationInfo, TellCreateTextExceptionHandler i_editTextExceptionHandler)
    {
      IList<CDtAbstractAnnotationInfo> ret = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResizeAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_annotationInfo, i_editTextExceptionHandler);

        // Shares resizeAnnotation with ResizePopupAnnotation; false keeps the step that appends
        // group members to the result.
        ret = resizeAnnotation(i_pageIndex, i_annotationInfo, i_editTextExceptionHandler, false);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResizeAnnotation", "Return = {0}", ret);
      }

      return ret;
    }

    /// <summary>
    /// 付箋をリサイズする.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationInfo">アノテーションのプロパティ.</param>
    /// <returns>アノテーションのリサイズ後情報.</returns>
    public IList<CDtAbstractAnnotationInfo> ResizePopupAnnotation(int i_pageIndex, CDtAbstractAnnotationInfo i_annotationInfo)
    {
      IList<CDtAbstractAnnotationInfo> ret = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ResizePopupAnnotation", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_annotationInfo);

        // No timeout handler is passed, so a fired text callback sets the flag but has no caller
        // to forward to, and true skips group augmentation of the result.
        ret = resizeAnnotation(i_pageIndex, i_annotationInfo, null, true);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ResizePopupAnnotation", "Return = {0}", ret);
      }

      return ret;
    }

    /// <summary>
    /// アノテーションを複製する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIds">複製対象のアノテーションIDリスト.</param>
    /// <param name="i_setGroupIDs">グループを設定するかどうか.</param>
    /// <param name="i_groupInfoList">グループ情報リスト.</param>
    /// <param name="i_ptPosition">移動先の座標.</param>
    /// <returns>アノテーションの複製後情報.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> DuplicateAnnotation(int i_pageIndex, IList<uint> i_annotationIds, bool i_setGroupIDs, IList<CDtPDFGroupInfo> i_groupInfoList, Point i_ptPosition)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DuplicateAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_pageIndex, i_annotationIds, i_setGroupIDs, i_groupInfoList, i_ptPosition);

        // The edit is opened before the null check so the catch block's CancelEditObject has an
        // edit to cancel when the argument is rejected.
        this.m_orignalPdf.BeginEditObject();

        if (i_annotationIds == null)
        {
          throw new ArgumentNullException("i_annotationIds");
        }

        bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(i_pageIndex);
        // The height is in pixels, with width and height swapped for pages rotated by 90 or 270,
        // and is handed to every PasteAnnotation call below.
        double pageHeight = this.getCropBoxAddedRotatePx(i_pageIndex).Height;

        // 貼り付け完了後にグループを作成する必要があるため、
        // 先に複製したアノテーションのIDを貼り付けが完了したアノテーションのIDに置き換えておく.
        IList<uint> copiedAnnotationIds = new List<uint>();

        // An empty ID list skips the ungrouped copy, so only the group list below, if any,
        // produces copies. Copy uses an empty external file name and paste a zero dislocation with
        // false as its last flag.
        if (0 < i_annotationIds.Count)
        {
          // アノテーションをコピー
          this.m_orignalPdf.CopyAnnotation(i_pageIndex, i_annotationIds, String.Empty);

          // ページに貼り付け
          foreach (var createdAnnotation in this.m_orignalPdf.PasteAnnotation(i_pageIndex, pageHeight, new Point(), 0, false))
          {
            copiedAnnotationIds.Add(createdAnnotation.AnnotationID);
          }
        }
        // グループを複製後作成.
        if (i_setGroupIDs)
        {
          // 選択した元のアノテーション + 複製したアノテーションでグループを作成.
          IList<uint> groupTargetAnnotationIds = new List<uint>(i_annotationIds);
          // Example: originals {5, 6} pasted as {9, 10} produce one group {5, 6, 9, 10}, so
          // originals and copies end up in a single group.
          foreach (var id in copiedAnnotationIds)
          {
            groupTargetAnnotationIds.Add(id);
          }
          this.m_orignalPdf.CreateAnnotationGroup(i_pageIndex, groupTargetAnnotationIds);
        }
        else if (i_groupInfoList != null)
        {
          // Without i_setGroupIDs each group in the list is copied and pasted on its own and its
          // copies are grouped among themselves, then added to the IDs to move. These come on top
          // of any ungrouped copies already made from i_annotationIds.
          foreach (var groupInfo in i_groupInfoList)
          {
            // アノテーションをコピー
            this.m_orignalPdf.CopyAnnotation(i_pageIndex, groupInfo.IDList, String.Empty);

            // ページに貼り付け
            var createdAnnotations = this.m_orignalPdf.PasteAnnotation(i_pageIndex, pageHeight, new Point(), 0, false);
            IList<uint> createdAnnotationIDs = new List<uint>();
            foreach (var createdAnnotation in createdAnnotations)
            {
              createdAnnotationIDs.Add(createdAnnotation.AnnotationID);
            }

            // 貼り付けたアノテーションのグループを作成.
            this.m_orignalPdf.CreateAnnotationGroup(i_pageIndex, createdAnnotationIDs);

            foreach (var anno in createdAnnotationIDs)
            {
              copiedAnnotationIds.Add(anno);
            }
          }
        }
        // アノテーションの移動.(貼付情報には位置データは入っていないので実移動を行う)
        retAnnotationInfo = this.m_orignalPdf.MoveAnnotation(i_pageIndex, copiedAnnotationIds, i_ptPosition);

        // Only the combined-group case adds group members to the result; in the per-group case the
        // result holds just the moved copies.
        if (i_setGroupIDs)
        {
          this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, retAnnotationInfo);
        }

        // Checking the moved copies for sticky-note types lets a duplicated note refresh only its
        // own cache entry when no out-of-area note existed before.
        this.updatePageForAddAnnotation(i_pageIndex, existOutsideStickyNote, retAnnotationInfo);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        // ResetPdfCopiedDataState runs in finally, so the copy state left by the CopyAnnotation
        // calls is cleared on success and on failure alike.
        this.m_orignalPdf.ResetPdfCopiedDataState();
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DuplicateAnnotation", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// アノテーションを複製する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="io_annotationInfo">複製対象のアノテーションIDリスト.</param>
    /// <param name="i_editTextExceptionHandler">変更時間超過時のコールバック関数.</param>
    /// <returns>アノテーションの複製前に渡した情報.</returns>
    public IList<CDtAbstractAnnotationInfo> DuplicateAnnotation(int i_pageIndex, CDtAbstractAnnotationInfo io_annotationInfo, TellCreateTextExceptionHandler i_editTextExceptionHandler)
    {
      IList<CDtAbstractAnnotationInfo> annotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".DuplicateAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, io_annotationInfo, i_editTextExceptionHandler);

        if (io_annotationInfo == null)
        {
          throw new ArgumentNullException("io_annotationInfo");
        }

        // Read before the edit is opened; it sizes the paste of the single copy below.
        double pageHeight = this.getCropBoxAddedRotatePx(i_pageIndex).Height;

        IList<uint> annotationIds = new List<uint>();

        try
        {
          this.m_orignalPdf.BeginEditObject();
          // annotationIds holds the source ID and stays untouched, so it still identifies the
          // source after the template's ID is overwritten in the loop.
          annotationIds.Add(io_annotationInfo.AnnotationID);
          this.m_orignalPdf.CopyAnnotation(i_pageIndex, annotationIds, String.Empty);
          IList<CDtAbstractAnnotationInfo> annotatoinInfoList = this.m_orignalPdf.PasteAnnotation(i_pageIndex, pageHeight, new Point(), 0 , false);

          // When the source belongs to a group, the source ID plus every pasted ID are grouped
          // together.
          if (io_annotationInfo.GroupInfo != null)
          {
            // 貼り付け完了後にグループを作成する必要があるため、
            // 先に複製したアノテーションのIDを貼り付けが完了したアノテーションのIDに置き換えておく.
            IList<uint> groupTargetAnnotationIds = new List<uint>(annotationIds);
            foreach( var annotation in annotatoinInfoList )
            {
              groupTargetAnnotationIds.Add(annotation.AnnotationID);
            }
            this.m_orignalPdf.CreateAnnotationGroup(i_pageIndex, groupTargetAnnotationIds);
          }

          // The caller's handler is installed only now, after copy, paste and grouping, so only
          // the resize steps below can trigger a cancel through it.
          this.m_editTextExceptionParentHandler = i_editTextExceptionHandler;
          this.m_callEditTextExceptionHandler = false;

          bool cancel = false;

          this.m_orignalPdf.SetExportCreateTextExceptionCallback(new TellCreateTextExceptionHandler(this.editTextExceptionHandler));

          IList<uint> resizeResult = new List<uint>();
          annotationInfo = new List<CDtAbstractAnnotationInfo>();
          foreach (var annotation in annotatoinInfoList)
          {
            resizeResult.Add(annotation.AnnotationID);
            // io_annotationInfo serves as the resize template: its AnnotationID is overwritten
            // with each pasted ID before ResizeAnnotation, so the caller's object ends up carrying
            // the last pasted ID.
            io_annotationInfo.AnnotationID = annotation.AnnotationID;
            CDtAbstractAnnotationInfo resultAnnotation = this.m_orignalPdf.ResizeAnnotation(i_pageIndex, io_annotationInfo);
            // The flag is checked after each resize; the first fired callback stops the loop and
            // cancels the whole edit, which also covers the paste and the grouping done above.
            if (this.m_callEditTextExceptionHandler)
            {     
              cancel = true;
              this.m_editTextExceptionParentHandler = null;
              this.m_callEditTextExceptionHandler = false;
              break;
            }
            annotationInfo.Add(resultAnnotation);
          }

          if (!cancel)
          {
            this.updatePage(i_pageIndex, false);
            this.m_orignalPdf.EndEditObject();
          }
          else
          {
            this.m_orignalPdf.CancelEditObject();
            annotationInfo = null;
          }
        }
        catch
        {
          this.m_orignalPdf.CancelEditObject();
          throw;
        }

        // After a cancel the result falls back to the source annotation's data, looked up by the
        // ID captured before the template was overwritten, and it is then widened with its group
        // members.
        if (annotationInfo == null)
        {
          annotationInfo = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, annotationIds, DtDataExclusion.None);
        }
        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, annotationInfo);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".DuplicateAnnotation", "Return = {0}", annotationInfo);
      }

      return annotationInfo;
    }

    /// <summary>
    /// 順序を変更する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">順序を変更するアノテーションの情報リスト.</param>
    /// <param name="i_groupInfoList">グループ情報リスト.</param>
    /// <param name="i_orderType">順序の変更のタイプ.</param>
    /// <returns>順序変更を行ったアノテーション.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> SetAnnotationOrder(int i_pageIndex, IList<uint> i_annotationIDs, IList<CDtPDFGroupInfo> i_groupInfoList, OrderType i_orderType)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SetAnnotationOrder", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndex, i_annotationIDs, i_groupInfoList, i_orderType);

        this.m_orignalPdf.BeginEditObject();

        // Group augmentation runs on the reordered list before the page is notified; the
        // sticky-note cache is not refreshed.
        retAnnotationInfo = this.m_orignalPdf.SetAnnotationOrder(i_pageIndex, i_annotationIDs, i_groupInfoList, i_orderType);

        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, retAnnotationInfo);

        this.updatePage(i_pageIndex, false);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SetAnnotationOrder", "Return = {0}", retAnnotationInfo);
      }

      return retAnnotationInfo;
    }


    /// <summary>
    /// 複製の動作.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">複製対象のアノテーションIDリスト.</param>
    /// <param name="i_externFileName">拡張子付きファイル名.</param>
    [CLSCompliant(false)]
    public void CopyAnnotation(int i_pageIndex, IList<uint> i_annotationIDs, string i_externFileName)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtPDFAnnotationIF.CopyAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_annotationIDs, i_externFileName);

        // Only the accessor's copy runs: no edit bracket is opened and no page is notified.
        this.m_orignalPdf.CopyAnnotation(i_pageIndex, i_annotationIDs, i_externFileName);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtPDFAnnotationIF.CopyAnnotation");
      }
    }

    /// <summary>
    /// 切り取りの動作.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">切り取り対象のアノテーションID(内部管理.)リスト.</param>
    /// <param name="i_externFileName">拡張子付きファイル名.</param>
    /// <returns>アノテーションが削除されたときグループ化アノテーションのアノテーション情報.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> CutAnnotation(int i_pageIndex, IList<uint> i_annotationIDs, string i_externFileName)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;

      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtPDFAnnotationIF.CutAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_annotationIDs, i_externFileName);

        this.m_orignalPdf.BeginEditObject();

        bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(i_pageIndex);
        // Like DeleteAnnotation, the sticky-note state sampled before the cut selects between a
        // full cache refresh and a plain notification.
        retAnnotationInfo = this.m_orignalPdf.CutAnnotation(i_pageIndex, i_annotationIDs, i_externFileName);

        this.updatePageForRemoveAnnotation(i_pageIndex, existOutsideStickyNote);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtPDFAnnotationIF.CutAnnotation", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// 貼り付けの動作.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_copyPageHeight">貼り付けで集めたいページの高さ.</param>
    /// <param name="i_dislocate">重なりを防ぐためにずらす座標.</param>
    /// <param name="i_dislocationFactor">ずらす量.</param>
    /// <param name="i_groupIndexesList">グループインデックスリスト.（貼付先グループアノテーションリストのインデックスで指定する）</param>
    /// <returns>貼り付けしたアノテーション.</returns>
    /// <exception cref="System.ArgumentException">GroupInfo1以下で設定された場合、若しくはGroupInfoのアノテーションIDがクリップボードの複写したアノテーションIDではない場合.</exception>
    public IList<CDtAbstractAnnotationInfo> PasteAnnotation(int i_pageIndex, double i_copyPageHeight, Point i_dislocate, int i_dislocationFactor, IList<int> i_groupIndexesList)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtPDFAnnotationIF.PasteAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_pageIndex, i_copyPageHeight, i_dislocate, i_dislocationFactor, i_groupIndexesList);

        this.m_orignalPdf.BeginEditObject();

        bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(i_pageIndex);

        // Passes true as the last flag, where DuplicateAnnotation passes false to the same
        // accessor method.
        retAnnotationInfo = this.m_orignalPdf.PasteAnnotation(i_pageIndex, i_copyPageHeight, i_dislocate, i_dislocationFactor, true);

        // Groups are formed from the pasted list before the page update, and the list entries are
        // swapped for the grouped data so the caller receives the grouped form.
        this.groupingAfterPaste(i_pageIndex, i_groupIndexesList, retAnnotationInfo);

        this.updatePageForAddAnnotation(i_pageIndex, existOutsideStickyNote, retAnnotationInfo);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtPDFAnnotationIF.PasteAnnotation", "Return = {0}", retAnnotationInfo);
      }

      return retAnnotationInfo;
    }

    /// <summary>
    /// 選択したページへ貼り付ける処理.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDList">貼り付けるアノテーションのアノテーションIDリスト.</param>
    /// <param name="i_copyPageHeight">貼り付けで集めたいページの高さ.</param>
    /// <param name="i_dislocate">重なりを防ぐためにずらす座標.</param>
    /// <param name="i_dislocationFactor">ずらす量.</param>
    /// <param name="i_groupIndexesList">グループインデックスリスト.（貼付先グループアノテーションリストのインデックスで指定する）</param>
    /// <param name="i_targetPageList">飛び先のページ.</param>
    /// <returns>アノテーション操作情報.</returns>
    /// <exception cref="System.ArgumentNullException">引数に<see langword="null" />が指定された場合.</exception>
    /// <exception cref="System.ArgumentException">GroupInfo1以下で設定された場合、若しくはGroupInfoのアノテーションIDがクリップボードの複写したアノテーションIDではない場合.</exception>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> SubsequentPagesPasteAnnotation(int i_pageIndex, IList<uint> i_annotationIDList, double i_copyPageHeight, Point i_dislocate, int i_dislocationFactor, IList<int> i_groupIndexesList, int[] i_targetPageList)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".SubsequentPagesPasteAnnotation", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4} : Argument6 = {5} : Argument7 = {6}", i_pageIndex, i_annotationIDList, i_copyPageHeight, i_dislocate, i_dislocationFactor, i_groupIndexesList, i_targetPageList);

        this.m_orignalPdf.BeginEditObject();

        // The null check follows BeginEditObject so the catch block cancels the open edit; the ID
        // list and group index list are not checked here.
        if (i_targetPageList == null)
        {
          throw new ArgumentNullException("i_targetPageList");
        }

        // The selection is copied once from the source page and then pasted into each target page
        // in turn.
        this.m_orignalPdf.CopyAnnotation(i_pageIndex, i_annotationIDList, string.Empty);
        retAnnotationInfo = new List<CDtAbstractAnnotationInfo>();
        List<int> updatePageList = new List<int>();
        foreach (int targetPage in i_targetPageList)
        {
          IList<CDtAbstractAnnotationInfo> curAnnotationInfoList = this.m_orignalPdf.SubsequentPagesPaste(targetPage, i_copyPageHeight, i_dislocate, i_dislocationFactor, true);
          // Pages that received nothing are neither grouped nor added to the notification list;
          // the same group index list is applied to each page's own pasted list.
          if (curAnnotationInfoList != null && 0 < curAnnotationInfoList.Count)
          {
            foreach (CDtAbstractAnnotationInfo annotationInfo in curAnnotationInfoList)
            {
              retAnnotationInfo.Add(annotationInfo);
            }
            this.groupingAfterPaste(targetPage, i_groupIndexesList, curAnnotationInfoList);
            updatePageList.Add(targetPage);
          }
        }
        // The one-argument updatePages refreshes the sticky-note cache of every pasted page and
        // then sends a single notification for the whole list.
        this.updatePages(updatePageList);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        // The copy made at the start is discarded in finally whether or not every page was pasted.
        this.m_orignalPdf.ResetPdfCopiedDataState();
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".SubsequentPagesPasteAnnotation", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// 他のPDFファイルからアノテーションをコピーして貼り付ける.
    /// </summary>
    /// <param name="i_sourceFileName">ソースのファイル名.</param>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_dislocate">重なりを防ぐためにずらす座標.</param>
    /// <param name="i_dislocationFactor">ずらす量.</param>
    /// <param name="i_groupIndexesList">グループインデックスリスト.（貼付先グループアノテーションリストのインデックスで指定する）</param>
    /// <returns>貼り付けしたアノテーション.</returns>
    /// <exception cref="System.ArgumentException">GroupInfo1以下で設定された場合、若しくはGroupInfoのアノテーションIDがクリップボードの複写したアノテーションIDではない場合.</exception>
    public IList<CDtAbstractAnnotationInfo> CopyFromOtherDocumentAndPaste(string i_sourceFileName, int i_pageIndex, Point i_dislocate, int i_dislocationFactor, IList<int> i_groupIndexesList)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".CopyFromOtherDocumentAndPaste", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_sourceFileName, i_pageIndex, i_dislocate, i_dislocationFactor, i_groupIndexesList);

        this.m_orignalPdf.BeginEditObject();

        bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(i_pageIndex);

        // Unlike PasteAnnotation, the accessor here works without a prior CopyAnnotation call in
        // this class; grouping and the page update follow the same steps.
        retAnnotationInfo = this.m_orignalPdf.CopyFromOtherDocumentAndPaste(i_sourceFileName, i_pageIndex, i_dislocate, i_dislocationFactor);

        this.groupingAfterPaste(i_pageIndex, i_groupIndexesList, retAnnotationInfo);

        this.updatePageForAddAnnotation(i_pageIndex, existOutsideStickyNote, retAnnotationInfo);

        this.m_orignalPdf.EndEditObject();
      }
      catch (Exception err)
      {
        this.m_orignalPdf.CancelEditObject();
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".CopyFromOtherDocumentAndPaste", "Return = {0}", retAnnotationInfo);
      }

      return retAnnotationInfo;
    }

    /// <summary>
    /// 仮情報をクリアする.
    /// </summary>
    /// <param name="i_forceClear">処理済み（状態が"NG"、"OK"）のままの署名データを強制的にクリアするか.</param>
    public void ClearProvisionalSignatureData(bool i_forceClear)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ClearProvisionalSignatureData", "Argument1 = {0}", i_forceClear);

        // No edit bracket is opened: the accessor reports which pages changed and only those are
        // notified, without a cache refresh; a null or empty list sends nothing.
        IList<int> updatePages = this.m_orignalPdf.ClearProvisionalSignatureData(i_forceClear);
        if (updatePages != null && 0 < updatePages.Count)
        {
          this.updatePages(updatePages, false);
        }
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ClearProvisionalSignatureData");
      }
    }

    /// <summary>
    /// 署名データの仮設定を行う.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_signatureData">署名データ情報.</param>
    /// <returns>割り当てた署名ID(桁数の多いものから、ページ番号23bitからはじめ、署名データの個数9bitと署名データリストの順番9bitで構成される).</returns>
    public int EntryProvisionalSignatureData(int i_pageIndex, CDtSignatureDataSet i_signatureData)
    {
      // int.MinValue is only the value logged if the call fails; on success the accessor's value
      // replaces it and on failure the exception propagates.
      int ret = int.MinValue;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".EntryProvisionalSignatureData", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_signatureData);

        ret = this.m_orignalPdf.EntryProvisionalSignatureData(i_pageIndex, i_signatureData);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".EntryProvisionalSignatureData", "Return = {0}", ret);
      }
      return ret;
    }

    /// <summary>
    /// 署名を実行し結果を保存します.
    /// </summary>
    /// <param name="i_filePath">保存先のファイルパス.</param>
    public void ExecuteSigning(string i_filePath)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".ExecuteSigning", "Argument1 = {0}", i_filePath);

        this.m_orignalPdf.ExecuteSigning(i_filePath);
      }
      catch (CIwAPIException apiErr)
      {
        // Only CIwAPIException is handled here, by passing it with the target path to
        // ThrowSaveFaliedException; other exceptions propagate without being logged by this
        // method.
        CDtPDFModelCommon.ThrowSaveFaliedException(i_filePath, apiErr);
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".ExecuteSigning");
      }
    }

    /// <summary>
    /// 署名のロールバックを行います.
    /// </summary>
    public void RollbackSigning()
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".RollbackSigning");

        // No edit bracket and no page notification are involved; the rollback is left entirely to
        // the accessor.
        this.m_orignalPdf.RollbackSigning();
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".RollbackSigning");
      }
    }

    /// <summary>
    /// アノテーションのプロパティを取得
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_ptPosition">座標(Pixel)</param>
    /// <returns>アノテーション情報.</returns>
    public IList<CDtAbstractAnnotationInfo> GetHitAnnotationData(int i_pageIndex, Point i_ptPosition)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetHitAnnotationData", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_ptPosition);

        CDtAbstractAnnotationInfo hitAnnotation = this.m_orignalPdf.GetHitAnnotationData(i_pageIndex, i_ptPosition);
        // A miss returns null rather than an empty list; a hit is wrapped in a list so group
        // members can be appended to it.
        if (hitAnnotation != null)
        {
          CDtDefines.LOGGER.LogInformation("[CDtPdfAnnotationIF.GetHitAnnotationData] Hit Annotation Infomation : {0}", hitAnnotation);
          retAnnotationInfo = new List<CDtAbstractAnnotationInfo>() { hitAnnotation };
          this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, retAnnotationInfo);
        }
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetHitAnnotationData", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// アノテーションのプロパティを取得
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_ptPosition">座標(Pixel)</param>
    /// <returns>アノテーション情報.</returns>
    public IList<CDtAbstractAnnotationInfo> GetHitSignatureData(int i_pageIndex, Point i_ptPosition)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetHitSignatureData", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_ptPosition);

        CDtAbstractAnnotationInfo hitSignature = this.m_orignalPdf.GetHitSignatureData(i_pageIndex, i_ptPosition);
        // Signature hits are wrapped the same way but are not widened with group members.
        if (hitSignature != null)
        {
          retAnnotationInfo = new List<CDtAbstractAnnotationInfo>() { hitSignature };
        }
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetHitSignatureData", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// アノテーションのプロパティを取得
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_rtPosition">座標(Pixel)</param>
    /// <returns>アノテーション情報.</returns>
    public IList<CDtAbstractAnnotationInfo> GetHitAnnotationData(int i_pageIndex, Rect i_rtPosition)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetHitAnnotationData", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_rtPosition);

        // The rectangle variant returns the accessor's list as is, without group members appended.
        retAnnotationInfo = this.m_orignalPdf.GetHitAnnotationData(i_pageIndex, i_rtPosition);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetHitAnnotationData", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// アノテーションのプロパティを取得
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_rtPosition">座標(Pixel)</param>
    /// <returns>アノテーション情報.</returns>
    public IList<CDtAbstractAnnotationInfo> GetHitSignatureData(int i_pageIndex, Rect i_rtPosition)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetHitSignatureData", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_rtPosition);

        // As with the point variant, signature results are returned without group augmentation.
        retAnnotationInfo = this.m_orignalPdf.GetHitSignatureData(i_pageIndex, i_rtPosition);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetHitSignatureData", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// 指定の場所に存在するアノテーション情報を取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_dataExclusion">差分なしを通常データに分類する場合はDtDataExclusion.DiffNormal、差分ありデータは除外する場合はDtDataExclusion.DiffUpdate.</param>
    /// <returns>アノテーションデータリスト.</returns>
    public IList<CDtAbstractAnnotationInfo> GetPageAnnotationData(int i_pageIndex, DtDataExclusion i_dataExclusion)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageAnnotationData", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_dataExclusion);

        // A plain pass-through; the exclusion value is handed to the accessor unchanged.
        retAnnotationInfo = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, i_dataExclusion);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageAnnotationData", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// 指定の場所に存在する署名情報を取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_dataExclusion">差分なしを通常データに分類する場合はDtDataExclusion.DiffNormal、差分ありデータは除外する場合はDtDataExclusion.DiffUpdate.</param>
    /// <returns>アノテーションデータリスト.</returns>
    public IList<CDtAbstractAnnotationInfo> GetPageSignatureData(int i_pageIndex, DtDataExclusion i_dataExclusion)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageAnnotationData", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_dataExclusion);

        retAnnotationInfo = this.m_orignalPdf.GetPageSignatureData(i_pageIndex, i_dataExclusion);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageAnnotationData", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// 指定の場所に存在するアノテーション情報を取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">アノテーションID(内部管理.)リスト.勝手に詰めないでください.</param>
    /// <param name="i_dataExclusion">差分なしを通常データに分類する場合はDtDataExclusion.DiffNormal、差分ありデータは除外する場合はDtDataExclusion.DiffUpdate.</param>
    /// <returns>アノテーション情報リスト.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> GetPageAnnotationData(int i_pageIndex, IList<uint> i_annotationIDs, DtDataExclusion i_dataExclusion)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageAnnotationData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_annotationIDs, i_dataExclusion);

        // The ID list is passed on as given, so its order and any gaps are what the accessor sees.
        retAnnotationInfo = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, i_annotationIDs, i_dataExclusion);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageAnnotationData", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// 指定の場所に存在する署名情報を取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_signatureIDs">署名IDリスト.データは勝手に詰めないでください.</param>
    /// <returns>アノテーション情報リスト.</returns>
    public IList<CDtAbstractAnnotationInfo> GetPageAnnotationData(int i_pageIndex, IList<int> i_signatureIDs)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageAnnotationData", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_signatureIDs);

        // Signature IDs are ints, which selects the accessor overload for signatures rather than
        // the one for uint annotation IDs.
        retAnnotationInfo = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, i_signatureIDs);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageAnnotationData", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// グループ化したアノテーションを全て取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">アノテーションID(内部管理.)リスト.勝手に詰めないでください.</param>
    /// <param name="i_dataExclusion">差分なしを通常データに分類する場合はDtDataExclusion.DiffNormal、差分ありデータは除外する場合はDtDataExclusion.DiffUpdate.</param>
    /// <returns>アノテーション情報リスト.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> GetAnnotationOnWholeGroup(int i_pageIndex, IList<uint> i_annotationIDs, DtDataExclusion i_dataExclusion)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        // Both the first fetch and the group widening use the caller's exclusion value, so group
        // members are filtered the same way as the requested annotations.
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetAnnotationOnWholeGroup", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_annotationIDs, i_dataExclusion);

        //IDの数分のアノテーション情報を取得する.
        retAnnotationInfo = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, i_annotationIDs, i_dataExclusion);

        //取得したアノテーション情報のグループ情報更新.(同一グループに属するアノテーションも取得してしまう)
        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, i_dataExclusion, retAnnotationInfo);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetAnnotationOnWholeGroup", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// グループ化したアノテーションの全てのアノテーションIDを取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIDs">アノテーションID(内部管理.)リスト.勝手に詰めないでください.</param>
    /// <returns>アノテーションIDリスト.</returns>
    [CLSCompliant(false)]
    public IList<uint> GetAnnotationIDsOnWholeGroup(int i_pageIndex, IList<uint> i_annotationIDs)
    {
      // Starts as the input list so the end-of-function log shows the request when the lookup
      // fails.
      IList<uint> retAnnotationID = i_annotationIDs;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetAnnotationIDsOnWholeGroup", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_annotationIDs);

        if (i_annotationIDs == null)
        {
          throw new ArgumentNullException("i_annotationIDs");
        }

        //IDの数分のアノテーションIDを取得する.
        retAnnotationID = this.m_orignalPdf.GetAnnotationIDsOnWholeGroup(i_pageIndex, i_annotationIDs);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetAnnotationIDsOnWholeGroup", "Return = {0}", retAnnotationID);
      }
      return retAnnotationID;
    }

    /// <summary>
    /// グループ化した署名を全て取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_signatureIDs">署名IDリスト.勝手に詰めないでください.</param>
    /// <returns>取得した署名情報.</returns>
    public IList<CDtAbstractAnnotationInfo> GetSignatureOnWholeGroup(int i_pageIndex, IList<int> i_signatureIDs)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        // The group widening here always uses DtDataExclusion.None, since the two-argument helper
        // supplies it.
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetSignatureOnWholeGroup", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_signatureIDs);

        //IDの数分のアノテーション情報を取得する.
        retAnnotationInfo = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, i_signatureIDs);

        //取得したアノテーション情報のグループ情報更新.(同一グループに属するアノテーションも取得してしまう)
        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, retAnnotationInfo);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetSignatureOnWholeGroup", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// 指定の場所に存在するアノテーション情報を更新する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_dataExclusion">差分なしを通常データに分類する場合はDtDataExclusion.DiffNormal、差分ありデータは除外する場合はDtDataExclusion.DiffUpdate.</param>
    /// <param name="io_annotationInfoList">アノテーションデータリスト.</param>
    public void UpdateAnnotationInfoListWithGroupInfo(int i_pageIndex, DtDataExclusion i_dataExclusion, IList<CDtAbstractAnnotationInfo> io_annotationInfoList)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".UpdateAnnotationInfoListWithGroupInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_dataExclusion, io_annotationInfoList);

        // The list is changed in place: group members not yet present are appended, so the caller
        // must pass a list that accepts Add.
        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, i_dataExclusion, io_annotationInfoList);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".UpdateAnnotationInfoListWithGroupInfo", "Result1 = {0}", io_annotationInfoList);
      }
    }

    /// <summary>
    /// 指定の場所に存在する署名情報を取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.ページ指定が可能な場合も可能でない場合もある.本データは信用しないこと.</param>
    /// <param name="i_isVerify">署名状態の自動取得有無.</param>
    /// <param name="i_isMakeLogo">ロゴデータの取得有無.</param>
    /// <returns>署名情報リスト.</returns>
    public IList<CDtSignatureData> GetPageSignatureData(int i_pageIndex, bool i_isVerify, bool i_isMakeLogo)
    {
      IList<CDtSignatureData> retSignatureData = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageSignatureData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_isVerify, i_isMakeLogo);

        retSignatureData = this.m_orignalPdf.GetPageSignatureData(i_pageIndex, i_isVerify, i_isMakeLogo);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageSignatureData", "Return = {0}", retSignatureData);
      }
      return retSignatureData;
    }

    /// <summary>
    /// 署名IDリストの署名情報が有効であるか否かを判断する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_signatureIDList">署名IDリスト.</param>
    /// <returns>true：有効な署名情報</returns>
    public bool IsValidSignatureList(int i_pageIndex, IList<int> i_signatureIDList)
    {
      // true is only the logged value when the call fails; on failure the exception propagates.
      bool retValue = true;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".IsValidSignatureList", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_signatureIDList);

        retValue = this.m_orignalPdf.IsValidSignatureList(i_pageIndex, i_signatureIDList);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".IsValidSignatureList", "Return = {0}", retValue);
      }

      return retValue;
    }

    /// <summary>
    /// 署名IDリストを指定して署名情報を取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.ページ指定が可能な場合も可能でない場合もある.本データは信用しないこと.</param>
    /// <param name="i_signatureIDList">署名IDリスト.</param>
    /// <param name="i_isVerify">署名状態の自動取得有無.</param>
    /// <param name="i_isMakeLogo">ロゴデータの取得有無.</param>
    /// <returns>指定された署名IDの順と同じになる署名情報リスト(目的のIDの署名情報がない場合nullが入る).</returns>
    public IList<CDtSignatureData> GetPageSignatureData(int i_pageIndex, IList<int> i_signatureIDList, bool i_isVerify, bool i_isMakeLogo)
    {
      IList<CDtSignatureData> retSignatureDatas = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetPageSignatureData", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_pageIndex, i_signatureIDList, i_isVerify, i_isMakeLogo);

        retSignatureDatas = this.m_orignalPdf.GetPageSignatureData(i_pageIndex, i_signatureIDList, i_isVerify, i_isMakeLogo);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetPageSignatureData", "Return = {0}", retSignatureDatas);
      }
      return retSignatureDatas;
    }

    /// <summary>
    /// 雲形の座標情報を取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationID">アノテーションID(内部管理.)リスト.データは勝手に詰めないでください.</param>
    /// <returns>座標情報リスト.</returns>
    [CLSCompliant(false)]
    public IList<Point> GetCloudBezierPoints(int i_pageIndex, uint i_annotationID)
    {
      IList<Point> bezierPoints = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetCloudBezierPoints", "Argument1 = {0} : Argument2 = {1}", i_pageIndex, i_annotationID);

        // The lookup goes through the accessor's document, unlike the static overload, which
        // builds its own throwaway document.
        bezierPoints = this.m_orignalPdf.GetCloudBezierPoints(i_pageIndex, i_annotationID);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetCloudBezierPoints", "Return = {0}", bezierPoints);
      }
      return bezierPoints;
    }

    /// <summary>
    /// 雲形の座標情報を取得する.
    /// </summary>
    /// <param name="i_annotationInfo">アノテーション情報.</param>
    /// <returns>座標情報リスト.</returns>
    public static IList<Point> GetCloudBezierPoints(CDtAbstractAnnotationInfo i_annotationInfo)
    {
      IList<Point> bezierPoints = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetCloudBezierPoints"), "Argument1 = {0}", i_annotationInfo);

        if (i_annotationInfo == null)
        {
          throw new ArgumentNullException("i_annotationInfo");
        }

        // A throwaway document is created for each call and disposed by the using block, so
        // nothing is written to any document the accessor has open.
        using (CDtDALVINIADocumentAccess tempDocumentAccess = new CDtDALVINIADocumentAccess())
        {
          tempDocumentAccess.StartCPDFL();

          tempDocumentAccess.FileCreate();

          Rect annoPt = i_annotationInfo.ExternalRect;
          // Moving the rectangle to the origin leaves its size unchanged; only width and height,
          // converted to points, size the blank page.
          annoPt.Offset(-annoPt.X, -annoPt.Y);
          double width = convertPixelToPoint(annoPt.Width);
          double height = convertPixelToPoint(annoPt.Height);
          tempDocumentAccess.InsertWhitePage(width, height);
          CDtDALVINIAPageAccess tempPageAccess = tempDocumentAccess.GetPage(0);

          // Null handlers mean no callback relays are involved while the temporary annotation is
          // created.
          CDtAccessPDF.CreatePDFGenuineAnnotation(tempDocumentAccess.GetDALVINIADocumentInstance() as CIwDALVINIADocument, i_annotationInfo, null, null);

          // The annotation just created is the only one on the blank page, so index 0 refers to
          // it.
          bezierPoints = tempPageAccess.LoadAnnotationIndex(0).GetCloudBezierPoints();
        }
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + "." + CIwLogger.GetMethodName("GetCloudBezierPoints"), "Return = {0}", bezierPoints);
      }
      return bezierPoints;
    }

    /// <summary>
    /// アノテーション上での操作対象（アノテーション本体／アノテーションの端点／制御点）の情報を返します.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_position">座標(Pixel)</param>
    /// <param name="i_canHitAnnotation">アノテーションの当たり判定を行うか.</param>
    /// <returns>操作対象の情報.</returns>
    public CDtOperatableCursorInfo GetOperatableCursorInfo(int i_pageIndex, Point i_position, bool i_canHitAnnotation)
    {
      CDtOperatableCursorInfo retCursorStatus = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetOperatableCursorInfo", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_position, i_canHitAnnotation);

        retCursorStatus = this.m_orignalPdf.GetOperatableCursorInfo(i_pageIndex, i_position, i_canHitAnnotation);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetOperatableCursorInfo", "Return = {0}", retCursorStatus);
      }
      return retCursorStatus;
    }

    /// <summary>
    /// グループ化したアノテーションを全て取得する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationIndexList">アノテーションインデックスリスト.勝手に詰めないでください.</param>
    /// <param name="i_dataExclusion">差分なしを通常データに分類する場合はDtDataExclusion.DiffNormal、差分ありデータは除外する場合はDtDataExclusion.DiffUpdate.</param>
    /// <returns>アノテーション情報リスト.</returns>
    [CLSCompliant(false)]
    public IList<CDtAbstractAnnotationInfo> GetAnnotationOnWholeGroupByIndexList(int i_pageIndex, IList<uint> i_annotationIndexList, DtDataExclusion i_dataExclusion)
    {
      IList<CDtAbstractAnnotationInfo> retAnnotationInfo = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetAnnotationOnWholeGroupByIndexList", "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_pageIndex, i_annotationIndexList, i_dataExclusion);

        //IDの数分のアノテーション情報を取得する.
        retAnnotationInfo = this.m_orignalPdf.GetAnnotationOnWholeGroupByIndexList(i_pageIndex, i_annotationIndexList, i_dataExclusion);

        //取得したアノテーション情報のグループ情報更新.(同一グループに属するアノテーションも取得してしまう)
        this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, i_dataExclusion, retAnnotationInfo);
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetAnnotationOnWholeGroupByIndexList", "Return = {0}", retAnnotationInfo);
      }
      return retAnnotationInfo;
    }

    /// <summary>
    /// スタンプの画像プレビューを返します.対象がスタンプ以外の場合はnullを返す.
    /// </summary>
    /// <param name="i_stampAnnotationInfo">スタンプアノテーション情報.</param>
    /// <param name="i_ratio">画像の拡大率（0.0～1.0）.</param>
    /// <param name="i_resolution">画像の解像度.（dpi単位が望ましい）</param>
    /// <param name="i_isMakeTransparentImage">背景を透明にするか.</param>
    /// <returns>スタンプ画像.（BitmapSource by WPF）</returns>
    public static BitmapImage GetTextStampPreviewImage(CDtStampAnnotationInfo i_stampAnnotationInfo, double i_ratio, double i_resolution, bool i_isMakeTransparentImage)
    {
      BitmapImage resultBitmapImage = null;

      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".GetTextStampPreviewImage", "Argument1 = {0}", i_stampAnnotationInfo, i_ratio, i_resolution);

        if (i_stampAnnotationInfo == null)
        {
          throw new ArgumentNullException("i_stampAnnotationInfo");
        }

        // Declared outside the using block so the captured bytes survive disposal of the temporary
        // document.
        MemoryStream bitmapStream = null;
        int bgcolor = 0;

        using (CDtDALVINIADocumentAccess tempDocumentAccess = new CDtDALVINIADocumentAccess())
        {
          tempDocumentAccess.StartCPDFL();

          tempDocumentAccess.FileCreate();

          // タイトル名と同じスタンプ枠を作る.
          Rect annoRect = i_stampAnnotationInfo.ExternalRect;
          annoRect.Offset(-annoRect.X, -annoRect.Y);
          // Ten points are added to each side so the blank page is slightly larger than the stamp
          // frame.
          double widthPoint = convertPixelToPoint(annoRect.Width) + 10.0;
          double heightPoint = convertPixelToPoint(annoRect.Height) + 10.0;

          tempDocumentAccess.InsertWhitePage(widthPoint, heightPoint);
          // The fill colour is chosen to differ from the stamp's frame and text colours, so it can
          // later be keyed out as transparent without erasing stamp pixels.
          bgcolor = getTextStampPreviewImageBackgroundColor(i_stampAnnotationInfo);

          CDtDALVINIAPageAccess tempPageAccess = tempDocumentAccess.GetPage(0);
          CDtDALVINIAContentsEditorAccess editorAccess = tempPageAccess.GetPageContentsEditorAccess();
          Size pageSize = tempPageAccess.GetPageSize();

          // A borderless rectangle covering the whole page is filled with that colour and serves
          // as the background behind the stamp.
          editorAccess.CreateEditRect(
            CDtDALVINIAAccessCommon.ConvertToCPDFLCircumRect(new Rect(0.0, 0.0, pageSize.Width, pageSize.Height), pageSize),
            LineTypes.None,
            0,
            0,
            bgcolor,
            0,
            0
            );

          tempPageAccess.CreateStampAnnotation(i_stampAnnotationInfo);
          // The new stamp has ID 0 on the otherwise empty page; MoveAnnotation receives the
          // negated ExternalRect origin, matching the shift already applied to annoRect, which is
          // the area captured below.
          tempPageAccess.MoveAnnotation(new List<uint>() { 0 }, new Point(-i_stampAnnotationInfo.ExternalRect.X, -i_stampAnnotationInfo.ExternalRect.Y));

          bitmapStream = tempPageAccess.GetImageCapture(annoRect, i_ratio, i_resolution, true);
        }

        System.Drawing.Bitmap bmp = null;
        // The captured bytes are copied into a separate stream for System.Drawing.Bitmap; the
        // capture stream itself is only rewound.
        using (MemoryStream ms = new MemoryStream(bitmapStream.ToArray()))
        {
          bitmapStream.Seek(0, SeekOrigin.Begin);
          bmp = new System.Drawing.Bitmap(ms);

          // スタンプ外の背景を透明化する.
          // スタンプ外の背景は生成できないように見えるため、透明化の処理を変更する.
          // （計算誤差が発生しているせいか、完全な透明色でなく、緑っぽい薄い色になることがあるが、気にしなくてよい.）
          if (i_isMakeTransparentImage)
          {
            // The int colour is turned back into RGB and used as the key colour for
            // MakeTransparent.
            Color color = CDtDataConvertCommon.ConvertToColor(bgcolor);
            bmp.MakeTransparent(System.Drawing.Color.FromArgb(color.R, color.G, color.B));
          }

          using (MemoryStream pngStream = new MemoryStream())
          {
            // Re-encoding as PNG keeps the alpha produced by MakeTransparent before the conversion
            // to a WPF BitmapImage.
            bmp.Save(pngStream, ImageFormat.Png);
            pngStream.Seek(0, SeekOrigin.Begin);
            resultBitmapImage = CDtImageConvert.MemoryStream2BitmapImage(pngStream, 100);

            // 他スレッドから参照してもCrossThreadExceptionが発生しないように固定する.
            resultBitmapImage.Freeze();
          }
        }
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".GetTextStampPreviewImage", "Return = {0}", resultBitmapImage);
      }

      return resultBitmapImage;
    }

    /// <summary>
    /// 元に戻す動作.
    /// </summary>
    /// <returns>アノテーションの更新情報.</returns>
    public CDtPDFModelUndoRedoResult Undo()
    {
      CDtPDFModelUndoRedoResult undoRedoResult = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Undo");

        // The update items are captured before Undo runs; makeUndoRedoResult later refreshes each
        // one against the state after the undo.
        IList<CDtPDFUndoRedoUpdateItem> orgItems = this.m_orignalPdf.GetUndoUpdateItems();

        // A failure inside Undo itself is not caught here and propagates without a restore attempt
        // or logging.
        this.m_orignalPdf.Undo();

        try
        {
          undoRedoResult = this.makeUndoRedoResult(orgItems);

          this.updatePages(undoRedoResult.UpdatePageList);
        }
        catch (Exception err)
        {
          // If building the result or notifying pages fails, Redo is tried to return to the state
          // before Undo; if that fails too, a CDtRestoreImpossibleException wrapping the first
          // error is thrown in its place.
          try
          {
            this.m_orignalPdf.Redo();
          }
          catch
          {
            CDtRestoreImpossibleException newErr = new CDtRestoreImpossibleException("Undo実行前の状態に戻せない例外が発生しました.", err, "DPM", 999);
            CDtDefines.LOGGER.LogErrorException(newErr);
            throw newErr;
          }
          CDtDefines.LOGGER.LogErrorException(err);
          throw;
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Undo", "Return = {0}", undoRedoResult);
      }
      return undoRedoResult;
    }

    /// <summary>
    /// やり直し動作.
    /// </summary>
    /// <returns>アノテーションの更新情報.</returns>
    public CDtPDFModelUndoRedoResult Redo()
    {
      CDtPDFModelUndoRedoResult undoRedoResult = null;
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(LOG_CLASS_NAME + ".Redo");

        // Mirrors Undo: items are read first, Redo runs, and Undo is the compensating step if
        // result building or notification fails.
        IList<CDtPDFUndoRedoUpdateItem> orgItems = this.m_orignalPdf.GetRedoUpdateItems();

        this.m_orignalPdf.Redo();

        try
        {
          undoRedoResult = this.makeUndoRedoResult(orgItems);

          this.updatePages(undoRedoResult.UpdatePageList);
        }
        catch (Exception err)
        {
          try
          {
            this.m_orignalPdf.Undo();
          }
          catch
          {
            CDtRestoreImpossibleException newErr = new CDtRestoreImpossibleException("Redo実行前の状態に戻せない例外が発生しました.", err, "DPM", 999);
            CDtDefines.LOGGER.LogErrorException(newErr);
            throw newErr;
          }
          CDtDefines.LOGGER.LogErrorException(err);
          throw;
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(LOG_CLASS_NAME + ".Redo", "Return = {0}", undoRedoResult);
      }
      return undoRedoResult;
    }

    /// <summary>
    /// ページを更新の動作を行う.
    /// </summary>
    /// <param name="i_updatePages">ページを更新する更新ページ№リスト.</param>
    private void updatePages(IList<int> i_updatePages)
    {
      // This one-argument form always refreshes the sticky-note cache of every listed page before
      // notifying, unlike the two-argument form, where the refresh is optional.
      foreach (var updatePage in i_updatePages)
      {
        this.m_orignalPdf.UpdateExistOutsideStickyNoteCache(updatePage);
      }

      // Without a delegate the cache is still refreshed but nothing is notified.
      if (this.notifyUpdatePageHandler != null)
      {
        this.notifyUpdatePageHandler(i_updatePages);
      }

      return;
    }


    /// <summary>
    /// ページを更新の動作を行う.
    /// </summary>
    /// <param name="i_updatePage">ページを更新する更新ページ№.</param>
    /// <param name="i_updateStickyNoteCache">付箋のキャッシュ更新有無.</param>
    private void updatePage(int i_updatePage, bool i_updateStickyNoteCache)
    {
      // Wraps the single page in a list so the list form does the work.
      this.updatePages(new List<int>() { i_updatePage }, i_updateStickyNoteCache);
    }

    /// <summary>
    /// ページを更新の動作を行う.
    /// </summary>
    /// <param name="i_updatePages">ページを更新する更新ページ№.</param>
    /// <param name="i_updateStickyNoteCache">付箋のキャッシュ更新有無.</param>
    private void updatePages(IList<int> i_updatePages, bool i_updateStickyNoteCache)
    {
      // With false, nothing is recomputed and only the notification is sent.
      if (i_updateStickyNoteCache)
      {
        foreach (var updatePage in i_updatePages)
        {
          this.m_orignalPdf.UpdateExistOutsideStickyNoteCache(updatePage);
        }
      }

      if (this.notifyUpdatePageHandler != null)
      {
        this.notifyUpdatePageHandler(i_updatePages);
      }
    }


    /// <summary>
    /// 付箋データ更新の動作.
    /// </summary>
    /// <param name="i_updatePage">ページを更新する更新ページ№.</param>
    /// <param name="i_updateStickyNoteAnnotationIDs">付箋データを更新するアノテーションIDリスト.</param>
    private void updatePage(int i_updatePage, IList<uint> i_updateStickyNoteAnnotationIDs)
    {
      // Refreshes only the cache entries of the given IDs rather than the whole page, then
      // notifies that single page.
      this.m_orignalPdf.UpdateExistOutsideStickyNoteCache(i_updatePage, i_updateStickyNoteAnnotationIDs);

      if (this.notifyUpdatePageHandler != null)
      {
        this.notifyUpdatePageHandler(new List<int>() { i_updatePage });
      }
    }

    /// <summary>
    /// アノテーションの追加用に付箋データ更新の動作.
    /// </summary>
    /// <param name="i_updatePage">ページを更新する更新ページ№.</param>
    /// <param name="i_existedOutsideStickyNote">現在のページに領域外の付箋が存在しているかどうか.</param>
    /// <param name="i_updateAnnotationList">付箋データを更新するアノテーションリスト.</param>
    private void updatePageForAddAnnotation(int i_updatePage, bool i_existedOutsideStickyNote, IList<CDtAbstractAnnotationInfo> i_updateAnnotationList)
    {
      // The non-short-circuit | evaluates both operands; the outcome matches ||. Example: adding
      // only a square, or adding a note when an out-of-area note already existed, just notifies
      // the page; adding a FreeText when none was outside refreshes the cache entry for that
      // FreeText's ID.
      if(!containsStickyNoteAnnotation(i_updateAnnotationList) | i_existedOutsideStickyNote)
      {
        this.updatePage(i_updatePage, false);
        return;
      }

      IList<uint> updateStickyNoteAnnotationIDs = selectToStickyNoteAnnotationID(i_updateAnnotationList);

      this.updatePage(i_updatePage, updateStickyNoteAnnotationIDs);
    }

    /// <summary>
    /// アノテーションの移動用に付箋データ更新の動作.
    /// </summary>
    /// <param name="i_updatePage">ページを更新する更新ページ№.</param>
    /// <param name="i_existedOutsideStickyNote">現在のページに領域外の付箋が存在しているかどうか.</param>
    /// <param name="i_updateAnnotationList">付箋データを更新するアノテーションリスト.</param>
    private void updatePageForMoveAnnotation(int i_updatePage, bool i_existedOutsideStickyNote, IList<CDtAbstractAnnotationInfo> i_updateAnnotationList)
    {
      // Three cases: no sticky-note type in the list only notifies; no out-of-area note beforehand
      // refreshes just the moved notes' IDs; an out-of-area note beforehand refreshes the whole
      // page's cache.
      if(!containsStickyNoteAnnotation(i_updateAnnotationList))
      {
        this.updatePage(i_updatePage, false);
        return;
      }

      // 元付箋が領域内にあり、移動先付箋も領域内にある場合は
      // 元付箋を更新してキャッシュのアノテーション情報を更新する
      if(!i_existedOutsideStickyNote)
      {
        IList<uint> updateStickyNoteAnnotationIDs = selectToStickyNoteAnnotationID(i_updateAnnotationList);
        this.updatePage(i_updatePage, updateStickyNoteAnnotationIDs);

        return;
      }

      // 元付箋が領域外にあり、移動先付箋が領域内にある場合は元付箋範囲、移動先付箋範囲を更新する
      // 元付箋が領域外にあり、移動先付箋が領域外にある場合は元付箋範囲を更新する
      this.updatePage(i_updatePage, true);
    }

    /// <summary>
    /// 消去用に付箋データ更新の動作.
    /// </summary>
    /// <param name="i_updatePage">ページを更新する更新ページ№.</param>
    /// <param name="i_existedOutsideStickyNote">現在のページに領域外の付箋が存在しているかどうか.</param>
    private void updatePageForRemoveAnnotation(int i_updatePage, bool i_existedOutsideStickyNote)
    {
      // The pre-removal flag is the refresh switch itself, so the page's cache is recomputed only
      // when an out-of-area sticky note existed before removal.
      bool existOutsideStickyNote = i_existedOutsideStickyNote;
      this.updatePage(i_updatePage, existOutsideStickyNote);
    }

    /// <summary>
    /// 付箋関連アノテーションの含有確認.
    /// </summary>
    /// <param name="i_updateAnnotationList">付箋関連アノテーションを含むかどうかのアノテーションリスト.</param>
    /// <returns>アノテーションリストに付箋が含まれている場合true、付箋が含まれていない場合false.</returns>
    private static bool containsStickyNoteAnnotation(IList<CDtAbstractAnnotationInfo> i_updateAnnotationList)
    {
      if (i_updateAnnotationList == null)
      {
        return false;
      }
      // Only NoteStamp and FreeText count here; any other type, TextBox and NoteFreetext included,
      // is ignored by this check.
      return i_updateAnnotationList.Where(a => { return a.AppAnnotationType == AnnotationTypes.NoteStamp || a.AppAnnotationType == AnnotationTypes.FreeText; }).Count() > 0;
    }

    /// <summary>
    /// 付箋関連アノテーションのアノテーションID取得.
    /// </summary>
    /// <param name="i_updateAnnotationList">付箋関連アノテーションのIDを取得するアノテーションリスト.</param>
    /// <returns>アノテーションリストに含まれる付箋のアノテーションIDリスト.</returns>
    private static IList<uint> selectToStickyNoteAnnotationID(IList<CDtAbstractAnnotationInfo> i_updateAnnotationList)
    {
      if (i_updateAnnotationList == null)
      {
        return new List<uint>();
      }
      // Uses the same filter as containsStickyNoteAnnotation and projects it to IDs in list order;
      // null input yields an empty list, not null.
      return i_updateAnnotationList.Where(a => { return a.AppAnnotationType == AnnotationTypes.NoteStamp || a.AppAnnotationType == AnnotationTypes.FreeText; }).Select(a => { return a.AnnotationID; }).ToList();
    }

    /// <summary>
    /// 例外のCallback util.
    /// </summary>
    private bool exportImageExceptionHandler(System.Exception ex)
    {
      // Defaults to true when no caller handler is set; the value is handed back to the accessor
      // that invoked the callback.
      bool ret = true;
      // The flag is set before forwarding, so the running operation sees it once control returns
      // to it.
      this.m_callExportImageExceptionHandler = true;
      if (this.m_exportImageExceptionParentHandler != null)
      {
        ret = this.m_exportImageExceptionParentHandler(ex);
      }
      // Unregisters the image relay after its first invocation; it stays silent until an operation
      // registers it again.
      this.m_orignalPdf.SetExportImageExceptionCallback(null);
      return ret;
    }

    /// <summary>
    /// Create中に時間超過イベント発生時のCallback util.
    /// </summary>
    private bool createTextExceptionHandler(System.Exception ex)
    {
      // Same pattern as the image relay, but for the text callback slot and the create flag.
      bool ret = true;
      this.m_callCreateTextExceptionHandler = true;
      if (this.m_createTextExceptionParentHandler != null)
      {
        ret = this.m_createTextExceptionParentHandler(ex);
      }
      // Clears the text callback slot, which is shared with editTextExceptionHandler, so whichever
      // relay fired first stops further text callbacks.
      this.m_orignalPdf.SetExportCreateTextExceptionCallback(null);
      return ret;
    }

    /// <summary>
    /// SetTextEditData中に時間超過イベント発生時のCallback util.
    /// </summary>
    private bool editTextExceptionHandler(System.Exception ex)
    {
      // Shares the accessor's text callback slot with createTextExceptionHandler; which relay is
      // active depends on which method registered last, and each sets only its own flag.
      bool ret = true;
      this.m_callEditTextExceptionHandler = true;
      if (this.m_editTextExceptionParentHandler != null)
      {
        ret = m_editTextExceptionParentHandler(ex);
      }
      this.m_orignalPdf.SetExportCreateTextExceptionCallback(null);
      return ret;
    }

    /// <summary>
    /// アノテーションをリサイズする.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_annotationInfo">アノテーションのプロパティ.</param>
    /// <param name="i_editTextExceptionHandler">時間超過時のコールバック関数.</param>
    /// <param name="isPopup">付箋かどうか.</param>
    /// <returns>アノテーションのリサイズ後情報.</returns>
    private IList<CDtAbstractAnnotationInfo> resizeAnnotation(int i_pageIndex, CDtAbstractAnnotationInfo i_annotationInfo, TellCreateTextExceptionHandler i_editTextExceptionHandler, bool isPopup)
    {
      IList<CDtAbstractAnnotationInfo> ret = null;
      try
      {
        if (i_annotationInfo == null)
        {
          throw new ArgumentNullException("i_annotationInfo");
        }

        // Parks the handler and resets the flag before registration, as the edit relay reads and
        // sets these while ResizeAnnotation runs.
        this.m_editTextExceptionParentHandler = i_editTextExceptionHandler;
        this.m_callEditTextExceptionHandler = false;

        this.m_orignalPdf.LoadDrawingPage(i_pageIndex);

        this.m_orignalPdf.SetExportCreateTextExceptionCallback(new TellCreateTextExceptionHandler(this.editTextExceptionHandler));

        CDtAbstractAnnotationInfo resultAnnotation = null;

        try
        {
          this.m_orignalPdf.BeginEditObject();

          // Sampled after BeginEditObject but before the resize, so the update below compares
          // against the state before resizing.
          bool existOutsideStickyNote = this.m_orignalPdf.ExistOutsideStickyNote(i_pageIndex);

          resultAnnotation = this.m_orignalPdf.ResizeAnnotation(i_pageIndex, i_annotationInfo);

          this.m_editTextExceptionParentHandler = null;

          if (!this.m_callEditTextExceptionHandler)
          {
            var updateAnnotationList = new List<CDtAbstractAnnotationInfo>();
            if (resultAnnotation != null)
            {
              updateAnnotationList.Add(resultAnnotation);
            }
            // Resizing uses the move update rules, with the single resized annotation, if any, as
            // the list.
            this.updatePageForMoveAnnotation(i_pageIndex, existOutsideStickyNote, updateAnnotationList);

            this.m_orignalPdf.EndEditObject();
          }
          else
          {
            this.m_callEditTextExceptionHandler = false;
            this.m_orignalPdf.CancelEditObject();
            resultAnnotation = null;
          }
        }
        catch
        {
          this.m_orignalPdf.CancelEditObject();
          throw;
        }

        // A successful resize returns the single result; a cancelled edit or a null result reloads
        // the annotation's current data by ID.
        if (resultAnnotation != null)
        {
          ret = new List<CDtAbstractAnnotationInfo>();
          ret.Add(resultAnnotation);
        }
        else
        {
          ret = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, new List<uint>() { i_annotationInfo.AnnotationID }, DtDataExclusion.None);
        }

        // Popup resizes skip group augmentation, so their result holds only the resized
        // annotation.
        if (!isPopup)
        {
          this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, ret);
        }
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }

      return ret;
    }
    
    /// <summary>
    /// ページサイズをPixelで返す.
    /// 座標系がPDF依存になっているので、ページ回転すると、ページサイズが反転する。
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <returns>ページサイズ.</returns>
    private Rect getCropBoxAddedRotatePx(int i_pageIndex)
    {
      Rect pageSize = Rect.Empty;
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart(LOG_CLASS_NAME + ".getCropBoxAddedRotatePx", "Argument1 = {0}", i_pageIndex);

        Rect cropBoxSize = this.m_orignalPdf.GetCropBoxArea(i_pageIndex);

        // Rotations of 90 and 270 swap the sides. Example: a crop box 612 wide and 792 high at
        // rotation 90 gives width PointToDevPixel(792) and height PointToDevPixel(612); at 180,
        // 180 % 180 = 0 and the sides stay as they are.
        if (this.m_orignalPdf.GetRotatePage(i_pageIndex) % 180 == 90)
        {
          pageSize = new Rect(0, 0, CDtPDFModelCommon.PointToDevPixel(cropBoxSize.Height), CDtPDFModelCommon.PointToDevPixel(cropBoxSize.Width));
        }
        else
        {
          pageSize = new Rect(0, 0, CDtPDFModelCommon.PointToDevPixel(cropBoxSize.Width), CDtPDFModelCommon.PointToDevPixel(cropBoxSize.Height));
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd(LOG_CLASS_NAME + ".getCropBoxAddedRotatePx", "Return = {0}", pageSize);
      }
      return pageSize;
    }

    /// <summary>
    /// Rectをずらす、倍率変更.
    /// </summary>
    /// <param name="i_rect">入力Rect.</param>
    /// <param name="i_offset">ずらす方向.</param>
    /// <param name="i_ratio">倍率.</param>
    /// <returns>変換後のRect.</returns>
    private static Rect toTransform(Rect i_rect, Point i_offset, double i_ratio)
    {
      // Scales first, then offsets. Example: Rect(10, 20, 30, 40) with ratio 2 and offset (5, 5)
      // becomes (20, 40, 60, 80), then (25, 45, 60, 80).
      Rect result = new Rect(i_rect.Left * i_ratio, i_rect.Top * i_ratio, i_rect.Width * i_ratio, i_rect.Height * i_ratio);
      result.Offset(i_offset.X, i_offset.Y);
      return result;
    }

    /// <summary>
    /// Pointをずらす、倍率変更..
    /// </summary>
    /// <param name="i_pos">入力Point.</param>
    /// <param name="i_offset">ずらす方向.</param>
    /// <param name="i_ratio">倍率.</param>
    /// <returns>変換後のPoint.</returns>
    private static Point toTransform(Point i_pos, Point i_offset, double i_ratio)
    {
      // Same order as the Rect form. Example: (3, 4) with ratio 2 and offset (1, 1) becomes (6,
      // 8), then (7, 9).
      Point result = new Point(i_pos.X * i_ratio, i_pos.Y * i_ratio);
      result.Offset(i_offset.X, i_offset.Y);
      return result;
    }

    /// <summary>
    /// テキストの描画位置を変更し、倍率変更.
    /// </summary>
    /// <param name="io_textInfo">変更したいText情報.</param>
    /// <param name="i_offset">ずらす方向.</param>
    /// <param name="i_ratio">倍率.</param>
    private static void toTransformTextInfo(CDtPDFTextInfo io_textInfo, Point i_offset, double i_ratio)
    {
      // 線
      io_textInfo.BaselineStart = toTransform(io_textInfo.BaselineStart, i_offset, i_ratio);
      io_textInfo.BaselineEnd = toTransform(io_textInfo.BaselineEnd, i_offset, i_ratio);

      // PDF, HTML
      io_textInfo.FontSize *= i_ratio;

      // 取消し線
      io_textInfo.StrikethroughStart = toTransform(io_textInfo.StrikethroughStart, i_offset, i_ratio);
      io_textInfo.StrikethroughEnd = toTransform(io_textInfo.StrikethroughEnd, i_offset, i_ratio);
      // Widths and font size are only scaled, since they are lengths rather than positions and
      // take no offset.
      io_textInfo.StrikethroughWidth *= i_ratio;

      // 下線
      io_textInfo.UnderlineStart = toTransform(io_textInfo.UnderlineStart, i_offset, i_ratio);
      io_textInfo.UnderlineEnd = toTransform(io_textInfo.UnderlineEnd, i_offset, i_ratio);
      io_textInfo.UnderlineWidth *= i_ratio;

      // （複数文字時）文字間の幅指定
      List<Rect> updateWriteOffset = new List<Rect>();
      foreach (Rect rect in io_textInfo.TextWriteOffset)
      {
        updateWriteOffset.Add(toTransform(rect, i_offset, i_ratio));
      }
      // The offsets are rebuilt in a new list and handed back through SetTextWriteOffset rather
      // than changed in place.
      io_textInfo.SetTextWriteOffset(updateWriteOffset);
    }

    /// <summary>
    /// アノテーション情報を変更したいズーム率に合わせて変更する.
    /// </summary>
    /// <param name="io_annotationInfo">アノテーション情報.</param>
    /// <param name="i_rotateOffset">書類回転によりはみ出た領域を戻す為のオフセット.</param>
    /// <param name="i_ratio">倍率.</param>
    /// <param name="i_oldDataCorrect">古いデータの補正を行うかどうか.</param>
    private static void transformIndividualAnnotation(CDtAbstractAnnotationInfo io_annotationInfo, Point i_rotateOffset, double i_ratio, bool i_oldDataCorrect)
    {
      // Any type without a case here passes through unchanged; each case casts to the info class
      // it expects, so a mismatched object throws InvalidCastException.
      switch (io_annotationInfo.AppAnnotationType)
      {
        case AnnotationTypes.TextBox:
        case AnnotationTypes.NoteFreetext:
        case AnnotationTypes.NoteStamp:
        case AnnotationTypes.FreeText:
          // All four text-bearing types share one path: the border width is scaled and every text
          // run is scaled and offset.
          CDtFreeTextAnnotationInfo freeTextInfo = (CDtFreeTextAnnotationInfo)io_annotationInfo;
          freeTextInfo.BorderlineWidth *= i_ratio;
          foreach (CDtPDFTextInfo textInfo in freeTextInfo.RichTextData.PdfTextInfoList)
          {
            toTransformTextInfo(textInfo, i_rotateOffset, i_ratio);
          }
          break;
        case AnnotationTypes.Polyline:
          CDtLineAnnotationInfo polyLineInfo = (CDtLineAnnotationInfo)io_annotationInfo;
          polyLineInfo.StartPoint = toTransform(polyLineInfo.StartPoint, i_rotateOffset, i_ratio);
          polyLineInfo.EndPoint = toTransform(polyLineInfo.EndPoint, i_rotateOffset, i_ratio);
          // Unit lengths are computed from the line width before that width is scaled, with the
          // ratio passed separately.
          polyLineInfo.ArrowUnitLength = CDtPDFModelCommon.GetArrowUnitLength(polyLineInfo.LineWidth, i_ratio);
          polyLineInfo.CircleUnitRadius = CDtPDFModelCommon.GetCircleUnitRadius(polyLineInfo.LineWidth, i_ratio);
          polyLineInfo.LineWidth *= i_ratio;
          // 以下は旧ソフトの過去のデータの補正.
          if (i_oldDataCorrect && ((polyLineInfo.LineStartPointStyle == LineEndTypes.Circle) || (polyLineInfo.LineEndPointStyle == LineEndTypes.Circle)))
          {
            // Endpoints are converted from device pixels to points, the cap centre is computed
            // from both ends, the scaled line width and the zoom rate, and the result is converted
            // back to pixels. Both branches use the endpoints captured here, so the end-side
            // correction still measures from the original start.
            Point startPoint = new Point(CDtDataConvertCommon.ConvertDevPixelToPoint(polyLineInfo.StartPoint.X), CDtDataConvertCommon.ConvertDevPixelToPoint(polyLineInfo.StartPoint.Y));
            Point endPoint = new Point(CDtDataConvertCommon.ConvertDevPixelToPoint(polyLineInfo.EndPoint.X), CDtDataConvertCommon.ConvertDevPixelToPoint(polyLineInfo.EndPoint.Y));

            if (polyLineInfo.LineStartPointStyle == LineEndTypes.Circle)
            {
              Point capCenterPoint = CDtPDFModelCommon.GetEllipsCapCenterPoint(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, polyLineInfo.LineWidth, polyLineInfo.ZoomRate);
              capCenterPoint.X = CDtDataConvertCommon.ConvertPointToDevPixel(capCenterPoint.X);
              capCenterPoint.Y = CDtDataConvertCommon.ConvertPointToDevPixel(capCenterPoint.Y);
              polyLineInfo.StartPoint = capCenterPoint;
            }
            if (polyLineInfo.LineEndPointStyle == LineEndTypes.Circle)
            {
              Point capCenterPoint = CDtPDFModelCommon.GetEllipsCapCenterPoint(endPoint.X, endPoint.Y, startPoint.X, startPoint.Y, polyLineInfo.LineWidth, polyLineInfo.ZoomRate);
              capCenterPoint.X = CDtDataConvertCommon.ConvertPointToDevPixel(capCenterPoint.X);
              capCenterPoint.Y = CDtDataConvertCommon.ConvertPointToDevPixel(capCenterPoint.Y);
              polyLineInfo.EndPoint = capCenterPoint;
            }
          }
          break;
        case AnnotationTypes.Polygon:
          // Polygons only get new unit lengths; their points and line width are not scaled here.
          CDtPolylineAnnotationInfo polygonInfo = (CDtPolylineAnnotationInfo)io_annotationInfo;
          polygonInfo.ArrowUnitLength = CDtPDFModelCommon.GetArrowUnitLength(polygonInfo.LineWidth, i_ratio);
          polygonInfo.CircleUnitRadius = CDtPDFModelCommon.GetCircleUnitRadius(polygonInfo.LineWidth, i_ratio);
          break;
        // Rectangles and ellipses only have their border width scaled.
        case AnnotationTypes.Square:
          ((CDtSquareAnnotationInfo)io_annotationInfo).BorderlineWidth *= i_ratio;
          break;
        case AnnotationTypes.Ellipse:
          ((CDtCircleAnnotationInfo)io_annotationInfo).BorderlineWidth *= i_ratio;
          break;
        // Callouts scale all three points, recompute unit lengths from the unscaled width and
        // transform every text run.
        case AnnotationTypes.Callout:
          CDtCalloutAnnotationInfo calloutInfo = (CDtCalloutAnnotationInfo)io_annotationInfo;
          calloutInfo.StartPoint = toTransform(calloutInfo.StartPoint, i_rotateOffset, i_ratio);
          calloutInfo.EndPoint = toTransform(calloutInfo.EndPoint, i_rotateOffset, i_ratio);
          calloutInfo.MidPoint = toTransform(calloutInfo.MidPoint, i_rotateOffset, i_ratio);
          calloutInfo.ArrowUnitLength = CDtPDFModelCommon.GetArrowUnitLength(calloutInfo.LineWidth, i_ratio);
          calloutInfo.CircleUnitRadius = CDtPDFModelCommon.GetCircleUnitRadius(calloutInfo.LineWidth, i_ratio);
          foreach (CDtPDFTextInfo textInfo in calloutInfo.RichTextData.PdfTextInfoList)
          {
            toTransformTextInfo(textInfo, i_rotateOffset, i_ratio);
          }
          break;
        // Both stamp kinds only transform their text runs; the stamp frame itself is left as it
        // is.
        case AnnotationTypes.Stamp:
        case AnnotationTypes.TiltStamp:
          foreach (CDtPDFTextInfo textInfo in ((CDtStampAnnotationInfo)io_annotationInfo).PDFTextStampInfo.PDFTextInfoList)
          {
            toTransformTextInfo(textInfo, i_rotateOffset, i_ratio);
          }
          break;
      }

      return;
    }

    /// <summary>
    /// グループ化したアノテーションのグループ情報を更新する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="io_annotationInfoList">アノテーションデータリスト.</param>
    private void updateAnnotationInfoListWithGroupInfo(int i_pageIndex, IList<CDtAbstractAnnotationInfo> io_annotationInfoList)
    {
      this.updateAnnotationInfoListWithGroupInfo(i_pageIndex, DtDataExclusion.None, io_annotationInfoList);
    }
    
    /// <summary>
    /// グループ化したアノテーションのグループ情報を更新する.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_dataExclusion">差分なしを通常データに分類する場合はDtDataExclusion.DiffNormal、差分ありデータは除外する場合はDtDataExclusion.DiffUpdate.</param>
    /// <param name="io_annotationInfoList">アノテーションデータリスト.</param>
    private void updateAnnotationInfoListWithGroupInfo(int i_pageIndex, DtDataExclusion i_dataExclusion, IList<CDtAbstractAnnotationInfo> io_annotationInfoList)
    {
      // A null list is ignored, so callers can pass results that may be missing.
      if (io_annotationInfoList != null)
      {
        IList<uint> annotationIDs = new List<uint>();
        // Collects the union of group member IDs. Example: A in group {A, B, C} plus an ungrouped
        // D yields {A, B, C}; removing the grouped entry A below leaves {B, C}, which are fetched
        // and appended.
        foreach (var annoInfo in io_annotationInfoList)
        {
          if (annoInfo.GroupInfo != null)
          {
            foreach (var anno in annoInfo.GroupInfo.IDList)
            {
              if (!annotationIDs.Contains(anno))
              {
                annotationIDs.Add(anno);
              }
            }
          }
        }

        // Only entries that carry GroupInfo remove their own ID; an ungrouped entry already in the
        // list does not remove its ID.
        foreach (var annoInfo in io_annotationInfoList)
        {
          if (annoInfo.GroupInfo != null)
          {
            annotationIDs.Remove(annoInfo.AnnotationID);
          }
        }

        if (0 < annotationIDs.Count)
        {
          IList<CDtAbstractAnnotationInfo> getList = this.m_orignalPdf.GetPageAnnotationData(i_pageIndex, annotationIDs, i_dataExclusion);
          if (getList != null)
          {
            foreach (var annoInfo in getList)
            {
              // Fetched members are appended after the original entries, so the originals keep
              // their positions at the front.
              io_annotationInfoList.Add(annoInfo);
            }
          }
        }
      }
    }

    /// <summary>
    /// Undo/Redoによる画面更新情報を作成する.
    /// </summary>
    /// <param name="i_undoRedoUpdateItems">Undo/Redoで更新されるアノテーション一覧.</param>
    /// <returns>Undo/Redo結果データ.</returns>
    private CDtPDFModelUndoRedoResult makeUndoRedoResult(IList<CDtPDFUndoRedoUpdateItem> i_undoRedoUpdateItems)
    {
      List<CDtPDFUndoRedoUpdateItem> retList = new List<CDtPDFUndoRedoUpdateItem>();

      // The set holds the IDs as they were before the undo or redo, for comparison after each item
      // has been refreshed.
      HashSet<uint> updateItemIDs = new HashSet<uint>();
      foreach (CDtPDFUndoRedoUpdateItem item in i_undoRedoUpdateItems)
      {
        updateItemIDs.Add(item.AnnotationID);
      }

      foreach (CDtPDFUndoRedoUpdateItem item in i_undoRedoUpdateItems)
      {
        // An item is kept when refreshing its ID fails, or when its refreshed ID is not among the
        // earlier IDs. Example: items 3 and 7; if item 3 refreshes to 12 it is kept, if it
        // refreshes to 3 it is dropped.
        if (!item.UpdateAnnotationID(this.m_orignalPdf) || !updateItemIDs.Contains(item.AnnotationID))
        {
          retList.Add(item);
        }
      }

      // The result holds a reference to this instance alongside the kept items.
      return new CDtPDFModelUndoRedoResult(retList, this);
    }

    /// <summary>
    /// 選択したページへ貼り付ける処理時のグループを設定する処理.
    /// </summary>
    /// <param name="i_pageIndex">0ベースのページ№.</param>
    /// <param name="i_groupIndexesList">グループインデックスリスト.</param>
    /// <param name="io_annotationList">アノテーション情報リスト.</param>
    /// <exception cref="System.ArgumentException">グループを形成する為の引数の個数がおかしい.</exception>
    private void groupingAfterPaste(int i_pageIndex, IList<int> i_groupIndexesList, IList<CDtAbstractAnnotationInfo> io_annotationList)
    {
      try
      {
        if (io_annotationList != null &&
          i_groupIndexesList != null)
        {
          IList<uint> idList = new List<uint>();
          foreach (int groupIndex in i_groupIndexesList)
          {
            // The index list describes consecutive groups, each closed by -1. Example: [0, 1, -1,
            // 2, 3, -1] groups pasted items 0 and 1, then 2 and 3; indexes after the last -1 are
            // collected but never grouped.
            if (groupIndex == -1)
            {            
              IList<CDtAbstractAnnotationInfo> createdGroup = this.m_orignalPdf.CreateAnnotationGroup(i_pageIndex, idList);
              if( createdGroup != null )
              {
                foreach (CDtAbstractAnnotationInfo annotation in createdGroup)
                {
                  // Pasted entries whose ID matches a grouped annotation are replaced in place by
                  // the grouped data.
                  for (int idex = 0; idex < io_annotationList.Count; idex++)
                  {
                    if (io_annotationList[idex].AnnotationID == annotation.AnnotationID)
                    {
                      io_annotationList[idex] = annotation;
                    }
                  }
                }
              }
              // Cleared so the next group starts collecting from scratch.
              idList.Clear();
            }
            else
            {
              // Indexes point into the pasted list; an out-of-range index throws
              // ArgumentOutOfRangeException, which the callers' catch blocks turn into a cancelled
              // edit.
              idList.Add(io_annotationList[groupIndex].AnnotationID);
            }
          }
        }
      }
      catch (Exception err)
      {
        CDtDefines.LOGGER.LogErrorException(err);
        throw;
      }
    }

    /// <summary>
    /// バイナリデータのpixcelをポイント単位に変更する.
    /// </summary>
    /// <param name="i_pixel">Pixel.</param>
    /// <returns>ポイント情報.</returns>
    private static double convertPixelToPoint(double i_pixel)
    {
      // pixel => points (デバイスサイズに無関係)
      return CIwTypeConverter.FixedToDouble(CIwUnitConverter.DevPixelToPt(i_pixel));
    }

    /// <summary>
    /// スタンプのプレビュー画像を作る時に枠外の色を調べる.
    /// </summary>
    /// <param name="i_stampAnnotationInfo">スタンプ情報.</param>
    /// <returns>枠のどの色とも一致しない色.</returns>
    private static int getTextStampPreviewImageBackgroundColor(CDtStampAnnotationInfo i_stampAnnotationInfo)
    {
      // Returned as is only if no candidate is accepted; the search below normally replaces it.
      int bgColor = 0x000000;
      bool isLoop = true;

      // Candidates are tried from white downward with red changing fastest: 0xFFFFFF, then
      // 0xFEFFFF, 0xFDFFFF and so on. The first colour that matches neither the frame stroke
      // colour (when a frame is drawn) nor any block's font colour is returned.
      for (byte b = 0xFF; 0 <= b && isLoop; b--)
      {
        for (byte g = 0xFF; 0 <= g && isLoop; g--)
        {
          for (byte r = 0xFF; 0 <= r && isLoop; r--)
          {
            // isLoop is cleared first and set again only on a clash, so the same flag stops all
            // three loops and marks the candidate as accepted.
            isLoop = false;

            // Packs the bytes as red, green, blue. Example: r 0xFE, g 0xFF, b 0xFF gives 0xFEFFFF.
            bgColor = r << 16 | g << 8 | b;

            // スタンプ図形の色と同じ色でないならば.
            if (i_stampAnnotationInfo.CircumFigureType != StampBoxTypes.None &&
                i_stampAnnotationInfo.StrokeColor24Bit == bgColor)
            {
              // The stroke colour counts only when a frame is drawn; with StampBoxTypes.None it
              // never blocks a candidate.
              isLoop = true;
            }
            else
            {
              // テキスト色と同じ色でないならば.
              foreach (CDtPDFTextStampBlockInfo block in i_stampAnnotationInfo.PDFTextStampInfo.BlockTextInfoList)
              {
                // Blocks without font settings are skipped, and one matching block is enough to
                // reject the candidate.
                if (block.TextFontSettings != null && block.TextFontSettings.Color == bgColor)
                {
                  isLoop = true;
                  break;
                }
              }
            }
          }
        }
      }

      // The packed 24-bit value is what GetTextStampPreviewImage fills the page with and later
      // keys out.
      return bgColor;
    }
  }
}
