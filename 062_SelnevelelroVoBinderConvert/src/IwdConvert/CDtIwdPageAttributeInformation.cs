using System;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
	/// <summary>
	/// PageAttributeInformation to the class.
	/// </summary>
	internal class CDtIwdPageAttributeInformation : CDtIwdInformationBase
	{
		//Page number.
		public int _pageNumber;

		/// <summary>
		/// Page number.
		/// </summary>
		public int PageNumber
		{
			get
			{
				return _pageNumber;
			}
		}

		/// <summary>
		/// Construct the parent constructor class.
		/// </summary>
		public CDtIwdPageAttributeInformation() : base()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);

				// Zero is the value until SetPageNumber is called.
				_pageNumber = 0;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets the passed page number.
		/// </summary>
		/// <param name="i_pageNumber">Page number.</param>
		public void SetPageNumber(int i_pageNumber)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_pageNumber);

				// Any int is accepted, including zero and negatives. No range check is made, and
				// the number can be replaced at any time.
				_pageNumber = i_pageNumber;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Clone the information.
		/// </summary>
		/// <returns>Cloned information.</returns>
		public override CDtIwdInformationBase Clone()
		{
			CDtIwdPageAttributeInformation returnValue = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);

				// The cast requires base.Clone to return this runtime type; otherwise
				// InvalidCastException is thrown.
				returnValue = (CDtIwdPageAttributeInformation)base.Clone();

				returnValue._pageNumber = _pageNumber;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnValue);
			}

			return returnValue;
		}

		/// <summary>
		/// Compares another object with this instance.
		/// </summary>
		/// <param name="i_object">Object for comparison.</param>
		/// <returns>True if the object is same; false otherwise.</returns>
		public override bool Equals(object i_object)
		{
			bool returnValue = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_object);

				// "as" gives null both for null and for other types. The typed overload then
				// returns the base result for null.
				CDtIwdPageAttributeInformation pageAttributeInformation = i_object as CDtIwdPageAttributeInformation;

				returnValue = this.Equals(pageAttributeInformation);
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnValue);
			}

			return returnValue;
		}

		/// <summary>
		/// Compares another object with this instance.
		/// </summary>
		/// <param name="i_pageAttributeInformation">Object for comparison.</param>
		/// <returns>True if the object is same; false otherwise.</returns>
		public Boolean Equals(CDtIwdPageAttributeInformation i_pageAttributeInformation)
		{
			bool returnValue = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_pageAttributeInformation);

				// Base state is compared first, and the page number only while that still holds.
				// With a null argument the base result stands.
				returnValue = base.Equals(i_pageAttributeInformation);

				if (true == returnValue)
				{
					if (null != i_pageAttributeInformation)
					{
						returnValue = (_pageNumber == i_pageAttributeInformation.PageNumber);
					}
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnValue);
			}

			return returnValue;
		}
		
		/// <summary>
		/// Returns the hash code.
		/// </summary>
		/// <returns>Hash code.</returns>
		public override int GetHashCode()
		{
			// The page number is left out of the hash, so pages that differ only in number share a
			// hash code while Equals still separates them.
			return base.GetHashCode();
		}
	
		/// <summary>
		/// Gets the string that expresses this instance.
		/// </summary>
		/// <returns>String that expresses this instance.</returns>
		public override String ToString()
		{
			// The page number is formatted with the current culture.
			return String.Format(System.Globalization.CultureInfo.CurrentCulture, "PageNumber : {0}, Base : {1}", PageNumber, base.ToString());
		}
	}
}
