/*
 * Holds one page composition's print data on top of CDtPageComposition: print settings, a string
 * of newer-format print settings and a list of variable field IDs. Constructors build a page from
 * arguments, copy another composition, or restore one from serialized data. GetObjectData writes
 * the same three keys that the deserializing constructor looks for, along with the base fields
 * _ID, _size, _trimedSize and _documentPageNo. Copy goes through the copying constructor, so print
 * settings and the ID list are duplicated rather than shared. The ID list is exposed only
 * read-only and is changed through UpdateVariableFieldIDList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using Selnevel.elroVo.DocumentModel.Common;

namespace Selnevel.elroVo.Binder
{
  /// <summary>
  /// Page composition
  /// </summary>
  [Serializable]
  public class CDtPage : CDtPageComposition
  {
    #region Properties

    /// <summary>
    /// Print setting
    /// </summary>
    internal CDtPrintSettings PrintSettings
    {
      get;
      set;
    }

    /// <summary>
    /// New specification print settings in Dt V5.3 or later (toml format definition file)
    /// </summary>
    public String PrintSettingsV5_3Later
    {
      get;
      set;
    }

    /// <summary>
    /// Variable field list
    /// </summary>
    public IList<string> VariableFieldIDList
    {
      // Creates an empty list on first read if none exists, as happens after deserializing data
      // without the list key, so the property never returns null. The wrapper returned by
      // AsReadOnly reads the live list, so later updates show through it, but callers cannot add
      // or remove items.
      get
      {
        if (_variableFieldIDList == null)
        {
          this._variableFieldIDList = new List<string>();
        }
        return _variableFieldIDList.AsReadOnly();
      }
    }

    #endregion

    #region Private members

    /// <summary>
    /// Variable field list
    /// </summary>
    private List<string> _variableFieldIDList = null;

    /// <summary>
    /// Key for serialization of the print settings Dt V5.3 or later
    /// </summary>
    protected const string SERIALIZABLE_PRINTSETTINGS_V5_3LATER_KEY = "<PrintSettingsV5_3Later>k__BackingField";

    /// <summary>
    /// List key for serialization of variable field ID
    /// </summary>
    protected const string SERIALIZABLE_VARIABLE_FIELD_ID_LIST_KEY = "_variableFieldIDList";

    /// <summary>
    /// Print setting key for serialization
    /// </summary>
    protected const string SERIALIZABLE_PRINTSETTINGS_KEY = "_printSettings";

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    internal CDtPage()
    {
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);

        this.ID = 0;
        // A null PrintSettings means the page carries no print settings of its own, and the
        // newer-format settings start as an empty string rather than null.
        this.PrintSettings = null;
        this.PrintSettingsV5_3Later = String.Empty;
        this._variableFieldIDList = new List<string>();
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
      }
    }

    /// <summary>
    /// Constractor
    /// </summary>
    /// <param name="i_documentPageNo">Document page number</param>
    /// <param name="i_size">Page Size</param>
    internal CDtPage(int i_documentPageNo, System.Drawing.Size i_size)
    {
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_documentPageNo, i_size);

        this.ID = 0;
        this.DocumentPageNo = i_documentPageNo;
        this.PrintSettings = null;
        this.PrintSettingsV5_3Later = String.Empty;
        this.Size = i_size;
        this._variableFieldIDList = new List<string>();
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
      }
    }


    /// <summary>
    /// Constractor
    /// </summary>
    /// <param name="i_ID">ID</param>
    /// <param name="i_documentPageNo">Document page number</param>
    /// <param name="i_size">Page Size</param>
    /// <param name="i_printSettings">Print setting</param>
    /// <param name="i_variableFieldIdList">List of variable field ID printed on the page composition</param>
    internal CDtPage(uint i_ID, int i_documentPageNo, System.Drawing.Size i_size, CDtPrintSettings i_printSettings, IList<string> i_variableFieldIdList)
    {
      try
      {
        CDtDefines.LOGGER.LogLocalFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_ID, i_documentPageNo, i_size, "CDtPrintSettings", i_variableFieldIdList);

        this.ID = i_ID;
        this.DocumentPageNo = i_documentPageNo;
        this.PrintSettingsV5_3Later = String.Empty;

        // Stores a clone so that later changes to the caller's settings object do not reach this
        // page, and changes made to this page do not reach the caller.
        if (i_printSettings != null)
        {
          this.PrintSettings = i_printSettings.Clone() as CDtPrintSettings;
        }
        else
        {
          this.PrintSettings = null;
        }

        this.Size = i_size;

        // The IDs are copied into a new list for the same reason, and a null argument yields an
        // empty list instead of null.
        if (i_variableFieldIdList != null)
        {
          this._variableFieldIDList = new List<string>(i_variableFieldIdList);
        }
        else
        {
          this._variableFieldIDList = new List<String>();
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogLocalFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
      }
    }

    /// <summary>
    /// Constractor
    /// </summary>
    /// <param name="i_page">Copy source</param>
    internal CDtPage(CDtPageComposition i_page)
      : base(i_page)
    {
      // Dispatches on the exact runtime type. A plain CDtPageComposition gets empty page data and
      // a CDtPage has its data copied. Any other subclass matches neither branch, which leaves
      // PrintSettings null and the ID list unset until the lazy getter creates it.
      Type baseType = i_page.GetType();

      try
      {
        this.PrintSettingsV5_3Later = String.Empty;

        if (baseType == PAGE_COMPOSITION_TYPE)
        {
          this.PrintSettings = null;
          this.PrintSettingsV5_3Later = String.Empty;
          _variableFieldIDList = new List<string>();
        }
        else if (baseType == PAGE_TYPE)
        {
          CDtPage source = i_page as CDtPage;

          if (source.PrintSettings != null)
          {
            this.PrintSettings = source.PrintSettings.Clone() as CDtPrintSettings;
          }
          else
          {
            this.PrintSettings = null;
          }

          // A null source string becomes empty, so the copy never holds null here.
          if (source.PrintSettingsV5_3Later != null)
          {
            this.PrintSettingsV5_3Later = String.Copy(source.PrintSettingsV5_3Later);
          }
          else
          {
            this.PrintSettingsV5_3Later = String.Empty;
          }

          // The getter never returns null, so this branch always runs and copies the items into a
          // list separate from the source's list.
          if (source.VariableFieldIDList != null)
          {
            this._variableFieldIDList = new List<string>(source.VariableFieldIDList);
          }
          else 
          {
            this._variableFieldIDList = new List<string>();
          }
        }
      }
      finally
      {
      }
    }

    /// <summary>
    /// Constractor (deserialization)
    /// </summary>
    /// <param name="i_serialzationInfo">SerializationInfo</param>
    /// <param name="i_context">StreamingContext</param>
    protected CDtPage(SerializationInfo i_serialzationInfo, StreamingContext i_context)
      : base(i_serialzationInfo, i_context)
    {
      try
      {
        if (i_serialzationInfo == null)
        {
          throw new ArgumentNullException("i_serialzationInfo");
        }

        // The base constructor has already run with the same data; this loop picks out only the
        // three keys that GetObjectData adds for this class and ignores all other entries. A key
        // absent from the stream leaves its member at its default, so PrintSettingsV5_3Later stays
        // null rather than empty and the ID list stays null until it is first read.
        SerializationInfoEnumerator enumerator = i_serialzationInfo.GetEnumerator();

        while (enumerator.MoveNext())
        {
          switch (enumerator.Name)
          {
            case SERIALIZABLE_PRINTSETTINGS_V5_3LATER_KEY:
              PrintSettingsV5_3Later = i_serialzationInfo.GetString(
                     SERIALIZABLE_PRINTSETTINGS_V5_3LATER_KEY);
              break;
            case SERIALIZABLE_VARIABLE_FIELD_ID_LIST_KEY:
              _variableFieldIDList = (List<String>)i_serialzationInfo.GetValue(
                     SERIALIZABLE_VARIABLE_FIELD_ID_LIST_KEY, typeof(List<String>));
              break;
            case SERIALIZABLE_PRINTSETTINGS_KEY:
              PrintSettings
                     = (CDtPrintSettings)i_serialzationInfo.GetValue(
                     SERIALIZABLE_PRINTSETTINGS_KEY, typeof(CDtPrintSettings));
              break;
          }
        }
      }
      finally
      {
      }
    }

    #endregion

    #region Public method

    /// <summary>
    /// Serializes the data of the object required to serialize the target object
    /// </summary>
    /// <param name="info">SerializationInfo</param>
    /// <param name="context">StreamingContext</param>
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart("CDtPage.GetObjectData", "Argument1 = {0} : Argument2 = {1}", "SerializationInfo", "i_context");

        if (info == null)
        {
          throw new ArgumentNullException("info");
        }

        // Writes the base class fields by name here, alongside this class's own three keys,
        // without calling the base GetObjectData.
        info.AddValue(SERIALIZABLE_PRINTSETTINGS_V5_3LATER_KEY, PrintSettingsV5_3Later);
        info.AddValue(SERIALIZABLE_VARIABLE_FIELD_ID_LIST_KEY, this._variableFieldIDList, typeof(List<string>));

        info.AddValue("_ID", this._ID);
        info.AddValue("_size", this._size, typeof(Size));
        // The trimmed size is written as a rectangle at the origin that spans the full page; for
        // example, a size of 595 by 842 gives Rectangle(0, 0, 595, 842).
        info.AddValue("_trimedSize", new Rectangle(0, 0, this._size.Width, this._size.Height));
        info.AddValue("_documentPageNo", this._documentPageNo);
        // PrintSettings is written even when it is null, so the stream always carries this key.
        info.AddValue(SERIALIZABLE_PRINTSETTINGS_KEY, PrintSettings);
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd("CDtPage.GetObjectData", null);
      }
    }

    /// <summary>
    /// Page composition copy method
    /// </summary>
    /// <returns>Copy page composition</returns>
    public override CDtPageComposition Copy()
    {
      CDtPage returnValue = null;

      try
      {
        CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);

        // The copying constructor takes its CDtPage branch here, so the new page gets cloned print
        // settings and its own ID list.
        returnValue = new CDtPage(this);
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Return = {0}", returnValue);
      }

      return returnValue;
    }

    /// <summary>
    /// Obtain printing information of page composition as a character string
    /// </summary>
    /// <returns>Printing information (character string of page compositionID, printing layout ID, binding and so on)</returns>
    public override string ToString()
    {
      string returnValue = String.Empty;

      try
      {
        // Every part starts with a separator, so the result itself begins with ", Base:". The ID
        // list prints as the collection's type name, not as its items.
        StringBuilder resultStringBuilder = new StringBuilder();

        resultStringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", Base: {0}", base.ToString());
        resultStringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", PrintSettings: {0}", PrintSettings);
        resultStringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", PrintSettingsV5_3Later: {0}", PrintSettingsV5_3Later);
        resultStringBuilder.AppendFormat(CultureInfo.CurrentCulture, ", VariableFieldIDList: {0}", VariableFieldIDList);

        returnValue = resultStringBuilder.ToString();

      }
      catch (Exception)
      {
        returnValue = String.Empty;
        throw;
      }

      return returnValue;
    }

    /// <summary>
    /// Method for updating the variable field ID list
    /// </summary>
    /// <param name="i_variableFieldIDList">Variable field list</param>
    public void UpdateVariableFieldIDList(IList<string> i_variableFieldIDList)
    {
      try
      {
        CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, "Argument1 = {0}", i_variableFieldIDList);

        // A null list is logged as an error before it is thrown, and the current list is left
        // untouched.
        if (i_variableFieldIDList == null)
        {
          ArgumentNullException error = new ArgumentNullException("i_variableFieldIDList");
          CDtDefines.LOGGER.LogErrorException(error);
          throw error;
        }

        // The list is emptied in place, not replaced, so read-only wrappers already handed out by
        // VariableFieldIDList see the new contents. Passing this page's own VariableFieldIDList
        // therefore ends with an empty list, because Clear also empties the source being read.
        this._variableFieldIDList.Clear();

        foreach (String item in i_variableFieldIDList)
        {
          this._variableFieldIDList.Add(String.Copy(item));
        }
      }
      finally
      {
        CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + MethodInfo.GetCurrentMethod().Name, null);
      }
    }
    #endregion

    #region Private static menber
    /// <summary>
    /// These are compared with GetType() in the copying constructor, which matches only these exact
    /// types and not their subclasses.
    /// </summary>
    private static Type PAGE_COMPOSITION_TYPE = typeof(CDtPageComposition);
    private static Type PAGE_TYPE
           = typeof(CDtPage);
    #endregion

  }
}
