/*
 * Holds a text value with an edit range, given as a start position and a count of characters to
 * replace. Each of the three raises PropertyChanged only when it actually changes.
 * MoveInsertPositionEnd collapses the range to an empty one at the end of the text.
 */
using System.ComponentModel;
using System.Globalization;
using Selnevel.iW.Common.Library.Log;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Dialog
{
    /// <summary>
    /// バーツテキスト情報
    /// </summary>
    internal class CDtBatesTextData : INotifyPropertyChanged
    {
        /// <summary>
        /// 入力値の変更通知用
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// テキスト(フィルタリング済)
        /// </summary>
        private string _text;

        /// <summary>
        /// 入力・削除開始点
        /// </summary>
        private int _insertStartPosition;

        /// <summary>
        /// 削除文字数
        /// </summary>
        private int _replaceLength;

        /// <summary>
        /// テキスト(フィルタリング済)
        /// </summary>
        public string Text
        {
            get
            {
                return this._text;
            }
            set
            {
                // Strings are compared by value, so assigning equal text raises nothing.
                if (this._text != value)
                {
                    this._text = value;
                    this.notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 入力・削除開始点
        /// </summary>
        public int InsertStartPosition
        {
            get
            {
                return this._insertStartPosition;
            }
            set
            {
                if (this._insertStartPosition != value)
                {
                    this._insertStartPosition = value;
                    this.notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// 削除文字数
        /// </summary>
        public int ReplaceLength
        {
            get
            {
                return this._replaceLength;
            }
            set
            {
                if (this._replaceLength != value)
                {
                    this._replaceLength = value;
                    this.notifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Log string of the three values as name/value pairs.
        /// </summary>
        public override string ToString()
        {
            return CIwToStringFormatter.Format(System.Globalization.CultureInfo.CurrentCulture, new object[]
            {
                "Base", base.ToString(),
                "Text", this.Text,
                "InsertStartPosition", this.InsertStartPosition,
                "ReplaceLength", this.ReplaceLength
            });
        }

        /// <summary>
        /// PropertyChangedイベントを発生させる
        /// </summary>
        /// <param name="i_propertyName">プロパティ名</param>
        private void notifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string i_propertyName = "")
        {
            // With no subscribers, nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_propertyName));
            }
        }

        /// <summary>
        /// 入力位置をテキストの最後に設定する
        /// </summary>
        public void MoveInsertPositionEnd()
        {
            // Text must be non-null here, and no setter checks either value against the text
            // length. Example: Text "ABC" gives InsertStartPosition 3 and ReplaceLength 0, raising
            // up to two notifications, position first.
            this.InsertStartPosition = this.Text.Length;
            this.ReplaceLength = 0;
        }
    }
}
