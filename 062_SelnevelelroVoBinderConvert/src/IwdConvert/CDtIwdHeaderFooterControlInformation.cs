/*
 * Forms the middle level of the header/footer tree. Each control entry keeps an ordered list of
 * CDtIwdHeaderFooterInformation items and is itself held in the list of a CDtIwdBookInformation.
 * The list stays null until the first non-null item is added, and callers see it only as a
 * read-only wrapper. Clone relies on the base to create a new instance of the runtime type and
 * copy the attribute lists, then gives the copy its own list of the same item objects. Equals adds
 * an ordered comparison of that list after the base attribute checks pass.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    /// <summary>
    /// ヘッダーフッター制御情報
    /// </summary>
    internal class CDtIwdHeaderFooterControlInformation : CDtIwdInformationBase
    {
        #region Member Variable

        /// <summary>
        /// ヘッダーフッター情報リスト
        /// </summary>
        private List<CDtIwdHeaderFooterInformation> _headerFooterInformationList;

        #endregion

        #region Property

        /// <summary>
        /// ヘッダーフッター情報リスト
        /// </summary>
        public IList<CDtIwdHeaderFooterInformation> HeaderFooterInformationList
        {
            // Returns null when nothing has been added. Otherwise it returns a live read-only
            // view, not a snapshot, so later adds appear in a view already handed out.
            get
            {
                IList<CDtIwdHeaderFooterInformation> rt_result = null;

                if (_headerFooterInformationList != null)
                {
                    rt_result = _headerFooterInformationList.AsReadOnly();
                }

                return rt_result;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwdHeaderFooterControlInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Keeps null as the "no header/footer entries" state that Equals and Clone test
                // for.
                this._headerFooterInformationList = null;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// ヘッダーフッター情報のリストにヘッダーフッター情報を追加
        /// </summary>
        /// <param name="i_headerFooterInformation">ヘッダーフッター情報</param>
        public void AddHeaderFooterInformation(CDtIwdHeaderFooterInformation i_headerFooterInformation)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_headerFooterInformation);

                // Null items are dropped without creating the list.
                if (i_headerFooterInformation != null)
                {
                    if (_headerFooterInformationList == null)
                    {
                        _headerFooterInformationList = new List<CDtIwdHeaderFooterInformation>();
                    }

                    // Items keep insertion order, and Equals depends on that order. Repeated
                    // objects are stored again.
                    _headerFooterInformationList.Add(i_headerFooterInformation);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 複製
        /// </summary>
        /// <returns>CDtIwdHeaderFooterControlInformationを複製した値</returns>
        public override CDtIwdInformationBase Clone()
        {
            CDtIwdHeaderFooterControlInformation rt_result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The object returned here was built by its parameterless constructor, so its own
                // list is null until the next line fills it.
                rt_result = (CDtIwdHeaderFooterControlInformation)base.Clone();
                // Without this step the clone would have no header/footer entries and would not
                // equal its source.
                rt_result.referenceHeaderFooterInformationList(this._headerFooterInformationList);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rt_result);
            }

            return rt_result;
        }

        /// <summary>
        /// オブジェクトの比較
        /// </summary>
        /// <param name="i_object">比較オブジェクト</param>
        /// <returns>オブジェクトが同じかの比較結果</returns>
        /// <remarks>オブジェクトのEqualsをオーバーライド</remarks>
        public override bool Equals(object i_object)
        {
            bool rt_result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_object);

                // 'as' maps null and unrelated types to null, and the typed overload answers false
                // for null.
                CDtIwdHeaderFooterControlInformation targetObject = i_object as CDtIwdHeaderFooterControlInformation;

                rt_result = Equals(targetObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rt_result);
            }

            return rt_result;
        }

        /// <summary>
        /// デフォルト情報ヘッダーフッター制御情報の比較
        /// </summary>
        /// <param name="i_headerFooterConrotlInformation">ヘッダーフッター制御情報</param>
        /// <returns>デフォルト情報ヘッダーフッター制御情報が同じかの比較結果</returns>
        public bool Equals(CDtIwdHeaderFooterControlInformation i_headerFooterConrotlInformation)
        {
            bool rt_result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_headerFooterConrotlInformation);

                // The base compares only the known and unknown attribute lists, and returns false
                // for a null argument.
                rt_result = base.Equals(i_headerFooterConrotlInformation);

                if (rt_result && (i_headerFooterConrotlInformation != null))
                {
                    if (_headerFooterInformationList != null)
                    {
                        // Requires the same count and the same order, comparing elements through
                        // their overridden Equals. For example, [x] against [x, y] fails on count.
                        rt_result = (i_headerFooterConrotlInformation.HeaderFooterInformationList != null)
                            && this._headerFooterInformationList.SequenceEqual(i_headerFooterConrotlInformation.HeaderFooterInformationList);
                    }
                    else
                    {
                        // Null only matches null.
                        rt_result = (i_headerFooterConrotlInformation.HeaderFooterInformationList == null);
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rt_result);
            }

            return rt_result;
        }

        /// <summary>
        /// HashCode計算
        /// </summary>
        /// <returns>ハッシュコード</returns>
        /// <remarks>オブジェクトのハッシュ関数をオーバーライド</remarks>
        public override int GetHashCode()
        {
            // Uses the base hash, which ignores the list compared by Equals.
            return base.GetHashCode();
        }

        /// <summary>
        /// TypeをStringで表示
        /// </summary>
        /// <returns>string型</returns>
        /// <remarks>オブジェクトのToStringをオーバーライド</remarks>
        public override string ToString()
        {
            // A non-null list prints as its wrapper's type name, not its items.
            return string.Format(CultureInfo.CurrentCulture, "HeaderFooterInformationList : {0}, Base : {1}", HeaderFooterInformationList, base.ToString());
        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// ヘッダーフッター情報リストの複製
        /// </summary>
        /// <param name="i_headerFooterInformationList">ヘッダーフッター情報リスト</param>
        private void referenceHeaderFooterInformationList(IList<CDtIwdHeaderFooterInformation> i_headerFooterInformationList)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_headerFooterInformationList);

                if (i_headerFooterInformationList != null)
                {
                    // A fresh List keeps the two objects' lists independent.
                    this._headerFooterInformationList = new List<CDtIwdHeaderFooterInformation>();
                    foreach (CDtIwdHeaderFooterInformation information in i_headerFooterInformationList)
                    {
                        // The CDtIwdHeaderFooterInformation objects are shared by reference with
                        // the source.
                        this._headerFooterInformationList.Add(information);
                    }
                }
                else
                {
                    // Copies the null state as it is.
                    this._headerFooterInformationList = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
