/*
 * Holds the input for one rounding run: the target attribute, the attribute data that triggered
 * the change, and a read-only view of the change history. ToString joins these into a single
 * string, with one line for each history entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict.Command
{
    /// <summary>
    /// 有効な設定値の取得コマンドの引数データクラス
    /// </summary>
    internal class CDtRoundArguments
    {
        /// <summary>
        /// ターゲットとなる属性IDを取得/設定する。
        /// </summary>
        /// <value>ターゲットとなる属性ID</value>
        public DtAttribute TargetAttributeID
        {
            get;
            set;
        }

        /// <summary>
        /// 変更のトリガーとなる属性を取得/設定する。
        /// </summary>
        /// <value>トリガーとなる属性値</value>
        public CDtAttributeData TriggerAttributeData
        {
            get;
            set;
        }

        /// <summary>
        /// 変更の履歴を取得する。
        /// </summary>
        /// <value>変更履歴を取得する。</value>
        public IList<CDtBeforeAfterAttributeValue> ChangedAttributeHistory
        {
            get;
            // The history can be set only through RegistChangedAttributeHistory and stays null
            // until then.
            private set;
        }

        /// <summary>
        /// 初期化したデータを指定して、本クラスのインスタンスを初期化する。
        /// </summary>
        public CDtRoundArguments()
        {
        }

        #region 各パラメータを設定する
        /// <summary>
        /// 変更の履歴を設定する
        /// </summary>
        /// <param name="i_changedAttributeHistory">変更の履歴データ</param>
        public void RegistChangedAttributeHistory(List<CDtBeforeAfterAttributeValue> i_changedAttributeHistory)
        {
            try
            {
                // A null list is ignored, so a history registered earlier is kept.
                if (i_changedAttributeHistory != null)
                {
                    // AsReadOnly wraps the caller's list rather than copying it, so later changes
                    // to that list show through this property.
                    this.ChangedAttributeHistory = i_changedAttributeHistory.AsReadOnly();
                }
            }
            finally
            {
            }
        }
        #endregion

        #region 自クラスの情報を文字列で返す
        /// <summary>
        /// 自クラスの情報を文字列で返す
        /// </summary>
        /// <returns>自クラスの情報を返す</returns>
        public override string ToString()
        {
            string result = string.Empty;
            try
            {
                StringBuilder strb = new StringBuilder();
                // Each fragment starts with a comma and a space, so the result also begins with
                // them.
                strb.AppendFormat(CultureInfo.CurrentCulture, ", TargetAttributeID: {0}", this.TargetAttributeID);
                strb.AppendFormat(CultureInfo.CurrentCulture, ", TriggerAttributeData: {0}", this.TriggerAttributeData);

                // Each history entry goes on its own line. With no history registered, only the
                // first two fields appear.
                if (this.ChangedAttributeHistory != null)
                {
                    foreach (CDtBeforeAfterAttributeValue changedHistory in this.ChangedAttributeHistory)
                    {
                        strb.AppendFormat(CultureInfo.CurrentCulture, "{0}", Environment.NewLine);
                        strb.AppendFormat(CultureInfo.CurrentCulture, ", ChangedAttributeHistory: {0}", changedHistory);
                    }
                }

                result = strb.ToString();
            }
            catch (Exception)
            {
                // The exception is rethrown, so no partial string is ever returned.
                result = string.Empty;

                throw;
            }

            return result;
        }
        #endregion
    }
}
