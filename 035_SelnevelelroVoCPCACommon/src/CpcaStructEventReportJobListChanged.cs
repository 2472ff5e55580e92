/*
 * Body of the job-list-changed report for event attribute 24: a job class, a job number, a
 * one-byte reason and an extended attribute list. Each is a CPCA member object stored under a name
 * constant for the CpcaStructure base. The scalar properties convert to plain numbers.
 * ToDictionary and Add pass straight to the extended list, which holds any further attributes of
 * the report.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    ///  <see cref="CpcaStructEventReportJobListChanged"/> 
    /// 
    ///</summary>
    /// <remarks>
    /// 【CPCA規約ver.4.0対応】
    /// </remarks>
    public class CpcaStructEventReportJobListChanged : CpcaStructure
    {
        public const string CLASS = "Class";
        public const string JOB = "Job";
        public const string REASON = "Reason";
        public const string EXTENDED = "Extended";

        #region プライベートメンバ変数

        /// <summary>
        /// Four names, matched by position to the four objects in m_objects and shared by all
        /// instances.
        /// </summary>
        private static readonly string[] m_names = new string[] { CLASS, JOB, REASON, EXTENDED };

        /// <summary>
        /// Per-instance: Class is a CpcaUnsignedShort, Job a CpcaUnsignedLong, Reason a
        /// CpcaUnsignedByte and Extended a CpcaStructAttributeInformationList16.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] { 
            new CpcaUnsignedShort(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedByte(),
            new CpcaStructAttributeInformationList16(),
        };

        #endregion

        #region 公開メソッド
        /// <summary>
        /// このステータス変更イベントが保持している属性を辞書形式に変換する。
        /// </summary>
        /// <returns>このステータス変更イベントが保持している属性から構成される辞書</returns>
        public IDictionary<ushort, CpcaAttribute> ToDictionary(IDictionary<ushort, Type> i_map)
        {
            // The dictionary comes only from the Extended list; Class, Job and Reason are not
            // added to it here.
            return Extended.ToDictionary(i_map);
        }

        /// <summary>
        /// このステータス変更イベントが保持する、固有属性情報の末尾に属性を追加する。
        /// </summary>
        /// <param name="i_attribute">固有属性情報の末尾に追加する属性</param>
        public void Add(CpcaAttribute i_attribute)
        {
            Extended.Add(i_attribute);
        }
        #endregion

        #region プロパティ
        public ushort Class
        {
            // A wrong entry type makes the as cast give null and .Value throw
            // NullReferenceException; Job and Reason behave the same.
            get { return (this[CLASS] as CpcaUnsignedShort).Value; }
            set { (this[CLASS] as CpcaUnsignedShort).Value = value; }
        }

        public uint Job
        {
            get { return (this[JOB] as CpcaUnsignedLong).Value; }
            set { (this[JOB] as CpcaUnsignedLong).Value = value; }
        }

        public byte Reason
        {
            get { return (this[REASON] as CpcaUnsignedByte).Value; }
            set { (this[REASON] as CpcaUnsignedByte).Value = value; }
        }

        public CpcaStructAttributeInformationList16 Extended
        {
            // No setter; callers and Add change the list in place.
            get { return this[EXTENDED] as CpcaStructAttributeInformationList16; }
        }
        #endregion

        #region

        protected override IList<string> Names
        {
            get { return m_names; }
        }

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }

        #endregion
    }
}
