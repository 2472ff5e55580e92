/*
 * Helpers shared by the thread-managed wrappers. verifyWrapperException takes an exception
 * captured on the worker thread and rethrows it to the caller as a CIwAPIException, and does
 * nothing when it is null. The methods of CIwDALVINIAUndoManager call it right after each delegate
 * they run on CIwSynchronousThread. CreateAnnotationInstance maps a managed annotation to the
 * thread-managed wrapper class for its annotation type and gives each wrapper the same thread.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.iW.Wrapper.CPDFL.Common;
using Selnevel.iW.Wrapper.CPDFL.Managed;
using Selnevel.iW.Wrapper.CPDFL.ThreadManaged;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// 共通クラス
    /// </summary>
    static class CIwCommon
    {
        #region publicメゾット
        /// <summary>
        /// ラッパー例外の判定
        /// </summary>
        /// <param name="i_wrapperException">判定対象</param>
        public static void verifyWrapperException(System.Exception i_wrapperException)
        {
            // The null check is the whole test: a null argument means the worker-side call
            // succeeded, so the method returns without logging or throwing.
            try
            {
                if (null != i_wrapperException)
                {
                    // The captured exception is wrapped in CIwAPIException so callers see one
                    // exception type, and the log line below prints the wrapper's InnerException
                    // next to its message.
                    CIwAPIException exception = new CIwAPIException(i_wrapperException);
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", exception.Message, exception.InnerException);
                    throw exception;
                }
            }
            catch (CIwAPIException exception)
            {
                // The CIwAPIException thrown just above lands here and is logged a second time
                // with full details. The bare throw then rethrows the same object and keeps its
                // stack trace.
                CIwDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            catch (System.Exception exception)
            {
                // Any other exception, such as one raised while building or logging the wrapper,
                // is logged and rethrown unchanged rather than wrapped.
                CIwDefines.LOGGER.LogErrorException(exception);
                throw;
            }
            finally
            {
                //nothing
            }
        }

        #region CreateAnnotationInstance

        /// <summary>
        /// 具体化された注釈を生成し返す
        /// </summary>
        /// <param name="i_managedAnnotation">以前に具体化された注釈の抽象データ</param>
        /// <param name="i_thread">スレッド</param>
        /// <returns>具体化された注釈</returns>
        public static CIwDALVINIAAnnotation CreateAnnotationInstance(Managed.CIwDALVINIAAnnotation i_managedAnnotation, CIwSynchronousThread i_thread)
        {
            // Every branch, default included, assigns a new object, so the method does not return
            // null. If a constructor throws, the exception propagates and the return is never
            // reached.
            CIwDALVINIAAnnotation targetAnnotation = null;
            // There is no catch, so exceptions from the type lookup or from a wrapper constructor
            // go straight to the caller.
            try
            {
                //アノテーションの種類を判別する
                IwAnnotationType type = i_managedAnnotation.GetType();
                // The type code from the managed annotation picks the wrapper class. For example,
                // AnnotationInk yields a CIwDALVINIAInkAnnotation built over the same managed
                // object and thread.
                switch (type)
                {
                    // Each as cast yields null when the managed object's runtime class is not the
                    // matching subclass, and that null is what the wrapper constructor then
                    // receives.
                    case IwAnnotationType.AnnotationPopup:
                        //ポップアップ
                        targetAnnotation = new CIwDALVINIAPopupAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIAPopupAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationStamp:
                        //スタンプ
                        targetAnnotation = new CIwDALVINIAStampAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIAStampAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationFreeText:
                        //フリーテキスト
                        targetAnnotation = new CIwDALVINIAFreeTextAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIAFreeTextAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationLine:
                        //ライン
                        targetAnnotation = new CIwDALVINIALineAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIALineAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationSquare:
                        //四角
                        targetAnnotation = new CIwDALVINIASquareAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIASquareAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationCircle:
                        //円
                        targetAnnotation = new CIwDALVINIACircleAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIACircleAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationHighLight:
                        //ハイライト
                        targetAnnotation = new CIwDALVINIAHighlightAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIAHighlightAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationUnderline:
                        //アンダーライン
                        targetAnnotation = new CIwDALVINIAUnderlineAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIAUnderlineAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationStrikeOut:
                        //ストライクアウト
                        targetAnnotation = new CIwDALVINIAStrikeOutAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIAStrikeOutAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationPolygon:
                        //ポリゴン
                        targetAnnotation = new CIwDALVINIAPolygonAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIAPolygonAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationPolyLine:
                        //ポリライン
                        targetAnnotation = new CIwDALVINIAPolylineAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIAPolylineAnnotation, i_thread);
                        break;
                    case IwAnnotationType.AnnotationInk:
                        //フリーハンド
                        targetAnnotation = new CIwDALVINIAInkAnnotation(
                            i_managedAnnotation as Managed.CIwDALVINIAInkAnnotation, i_thread);
                        break;
                    // Types not listed above get the plain CIwDALVINIAAnnotation wrapper, so a new
                    // annotation type still gets a wrapper, without its specific members.
                    default:
                        //ノーマル
                        targetAnnotation = new CIwDALVINIAAnnotation(i_managedAnnotation, i_thread);
                        break;
                }
            }
            finally
            {
                //nothing
            }
            return targetAnnotation;
        }
        #endregion
        #endregion // publicメゾット
    }
}
