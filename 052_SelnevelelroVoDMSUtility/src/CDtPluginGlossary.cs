using System.Collections.Generic;
using System.Windows;
using Selnevel.iW.Common.Library.Data;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DMS.Exception;
using Selnevel.elroVo.Library.UI;

namespace Selnevel.elroVo.DMS.Utility
{
	/// <summary>
	/// Manages Plugin Glossary.
	/// </summary>
	public class CDtPluginGlossary
	{
		#region << Variable >>
		//Sigleton pattern / A single instance of the class.
		private static CDtPluginGlossary s_pluginGlossary = null;

		//Glossary load lock object
		private static object s_glLoadLock = new object();

		//Glossary Load List<PluginName, Glossary>
		private Dictionary<string, ResourceDictionary> m_glossaryResourceDic = new Dictionary<string, ResourceDictionary>();
		#endregion

		#region << Constructor >>
		/// <summary>
		///  Constructor
		/// </summary>
		private CDtPluginGlossary()
		{
		}
		#endregion
		
		#region << Property >>
		/// <summary>
		/// Instance（Sigleton pattern）
		/// </summary>
		public static CDtPluginGlossary Instance
		{
			get
			{
				if ( s_pluginGlossary == null )
				{
					s_pluginGlossary = new CDtPluginGlossary();
				}
				return s_pluginGlossary;
			}
		}
		#endregion

		#region << Public methods >>
		/// <summary>
		/// Acquires Glossary Resource.
		/// </summary>
		/// <param name="i_pluginResourceName">Plug-in localization resource name.</param>
		/// <exception cref="CDtArgumentException"> null is passed for the argument or does not hit.</exception>
		/// <exception cref="CDtFileNotFoundException">Glossary Files can not be found in the specified resource.</exception>
		public ResourceDictionary GetGlossaryResource( string i_pluginResourceName )
		{
			//Error check
			if ( string.IsNullOrEmpty( i_pluginResourceName ) )
			{
				// An empty name is rejected as well, even though the message says null.
				throw CDtArgumentException.NewInstance( "Argument 'i_pluginResourceName' is null." );
			}

			ResourceDictionary gResource = null;
			// The static lock covers lookup, build and add, so concurrent callers build only one
			// dictionary per name.
			lock ( s_glLoadLock )
			{
				//Return if Resource of Glossary can be acquired
				if ( m_glossaryResourceDic.TryGetValue( i_pluginResourceName, out gResource ) )
				{
					return gResource;
				}

				//Type of resource of Glossary
				gResource = new ResourceDictionary();

				//Acquires glossary resource.
				CDtGlossaryHelper.AddGlossaryResource( gResource.MergedDictionaries, i_pluginResourceName );
				//Add Dictionary
				m_glossaryResourceDic.Add( i_pluginResourceName, gResource );
			}

			return gResource;
		}

		/// <summary>
		/// Read Plug-in Glossary
		/// </summary>
		/// <param name="i_pluginResourceName">Plug-in localization resource name.</param>
		/// <exception cref="CDtArgumentException">"i_pluginResourceName" is null.</exception>
		/// <exception cref="CDtFileNotFoundException">Glossary files can not be found in the specified resource.</exception>
		public void LoadGlossary( string i_pluginResourceName )
		{
			//Error check
			if ( string.IsNullOrEmpty( i_pluginResourceName ) )
			{
				throw CDtArgumentException.NewInstance( "Argument 'i_pluginResourceName' is null." );
			}

			lock ( s_glLoadLock )
			{
				// This builds the same cached entry as GetGlossaryResource without returning it.
				// Calling it again for a loaded name does nothing.
				if ( !m_glossaryResourceDic.ContainsKey( i_pluginResourceName ) )
				{
					//Type of resource of Glossary
					ResourceDictionary gResource = new ResourceDictionary();

					//Acquires glossary resource.
					CDtGlossaryHelper.AddGlossaryResource( gResource.MergedDictionaries, i_pluginResourceName );

					//Add to dictionary.
					m_glossaryResourceDic.Add( i_pluginResourceName, gResource );
				}
			}
		}
		#endregion
	}
}
