/*
 * Code-behind for the window of the Therefore save dialog. The constructor builds the data object
 * from the filter string, gives it a delegate returning this window, applies the initial name and
 * the 1-based filter index, and sets DataContext before InitializeComponent so XAML bindings start
 * against the data. When the window loads, it is positioned relative to its owner and the name box
 * gets focus with all its text selected.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.CommonUI.Controls;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    /// <summary>
    /// Thereforeへの保存ダイアログ。
    /// </summary>
    public partial class CDtThereforeSaveFileDialog : Window
    {
        /// <summary>
        /// インスタンスのデータを取得する
        /// </summary>
        public CDtThereforeSaveFileData Settings
        {
            // Throws InvalidCastException if DataContext is later replaced by another type.
            get { return (CDtThereforeSaveFileData)this.DataContext; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ参照</param>
        /// <param name="i_fileName">ファイル名</param>
        /// <param name="i_filter">ファイルタイプフィルタ</param>
        /// <param name="i_filterIndex">ファイルタイプフィルタインデックス</param>
        /// <param name="i_titleID">表記するタイトルのリソースID</param>
        public CDtThereforeSaveFileDialog(Window i_owner, String i_fileName, String i_filter, Int32 i_filterIndex, String i_titleID)
        {
            // The filter index is 1-based, so 0 or less is rejected; the upper bound is not
            // checked here.
            if (i_filterIndex < 1)
            {
                throw new ArgumentOutOfRangeException("i_filterIndex");
            }

            var data = new CDtThereforeSaveFileData(i_filter);
            // The lambda captures this window, so the data object can parent message boxes and
            // sub-dialogs to it.
            data.OwnerWindow = () => { return this; };            //this.DataContextに自分を渡す前に自分のポインタをデータクラスに渡す
            data.FileName = i_fileName;
            // Converts the 1-based filter index to the 0-based list index; for example, 2 selects
            // entry 1.
            data.FileTypeSelectedIndex = i_filterIndex - 1;       //フィルタはインデックスは1始まり

            this.DataContext = data;
            this.Owner = i_owner;
            // TryFindResource returns null for an unknown key, leaving the title empty.
            this.Title = Application.Current.TryFindResource(i_titleID) as String;
            InitializeComponent();
        }

        /// <summary>
        /// 表示開始された時のイベントハンドラ
        /// </summary>
        /// <param name="i_sender">発行元オブジェクトへの参照</param>
        /// <param name="i_e">RoutedEventArg情報へのポインタ</param>
        private void loadedEventHandler(Object i_sender, RoutedEventArgs i_e)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, 
                    "Argument1 = {0} : Argument2 = {1}", i_sender, i_e);
                
                CDtCommonUIControlsUtility.SetWindowStartupLocation<Window>(this, this.Owner);

                //テキストボックスにキーボードのフォーカスを与えて入力可能な状態にして全文字を選択する
                Keyboard.Focus(this.m_fileNameTextBox);
                // With everything selected, the user can retype the name at once.
                this.m_fileNameTextBox.SelectAll();
            }
            finally 
            {
                CDtDefines.Logger.LogLocalFunctionEnd(this.GetType().Name + "." + MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// このクラスの文字列化
        /// </summary>
        /// <returns>このクラスを文字列化したもの</returns>
        public override string ToString()
        {
            var ret = String.Empty;

            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());
                sb.AppendFormat(CultureInfo.CurrentCulture, " Settings: {0}", this.Settings);
                ret = sb.ToString();
            }
            catch (Exception)
            {
                // The exception is rethrown after ret is reset.
                ret = String.Empty;
                throw;
            }

            return ret;
        }
    }
}
