using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS.Exception;
using System;
using System.Linq;
using System.Text;

namespace Selnevel.elroVo.DMS.Therefore
{
   /// <summary>
   /// Class for Argument Check
   /// </summary>
   [CDtClassId(5, 3, 2)]
   internal static class CDtArgumentValidator
   {
      /// <summary>
      /// Check for CDtItem
      /// </summary>
      /// <param name="i_item">Item</param>
      public static void ValidateItem(CDtItem i_item)
      {
         // The null check has to come first, because reading Location on a null item would throw
         // NullReferenceException instead of the argument exception.
         if (i_item == null)
         {
            throw CDtArgumentException.NewInstance("i_item is null");
         }

         if (i_item.Location == null)
         {
            throw CDtArgumentException.NewInstance("i_item.Location is null");
         }
      }

      /// <summary>
      /// Check for null string
      /// </summary>
      /// <param name="i_stringValue">string object</param>
      public static void ValidateNullString(string i_stringValue)
      {
         if (i_stringValue == null)
         {
            throw CDtArgumentException.NewInstance("i_stringValue is null");
         }
      }

      /// <summary>
      /// Check for Empty or WhiteSpace
      /// </summary>
      /// <param name="i_stringValue">string object</param>
      public static void ValidateString(string i_stringValue)
      {
         // Null, "" and whitespace-only strings such as "  " all throw.
         if (string.IsNullOrEmpty(i_stringValue) || string.IsNullOrWhiteSpace(i_stringValue))
         {
            throw CDtArgumentException.NewInstance("i_stringValue is Null or Empty or WhiteSpace");
         }
      }

      /// <summary>
      /// Check Item type.
      /// </summary>
      /// <param name="i_item">item.</param>
      /// <param name="i_expectedItemType">Expected item type.</param>
      public static void ValidateItemType(CDtItem i_item, DtItemType i_expectedItemType)
      {
         // i_item must not be null, because this method does not check it; call ValidateItem
         // first.
         if (!i_item.FileType.Equals(i_expectedItemType))
         {
            throw CDtArgumentException.NewInstance("Expected i_item is " + i_expectedItemType + " but i_item :" + i_item.FileType);
         }
      }

      /// <summary>
      /// Check Item type.
      /// </summary>
      /// <param name="i_item">item.</param>
      /// <param name="i_expectedItemTypeList">Expected item type.</param>
      public static void ValidateItemType(CDtItem i_item, DtItemType[] i_expectedItemTypeList)
      {
         // An empty list never contains the type, so it always throws. For expected types X and Y
         // with item type Z, the message reads "Expected i_item is [X][Y] but i_item :[Z]".
         if (!i_expectedItemTypeList.Contains(i_item.FileType))
         {
            StringBuilder message = new StringBuilder();
            message.Append("Expected i_item is ");
            foreach (var type in i_expectedItemTypeList)
            {
               message.Append("[").Append(type).Append("]");
            }

            message.Append(" but i_item :");
            message.Append("[").Append(i_item.FileType).Append("]");
            throw CDtArgumentException.NewInstance(message.ToString());
         }
      }

      /// <summary>
      /// Verify types of Item Combination
      /// </summary>
      /// <param name="i_sourceItem">Source item</param>
      /// <param name="i_destItem">Destination item</param>
      public static void VeridateItemTypeCombination(CDtItem i_sourceItem, CDtItem i_destItem)
      {
         // UNKNOWN is rejected before the types are compared, so two UNKNOWN items never pass as
         // the same type.
         if (i_sourceItem.FileType == DtItemType.UNKNOWN || i_destItem.FileType == DtItemType.UNKNOWN)
         {
            throw CDtArgumentException.NewInstance("Item 'FileType' must be specified. DtItemType.UNKNOWN cannot be accepted.");
         }
         else if (i_sourceItem.FileType != i_destItem.FileType)
         {
            throw CDtArgumentException.NewInstance("You tried to overwrite an item onto different type of item. e.g. move a folder onto a file.");
         }
      }
   }
}
