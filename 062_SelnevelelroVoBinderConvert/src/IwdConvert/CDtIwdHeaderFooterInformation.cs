/*
 * Forms the level between control entries and faces. Each header/footer entry keeps an ordered
 * list of CDtIwdHeaderFooterFaceInformation items and is itself collected by a
 * CDtIwdHeaderFooterControlInformation. The face list is null until the first non-null face is
 * added, and it is exposed only as a read-only wrapper. Clone takes the base's new instance of the
 * runtime type with copied attribute lists, then gives it a separate list holding the same face
 * objects. Equals first requires the base attribute lists to match, then compares the faces in
 * order, each face also comparing its side.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    /// <summary>
    /// ヘッダーフッター情報
    /// </summary>
    internal class CDtIwdHeaderFooterInformation : CDtIwdInformationBase
    {
        #region Member Variable

        /// <summary>
        /// ヘッダーフッター面情報リスト
        /// </summary>
        private List<CDtIwdHeaderFooterFaceInformation> _headerFooterFaceInformationList;

        #endregion

        #region Property

        /// <summary>
        /// ヘッダーフッター面情報リスト
        /// </summary>
        public IList<CDtIwdHeaderFooterFaceInformation> HeaderFooterFaceInformationList
        {
            // Returns null when no face has been added, so callers must test for null before
            // enumerating.
            get
            {
                IList<CDtIwdHeaderFooterFaceInformation> rt_result = null;

                if (_headerFooterFaceInformationList != null)
                {
                    rt_result = _headerFooterFaceInformationList.AsReadOnly();
                }

                return rt_result;
            }
        }

        #endregion

        #region Constractor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwdHeaderFooterInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // Null stands for "no faces" in Clone, Equals and ToString.
                this._headerFooterFaceInformationList = null;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// ヘッダーフッター面情報のリストにヘッダーフッター面情報を追加
        /// </summary>
        /// <param name="i_headerFooterFaceInformation">ヘッダーフッター面情報</param>
        public void AddHeaderFooterFaceInformation(CDtIwdHeaderFooterFaceInformation i_headerFooterFaceInformation)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_headerFooterFaceInformation);

                // A null face is skipped, and the list is not created for it.
                if (i_headerFooterFaceInformation != null)
                {
                    if (_headerFooterFaceInformationList == null)
                    {
                        _headerFooterFaceInformationList = new List<CDtIwdHeaderFooterFaceInformation>();
                    }

                    // Faces keep their insertion order, which Equals compares. The same face
                    // object may appear more than once.
                    _headerFooterFaceInformationList.Add(i_headerFooterFaceInformation);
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
        /// <returns>CDtIwdHeaderFooterInformationを複製した値</returns>
        public override CDtIwdInformationBase Clone()
        {
            CDtIwdHeaderFooterInformation rt_result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The base creates the instance through the parameterless constructor, so its face
                // list starts null.
                rt_result = (CDtIwdHeaderFooterInformation)base.Clone();
                // The copy receives its own List of the same face objects, so adding a face to one
                // object does not add it to the other.
                rt_result.referenceHeaderFooterFaceInformationList(this._headerFooterFaceInformationList);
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

                // Null and unrelated types become null, and the typed overload then returns false.
                CDtIwdHeaderFooterInformation targetObject = i_object as CDtIwdHeaderFooterInformation;

                rt_result = Equals(targetObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rt_result);
            }

            return rt_result;
        }

        /// <summary>
        /// デフォルト情報ヘッダーフッター情報の比較
        /// </summary>
        /// <param name="i_headerFooterInformation">ヘッダーフッター情報</param>
        /// <returns>デフォルト情報ヘッダーフッター情報が同じかの比較結果</returns>
        public bool Equals(CDtIwdHeaderFooterInformation i_headerFooterInformation)
        {
            bool rt_result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_headerFooterInformation);

                // Gives false for a null argument or for differing attribute lists, which skips
                // the face check.
                rt_result = base.Equals(i_headerFooterInformation);

                if (rt_result && (i_headerFooterInformation != null))
                {
                    if (_headerFooterFaceInformationList != null)
                    {
                        // Each face pair is compared by CDtIwdHeaderFooterFaceInformation.Equals,
                        // which checks its lists and its side. For example, [front] against [back]
                        // fails.
                        rt_result = (i_headerFooterInformation.HeaderFooterFaceInformationList != null) && this._headerFooterFaceInformationList.SequenceEqual(i_headerFooterInformation.HeaderFooterFaceInformationList);
                    }
                    else
                    {
                        // Matches only when the other side also has no face list.
                        rt_result = (i_headerFooterInformation.HeaderFooterFaceInformationList == null);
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
            // Taken from the base, so the faces play no part in the hash.
            return base.GetHashCode();
        }

        /// <summary>
        /// TypeをStringで表示
        /// </summary>
        /// <returns>string型</returns>
        /// <remarks>オブジェクトのToStringをオーバーライド</remarks>
        public override string ToString()
        {
            // The face list shows as its wrapper type name, or empty when null.
            return string.Format(CultureInfo.CurrentCulture, "HeaderFooterFaceInformationList : {0}, Base : {1}", HeaderFooterFaceInformationList, base.ToString());
        }

        #endregion

        #region PrivateMethod

        /// <summary>
        /// ヘッダーフッター面情報リストの複製
        /// </summary>
        /// <param name="i_headerFooterFaceInformationList">ヘッダーフッター面情報リスト</param>
        private void referenceHeaderFooterFaceInformationList(IList<CDtIwdHeaderFooterFaceInformation> i_headerFooterFaceInformationList)
        {
            try
            {
                CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_headerFooterFaceInformationList);

                if (i_headerFooterFaceInformationList != null)
                {
                    // A new List, so the clone does not share the source's private field.
                    this._headerFooterFaceInformationList = new List<CDtIwdHeaderFooterFaceInformation>();
                    foreach (CDtIwdHeaderFooterFaceInformation faceInformation in i_headerFooterFaceInformationList)
                    {
                        // Faces are shared by reference, not cloned; the side of a shared face is
                        // seen by both objects.
                        this._headerFooterFaceInformationList.Add(faceInformation);
                    }
                }
                else
                {
                    // Keeps the "no faces" state.
                    this._headerFooterFaceInformationList = null;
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
