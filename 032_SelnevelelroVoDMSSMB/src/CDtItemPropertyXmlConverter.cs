/*
 * Reads item property definitions from XML attributes into CDtItemProperty objects without values.
 * It also resolves type names to Type objects and converts strings to property values. Attribute
 * names are the shared constants. Boolean flags count as set only when the text equals "TRUE",
 * ignoring case. Type names are looked up first through Type.GetType and then across every loaded
 * assembly.
 */
using System;
using System.Security.Principal;
using System.Xml.XPath;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;

namespace Selnevel.elroVo.DMS.SMB
{
	public abstract class CDtItemPropertyXmlConverter
	{
		// xml element names
		protected const string TRUE = "TRUE";
		protected const string NodeNameItemPropertyElement = "ItemProperty";
		protected const string NodeURIItemPropertyElement = "";
		// xml attribute names
		protected const string AttributeNameItemName = "Name";
		protected const string AttributeNameTypeName = "Type";
		protected const string AttributeNameCanonicalName = "CanonicalName"; 
		protected const string AttributeNameDisplayName = "DisplayName"; 
		protected const string AttributeNameIsRequired = "Required";
		protected const string AttributeNameIsVisible = "Visible";
		protected const string AttributeNameSearchable = "Searchable";
		protected const string AttributeNameElrovoImplType = "ElrovoImplType";
		protected const string AttributeNameUserEditable = "UserEditable";
		protected const string AttributeNameSystemEditable = "SystemEditable";
		protected const string AttributeNameDateOnly = "DateOnly";
		protected const string AttributeNameOwner = "Owner"; 

		/// <summary>
		/// Reads each attribute of the current node. XPathNavigator.GetAttribute returns an empty
		/// string for a missing attribute, so absent flags become false rather than throwing.
		/// </summary>
		public static CDtItemProperty ConvertXmlElementToItemPropertyWithoutValue(IXPathNavigable i_navigable)
		{
			if (i_navigable == null) {
				// Null input throws rather than returning an empty property.
				throw CDtArgumentException.NewInstance("Argument i_navigable is null.");
			}
			XPathNavigator xmlNavigater = i_navigable.CreateNavigator();
			CDtItemProperty property = new CDtItemProperty();
			property.Item					= xmlNavigater.GetAttribute(AttributeNameItemName, xmlNavigater.NamespaceURI);
			// A missing or empty Type attribute makes GetTypeFromTypeName throw, so every
			// definition must name a type.
			property.Format					= GetTypeFromTypeName(xmlNavigater.GetAttribute(AttributeNameTypeName, xmlNavigater.NamespaceURI));
			property.CanonicalName			= xmlNavigater.GetAttribute(AttributeNameCanonicalName, xmlNavigater.NamespaceURI);
			// The raw attribute text is passed through the glossary lookup rather than stored
			// directly.
			property.DisplayName			= CDtNetworkDriveCabinetEnvironment.GetGlossaryDicValue(xmlNavigater.GetAttribute(AttributeNameDisplayName, xmlNavigater.NamespaceURI));
			property.IsRequired				= TRUE.Equals(xmlNavigater.GetAttribute(AttributeNameIsRequired, xmlNavigater.NamespaceURI),	StringComparison.OrdinalIgnoreCase);
			property.IsVisible				= TRUE.Equals(xmlNavigater.GetAttribute(AttributeNameIsVisible, xmlNavigater.NamespaceURI),		StringComparison.OrdinalIgnoreCase);
			property.IsSearchable			= TRUE.Equals(xmlNavigater.GetAttribute(AttributeNameSearchable, xmlNavigater.NamespaceURI),	StringComparison.OrdinalIgnoreCase);
			// "basic" in any case selects a basic property; any other text, including a missing
			// attribute, selects an extension property.
			if ("BASIC".Equals(xmlNavigater.GetAttribute(AttributeNameElrovoImplType, xmlNavigater.NamespaceURI), StringComparison.OrdinalIgnoreCase)) {
				property.ItemProprtyTypeELROVO = DtItemProprtyType.BASIC_ITEM_PROPERTY;
			} else {
				property.ItemProprtyTypeELROVO = DtItemProprtyType.EXTENSION_ITEM_PROPERTY;
			}
			property.IsUserEditable			= TRUE.Equals(xmlNavigater.GetAttribute(AttributeNameUserEditable, xmlNavigater.NamespaceURI),		StringComparison.OrdinalIgnoreCase);
			property.IsSystemEditable		= TRUE.Equals(xmlNavigater.GetAttribute(AttributeNameSystemEditable, xmlNavigater.NamespaceURI),	StringComparison.OrdinalIgnoreCase);
			property.DateOnly				= TRUE.Equals(xmlNavigater.GetAttribute(AttributeNameDateOnly, xmlNavigater.NamespaceURI),			StringComparison.OrdinalIgnoreCase);
			int	owner						= 0;
			// Example: Owner="2" stores (DtPropertyOwner)2 without checking that the enum defines
			// it. A missing or non-numeric value falls back to MFP.
			if ( int.TryParse( xmlNavigater.GetAttribute( AttributeNameOwner, xmlNavigater.NamespaceURI ), out owner ) ) {
				property.Owner = (DtPropertyOwner)owner;
			} else {
				property.Owner = DtPropertyOwner.MFP;
			}

			// The result describes only the definition; any value has to be assigned separately.
			property.Value = null;

			return property;
		}
		
