/*
 * Supplies the shared part of every node in the header/footer tree: a list of known and a list of
 * unknown attributes, plus cloning, comparison and formatting that derived classes extend. Each
 * list is null until its Add method receives a non-null item, and is exposed only as a read-only
 * wrapper. Clone creates a new object of the runtime type through Activator, so each derived Clone
 * calls it first and then copies its own fields onto the result. The typed Equals compares both
 * lists in order and is the first check run by every derived Equals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    /// <summary>
    /// デフォルト情報IwdBase
    /// </summary>
    internal class CDtIwdInformationBase
    {
        #region Member Variable

        /// <summary>
        /// 属性値情報
        /// </summary>
        protected List<CDtAttributeInformation> _informationList;
        /// <summary>
        /// 未知の属性値情報
        /// </summary>
        protected List<CDtUnknownAttributeInformation> _unknownInformationList;

        #endregion

        #region Property

        /// <summary>
        /// 属性値情報のリストプロパティ
        /// </summary>
        public IList<CDtAttributeInformation> InformationList
        {
            // Null until AddInformation has stored an item; otherwise a live read-only view of the
            // list.
            get
            {
                IList<CDtAttributeInformation> rt_result = null;

                if (_informationList != null)
                {
                    rt_result = _informationList.AsReadOnly();
                }

                return rt_result;
            }
        }

        /// <summary>
        /// 未知の属性値情報のリストプロパティ
        /// </summary>
        public IList<CDtUnknownAttributeInformation> UnknownInformationList
        {
            // Null until AddUnknownInformation has stored an item; otherwise a live read-only
            // view.
            get
            {
                IList<CDtUnknownAttributeInformation> rt_result = null;

                if (_unknownInformationList != null)
                {
                    rt_result = _unknownInformationList.AsReadOnly();
                }

                return rt_result;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwdInformationBase()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Both lists start null, so "no attributes" is null rather than an empty list.
                this._informationList = null;
                this._unknownInformationList = null;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// 属性値情報のリストに属性値情報を追加
        /// </summary>
        /// <param name="i_information">属性値情報</param>
        public void AddInformation(CDtAttributeInformation i_information)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_information);

                // Null items are ignored and do not create the list.
                if (i_information != null)
                {
                    if (_informationList == null)
                    {
                        _informationList = new List<CDtAttributeInformation>();
                    }

                    // Order of adding is kept and compared by Equals. Duplicates are stored again.
                    _informationList.Add(i_information);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 未知の属性値情報のリストに未知の属性値情報を追加
        /// </summary>
        /// <param name="i_unknownInformation">未知の属性値情報</param>
        public void AddUnknownInformation(CDtUnknownAttributeInformation i_unknownInformation)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_unknownInformation);

                // Same rule as AddInformation: null is ignored and the list is created only
                // together with its first item.
                if (i_unknownInformation != null)
                {
                    if (_unknownInformationList == null)
                    {
                        _unknownInformationList = new List<CDtUnknownAttributeInformation>();
                    }

                    _unknownInformationList.Add(i_unknownInformation);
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
        /// <returns>CDtIwdInformationBaseを複製した値</returns>
        public virtual CDtIwdInformationBase Clone()
        {
            CDtIwdInformationBase rt_result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Creates an instance of the runtime type, not of this base class, so a derived
                // Clone can cast the result to its own type. This requires a public parameterless
                // constructor, which runs and logs like any other construction.
                rt_result = (CDtIwdInformationBase)Activator.CreateInstance(GetType());

                // Both lists are copied into new Lists on the new object, so its lists are
                // independent while the attribute objects inside are shared.
                rt_result.referenceInformationList(this._informationList);
                rt_result.referenceUnknownInformationList(this._unknownInformationList);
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

                // Any derived type passes this cast, and null or unrelated types become null,
                // which the typed overload answers with false.
                CDtIwdInformationBase targetObject = i_object as CDtIwdInformationBase;

                // The argument's static type makes this call bind to the typed overload rather
                // than recurse into this override.
                rt_result = Equals(targetObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rt_result);
            }

            return rt_result;
        }

        /// <summary>
        /// デフォルト情報IwdBaseの比較
        /// </summary>
        /// <param name="i_iwdInformationBase">CDtIwdInformationBase</param>
        /// <returns>デフォルト情報IwdBaseが同じかの比較結果</returns>
        public bool Equals(CDtIwdInformationBase i_iwdInformationBase)
        {
            bool rt_result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_iwdInformationBase);

                // A null argument keeps the result false, and the second block is skipped too.
                if (i_iwdInformationBase != null)
                {
                    if (_informationList != null)
                    {
                        // SequenceEqual requires the same count and order under the elements'
                        // default equality. For example, [a, b] against [a, b] is true, while [a]
                        // against [a, b] is false.
                        rt_result = (i_iwdInformationBase.InformationList != null) && this._informationList.SequenceEqual(i_iwdInformationBase.InformationList);
                    }
                    else if (i_iwdInformationBase.InformationList == null)
                    {
                        // Two null lists match. This list null against a non-null list leaves the
                        // result false.
                        rt_result = true;
                    }
                }

                // The unknown attributes are compared only once the known ones matched. For
                // example, known lists [a] and [a] but unknown lists null and [u] end false.
                if (rt_result && (i_iwdInformationBase != null))
                {
                    if (_unknownInformationList != null)
                    {
                        // The same ordered, count-sensitive comparison, applied to the unknown
                        // attributes.
                        rt_result = (i_iwdInformationBase.UnknownInformationList != null) && this._unknownInformationList.SequenceEqual(i_iwdInformationBase.UnknownInformationList);
                    }
                    else
                    {
                        // Null matches only null.
                        rt_result = (i_iwdInformationBase.UnknownInformationList == null);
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
            // Returns object's hash, which does not use the lists compared by Equals; every
            // derived class returns this value too.
            return base.GetHashCode();
        }

        /// <summary>
        /// TypeをStringで表示
        /// </summary>
        /// <returns>string型</returns>
        /// <remarks>オブジェクトのToStringをオーバーライド</remarks>
        public override string ToString()
        {
            // string.Format writes each list as its wrapper type name, or nothing when it is null.
            return string.Format(CultureInfo.CurrentCulture, "InformationList : {0}, UnknownInformationList : {1}", InformationList, UnknownInformationList);
        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// 属性値情報のリストを複製
        /// </summary>
        /// <param name="i_informationList">属性値情報のリスト</param>
        private void referenceInformationList(IList<CDtAttributeInformation> i_informationList)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_informationList);

                if (i_informationList != null)
                {
                    // A fresh List is built so the clone never holds the source's private field.
                    this._informationList = new List<CDtAttributeInformation>();
                    foreach (CDtAttributeInformation information in i_informationList)
                    {
                        // The attribute objects are added by reference and shared with the source.
                        this._informationList.Add(information);
                    }
                }
                else
                {
                    // A null source gives the clone the same "no attributes" state.
                    this._informationList = null;
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 未知の属性値情報のリストを複製
        /// </summary>
        /// <param name="i_unknownInformationList">未知の属性値情報のリスト</param>
        private void referenceUnknownInformationList(IList<CDtUnknownAttributeInformation> i_unknownInformationList)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_unknownInformationList);

                if (i_unknownInformationList != null)
                {
                    // Same approach for unknown attributes: the clone gets a new List of the same
                    // objects.
                    this._unknownInformationList = new List<CDtUnknownAttributeInformation>();
                    foreach (CDtUnknownAttributeInformation information in i_unknownInformationList)
                    {
                        this._unknownInformationList.Add(information);
                    }
                }
                else
                {
                    // Keeps null when the source had no unknown attributes.
                    this._unknownInformationList = null;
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
