/*
 * Loads job history records from native memory and turns each into a CDtFaxSendHistory, collected
 * in a CDtFaxSendHistoryData. Read and ReadAll both fetch a folder's property-set array with
 * GetPropsFromFJH and pass each index to readFaxSendHistory; Read keeps only the first match on
 * image path, while ReadAll keeps every record. readFaxSendHistory walks sets, properties and data
 * entries by pointer arithmetic, sends each value by property ID to a typed setter, then fetches a
 * second property set with GetPropsFromJHR and handles its IDs the same way. Each native buffer is
 * freed in a finally block after all reads from it are done. The setters copy one value into
 * managed form and log and swallow conversion errors, so one bad value does not lose the whole
 * record.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Selnevel.elroVo.JobManager.Import
{
    /// <summary>
    /// Reader for usFax UserLvl Send History.
    /// </summary>
    internal static class CDtFaxSendHistoryReader
    {
        #region private definitions

        /// <summary>
        /// Byte strides for stepping through the unmanaged arrays: element i of an array lies at
        /// base + size * i. These sizes must match the native layout, or every element after index
        /// 0 is read from the wrong offset. They are computed once, when the type is initialized.
        /// </summary>
        private static int s_propSetSize = Marshal.SizeOf(typeof(JHDPROPERTYSET));
        private static int s_propSize = Marshal.SizeOf(typeof(JHDPROPERTY));
        private static int s_propDataSize = Marshal.SizeOf(typeof(JHDPROPERTYDATA));
        #endregion

        #region public method

        /// <summary>
        /// Read Fax Send History From FJH by path.
        /// </summary>
        /// <param name="i_targetFolder">Folder path.</param>
        /// <param name="i_targetImagePath">Image path which is given from the caller.</param>
        /// <returns>If success read fax send history from FJH, it return fax send history. Otherwise return null.</returns>
        public static CDtFaxSendHistoryData Read(string i_targetFolder, string i_targetImagePath)
        {
            CDtImporterConstants.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Path={0}", i_targetImagePath);

            // Created before the try so it can be returned after a caught exception. Null is
            // returned only for a non-zero result code or a zero pointer; otherwise the caller
            // gets a list that may be empty.
            var data = new CDtFaxSendHistoryData();
            // Filled in by the native call and released in the finally by FreeFJHData, which also
            // runs on both early null returns.
            JHJOBLOG jobLog = new JHJOBLOG();

            try
            {
                // Get property set array
                string dir = i_targetFolder;
                // On success, sets jobLog.lpJobLogs to an array of dwJobLogCount property sets.
                // The remaining arguments are passed through as given, and any non-zero result is
                // treated as failure.
                uint ret = NativeMethods.GetPropsFromFJH(dir, ref jobLog, 2u, IntPtr.Zero, 131072u);

                if (ret != 0)
                {
                    CDtImporterConstants.Logger.LogError("FJH Read failed({0}) at {1}.", ret, dir);
                    return null;
                }

                // A success code alone is not enough, because a zero pointer would make the
                // pointer arithmetic in readFaxSendHistory start at address zero.
                if (jobLog.lpJobLogs == IntPtr.Zero)
                {
                    CDtImporterConstants.Logger.LogError("FJH Pointer is null or zero({0}) at {1}.", ret, dir);
                    return null;
                }

                // Scans from the last index down to 0 and stops at the first record whose
                // TIFFFilePath equals the requested path, ignoring case, so at most one history is
                // added. For example, with a count of 3, indices 2, 1 and 0 are tried in that
                // order. With a count of 0 the loop does not run and an empty list is returned.
                for (var i = (int)jobLog.dwJobLogCount-1; i >= 0; i--)
                {

                    // The full record, including the second native lookup, is built before the
                    // path is compared, so records that do not match are read as well.
                    var history = readFaxSendHistory(dir, jobLog, i);
                    if (i_targetImagePath.Equals(history.TIFFFilePath, StringComparison.OrdinalIgnoreCase))
                    {
                        data.JobHistoryList.Add(history);
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception ends the scan, but data is still returned below with whatever was
                // added before the failure.
                CDtImporterConstants.Logger.LogErrorException(e);
            }
            finally
            {
                // Runs on every exit path, including the two null returns, and releases the buffer
                // that jobLog refers to.
                NativeMethods.FreeFJHData(ref jobLog);
                CDtImporterConstants.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }

            return data;
        }

        /// <summary>
        /// Read Fax Send History From FJH.
        /// </summary>
        /// <param name="i_targetFolder">Folder path.</param>
        /// <returns>If success read fax send history from FJH, it return fax send history. Otherwise return null.</returns>
        public static CDtFaxSendHistoryData ReadAll(string i_targetFolder)
        {
            CDtImporterConstants.Logger.LogFunctionStart(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name, "Path={0}", i_targetFolder);

            var data = new CDtFaxSendHistoryData();
            JHJOBLOG jobLog = new JHJOBLOG();

            try
            {
                // Get property set array
                string dir = i_targetFolder;
                // Same native request and failure checks as in Read.
                uint ret = NativeMethods.GetPropsFromFJH(dir, ref jobLog, 2u, IntPtr.Zero, 131072u);

                if (ret != 0)
                {
                    CDtImporterConstants.Logger.LogError("FJH Read failed({0}) at {1}.", ret, dir);
                    return null;
                }

                if (jobLog.lpJobLogs == IntPtr.Zero)
                {
                    CDtImporterConstants.Logger.LogError("FJH Pointer is null or zero({0}) at {1}.", ret, dir);
                    return null;
                }

                // Adds every record in index order from 0 to count - 1 without filtering; a count
                // of 0 gives an empty list.
                for (var i = 0; i < jobLog.dwJobLogCount; i++)
                {

                    var history = readFaxSendHistory(dir, jobLog, i);
                    data.JobHistoryList.Add(history);
                }

            }
            catch (Exception e)
            {
                // A failure partway through leaves the earlier records in the list, and that list
                // is still returned.
                CDtImporterConstants.Logger.LogErrorException(e);
            }
            finally
            {
                NativeMethods.FreeFJHData(ref jobLog);
                CDtImporterConstants.Logger.LogFunctionEnd(MethodInfo.GetCurrentMethod().DeclaringType.Name + "." + MethodInfo.GetCurrentMethod().Name);
            }

            return data;
        }

        #endregion

        #region private method

        /// <summary>
        /// Builds one record in two passes over the same nested layout: a set holds dwPropertyCount
        /// properties, and each property holds dwArrayCount data entries that point to dwSize bytes
        /// at lpData. The first pass reads the set at i_index from jobLog. The second pass reads a
        /// set that GetPropsFromJHR builds from that first set.
        /// </summary>
        private static CDtFaxSendHistory readFaxSendHistory(string i_targetDir, JHJOBLOG i_jobLog, int i_index)
        {
            CDtFaxSendHistory history = new CDtFaxSendHistory(i_targetDir);
            // For example, if s_propSetSize were 24 and i_index were 2, the set would be copied
            // from lpJobLogs + 48.
            JHDPROPERTYSET propSet = (JHDPROPERTYSET)Marshal.PtrToStructure(
                                    (IntPtr)i_jobLog.lpJobLogs + (s_propSetSize * i_index), 
                                    typeof(JHDPROPERTYSET));

            for ( int i=0; i<propSet.dwPropertyCount; i++ )
            {
                JHDPROPERTY prop = (JHDPROPERTY)Marshal.PtrToStructure((IntPtr)propSet.lpProperties + (s_propSize * i), typeof(JHDPROPERTY));
                // An ID of 0 or a null data pointer marks an empty slot, which is skipped without
                // touching history.
                if ( ( prop.ulPropertyID == 0 ) || ( prop.lpPropertyData == IntPtr.Zero ) )
                {
                    continue;
                }

                // Each array element is passed to a setter on its own. With single-value setters
                // (isList false), each later element is passed to SetData again after the earlier
                // one.
                for ( int j=0; j<prop.dwArrayCount; j++ )
                {
                    JHDPROPERTYDATA data = (JHDPROPERTYDATA)Marshal.PtrToStructure((IntPtr)prop.lpPropertyData + ( s_propDataSize * j ), typeof(JHDPROPERTYDATA));
                    // Entries with no buffer or a size of zero are skipped before any read, so no
                    // setter dereferences them.
                    if ( ( data.lpData == IntPtr.Zero ) || ( data.dwSize == 0 ) )
                    {
                        continue;
                    }
                    
                    // The property ID decides how the bytes are read, and the last argument
                    // chooses SetListData over SetData. IDs that match none of these branches are
                    // ignored.
                    if ( ( prop.ulPropertyID == NativeMethods.LogServerJobId ) ||
                         ( prop.ulPropertyID == NativeMethods.LogJobId ) ||
                         ( prop.ulPropertyID == NativeMethods.LogPrinterName ) ||
                         ( prop.ulPropertyID == NativeMethods.LogUserName ) ||
                         ( prop.ulPropertyID == NativeMethods.LogBoxId ) ||
                         ( prop.ulPropertyID == NativeMethods.LogErrorDestination ) )
                    {
                        setStrData(data.lpData, prop.ulPropertyID, history, false);
                    }
                    else if ( prop.ulPropertyID == NativeMethods.LogFormName )
                    {
                        setStrData(data.lpData, prop.ulPropertyID, history, true);
                    }
                    else if ( ( prop.ulPropertyID == NativeMethods.LogJobFinalResult ) ||
                              ( prop.ulPropertyID == NativeMethods.LogCurrentStatus ) ||
                              ( prop.ulPropertyID == NativeMethods.LogJobConnStat) )
                    {
                        setIntegerData(data.lpData, prop.ulPropertyID, history, false);
                    }
                    else if ( prop.ulPropertyID == NativeMethods.LogNotification )
                    {
                        setIntegerData(data.lpData, prop.ulPropertyID, history, true);
                    }
                    else if ( prop.ulPropertyID == NativeMethods.LogProcessingTime )
                    {
                        setDateData(data.lpData, prop.ulPropertyID, history, false);
                    }
                    else if ( prop.ulPropertyID == NativeMethods.LogJobPendingTime )
                    {
                        setDateData(data.lpData, prop.ulPropertyID, history, true);
                    }
                    else if ( prop.ulPropertyID == NativeMethods.LogClientJobId )
                    {
                        // Read as a whole CLIENTJOBID structure. This value is always stored with
                        // SetData, never as a list.
                        setClientJobIdData(data.lpData, prop.ulPropertyID, history);
                    }
                }
            }

            // Declared outside the try so the finally can free it even when GetPropsFromJHR
            // returns an error.
            JHDPROPERTYSET jhrPropSet = new JHDPROPERTYSET();
            try
            {
                // Passes the first-pass set by ref, together with the empty jhrPropSet that the
                // call fills in.
                uint ret = NativeMethods.GetPropsFromJHR(i_targetDir, ref propSet, ref jhrPropSet, 131072u);
                if (ret != 0)
                {
                    // Codes 2 and 3 return the record quietly with only the first-pass fields.
                    // Code 13 also sets InvalidData before logging, and any other non-zero code is
                    // only logged. In every case the finally still frees jhrPropSet.
                    if ((ret != 3) && (ret != 2))
                    {
                        if (ret == 13)
                        {
                            history.InvalidData = true;
                        }
                        CDtImporterConstants.Logger.LogError("JHR Read failed({0}) : {1}.", ret, history.JHDID);
                    }
                    return history;
                }

                for ( int i=0; i<jhrPropSet.dwPropertyCount; i++ )
                {
                    JHDPROPERTY jhrProp = (JHDPROPERTY)Marshal.PtrToStructure((IntPtr)jhrPropSet.lpProperties + ( s_propSize * i ), typeof(JHDPROPERTY));
                    if ( ( jhrProp.ulPropertyID == 0 ) || ( jhrProp.lpPropertyData == IntPtr.Zero ) )
                    {
                        continue;
                    }

                    for ( int j=0; j<jhrProp.dwArrayCount; j++ )
                    {
                        JHDPROPERTYDATA data = (JHDPROPERTYDATA)Marshal.PtrToStructure((IntPtr)jhrProp.lpPropertyData + ( s_propDataSize * j ), typeof(JHDPROPERTYDATA));
                        if ( ( data.lpData == IntPtr.Zero ) || ( data.dwSize == 0 ) )
                        {
                            continue;
                        }

                        uint id = jhrProp.ulPropertyID;
                        // Second-pass IDs are literals grouped by how their bytes are read:
                        // strings, string lists, 16-bit booleans, 16-bit numbers and number lists,
                        // a time, 32-bit number lists, a date list, and SIZE structures. The
                        // else-if chain stops at the first match, so a new ID belongs in exactly
                        // one group, and an ID found in no group is dropped silently.
                        if ( ( id == 8450u ) || ( id == 8454u ) || ( id == 8706u ) ||
                             ( id == 8708u ) || ( id == 8709u ) || ( id == 8716u ) ||
                             ( id == 8718u ) || ( id == 8720u ) || ( id == 8722u ) ||
                             ( id == 8746u ) || ( id == 8756u ) || ( id == 8766u ) ||
                             ( id == 8768u ) )
                        {
                            setStrData(data.lpData, id, history, false);
                        }
                        else if ( ( id == 8193u ) || ( id == 8198u ) || ( id == 8200u ) ||
                                  ( id == 8199u ) || ( id == 8201u ) || ( id == 8202u ) ||
                                  ( id == 8204u ) || ( id == 8205u ) || ( id == 8206u ) )
                        {
                            setStrData(data.lpData, id, history, true);
                        }
                        else if ( ( id == 8449u ) || ( id == 8451u ) || ( id == 8707u ) ||
                                  ( id == 8715u ) || ( id == 8717u ) || ( id == 8719u ) ||
                                  ( id == 8721u ) || ( id == 8735u ) || ( id == 8736u ) ||
                                  ( id == 8737u ) || ( id == 8738u ) || ( id == 8745u ) ||
                                  ( id == 8755u ) || ( id == 8765u ) || ( id == 8767u ) )
                        {
                            setBooleanData(data.lpData, id, history, false);
                        }
                        else if ( ( id == 8453u ) || ( id == 8705u ) || ( id == 8747u ) ||
                                  ( id == 8748u ) || ( id == 8749u ) || ( id == 8757u ) ||
                                  ( id == 8758u ) || ( id == 8759u ) || ( id == 8963u ) ||
                                  ( id == 8964u ) )
                        {
                            setShortData(data.lpData, id, history, false);
                        }
                        else if ( ( id == 8196u ) || ( id == 8197u ) || ( id == 8215u ) || ( id == 8216u ) )
                        {
                            setShortData(data.lpData, id, history, true);
                        }
                        else if ( id == 8452u )
                        {
                            setTimeData(data.lpData, id, history, false);
                        }
                        else if ( ( id == 8194u ) || ( id == 8203u ) )
                        {
                            setIntegerData(data.lpData, id, history, true);
                        }
                        else if ( id == 8195u )
                        {
                            setDateData(data.lpData, id, history, true);
                        }
                        else if ( id == 8965u )
                        {
                            setSizeData(data.lpData, id, history, false);
                        }
                        else if ( ( id == 8213u ) || ( id == 8214u ) )
                        {
                            setSizeData(data.lpData, id, history, true);
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path. Values already in history survive the free, because each
                // setter copies the bytes into managed strings, numbers or structures.
                NativeMethods.FreeJHRData(ref jhrPropSet);
            }

            return history;
        }

        /// <summary>
        /// PtrToStringAuto reads a null-terminated string in the platform's default character
        /// encoding, and a null result is stored as an empty string. Like the other setters, it
        /// logs only the listed exception types and keeps going, so the record keeps its other
        /// fields; any other exception type propagates to Read or ReadAll.
        /// </summary>
        private static void setStrData(IntPtr i_dataPtr, uint i_id, CDtFaxSendHistory i_history, bool i_isList)
        {

            try
            {
                string strData = Marshal.PtrToStringAuto(i_dataPtr);
                if ( strData == null ) 
                { 
                    strData = String.Empty; 
                }
                if ( i_isList )
                {
                    i_history.SetListData(i_id, strData, typeof(string));
                }
                else
                {
                    i_history.SetData(i_id, strData);
                }
            }
            catch (ArgumentException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (FormatException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (InvalidCastException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (AccessViolationException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (OverflowException e) { CDtImporterConstants.Logger.LogErrorException(e); }
        }

        private static void setIntegerData(IntPtr i_dataPtr, uint i_id, CDtFaxSendHistory i_history, bool i_isList)
        {
            try
            {
                // Reads 4 bytes and casts them to uint so large values stay positive: bytes FF FF
                // FF FF give 4294967295, not -1, and the result is then widened to long.
                long intData = Convert.ToInt64((uint)Marshal.ReadInt32(i_dataPtr));
                if (i_isList)
                {
                    i_history.SetListData(i_id, intData, typeof(long));
                }
                else
                {
                    i_history.SetData(i_id, intData);
                }
            }
            catch (ArgumentException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (FormatException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (InvalidCastException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (AccessViolationException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (OverflowException e) { CDtImporterConstants.Logger.LogErrorException(e); }
        }

        private static void setShortData(IntPtr i_dataPtr, uint i_id, CDtFaxSendHistory i_history, bool i_isList)
        {
            try
            {
                // Reads 2 bytes as a signed value with no unsigned cast, so 0xFFFF is stored as
                // -1, unlike in setIntegerData.
                long shortData = Convert.ToInt64(Marshal.ReadInt16(i_dataPtr));
                if (i_isList)
                {
                    i_history.SetListData(i_id, shortData, typeof(long));
                }
                else
                {
                    i_history.SetData(i_id, shortData);
                }
            }
            catch (ArgumentException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (FormatException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (InvalidCastException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (AccessViolationException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (OverflowException e) { CDtImporterConstants.Logger.LogErrorException(e); }
        }
        private static void setBooleanData(IntPtr i_dataPtr, uint i_id, CDtFaxSendHistory i_history, bool i_isList)
        {
            try
            {
                // Any non-zero 16-bit value becomes true, and only 0 becomes false.
                bool boolData = Convert.ToBoolean(Marshal.ReadInt16(i_dataPtr));
                if (i_isList)
                {
                    i_history.SetListData(i_id, boolData, typeof(bool));
                }
                else
                {
                    i_history.SetData(i_id, boolData);
                }
            }
			catch (ArgumentException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (FormatException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (InvalidCastException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (AccessViolationException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (OverflowException e) { CDtImporterConstants.Logger.LogErrorException(e); }
        }

		private static void setDateData(IntPtr i_dataPtr, uint i_id, CDtFaxSendHistory i_history, bool i_isList)
		{
			try
			{
				// Copies the native time structure into SYSTEMTIME. A zero or out-of-range field
				// makes the DateTime constructor throw ArgumentOutOfRangeException, which is
				// caught as an ArgumentException and logged, leaving this ID unset.
				var systemTime = (SYSTEMTIME)Marshal.PtrToStructure(i_dataPtr, typeof(SYSTEMTIME));
				// The value is marked DateTimeKind.Local as read, without any time-zone
				// conversion.
				DateTime dateData = new DateTime(systemTime.year, systemTime.month, systemTime.day,
														systemTime.hour, systemTime.minute, systemTime.second, systemTime.millisecond, DateTimeKind.Local);
				if (i_isList)
				{
					i_history.SetListData(i_id, dateData, typeof(DateTime));
				}
				else
				{
					i_history.SetData(i_id, dateData);
				}
			}
			catch (ArgumentException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (FormatException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (InvalidCastException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (AccessViolationException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (OverflowException e) { CDtImporterConstants.Logger.LogErrorException(e); }
		}

        private static void setTimeData(IntPtr i_dataPtr, uint i_id, CDtFaxSendHistory i_history, bool i_isList)
        {
            try
            {
                // The hour is the 16-bit value at offset 2 and the minute is the one at offset 0.
                // A value of 65535 in either becomes 0, so hour 65535 and minute 30 give 00:30.
                // Other values go straight to TimeSpan, which accepts hours above 23: hour 25 and
                // minute 0 give one day and one hour.
                ushort hour = (ushort)Marshal.ReadInt16(i_dataPtr, 2);
                ushort min = (ushort)Marshal.ReadInt16(i_dataPtr);
				if (hour == 65535)
				{
					hour = 0;
				}
				if (min == 65535)
				{
					min = 0;
				}
                TimeSpan timeData = new TimeSpan(hour, min, 0);
                if (i_isList)
                {
                    i_history.SetListData(i_id, timeData, typeof(TimeSpan));
                }
                else
                {
                    i_history.SetData(i_id, timeData);
                }
            }
            catch (ArgumentException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (FormatException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (InvalidCastException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (AccessViolationException e) { CDtImporterConstants.Logger.LogErrorException(e); }
            catch (OverflowException e) { CDtImporterConstants.Logger.LogErrorException(e); }
        }

		private static void setSizeData(IntPtr i_dataPtr, uint i_id, CDtFaxSendHistory i_history, bool i_isList)
		{
			try
			{
				// Copies the whole SIZE structure and stores it unchanged.
				var sizeData = (SIZE)Marshal.PtrToStructure(i_dataPtr, typeof(SIZE));
				if (i_isList)
				{
					i_history.SetListData(i_id, sizeData, typeof(SIZE));
				}
				else
				{
					i_history.SetData(i_id, sizeData);
				}
			}
			catch (ArgumentException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (FormatException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (InvalidCastException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (AccessViolationException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (OverflowException e) { CDtImporterConstants.Logger.LogErrorException(e); }
		}

		/// <summary>
		/// Only a single value is stored for this ID, so it takes no isList flag.
		/// </summary>
		private static void setClientJobIdData(IntPtr i_dataPtr, uint i_id, CDtFaxSendHistory i_history)
		{
			try
			{
				var clientJobIdData = (CLIENTJOBID)Marshal.PtrToStructure(i_dataPtr, typeof(CLIENTJOBID));
				i_history.SetData(i_id, clientJobIdData);
			}
			catch (ArgumentException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (FormatException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (InvalidCastException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (AccessViolationException e) { CDtImporterConstants.Logger.LogErrorException(e); }
			catch (OverflowException e) { CDtImporterConstants.Logger.LogErrorException(e); }
		}
		#endregion
	}
}
