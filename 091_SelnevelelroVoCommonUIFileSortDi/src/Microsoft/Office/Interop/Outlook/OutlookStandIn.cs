// Stand-in for the Outlook object-model types of the Microsoft.Office.Interop.Outlook PIA that
// Outlook.cs (beside this file) does not declare. Outlook is a host program and its PIA is not to
// be had here, so these are plain interfaces with only the members CDtCooperationOutlook calls;
// they carry no COM identity, so no running Outlook is reached through them. They stand in the
// core, not under stubs/, because they extend the interfaces Outlook.cs declares here
// (_Application, _MailItem, _NameSpace, MAPIFolder) and return its Selection.
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
	/// <summary>
	/// The Outlook application.
	/// </summary>
	public interface Application : _Application
	{
	}

	/// <summary>
	/// A mail item.
	/// </summary>
	public interface MailItem : _MailItem
	{
	}

	/// <summary>
	/// The MAPI namespace of a session.
	/// </summary>
	public interface NameSpace : _NameSpace
	{
	}

	/// <summary>
	/// A folder.
	/// </summary>
	public interface Folder : MAPIFolder
	{
	}

	/// <summary>
	/// The window that shows a folder's contents.
	/// </summary>
	public interface Explorer
	{
		/// <summary>
		/// The folder the explorer shows.
		/// </summary>
		MAPIFolder CurrentFolder { get; }

		/// <summary>
		/// The items selected in the explorer.
		/// </summary>
		Selection Selection { get; }
	}

	/// <summary>
	/// The folders of a store or folder, by name.
	/// </summary>
	public interface Folders : IEnumerable
	{
		/// <summary>
		/// The folder of the given name or 1-based position.
		/// </summary>
		MAPIFolder this[object Index] { get; }
	}

	/// <summary>
	/// The items of a folder.
	/// </summary>
	public interface Items : IEnumerable
	{
	}

	/// <summary>
	/// Reads properties that have no member of their own.
	/// </summary>
	public interface PropertyAccessor
	{
		/// <summary>
		/// The hexadecimal text of a binary value.
		/// </summary>
		string BinaryToString(object Value);

		/// <summary>
		/// The value of the property of the given schema name.
		/// </summary>
		object GetProperty(string SchemaName);
	}

	/// <summary>
	/// The default folders of a namespace.
	/// </summary>
	public enum OlDefaultFolders
	{
		olFolderCalendar,
		olFolderContacts,
		olFolderTasks,
		olFolderRssFeeds,
		olFolderToDo
	}
}
