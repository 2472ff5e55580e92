/*
 * Exception for a duplicate local item. Factory methods build the message and attach an error code
 * formed from the current API number and "080". Its Path is reported in location form.
 */
using System;
using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;

namespace Selnevel.elroVo.DMS.SMB
{
	/// <summary>
	/// The exception that is thrown when a duplicated is occured.
	//	重複検知エラー
	/// </summary>
	[Serializable]
	public class CDtLocalDuplicatedException : CDtDuplicatedException
	{
		private CDtLocalDuplicatedException(string i_message, System.Exception i_exception)
			: base(i_message, i_exception)
		{ }
		
		/// <summary>
		/// factory method.
		/// </summary>
		public static CDtDuplicatedException NewInstance(string i_message, string i_path, System.Exception i_exception)
		{
			var message = CDtDuplicatedException.createDuplicatedExceptionMessage( i_message, i_path );
			var attr = CDtDMSException.getAttribute();
			var e = new CDtLocalDuplicatedException(message, i_exception);
			// _returnCode combines the API number from getAttribute with the "080" suffix; attr is
			// dereferenced without a null check.
			e._returnCode = CDtDMSException.getErrorCode(attr.ApiNumber, "080");
			return e;
		}
		/// <summary>
		/// factory method.
		/// </summary>
		public static CDtDuplicatedException NewInstance( string i_message, string i_path )
		{
			var message = CDtDuplicatedException.createDuplicatedExceptionMessage( i_message, i_path );
			var attr = CDtDMSException.getAttribute();
			var e = new CDtLocalDuplicatedException(message, null);
			e._returnCode = CDtDMSException.getErrorCode(attr.ApiNumber, "080");
			return e;
		}

		/// <summary>
		/// Non-empty base paths are converted by PathFullNameToLocation; null or empty ones are
		/// returned unchanged.
		/// </summary>
		public override string Path
		{
			get
			{
				var p = base.Path;
				if (!string.IsNullOrEmpty(p))
				{
					p = CDtCommonItemOperation.PathFullNameToLocation(p);
				}
				return p;
			}
		}
	}
}
