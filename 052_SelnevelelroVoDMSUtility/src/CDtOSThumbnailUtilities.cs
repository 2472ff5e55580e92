using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Collections.Generic;
using Selnevel.elroVo.Common.Data;
using System.Linq;
using System.Drawing;

namespace Selnevel.elroVo.DMS.Utility
{
	/// <summary>
	/// Thumbnail setting utility
	/// </summary>
	public static class CDtOSThumbnailUtilities
	{
		/// <summary>
		/// Generation of Selnevel.elroVo.ThumbnailS
		/// </summary>
		public static readonly Size SMALL_THUMBNAIL_SIZE = new Size( 48, 48 );
		
		/// <summary>
		/// Generation of Selnevel.elroVo.ThumbnailM
		/// </summary>
		public static readonly Size MEDIUM_THUMBNAIL_SIZE = new Size( 96, 96 );
		
		/// <summary>
		/// Generation of Selnevel.elroVo.ThumbnailL
		/// </summary>
		public static readonly Size LARGE_THUMBNAIL_SIZE = new Size( 256, 256 );

		/// <summary>
		/// Setting of Thumbnails
		/// </summary>
		/// <param name="io_itemList">list of items</param>
		/// <param name="i_thumbnailsRequest">Thumbnail Required Information</param>
		/// <param name="i_itemPropertyDefinition">Item definition information</param>
		public static void SettingThumbnail( IList<CDtItem> io_itemList, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition )
		{
			// A null list or a null request leaves every item untouched.
			if ( io_itemList == null )
			{
				return;
			}
			//Set Thumbnails
			if ( i_thumbnailsRequest != null )
			{
				for ( int cnt = 0; cnt < io_itemList.Count; cnt++ )
				{
					// Folders are skipped. An item that is not a CDtFileItem arrives as null and
					// is ignored by the overload.
					if ( io_itemList[cnt].FileType != DtItemType.FOLDER )
					{
						SettingThumbnail( io_itemList[cnt] as CDtFileItem, i_thumbnailsRequest, i_itemPropertyDefinition );
					}
				}
			}
		}
		
		/// <summary>
		/// Setting of thumbnails (* Set individual file items)
		/// </summary>
		/// <param name="io_item">Items to be thumbnailed</param>
		/// <param name="i_thumbnailsRequest">Thumbnail Required Information</param>
		/// <param name="i_itemPropertyDefinition">Item definition information</param>
		public static void SettingThumbnail( CDtFileItem io_item, CDtThumbnailsRequest i_thumbnailsRequest, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition )
		{
			if ( io_item == null )
			{
				return;
			}
			//Set Thumbnails
			if ( i_thumbnailsRequest != null )
			{
				//Absolute path
				string absoluteFilePath = CDtFileSystemUtility.GetAbsoluteFilePath( io_item.Location );
				// The absolute path is resolved once and shared by all three sizes. An invalid
				// Location throws before any size is generated. Each flag works on its own, giving
				// 48, 96 and 256 pixels square.
				if ( i_thumbnailsRequest.Thumbnails_S == true )
				{
					// Thumnail_S generation (48x48)
					SettingThumbnail( io_item, absoluteFilePath, "Selnevel.elroVo.ThumbnailS", SMALL_THUMBNAIL_SIZE, i_itemPropertyDefinition );
				}
				if ( i_thumbnailsRequest.Thumbnails_M == true )
				{
					// Thumnail_M generation (96x96)
					SettingThumbnail( io_item, absoluteFilePath, "Selnevel.elroVo.ThumbnailM", MEDIUM_THUMBNAIL_SIZE, i_itemPropertyDefinition );
				}
				if ( i_thumbnailsRequest.Thumbnails_L == true )
				{
					// Thumnail_L generation (256x256)
					SettingThumbnail( io_item, absoluteFilePath, "Selnevel.elroVo.ThumbnailL", LARGE_THUMBNAIL_SIZE, i_itemPropertyDefinition );
				}

			}
		}
		
        /// <summary>
        /// Setting of thumbnails
        /// </summary>
        /// <param name="io_item">Items to be thumbnailed</param>
        /// <param name="absoluteFilePath">Absolute path of the file</param>
        /// <param name="propertyName">Name of the thumbnail property</param>
        /// <param name="size">Output size</param>
        /// <param name="i_itemPropertyDefinition">Item definition information</param>
        private static void SettingThumbnail( CDtFileItem io_item, string absoluteFilePath, string propertyName, Size size, CDtCabinetItemPropertyDefinition i_itemPropertyDefinition )
		{
			// GetThumbnail never returns null. A failed creation still stores a CDtThumbnail whose
			// image is null, replacing any earlier value.
			CDtThumbnail thumbnail = GetThumbnail( absoluteFilePath, size );

			if ( thumbnail != null )
			{
				// SingleOrDefault throws if two properties share the name, so at most one property
				// per thumbnail name is expected.
				CDtItemProperty thumbnailSProperty =
					io_item.BasicProperties.SingleOrDefault( x => x.Item == propertyName );

				if ( thumbnailSProperty == null )
				{
					// The new property is cloned from the cabinet definition without its value, so
					// the definition must know propertyName.
					CDtItemProperty p = i_itemPropertyDefinition.GetBasicItemProperty( propertyName ).CloneExceptValue();
					p.Value = thumbnail;						
					io_item.BasicProperties.Add( p );
				}
				else
				{
					thumbnailSProperty.Value = thumbnail;
				}
			}
		}

		/// <summary>
		/// Creation of thumbnails by the URI specification of the file.
		/// </summary>
		/// <param name="i_absoluteFilePath">File Path</param>
		/// <param name="i_size">Output size</param>
		/// <returns>thumbnail information (* The image is null if it could not be created)</returns>
		public static CDtThumbnail GetThumbnail( string i_absoluteFilePath, Size i_size )
		{
			CDtThumbnail thumbnail = new CDtThumbnail();
			
			//Default information in case of error
			thumbnail.Thumbnail = null;

			// Any exception from creation ends here, leaving the image null.
			try
			{
				//Create thumbnail
				BitmapSource bitmapImage = GetBitmapSource( i_absoluteFilePath, i_size );
				if ( bitmapImage != null )
				{
					// A frozen bitmap can be read from threads other than the one that created it.
					if ( bitmapImage.CanFreeze )
					{
						bitmapImage.Freeze();
					}
					thumbnail.Thumbnail = bitmapImage;
				}
			}
			catch
			{
				// In case of error return default information
			}

			return thumbnail;
		}
		/// <summary>
		/// Get Bitmap Source
		/// </summary>
		/// <param name="i_absoluteFilePath">Absolute path name</param>
		/// <param name="i_requestSize">Request size</param>
		/// <returns>Bitmap source, null if fails</returns>		
        [System.Security.Permissions.SecurityPermissionAttribute( System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true )]
        private static BitmapSource GetBitmapSource( string i_absoluteFilePath, System.Drawing.Size i_requestSize )
        {
            return s_thumbnailCreator.GetThumbnailSource( i_absoluteFilePath, i_requestSize );
        }
        /// <summary>
        /// One creator is shared by every call in the process.
        /// </summary>
        private static CDtThumbnailCreator s_thumbnailCreator = new CDtThumbnailCreator();
	}
}
