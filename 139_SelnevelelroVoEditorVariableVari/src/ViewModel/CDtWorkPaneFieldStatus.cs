/*
 * Answers two questions about the fields on the work pane by scanning the element collection given
 * at construction. The first asks whether a field already occupies a given rectangle. The second
 * asks whether a selected field exists that is not being text-edited. Only CDtUIField elements are
 * examined, and neither method changes the collection or the fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;

using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;

using System.ComponentModel;


namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel
{
    /// <summary>
    /// ワークペイン上のフィールドの状態を確認するクラス。
    /// </summary>
    public class CDtWorkPaneFieldStatus : Object
    {
        /// <summary>
        /// Kept as given and only read here.
        /// </summary>
        private ObservableCollection<UIElement> m_fieldCollection;

        /// <summary>
        /// <br>機能: コンストラクタ</br>
        /// <br>備考: 特になし</br>
        /// </summary>
        /// <param name="i_fieldCollection">フィールドの一覧</param>
        public CDtWorkPaneFieldStatus(ObservableCollection<UIElement> i_fieldCollection) : base()
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_fieldCollection);
                m_fieldCollection = i_fieldCollection;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// <br>機能: 図枠エレメント配置のチェック関数</br>
        /// <br>備考: 図枠エレメントの配置のチェックを行う</br>
        /// </summary>
        /// <param name="i_fieldPos">図枠エレメントの配置</param>
        internal bool ExistsSamePositionField(Rect i_fieldPos)
        {
            // Stays false when the collection is empty or no field matches the rectangle.
            Boolean bSamePosition = false;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_fieldPos);
                foreach (UIElement uiTemp in m_fieldCollection)
                {
                    CDtUIField dtUiField = uiTemp as CDtUIField;
                    if (dtUiField != null)
                    {
                        // Values are scaled by 100 and truncated to long, so they match to two
                        // decimal places. For example, 10.004 and 10.009 both become 1000 and
                        // count as equal, while 10.01 becomes 1001 and does not.
                        long fLeftA = (long)(Canvas.GetLeft(dtUiField) * 100);
                        long fLeftB = (long)(i_fieldPos.Left * 100);
                        // Top, width and height are compared only after the earlier values match;
                        // all four must agree.
                        if (fLeftA == fLeftB)
                        {
                            long fTopA = (long)(Canvas.GetTop(dtUiField) * 100);
                            long fTopB = (long)(i_fieldPos.Top * 100);
                            if (fTopA == fTopB)
                            {
                                // The element's set Width and Height are compared, not its
                                // rendered size.
                                long fWidthA = (long)(dtUiField.Width * 100);
                                long fWidthB = (long)(i_fieldPos.Width * 100);
                                if (fWidthA == fWidthB)
                                {
                                    long fHeightA = (long)(dtUiField.Height * 100);
                                    long fHeightB = (long)(i_fieldPos.Height * 100);
                                    if (fHeightA == fHeightB)
                                    {
                                        bSamePosition = true;
                                        // The first match ends the scan.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return bSamePosition;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", bSamePosition);
            }
        }

        /// <summary>
        /// <br>機能: エレメント選択と編集中チェック</br>
        /// <br>備考: エレメントの状態を確認する</br>
        /// </summary>
        internal bool ExistsSelectedAndNoEditingField()
        {
            // False when the collection is empty or no field is selected.
            Boolean bSelected = false;

            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, null);
                foreach (UIElement uiTemp in m_fieldCollection)
                {
                    CDtUIField dtUiField = uiTemp as CDtUIField;
                    if (dtUiField != null)
                    {
                        CDtUIFieldViewModel fldVM = dtUiField.DataContext as CDtUIFieldViewModel;
                        // Elements without a CDtUIFieldViewModel DataContext are skipped.
                        if (fldVM != null && fldVM.IsSelected)
                        {
                            // A selected text field whose text box has focus counts as being
                            // edited and makes the result false.
                            if (fldVM.FieldKind == DtFieldKind.Text && (fldVM as CDtUITextFieldViewModel).FieldTextBox.IsFocused)
                            {
                                // テキスト編集中はUNDOのキー入力を無効にする
                                bSelected = false;
                            }
                            else
                            {
                                bSelected = true;
                            }
                            // Only the first selected field decides the result. If a focused text
                            // field comes first, the result is false even when another selected
                            // field follows.
                            break;
                        }
                    }
                }

                return bSelected;
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", bSelected);
            }
        }
     }
}
