using System;
using System.Data.Common;
using System.Text;
using Selnevel.elroVo.DMS.DBManager.DAO;

namespace Selnevel.elroVo.DMS.DBManager.DAO.Fax {
	/// <summary>
	/// Query for the page counts of the database
	/// </summary>
	public class CDtDbLength : CDtDaoCommandQuery<CDtDbLength.OutParam> {

		/// <summary>
		/// Pragma statements
		/// </summary>
		private static readonly string COMMAND =
			new StringBuilder()
				.Append("PRAGMA page_count;")
				.Append("PRAGMA freelist_count;")
				.ToString();

		/// <summary>
		/// Constructor
		/// </summary>
		public CDtDbLength()
			: base(false) {
		}

		/// <summary>
		/// CommandText
		/// </summary>
		public override string CommandText {
			get { return COMMAND; }
		}

		/// <summary>
		/// Page count results
		/// </summary>
		public class OutParam {

            /// <summary>
            /// total pages
            /// </summary>
            public long TotalPages { get; set; }

            /// <summary>
            /// free pages
            /// </summary>
            public long FreeListPages { get; set; }
		}

		/// <summary>
		/// Read result of query.
		/// </summary>
		/// <param name="r">db reader</param>
		/// <returns>output parameters</returns>
		protected override OutParam Read(DbDataReader r) {
			if (r == null) {
				throw new ArgumentNullException("r");
			}

            OutParam oParm = new OutParam();
            int index = 0;
            while (r.Read()) {
                if (index == 0) {
                    // The value is read as a double and cast to long. NextResult then moves to the
                    // freelist_count set, whose row the next Read returns.
                    oParm.TotalPages = (long)r.GetDouble(0);
                    r.NextResult();
                    index++;
                }
                else if (index == 1) {
                    oParm.FreeListPages = (long)r.GetDouble(0);
                }
            }

			return oParm;
		}
	}
}
