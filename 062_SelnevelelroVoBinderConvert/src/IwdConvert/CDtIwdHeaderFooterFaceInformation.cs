/*
 * Forms the leaf of the header/footer tree. A face entry stores one side setting, None, Front or
 * Back, beside the attribute lists inherited from CDtIwdInformationBase, and is collected in the
 * list of a CDtIwdHeaderFooterInformation. The setting starts as None and changes only through
 * SetHeaderFooterFaceType. Clone copies the side after the base has created the instance and
 * copied the lists. Equals compares the side only once the base list checks pass.
 */
using System;
using System.Globalization;
using System.Reflection;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
    /// <summary>
    /// ヘッダーフッター面情報
    /// </summary>
    internal class CDtIwdHeaderFooterFaceInformation : CDtIwdInformationBase
    {
        #region Enum

        /// <summary>
        /// ヘッダーフッター面設定値
        /// </summary>
        public enum DtHeaderFooterFaceType
        {
            /// <summary>
            /// 不定
            /// </summary>
            None = 0,
            /// <summary>
            /// 表面
            /// </summary>
            Front = 1,
            /// <summary>
            /// 裏面
            /// </summary>
            Back = 2,
        }

        #endregion

        #region Member Variable

        /// <summary>
        /// ヘッダーフッター面
        /// </summary>
        private DtHeaderFooterFaceType _headerFooterFaceType;

        #endregion

        #region Property

        /// <summary>
        /// ヘッダーフッター面のプロパティ
        /// </summary>
        public DtHeaderFooterFaceType HeaderFooterFaceType
        {
            get
            {
                // Reads None until a side has been set.
                return this._headerFooterFaceType;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CDtIwdHeaderFooterFaceInformation()
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // None is 0, which is also the enum's default value.
                this._headerFooterFaceType = DtHeaderFooterFaceType.None;

            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// ヘッダーフッター面を設定
        /// </summary>
        /// <param name="i_faceType">ヘッダーフッター面</param>
        public void SetHeaderFooterFaceType(DtHeaderFooterFaceType i_faceType)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_faceType);

                // The value is stored without any check. An integer cast to the enum outside 0 to
                // 2 is kept as given.
                this._headerFooterFaceType = i_faceType;
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 複製
        /// </summary>
        /// <returns>CDtIwdHeaderFooterFaceInformationを複製した値</returns>
        public override CDtIwdInformationBase Clone()
        {
            CDtIwdHeaderFooterFaceInformation rt_result = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

                // The base constructs the new object through its constructor, which leaves the
                // side at None.
                rt_result = (CDtIwdHeaderFooterFaceInformation)base.Clone();

                // Without this copy every clone would read None and would fail Equals against a
                // source set to Front or Back.
                rt_result._headerFooterFaceType = this._headerFooterFaceType;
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

                // Null and other types become null, so the typed overload returns false.
                CDtIwdHeaderFooterFaceInformation targetObject = i_object as CDtIwdHeaderFooterFaceInformation;

                rt_result = Equals(targetObject);
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", rt_result);
            }

            return rt_result;
        }

        /// <summary>
        /// デフォルト情報ヘッダーフッター面情報の比較
        /// </summary>
        /// <param name="i_headerFooterFaceInformation">ヘッダーフッター面情報</param>
        /// <returns>デフォルト情報ヘッダーフッター面情報が同じかの比較結果</returns>
        public bool Equals(CDtIwdHeaderFooterFaceInformation i_headerFooterFaceInformation)
        {
            bool rt_result = false;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_headerFooterFaceInformation);

                // The base list checks run first; for a null argument they give false and the side
                // is never read.
                rt_result = base.Equals(i_headerFooterFaceInformation);

                if (rt_result && (i_headerFooterFaceInformation != null))
                {
                    // For example, both objects with equal lists and Front match, but Front
                    // against Back does not.
                    rt_result = (this._headerFooterFaceType == i_headerFooterFaceInformation.HeaderFooterFaceType);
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
            // The hash comes from the base and does not include the side.
            return base.GetHashCode();
        }

        /// <summary>
        /// TypeをStringで表示
        /// </summary>
        /// <returns>string型</returns>
        /// <remarks>オブジェクトのToStringをオーバーライド</remarks>
        public override string ToString()
        {
            // The side prints by its enum name, such as Front, or as a number for values outside
            // the named ones.
            return string.Format(CultureInfo.CurrentCulture, "HeaderFooterFaceType : {0}, Base : {1}", HeaderFooterFaceType, base.ToString());
        }

        #endregion
    }
}
