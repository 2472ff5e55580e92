/*
 * Pairs a setting value with an Attribute object in one holder. Both are auto-properties with
 * internal accessors, so they can only be filled from within the same assembly, and ToString lists
 * them after the parent's text.
 */
using System;
using System.Globalization;
using System.Text;

namespace Selnevel.elroVo.Editor.Binder.Editor.Behavior
{
    /// <summary>
    /// 印刷設定ビヘイビア用パラメータ
    /// </summary>
    class CDtPrintSettingsBehaviorParameter
    {
        #region 定数
        #endregion

        #region メンバ変数
        #endregion

        #region プロパティ

        /// <summary>
        /// 設定値
        /// </summary>
        internal object Value
        {
            get;
            set;
        }

        /// <summary>
        /// ツリーから特定の設定ノードを探すのに使われる
        /// </summary>
        internal object Attribute
        {
            get;
            set;
        }
        #endregion

        #region コンストラクタ
        #endregion

        #region メソッド

        /// <summary>
        /// オブジェクトの文字列表現を返す
        /// </summary>
        /// <returns>オブジェクトの文字列表現</returns>
        public override string ToString()
        {
            string ret = string.Empty;

            try
            {
                StringBuilder strBuilder = new StringBuilder();

                //親の情報を出力
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, "Base: {0}", base.ToString());

                // A null argument formats as empty text, so an unset Value or Attribute leaves
                // just its label.
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " Value: {0}", Value);
                strBuilder.AppendFormat(CultureInfo.CurrentCulture, " Attribute: {0}", Attribute);

                ret = strBuilder.ToString();
            }
            catch (Exception)
            {
                ret = string.Empty;
                throw;
            }

            return ret;
        }
        #endregion
    }
}
