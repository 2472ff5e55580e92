/*
 * Holds four lists collected for one book: chapter entries, chapter attribute entries, and two
 * lists of page attribute entries labelled physical pages and physical page attributes. Each list
 * stays null until its Add method receives a first non-null item, and each getter hands out either
 * a read-only view of the live list or null. Clone builds a copy through the base class and then
 * gives the copy its own new lists holding the same item references. Equals defers to the base
 * class first, then requires each pair of lists to be both null, or both present with equal items
 * in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnevel.elroVo.Binder.Convert.IwdConvert
{
	/// <summary>
	/// BookAttributeInformation to the class.
	/// </summary>
	internal class CDtIwdBookAttributeInformation : CDtIwdInformationBase
	{
		//Chapter information list.
		private List<CDtIwdChapterInformation> _chapterInformationList;

		//Chapter attribute information list.
		private List<CDtIwdChapterAttributeInformation> _chapterAttributeInformationList;

		//Physical pages information list.
		private List<CDtIwdPageAttributeInformation> _physPageInformationList;

		//Physical page attribute information list.
		private List<CDtIwdPageAttributeInformation> _physPageAttributeInformationList;


		/// <summary>
		/// Chapter information list.
		/// </summary>
		public IList<CDtIwdChapterInformation> ChapterInformationList
		{
			// Returns null, not an empty list, when no chapter has been added, so callers must
			// check for null before enumerating.
			get
			{
				IList<CDtIwdChapterInformation> returnValue = null;

				if (null != _chapterInformationList)
				{
					// AsReadOnly wraps the live list without copying it. Items added later through
					// AddChapterInformation therefore show up in a view taken earlier, while the
					// caller cannot add or remove through the view.
					returnValue = _chapterInformationList.AsReadOnly();
				}

				return returnValue;
			}
		}

		/// <summary>
		/// Chapter attribute information list.
		/// </summary>
		public IList<CDtIwdChapterAttributeInformation> ChapterAttributeInformationList
		{
			// Same pattern as ChapterInformationList: null until the first non-null add, otherwise
			// a read-only wrapper over the field.
			get
			{
				IList<CDtIwdChapterAttributeInformation> returnValue = null;

				if (null != _chapterAttributeInformationList)
				{
					returnValue = _chapterAttributeInformationList.AsReadOnly();
				}

				return returnValue;
			}
		}

		/// <summary>
		/// PhysPageInformation list.
		/// </summary>
		public IList<CDtIwdPageAttributeInformation> PhysPageInformationList
		{
			// Items here share the CDtIwdPageAttributeInformation type with
			// PhysPageAttributeInformationList; the two lists are kept apart only by which Add
			// method filled them.
			get
			{
				IList<CDtIwdPageAttributeInformation> returnValue = null;

				if (null != _physPageInformationList)
				{
					returnValue = _physPageInformationList.AsReadOnly();
				}

				return returnValue;
			}
		}

		/// <summary>
		/// Physical page attribute information list.
		/// </summary>
		public IList<CDtIwdPageAttributeInformation> PhysPageAttributeInformationList
		{
			// Null until AddPhysPageAttributeInformation receives a non-null item; otherwise a
			// read-only wrapper over the live list.
			get
			{
				IList<CDtIwdPageAttributeInformation> returnValue = null;

				if (null != _physPageAttributeInformationList)
				{
					returnValue = _physPageAttributeInformationList.AsReadOnly();
				}

				return returnValue;
			}
		}

		/// <summary>
		/// Construct the parent constructor class.
		/// </summary>
		public CDtIwdBookAttributeInformation() : base()
		{
			// The try/finally pairs every start log entry with an end entry even if the body
			// throws; in a constructor the reflected method name is ".ctor".
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);

				// The lists begin null rather than empty, and the Add methods, getters, Equals and
				// the reference methods all rely on null meaning that nothing was added.
				_chapterInformationList = null;
				
				_chapterAttributeInformationList = null;
				
				_physPageInformationList = null;
				
				_physPageAttributeInformationList = null;
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets the passed chapter information.
		/// </summary>
		/// <param name="i_chapterInformation">Chapter information.</param>
		public void AddChapterInformation(CDtIwdChapterInformation i_chapterInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_chapterInformation);

				// A null argument is ignored without error and does not create the list, so the
				// list stays null until a real item arrives.
				if (null != i_chapterInformation)
				{
					if (null == _chapterInformationList)
					{
						// The list is created on first use. For example, a first call with chapter
						// A creates it and a second call with chapter B appends, giving [A, B] in
						// call order.
						_chapterInformationList = new List<CDtIwdChapterInformation>();
					}

					// Duplicates are not filtered: adding the same chapter twice stores it twice,
					// and the order-sensitive comparison in Equals then counts it twice.
					_chapterInformationList.Add(i_chapterInformation);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets the passed chapter attribute information.
		/// </summary>
		/// <param name="i_chapterAttributeInformation">Chapter attribute information.</param>
		public void AddChapterAttributeInformation(CDtIwdChapterAttributeInformation i_chapterAttributeInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_chapterAttributeInformation);

				// Same rule as AddChapterInformation: null input is dropped and the list is
				// created on the first non-null item.
				if (null != i_chapterAttributeInformation)
				{
					if (null == _chapterAttributeInformationList)
					{
						_chapterAttributeInformationList = new List<CDtIwdChapterAttributeInformation>();
					}

					_chapterAttributeInformationList.Add(i_chapterAttributeInformation);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets the passed physical page information.
		/// </summary>
		/// <param name="i_physPageInformation">Physical page information.</param>
		public void AddPhysPageInformation(CDtIwdPageAttributeInformation i_physPageInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_physPageInformation);

				// Null arguments are skipped, the list is created lazily, and items keep the order
				// in which they were added.
				if (null != i_physPageInformation)
				{
					if (null == _physPageInformationList)
					{
						_physPageInformationList = new List<CDtIwdPageAttributeInformation>();
					}

					_physPageInformationList.Add(i_physPageInformation);
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets the passed physical page attribute information.
		/// </summary>
		/// <param name="i_physPageAttributeInformation">Physical page attribute information.</param>
		public void AddPhysPageAttributeInformation(CDtIwdPageAttributeInformation i_physPageAttributeInformation)
		{
			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_physPageAttributeInformation);

				// Null arguments are skipped, and items are appended in call order with duplicates
				// kept.
				if (null != i_physPageAttributeInformation)
				{
					if (null == _physPageAttributeInformationList)
					{
						_physPageAttributeInformationList = new List<CDtIwdPageAttributeInformation>();
					}

					_physPageAttributeInformationList.Add(i_physPageAttributeInformation);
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
			CDtIwdBookAttributeInformation returnValue = null;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);

				// The cast requires base.Clone to return an instance of this class; any other
				// runtime type makes it throw InvalidCastException.
				returnValue = (CDtIwdBookAttributeInformation)base.Clone();

				// Each reference call gives the clone a fresh list holding the same item objects.
				// Adding to the clone's list leaves the original's list unchanged, but a change
				// made to an item itself is seen by both.
				returnValue.referenceChapterInformationList(_chapterInformationList);

				returnValue.referenceChapterAttributeInformationList(_chapterAttributeInformationList);

				returnValue.referencePhysPageInformationList(_physPageInformationList);

				returnValue.referencePhysPageAttributeInformationList(_physPageAttributeInformationList);
			}
			finally
			{
				// This is logged in finally, so a clone that fails still logs its end, with
				// returnValue as it stood at that point, possibly null.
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
				// are decided by how the typed overload handles a null argument.
				CDtIwdBookAttributeInformation bookAttributeInformation = i_object as CDtIwdBookAttributeInformation;

				returnValue = this.Equals(bookAttributeInformation);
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
		/// <param name="i_bookAttributeInformation">Object for comparison.</param>
		/// <returns>True if the object is same; false otherwise.</returns>
		public Boolean Equals(CDtIwdBookAttributeInformation i_bookAttributeInformation)
		{
			bool returnValue = false;

			try
			{
				CDtDefines.LOGGER.LogFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_bookAttributeInformation);

				// The base comparison runs first, and each later block runs only while the result
				// is still true, so the first mismatch ends the checks.
				returnValue = base.Equals(i_bookAttributeInformation);

				if (true == returnValue)
				{
					// With a null argument the list checks are skipped, and the result stays
					// whatever base.Equals returned for null.
					if (null != i_bookAttributeInformation)
					{
						if (null != _chapterInformationList)
						{
							// SequenceEqual compares items pairwise and in order using their
							// equality overrides. For example, [A, B] against [B, A] gives false,
							// and a non-null list never equals a null one.
							returnValue = (null != i_bookAttributeInformation.ChapterInformationList) && _chapterInformationList.SequenceEqual(i_bookAttributeInformation.ChapterInformationList);
						}
						else
						{
							// Both sides null counts as equal. A list is null only when nothing
							// non-null was added, or when it was cloned from a null source.
							returnValue = (null == i_bookAttributeInformation.ChapterInformationList);
						}
					}
				}

				// The chapter attribute lists follow the same rule: both null, or both present
				// with equal items in the same order.
				if (true == returnValue)
				{
					if (null != i_bookAttributeInformation)
					{
						if (null != _chapterAttributeInformationList)
						{
							returnValue = (null != i_bookAttributeInformation.ChapterAttributeInformationList) && _chapterAttributeInformationList.SequenceEqual(i_bookAttributeInformation.ChapterAttributeInformationList);
						}
						else
						{
							returnValue = (null == i_bookAttributeInformation.ChapterAttributeInformationList);
						}
					}
				}

				// The physical page lists are compared with the same null and order rules.
				if (true == returnValue)
				{
					if (null != i_bookAttributeInformation)
					{
						if (null != _physPageInformationList)
						{
							returnValue = (null != i_bookAttributeInformation.PhysPageInformationList) && _physPageInformationList.SequenceEqual(i_bookAttributeInformation.PhysPageInformationList);
						}
						else
						{
							returnValue = (null == i_bookAttributeInformation.PhysPageInformationList);
						}
					}
				}

				// This is the last check; when it passes, the base data and all four list pairs
				// match.
				if (true == returnValue)
				{
					if (null != i_bookAttributeInformation)
					{
						if (null != _physPageAttributeInformationList)
						{
							returnValue = (null != i_bookAttributeInformation.PhysPageAttributeInformationList) && _physPageAttributeInformationList.SequenceEqual(i_bookAttributeInformation.PhysPageAttributeInformationList);
						}
						else
						{
							returnValue = (null == i_bookAttributeInformation.PhysPageAttributeInformationList);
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
			// Only the base hash is used; the four lists take no part in it.
			return base.GetHashCode();
		}

		/// <summary>
		/// Gets the string that expresses this instance.
		/// </summary>
		/// <returns>String that expresses this instance.</returns>
		public override String ToString()
		{
			// Formats through the public getters, so a list with nothing added appears as an empty
			// string, because String.Format renders null arguments that way. A non-null list is
			// printed through the read-only wrapper's own ToString rather than item by item.
			return String.Format(System.Globalization.CultureInfo.CurrentCulture, "ChapterInformationList : {0}, ChapterAttributeInformationList : {1}, PhysPageInformationList : {2}, "
					+ "PhysPageAttributeInformationList : {3}, Base : {4}", ChapterInformationList, ChapterAttributeInformationList, PhysPageInformationList, PhysPageAttributeInformationList
					, base.ToString());
		}

		/// <summary>
		/// Sets a copy of the chapter information list.
		/// </summary>
		/// <param name="i_chapterInformationList">Chapter information list.</param>
		private void referenceChapterInformationList(IList<CDtIwdChapterInformation> i_chapterInformationList)
		{
			// Clone calls this on the new copy; it replaces this instance's list with a new one
			// built from the source.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_chapterInformationList);

				// A null source sets the field to null rather than to an empty list. This keeps
				// the null-means-nothing-added rule, so Equals treats the original and the clone
				// alike.
				if (null != i_chapterInformationList)
				{
					_chapterInformationList = new List<CDtIwdChapterInformation>();

					// Copies references in source order; for example, a source of [A, B] yields a
					// new list holding the same A and B objects.
					foreach(CDtIwdChapterInformation chapterInformation in i_chapterInformationList)
					{
						_chapterInformationList.Add(chapterInformation);
					}
				}
				else
				{
					_chapterInformationList = null;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets a copy of the chapter attribute information list.
		/// </summary>
		/// <param name="i_chapterAttributeInformationList">Chapter attribute information list.</param>
		private void referenceChapterAttributeInformationList(IList<CDtIwdChapterAttributeInformation> i_chapterAttributeInformationList)
		{
			// Same copy rule as referenceChapterInformationList, applied to the chapter attribute
			// entries.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_chapterAttributeInformationList);

				if (null != i_chapterAttributeInformationList)
				{
					_chapterAttributeInformationList = new List<CDtIwdChapterAttributeInformation>();

					foreach(CDtIwdChapterAttributeInformation chapterAttributeInformation in i_chapterAttributeInformationList)
					{
						_chapterAttributeInformationList.Add(chapterAttributeInformation);
					}
				}
				else
				{
					_chapterAttributeInformationList = null;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets a copy of the physical pages information list.
		/// </summary>
		/// <param name="i_physPageInformationList">Physical pages information list.</param>
		private void referencePhysPageInformationList(IList<CDtIwdPageAttributeInformation> i_physPageInformationList)
		{
			// Same copy rule, applied to the physical page list.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_physPageInformationList);

				if (null != i_physPageInformationList)
				{
					_physPageInformationList = new List<CDtIwdPageAttributeInformation>();

					foreach(CDtIwdPageAttributeInformation physPageInformation in i_physPageInformationList)
					{
						_physPageInformationList.Add(physPageInformation);
					}
				}
				else
				{
					_physPageInformationList = null;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}

		/// <summary>
		/// Sets a copy of the physical page attribute information list.
		/// </summary>
		/// <param name="i_physPageAttributeInformationList">Physical page attribute information list.</param>
		private void referencePhysPageAttributeInformationList(IList<CDtIwdPageAttributeInformation> i_physPageAttributeInformationList)
		{
			// Same copy rule, applied to the physical page attribute list; an empty source yields
			// an empty, non-null list.
			try
			{
				CDtDefines.LOGGER.LogLocalFunctionStart(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_physPageAttributeInformationList);

				if (null != i_physPageAttributeInformationList)
				{
					_physPageAttributeInformationList = new List<CDtIwdPageAttributeInformation>();

					foreach(CDtIwdPageAttributeInformation physPageAttributeInformation in i_physPageAttributeInformationList)
					{
						_physPageAttributeInformationList.Add(physPageAttributeInformation);
					}
				}
				else
				{
					_physPageAttributeInformationList = null;
				}
			}
			finally
			{
				CDtDefines.LOGGER.LogLocalFunctionEnd(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, null);
			}
		}
	}
}