		/// <summary>
		/// Only string is supported as a target. For example, ("5", typeof(int)) throws "Failed in
		/// type conversion: String[5] -&gt; System.Int32". Null arguments throw before that.
		/// </summary>
		public static object ConvertStringToItemPropertyValue(string i_value, Type i_convertToType)
		{
			if (i_value == null) {
				throw CDtArgumentException.NewInstance("Argument i_Value is null.");
			}			
			if (i_convertToType == null) {
				throw CDtArgumentException.NewInstance("Argument i_ConvertToType is null.");
			}
			object convertedValue = null;
			if ( i_convertToType.Equals( typeof ( string ) ) ) {
				convertedValue = i_value;
			} else {
				ThrowArgumentExceptionTypeConvertFailed( i_value, i_convertToType );
			}
			return convertedValue;
		}
		/// <summary>
		/// Never returns normally; every path throws an argument exception.
		/// </summary>
		private static void ThrowArgumentExceptionTypeConvertFailed( string i_value, Type i_convertToType )
		{
			if ( i_convertToType == null ) {
				throw CDtArgumentException.NewInstance( "Argument i_convertToType is null." );
			}
			throw CDtArgumentException.NewInstance( "Failed in type conversion: String[" + i_value + "] -> " + i_convertToType.ToString() );
		}

		/// <summary>
		/// A null or empty name throws; otherwise the result may still be null when no loaded
		/// assembly defines the type.
		/// </summary>
		public static Type GetTypeFromTypeName(string typeName)
		{
			if(string.IsNullOrEmpty(typeName))
			{
				throw CDtArgumentException.NewInstance("Argument(typeName) is null.");
			}
			return getTypeFromTypeNameCore(typeName);
		}
		/// <summary>
		/// Type.GetType with an unqualified name searches only the calling assembly and the core
		/// library. The loop then tries each loaded assembly, and the first one that defines the
		/// name wins.
		/// </summary>
		private static Type getTypeFromTypeNameCore(string typeName)
		{
			Type type = Type.GetType(typeName);
			if( type == null ) {
				var assemblys = AppDomain.CurrentDomain.GetAssemblies();
				foreach(var assembly in assemblys) {
					type = assembly.GetType(typeName);
					if(type != null) {
						break;
					}
				}
			}
			return type;
		}
	}
	
}
