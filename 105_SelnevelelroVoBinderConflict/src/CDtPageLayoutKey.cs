using System;
using System.Text;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder.Conflict
{
	/// <summary>
	/// Key ordered by page layout first and paper orientation second; equality, hashing and
	/// comparison use only these two fields.
	/// </summary>
	internal class CDtPageLayoutKey : IComparable<CDtPageLayoutKey> {

		#region Private Property

		private const string LOG_CLASS_NAME = "CDtPageLayoutKey";
		#endregion

		#region Method

		/// <summary>
		/// Setters are private, so a key never changes after construction and its hash stays stable
		/// while it is held in a dictionary or sorted set.
		/// </summary>
		public DtPageLayout PageLayout
		{
			get;
			private set;
		}

		public DtPaperOrient PaperOrient {
			get;
			private set;
		}

		public CDtPageLayoutKey(DtPageLayout i_pageLayout, DtPaperOrient i_paperOrient)
		{
			// try/finally pairs the end trace with the start trace even if construction throws.
			try{
				CDtDefines.LOGGER.LogFunctionStart("CDtPageLayoutKey.CDtPageLayoutKey");

				this.PageLayout = i_pageLayout;
				this.PaperOrient = i_paperOrient;
			}finally{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPageLayoutKey.CDtPageLayoutKey");
			}
		}
		/// <summary>Indicates whether this instance and a specified value are equal.</summary>
		/// <param name="obj">Another page layout key.</param>
		/// <returns>true if parameter and this instance have the same value; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			CDtDefines.LOGGER.LogFunctionStart("CDtPageLayoutKey.Equals");
			// ret starts true so each following check runs only while the previous ones passed; a
			// null argument gives false.
			bool ret = true;
			try {
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPageLayoutKey.Equals", "Argument1 = {0}", obj);

				if (obj == null) {
					ret = false;
				} else {
					// For any object that is not a CDtPageLayoutKey, the as cast yields null and
					// the result becomes false.
					CDtPageLayoutKey data = obj as CDtPageLayoutKey;

					if (ret) {
						// The object cast makes this a reference null check, keeping the
						// overloaded == out of it so Equals and operator== do not call each other.
						ret = ((object)data != null) && (data.PageLayout == this.PageLayout);
					}
					if (ret) {
						// Reached only when data is non-null and the layouts matched.
						ret = (data.PaperOrient == this.PaperOrient);
					}
				}

			} finally {
				CDtDefines.LOGGER.LogFunctionEnd("CDtPageLayoutKey.Equals", "Return = {0}", ret);
			}
			return ret;
		}
		/// <summary>Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.</summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <returns>A signed number indicating the relative values of this instance and the value parameter.</returns>
		public int CompareTo(CDtPageLayoutKey other)
		{
			int ret = 0;
			try {
				// other is dereferenced below, so it must not be null.
				CDtDefines.LOGGER.LogFunctionStart("CDtPageLayoutKey.CompareTo", "Argument1 = {0}", other);

				// Enums compare by underlying value. Example: layouts with values 1 and 2 put (1,
				// any orientation) before (2, any orientation); orientation decides only when the
				// layouts are equal.
				if (this.PageLayout < other.PageLayout) {
					ret = -1;
				} else if (other.PageLayout < this.PageLayout) {
					ret = 1;
				} else {

					if (this.PaperOrient < other.PaperOrient) {
						ret = -1;
					} else if (other.PaperOrient < this.PaperOrient) {
						ret = 1;
					} else {
						ret = 0;
					}

				}

			} finally {
				CDtDefines.LOGGER.LogFunctionEnd("CDtPageLayoutKey.CompareTo", "Return = {0}", ret);
			}
			return ret;
		}
		/// <summary>Indicates whether this instance and a specified value are equal.</summary>
		/// <param name="i_param1">One page layout key.</param>
		/// <param name="i_param2">Another page layout key.</param>
		/// <returns>true if i_param1 and i_param2 have the same value; otherwise, false.</returns>
		public static bool operator==(CDtPageLayoutKey i_param1, CDtPageLayoutKey i_param2){
			bool ret = default(bool);
			try{
				CDtDefines.LOGGER.LogLocalFunctionStart("CDtPageLayoutKey.operator ==", "Argument1 = {0} : Argument2 = {1}", i_param1, i_param2);

				// The left operand is dereferenced and must not be null; a null right operand
				// gives false.
				ret = i_param1.Equals(i_param2);
			} finally{
				CDtDefines.LOGGER.LogFunctionStart("CDtPageLayoutKey.operator ==", "Return = {0}", ret);
			}
			return ret;
		}
		/// <summary>Returns a value indicating whether a CDtPageLayoutKey is not equal to another CDtPageLayoutKey.</summary>
		/// <param name="i_param1">One page layout key.</param>
		/// <param name="i_param2">Another page layout key.</param>
		/// <returns>true if i_param1 and i_param2 have different values; otherwise, false.</returns>
		public static bool operator!=(CDtPageLayoutKey i_param1, CDtPageLayoutKey i_param2){
			bool ret = default(bool);
			try{
				CDtDefines.LOGGER.LogFunctionStart("CDtPageLayoutKey.operator !=", "Argument1 = {0} : Argument2 = {1}", i_param1, i_param2);

				// Same null rule as ==: only the right operand may be null, which gives true.
				ret = !i_param1.Equals(i_param2);
			} finally{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPageLayoutKey.operator !=", "Return = {0}", ret);
			}
			return ret;
		}
		/// <summary>Indicates whether a specified CDtPageLayoutKey is less than another.</summary>
		/// <param name="i_param1">One page layout key.</param>
		/// <param name="i_param2">Another page layout key.</param>
		/// <returns>true if i_param1 is less than i_param2; otherwise, false.</returns>
		public static bool operator<(CDtPageLayoutKey i_param1, CDtPageLayoutKey i_param2){
			bool ret = default(bool);
			try{
				CDtDefines.LOGGER.LogFunctionStart("CDtPageLayoutKey.operator <", "Argument1 = {0} : Argument2 = {1}", i_param1, i_param2);

				// Delegates to CompareTo, so the operators agree with sort order and the left
				// operand must not be null.
				if (i_param1.CompareTo(i_param2) < 0) {
					ret = true;
				} else {
					ret = false;
				}

			} finally{
				CDtDefines.LOGGER.LogLocalFunctionEnd("CDtPageLayoutKey.operator <", "Return = {0}", ret);
			}
			return ret;
		}
		/// <summary>Indicates whether a specified CDtPageLayoutKey is greater than another.</summary>
		/// <param name="i_param1">One page layout key.</param>
		/// <param name="i_param2">Another page layout key.</param>
		/// <returns>true if i_param1 is greater than i_param2; otherwise, false.</returns>
		public static bool operator>(CDtPageLayoutKey i_param1, CDtPageLayoutKey i_param2){
			bool ret = default(bool);
			try{
				CDtDefines.LOGGER.LogFunctionStart("CDtPageLayoutKey.operator >", "Argument1 = {0} : Argument2 = {1}", i_param1, i_param2);
				if (0 < i_param1.CompareTo(i_param2)) {
					ret = true;
				} else {
					ret = false;
				}
			} finally{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPageLayoutKey.operator >", "Return = {0}", ret);
			}
			return ret;
		}
		/// <summary>Returns the hash value for this CDtPageLayoutKey.</summary>
		/// <returns>Hash value for the object.</returns>
		public override int GetHashCode()
		{
			int ret = 0;
			try{
				CDtDefines.LOGGER.LogFunctionStart("CDtPageLayoutKey.GetHashCode ");
				// Uses the same two fields Equals checks, so equal keys always get equal hashes.
				ret = this.PageLayout.GetHashCode() ^ this.PaperOrient.GetHashCode();
			} finally{
				CDtDefines.LOGGER.LogFunctionEnd("CDtPageLayoutKey.GetHashCode ", "Return = {0}", ret);
			}
			return ret;
		}
		/// <summary>Returns a string that represents this CDtPageLayoutKey.</summary>
		/// <returns>DtPageLayoutKey string value.</returns>
		public override string ToString()
		{
			string ret = string.Empty;
			try{
				StringBuilder strbld = new StringBuilder();
				// base is object, so this part is the full type name.
				strbld.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
				strbld.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PageLayout: {0}", this.PageLayout);
				strbld.AppendFormat(System.Globalization.CultureInfo.CurrentCulture, ", PaperOrient: {0}", this.PaperOrient);
				ret = strbld.ToString();
			} catch (Exception) {
				ret = string.Empty;
				throw;
			}
			return ret;
		}
		#endregion
	}
}
