using System.Collections.Specialized;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;

namespace Selnevel.elroVo.DMS.Utility
{
	/// <summary>
	/// Hold information regarding the annotation of the PDF file.
	/// </summary>
	public class CDtAnnotationInfo
	{
		/// <summary>
		/// Hold the annotation text within the PDF file.
		/// </summary>
		private StringCollection list = new StringCollection();
		/// <summary>
		/// Annotation text within a PDF file
		/// </summary>
		public StringCollection Texts
		{
			get { return list; }
		}
		/// <summary>
		/// Replaces the held annotation texts with the specified collection.
		/// </summary>
		/// <param name="textlist">StringCollection</param>
		public void Copy( StringCollection textlist )
		{
			// The given collection is stored itself, not copied. Later changes through either
			// reference are shared, and passing null makes Texts null.
			list = textlist;
		}

		/// <summary>
		/// Whether the PDF file includes the annotation.
		/// </summary>
		public bool Contains { get; set; }
		/// <summary>
		/// Total number of pages of PDF file.
		/// <remarks>
		/// This is null when it fails to get the total number of page.
		/// </remarks>
		/// </summary>
		public long? TotalPages { get; set; }
		/// <summary>
		/// Instance of CDtPDFThumbnailSet
		/// </summary>
		public CDtPDFThumbnailSet PDFThumbnail { get; set; }

		/// <summary>
		/// Determine whether or not the total number of pages is collect.
		/// </summary>
		/// <returns>true if the total number of pages is collect;False if it is not collect.</returns>
		public bool IsCorrectTotalPagesValue()
		{
			// Only the presence of a value is checked. Any number, including 0, counts as correct.
			if ( null == TotalPages )
			{
				return false;
			}
			return true;
		}

	}
}
