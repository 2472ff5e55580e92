using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
	/// <summary>
	/// Specifies the body type.
	/// </summary>
	[System.Runtime.InteropServices.TypeIdentifierAttribute("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlBodyFormat")]
	public enum OlBodyFormat
	{
		/// <summary>
		/// The body type has not been specified.
		/// </summary>
		olFormatUnspecified = 0,

		/// <summary>
		/// Plain text format.
		/// </summary>
		olFormatPlain = 1,

		/// <summary>
		/// HTML (Hypertext Markup Language) text format.
		/// </summary>
		olFormatHTML = 2,

		/// <summary>
		/// Rich text format.
		/// </summary>
		olFormatRichText = 3        
	}

	/// <summary>
	/// Specifies the format in which to save an item when using the Application.SaveAs method.
	/// </summary>
	[System.Runtime.InteropServices.TypeIdentifierAttribute("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlSaveAsType")]
	public enum OlSaveAsType
	{
		/// <summary>
		/// Save the message to a plain text (.txt) file.
		/// </summary>
		olTXT = 0,

		/// <summary>
		/// Save the message to a Rich Text Format (.rtf) file.
		/// </summary>
		olRTF = 1,

		/// <summary>
		/// Save the message to an Outlook template (.oft) file.
		/// </summary>
		olTemplate = 2,

		/// <summary>
		/// Save the message to an Outlook message format (.msg) file.
		/// </summary>
		olMSG = 3,

		/// <summary>
		/// Save the message to a Microsoft Word (.doc) document file.
		/// </summary>
		olDoc = 4,

		/// <summary>
		/// Save the message to an HTML (.htm) file.
		/// </summary>
		olHTML = 5,

		/// <summary>
		/// Save a contact item to a virtual business card file (.vcf).
		/// </summary>
		olVCard = 6,

		/// <summary>
		/// Save an appointment item to a vCalendar (.vcs) file.
		/// </summary>
		olVCal = 7,

		/// <summary>
		/// Save an appointment item to an iCalendar (.ics) file.
		/// </summary>
		olICal = 8,

		/// <summary>
		/// Save the message to an Outlook message format - Unicode (.msg) file.
		/// </summary>
		olMSGUnicode = 9,

		/// <summary>
		/// Save the message to an MHTML format (.mht) file.
		/// </summary>
		olMHTML = 10
	}

	/// <summary>
	/// This class wraps the Microsoft.Office.Interop.Outlook.Attachment and provide COM interaction with Microsoft Office Attachment
	/// </summary>
	[ComImport]
	[Guid("00063007-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Attachment
	{
		/// <summary>
		/// The FileName property getter
		/// </summary>
		[DispId(14084)]
		string FileName
		{
			// TypeIdentifier with Outlook's GUIDs lets the CLR treat these interfaces as the same
			// types as in the Outlook interop assembly. Every GUID, DispId and enum value must
			// stay exactly as Outlook defines it; a changed number reaches a different member or
			// none. Strings cross as BSTR.
			[DispId(14084), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		/// <summary>
		/// The Delete method
		/// </summary>
		[DispId(105), MethodImpl(MethodImplOptions.InternalCall)]
		void Delete();
		/// <summary>
		/// The SaveAsFile method
		/// </summary>
		/// <param name="Path"></param>
		[DispId(104), MethodImpl(MethodImplOptions.InternalCall)]
		void SaveAsFile([In, MarshalAs(UnmanagedType.BStr)] string Path);


		/// <summary>
		/// The PropertyAccessor property getter
		/// </summary>
		[DispId(64253)]
		PropertyAccessor PropertyAccessor
		{
			// Reads MAPI properties that have no member here, addressed by schema name.
			[DispId(64253), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}

	/// <summary>
	/// This class wraps the Microsoft.Office.Interop.Outlook.Attachments and provide COM interaction with Microsoft Office Attachments
	/// </summary>
	[ComImport]
	[Guid("0006303C-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Attachments : IEnumerable
	{
		/// <summary>
		/// The Count property getter
		/// </summary>
		[DispId(80)]
		int Count
		{
			// Outlook collections are indexed from 1, so valid positions run from 1 to Count, and
			// an empty collection has Count 0. Deriving from IEnumerable lets foreach walk it.
			[DispId(80), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// Returns an item in a collection.
		/// </summary>
		[DispId(0)]
		Attachment this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
		{
			// Index is passed as a VARIANT, so a boxed int goes straight through. Position 0 or
			// one above Count makes Outlook raise an error, which surfaces as an exception.
			[DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}

	/// <summary>
	/// Represents the _Application interface.
	/// This interface wraps Microsoft.Office.Interop.Outlook._Application and provide access to the _Application members in the managed Microsoft.Office.Interop.Outlook._Application interface.
	/// </summary>
	[ComImport]
	[Guid("00063001-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface _Application
	{
		/// <summary>
		/// Session property.
		/// </summary>
		[DispId(61451)]
		NameSpace Session
		{
			// Session gives the same namespace as GetNamespace("MAPI"); "MAPI" is the only type
			// Outlook accepts.
			[DispId(61451), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Returns the active Explorer object.
		/// </summary>
		[DispId(273), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Explorer ActiveExplorer();

		/// <summary>
		/// Creates a new Outlook item with specific default properties. Specific default properties are specified in the specified template (.oft file).
		/// </summary>
		[DispId(267), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object CreateItemFromTemplate([In, MarshalAs(UnmanagedType.BStr)] string TemplatePath, [In, Optional, MarshalAs(UnmanagedType.Struct)] object InFolder);

		/// <summary>
		/// Gets a NameSpace object of the specified type.
		/// </summary>
		[DispId(272), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		NameSpace GetNamespace([In, MarshalAs(UnmanagedType.BStr)] string Type);
	}

	/// <summary>
	/// This class wraps the Microsoft.Office.Interop.Outlook._MailItem.
	/// </summary>
	[ComImport]
	[Guid("00063034-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface _MailItem
	{
		/// <summary>
		/// Gets the Attachments object that represents the attachments for the Outlook item.
		/// </summary>
		[DispId(63509)]
		Attachments Attachments
		{
			// SaveAs takes an OlSaveAsType boxed as object, e.g. olMSG (3) for a .msg file. Its
			// Type argument may be left out.
			[DispId(63509), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Gets the subject of an item.
		/// </summary>
		[DispId(55)]
		string Subject
		{
			[DispId(55), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(55), MethodImpl(MethodImplOptions.InternalCall)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		/// <summary>
		/// Saves the mail item to a file.
		/// </summary>
		[DispId(61521), MethodImpl(MethodImplOptions.InternalCall)]
		void SaveAs([In, MarshalAs(UnmanagedType.BStr)] string Path, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Type);

		/// <summary>
		/// Gets the received time for the item.
		/// </summary>
		[DispId(3590)]
		DateTime ReceivedTime
		{
			// The COM DATE arrives as a DateTime with Kind Unspecified, holding Outlook's local
			// time.
			[DispId(3590), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// BodyFormat property.
		/// </summary>
		[DispId(64073)]
		OlBodyFormat BodyFormat
		{
			[DispId(64073), MethodImpl(MethodImplOptions.InternalCall)]
			get;
			// Assigning a different OlBodyFormat makes Outlook convert the existing body.
			[DispId(64073), MethodImpl(MethodImplOptions.InternalCall)]
			[param: In]
			set;
		}
	}

	/// <summary>
	/// This class wraps the Microsoft.Office.Interop.Outlook._NameSpace.
	/// </summary>
	[ComImport]
	[Guid("00063002-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface _NameSpace
	{
		/// <summary>
		/// The Folders property getter
		/// </summary>
		[DispId(8451)]
		Folders Folders
		{
			// At namespace level this lists the root folder of each store in the profile.
			[DispId(8451), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		/// <summary>
		/// The GetDefaultFolder method
		/// </summary>
		[DispId(8459), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		MAPIFolder GetDefaultFolder([In] OlDefaultFolders FolderType);

		/// <summary>
		/// The GetFolderFromID method
		/// </summary>
		[DispId(8456), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		MAPIFolder GetFolderFromID([In, MarshalAs(UnmanagedType.BStr)] string EntryIDFolder, [In, Optional, MarshalAs(UnmanagedType.Struct)] object EntryIDStore);
	}

	/// <summary>
	/// Represents the collection of selected Outlook items.
	/// </summary>
	[ComImport]
	[Guid("00063087-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface Selection : IEnumerable
	{
		/// <summary>
		/// Gets the number of objects in a collection.
		/// </summary>
		[DispId(80)]
		int Count
		{
			// An empty selection has Count 0 and no valid index.
			[DispId(80), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		///  Returns an item in a collection.
		/// </summary>
		[DispId(0)]
		object this[[In, MarshalAs(UnmanagedType.Struct)] object Index]
		{
			// Returned as IDispatch because a selection can hold any Outlook item kind, not only
			// mail. Check the type before treating it as _MailItem.
			[DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
	}

	/// <summary>
	/// This class wraps the Microsoft.Office.Interop.Outlook.MAPIFolder and provide access to the root directories in an Outlook message store.
	/// </summary>
	[ComImport]
	[Guid("00063006-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface MAPIFolder
	{
		/// <summary>
		/// The Folders property gets a Folders collection object that represents the collection of all the folders contained within a specified folder object.
		/// </summary>
		[DispId(8451)]
		Folders Folders
		{
			// Direct subfolders only; walking a whole store means recursing through each folder's
			// Folders.
			[DispId(8451), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// The Items property gets the collection of Outlook items contained in the folder.
		/// </summary>
		[DispId(12544)]
		Items Items
		{
			[DispId(12544), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// The FolderPath property gets a string indicating the user's folder path.
		/// </summary>
		[DispId(64120)]
		string FolderPath
		{
			// Backslash-separated, starting with two backslashes and the store name, e.g.
			// \\Store\Inbox\Sub.
			[DispId(64120), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// The PropertyAccessor property getter
		/// </summary>
		[DispId(64253)]
		PropertyAccessor PropertyAccessor
		{
			// Same DispId as Attachment.PropertyAccessor, as Outlook defines it on both.
			[DispId(64253), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
