/*
 * Creates fields on the work pane and registers them with the variable library.
 * AddTextFieldInsertDBField builds a text field that shows a database field tag and passes it to
 * AddFieldToLibrary. AddFieldToLibrary positions the element, saves text content as XAML, asks the
 * status view model to add the library field, binds the two and appends the element to the field
 * collection. CopyFieldToLibrary takes the same route for a duplicated text or image field, using
 * ready-made properties and XAML, and returns the new field ID. Every path works through the view
 * model and collection given at construction.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.ComponentModel;

using Selnevel.elroVo.Editor.Variable.Common;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Command;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// <br>機能: フィールド情報のViewModelのコマンド処理 </br>
    /// <br>備考: 特になし </br>
    /// </summary>
    public class CDtWorkPaneFieldAddOperation : object
    {
		/// <summary>
		/// Gives access to the edit status, the variable library database and the edit interface
		/// manager. All three methods add fields through its AddField.
		/// </summary>
		private CDtVariableStatusViewModel m_VariableStatusViewModel;
		/// <summary>
		/// Collection the work pane fields live in; each added or copied field element is appended
		/// here as the last step.
		/// </summary>
		private ObservableCollection<UIElement> m_fieldCollection;

		/// <summary>
		/// <br>機能: コンストラクタ </br>
		/// <br>備考: 特になし </br>
		/// </summary>
		/// <param name="i_VariableStatusViewModel">VariableStatusViewModelの参照</param>
		/// <param name="i_fieldCollection">フィールドの一覧</param>
		public CDtWorkPaneFieldAddOperation(CDtVariableStatusViewModel i_VariableStatusViewModel, ObservableCollection<UIElement> i_fieldCollection) : base()
		{
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_VariableStatusViewModel, i_fieldCollection);
                // Both references are stored without checks and must be non-null by the time any
                // field is added.
                m_VariableStatusViewModel = i_VariableStatusViewModel;
                m_fieldCollection = i_fieldCollection;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
		}

        /// <summary>
        /// <br>機能: フィールド情報の追加処理関数 </br>
        /// <br>備考: 特になし </br>
        /// </summary>
        /// <param name="i_rect">Rect情報</param>
        /// <param name="i_dbFieldText">挿入するDBフィールドの値</param>
        /// <param name="i_handler">プロパティ変更イベントハンドラ</param>
        internal void AddTextFieldInsertDBField(Rect i_rect, string i_dbFieldText, System.ComponentModel.PropertyChangedEventHandler i_handler)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_rect, i_dbFieldText);

                // アンドゥ・リドゥ:編集開始
                m_VariableStatusViewModel.EditStatusViewModel.StartUndoRedoFieldProperty();

                // 初期デフォルト値で設定
                CDtFieldPropertyViewModel fpVM = new CDtFieldPropertyViewModel();
                // Fresh property view model holding Text defaults; every font, decoration and
                // paragraph value set below is read from it.
                fpVM.SetDefaultFieldProperty(DtFieldKind.Text);

                System.Windows.Controls.TextBlock fieldTagTextBlock = new System.Windows.Controls.TextBlock();
                // The tag is the database field text in angle brackets; for example "Address" is
                // shown as "<Address>". Wrapping lets a long tag break inside the field.
                fieldTagTextBlock.Text = "<" + i_dbFieldText + ">";
                fieldTagTextBlock.TextWrapping = TextWrapping.Wrap;
                // フィールド属性情報の設定
                CDtFieldPropertyTextViewModel fpTxtVM = fpVM.FieldPropertyTextViewModel;

                // デフォルトの文字フォントを設定
                if (!string.IsNullOrEmpty(fpTxtVM.FontName))
                {
                    // The family is replaced only when a font name is set; otherwise the TextBlock
                    // keeps its inherited family, and the bold, italic and stretch lookups below
                    // use that one.
                    fieldTagTextBlock.FontFamily = new System.Windows.Media.FontFamily(fpTxtVM.FontName);
                }
                // Converted with the current culture, so if the stored size is text it must use
                // that culture's number format.
                fieldTagTextBlock.FontSize = Convert.ToDouble(fpTxtVM.FontSize, System.Globalization.CultureInfo.CurrentCulture);
                fieldTagTextBlock.Foreground = fpTxtVM.Foreground;

                // Weight and style are asked of CDtFontUtility for the chosen family rather than
                // set to fixed Bold or Italic values.
                if (fpTxtVM.IsBold != false)
                {
                    fieldTagTextBlock.FontWeight = CDtFontUtility.GetBoldWeight(fieldTagTextBlock.FontFamily, fpTxtVM.FontName);
                }
                if (fpTxtVM.IsItalic != false)
                {
                    fieldTagTextBlock.FontStyle = CDtFontUtility.GetItalicStyle(fieldTagTextBlock.FontFamily, fpTxtVM.FontName);
                }
                // Stretch is computed after weight and style because it takes them as input;
                // moving it above them would base it on the earlier values.
                fieldTagTextBlock.FontStretch = CDtFontUtility.GetFontStrech(
                    fieldTagTextBlock.FontFamily, fpTxtVM.FontName, fieldTagTextBlock.FontWeight, fieldTagTextBlock.FontStyle);
                // A new collection is always assigned, so with neither flag set the TextBlock ends
                // with no decorations.
                TextDecorationCollection td = new TextDecorationCollection();
                if (fpTxtVM.IsUnderLine != false)
                {
                    td.Add(TextDecorations.Underline);
                }
                if (fpTxtVM.IsStrikeThrough != false)
                {
                    td.Add(TextDecorations.Strikethrough);
                }
                fieldTagTextBlock.TextDecorations = td;

                //RichTextBoxでFontNameをタグを使用する必要がある
                CDtTextUtility.WriteTag(fpTxtVM, fieldTagTextBlock, "FontName");
                CDtTextUtility.WriteTag(fpTxtVM, fieldTagTextBlock, "IsBold");
                CDtTextUtility.WriteTag(fpTxtVM, fieldTagTextBlock, "IsItalic");

                // Wrapping the TextBlock in an InlineUIContainer lets it sit inside a paragraph of
                // the field's document.
                InlineUIContainer ic = new InlineUIContainer(fieldTagTextBlock);

                // The new properties become current on the edit status before the text field is
                // built; AddFieldToLibrary assigns them again after registering.
                m_VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = fpVM;
                CDtUITextField dtUiTextField = new CDtUITextField(m_VariableStatusViewModel.EditStatusViewModel, m_VariableStatusViewModel.VariableLib.VariableDataBase, m_VariableStatusViewModel.VariableEditIFManager);

                // The tag goes into the document's last block, which must be a Paragraph to hold
                // inlines.
                Paragraph lastParagraph = dtUiTextField.ContentUI.Document.Blocks.LastBlock as Paragraph;
                if (lastParagraph == null)
                {
                    // 最終ブロックがParagraphではない場合は追加
                    dtUiTextField.ContentUI.Document.Blocks.Add(new Paragraph());
                    // Re-read after adding, so lastParagraph is the Paragraph just appended and is
                    // never null below.
                    lastParagraph = dtUiTextField.ContentUI.Document.Blocks.LastBlock as Paragraph;
                }

                lastParagraph.Inlines.Add(ic);
                CDtFieldPropertyArrangementViewModel fpArgVM = fpVM.FieldPropertyArrangementViewModel;
                // Alignment and line height come from the same default properties and apply to the
                // whole paragraph.
                lastParagraph.TextAlignment = fpArgVM.TextHorizontalAlignment;
                lastParagraph.LineHeight = fpArgVM.LineHeight;

                // Registration and display happen between the undo start and end calls.
                AddFieldToLibrary(i_rect, dtUiTextField, fpVM, i_handler);

                // アンドゥ・リドゥ:編集終了
                m_VariableStatusViewModel.EditStatusViewModel.EndUndoRedoFieldProperty();

                // After insertion the editor returns to object selection and any overridden mouse
                // cursor is cleared.
                m_VariableStatusViewModel.EditStatusViewModel.OperationMode = DtOperationModes.SelectObject;
                Mouse.OverrideCursor = null;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// <br>機能: ライブラリへのフィールド登録関数</br>
        /// <br>備考: 特になし</br>
        /// </summary>
        /// <param name="i_rect">フィールドの大きさ</param>
        /// <param name="i_uiField">UIFieldエレメント</param>
        /// <param name="i_fpVM">フィールドプロパティのViewModel</param>
        /// <param name="i_handler">プロパティ変更イベントハンドラ</param>
        internal void AddFieldToLibrary(Rect i_rect, CDtUIField i_uiField, CDtFieldPropertyViewModel i_fpVM, System.ComponentModel.PropertyChangedEventHandler i_handler)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_rect, i_uiField, i_fpVM);
                // Field kind, padding and the link to the library field all come from the
                // element's DataContext, which must be a CDtUIFieldViewModel.
                CDtUIFieldViewModel fldVM = i_uiField.DataContext as CDtUIFieldViewModel;
                // Callers may pass null; defaults for the element's own kind are then used, for
                // example Image defaults for an image element.
                if (i_fpVM == null)
                {
                    i_fpVM = new CDtFieldPropertyViewModel();
                    i_fpVM.SetDefaultFieldProperty(fldVM.FieldKind);
                }

                // 図枠エレメントの位置を設定
                i_uiField.SetPosition(i_rect);
                // The same rectangle goes to both the element and the size/position properties, so
                // the drawn field and the stored field agree.
                i_fpVM.FieldPropertySizePositionViewModel.SetFieldPositionRect(i_rect);
                i_uiField.SetAngle(i_fpVM.FieldPropertySizePositionViewModel.FieldAngle);

                string strRtbXaml = null;
                // Only text fields produce XAML; for other kinds AddField receives null content.
                if (fldVM.FieldKind == DtFieldKind.Text)
                {
                    CDtUITextField dtUiTextField = (CDtUITextField)i_uiField;
                    // Padding is copied onto the document before saving so that it is part of the
                    // serialized XAML.
                    dtUiTextField.ContentUI.Document.PagePadding = fldVM.FieldPropertySizePositionViewModel.FieldPadding;
                    strRtbXaml = XamlWriter.Save(dtUiTextField.ContentUI);
                    FontFamily ff = new FontFamily(i_fpVM.FieldPropertyTextViewModel.FontName);
                    // Every TextBlock start tag gets an explicit FontFamily attribute. With font
                    // name F, "<TextBlock Text=..." becomes "<TextBlock FontFamily="F" Text=...".
                    strRtbXaml = strRtbXaml.Replace("<TextBlock ", "<TextBlock FontFamily=\"" + ff.ToString() + "\" ");
                }

                // フィールドを追加する
                CDtField dtField = m_VariableStatusViewModel.AddField(fldVM.FieldKind, i_fpVM, strRtbXaml);

                // UIControlのバインド情報を設定
                fldVM.SetFieldLibrary(dtField);

                // DtLoadStatus を設定
                fldVM.LoadStatus = DtLoadStatus.Add;

                // イベントハンドラを設定
                fldVM.PropertyChanged += i_handler;

                // WorkPaneに追加
                m_fieldCollection.Add(i_uiField);
                // フィールド追加時に追加したフィールドのプロパティを設定する為のEvent
                m_VariableStatusViewModel.EditStatusViewModel.FieldPropertyViewModel = i_fpVM;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// <br>機能: フィールド複写情報の追加処理関数 </br>
        /// <br>備考: 特になし </br>
        /// </summary>
        /// <param name="i_rect">Rect情報</param>
        /// <param name="i_fieldKind">フィールド種別</param>
        /// <param name="i_fpVM">コピー対象のフィールドプロパティのViewModel</param>
        /// <param name="i_rtbXaml">コピー文字フィールドの情報</param>
        /// <param name="i_handler">プロパティ変更イベントハンドラ</param>
        internal string CopyFieldToLibrary(Rect i_rect, DtFieldKind i_fieldKind, CDtFieldPropertyViewModel i_fpVM, string i_rtbXaml, System.ComponentModel.PropertyChangedEventHandler i_handler)
        {
            // Stays null unless a field is added; it is what the exit log reports.
            String strFieldID = null;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_rect, i_fieldKind, i_fpVM, i_rtbXaml);
                CDtUIField uiField = null;
                // Only Text and Image kinds can be copied. Any other kind returns null before any
                // field or flag is changed.
                switch (i_fieldKind)
                {
                    case DtFieldKind.Text:
                        uiField = new CDtUITextField(m_VariableStatusViewModel.EditStatusViewModel, m_VariableStatusViewModel.VariableLib.VariableDataBase, m_VariableStatusViewModel.VariableEditIFManager);
                        break;
                    case DtFieldKind.Image:
                        uiField = new CDtUIImageField(m_VariableStatusViewModel.EditStatusViewModel, m_VariableStatusViewModel.VariableLib.VariableDataBase, m_VariableStatusViewModel.VariableEditIFManager);
                        break;
                    default: return null;
                }

                // フィールドロード中にする
                m_VariableStatusViewModel.EditStatusViewModel.IsLoadingField = true;

                // 図枠エレメントの位置を設定
                uiField.SetPosition(i_rect);
                // The passed-in properties are updated in place, so the caller's object also sees
                // the new position.
                i_fpVM.FieldPropertySizePositionViewModel.SetFieldPositionRect(i_rect);

                // フィールドを追加する
                CDtField dtField = m_VariableStatusViewModel.AddField(i_fieldKind, i_fpVM, i_rtbXaml);

                // UIControlのバインド情報を設定
                CDtUIFieldViewModel fldVM = uiField.DataContext as CDtUIFieldViewModel;
                // DtLoadStatus を設定
                fldVM.LoadStatus = DtLoadStatus.Copy;
                // イベントハンドラを設定
                fldVM.PropertyChanged += i_handler;
                // Here the load status and handler are set before SetFieldLibrary, so the handler
                // is already attached when the binding is made.
                fldVM.SetFieldLibrary(dtField);
                uiField.SetAngle(i_fpVM.FieldPropertySizePositionViewModel.FieldAngle);
                // WorkPaneに追加
                m_fieldCollection.Add(uiField);
                // The ID comes from the library field; it is returned so the caller can refer to
                // the copy.
                strFieldID = dtField.FieldID;

                return strFieldID;
            }
            finally
            {
                // フィールドロード中フラグを戻す
                m_VariableStatusViewModel.EditStatusViewModel.IsLoadingField = false;
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", strFieldID);
            }
        }
    }

}
