/*
 * Keeps the current search settings (word, option, direction and mode). It raises PropertyChanged
 * only when the word, option or direction actually changes, so bound views refresh only on real
 * edits. Each of those setters compares old and new values and then calls onPropertyChanged with
 * the property name. CloneCurrentValue snapshots the settings, IsSame compares two snapshots, and
 * SetSearchWordList feeds the first entry of a list into SearchWord. SearchMode is an
 * auto-property and never notifies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// 検索上の状態を管理するクラスです。
    /// </summary>
    public class CDtSearchData : INotifyPropertyChanged
    {
        /// <summary>
        /// CIO_Loggerインスタンス　
        /// </summary>
        private static CIwLogger s_logger = CIwLogManager.GetLogger("ANO");

        /// <summary>
        /// 検索ワード。
        /// </summary>
        private string _searchWord;

        /// <summary>
        /// 検索オプション。
        /// </summary>
        private Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.DtSearchOption _searchOption;

        /// <summary>
        /// 検索方向。
        /// </summary>
        private DtSearchDirection _searchDirection;

        /// <summary>
        /// プロパティが更新されたことを通知するイベント。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 検索ワードプロパティです
        /// </summary>
        public string SearchWord
        {
            get
            {
                return this._searchWord;
            }

            set
            {
                // string.Equals compares ordinally and treats null and empty as different, so
                // switching between them still notifies. Assigning identical text does not.
                if (!string.Equals(this._searchWord, value))
                {
                    this._searchWord = value;
                    this.onPropertyChanged("SearchWord");
                }
            }
        }

        /// <summary>
        /// 検索オプションプロパティです
        /// </summary>
        public Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon.DtSearchOption SearchOption
        {
            get
            {
                return this._searchOption;
            }

            set
            {
                // Comparing before assigning suppresses the event when the same option is set
                // again.
                if (!this._searchOption.Equals(value))
                {
                    this._searchOption = value;
                    this.onPropertyChanged("SearchOption");
                }
            }
        }

        /// <summary>
        /// 検索方向プロパティです
        /// </summary>
        internal DtSearchDirection SearchDirection
        {
            get
            {
                return this._searchDirection;
            }

            set
            {
                // Only a different direction raises the SearchDirection notification. IsSame does
                // not look at this property at all.
                if (!this._searchDirection.Equals(value))
                {
                    this._searchDirection = value;
                    this.onPropertyChanged("SearchDirection");
                }
            }
        }

        /// <summary>
        /// 検索モードプロパティです
        /// </summary>
        internal DtSearchMode SearchMode
        {
            // Setting SearchMode raises no PropertyChanged, so bindings on it are not refreshed
            // when it changes.
            get;
            set;
        }

        /// <summary>
        /// CDtSearchDataクラスのデフォルトコンストラクタです。
        /// </summary>
        public CDtSearchData()
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // The backing fields are written directly instead of through the setters, so
                // construction raises no events. The word starts as empty rather than null, which
                // IsSame depends on when it calls Equals on SearchWord.
                this._searchWord = string.Empty;
                this._searchOption = DocumentModel.PDFModel.PDFModelCommon.DtSearchOption.None;
                this._searchDirection = DtSearchDirection.None;
                this.SearchMode = DocumentModel.PDFModel.PDFModelCommon.DtSearchMode.Exact;
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// クラスの内容を文字列で提供します。
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                "Base: {0} SearchDirection: {1} SearchOption: {2} SearchWord: {3} SearchMode: {4}",
                base.ToString(),
                this.SearchDirection,
                this.SearchOption,
                this.SearchWord,
                this.SearchMode);
        }

        /// <summary>
        /// 値のクローンを作ります。
        /// </summary>
        /// <returns>値のクローンが入ったオブジェクトです。</returns>
        public CDtSearchData CloneCurrentValue()
        {
            CDtSearchData result = null;
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);

                // MemberwiseClone makes a shallow copy. Value fields and the word reference are
                // copied, and so is the PropertyChanged delegate field. Handlers subscribed to
                // this instance at that moment therefore also receive the clone's notifications.
                result = this.MemberwiseClone() as CDtSearchData;
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", result);
            }

            return result;
        }

        /// <summary>
        /// 検索ワードリストを指定するメソッドです。
        /// </summary>
        /// <param name="i_searchWordList">検索ワードリスト</param>
        public void SetSearchWordList(IList<string> i_searchWordList)
        {
            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "i_searchWordList:{0}", i_searchWordList);

                // 検索ワードリスト
                if (i_searchWordList == null)
                {
                    // A null list is logged as an error before the ArgumentNullException is
                    // thrown.
                    ArgumentNullException exception = new ArgumentNullException("i_searchWordList");
                    s_logger.LogError("{0}", exception.Message);
                    throw exception;
                }

                // 検索ワードリスト
                if (0 < i_searchWordList.Count)
                {
                    // Only the first entry is used, and an empty list leaves SearchWord unchanged.
                    // For ["abc", "def"], SearchWord becomes "abc" and notifies if it was
                    // different before.
                    this.SearchWord = i_searchWordList[0];
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }

        /// <summary>
        /// 文字列として同じかを判定します。
        /// </summary>
        /// <param name="i_data">比較対象</param>
        /// <returns>判定結果</returns>
        internal bool IsSame(CDtSearchData i_data)
        {
            bool result = false;

            try
            {
                s_logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_data);

                if (i_data != null)
                {
                    // Word, option and mode must all match. SearchDirection is not compared, so
                    // two searches that differ only in direction count as the same. A null
                    // argument yields false.
                    result = i_data.SearchWord.Equals(this.SearchWord);
                    result &= i_data.SearchOption.Equals(this.SearchOption);
                    result &= i_data.SearchMode.Equals(this.SearchMode);
                }
            }
            finally
            {
                s_logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = ", result);
            }

            return result;
        }

        /// <summary>
        /// PropertyChanged イベントを発生させます。
        /// </summary>
        /// <param name="i_propertyName">存在するプロパティの名前。</param>
        private void onPropertyChanged(string i_propertyName)
        {
            try
            {
                s_logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument = {0}", i_propertyName);

                // The delegate is copied to a local before the null check, so a handler detaching
                // between the check and the call cannot cause a null invocation.
                var h = this.PropertyChanged;
                if (h != null)
                {
                    h(this, new PropertyChangedEventArgs(i_propertyName));
                }
            }
            finally
            {
                s_logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, string.Empty);
            }
        }
    }
}
