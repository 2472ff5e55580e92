/*
 * Data objects for the editor's lists and dialogs. CDtDBField holds a name, type and value for a
 * database field entry and raises PropertyChanged from each setter. CDtViewProperties keeps static
 * values shared across the editor: a resource dictionary and the work pane grid margin.
 * CDtFieldError turns a data-check result into an error-list row. It derives a display name from
 * the record number or the field, and looks up a message for the check type in a glossary
 * dictionary supplied by the caller.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Selnevel.elroVo.Editor.Integrate.CommonUI.Controls;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using System.Windows.Controls;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel.Data
{
    /// <summary>
    /// DBフィールド一覧の設定項目
    /// </summary>
    public class CDtDBField : DependencyObject, INotifyPropertyChanged
    {
        #region メンバ名

        private string m_name;
        private string m_variableType;
        private string m_variableValue;

        #endregion

        #region プロパティ

        /// <summary>
        /// Each of the three setters stores the value and then notifies with the property's own
        /// name.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set 
            { 
                // Every assignment raises PropertyChanged, even when the value is unchanged.
                m_name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public string VariableType
        {
            get { return m_variableType; }
            set 
            {
                m_variableType = value;
                NotifyPropertyChanged("VariableType");
            }
        }

        public string VariableValue
        {
            get { return m_variableValue; }
            set 
            {
                m_variableValue = value;
                NotifyPropertyChanged("VariableValue");
            }
        }

        #endregion

        #region コンストラクタ
        public CDtDBField(string i_name, string i_variableType, string i_value)
        { 
            // Values are written to the fields directly, so construction raises no notifications.
            m_name = i_name;
            m_variableType = i_variableType;
            m_variableValue = i_value;
        }
        #endregion

        #region PropertyChanged

        /// <summary>
        /// プロパティ変更通知インタフェース
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// UI更新通知
        /// </summary>
        /// <param name="info">プロパティ名</param>
        private void NotifyPropertyChanged(string info)
        {
            // PropertyChanged is null while nothing is subscribed; the check skips raising it
            // then.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion
    }

    /// <summary>
    /// 共有表示プロパティクラス
    /// </summary>
    public static class CDtViewProperties
    {
        #region メンバ変数

        /// <summary>
        /// Created once when the class is first used and shared by every caller. The property has
        /// only a getter, so the instance can't be replaced, though its entries can change.
        /// </summary>
        private static ResourceDictionary s_windowResourceDictionary = new ResourceDictionary();
        /// <summary>
        /// Static, so a value set from one place is seen everywhere; it starts as a zero Thickness.
        /// </summary>
        static Thickness s_workPaneGridMargin;
        #endregion

        #region プロパティ

        public static Thickness WorkPaneGridMargin
        {
            get { return s_workPaneGridMargin; }
            set { s_workPaneGridMargin = value; }
        }
        public static ResourceDictionary WindowResourceDictionary
        {
            get { return s_windowResourceDictionary; }
        }

        #endregion
    }

    /// <summary>
    /// データベース：フィールドエラー情報
    /// </summary>
    public class CDtFieldError : DependencyObject, INotifyPropertyChanged
    {
        #region メンバ名
        private Uri m_ResultIcon;
        private string m_ObjectName;
        private string m_Content;
        private Selnevel.elroVo.Editor.Variable.VariableLib.Field.CDtField m_Field;
        /// <summary>
        /// Starts at -1, so an error built from a null check result counts as a field error.
        /// </summary>
        private int m_RecordNumber = -1;
        #endregion

        #region プロパティ
        /// <summary>
        /// チェック結果アイコン
        /// </summary>
        public Uri ResultIcon
        {
            get { return m_ResultIcon; }
            set
            {
                // No notification is raised here, so a bound view only sees the value present when
                // it binds.
                m_ResultIcon = value;
            }
        }
        /// <summary>
        /// フィールド名
        /// </summary>
        public string ObjectName
        {
            get { return m_ObjectName; }
            set
            {
                m_ObjectName = value;
                NotifyPropertyChanged("Name");
            }
        }

        /// <summary>
        /// エラー内容
        /// </summary>
        public string Content
        {
            get { return m_Content; }
            set
            {
                m_Content = value;
                NotifyPropertyChanged("Content");
            }
        }
        /// <summary>
        /// フィールドの情報
        /// </summary>
        public Selnevel.elroVo.Editor.Variable.VariableLib.Field.CDtField Field
        {
            get { return m_Field; }
            set
            {
                // Field is also set without notification.
                m_Field = value;
            }
        }
        /// <summary>
        /// エラー対象レコード番号
        /// </summary>
        /// <remarks>レコードエラー時には0以上、フィールドエラー時には-1を設定する</remarks>
        public int RecordNumber
        {
            get { return m_RecordNumber; }
            // Only code in the same assembly can change the record number.
            internal set { m_RecordNumber = value; }
        }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_CheckResult">チェック結果</param>
        /// <param name="dictionary">説明用辞書</param>
        public CDtFieldError(Selnevel.elroVo.Editor.Variable.VariableLib.DataCheck.CDtCheckResult i_CheckResult,
                                                                   System.Collections.Generic.Dictionary<DtCheckFieldDialogGlossary, string> dictionary)
        {
            // A null check result leaves every member at its default: null name, content and
            // field, and record number -1.
            if (i_CheckResult == null)
            {
                return;
            }
            // Name and content are written to the backing fields, so no notifications fire during
            // construction.
            m_ObjectName = GetCheckResultObjectName(i_CheckResult);
            m_Content = GetCheckResultContent(i_CheckResult, dictionary);
            // The field reference is kept whatever the record number, so a record error still
            // carries the field the result names.
            m_Field = i_CheckResult.Field;
            m_RecordNumber = i_CheckResult.RecordNumber;
        }

        #endregion

        #region PropertyChanged

        /// <summary>
        /// プロパティ変更通知イベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// UI更新通知
        /// </summary>
        /// <param name="info">プロパティ名</param>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        #region 静的メソッド
        /// <summary>
        /// チェック結果アイコンを返す。(現状では画像ファイルなし)
        /// </summary>
        /// <param name="i_CheckResult">要素</param>
        private static Uri GetCheckResultIcon(Selnevel.elroVo.Editor.Variable.VariableLib.DataCheck.CDtCheckResult i_CheckResult)
        {
            //　現状画像ファイル（jpg)がないので
            return (new Uri(""));
        }

        /// <summary>
        /// チェック結果：フィールド名を返します。
        /// </summary>
        /// <param name="i_CheckResult">チェック結果</param>
        /// <returns>フィールド名</returns>
        private static string GetCheckResultObjectName(Selnevel.elroVo.Editor.Variable.VariableLib.DataCheck.CDtCheckResult i_CheckResult)
        {
            // Stays empty when there is neither a record number nor a field.
            string ret = "";
            Selnevel.elroVo.Editor.Variable.VariableLib.Field.CDtField field = i_CheckResult.Field;
            int i = i_CheckResult.RecordNumber;
            // Record errors show a 1-based number: RecordNumber 0 yields "1", and 4 yields "5".
            if (i != -1)
            {
                ret = (i + 1).ToString(System.Globalization.CultureInfo.CurrentCulture);
            }
            else if (field != null)
            {
                // The field name is used only when RecordNumber is exactly -1. Any other negative
                // value is still shown as a number; for example, -2 gives "-1".
                ret = field.Name;
            }
            return ret;
        }

        /// <summary>
        /// チェック結果：エラー理由を返します。
        /// </summary>
        /// <param name="i_CheckResult">チェック結果</param>
        /// <param name="dictionary">説明用辞書</param>
        /// <returns>エラー理由</returns>
        private static string GetCheckResultContent(Selnevel.elroVo.Editor.Variable.VariableLib.DataCheck.CDtCheckResult i_CheckResult, System.Collections.Generic.Dictionary<DtCheckFieldDialogGlossary, string> dictionary)
        {
            // Stays empty unless a known check type is matched below.
            string ret = "";

            // Each listed check type maps to one glossary entry. The dictionary indexer throws if
            // the caller's dictionary lacks that entry.
            switch (i_CheckResult.CheckType)
            {
                case VariableLib.DataCheck.DtCheckType.DB_NotSetting:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_DB_NotSetting];
                    break;

                case VariableLib.DataCheck.DtCheckType.Field_OutOfPosition:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_Field_OutOfPosition];
                    break;

                case VariableLib.DataCheck.DtCheckType.Field_InvaridDBField:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_Field_InvaridDBField];
                    break;

                case VariableLib.DataCheck.DtCheckType.ImageField_NotSetting:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_ImageField_NotSetting];
                    break;

                case VariableLib.DataCheck.DtCheckType.TextField_TextOverflow:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_TextField_TextOverflow];
                    break;

                case VariableLib.DataCheck.DtCheckType.ImageField_FileNotFound:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_ImageField_FileNotFound];
                    break;

                case VariableLib.DataCheck.DtCheckType.ImageField_UnauthorizedAccess:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_ImageField_UnauthorizedAccess];
                    break;

                case VariableLib.DataCheck.DtCheckType.ImageField_FolderNotFound:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_ImageField_FolderNotFound];
                    break;

                case VariableLib.DataCheck.DtCheckType.ImageFIeld_NotSettingFolder:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_ImageField_NotSetFolder];
                    break;

                case VariableLib.DataCheck.DtCheckType.ImageField_InvalidPath:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_ImageField_InvalidPath];
                    break;

                case VariableLib.DataCheck.DtCheckType.ImageField_OpenError:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_ImageField_OpenError];
                    break;

                case VariableLib.DataCheck.DtCheckType.UnexpectedError:
                    ret = dictionary[DtCheckFieldDialogGlossary.UnexpectedError];
                    break;

                case VariableLib.DataCheck.DtCheckType.Field_EmptyValue:
                    ret = dictionary[DtCheckFieldDialogGlossary.Content_TextField_EmptyValue];
                    break;

                // Unlisted check types give an empty message instead of a lookup.
                default:
                    ret = "";
                    break;
            }
            return ret;
        }

        #endregion
    }

}
