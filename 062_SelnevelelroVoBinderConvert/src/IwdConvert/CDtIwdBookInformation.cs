/*
 * Holds the top level of a nested tree. A book holds control entries, each control entry holds
 * header/footer entries, and each header/footer entry holds face entries that carry a front/back
 * side. Every level inherits two attribute lists from CDtIwdInformationBase and adds one private
 * list of its own. That list is created by its Add method on the first non-null item and is
 * exposed only as a read-only wrapper or null. Clone lets the base build a fresh instance of the
 * runtime type and copy the attribute lists, then copies this level's list. Equals runs the base
 * check first and then compares this level's list in order, so equality descends through the whole
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    /// <summary>
    /// 帳票図面情報
    /// </summary>
    internal class CDtIwdBookInformation : CDtIwdInformationBase
    {
        #region Member Variable

        /// <summary>
        /// ヘッダーフッター制御情報リスト
        /// </summary>
        private List<CDtIwdHeaderFooterControlInformation> _headerFooterControlInformationList;

        #endregion

        #region Property

        /// <summary>
        /// ヘッダーフッター制御情報リスト
        /// </summary>
        public IList<CDtIwdHeaderFooterControlInformation> HeaderFooterControlInformationList
        {
            // Returns null until an item has been added. Otherwise it returns a read-only wrapper
            // over the live list, so items added later show through it, but callers cannot add or
            // remove items through it.
            get
            {
                IList<CDtIwdHeaderFooterControlInformation> rt_result = null;

                if (_headerFooterControlInformationList != null)
                {
                    rt_result = _headerFooterControlInformationList.AsReadOnly();
                }

                return rt_result;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwdBookInformation()
        {
            // The try/finally writes the end-of-function log entry even if construction throws.
            // The base constructor has already run and set both attribute lists to null.
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Null means "no entries" to the getter, Clone and Equals, and stays so until the
                // first non-null add.
                this._headerFooterControlInformationList = null;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// ヘッダーフッター制御情報のリストにヘッダーフッター制御情報を追加
        /// </summary>
        /// <param name="i_headerFooterControlInformation">ヘッダーフッター制御情報</param>
        public void AddHeaderFooterControlInformation(CDtIwdHeaderFooterControlInformation i_headerFooterControlInformation)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_headerFooterControlInformation);

                // A null argument is ignored and no list is created, so adding only nulls leaves
                // the property returning null.
                if (i_headerFooterControlInformation != null)
                {
                    // The list is created together with its first item, so through this method it
                    // is never empty once it exists.
                    if (_headerFooterControlInformationList == null)
                    {
                        _headerFooterControlInformationList = new List<CDtIwdHeaderFooterControlInformation>();
                    }

                    // Duplicates are not checked: adding the same object twice stores it twice.
                    // The order of calls is the order that Equals compares.
                    _headerFooterControlInformationList.Add(i_headerFooterControlInformation);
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
        /// <returns>CDtIwdBookInformationを複製した値</returns>
        public override CDtIwdInformationBase Clone()
        {
            CDtIwdBookInformation rt_result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // base.Clone creates an object of this instance's runtime type and copies the
                // attribute lists, so the cast holds for this class and any subclass. The new
                // object's own list is still null at this point.
                rt_result = (CDtIwdBookInformation)base.Clone();
                // Gives the clone its own List, so later adds to either object leave the other
                // unchanged. The control entries inside it are the same objects, not copies.
                rt_result.refereneHeaderFooterControlInformationList(this._headerFooterControlInformationList);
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

                // Null or any other type becomes null through 'as'. The typed overload then
                // returns false, because the base comparison fails on null.
                CDtIwdBookInformation targetObject = i_object as CDtIwdBookInformation;

                // The argument's static type makes this call bind to
                // Equals(CDtIwdBookInformation), not back to this override.
                rt_result = Equals(targetObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rt_result);
            }

            return rt_result;
        }

        /// <summary>
        /// 帳票図面情報の比較
        /// </summary>
        /// <param name="i_bookInformation">図面情報</param>
        /// <returns>帳票図面情報が同じかの比較結果</returns>
        public bool Equals(CDtIwdBookInformation i_bookInformation)
        {
            bool rt_result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_bookInformation);

                // Binds to the base's typed Equals, which checks only the two attribute lists. The
                // list check below runs only if that check passed.
                rt_result = base.Equals(i_bookInformation);

                if (rt_result && (i_bookInformation != null))
                {
                    if (_headerFooterControlInformationList != null)
                    {
                        // SequenceEqual checks count and order, calling each element's overridden
                        // Equals, so it recurses into the control entries' own lists. For example,
                        // [a, b] against [a, b] passes, but [a, b] against [b, a] fails.
                        rt_result = (i_bookInformation.HeaderFooterControlInformationList != null) && this._headerFooterControlInformationList.SequenceEqual(i_bookInformation.HeaderFooterControlInformationList);
                    }
                    else
                    {
                        // Two null lists count as equal. A null list against any list fails.
                        rt_result = (i_bookInformation.HeaderFooterControlInformationList == null);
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
            // The hash comes from the base, which returns object's hash and does not use the list
            // that Equals compares.
            return base.GetHashCode();
        }

        /// <summary>
        /// TypeをStringで表示
        /// </summary>
        /// <returns>string型</returns>
        /// <remarks>オブジェクトのToStringをオーバーライド</remarks>
        public override string ToString()
        {
            // string.Format shows the wrapper's type name rather than its items, and shows nothing
            // when the list is null.
            return string.Format(CultureInfo.CurrentCulture, "HeaderFooterControlInformationList : {0}, Base : {1}", HeaderFooterControlInformationList, base.ToString());
        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// ヘッダーフッター制御情報リストの複製
        /// </summary>
        /// <param name="i_headerFooterControlInformationList">ヘッダーフッター制御情報リスト</param>
        private void refereneHeaderFooterControlInformationList(IList<CDtIwdHeaderFooterControlInformation> i_headerFooterControlInformationList)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_headerFooterControlInformationList);

                // Builds a new List instead of keeping the argument, which is the source's private
                // field. Sharing it would let adds on one object change the other.
                if (i_headerFooterControlInformationList != null)
                {
                    this._headerFooterControlInformationList = new List<CDtIwdHeaderFooterControlInformation>();
                    foreach (CDtIwdHeaderFooterControlInformation controlInformation in i_headerFooterControlInformationList)
                    {
                        // Elements are added by reference, so the clone and its source share the
                        // control entry objects.
                        this._headerFooterControlInformationList.Add(controlInformation);
                    }
                }
                else
                {
                    // A null source leaves the clone in the "no entries" state.
                    this._headerFooterControlInformationList = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion
    }
}
