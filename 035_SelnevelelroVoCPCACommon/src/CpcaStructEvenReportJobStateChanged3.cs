/*
 * Body of a job-state-changed event report, made of ten CPCA members kept under name constants for
 * the CpcaStructure base. The members run from job class and job number, through component, state,
 * reason and status codes, to a client job id and an extended attribute list. Scalar members are
 * exposed as plain numbers, while the nested client job id and extended list are handed out as
 * objects. ToDictionary and Add work only on the extended list and leave the fixed members
 * untouched.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.CPCA.Common.Attribute;
using Selnevel.elroVo.CPCA.Common.Data;

namespace Selnevel.elroVo.CPCA.Common
{
    /// <summary>
    /// データクラス名：
    ///     <see cref="CpcaStructEvenReportJobStateChanged3"/>
    /// </summary>
    /// <remarks>
    /// 【CPCA規約ver.4.0対応】
    /// </remarks>
    public class CpcaStructEvenReportJobStateChanged3 : CpcaStructure
    {
        public const string CLASS = "Class";
    	public const string JOB = "Job";
        public const string COMP_CLASS = "CompClass";
        public const string COMPONENT = "Component";
        public const string STATE = "State";
        public const string REASON = "Reason";
        public const string STATUS_CODE_LIST = "StatusCodeList";
        public const string HINT_PRIORITY_CODE = "HintPriorityCode";
        public const string CLIENT_JOB_ID = "ClientJobId";
        public const string EXTENDED = "Extended";

        #region プライベートメンバ変数

        /// <summary>
        /// Ten names, matched by position to the ten objects in m_objects; shared by all instances.
        /// </summary>
        private static readonly string[] m_names = new string[] {
            CLASS, JOB, COMP_CLASS, COMPONENT, STATE, REASON, STATUS_CODE_LIST, HINT_PRIORITY_CODE, CLIENT_JOB_ID, EXTENDED,
        };

        /// <summary>
        /// Per-instance members. StatusCodeList is a CpcaList8 built to hold CpcaUnsignedLong
        /// items, the type the StatusCodeList property casts each element to.
        /// </summary>
        private CpcaObject[] m_objects = new CpcaObject[] {
            new CpcaUnsignedShort(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedShort(),
            new CpcaUnsignedLong(),
            new CpcaUnsignedByte(),
            new CpcaUnsignedByte(),
            new CpcaList8(typeof(CpcaUnsignedLong)),
            new CpcaUnsignedLong(),
            new CpcaStructClientJobId(),
            new CpcaStructAttributeInformationList16(),
        };

        #endregion プライベートメンバ変数

        #region 公開メソッド

        /// <summary>
        /// このステータス変更イベントが保持している属性を辞書形式に変換する。
        /// </summary>
        /// <returns>このステータス変更イベントが保持している属性から構成される辞書</returns>
        public IDictionary<ushort, CpcaAttribute> ToDictionary(IDictionary<ushort, Type> i_map)
        {
            // i_map goes through unchanged; the result comes from the Extended list alone, so it
            // reflects only what that list holds.
            return Extended.ToDictionary(i_map);
        }

        /// <summary>
        /// このステータス変更イベントが保持する、固有属性情報の末尾に属性を追加する。
        /// </summary>
        /// <param name="i_attribute">固有属性情報の末尾に追加する属性</param>
        public void Add(CpcaAttribute i_attribute)
        {
            // Appends to the end of the Extended list; the fixed members are not affected.
            Extended.Add(i_attribute);
        }
        
        #endregion 公開メソッド

        #region 公開プロパティ

        public ushort Class
        {
            // The as cast gives null if the entry is not a CpcaUnsignedShort, and .Value then
            // throws NullReferenceException; the same holds for every accessor below.
            get { return (this[CLASS] as CpcaUnsignedShort).Value; }
            set { (this[CLASS] as CpcaUnsignedShort).Value = value; }
        }

        public uint Job
        {
    	    get { return (this[JOB] as CpcaUnsignedLong).Value; }
    	    set { (this[JOB] as CpcaUnsignedLong).Value = value; }
        }

        public ushort CompClass
        {
            get { return (this[COMP_CLASS] as CpcaUnsignedShort).Value; }
            set { (this[COMP_CLASS] as CpcaUnsignedShort).Value = value; }
        }

        public uint Component
        {
            get { return (this[COMPONENT] as CpcaUnsignedLong).Value; }
            set { (this[COMPONENT] as CpcaUnsignedLong).Value = value; }
        }

        public byte State
        {
            get { return (this[STATE] as CpcaUnsignedByte).Value; }
            set { (this[STATE] as CpcaUnsignedByte).Value = value; }
        }

        public byte Reason
        {
            get { return (this[REASON] as CpcaUnsignedByte).Value; }
            set { (this[REASON] as CpcaUnsignedByte).Value = value; }
        }

        public List<uint> StatusCodeList
        {
            // Builds a new List<uint> on each call by casting every element to CpcaUnsignedLong,
            // so changing the returned list does not change the stored codes. There is no setter.
            get { return (this[STATUS_CODE_LIST] as CpcaList8).Value.ConvertAll<uint>(delegate(CpcaObject x) { return (x as CpcaUnsignedLong).Value; }); }
        }

        public uint HintPriorityCode
        {
            get { return (this[HINT_PRIORITY_CODE] as CpcaUnsignedLong).Value; }
            set { (this[HINT_PRIORITY_CODE] as CpcaUnsignedLong).Value = value; }
        }

        public CpcaStructClientJobId ClientJobId
        {
            // Returns the nested structure itself; the setter places a new object under
            // CLIENT_JOB_ID through the base indexer.
            get { return this[CLIENT_JOB_ID] as CpcaStructClientJobId; }
            set { this[CLIENT_JOB_ID] = value; }
        }

        public CpcaStructAttributeInformationList16 Extended
        {
            // No setter; entries are added in place, as Add does.
            get { return this[EXTENDED] as CpcaStructAttributeInformationList16; }
        }

        #endregion 公開プロパティ

        #region 非公開プロパティ

        protected override IList<string> Names
        {
            get { return m_names; }
        }

        protected override IList<CpcaObject> Objects
        {
            get { return m_objects; }
        }

        #endregion 非公開プロパティ
    }
}
