using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Selnevel.elroVo.Binder.Common;

namespace Selnevel.elroVo.Binder
{
  /// <summary>
  /// Print setting value invalidity converter class
  /// </summary>
  public static class CDtInvalidAttributeValueConverter
  {
    #region Private constant

    /// <summary>
    /// Log class name
    /// </summary>
    private const string LOG_CLASS_NAME = "CDtInvalidAttributeValueConverter";

    #endregion


    #region Public method

    /// <summary>
    /// Document print setting value invalidity setting value conversion attempt (Specification of attribute).
    /// </summary>
    /// <param name="i_defaultPrintSettings">Default print setting</param>
    /// <param name="i_documentPrintSettings">Document print setting</param>
    /// <param name="i_printMode">Print mode</param>
    /// <param name="i_attribute"> Target confirmation execution DtAttribute</param>
    /// <param name="io_attributeValue">Attribute value</param>
    /// <returns>True Conversion executed. False Conversion not executed.</returns>
    public static bool TryConvertDocumentAttributeValue(CDtPrintSettings i_defaultPrintSettings, CDtPrintSettings i_documentPrintSettings, DtPrintMode i_printMode, DtAttribute i_attribute, ref object io_attributeValue)
    {
      // Document level: orientation always comes from the document settings, and changed values
      // are set on the attribute rather than removed.
      bool returnValue = false;

      try
      {
        if (i_defaultPrintSettings == null)
        {
          throw new ArgumentNullException("i_defaultPrintSettings");
        }
        if (i_documentPrintSettings == null)
        {
          throw new ArgumentNullException("i_documentPrintSettings");
        }
        // The document settings are read here, so their PaperOrient value must unbox to
        // DtPaperOrient.
        DtPaperOrient paperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
        returnValue = tryConvertCommonAttributeValue(i_defaultPrintSettings, i_printMode, paperOrient, DtAttributeTarget.Document, i_attribute, ref io_attributeValue);
      }
      finally
      {
      }
      return returnValue;
    }

    /// <summary>
    /// Document print setting value invalidity setting value conversion attempt (Specification of print setting)
    /// </summary>
    /// <param name="i_defaultPrintSettings">Default print setting</param>
    /// <param name="i_printMode">Print mode</param>
    /// <param name="io_documentPrintSettings">Document print setting</param>
    /// <returns>True Conversion executed. False Conversion not executed.</returns>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "P/Invoke method uses window procedure style output arguments too many. -> C++ Catches IDtPrintSettings, returns the value of LONG")]
    public static bool TryConvertDocumentAttributeValue(CDtPrintSettings i_defaultPrintSettings, DtPrintMode i_printMode, ref CDtPrintSettings io_documentPrintSettings)
    {
      // Each attribute's value is read from the caller's object, and replacements are written to a
      // clone. The caller's original instance is never modified; the ref parameter is pointed at
      // the clone at the end.
      bool returnValue = false;

      try
      {
        if (i_defaultPrintSettings == null)
        {
          throw new ArgumentNullException("i_defaultPrintSettings");
        }
        if (io_documentPrintSettings == null)
        {
          throw new ArgumentNullException("io_documentPrintSettings");
        }
        IDtPrintSettings printSettings = io_documentPrintSettings.Clone();
        // All attributes are judged against the one orientation read before the loop, even if
        // PaperOrient itself is replaced inside it.
        DtPaperOrient paperOrient = (DtPaperOrient)io_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
        IList<DtAttribute> attributeList = io_documentPrintSettings.GetAttributeList();
        foreach (DtAttribute dtAttribute in attributeList)
        {
          object value = io_documentPrintSettings.GetValue(dtAttribute);
          returnValue = tryConvertCommonAttributeValue(i_defaultPrintSettings, i_printMode, paperOrient, DtAttributeTarget.Document, dtAttribute, ref value);
          if (returnValue)
          {
            printSettings.SetValue(dtAttribute, value);
          }
        }
        io_documentPrintSettings = printSettings as CDtPrintSettings;
      }
      finally
      {
      }

      return returnValue;
    }


