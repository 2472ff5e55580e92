/*
 * Holds the data shown by the error file list dialog: a message text and a collection of
 * CDtErrorFileData entries that callers fill after construction. The message is set once through
 * the public constructor. Its private setter raises PropertyChanged only when the text differs,
 * and the list reports its own changes as an ObservableCollection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.CommonUI.Dialog
{
    /// <summary>
    /// エラーファイルダイアログのデータクラス。
    /// </summary>
    public class CDtErrorFileListDialogData : INotifyPropertyChanged
    {
        /// <summary>
        /// Created once by the public constructor and never reassigned, so bindings to
        /// ErrorFileList keep the same instance.
        /// </summary>
        private ObservableCollection<CDtErrorFileData> _errorFileList;

        /// <summary>
        /// 初期化します。
        /// </summary>
        private CDtErrorFileListDialogData()
        {
            // DO NOT LOG THIS
        }

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="i_errorInformation">エラー情報（表示文言）</param>
        public CDtErrorFileListDialogData(string i_errorInformation)
            : this()
        {
            // Any failure while building the state is logged and rethrown unchanged, so the caller
            // still sees the original exception.
            try
            {
                this._errorFileList = new ObservableCollection<CDtErrorFileData>();

                // エラー情報
                this.ErrorInformation = i_errorInformation;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
        }

        /// <summary>
        /// プロパティ変更通知のイベント。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// エラーファイル一覧を取得します。
        /// </summary>
        public ObservableCollection<CDtErrorFileData> ErrorFileList
        {
            get
            {
                return this._errorFileList;
            }
        }

        /// <summary>
        /// Starts as an empty string, so a null message passed to the constructor counts as a
        /// change and is stored as null.
        /// </summary>
        private string _errorInformation = string.Empty;

        /// <summary>
        /// エラー情報（表示文言）を取得します。
        /// </summary>
        public string ErrorInformation
        {
            get
            {
                return this._errorInformation;
            }

            private set
            {
                // The comparison is string equality, so passing the same text again raises no
                // notification.
                if (this._errorInformation != value)
                {
                    this._errorInformation = value;
                    this.OnPropertyChanged("ErrorInformation");
                }
            }
        }

        /// <summary>
        /// 文字列オブジェクト変換関数。
        /// </summary>
        /// <returns>文字列オブジェクト</returns>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        "Base", base.ToString(),
                        "ErrorFileList", this.ErrorFileList,
                        "ErrorInformation", this.ErrorInformation);
        }

        /// <summary>
        /// プロパティ変更通知を行います。
        /// </summary>
        /// <param name="i_information">プロパティ名</param>
        private void OnPropertyChanged(string i_information)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(i_information));
            }
        }
    }
}
