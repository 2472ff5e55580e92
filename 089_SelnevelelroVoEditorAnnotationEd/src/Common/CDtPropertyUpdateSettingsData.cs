/*
 * Carries one property update as a pair: the kind of change made and the settings object it
 * applies to. It is built either from a text stamp change or from a date settings change.
 */
using Selnevel.elroVo.Editor.Annotation.DataConvert;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.AnnotationSettings;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    internal class CDtPropertyUpdateSettingsData
    {
        internal UpdatedPropertyType UpdatedPropertyTypes { get; private set; }
        /// <summary>
        /// Typed as object, so the reader must cast it to the settings type that matches the
        /// constructor used.
        /// </summary>
        internal object UpdatedSettingsData { get; private set; }

        private CDtPropertyUpdateSettingsData() { }
        internal CDtPropertyUpdateSettingsData(CDtUpdatedStampPropertyType i_updatedTextStampPropertyType, CDtTextStampAnnotationSettings i_textStampSettings)
            : this()
        {
            this.UpdatedPropertyTypes = i_updatedTextStampPropertyType;
            this.UpdatedSettingsData = i_textStampSettings;
        }
        internal CDtPropertyUpdateSettingsData(DtUpdateDateSettingsFlags i_updatedDatePropertyType, CDtDateSettingsData i_dateSettingsData)
            : this()
        {
            // Date flags are wrapped in a new UpdatedPropertyType, whereas the stamp type is
            // assigned directly.
            this.UpdatedPropertyTypes = new UpdatedPropertyType(i_updatedDatePropertyType);
            this.UpdatedSettingsData = i_dateSettingsData;
        }
    }
}
