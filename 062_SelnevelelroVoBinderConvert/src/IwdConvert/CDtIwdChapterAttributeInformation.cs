/*
 * Holds one chapter number and two lists of page attribute entries, labelled logical pages and
 * logical page attributes, for a single chapter. The number defaults to zero and changes only
 * through SetChapterNumber; each list stays null until its Add method receives a first non-null
 * item. Clone copies the number and gives the copy new lists holding the same item references.
 * Equals checks the base class, then the chapter number, then each list pair for matching null
 * state and equal items in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
	/// <summary>
	/// ChapterAttributeInformation to the class.
	/// </summary>
	internal class CDtIwdChapterAttributeInformation : CDtIwdInformationBase
	{
		//Chapter number.
		private int _chapterNumber;

		//Logical pages information list.
		private List<CDtIwdPageAttributeInformation> _logPageInformationList;

		//Logical page attribute information list.
		private List<CDtIwdPageAttributeInformation> _logPageAttributeInformationList;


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
		/// Logical pages information list.
		/// </summary>
		public IList<CDtIwdPageAttributeInformation> LogPageInformationList
		{
			// Returns null when no logical page was added. Otherwise it returns a read-only
			// wrapper over the live list, so later adds are visible through a view taken earlier.
			get
			{
				IList<CDtIwdPageAttributeInformation> returnValue = null;

				if (null != _logPageInformationList)
				{
					returnValue = _logPageInformationList.AsReadOnly();
				}

				return returnValue;
			}
		}

		/// <summary>
		/// Logical page attribute information list.
		/// </summary>
		public IList<CDtIwdPageAttributeInformation> LogPageAttributeInformationList
		{
			// Same pattern as LogPageInformationList: null until the first non-null add, otherwise
			// a read-only wrapper that callers cannot modify.
			get
			{
				IList<CDtIwdPageAttributeInformation> returnValue = null;

				if (null != _logPageAttributeInformationList)
				{
					returnValue = _logPageAttributeInformationList.AsReadOnly();
				}

				return returnValue;
			}
		}

		/// <summary>
		/// Construct the parent constructor class.
		/// </summary>
		public CDtIwdChapterAttributeInformation() : base()
		{
			// The try/finally pairs every start log entry with an end entry even if the body
			// throws.
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);

				// Zero is the chapter number until SetChapterNumber is called. Neither this
				// constructor nor SetChapterNumber limits the range, so negative values are stored
				// as given.
				_chapterNumber = 0;
				
				_logPageInformationList = null;
				
				_logPageAttributeInformationList = null;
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

				// Overwrites any earlier value; for example, calling with 3 and then 5 leaves 5.
				_chapterNumber = i_chapterNumber;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets the passed logical page information.
		/// </summary>
		/// <param name="i_logPageInformation">Logical page information.</param>
		public void AddLogPageInformation(CDtIwdPageAttributeInformation i_logPageInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_logPageInformation);

				// A null item is dropped and does not create the list, so the list stays null
				// until a real item arrives.
				if (null != i_logPageInformation)
				{
					if (null == _logPageInformationList)
					{
						// The list is created on first use. For example, adding pages P1 then P2
						// gives [P1, P2] in call order, with duplicates kept.
						_logPageInformationList = new List<CDtIwdPageAttributeInformation>();
					}

					_logPageInformationList.Add(i_logPageInformation);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets the passed logical page attribute information.
		/// </summary>
		/// <param name="i_logPageAttributeInformation">Logical page attribute information.</param>
		public void AddLogPageAttributeInformation(CDtIwdPageAttributeInformation i_logPageAttributeInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_logPageAttributeInformation);

				// Same rule as AddLogPageInformation: null is ignored, the list is created lazily,
				// and items are appended in order.
				if (null != i_logPageAttributeInformation)
				{
					if (null == _logPageAttributeInformationList)
					{
						_logPageAttributeInformationList = new List<CDtIwdPageAttributeInformation>();
					}

					_logPageAttributeInformationList.Add(i_logPageAttributeInformation);
				}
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
			CDtIwdChapterAttributeInformation returnValue = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);

				// The cast requires base.Clone to return an instance of this class; any other
				// runtime type makes it throw InvalidCastException.
				returnValue = (CDtIwdChapterAttributeInformation)base.Clone();

				// The private field of another instance of the same class is reachable here, so
				// the number is copied directly without going through SetChapterNumber and its
				// logging.
				returnValue._chapterNumber = _chapterNumber;

				// The clone gets a fresh list holding the same page objects, so adding to either
				// list does not affect the other, but changes made to a shared page are seen by
				// both.
				returnValue.referenceLogPageInformationList(_logPageInformationList);

				returnValue.referenceLogPageAttributeInformationList(_logPageAttributeInformationList);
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

				// The as-cast turns null, or an object of another type, into null, so those cases
				// are decided by the typed overload's handling of a null argument.
				CDtIwdChapterAttributeInformation chapterAttributeInformation = i_object as CDtIwdChapterAttributeInformation;

				returnValue = this.Equals(chapterAttributeInformation);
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
		/// <param name="i_chapterAttributeInformation">Object for comparison.</param>
		/// <returns>True if the object is same; false otherwise.</returns>
		public Boolean Equals(CDtIwdChapterAttributeInformation i_chapterAttributeInformation)
		{
			bool returnValue = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_chapterAttributeInformation);

				// The base comparison runs first, and each later step runs only while the result
				// is still true. With a null argument every step is skipped, and base.Equals alone
				// decides.
				returnValue = base.Equals(i_chapterAttributeInformation);

				if (true == returnValue)
				{
					if (null != i_chapterAttributeInformation)
					{
						// The chapter number is the first of this class's fields to be compared;
						// for example, chapters 2 and 3 fail here before any list is looked at.
						returnValue = (_chapterNumber == i_chapterAttributeInformation.ChapterNumber);
					}
				}

				if (true == returnValue)
				{
					if (null != i_chapterAttributeInformation)
					{
						if (null != _logPageInformationList)
						{
							// SequenceEqual compares pages pairwise and in order using their
							// equality overrides. For example, [P1, P2] against [P2, P1] gives
							// false, and a non-null list never equals a null one.
							returnValue = (null != i_chapterAttributeInformation.LogPageInformationList) && _logPageInformationList.SequenceEqual(i_chapterAttributeInformation.LogPageInformationList);
						}
						else
						{
							// Both sides null counts as equal; a list is null only when nothing
							// non-null was added, or when it was cloned from a null source.
							returnValue = (null == i_chapterAttributeInformation.LogPageInformationList);
						}
					}
				}

				if (true == returnValue)
				{
					if (null != i_chapterAttributeInformation)
					{
						if (null != _logPageAttributeInformationList)
						{
							// The logical page attribute lists follow the same rule: both null, or
							// both present with equal pages in the same order.
							returnValue = (null != i_chapterAttributeInformation.LogPageAttributeInformationList) && _logPageAttributeInformationList.SequenceEqual(i_chapterAttributeInformation.LogPageAttributeInformationList);
						}
						else
						{
							returnValue = (null == i_chapterAttributeInformation.LogPageAttributeInformationList);
						}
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
			// Only the base hash is used; neither the chapter number nor the lists take part in
			// it.
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets the string that expresses this instance.
		/// </summary>
		/// <returns>String that expresses this instance.</returns>
		public override String ToString()
		{
			// A list with nothing added prints as an empty string, because String.Format renders
			// null arguments that way.
			return String.Format(System.Globalization.CultureInfo.CurrentCulture, "ChapterNumber : {0}, LogPageInformationList : {1}, LogPageAttributeInformationList : {2}, Base : {3}", 
				ChapterNumber, LogPageInformationList, LogPageAttributeInformationList, base.ToString());
		}

		/// <summary>
		/// Sets a copy of the logical pages information list.
		/// </summary>
		/// <param name="i_logPageInformationList">Logical pages information list.</param>
		private void referenceLogPageInformationList(IList<CDtIwdPageAttributeInformation> i_logPageInformationList)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_logPageInformationList);

				// A null source sets the field to null rather than to an empty list, keeping the
				// null-means-nothing-added rule that Equals relies on.
				if (null != i_logPageInformationList)
				{
					_logPageInformationList = new List<CDtIwdPageAttributeInformation>();

					// Copies references in source order; for example, a source of [P1, P2] yields
					// a new list holding the same P1 and P2 objects.
					foreach(CDtIwdPageAttributeInformation logPageInformation in i_logPageInformationList)
					{
						_logPageInformationList.Add(logPageInformation);
					}
				}
				else
				{
					_logPageInformationList = null;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets a copy of the logical page attribute information list.
		/// </summary>
		/// <param name="i_logPageAttributeInformationList">Logical page attribute information list.</param>
		private void referenceLogPageAttributeInformationList(IList<CDtIwdPageAttributeInformation> i_logPageAttributeInformationList)
		{
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_logPageAttributeInformationList);

				// Same copy rule as referenceLogPageInformationList, applied to the logical page
				// attribute list; an empty source yields an empty, non-null list.
				if (null != i_logPageAttributeInformationList)
				{
					_logPageAttributeInformationList = new List<CDtIwdPageAttributeInformation>();

					foreach(CDtIwdPageAttributeInformation logPageAttributeInformation in i_logPageAttributeInformationList)
					{
						_logPageAttributeInformationList.Add(logPageAttributeInformation);
					}
				}
				else
				{
					_logPageAttributeInformationList = null;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}
	}
}