    /// <summary>
    /// Caution! When return value is false, io_chapterPrintSettings : Unset! When caller does not assume to be settled, variables for receiving should be output.
    /// A chapter print setting value invalidity setting value conversion attempt (Specification of attribute)
    /// </summary>
    /// <param name="i_defaultPrintSettings">Default print setting</param>
    /// <param name="i_documentPrintSettings">Document print setting</param>
    /// <param name="i_chapterPrintSettings">Chapter print setting</param>
    /// <param name="i_printMode">Print mode</param>
    /// <param name="i_attribute">Target confirmation execution DtAttribute</param>
    /// <param name="io_attributeValue">Attribute value</param>
    /// <returns>True Conversion executed. False Conversion not executed.</returns>
    public static bool TryConvertChapterAttributeValue(CDtPrintSettings i_defaultPrintSettings, CDtPrintSettings i_documentPrintSettings, CDtPrintSettings i_chapterPrintSettings, DtPrintMode i_printMode, DtAttribute i_attribute, ref object io_attributeValue)
    {
      // Unlike the document and page overloads, a null attribute value is rejected here.
      bool returnValue = false;

      try
      {
        if (i_defaultPrintSettings == null)
        {
          throw new ArgumentNullException("i_defaultPrintSettings");
        }
        if (i_documentPrintSettings == null)
        {
          throw new ArgumentNullException("i_documentPrintSettings");
        }
        if (i_chapterPrintSettings == null)
        {
          throw new ArgumentNullException("i_chapterPrintSettings");
        }
        if (io_attributeValue == null)
        {
          throw new ArgumentNullException("io_attributeValue");
        }
        // A chapter's own PaperOrient takes precedence, and the document's orientation is used
        // only when the chapter does not set one.
        DtPaperOrient paperOrient;
        if (i_chapterPrintSettings.IsExistAttribute(DtAttribute.PaperOrient))
        {
          paperOrient = (DtPaperOrient)i_chapterPrintSettings.GetValue(DtAttribute.PaperOrient);
        }
        else
        {
          paperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
        }
        returnValue = tryConvertCommonAttributeValue(i_defaultPrintSettings, i_printMode, paperOrient, DtAttributeTarget.Chapter, i_attribute, ref io_attributeValue);
      }
      finally
      {
      }
      return returnValue;
    }

    /// <summary>
    /// Caution! When return value is false, io_chapterPrintSettings : Unset! When caller does not assume to be settled, variables for receiving should be output.
    /// A chapter print setting value invalidity setting value conversion attempt (Specification of print setting)
    /// </summary>
    /// <param name="i_defaultPrintSettings">Default print setting</param>
    /// <param name="i_paperOrient">Paper direction</param>
    /// <param name="i_printMode">Print mode</param>
    /// <param name="io_chapterPrintSettings">Chapter print setting</param>
    /// <returns>True Conversion executed. False Conversion not executed.</returns>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "P/Invoke method uses window procedure style output arguments too many. -> C++ Catches IDtPrintSettings, returns the value of LONG")]
    public static bool TryConvertChapterAttributeValue(CDtPrintSettings i_defaultPrintSettings, DtPaperOrient i_paperOrient, DtPrintMode i_printMode, ref CDtPrintSettings io_chapterPrintSettings)
    {
      bool returnValue = false;

      try
      {
        if (i_defaultPrintSettings == null)
        {
          throw new ArgumentNullException("i_defaultPrintSettings");
        }
        if (io_chapterPrintSettings == null)
        {
          throw new ArgumentNullException("io_chapterPrintSettings");
        }
        // Work is done on a clone so the loop reads from an unchanged source while attributes are
        // removed from or set on the copy.
        IDtPrintSettings printSettings = io_chapterPrintSettings.Clone();
        IList<DtAttribute> attributeList = printSettings.GetAttributeList();
        foreach (DtAttribute dtAttribute in attributeList)
        {
          object value = io_chapterPrintSettings.GetValue(dtAttribute);
          var isConverted = tryConvertCommonAttributeValue(i_defaultPrintSettings, i_printMode, i_paperOrient, DtAttributeTarget.Chapter, dtAttribute, ref value);
          if (isConverted)
          {
            // A null converted value means the attribute is removed from the chapter, not stored
            // as null.
            if (value == null)
            {
              printSettings.RemoveAttribute(dtAttribute);
            }
            else
            {
              printSettings.SetValue(dtAttribute, value);
            }
          }
        }
        io_chapterPrintSettings = printSettings as CDtPrintSettings;
      }
      finally
      {
      }
      return returnValue;
    }


