/*
 * Keeps one default settings object per annotation type and reads single property values from it.
 * SetDefaultValue replaces or clears the entry for a type, and GetDefaultValue returns null for a
 * type with no entry or otherwise passes the property to that entry's GetPropertyValue. Both
 * methods log entry and exit through the shared logger, with the exit logged in a finally block so
 * it is written even when an exception escapes.
 */
using System;
using System.Collections.Generic;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor
{
    /// <summary>
    /// class to store annotations default settings values
    /// </summary>
    public class CDtAnnotationSettings
    {
        #region Constructor
        /// <summary>
        /// Constructor to initialize members
        /// </summary>
        public CDtAnnotationSettings()
        {
            m_defaultSettings = new Dictionary<AnnotationTypes, CDtAbstractAnnotationSettings>();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Method to set annotation default value
        /// </summary>
        /// <param name="i_annotation">Annotation Type</param>
        /// <param name="i_setting">Settings instance</param>
        [CLSCompliant(false)]
        public void SetDefaultValue(AnnotationTypes i_annotation, CDtAbstractAnnotationSettings i_setting)
        {
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_annotation, i_setting);

                // Removing first lets a second call for the same type replace its entry instead of
                // Add throwing on a duplicate key.
                if (m_defaultSettings.ContainsKey(i_annotation))
                {
                    m_defaultSettings.Remove(i_annotation);
                }

                // A null setting clears the type's default, since the old entry is gone and
                // nothing is added, so later lookups return null.
                if (i_setting != null)
                {
                    m_defaultSettings.Add(i_annotation, i_setting);
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Method to query property value for annotation
        /// </summary>
        /// <param name="i_annotation">AnnotationType</param>
        /// <param name="i_property">Property type</param>
        /// <returns>Value</returns>
        public Object GetDefaultValue(AnnotationTypes i_annotation, AnnotationPropertyType i_property)
        {
            // Declared outside the try so the finally block can log whatever is returned.
            Object o_value = null;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_annotation, i_property);

                if (!m_defaultSettings.ContainsKey(i_annotation))
                {
                    return o_value;
                }

                CDtAbstractAnnotationSettings settings = m_defaultSettings[i_annotation];

                if (settings == null)
                {
                    return o_value;
                }

                // Example: after SetDefaultValue(type, s), a query for that type returns
                // s.GetPropertyValue(property), while a type never set returns null.
                o_value = settings.GetPropertyValue(i_property);
            }
            finally
            {
                // The null returned by either early exit is also logged here.
                CDtDefines.LOGGER.LogFunctionEnd(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "Return = {0}", o_value);
            }

            return o_value;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Dictionary to store setting values
        /// </summary>
        Dictionary<AnnotationTypes, CDtAbstractAnnotationSettings> m_defaultSettings;
        #endregion
    }
}
