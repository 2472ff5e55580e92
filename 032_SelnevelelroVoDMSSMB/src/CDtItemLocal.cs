/*
 * Local item type that also carries static helpers for comparing paths and recognising file-scheme
 * URLs. Its constructor stores a null location as an empty string.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.DMS.Utility;
using System.IO;
using System.Security;

namespace Selnevel.elroVo.DMS.SMB
{
	[SuppressUnmanagedCodeSecurity]
	internal class CDtItemLocal : CDtItem
	{
		public static bool PathEquals( string srcPath, string targetPath )
		{
			return PathEquals( srcPath, targetPath, true );
		}
		/// <summary>
		/// First the whole paths, after ReplaceSlashFromEn, must match ignoring case. When case
		/// must matter, only the final name segments are then compared ordinally. So "C:\A\x.txt"
		/// and "c:\a\x.txt" match even with i_ignoreCase false, but "x.txt" vs "X.txt" does not.
		/// </summary>
		public static bool PathEquals( string srcPath, string targetPath, bool i_ignoreCase )
		{
			var srcPathReplaceSlash = CDtCommonFunctions.ReplaceSlashFromEn( srcPath );
			var targetPathReplaceSlash = CDtCommonFunctions.ReplaceSlashFromEn( targetPath );
			
			if ( !string.Equals( srcPathReplaceSlash, targetPathReplaceSlash, StringComparison.OrdinalIgnoreCase ) ) {
				return false;
			}
			if ( i_ignoreCase ) {
				return true;
			}
			
			var srcFileName = string.Empty;
			var targetFileName = string.Empty;
			try {
				srcFileName = Path.GetFileName( srcPath );
				targetFileName = Path.GetFileName( targetPath );
			} catch ( ArgumentException e ) {
				// An ArgumentException from GetFileName is rethrown as the DMS argument exception,
				// keeping the original as inner.
				throw CDtDMSArgumentException.NewInstance( "Path.GetFileName() failed.", e );
			}
			// A source path ending in a separator yields an empty name and throws instead of
			// comparing.
			if ( string.IsNullOrEmpty( srcFileName ) ) {
				throw CDtDMSArgumentException.NewInstance( "Argument is illegal. srcPath=" + srcPath + ",targetPath=" + targetPath );
			}
			return string.Equals( srcFileName, targetFileName, StringComparison.Ordinal );
		}

		public static bool IsDesktopUrl(string i_urlOrPath)
		{
			// Case-insensitive prefix test; a null argument throws when StartsWith is called on
			// it.
			var comp = StringComparison.OrdinalIgnoreCase;
			return i_urlOrPath.StartsWith("file://", comp) || i_urlOrPath.StartsWith("file:///", comp);
		}

		public CDtItemLocal(IList<CDtItemProperty> i_basics, 
			IList<CDtItemProperty> i_extensions, 
			string i_location,
			Common.Data.DtItemType type)
			:base(i_basics, i_extensions)
		{
			this.Location = (i_location == null) ? string.Empty : i_location;
			this.FileType = type;
		}
	}
}
