/*
 * Moves per-type annotation settings between a CDtAnnotationSettingsManager and a CDtSettingData
 * store. The bulk load walks every AnnotationTypes value except None, Unknown, Other and Group.
 * For each type the manager reports as Initialized, it stamps the author on the settings, has the
 * store read into them, and hands back either the read result or the stamped original. The
 * single-type load builds fresh settings with CDtAnnotationDataCreator and returns the stored
 * version when one is read, otherwise the fresh one. The save walks the same types, writes each
 * whose state is not None, and calls SaveFile in a finally block.
 */
using System;
using System.Reflection;

using Selnevel.elroVo.Editor.Annotation.Editor.Manager;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;
using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;
namespace Selnevel.elroVo.Editor.Annotation.Editor.Common.Utility
{
    /// <summary>
    /// CDtAnnotationConfigUtility
    /// </summary>
    internal static class CDtAnnotationConfigUtility
    {
   		#region Constants
        /// <summary>
        /// Prefix for the method names passed to the logger's start and end entries.
        /// </summary>
        private const String TYPE_NAME = "CDtAnnotationConfigUtility";
        #endregion

		#region Load Config Annotation
        /// <summary>
        /// LoadConfigAnnotation
        /// </summary>
        /// <param name="i_authorName"></param>
        /// <param name="io_manager"></param>
        internal static void LoadConfigAnnotation(string i_authorName,CDtAnnotationSettingsManager io_manager)
        {
            IDtSettingData setting = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", String.Empty, io_manager);
                setting = new CDtSettingData();

                // Enum.GetValues yields each declared value of the enum, so a type added to
                // AnnotationTypes is picked up here unless it is added to the skip list below.
                foreach (AnnotationTypes annotationTypes in Enum.GetValues(typeof(AnnotationTypes)))
                {
                    if ((annotationTypes == AnnotationTypes.None) ||
                        (annotationTypes == AnnotationTypes.Unknown) ||
                        (annotationTypes == AnnotationTypes.Other) ||
                        (annotationTypes == AnnotationTypes.Group))
                    {
                        continue;
                    }
                    // Only Initialized types are loaded; a type in any other state keeps its
                    // settings object as it is.
                    if (io_manager.GetAnnotationSettingsState(annotationTypes) == DtAnnotationSettingsState.Initialized)
                    {
                        CDtAbstractAnnotationSettings annotationSetting = io_manager.GetAnnotationSettings(annotationTypes);
                        if (annotationSetting != null)
                        {
                            // The author is set before the read, so the object handed to
                            // ReadAnnotationData already carries it, as does the fallback below.
                            annotationSetting.Author = i_authorName;
                            CDtAbstractAnnotationSettings getAnnotationSetting =
                                setting.ReadAnnotationData(annotationTypes, annotationSetting);
                            // A null result means nothing was read for this type; the manager then
                            // gets back the author-stamped object it supplied, so it still
                            // receives the new author.
                            if (getAnnotationSetting != null)
                            {
                                io_manager.SetAnnotationSettings(getAnnotationSetting);
                            }
                            else
                            {
                                CDtDefines.LOGGER.LogWarning("【ConfigAnnotation】Load: Do not read type[{0}]", annotationTypes.ToString());

                                io_manager.SetAnnotationSettings(annotationSetting);
                            }
                        }
                    }
                }
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Result = {0}", io_manager);
            }
        }

        /// <summary>
        /// Loads one type into a new settings object without touching the manager, which is used
        /// here only in the log entries.
        /// </summary>
        internal static CDtAbstractAnnotationSettings LoadConfigAnnotation(CDtAnnotationSettingsManager io_manager, AnnotationTypes i_annotationType)
        {
            CDtAbstractAnnotationSettings settings = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", io_manager, i_annotationType);

                CDtAbstractAnnotationSettings targetSetting = CDtAnnotationDataCreator.CreateAnnotationSettings(i_annotationType);
                // The cast calls ReadAnnotationData through the IDtSettingData interface, as the
                // other methods do through their interface-typed local.
                CDtAbstractAnnotationSettings setting = ((IDtSettingData)new CDtSettingData()).ReadAnnotationData(i_annotationType, targetSetting);
                // When nothing is read, the freshly created settings from CDtAnnotationDataCreator
                // are returned instead of null.
                if (setting == null)
                {
                    settings = targetSetting;
                }
                else
                {
                    settings = setting;
                }
                return settings;
            }
            finally
            {
                // If an exception escapes before settings is assigned, this logs null as the
                // return value.
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", settings);
            }
        }
        #endregion

		#region Save Config Annotation
        /// <summary>
        /// SaveConfigAnnotation
        /// </summary>
        /// <param name="io_manager"></param>
        internal static void SaveConfigAnnotation(CDtAnnotationSettingsManager io_manager)
        {
            IDtSettingData setting = null;
            try
            {
                CDtDefines.LOGGER.LogFunctionStart(TYPE_NAME + ".SaveConfigAnnotation", "Argument1 = {0}", io_manager);
                setting = new CDtSettingData();

                foreach (AnnotationTypes annotationTypes in Enum.GetValues(typeof(AnnotationTypes)))
                {
                    if ((annotationTypes == AnnotationTypes.None) ||
                        (annotationTypes == AnnotationTypes.Unknown) ||
                        (annotationTypes == AnnotationTypes.Other) ||
                        (annotationTypes == AnnotationTypes.Group))
                    {
                        continue;
                    }
                    // Saving uses a wider test than loading: any state other than None is written,
                    // not only Initialized.
                    if (io_manager.GetAnnotationSettingsState(annotationTypes) != DtAnnotationSettingsState.None)
                    {
                        CDtAbstractAnnotationSettings annotationSetting = io_manager.GetAnnotationSettings(annotationTypes);
                        if (annotationSetting != null)
                        {
                            setting.WriteAnnotationData(annotationTypes, annotationSetting);
                        }
                        else
                        {
                            CDtDefines.LOGGER.LogWarning("【ConfigAnnotation】Save: Do not get setting type[{0}]", annotationTypes.ToString());
                        }
                    }
                }
            }
            finally
            {
                // Runs in finally, so SaveFile is called even when a write above throws,
                // persisting whatever was written up to that point.
                setting.SaveFile();
                CDtDefines.LOGGER.LogFunctionEnd(TYPE_NAME + ".SaveConfigAnnotation", "Result1 = {0}", io_manager);
            }
        }
        #endregion

    }
}
