/*
 * Event attribute 24 as a thin wrapper over one CpcaStructEventReportJobListChanged. Data returns
 * that structure, and every property, ToDictionary and Add forward to it, so writes through this
 * class and through Data change the same object. Further attributes pass on from the structure to
 * its Extended list.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// 属性番号 24 : ジョブ一覧が変化したことを告げるレポート
    /// 構成データ番号 00006 (<see cref="CpcaStructEventReportJobListChanged"/>)
    /// </summary>
    public class CpcaEvent00024_ReportJobListChanged : Attribute.CpcaAttribute
    {
        /// <summary>
        /// Created with the instance and never replaced here; it is both the Data object and the
        /// target of every forwarded call.
        /// </summary>
        private CpcaStructEventReportJobListChanged m_data = new CpcaStructEventReportJobListChanged();

        public const ushort ID = 24;

        #region 公開メソッド
        /// <summary>
        /// このステータス変更イベントが保持している属性を辞書形式に変換する。
        /// </summary>
        /// <returns>このステータス変更イベントが保持している属性から構成される辞書</returns>
        public IDictionary<ushort, Attribute.CpcaAttribute> ToDictionary(IDictionary<ushort, Type> i_map)
        {
            // i_map is passed through unchanged; the dictionary is built by the structure's
            // Extended list, so its contents depend only on that list.
            return m_data.ToDictionary(i_map);
        }

        /// <summary>
        /// このステータス変更イベントが保持する、固有属性情報の末尾に属性を追加する。
        /// </summary>
        /// <param name="i_attribute">固有属性情報の末尾に追加する属性</param>
        public void Add(Attribute.CpcaAttribute i_attribute)
        {
            // Ends up appending to the structure's Extended list.
            m_data.Add(i_attribute);
        }
        #endregion 公開メソッド

        #region 公開プロパティ
        public override ushort AttributeId
        {
            get { return ID; }
        }

        public override CpcaObject Data
        {
            get { return m_data; }
        }

        public ushort Class
        {
            get { return m_data.Class; }
            set { m_data.Class = value; }
        }

        public uint Job
        {
            get { return m_data.Job; }
            set { m_data.Job = value; }
        }

        public byte Reason
        {
            get { return m_data.Reason; }
            set { m_data.Reason = value; }
        }

        /// <summary>
        /// No setter: this is the structure's own list, so callers add to it in place, as Add does.
        /// </summary>
        public CpcaStructAttributeInformationList16 Extended
        {
            get { return m_data.Extended; }
        }
        #endregion 公開プロパティ
    }
}