    /// <summary>
    /// Page print setting value invalidity setting value conversion attempt (attribute specification)
    /// </summary>
    /// <param name="i_defaultPrintSettings">Default print setting</param>
    /// <param name="i_documentPrintSettings">Document print setting</param>
    /// <param name="i_printMode">Print mode</param>
    /// <param name="i_attribute">Target confirmation execution chapter DtAttribute</param>
    /// <param name="io_attributeValue">Attribute value</param>
    /// <returns>True Conversion executed. False Conversion not executed.</returns>
    public static bool TryConvertPageAttributeValue(CDtPrintSettings i_defaultPrintSettings, CDtPrintSettings i_documentPrintSettings, DtPrintMode i_printMode, DtAttribute i_attribute, ref object io_attributeValue)
    {
      bool returnValue = false;

      try
      {
        if (i_defaultPrintSettings == null)
        {
          throw new ArgumentNullException("i_defaultPrintSettings");
        }
        if (i_documentPrintSettings == null)
        {
          throw new ArgumentNullException("i_documentPrintSettings");
        }
        DtPaperOrient paperOrient = (DtPaperOrient)i_documentPrintSettings.GetValue(DtAttribute.PaperOrient);
        returnValue = tryConvertCommonAttributeValue(i_defaultPrintSettings, i_printMode, paperOrient, DtAttributeTarget.Page, i_attribute, ref io_attributeValue);
      }
      finally
      {
      }

      return returnValue;
    }

    /// <summary>
    /// Page print setting value invalidity setting value conversion attempt (Specification of print setting)
    /// </summary>
    /// <param name="i_defaultPrintSettings">Default print setting</param>
    /// <param name="i_paperOrient">Paper direction</param>
    /// <param name="i_printMode">Print mode</param>
    /// <param name="io_pagePrintSettings">Page print setting</param>
    /// <returns>True Conversion executed. False Conversion not executed.</returns>
    [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "P/Invoke method uses window procedure style output arguments too many. -> C++ Catches IDtPrintSettings, returns the value of LONG")]
    public static bool TryConvertPageAttributeValue(CDtPrintSettings i_defaultPrintSettings, DtPaperOrient i_paperOrient, DtPrintMode i_printMode, ref CDtPrintSettings io_pagePrintSettings)
    {
      bool returnValue = false;

      try
      {
        if (i_defaultPrintSettings == null)
        {
          throw new ArgumentNullException("i_defaultPrintSettings");
        }
        if (io_pagePrintSettings == null)
        {
          throw new ArgumentNullException("io_pagePrintSettings");
        }
        // Same clone-then-reassign pattern as the chapter overload, so the caller's original page
        // settings stay untouched.
        IDtPrintSettings printSettings = io_pagePrintSettings.Clone();
        IList<DtAttribute> attributeList = io_pagePrintSettings.GetAttributeList();
        foreach (DtAttribute dtAttribute in attributeList)
        {
          object value = io_pagePrintSettings.GetValue(dtAttribute);
          var isConverted = tryConvertCommonAttributeValue(i_defaultPrintSettings, i_printMode, i_paperOrient, DtAttributeTarget.Page, dtAttribute, ref value);
          if (isConverted)
          {
            // At page level a conversion always yields null, so a converted attribute is removed
            // from the page settings.
            if (value == null)
            {
              printSettings.RemoveAttribute(dtAttribute);
            }
            else
            {
              printSettings.SetValue(dtAttribute, value);
            }
          }
        }
        io_pagePrintSettings = printSettings as CDtPrintSettings;
      }
      finally
      {
      }
      return returnValue;
    }


    #endregion

    #region Private method

