using System;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
	/// <summary>
	/// ChapterInformation to the class.
	/// </summary>
	internal class CDtIwdChapterInformation : CDtIwdInformationBase
	{
		//Chapter number.
		private int _chapterNumber;

		/// <summary>
		/// Chapter number.
		/// </summary>
		public int ChapterNumber
		{
			get
			{
				return _chapterNumber;
			}
		}

		/// <summary>
		/// Construct the parent constructor class.
		/// </summary>
		public CDtIwdChapterInformation() : base()
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);

				// Zero is the value before SetChapterNumber is called.
				_chapterNumber = 0;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets the passed chapter number.	
		/// </summary>
		/// <param name="i_chapterNumber">Chapter number.</param>
		public void SetChapterNumber(int i_chapterNumber)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_chapterNumber);

				// Any int is accepted, including zero and negatives. No range or uniqueness check
				// is made, and the number can be set again at any time.
				_chapterNumber = i_chapterNumber;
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
			CDtIwdChapterInformation returnValue = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);

				// The cast requires base.Clone to return an object of this runtime type; otherwise
				// InvalidCastException is thrown.
				returnValue = (CDtIwdChapterInformation)base.Clone();

				returnValue._chapterNumber = this._chapterNumber;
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
				CDtIwdChapterInformation chapterInformation = i_object as CDtIwdChapterInformation;

				returnValue = this.Equals(chapterInformation);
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
		/// <param name="i_chapterInformation">Object for comparison.</param>
		/// <returns>True if the object is same; false otherwise.</returns>
		public Boolean Equals(CDtIwdChapterInformation i_chapterInformation)
		{
			bool returnValue = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_chapterInformation);

				// Base state is compared first, and the chapter number only while that still
				// holds. With a null argument the base result stands.
				returnValue = base.Equals(i_chapterInformation);

				if (true == returnValue)
				{
					if (null != i_chapterInformation)
					{
						returnValue = (_chapterNumber == i_chapterInformation.ChapterNumber);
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
			// The chapter number is left out of the hash, so chapters that differ only in number
			// share a hash code.
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets the string that expresses this instance.
		/// </summary>
		/// <returns>String that expresses this instance.</returns>
		public override String ToString()
		{
			return String.Format(System.Globalization.CultureInfo.CurrentCulture, "ChapterNumber : {0}, Base : {1}", ChapterNumber, base.ToString());
		}
	}
}
