/*
 * Event payload describing what an import will take in: file paths, item objects, a target
 * chapter, an unzip folder, Outlook item folders and a reply-number lookup with its XML path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Common.Utility;
using Microsoft.Office.Interop.Outlook;

namespace Selnevel.elroVo.CommonUI.FileSortDialog
{
	internal class CDtImportFileEventArgs : EventArgs
	{
		private Collection<string> _importFiles = null;
		private Collection<CDtItem> _importItems = null;
		private Collection<string> _outlookItemFolderPaths = null;

		/******************** CDtImportFileEventArgs Members ********************/
		public CDtImportFileEventArgs()
		{
			// Every collection and the table start empty rather than null, so handlers can add to
			// them directly; ImportChapterIndex -1 and an empty UnZipFolderPath mark those as
			// unset.
			_importFiles = new Collection<string>();
			_importItems = new Collection<CDtItem>();
			this.ImportChapterIndex = -1;
			this.UnZipFolderPath = string.Empty;
			_outlookItemFolderPaths = new Collection<string>();
			this.ReplyNumberTable = new Dictionary<string, string>();
		}

		/******************** Property ********************/
		public Collection<string> ImportFiles
		{
			get { return _importFiles; }
		}
		public Collection<CDtItem> ImportItems
		{
			get { return _importItems; }
		}
		public int ImportChapterIndex { get; set; }
		public string UnZipFolderPath { get; set; }
		public Collection<string> OutlookItemFolderPaths
		{
			get { return _outlookItemFolderPaths; }
		}
		public IDictionary<string, string> ReplyNumberTable { get; set; }
		/// <summary>
		/// The constructor does not set this one, so it stays null until assigned.
		/// </summary>
		public string ReplyNumberXmlPath { get; set; }
	}
}
