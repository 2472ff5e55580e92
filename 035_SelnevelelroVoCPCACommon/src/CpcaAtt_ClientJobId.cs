/*
 * Defines attribute 280, whose value is one CpcaStructClientJobId holding an application id and a
 * job-info byte block. The abstract base owns that structure and returns the structure itself as
 * Data. Its properties reach through AppId on each access, so reads and writes land on the stored
 * members.
 */
using System;
using Selnevel.elroVo.CPCA.Common.Structure;


namespace Selnevel.elroVo.CPCA.Common
{
    public class CpcaAtt00280_ClientJobId : CpcaAbsAttClientJobId
    {
        public const ushort ID = 280;

        public override ushort AttributeId
        {
            get { return ID; }
        }
    }


    public abstract class CpcaAbsAttClientJobId : Attribute.CpcaAttribute
    {
        private CpcaStructClientJobId m_data = new CpcaStructClientJobId();
        protected CpcaAbsAttClientJobId()
        {}

        public override CpcaObject Data
        {
            get	{ return m_data; }
        }

        public CpcaStructUuid ApplicationId
        {
            get	{ return m_data.AppId; }
            set { m_data.AppId = value; }
        }

        /// <summary>
        /// Data1 to Data4 each fetch AppId again on every access, so after ApplicationId is
        /// replaced they act on the new object.
        /// </summary>
        public UInt32 Data1
        {
            get	{ return m_data.AppId.Data1; }
            set { m_data.AppId.Data1 = value; }
        }

        public UInt16 Data2
        {
            get	{ return m_data.AppId.Data2; }
            set { m_data.AppId.Data2 = value; }
        }

        public UInt16 Data3
        {
            get	{ return m_data.AppId.Data3; }
            set { m_data.AppId.Data3 = value; }
        }

        /// <summary>
        /// Setting an array whose length differs from the stored one makes CpcaStructUuid throw
        /// ArgumentException.
        /// </summary>
        public byte[] Data4
        {
            get	{ return m_data.AppId.Data4; }
            set { m_data.AppId.Data4 = value; }
        }

        /// <summary>
        /// Assigning copies into the fixed 48-byte block and truncates or zero-pads; the given
        /// array itself is not kept.
        /// </summary>
        public byte[] JobInfo
        {
            get	{ return m_data.JobInfo; }
            set { m_data.JobInfo = value; }
        }
    }
}
