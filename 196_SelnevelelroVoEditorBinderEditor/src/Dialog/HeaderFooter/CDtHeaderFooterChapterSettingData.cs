/*
 * A bindable data holder for a header/footer chapter range: for the start chapter and for the end
 * chapter it keeps a maximum, a minimum and the current input value. Each of the six properties
 * stores its value in a private field and raises PropertyChanged, through OnPropertyChanged, with
 * the matching public name constant, but only when the value actually changes. Nothing here ties
 * the three values of a side together, so a value outside its minimum and maximum is stored and
 * reported as given. Until a caller sets them, both sides start at maximum 9999, minimum 1 and
 * value 1.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Selnevel.elroVo.Editor.Binder.Editor.Dialog.HeaderFooter
{
    /// <summary>
    /// ヘッダ/フッタの章からの値データクラス
    /// </summary>
    public class CDtHeaderFooterChapterSettingData : INotifyPropertyChanged
    {
        #region Property Name

        /// <summary>
        /// 最大値プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_FROM_CHAPTER_MAX = "FromChapterMax";

        /// <summary>
        /// 最小値プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_FROM_CHAPTER_MIN = "FromChapterMin";

        /// <summary>
        /// 現在の入力値のプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_FROM_CHAPTER_VALUE = "FromChapterValue";

        /// <summary>
        /// 最大値プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_TO_CHAPTER_MAX = "ToChapterMax";

        /// <summary>
        /// 最小値プロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_TO_CHAPTER_MIN = "ToChapterMin";

        /// <summary>
        /// 現在の入力値のプロパティ名
        /// </summary>
        public static readonly string PROPERTY_NAME_TO_CHAPTER_VALUE = "ToChapterValue";
        #endregion

        #region private variable
        /// <summary>  章の開始位置最大値   </summary>
        private int _fromChapterMax = 9999;

        /// <summary>  章の開始位置最小値   </summary>
        private int _fromChapterMin = 1;

        /// <summary>   現在の入力値   </summary>
        private int _fromChapterValue = 1;

        /// <summary>  章の終了位置最大値   </summary>
        private int _toChapterMax = 9999;

        /// <summary>  章の終了位置最小値   </summary>
        private int _toChapterMin = 1;

        /// <summary>   現在の入力値   </summary>
        private int _toChapterValue = 1;

        #endregion
        #region public variable

        /// <summary> プロパティ値の変更を通知 </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtHeaderFooterChapterSettingData()
        {
        }

        #endregion

        #region public property

        /// <summary>  開始章の最大値   </summary>
        /// <value>開始章の最大値</value>
        public int FromChapterMax
        {
            get
            {
                // With no setter called, this returns 9999, the field's initial value.
                return this._fromChapterMax;
            }
            set
            {
                // The ints are boxed and compared by value, so assigning the current value again
                // raises no event; for example, setting 9999 on a fresh object is silent.
                if (!object.Equals(this._fromChapterMax, value))
                {
                    this._fromChapterMax = value;
                    // The field is written before the event is raised, so a handler that reads
                    // FromChapterMax sees the new value.
                    this.OnPropertyChanged(PROPERTY_NAME_FROM_CHAPTER_MAX);
                }
            }
        }

        /// <summary>  開始章の最小値   </summary>
        /// <value>開始章の最小値</value>
        public int FromChapterMin
        {
            get
            {
                return this._fromChapterMin;
            }
            set
            {
                // Same change test as the other setters: an equal value leaves the field alone and
                // raises nothing.
                if (!object.Equals(this._fromChapterMin, value))
                {
                    this._fromChapterMin = value;
                    // The name passed comes from the public constant, so subscribers can compare
                    // PropertyName against PROPERTY_NAME_FROM_CHAPTER_MIN and not a literal.
                    this.OnPropertyChanged(PROPERTY_NAME_FROM_CHAPTER_MIN);
                }
            }
        }

        /// <summary>  開始章の現在入力値   </summary>
        /// <value>開始章の現在入力値</value>
        public int FromChapterValue
        {
            get
            {
                return this._fromChapterValue;
            }
            set
            {
                if (!object.Equals(this._fromChapterValue, value))
                {
                    // The value is stored as given, with no check against FromChapterMin or
                    // FromChapterMax; setting 0 or 10000 is kept and announced.
                    this._fromChapterValue = value;
                    this.OnPropertyChanged(PROPERTY_NAME_FROM_CHAPTER_VALUE);
                }
            }
        }

        /// <summary>  終了章の最大値   </summary>
        /// <value>終了章の最大値</value>
        public int ToChapterMax
        {
            get
            {
                return this._toChapterMax;
            }
            set
            {
                if (!object.Equals(this._toChapterMax, value))
                {
                    // The end-chapter maximum follows the same pattern as the start side, but its
                    // field and its event name are separate.
                    this._toChapterMax = value;
                    this.OnPropertyChanged(PROPERTY_NAME_TO_CHAPTER_MAX);
                }
            }
        }

        /// <summary>  終了章の最小値   </summary>
        /// <value>終了章の最小値</value>
        public int ToChapterMin
        {
            get
            {
                return this._toChapterMin;
            }
            set
            {
                if (!object.Equals(this._toChapterMin, value))
                {
                    // Setting ToChapterMin does not change ToChapterValue even if the value is now
                    // below the new minimum.
                    this._toChapterMin = value;
                    this.OnPropertyChanged(PROPERTY_NAME_TO_CHAPTER_MIN);
                }
            }
        }

        /// <summary>  終了章の現在入力値   </summary>
        /// <value>終了章の現在入力値</value>
        public int ToChapterValue
        {
            get
            {
                return this._toChapterValue;
            }
            set
            {
                if (!object.Equals(this._toChapterValue, value))
                {
                    // ToChapterValue is not checked against FromChapterValue, so an end chapter
                    // lower than the start chapter is accepted here.
                    this._toChapterValue = value;
                    this.OnPropertyChanged(PROPERTY_NAME_TO_CHAPTER_VALUE);
                }
            }
        }
        #endregion
        #region public method

        /// <summary>
        /// 文字列変換
        /// </summary>
        /// <returns>
        /// 文字列変換した文字列
        /// </returns>
        public override string ToString()
        {
            // With the initial values the result is "FromChapterMax:9999, FromChapterMin:1,
            // FromChapterValue:1, ToChapterMax:9999, ToChapterMin:1, ToChapterValue:1"; the values
            // are read through the getters, so they match what subscribers see.
            return string.Format(CultureInfo.CurrentCulture, 
                "FromChapterMax:{0}, FromChapterMin:{1}, FromChapterValue:{2}, ToChapterMax:{3}, ToChapterMin:{4}, ToChapterValue:{5}",
                this.FromChapterMax,
                this.FromChapterMin,
                this.FromChapterValue,
                this.ToChapterMax,
                this.ToChapterMin,
                this.ToChapterValue);
        }

        #endregion

        #region protected method

        /// <summary>
        /// プロパティ値の変更を通知
        /// </summary>
        /// <param name="i_information">
        /// プロパティ名</param>
        protected void OnPropertyChanged(string i_information)
        {
            // With no subscribers the event field is null, and invoking it would throw
            // NullReferenceException, so the raise is skipped.
            if (this.PropertyChanged != null)
            {
                // The sender is this object, and the event args carry only the property name, so a
                // handler must read the property again to get the new value.
                this.PropertyChanged(this, new PropertyChangedEventArgs(i_information));
            }
        }

        #endregion
    }
}
