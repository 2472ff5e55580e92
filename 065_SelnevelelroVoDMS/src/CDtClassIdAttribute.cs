using System;
using System.Linq;

namespace Selnevel.elroVo.DMS
{
    /// <summary>
    /// This class is added to the class that defines the throw of the error Exception.
    /// It's a class to manage class ID of these methods. But the regular class name is omissible.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class CDtClassIdAttribute : Attribute
    {
        /// <summary>
        /// Each ID is a single byte, 0 to 255.
        /// </summary>
        public CDtClassIdAttribute(byte pluginId, byte moduleId, byte classId)
        {
            this.PluginId = pluginId;
            this.ModuleId = moduleId;
            this.ClassId = classId;
        }

        /// <summary>
        /// This is the plug-in ID.
        /// </summary>
        public byte PluginId
        {
            get;
            private set;
        }
        /// <summary>
        /// This is the module ID.
        /// </summary>
        public byte ModuleId
        {
            get;
            private set;
        }
        /// <summary>
        /// This is the class ID.
        /// </summary>
        public byte ClassId
        {
            get;
            private set;
        }
        /// <summary>
        /// This is the error ID.
        /// Calculated from PluginID/ModuleID/ClassID attribute.
        /// </summary>
        public uint ErrorId
        {
            get
            {
                // The plugin ID fills bits 24-31, the module ID bits 16-23 and the class ID bits
                // 8-15, combined with OR. Bits 0-7 are always zero. Example: 1, 2 and 3 give
                // 0x01020300.
                return (
                        ((uint)this.PluginId << 24)
                        | ((uint)this.ModuleId << 16)
                        | ((uint)this.ClassId << 8));
            }
        }
    } // CDtClassId

}
