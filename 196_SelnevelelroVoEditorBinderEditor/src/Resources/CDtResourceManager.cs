/*
 * Shares a fixed set of XAML resource dictionaries across the windows of the process and looks up
 * resources by key. The static AddProcessResource loads the dictionaries in
 * s_processResourceSource once, caches them in s_processResources, and merges the same instances
 * into each target's MergedDictionaries; RemoveProcessResource takes those instances out again.
 * Each instance can build its own dependency dictionary through LoadDependencyResource.
 * FindResource searches the application resources first and that dictionary second, and
 * SetDefaultChapterName uses it to set the default chapter name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.Editor.Resources {
	/// <summary>
	/// プロセスリソースを管理するクラスです。
	/// BinderLibraryPaneを置換えする場合はプロセスリソースのインポートを変更する必要があります。
	/// </summary>
	public class CDtResourceManager {

		#region フィールド
		/// <summary>クラス名</summary>
		private const string CLASS_NAME = "CDtResourceManager"; 

		/// <summary>
		/// Null until LoadDependencyResource runs; FindResource skips it while it is null.
		/// </summary>
		private ResourceDictionary m_dependencyResource; // メモリ消費対策
		#endregion

		#region プロセスリソース格納パス
		/// <summary>プロセスリソース格納パス</summary>
		/// <remarks>プロセスリソースの取り込みには、このパスにファイルを追加する必要があります。</remarks>
		private static readonly Uri[] s_processResourceSource = new Uri[] {
			new Uri("/elroVo.Editor.Binder.Editor;component/Resources/BitmapResources.xaml", UriKind.Relative),
			new Uri("/elroVo.Editor.Binder.Editor;component/Resources/BinderStyle.xaml", UriKind.Relative)
		};
		#endregion

		#region 依存リソース格納パス
		/// <summary>依存リソース格納パス</summary>
		/// <remarks>依存リソースの取り込みには、このパスにファイルを追加する必要があります。</remarks>
		private static readonly Uri[] s_dependencyResourceSource = new Uri[] {};
		#endregion

		#region プロセスリソース
		/// <summary>現在有効なプロセスリソース</summary>
		private static List<ResourceDictionary> s_processResources = new List<ResourceDictionary>();
		#endregion

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		internal CDtResourceManager() {
			Editor.CDtDefines.Logger.LogFunctionStart(CLASS_NAME + ".コンストラクタ"); 
			
			Editor.CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".コンストラクタ");
		}

		/// <summary>
		/// オブジェクトの内容を文字列にして返します。
		/// </summary>
		/// <returns>オブジェクトの内容を文字列にしたもの。</returns>
		public override string ToString() {
			StringBuilder buff = new StringBuilder();
			buff.Append("Base: ").Append(base.ToString());
			return buff.ToString();
		}

		/// <summary>
		/// ウィンドウのResourcesに格納してあるプロセスリソースをまとめて取り込む。
		/// </summary>
		/// <param name="i_targetDictionary">取り込み対象。</param>
		/// <exception cref="System.ArgumentException">
		///	処置対象(i_targetDictionary)に追加できない場合。
		/// </exception>
		internal static void AddProcessResource(ResourceDictionary i_targetDictionary) {
			try {
				Editor.CDtDefines.Logger.LogFunctionStart(CLASS_NAME + ".AddProcessResource", "Argument1 = {0}", i_targetDictionary); 
				// A null, read-only or fixed-size target is rejected with a logged
				// ArgumentException before anything is loaded.
				if (i_targetDictionary == null	 ||
					i_targetDictionary.IsReadOnly ||
					i_targetDictionary.IsFixedSize) {

					System.ArgumentException exception = new System.ArgumentException("'i_targetDictionary'に追加できない");
					Editor.CDtDefines.Logger.LogError("{0}", exception.Message);
					throw exception;
				}

				lock(s_processResources) {
					// On the first call each source is loaded, cached and merged into the target,
					// and a source that is not a ResourceDictionary is skipped. Later calls merge
					// the cached instances instead of reloading them. The Contains checks keep one
					// dictionary from being merged twice into the same target. If every load
					// fails, the cache stays empty and loading is tried again on the next call.
					if (s_processResources.Count <= 0) {
						for (int index = 0; index < s_processResourceSource.Length; index++) {
							ResourceDictionary dictionary = Application.LoadComponent(s_processResourceSource[index]) as ResourceDictionary;
							if (dictionary != null) {
								s_processResources.Add(dictionary);
								if (!i_targetDictionary.MergedDictionaries.Contains(dictionary)) {
									i_targetDictionary.MergedDictionaries.Add(dictionary);
								}
							}
						}
					}
					else {
						for (int index = 0; index < s_processResources.Count; index++) {
							if (!i_targetDictionary.MergedDictionaries.Contains(s_processResources[index])) {
								i_targetDictionary.MergedDictionaries.Add(s_processResources[index]);
							}
						}
					}
				}
			}
			finally {
				Editor.CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".AddProcessResource"); 
			}
		}

		/// <summary>
		/// 取り込んだプロセスリソースの破棄。
		/// </summary>
		/// <param name="i_targetDictionary">取り込まれたウィンドウのResources。</param>
		/// <exception cref="System.ArgumentException">
		///	処置対象(i_targetDictionary)から削除できない場合。
		/// </exception>
		internal static void RemoveProcessResource(ResourceDictionary i_targetDictionary) {
			try {
				Editor.CDtDefines.Logger.LogFunctionStart(CLASS_NAME + ".RemoveProcessResource" , "Argument1 = {0}" , i_targetDictionary); 
				if ( i_targetDictionary == null		||
					 i_targetDictionary.IsReadOnly	||
					 i_targetDictionary.IsFixedSize) {

					System.ArgumentException exception = new System.ArgumentException("'i_targetDictionary'から削除できない");
					Editor.CDtDefines.Logger.LogError("{0}", exception.Message);
					throw exception;
				}

				// Only the cached instances are removed, so the target's other merged dictionaries
				// stay; before any add has happened this does nothing.
				if (s_processResources.Count > 0) {
					for (int index = 0; index < s_processResources.Count; index++) {
						if (i_targetDictionary.MergedDictionaries.Contains(s_processResources[index])) {
							i_targetDictionary.MergedDictionaries.Remove(s_processResources[index]);
						}
					}
				}
			}
			finally {
				Editor.CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".RemoveProcessResource"); 
			}
		}

		/// <summary>
		/// プロセスリソースがロードされている場合、継続して表示を維持したい画面の取り込み対象により依存編集を解除してプロセスリソースを取り込むので
		/// プロセスリソースがロードされている場合、依存先にマージされるResourceDictionaryのオブジェクト(m_dependencyResource)を作成。
		/// </summary>
		internal void LoadDependencyResource() {
			try {
				Editor.CDtDefines.Logger.LogFunctionStart(CLASS_NAME + ".LoadDependencyResource"); 

				// The dictionary is built once per instance and later calls do nothing; because
				// s_dependencyResourceSource is empty as declared, it stays an empty
				// ResourceDictionary.
				if (m_dependencyResource == null) {
					m_dependencyResource = new ResourceDictionary();
					for (int index = 0; index < s_dependencyResourceSource.Length; index++) {
						ResourceDictionary dictionary = Application.LoadComponent(s_dependencyResourceSource[index]) as ResourceDictionary;
						if (dictionary != null && !m_dependencyResource.MergedDictionaries.Contains(dictionary)) {
							m_dependencyResource.MergedDictionaries.Add(dictionary);
						}
					}
				}
			}
			finally {
				Editor.CDtDefines.Logger.LogFunctionEnd(CLASS_NAME + ".LoadDependencyResource"); 
			}
		}

		/// <summary>
		/// プロセスリソースから指定したキーに一致するリソースを探す。
		/// </summary>
		/// <param name="i_key">リソースのキー。 String 値にする。</param>
		/// <returns>キーに一致したリソース。</returns>
		internal object FindResource(string i_key) {
			object target = null;

			// TryFindResource returns null rather than throwing for a missing key, which lets the
			// dependency dictionary be tried only when the application lookup finds nothing.
			if (Application.Current.Resources != null) {
				target = Application.Current.TryFindResource(i_key);
			}
			if (target == null && m_dependencyResource != null) {
				if (m_dependencyResource.Contains(i_key)) {
					target = m_dependencyResource[i_key];
				}
			}
			return target;
		}

		/// <summary>
		/// 章のデフォルト名を設定
		/// </summary>
		internal void SetDefaultChapterName() {
			// If the key is missing or the resource is not a string, DefaultName is set to null.
			Selnevel.elroVo.DocumentModel.Common.CDtChapterComposition.DefaultName = FindResource("GL_BND_0004_0006") as string;
		}
	}
}
