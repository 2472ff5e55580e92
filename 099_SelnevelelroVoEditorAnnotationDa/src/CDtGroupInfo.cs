namespace Selnevel.elroVo.Editor.Annotation.DataConvert
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using Selnevel.elroVo.DocumentModel.PDFModel.PDFModelCommon;

    /// <summary>Structure of the group information
    /// </summary>
    public class CDtGroupInfo
    {
        /// <summary>List of the grouped annotationID</summary>
        private List<uint> m_groupIDList;

        /// <summary>restric flag</summary>
        private DtRestrictOperationFlags m_restrict;

        /// <summary>Gets or sets the grouped annotation ID</summary>
        [CLSCompliant(false)]
        public uint ID { get; set; }

        /// <summary>Gets the list of the grouped annotationID</summary>
        [CLSCompliant(false)]
        public IList<uint> IDList
        {
            get
            {
                // The live list is returned, so callers that add or remove IDs change this group
                // directly.
                return this.m_groupIDList;
            }
        }

        /// <summary>Gets or sets a value indicating whether the grouped annotation is selected.</summary>
        public bool Selected { get; set; }

        /// <summary>Gets or sets the grouped annotation x-position from containing page's left edge</summary>
        public double X { get; set; }

        /// <summary>Gets or sets the grouped annotation y-position from containing page's upper edge</summary>
        public double Y { get; set; }

        /// <summary>Gets or sets the grouped annotation width with pixel unit.</summary>
        public double Width { get; set; }

        /// <summary>Gets or sets the grouped annotation height with pixel unit.</summary>
        public double Height { get; set; }

        /// <summary>Gets or sets the drawing mode of group configuration line</summary>
        public DtGroupDrawingMode DrawingMode { get; set; }

        /// <summary>Gets a value indicating whether the restricted power inherited.</summary>
        public bool IsUpdateRestrict { get; internal set; }

        /// <summary>Initializes a new instance of the <see cref="CDtGroupInfo"/> class.</summary>
        public CDtGroupInfo()
        {
            // Restrictions start at DT_RESTRICT_NONE, and IsUpdateRestrict stays false until
            // SetRestrictFlag is called.
            this.m_restrict = DtRestrictOperationFlags.None;
            this.m_groupIDList = new List<uint>();
            this.Selected = false;
            this.X = 0.0;
            this.Y = 0.0;
            this.Width = 0.0;
            this.Height = 0.0;
            this.DrawingMode = DtGroupDrawingMode.None;
            this.IsUpdateRestrict = false;
        }

        /// <summary>
        /// To string.
        /// </summary>
        /// <returns>strings.</returns>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("ID : ").Append(this.ID);
            string idListStr = string.Empty;
            // The list can be null on a clone of a group whose list was null. Each ID is followed
            // by a comma, giving for example "3,7,".
            if (this.IDList != null)
            {
                foreach (uint id in this.IDList)
                {
                    idListStr += id + ",";
                }
            }

            builder.Append(", IDList : ").Append(idListStr);
            builder.Append(", Select : ").Append(this.Selected);
            builder.Append(", X : ").Append(this.X);
            builder.Append(", Y : ").Append(this.Y);
            builder.Append(", Width : ").Append(this.Width);
            builder.Append(", Height : ").Append(this.Height);
            builder.Append(", DrawingMode : ").Append(this.DrawingMode);
            builder.Append(", RestrictOperationFlags : ").Append(this.m_restrict);
            builder.Append(", IsUpdateRestrict : ").Append(this.IsUpdateRestrict);
            return builder.ToString();
        }

        /// <summary>Clone.
        /// </summary>
        /// <returns> return shallow copy.</returns>
        public CDtGroupInfo Clone()
        {
            CDtGroupInfo groupInfo = new CDtGroupInfo();
            groupInfo.ID = this.ID;
            if (this.m_groupIDList != null)
            {
                // IDs are copied into the clone's own list, so later changes to either list leave
                // the other untouched. All other members are plain values.
                foreach (uint id in this.m_groupIDList)
                {
                    groupInfo.m_groupIDList.Add(id);
                }
            }
            else
            {
                // A null list stays null in the clone.
                groupInfo.m_groupIDList = null;
            }

            groupInfo.Selected = this.Selected;
            groupInfo.X = this.X;
            groupInfo.Y = this.Y;
            groupInfo.Width = this.Width;
            groupInfo.Height = this.Height;
            groupInfo.DrawingMode = this.DrawingMode;
            groupInfo.m_restrict = this.m_restrict;
            groupInfo.IsUpdateRestrict = this.IsUpdateRestrict;

            return groupInfo;
        }

        /// <summary>Set operation restrict flags</summary>
        /// <param name="i_restrictFlag">restrict flags.</param>
        public void SetRestrictFlag(DtRestrictOperationFlags i_restrictFlag)
        {
            // Setting flags also sets IsUpdateRestrict, which makes
            // CDtAbstractAnnotationDrawingInfo.CanGroup return false for any annotation that holds
            // this group. MergeRestrictFlag does not set it.
            m_restrict = i_restrictFlag;
            this.IsUpdateRestrict = true;
        }

        /// <summary>Mearge operation restrict flags</summary>
        /// <param name="i_restrictFlag">restrict flags.</param>
        public void MergeRestrictFlag(DtRestrictOperationFlags i_restrictFlag)
        {
            // Bitwise OR only adds restrictions and leaves IsUpdateRestrict unchanged.
            m_restrict |= i_restrictFlag;
        }

        /// <summary>Can you move ?
        /// </summary>
        /// <returns> false:You can't move.</returns>
        public bool IsMovable()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.Move))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you resize ?
        /// </summary>
        /// <returns> false:You can't resize.</returns>
        public bool IsResizable()
        {
            // A group is never resizable, whatever its flags.
            return false;
        }

        /// <summary>Can you copy ?
        /// </summary>
        /// <returns> false:You can't copy.</returns>
        public bool CanCopy()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.Copy))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you remove ?
        /// </summary>
        /// <returns> false:You can't remove.</returns>
        public bool CanRemove()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.Remove))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you change zindex ?
        /// </summary>
        /// <returns> false:You can't change zindex.</returns>
        public bool CanChangeZindex()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.ChangeZindex))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you group ?
        /// </summary>
        /// <returns> false:You can't group.</returns>
        public bool CanGroup()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.Group))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>Can you group cancel ?
        /// </summary>
        /// <returns> false:You can't group cancel.</returns>
        public bool CanGroupCancel()
        {
            if (m_restrict.HasFlag(DtRestrictOperationFlags.GroupCancel))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
