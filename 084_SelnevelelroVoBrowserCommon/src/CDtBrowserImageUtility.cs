/*
 * Loads images for WPF controls from three places: the image data folder, the Ribbon folder of a
 * resource assembly, or a path given by the caller. Each Create*Source method builds and freezes a
 * bitmap, logs any load error and returns null instead of throwing. The matching Create* method
 * puts that bitmap into an Image control and sizes the control to match. The browser and search
 * icons are loaded once into static fields on first request, then re-checked on each call.
 * Separate helpers convert GDI icons and bitmaps into WPF BitmapSource objects.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// ブラウザで使用する画像ユーティリティクラスです。
	/// </summary>
	public static class CDtBrowserImageUtility
	{
		#region アイコン（ブラウザ）
		/// <summary>
		/// アイコンパスを保持します。
		/// </summary>
		static string s_iconPath = null;

		/// <summary>
		/// アイコンビットマップを保持します。
		/// </summary>
		static BitmapSource s_iconBtmapSource = null;

		/// <summary>
		/// 画像を生成します。
		/// </summary>
		/// <param name="i_imageFileName">
		/// 画像ファイル名
		/// </param>
		/// <returns>
		/// 画像ソース
		/// </returns>
		public static System.Windows.Media.ImageSource CreateImageSource( string i_imageFileName ) {
			try {
				BitmapImage imageSrouce = new BitmapImage();

				imageSrouce.BeginInit();
				// The file name is appended straight onto the folder constant, so any separator
				// between them must already end that constant; RelativeOrAbsolute lets the result
				// be either kind of URI.
				imageSrouce.UriSource = new Uri( string.Concat( CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH, i_imageFileName ), UriKind.RelativeOrAbsolute );
				imageSrouce.EndInit();
				// Freezing makes the bitmap read-only, so it can be shared across threads and
				// control instances.
				imageSrouce.Freeze();

				return imageSrouce;
			}
			catch( ArgumentException exp ) {
				CDtDefines.Logger.LogErrorException( exp );
			} catch( UriFormatException exp ) {
				CDtDefines.Logger.LogErrorException( exp );
			} catch( IOException exp ) {
				CDtDefines.Logger.LogErrorException( exp );
			}

			// Reached only after one of the caught exceptions has been logged, so callers must
			// treat null as "image could not be loaded".
			return null;
		}

		/// <summary>
		/// 画像を生成します。
		/// </summary>
		/// <param name="io_image">
		/// イメージ
		/// </param>
		/// <param name="i_imageFileName">
		/// 画像ファイル名
		/// </param>
		/// <returns>
		/// 生成成功/失敗（成功ならばtrue)
		/// </returns>
		public static bool CreateImage( System.Windows.Controls.Image io_image, string i_imageFileName ) {
			try {
				// CreateImageSource returns either a BitmapImage or null, so this cast only turns
				// a failure into null.
				BitmapImage imageSrouce = CreateImageSource( i_imageFileName ) as BitmapImage;

				if( imageSrouce != null && io_image != null ) {
					// The control takes the bitmap's own size, which WPF gives in
					// device-independent units; it is not scaled.
					io_image.Width = imageSrouce.Width;
					io_image.Height = imageSrouce.Height;
					io_image.Source = imageSrouce;

					return true;
				}

				// Returns false if the image failed to load or no control was given; the control
				// is left untouched in both cases.
				return false;
			}
			catch( InvalidOperationException exp ) {
				// Failures while reading the bitmap size or setting the source are logged and
				// reported as false rather than thrown.
				CDtDefines.Logger.LogErrorException( exp );
				return false;
			}
		}
		#endregion

		#region アイコン（リボン）
		/// <summary>
		/// 画像を生成します。
		/// </summary>
		/// <param name="i_imageFileName">
		/// 画像ファイル名
		/// </param>
		/// <returns>
		/// 画像ソース
		/// </returns>
		public static System.Windows.Media.ImageSource CreateRibbonImageSource(string i_imageFileName)
		{
			try
			{
                BitmapImage imageSrouce = new BitmapImage();

                imageSrouce.BeginInit();
                // Unlike CreateImageSource, this uses a pack URI to read from the Image/Ribbon
                // folder of the elroVo.Browser.Resource assembly, not from the data folder.
                imageSrouce.UriSource = new Uri( "pack://application:,,,/elroVo.Browser.Resource;component/Image/Ribbon/" + i_imageFileName, UriKind.RelativeOrAbsolute );
                imageSrouce.EndInit();
                imageSrouce.Freeze();

                return imageSrouce;
			}
			catch ( ArgumentException exp )
			{
				CDtDefines.Logger.LogErrorException( exp );
			}
			catch ( UriFormatException exp )
			{
				CDtDefines.Logger.LogErrorException( exp );
			}
			catch ( IOException exp )
			{
				CDtDefines.Logger.LogErrorException( exp );
			}

			return null;
		}

		/// <summary>
		/// 画像を生成します。
		/// </summary>
		/// <param name="io_image">
		/// イメージ
		/// </param>
		/// <param name="i_imageFileName">
		/// 画像ファイル名
		/// </param>
		/// <returns>
		/// 生成成功/失敗（成功ならばtrue)
		/// </returns>
        public static bool CreateRibbonImage(System.Windows.Controls.Image io_image, string i_imageFileName)
        {
            try
            {
                // Same flow as CreateImage, but the bitmap comes from the resource assembly's
                // Ribbon folder.
                BitmapImage imageSrouce = CreateRibbonImageSource(i_imageFileName) as BitmapImage;

                if (imageSrouce != null && io_image != null)
                {
                    io_image.Width = imageSrouce.Width;
                    io_image.Height = imageSrouce.Height;
                    io_image.Source = imageSrouce;

                    return true;
                }

                return false;
            }
            catch (InvalidOperationException exp)
            {
                CDtDefines.Logger.LogErrorException(exp);
                return false;
            }
        }
		#endregion

		#region 文書・フォルダアイコン
		/// <summary>
		/// 画像を生成します。
		/// </summary>
		/// <param name="i_imageFileName">
		/// 画像ファイル名
		/// </param>
		/// <returns>
		/// 画像ソース
		/// </returns>
		public static System.Windows.Media.ImageSource CreateDirectImageSource( string i_imageFileName ) {
			try {
				BitmapImage imageSrouce = new BitmapImage();

				imageSrouce.BeginInit();
				// The argument is used as the whole path or URI, with no folder prefix, so it must
				// point at the file itself.
				imageSrouce.UriSource = new Uri(i_imageFileName, UriKind.RelativeOrAbsolute );
				imageSrouce.EndInit();
				imageSrouce.Freeze();

				return imageSrouce;
			}
			catch( ArgumentException exp ) {
				CDtDefines.Logger.LogErrorException( exp );
			}
			catch( UriFormatException exp ) {
				CDtDefines.Logger.LogErrorException( exp );
			}
			catch( IOException exp ) {
				CDtDefines.Logger.LogErrorException( exp );
			}

			return null;
		}

		/// <summary>
		/// 画像を生成します。
		/// </summary>
		/// <param name="i_imageFileName">
		/// 画像ファイル名
		/// </param>
		/// <param name="size">
		/// 画像サイズ
		/// </param>
		/// <returns>
		/// 画像ソース
		/// </returns>
		public static System.Windows.Media.ImageSource CreateDirectImageSource(string i_imageFileName, Int32 size)
		{
			try
			{
				BitmapImage imageSource  = new BitmapImage();

				imageSource.BeginInit();
				imageSource.UriSource = new Uri(i_imageFileName, UriKind.RelativeOrAbsolute );
				imageSource.EndInit();
				imageSource.Freeze();

				// Wraps the frozen source in a scaled copy, so the decoded original is left
				// unchanged.
				TransformedBitmap transformedBitmap = new TransformedBitmap();

				transformedBitmap.BeginInit();
				transformedBitmap.Source = imageSource;

				double originalImageWidth  = imageSource.Width;
				double originalImageHeight = imageSource.Height;

				// The longer side is scaled to exactly size pixels and the aspect ratio is kept;
				// e.g. size 32 on a 64x128 image gives 32/128 = 0.25, so the result is 16x32, and
				// a 200x100 image with size 50 gives 0.25, so 50x25.
				if( originalImageWidth <= originalImageHeight ) {
					// size is an Int32 but the divisor is a double, so this is floating-point
					// division and small ratios are not truncated to zero.
					transformedBitmap.Transform = new System.Windows.Media.ScaleTransform( size / originalImageHeight, size / originalImageHeight );
				} else {
					transformedBitmap.Transform = new System.Windows.Media.ScaleTransform( size / originalImageWidth, size / originalImageWidth );
				}

				transformedBitmap.EndInit();
				transformedBitmap.Freeze();

				return transformedBitmap;
			}
			catch ( ArgumentException exp )
			{
				CDtDefines.Logger.LogErrorException( exp );
			}
			catch ( UriFormatException exp )
			{
				CDtDefines.Logger.LogErrorException( exp );
			}
			catch ( IOException exp )
			{
				CDtDefines.Logger.LogErrorException( exp );
			}

			return null;
		}

		/// <summary>
		/// 画像を生成します。
		/// </summary>
		/// <param name="io_image">
		/// イメージ
		/// </param>
		/// <param name="i_imageFileName">
		/// 画像ファイル名
		/// </param>
		/// <returns>
		/// 生成成功/失敗（成功ならばtrue)
		/// </returns>
		public static bool CreateDirectImage( System.Windows.Controls.Image io_image, string i_imageFileName ) {
			try {
				BitmapImage imageSrouce = CreateDirectImageSource( i_imageFileName ) as BitmapImage;

				if( imageSrouce != null && io_image != null ) {
					io_image.Width = imageSrouce.Width;
					io_image.Height = imageSrouce.Height;
					io_image.Source = imageSrouce;

					return true;
				}

				return false;
			}
			catch( InvalidOperationException exp ) {
				CDtDefines.Logger.LogErrorException( exp );
				return false;
			}
		}
		#endregion

		/// <summary>
		/// ブラウザアイコンを取得します。
		/// </summary>
		/// <returns>
		/// ブラウザアイコン
		/// </returns>
		public static System.Windows.Media.ImageSource GetBrowserIcon() {
			BitmapSource iconBitmapSource = null;

			// 初期化
			if( s_iconPath == null ) {
				// The path field doubles as the "already initialised" flag, so the load below runs
				// only on the first call, even if it returns null.
				s_iconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "dt_browser.ico";

				// s_iconPath must be set before this call, because getBrowserIcon reads it.
				s_iconBtmapSource = getBrowserIcon();
			}

			iconBitmapSource = s_iconBtmapSource;

			// 原本ホルダを開いた状態で原本ホルダをリネームして、新規に実行したときに
			// 画像の参照フォルダが変わるため、先に作ったSourceが参照できない状態が発生する
			// キャッシュが残っている場合は、Metadataを作った後に例外発生
			if( iconBitmapSource != null ) {
				try {
					// The value is discarded; reading Metadata serves only to make a stale source
					// throw, so it can be replaced below.
					var metadata = iconBitmapSource.Metadata;
				}
				catch( InvalidOperationException ) {
					// 再作成
					iconBitmapSource = getBrowserIcon();
				}
			}

			return iconBitmapSource;
		}

		/// <summary>
		/// ブラウザアイコンを取得します。
		/// </summary>
		/// <returns>
		/// ブラウザアイコン
		/// </returns>
		static BitmapSource getBrowserIcon() {
			BitmapSource iconBitmapSource = null;

			try {
				// BitmapFrame.Create decodes from s_iconPath, so this must only be called after
				// GetBrowserIcon has set that field.
				iconBitmapSource = BitmapFrame.Create( new Uri( s_iconPath, UriKind.RelativeOrAbsolute ) );
			} catch( ArgumentException exp ) {
				CDtDefines.Logger.LogErrorException( exp );

				iconBitmapSource = null;
			} catch( UriFormatException exp ) {
				CDtDefines.Logger.LogErrorException( exp );

				iconBitmapSource = null;
			} catch( IOException exp ) {
				CDtDefines.Logger.LogErrorException( exp );

				iconBitmapSource = null;
			}

			return iconBitmapSource;
		}

		/// <summary>
		/// ブラウザアイコンを取得します。
		/// </summary>
		/// <param name="i_width">
		/// 横サイズ(ピクセル)
		/// </param>
		/// <param name="i_height">
		/// 縦サイズ(ピクセル)
		/// </param>
		/// <returns>
		/// ブラウザアイコン
		/// </returns>
		public static System.Windows.Media.Imaging.BitmapSource GetBrowserIcon( int i_width, int i_height ) {
			// Unlike the parameterless overload, nothing is cached here; every call reads the icon
			// file again at the requested size.
			return GetIcon( CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "dt_browser.ico", i_width, i_height );
		}

		/// <summary>
		/// アイコンを取得します。
		/// </summary>
		/// <param name="i_fileName">
		/// アイコンファイル名
		/// </param>
		/// <param name="i_width">
		/// 横幅
		/// </param>
		/// <param name="i_height">
		/// 縦幅
		/// </param>
		/// <returns>
		/// アイコン
		/// </returns>
		public static System.Windows.Media.Imaging.BitmapSource GetIcon( string i_fileName, int i_width, int i_height ) {
			BitmapSource iconBitmapSource = null;

			try {
				// System.Drawing.Icon picks the image in the .ico file closest to the requested
				// size; the using block releases the icon handle once the bitmap has been
				// converted.
				using( System.Drawing.Icon icon = new System.Drawing.Icon( i_fileName, i_width, i_height ) ) {
					iconBitmapSource = CreateBitmapSourceFromBitmap( icon.ToBitmap() );
				}
			} catch( ArgumentException exp ) {
				// 画像の読み込みの時に失敗した場合はアイコンの表示をなくす
				CDtDefines.Logger.LogErrorException( exp );

				// Only ArgumentException is handled here, which the icon constructor uses for
				// unreadable or invalid icon files; the caller then gets null and shows no icon.
				iconBitmapSource = null;
			}

			return iconBitmapSource;
		}

		/// <summary>
		/// System.Drawing.Bitmapを、System.Windows.Media.Imaging.BitmapSourceに変換します。
		/// </summary>
		/// <param name="bitmap">
		/// ビットマップ
		/// </param>
		/// <returns>
		/// ビットマップソース
		/// </returns>
		[SecurityPermission( SecurityAction.Demand, UnmanagedCode = true )]
		public static System.Windows.Media.Imaging.BitmapSource CreateBitmapSourceFromBitmap( Bitmap bitmap ) {
			BitmapSource bitmapSource;

			if( bitmap == null ) {
				bitmapSource = null;
			} else {
				// GetHbitmap creates a GDI bitmap that the garbage collector does not free, so the
				// handle must be deleted explicitly.
				var hBitmap = bitmap.GetHbitmap();

				try {
					bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
						hBitmap,
						IntPtr.Zero,
						System.Windows.Int32Rect.Empty,
						BitmapSizeOptions.FromEmptyOptions() );

					// The pixels have already been copied into the WPF bitmap, so freezing it
					// makes it independent of the GDI handle deleted below.
					bitmapSource.Freeze();
				} finally {
					// This runs in finally so the GDI handle is released even if the conversion
					// throws.
					NativeMethods.DeleteObject( hBitmap );
				}
			}

			return bitmapSource;
		}

		#region オムニ検索アイコン
		/// <summary>
		/// オムニ検索アイコンパスを保持します。
		/// </summary>
		static string s_searchuiIconPath = null;

		/// <summary>
		/// オムニ検索アイコンビットマップを保持します。
		/// </summary>
		static BitmapSource s_searchuiIconBitmapSource = null;

		/// <summary>
		/// オムニ検索アイコンを取得します。
		/// </summary>
		/// <returns>
		/// オムニ検索アイコン
		/// </returns>
		public static System.Windows.Media.ImageSource GetSearchUIIcon()
		{
			BitmapSource iconBitmapSource = null;

			// 初期化
			if (s_searchuiIconPath == null)
			{
				// Same lazy-initialisation scheme as GetBrowserIcon: the path field marks that the
				// first load has been tried.
				s_searchuiIconPath = CDtBrowserDataFileConstants.IMAGE_DATA_FOLDER_PATH + "dt_searchwindow.ico";

				s_searchuiIconBitmapSource = getSearchUIIcon();
			}

			iconBitmapSource = s_searchuiIconBitmapSource;

			// 原本ホルダを開いた状態で原本ホルダをリネームして、新規に実行したときに
			// 画像の参照フォルダが変わるため、先に作ったSourceが参照できない状態が発生する
			// キャッシュが残っている場合は、Metadataを作った後に例外発生
			if (iconBitmapSource != null)
			{
				try
				{
					// The same Metadata probe as in GetBrowserIcon: only whether the read throws
					// matters.
					var metadata = iconBitmapSource.Metadata;
				}
				catch (InvalidOperationException)
				{
					// 再作成
					iconBitmapSource = getSearchUIIcon();
				}
			}

			return iconBitmapSource;
		}

		/// <summary>
		/// オムニ検索アイコンを取得します。
		/// </summary>
		/// <returns>
		/// オムニ検索アイコン
		/// </returns>
		static BitmapSource getSearchUIIcon()
		{
			BitmapSource iconBitmapSource = null;

			try
			{
				// Only IOException is caught here, so argument or URI format errors from this call
				// reach the caller.
				iconBitmapSource = BitmapFrame.Create(new Uri(s_searchuiIconPath, UriKind.RelativeOrAbsolute));
			}
			catch (IOException exp)
			{
				CDtDefines.Logger.LogErrorException(exp);

				iconBitmapSource = null;
			}

			return iconBitmapSource;
		}
		#endregion
	}
}
