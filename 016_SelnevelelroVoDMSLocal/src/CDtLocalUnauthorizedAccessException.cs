using System;
using Selnevel.elroVo.DMS.Exception;
namespace Selnevel.elroVo.DMS.Local
{
	/// <summary>
	/// Except for processing.
	/// It's mean that it doesn't process an up state, but it
	/// clue process.
	/// </summary>
	/// <exception cref="UnauthorizedAccessException">It's standard error of .NETFramework.It's valid only a special case. U don't use it...</exception>
	/// <remarks>authentication error..0206</remarks>
	[Serializable]
	internal class CDtLocalUnauthorizedAccessException : CDtUnauthorizedAccessException
	{
		/// <summary>
		/// 一度の処理件数.
		/// </summary>
		internal int m_itemCount = -1;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="i_message">i_message.</param>
		/// <param name="i_exception">i_exception.</param>
		/// <remarks>This construcor is used only inner .
		/// ワーニング抑止用</remarks>
		private CDtLocalUnauthorizedAccessException(string i_message, System.Exception i_exception)
			: base(i_message, i_exception)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="i_message">i_message.</param>
		/// <param name="i_exception">i_exception.</param>
		/// <param name="i_moduleId">i_moduleId.</param>
		/// <param name="i_errorCode">i_errorCode.</param>
		public CDtLocalUnauthorizedAccessException(
			string i_message,
			System.Exception i_exception,
			string i_moduleId,
			int i_errorCode)
			: base(i_message, i_exception, i_moduleId, i_errorCode)
		{
		}

		/// <summary>
		/// Gets or sets ItemCount.
		/// </summary>
		/// <value>The item count.</value>
		internal int ItemCount {
			get { return m_itemCount; }
			set { m_itemCount = value; }
		}

		/// <summary>
		/// Create a new CDtLocalUnauthorizedAccessException instance.
		/// </summary>
		/// <param name="i_message">i_message.</param>
		/// <param name="i_exception">i_exception.</param>
		/// <param name="i_itemCount">i_itemCount.</param>
		/// <returns>CDtLocalUnauthorizedAccessException instance.</returns>
		public static CDtLocalUnauthorizedAccessException NewInstance(
			string i_message,
			System.Exception i_exception,
			int i_itemCount)
		{
			CDtApiIdAttribute i_attr = getAttribute();
			// Without the API attribute there is no module id or error code, so the shorter
			// constructor is used. The error id "100" is applied either way.
			if (i_attr == null) {
				// ItemCount is set after construction. Left unset it stays -1.
				return new CDtLocalUnauthorizedAccessException(
					createErrorIdString(i_message, "100"), i_exception) { ItemCount = i_itemCount };
			}
			return new CDtLocalUnauthorizedAccessException(createErrorIdString(i_message, "100"),
				i_exception,
				i_attr.ModuleId, getErrorCode(i_attr.ApiNumber, "100")) { ItemCount = i_itemCount };
		}
	}
}
