/*
 * Decides whether a variable field refers to any database field. The internal overload chooses the
 * test by field type. Text fields are handed to the private overload, which parses the field's
 * rich-text XAML and looks for TextBlock elements under FlowDocument paragraphs. All other fields
 * are read as image fields and count when their image database field name is non-empty.
 */
using System.Globalization;
using System.Xml;

namespace Selnevel.elroVo.Editor.Variable.VariableLib.Field
{
	/// <summary>フィールドの解析を担うクラス</summary>
	internal static class CDtFieldAnalyzer
	{
		/// <summary>指定した可変フィールドにデータベースフィールドが1つでも存在するか検査する。</summary>
		/// <param name="i_Field">指定する可変フィールド</param>
		/// <returns>データベースフィールドが1つでもある場合は true，無い場合は false</returns>
		internal static bool ExistDBField( CDtField i_Field )
		{
			bool bRet = false;

			// The as-cast gives null for fields that are not text fields, which sends them to the
			// image-field check in the else branch.
			CDtTextField textField = i_Field as CDtTextField ;
			if( textField != null )
			{
				// The text field's property is read as CDtTextFieldProperty, and its XAML string
				// decides the result.
				bRet = ExistDBField( ( textField.FieldProperty as CDtTextFieldProperty ).RTBXamlString ) ;

			}
			else if( string.IsNullOrEmpty( ( ( i_Field as CDtImageField ).FieldProperty as CDtImageFieldProperty ).ImageSetting.ImageDBField.DBFieldName ) == false )
			{
				// An image field counts only when the DBFieldName of its ImageDBField is neither
				// null nor empty.
				bRet = true ;
			}
			return bRet ;
		}

		/// <summary>XAMLを元にデータベースフィールドが1つでもあるか検査する。</summary>
		/// <param name="i_XamlString">Xamlテキスト</param>
		/// <returns>データベースフィールドが１つでもある場合は true，無い場合は false</returns>
		private static bool ExistDBField( string i_XamlString )
		{
			bool bRet = false ;

			// The XPath needs a prefix because the XAML elements sit in the WPF presentation
			// namespace, and an unprefixed name would not match them. The result is
			// //NAMESPACE:FlowDocument/NAMESPACE:Paragraph/NAMESPACE:TextBlock, with the prefix
			// bound below.
			string searchString = string.Format( CultureInfo.InvariantCulture , "//{0}:FlowDocument/{0}:Paragraph/{0}:TextBlock" , "NAMESPACE" ) ;
			XmlDocument xmlDocument = new XmlDocument( ) ;
			// With no resolver, loading does not fetch external resources such as DTDs named in
			// the markup.
			xmlDocument.XmlResolver = null ;

			// Malformed XAML makes LoadXml throw an XmlException, which is not caught here and
			// reaches the caller.
			xmlDocument.LoadXml( i_XamlString ) ;

			XmlNamespaceManager namespaceMgr = new XmlNamespaceManager( xmlDocument.NameTable ) ;
			namespaceMgr.AddNamespace( "NAMESPACE" , "http://schemas.microsoft.com/winfx/2006/xaml/presentation" ) ; // Add the default namespace.

			// Only a TextBlock that is a direct child of a Paragraph, itself a direct child of a
			// FlowDocument, matches. Each such TextBlock is taken to mean a database field is
			// present.
			if( xmlDocument.SelectNodes( searchString , namespaceMgr ).Count >0 ) bRet = true ;

			return bRet ;
		}
	}
}
