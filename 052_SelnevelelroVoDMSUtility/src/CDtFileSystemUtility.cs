using System;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Common.Data;
using System.IO;
using System.Globalization;

namespace Selnevel.elroVo.DMS.Utility
{
	/// <summary>
	/// file system utility.
	/// </summary>
	public static class CDtFileSystemUtility
	{
		/// <summary>
		/// separator of the directory which is used with ELROVO specification.
		/// </summary>
		public const string ElrovoDirectorySeparatorChar = "/";
		/// <summary>
		/// gets an absolute path.
		/// </summary>
		/// <param name="i_location">location to be transformed.</param>
		/// <returns>absolute path.</returns>
		/// <exception cref="CDtDMSNotFoundException">i_location is invalid.</exception>
		public static string GetAbsoluteFilePath( string i_location )
		{

			Uri uri = null;

			try
			{
				// The Uri is built only to validate the location. A malformed or relative location
				// throws UriFormatException, which is reported as CDtDMSNotFoundException.
				uri = new Uri( i_location );
			}
			catch ( UriFormatException e )
			{
				throw CDtDMSNotFoundException.NewInstance(
					"illegal argument location path:=" + i_location + ", uri:=" + uri, e );
			}

			// The conversion itself is delegated, and the Uri above is not used further.
			return CDtCommonItemOperation.LocationToPathFullName( i_location );
		}
		/// <summary>
		/// Judges whether I_filesysteMpath is an inner path or not.
		/// </summary>
		/// <param name="i_fileSystemPath">The path of the check destination.</param>
		/// <param name="i_cabinetPath">Cabinet path of the check destination.</param>
		/// <returns>true, if the i_filesystemPath is within the provided cabinet.</returns>
		public static bool IsInnerCabinetPath( string i_fileSystemPath, string i_cabinetPath )
		{
			// Null or empty input on either side gives false rather than an exception.
			if ( string.IsNullOrEmpty(i_fileSystemPath) || string.IsNullOrEmpty(i_cabinetPath) )
			{
				return false;
			}


			// Be converted to a format that can be compared.
			string cabinetPath = CDtFileSystemUtility.GetAbsoluteFilePath( i_cabinetPath );
			// An invalid cabinet path throws CDtDMSNotFoundException from GetAbsoluteFilePath.
			// Both sides go through the same slash conversion so that the prefix test compares
			// like with like, ordinally and ignoring case.
			cabinetPath = CDtCommonFunctions.ReplaceSlashFromEn( cabinetPath ).TrimEnd( '/' );
			i_fileSystemPath = CDtCommonFunctions.ReplaceSlashFromEn( i_fileSystemPath );

			// Check whether it is an inner cabinet path.
			if ( !i_fileSystemPath.Equals( cabinetPath, StringComparison.OrdinalIgnoreCase )
				&& !i_fileSystemPath.StartsWith( cabinetPath + "/", StringComparison.OrdinalIgnoreCase ) )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns the path to the directory containing the specified file or subfolder from the specified ELROVO path.
		/// </summary>
		/// <param name="i_desktopPath">path of the child item of ELROVO.</param>
		/// <returns> path of the specified file or subfolder.</returns>
		public static string GetDirectoryName( string i_desktopPath )
		{
			if ( i_desktopPath == null )
			{
				throw CDtArgumentException.NewInstance( "Argument is illegal. i_desktopUrl=(null)" );
			}

			// Only "/" counts as a separator here. "a/b/c.txt" gives "a/b", a trailing "/" is
			// dropped, and a path with no "/" throws.
			int lastIndexOfSlush = i_desktopPath.LastIndexOf( ElrovoDirectorySeparatorChar, StringComparison.Ordinal );
			if ( lastIndexOfSlush == -1 )
			{
				throw CDtArgumentException.NewInstance( "Argument is illegal. i_desktopUrl=" + i_desktopPath );
			}

			return i_desktopPath.Substring( 0, lastIndexOfSlush );
		}
		/// <summary>
		/// Returns the name including the extension of the specified file or subfolder from the specified ELROVO path.
		/// </summary>
		/// <param name="i_desktopPath">path of the child item of ELROVO.</param>
		/// <returns>The name including the extension of the specified file or subfolder.</returns>
		public static string GetFileName( string i_desktopPath )
		{
			if ( i_desktopPath == null )
			{
				throw CDtArgumentException.NewInstance( "Argument is illegal. i_desktopUrl=(null)" );
			}

			int lastIndexOfSlush = i_desktopPath.LastIndexOf( ElrovoDirectorySeparatorChar, StringComparison.Ordinal );
			if ( lastIndexOfSlush == -1 )
			{
				throw CDtArgumentException.NewInstance( "Argument is illegal. i_desktopUrl=" + i_desktopPath );
			}

			// "a/b/c.txt" gives "c.txt". A path that ends in "/" gives an empty string.
			return i_desktopPath.Substring( lastIndexOfSlush + 1 );
		}

		/// <summary>
		/// Returns the name excluding extension of the specified file or subfolder from the specified ELROVO path.
		/// If the file name does not include the "." character, returns the empty string.
		/// </summary>
		/// <param name="i_desktopPath">path of the child item of ELROVO.</param>
		/// <returns>The name excluding extension of the specified file or subfolder.</returns>
		public static string GetFileBaseName( string i_desktopPath )
		{
			// This inherits GetFileName's null and separator checks. "a/b/c.tar.gz" gives "c.tar",
			// while "a/b/README" and "a/.profile" both give an empty string.
			i_desktopPath = GetFileName( i_desktopPath );

			// The last position of the dot character
			int lastIndexOfdot = i_desktopPath.LastIndexOf( ".", StringComparison.Ordinal );
			if ( lastIndexOfdot == -1 )
			{
				// If the file name does not include the "." character, return the empty string.
				return string.Empty;
			}

			return i_desktopPath.Substring( 0, lastIndexOfdot );
		}

		/// <summary>
		/// Returns the extension of the specified file or subfolder from the specified ELROVO path.
		/// If the file name does not include the "." character, returns the empty string.
		/// </summary>
		/// <param name="i_desktopPath">path of the child item of ELROVO.</param>
		/// <returns>The extension of the specified file or subfolder.</returns>
		public static string GetExtension( string i_desktopPath )
		{
			if ( i_desktopPath == null )
			{
				throw CDtArgumentException.NewInstance( "Argument is illegal. i_desktopUrl=(null)" );
			}

			// Unlike the methods above, this uses Path.GetFileName, which splits on both "\" and
			// "/" and needs no separator at all. The result keeps the dot: "a/b/c.txt" gives
			// ".txt".
			string fileName = Path.GetFileName( i_desktopPath );

			// The last position of the dot character
			int lastIndexOfdot = fileName.LastIndexOf( ".", StringComparison.Ordinal );
			if ( lastIndexOfdot == -1 )
			{
				// If the file name does not include the "." character, return the empty string.
				return string.Empty;
			}

			return fileName.Substring( lastIndexOfdot );
		}

		/// <summary>
		/// The helper funcion to parse the paging key.
		/// </summary>
		/// <param name="i_pagingKey">paging key</param>
		/// <returns>converted integer</returns>
		public static int ParsePagingKey( string i_pagingKey )
		{
			int convertedPagingKey = 0;
			try
			{
				// A null key converts to 0. A non-numeric key also gives 0, and a negative one is
				// clamped to 0. A value beyond the Int32 range throws OverflowException, which
				// reaches the caller.
				convertedPagingKey = Convert.ToInt32( i_pagingKey, CultureInfo.InvariantCulture );
				if ( convertedPagingKey < 0 )
				{
					convertedPagingKey = 0;
				}
			}
			catch ( FormatException )
			{
				convertedPagingKey = 0;
			}

			return convertedPagingKey;
		}
	}
}