    /// <summary>
    /// Common of a print setting value invalidity setting value conversion attempt
    /// </summary>
    /// <param name="i_defaultPrintSettings">Default print setting</param>
    /// <param name="i_printMode">Print mode</param>
    /// <param name="i_paperOrient">Paper direction</param>
    /// <param name="i_attributeTarget">DtAttributeTarget to confirm</param>
    /// <param name="i_attribute">Target confirmation execution DtAttribute</param>
    /// <param name="io_attributeValue">Attribute value</param>
    /// <returns>True Conversion executed. False Conversion not executed.</returns>
    private static bool tryConvertCommonAttributeValue(CDtPrintSettings i_defaultPrintSettings, DtPrintMode i_printMode, DtPaperOrient i_paperOrient, DtAttributeTarget i_attributeTarget, DtAttribute i_attribute, ref object io_attributeValue)
    {
      // Shared rule for all three levels. An attribute is considered only when attribute
      // information exists for it at this level, and it is converted only when IsRoundMustValue is
      // false for the print mode.
      bool returnValue = false;
      object convertedValue = null;

      try
      {
        DtAttributeProperty attributeProperty = DtAttributeProperty.NoSetting;
        bool bSuccess = CDtAttributeInformation.TryGetAttributeProperty(i_attributeTarget, i_attribute, out attributeProperty);
        if (bSuccess)
        {
          bool isRoundAlwaysAttribute;
          isRoundAlwaysAttribute = CDtAttributeInformation.IsRoundMustValue(i_attributeTarget, i_attribute, i_printMode);

          if (isRoundAlwaysAttribute == false)
          {
            // Only a document has a replacement value. Chapter and page settings are converted to
            // null so the attribute is dropped there. An unlisted target also leaves null.
            switch (i_attributeTarget)
            {
                
              case DtAttributeTarget.Document:                
                convertedValue = getAttributeRoundValue(i_defaultPrintSettings, i_paperOrient, i_attribute, attributeProperty);

                break;

              case DtAttributeTarget.Chapter:
              case DtAttributeTarget.Page:
                convertedValue = null;
                break;
              default:
                break;
            }
            // Conversion is reported only when the new value differs. Boxed enums compare equal on
            // the same type and value, so an attribute that already holds its replacement returns
            // false and stays untouched.
            if (!object.Equals(convertedValue, io_attributeValue))
            {
              io_attributeValue = convertedValue;
              returnValue = true;
            }
          }
        }
      }
      finally
      {
      }

      return returnValue;
    }

    /// <summary>
    /// Retrieves the attribute conversion value
    /// </summary>
    /// <param name="i_defaultPrintSettings">Default printing setting</param>
    /// <param name="i_paperOrient">Paper orientation</param>
    /// <param name="i_attribute">Attribute to be acquired</param>
    /// <param name="i_property">Property of acquired attribute information to get value</param>
    /// <returns>Conversion value</returns>
    private static object getAttributeRoundValue(CDtPrintSettings i_defaultPrintSettings, DtPaperOrient i_paperOrient, DtAttribute i_attribute, DtAttributeProperty i_property)
    {
      // With RoundPaperOrient set, the value depends only on the attribute and the orientation,
      // never on the default settings. Such an attribute that is not listed below yields null.
      object returnValue = null;

      try
      {
        if (i_property.HasFlag(DtAttributeProperty.DependPaperOrient))
        {
          if (i_attribute == DtAttribute.BindingLocation)
          {
            // Portrait binds on the Left; every other orientation binds on the Upper edge.
            if (i_paperOrient == DtPaperOrient.Portrait)
            {
              returnValue = DtBindingLocation.Left;
            }
            else
            {
              returnValue = DtBindingLocation.Up;
            }
          }
          else if (i_attribute == DtAttribute.StaplePosition)
          {
            // Both orientations give None.
            if (i_paperOrient == DtPaperOrient.Portrait)
            {
              returnValue = DtStaplePosition.None;
            }
            else
            {
              returnValue = DtStaplePosition.None;
            }
          }
          else if (i_attribute == DtAttribute.BookOpening)
          {
            // Portrait gives Right20; any other orientation gives Left20.
            if (i_paperOrient == DtPaperOrient.Portrait)
            {
              returnValue = DtBookOpening.OPENING_RIGHT;
            }
            else
            {
              returnValue = DtBookOpening.OPENING_LEFT;
            }
          }
          else
          {
            //No corresponding judgment for other attributes
          }
        }
        else
        {
          // Without the orientation flag, the replacement is whatever the default print settings
          // hold for the attribute.
          returnValue = i_defaultPrintSettings.GetValue(i_attribute);
        }
      }
      finally
      {
      }

      return returnValue;
    }


    #endregion
  }
}
