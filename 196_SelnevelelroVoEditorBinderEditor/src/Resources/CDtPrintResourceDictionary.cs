/*
 * Lazily loads the print ribbon group ResourceDictionary from its XAML component and caches it
 * separately for each thread.
 */
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.Resources{
	public static class CDtPrintResourceDictionary {

		/// <summary>
		/// スレッド毎に言語のデータを設定します。
		/// このデータには静的となり複数のモジュールから参照するので、各スレッド独自のデータを維持できる機構が求められます。
		/// </summary>
		/// <remarks>
		/// [ThreadStatic]を付与することで各スレッド独自のデータを保持できるフィールドを作成できる。
		/// </remarks>
		[System.ThreadStatic]
		private static ResourceDictionary _printRibbonGroupResource = null;

		/// <summary>
		/// スレッド毎に言語のデータを返します。
		/// </summary>
		public static ResourceDictionary PrintRibbonGroupResource {
			get {
				if (_printRibbonGroupResource == null) {
					// Each thread loads its own copy on first access; if the loaded object is not
					// a ResourceDictionary, null is returned and loading is retried on the next
					// access.
					_printRibbonGroupResource = Application.LoadComponent(new System.Uri("/elroVo.Editor.Binder.Editor;component/Resources/PrintRibbonGroupResource.xaml", System.UriKind.Relative)) as ResourceDictionary;
				}
				return _printRibbonGroupResource;
			}
		}
	}
}
