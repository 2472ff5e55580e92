/*
 * Records which annotation property changed as a value of any enum type. A subclass also carries a
 * list of text-stamp block flags. Callers use the internal constructors, since the parameterless
 * ones can only be reached from derived code.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Selnevel.elroVo.Editor.Annotation.DataConvert;

namespace Selnevel.elroVo.Editor.Annotation.Editor.Common
{
    /// <summary>
    /// 注釈情報の更新プロパティ種別クラス
    /// </summary>
    internal class UpdatedPropertyType
    {
        /// <summary>
        /// Typed as Enum so that any enum type fits; it is set only through the constructor.
        /// </summary>
        internal Enum UpdatedPropertyTypes { get; private set; }

        /// <summary>
        /// Leaves UpdatedPropertyTypes null.
        /// </summary>
        protected UpdatedPropertyType()
        { }

        internal UpdatedPropertyType(Enum i_updatedPropertyType) 
            : this()
        {
            this.UpdatedPropertyTypes = i_updatedPropertyType;
        }

    }

    /// <summary>
    /// テキストブロック情報の更新プロパティ種別クラス
    /// </summary>
    internal class CDtUpdatedStampPropertyType : UpdatedPropertyType
    {
        internal IList<DtUpdateTextStampBlockSettingsFlags> UpdateTextStampBlockSettingsFlags { get; private set; }

        private CDtUpdatedStampPropertyType() 
            : base()
        { }

        internal CDtUpdatedStampPropertyType(Enum i_updatedPropertyType, IList<DtUpdateTextStampBlockSettingsFlags> i_updatedBlockPropertyTypes) 
            : base(i_updatedPropertyType)
        {
            // The list is always created and filled with a copy of the caller's items, so a null
            // argument gives an empty list, and later changes to the caller's list do not show
            // here.
            this.UpdateTextStampBlockSettingsFlags = new List<DtUpdateTextStampBlockSettingsFlags>();

            if (i_updatedBlockPropertyTypes != null)
            {
                foreach (DtUpdateTextStampBlockSettingsFlags t in i_updatedBlockPropertyTypes)
                {
                    this.UpdateTextStampBlockSettingsFlags.Add(t);
                }
            }
        }
    }
}
