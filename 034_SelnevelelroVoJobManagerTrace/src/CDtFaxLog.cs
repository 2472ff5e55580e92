using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.JobManager.Trace
{
    /// <summary>
    /// Fax job log class for managed order
    /// </summary>
    class CDtFaxLog : CDtLogBase
    {
        /// <summary>
        /// Gets or sets the fax comm time.
        /// </summary>
        /// <value>
        /// The fax comm time.
        /// </value>
        public CDtLogFaxCommTime FaxCommTime { get; set; }

        /// <summary>
        /// Gets or sets the fax error pages.
        /// </summary>
        /// <value>
        /// The fax error pages.
        /// </value>
        public CDtFaxErrorPages FaxErrorPages { get; set; }

        /// <summary>
        /// Gets or sets the fax completed pages.
        /// </summary>
        /// <value>
        /// The fax completed pages.
        /// </value>
        public long FaxCompletedPages { get; set; }

        /// <summary>
        /// Gets or sets the fax normal dial data.
        /// </summary>
        /// <value>
        /// The fax normal dial data.
        /// </value>
        public CDtLogNormalDialData FaxNormalDialData { get; set; }

        /// <summary>
        /// Gets or sets the fax log billing codes.
        /// </summary>
        /// <value>
        /// The fax log billing codes.
        /// </value>
        public CDtFaxLogBillingCodes BillingCodes { get; set; }

        /// <summary>
        /// Gets or sets the fax protocol.
        /// </summary>
        /// <value>
        /// The fax protocol.
        /// </value>
        public long FaxProtocol { get; set; }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only the first billing code is written, and only when the list exists, is non-empty
            // and its first entry is not null; otherwise the field shows as empty brackets.
            string billcode = "";
            if (this.BillingCodes != null
               && this.BillingCodes.List != null
               && this.BillingCodes.List.Count > 0
               && this.BillingCodes.List[0] != null)
            {
                billcode = this.BillingCodes.List[0].Name;
            }

            string dialdata = "";
            if (this.FaxNormalDialData != null)
            {
                // A null FaxNormalDialData also covers the case where no dial entries were
                // present, because that converter then returns string.Empty, which the builder's
                // "as" cast turns into null.
                dialdata = this.FaxNormalDialData.DialData;
            }
      
            string commtime = "";
            if (this.FaxCommTime != null)
            {
                // The start time is formatted with the invariant culture but the duration with the
                // current one, e.g. a start time followed by "(00:01:30)". With an unknown start
                // time this shows the default DateTime and a zero duration.
                commtime = this.FaxCommTime.StartTime.ToString(CultureInfo.InvariantCulture) + "(" + this.FaxCommTime.Time.ToString() + ")";
            }

            string errorpages = "";
            if (this.FaxErrorPages != null
                && this.FaxErrorPages.List != null
                && this.FaxErrorPages.List.Count > 0)
            {
                // Each error entry is written as "page(code) ", e.g. pages 3 and 5 with codes 17
                // and 2 give "3(17) 5(2) ", with a trailing space.
                foreach (var data in this.FaxErrorPages.List)
                {
                    errorpages = errorpages + data.ErrorPage.ToString(CultureInfo.InvariantCulture) + "(" + data.ErrorCode.ToString(CultureInfo.InvariantCulture) + ") ";
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("0x");
            sb.Append(this.JobIdNumberOnClient.ToString("x8", CultureInfo.InvariantCulture));

            return string.Format(
                    CultureInfo.CurrentCulture,
                    "JobName=[{0}], BillingCode=[{1}], FaxNormalDialData=[{2}], FaxCommTime=[{3}], FaxCompletedPages=[{4}], FaxErrorPages=[{5}], FaxProtocol=[{6}], JobIDNumberOnClient=[{7}(0x{8})]",
                    this.JobName,
                    billcode,
                    dialdata,
                    commtime,
                    this.FaxCompletedPages.ToString(CultureInfo.InvariantCulture),
                    errorpages,
                    this.FaxProtocol.ToString(CultureInfo.InvariantCulture),
                    this.JobIdNumberOnClient.ToString(CultureInfo.InvariantCulture),
                    this.JobIdNumberOnClient.ToString("x8", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// BillingCode class
    /// </summary>
    class CDtLogBillingCode
    {
        /// <summary>
        /// Gets or sets the tier.
        /// </summary>
        /// <value>
        /// The tier.
        /// </value>
        public uint Tier { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        public uint Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }
    }

    /// <summary>
    /// FaxLogBillingCodes class
    /// </summary>
    class CDtFaxLogBillingCodes : CDtCpcaAttributeConverter
    {
        /// <summary>
        /// Gets or sets the list.
        /// </summary>
        /// <value>
        /// The list.
        /// </value>
        public IList<CDtLogBillingCode> List { get; set; }

        /// <summary>
        /// Returns this instance.
        /// </summary>
        /// <returns>this instance</returns>
        public override object Value()
        {
            var cpcaAtt = Attr<Selnevel.elroVo.CPCA.Common.CpcaAtt00305_BillingCode>(0x0131);
            // A new instance is returned instead of filling this one; the converter instance only
            // supplies attribute access.
            CDtFaxLogBillingCodes faxlogBillingCodes = new CDtFaxLogBillingCodes();
            faxlogBillingCodes.List = new System.Collections.Generic.List<CDtLogBillingCode>();
            // When the attribute holds no entries, the result is an empty list, not null, so
            // ToString's checks fall through to an empty billing code.
            for (int index = 0; index < cpcaAtt.Count; index++)
            {
                CDtLogBillingCode val = new CDtLogBillingCode();
                val.Tier = cpcaAtt[index].Tier;
                val.Id = cpcaAtt[index].Id;
                val.Name = cpcaAtt[index].Name;
                faxlogBillingCodes.List.Add(val);
            }

            return faxlogBillingCodes;
        }
    }
}
