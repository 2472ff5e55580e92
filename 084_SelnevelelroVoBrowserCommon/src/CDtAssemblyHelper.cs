/*
 * Resolves plugin types by assembly name and class name, then creates instances and reads
 * properties through reflection. FindAssembly first scans the assemblies already loaded in the
 * current AppDomain for one with a matching simple name that also contains the class. Only if none
 * matches does it load "<name>.dll" from the install path, optionally under a relative subfolder.
 * The name-based CreateInstance chains FindAssembly, the Type lookup and the Type-based
 * CreateInstance, logging every failure and wrapping it in CDtCreateInstanceException.
 * LoadAssembly preloads a file by path and only logs failures, so the loaded assembly can later be
 * found by FindAssembly's AppDomain scan.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Selnevel.elroVo.Browser.Common
{
	/// <summary>
	/// アセンブリ操作ヘルパークラス＞インスタンス化や情報取得ができる
	/// </summary>
	public static class CDtAssemblyHelper
	{
		/// <summary>
		/// 拡張子
		/// </summary>
		const string ASSEMBLY_EXTENSION = ".dll";

		/// <summary>
		/// インスタンス生成
		/// </summary>
		/// <param name="i_value">Assemblyの名前</param>
		/// <param name="i_className">クラス名（名前空間を含む）</param>
		/// <param name="i_args">生成時に必要な引数</param>
		/// <param name="i_assemblyFolderRelativePath">コントローラーから見たアセンブリのあるフォルダの相対パス</param>
		/// <returns>生成されたインスタンス</returns> 
		public static object CreateInstance(string i_value, string i_className, object[] i_args, string i_assemblyFolderRelativePath)
		{
			// Covers both lookup failures (CDtAssemblyNotFoundException from FindAssembly) and
			// construction failures; a construction failure arrives here already logged and
			// wrapped by the Type-based overload, and is logged and wrapped once more.
			try
			{
				// FindAssembly returns an assembly only when GetType(i_className) on it is
				// non-null, so the Type handed on here is never null.
				return CreateInstance(FindAssembly(i_value, i_className, i_assemblyFolderRelativePath).GetType(i_className), i_args);
			}
			catch (Exception e)
			{
				CDtDefines.Logger.LogErrorException(e);
				throw new CDtCreateInstanceException("インスタンスの生成に失敗しました。", e);
			}
		}

		/// <summary>
		/// インスタンス生成
		/// </summary>
		/// <param name="i_value">Assemblyの名前</param>
		/// <param name="i_className">クラス名（名前空間を含む）</param>
		/// <param name="i_args">生成時に必要な引数</param>
		/// <returns>生成されたインスタンス</returns>
		public static object CreateInstance(string i_value, string i_className, object[] i_args)
        {
			// An empty relative path makes FindAssembly look directly in the install path.
			return CreateInstance(i_value, i_className, i_args, "");
		}
		
		/// <summary>
		/// インスタンス生成(Type版、引数なし)
		/// </summary>
		/// <param name="i_type">Type</param>
		/// <returns>生成されたインスタンス</returns>
		public static object CreateInstance(Type i_type)
		{
			// Null arguments make InvokeMember choose the parameterless constructor.
			return CreateInstance(i_type, null);
		}
		/// <summary>
		/// インスタンス生成(Type版)
		/// </summary>
		/// <param name="i_type">Type</param>
		/// <param name="i_args">生成時に必要な引数</param>
		/// <returns>生成されたインスタンス</returns>
		public static object CreateInstance(Type i_type, object[] i_args)
		{
			try
			{
				// 引数チェック
				if (i_type == null)
				{
					// A null type yields null rather than an exception, so callers such as
					// CDtDialogImple must handle a null result.
					return null;
				}

				// Reflectionのメソッドを取得（実体はインスタンス）
				return i_type.InvokeMember(null, BindingFlags.CreateInstance, null, null, i_args, Thread.CurrentThread.CurrentCulture);
			}
			catch (Exception e)
			{
				// The original exception is logged before wrapping, so its stack trace is recorded
				// even if the caller catches the wrapper silently.
				CDtDefines.Logger.LogErrorException(e);
				throw new CDtCreateInstanceException("インスタンスの生成に失敗しました。", e);
			}
		}

		/// <summary>
		/// プロパティの取得
		/// </summary>
		/// <param name="i_value">Assemblyの名前</param>
		/// <param name="i_className">クラス名（名前空間を含む）</param>
		/// <param name="i_propertyName">プロパティ名</param>
		/// <param name="i_targetInstance">取得したいプロパティの存在するインスタンス</param>
		/// <returns>プロパティのインスタンス</returns>
		public static object GetProperty(string i_value, string i_className, string i_propertyName, object i_targetInstance)
		{
			// This looks in the loaded assemblies, then in the install folder. A lookup failure surfaces as
			// CDtAssemblyNotFoundException, while invocation errors propagate unwrapped and
			// unlogged.
			return InvokeMethod(FindAssembly(i_value, i_className).GetType(i_className), i_propertyName, i_targetInstance, BindingFlags.GetProperty, null);
		}

		/// <summary>
		/// アセンブリの取得
		/// </summary>
		/// <param name="i_value">アセンブリの名前</param>
		/// <param name="i_className">クラス名</param>
		/// <param name="i_assemblyFolderRelativePath">コントローラーから見たアセンブリのあるフォルダの相対パス</param>
		/// <returns>アセンブリ</returns>
		public static Assembly FindAssembly(string i_value, string i_className, string i_assemblyFolderRelativePath)
        {
			try
			{
				// 実行ディレクトリを取得
				string l_path = CDtBrowserApplicationPathManager.InstallPath;

				// 相対パス指定の場合には実行ディレクトリと結合
				if (!string.IsNullOrEmpty(i_assemblyFolderRelativePath))
				{
					// No separator is inserted between InstallPath and the folder, only after the
					// folder: InstallPath "C:\app\" with "plugins" gives "C:\app\plugins\".
					l_path += (i_assemblyFolderRelativePath + Path.DirectorySeparatorChar);
				}

                // アセンブリのパス
                if (i_value != null)
                {
                    string l_assemblyName = i_value.Substring(0, i_value.IndexOf(",", StringComparison.OrdinalIgnoreCase));
                    // 同じ名前のアセンブリが既に読み込まれていて、クラスを持っていればそれを使う
                    // (コアアセンブリに含まれるプラグインは、プラグインフォルダに DLL を持たない)
                    foreach (Assembly l_loadedAssembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        // Both the case-insensitive name and the presence of the class must match;
                        // a same-named assembly without the class is skipped and the file on disk
                        // is loaded instead.
                        if (string.Equals(l_loadedAssembly.GetName().Name, l_assemblyName, StringComparison.OrdinalIgnoreCase)
                            && (null != l_loadedAssembly.GetType(i_className)))
                        {
                            return l_loadedAssembly;
                        }
                    }
                    // "Foo.Plugin" becomes "Foo.Plugin.dll"; when i_value is null the path stays
                    // the folder itself, LoadFrom fails, and the failure is wrapped below.
                    l_path += l_assemblyName + ASSEMBLY_EXTENSION;
                }

				// アセンブリのフルパス
                Assembly l_assembly = Assembly.LoadFrom(l_path.ToString());
                // 既にロードされているDLLをロードしようとしても、戻り値はnullにならず
                // ロードされているDLLのAssembly情報を返す。
                if (null != l_assembly.GetType(i_className))
                {
                    return l_assembly;
                }
                else
                {
                    // The file loaded but does not define the class.
                    throw new CDtAssemblyNotFoundException("アセンブリが存在しません。");
                }

			}
			catch (CDtAssemblyNotFoundException)
			{
				// Rethrown unchanged so the exception from the branch above is not nested inside a
				// second CDtAssemblyNotFoundException.
				throw;
			}
			catch (Exception e)
			{
				// Any other failure, such as a missing file, a bad image or a malformed name, is
				// reported as CDtAssemblyNotFoundException with the cause kept as the inner
				// exception.
				throw new CDtAssemblyNotFoundException("アセンブリが存在しません。", e);
			}
		}

		/// <summary>
		/// アセンブリの取得
		/// </summary>
		/// <param name="i_value">アセンブリの名前</param>
		/// <param name="i_className">クラス名</param>
		/// <returns>アセンブリ</returns>
		public static Assembly FindAssembly(string i_value, string i_className)
		{
			// Same lookup with no subfolder, that is, directly under the install path.
			return FindAssembly(i_value, i_className, "");
		}

		/// <summary>
		/// Reflectionメソッドを呼び出し
		/// </summary>
		/// <param name="i_type">Type</param>
		/// <param name="i_methodName">メソッド名</param>
		/// <param name="i_targetInstance">呼び出したいメソッドの存在するインスタンス</param>
		/// <param name="i_bindingType">BindingFlags</param>
		/// <param name="i_args">メソッドに渡すパラメータ配列</param>
		/// <returns>呼んだメソッドの戻り値</returns>
		public static object InvokeMethod(Type i_type, string i_methodName, object i_targetInstance, BindingFlags i_bindingType, object[] i_args)
        {
			// 引数チェック
			if (i_type == null)
			{
				// A null type returns null; exceptions raised by InvokeMember are not caught here
				// and propagate to the caller unlogged.
				return null;
			}

			// Reflectionのメソッドを取得（実体はインスタンス）
			return i_type.InvokeMember(i_methodName, i_bindingType, null, i_targetInstance, i_args, Thread.CurrentThread.CurrentCulture);
		}

		/// <summary>
		/// アセンブリロード
		/// </summary>
		/// <param name="i_assemblyName">アセンブリ名</param>
        /// <param name="i_assemblyFolderRelativePath">コントローラーから見たアセンブリのあるフォルダの相対パス</param>
        public static void LoadAssembly(string i_assemblyName, string i_assemblyFolderRelativePath)
        {
            // 実行ディレクトリを取得
            string l_path = CDtBrowserApplicationPathManager.InstallPath;

            // 相対パス指定の場合には実行ディレクトリと結合
            if (!string.IsNullOrEmpty(i_assemblyFolderRelativePath))
            {
                // Path built as in FindAssembly: InstallPath, then the folder plus a separator.
                l_path += (i_assemblyFolderRelativePath + Path.DirectorySeparatorChar);
            }


            if (i_assemblyName != null)
            {
                // Unlike FindAssembly, no extension is appended, so i_assemblyName must already be
                // a file name such as "Foo.Plugin.dll".
                l_path += i_assemblyName;
            }

			// 存在していたら
			if (File.Exists(l_path))
			{
                // アセンブルロード
                try
                {
                    // The returned Assembly is discarded; the load only matters because
                    // FindAssembly later finds it among the AppDomain's loaded assemblies.
                    Assembly.LoadFrom(l_path);
                }
                catch (Exception e)
                {
                    // Load errors are logged and swallowed, so a broken assembly does not stop the
                    // caller.
                    CDtDefines.Logger.LogErrorException(e);
                    //アセンブリが見つからない場合はLogを出力して継続する。
                }
            }
            else
            {
                // A missing file is not an error either; only the full path is logged.
                CDtDefines.Logger.LogError("アセンブリが存在しません. assemblyPath={0}", l_path);
            }
		}
	}
}
