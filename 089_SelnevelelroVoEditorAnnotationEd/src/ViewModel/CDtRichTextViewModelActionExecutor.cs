/*
 * Applies a text formatting property to annotation view models, either to the current selection or
 * to all of their text. The all-text path goes through a list and gives Text annotations the page
 * rectangle as their expansion limit. It then selects every character in each text-bearing
 * annotation's rich text box and reuses the selection path to apply the value. The selection path
 * writes the value to the on-screen text when the annotation is text-based, and always to its
 * comment popup text.
 */
using System.Collections.Generic;
using Selnevel.elroVo.Editor.Annotation.Editor.Common;
using Selnevel.elroVo.Editor.Annotation.Editor.ViewModel.Annotation;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using System.Windows.Threading;
using System.Windows;

namespace Selnevel.elroVo.Editor.Annotation.Editor.ViewModel
{
    /// <summary>
    /// This is action process of CDtRichTextViewModel.
    /// </summary>
    internal static class CDtRichTextViewModelActionExecutor
    {
        /// <summary>
        /// 選択しているテキストに対してテキストプロパティを設定する
        /// </summary>
        /// <param name="i_annotationViewModel">テキスト情報を持つAnnotation</param>
        /// <param name="i_propertyType">プロパティ種類</param>
        /// <param name="i_setProperty">セットする値</param>
        internal static void SetTextPropertyAtSelectionText( 
            CDtAbstractAnnotationViewModel i_annotationViewModel, 
            DtAnnotationPropertyTypes i_propertyType, 
            object i_setProperty )
        {
            // Only annotations derived from the text base class have on-screen text; for any other
            // type the cast yields null and only the popup text is changed.
            CDtTextAnnotationViewModelBase baseViewModel = i_annotationViewModel as CDtTextAnnotationViewModelBase;
            if ( baseViewModel != null )
            {
                // 画面上テキスト
                baseViewModel.SetTextProperty( i_setProperty, i_propertyType );
            }

            // コメントポップアップテキスト
            i_annotationViewModel.SetPopupTextProperty( i_setProperty, i_propertyType );
        }

        /// <summary>
        /// テキスト内全てに対してテキストプロパティを設定する
        /// </summary>
        /// <param name="i_annotationViewModels">テキスト情報を持つAnnotationリスト</param>
        /// <param name="i_propertyType">プロパティ種類</param>
        /// <param name="i_setProperty">セットする値</param>
        /// <param name="i_pageRect">拡張可能最大値</param>
        internal static void SetTextPropertyAtAllText( 
            IList< CDtAbstractAnnotationViewModel > i_annotationViewModels, 
            DtAnnotationPropertyTypes i_propertyType, 
            object i_setProperty,
            Rect i_pageRect)
        {
            // An empty list does nothing, and each annotation is handled on its own, so a type not
            // listed in the switch below is passed over without affecting the rest.
            foreach (var annotationViewModel in i_annotationViewModels)
            {
                // 拡張可能上限値の設定（該当のみ）
                if (annotationViewModel.AnnotationType == AnnotationTypes.Text)
                {
                    (annotationViewModel as CDtTextAnnotationViewModel).SetMaxExpandableRect(i_pageRect);
                }

                // Select-all runs before the property call because the selection path applies the
                // value to the selected text only; without it the existing text would not all
                // receive the new value.
                switch (annotationViewModel.AnnotationType)
                {
                    case AnnotationTypes.Text:
                    case AnnotationTypes.FreeText:
                    case AnnotationTypes.Stamp:
                    case AnnotationTypes.Callout:
                    case AnnotationTypes.TextBox:
                    case AnnotationTypes.StickyNoteM:
                        // 全選択した後にテキストプロパティを設定する
                        selectAllText( annotationViewModel );
                        SetTextPropertyAtSelectionText( annotationViewModel, i_propertyType, i_setProperty );
                        break;
                    // Types without editable text are skipped; continue and break act the same
                    // here, since nothing follows the switch inside the loop.
                    default:
                        continue;
                }
            }   
        }

        /// <summary>
        /// 対象のAnnotation（AnnotationViewModel）に紐づくテキストボックスを全選択する
        /// </summary>
        /// <param name="i_annotationViewModel">全選択を行うRichTextBoxを持つViewModel</param>
        private static void selectAllText( CDtAbstractAnnotationViewModel i_annotationViewModel )
        {
            // Text-based annotations use their on-screen box, so their popup box is not selected
            // here; every other annotation falls back to its popup box.
            CDtRichTextBoxViewModel richTextBoxViewModel = null;

            CDtTextAnnotationViewModelBase baseViewModel = i_annotationViewModel as CDtTextAnnotationViewModelBase;
            if ( baseViewModel != null )
            {
                // 画面内に配置しているテキスト
                richTextBoxViewModel = baseViewModel.RichTextBoxViewModel;
            }
            else
            {
                // コメントポップアップのテキスト
                richTextBoxViewModel = i_annotationViewModel.PopupRichTextBoxViewModel;
            }

            // コマンドのバインドが間に合わないケースがある
            if ( richTextBoxViewModel != null && richTextBoxViewModel.SelectAllAction == null )
            {
                // RichTextBoxへのコマンドのバインドが間に合わない
                CDtAnnotationUIUtility.CDtMessageLoop.DoEvents( DispatcherPriority.Loaded );
            }

            // The action is checked again after the message loop is pumped at Loaded priority,
            // because the binding may still not be attached; if it is still null, select-all is
            // skipped without error.
            if ( richTextBoxViewModel != null && richTextBoxViewModel.SelectAllAction != null )
            {
                // Attach Action -> RichTextBox選択
                richTextBoxViewModel.SelectAllAction.Execute( null );
            }
        }
    }
}
