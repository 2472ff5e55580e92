// 
// @file CIwDALVINIAEditGroup.cs
// @brief Managed content edit group class source file
// 
// @attention - 
// 
// @date 2013/03/27 新規作成
// 
using System;
using System.Windows;
using Selnevel.iW.Wrapper.CPDFL;
using Selnevel.iW.Wrapper.CPDFL.Common;

namespace Selnevel.iW.Wrapper.CPDFL.ThreadManaged
{
    /// <summary>
    /// Managed content edit group class
    /// @ingroup DALVINIA_NATIVEAPI_WRAPPER_THREADMANAGED
    /// </summary>
    public class CIwDALVINIAEditGroup : CIwDALVINIAEditObject
    {

        /// <summary>
        /// Edit group class on Concrete Native Program Layer
        /// </summary>
        private Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditGroup ManagedEditGroup
        {
            // The base-class edit object is cast with 'as', so this yields null when the attached
            // object is not a managed edit group. Every method below reads it inside the delegate
            // given to CIwThread.Run, so a null here surfaces as an exception caught in that
            // delegate and handed to verifyWrapperException.
            get
            {
                return ManagedEditObject as Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditGroup;
            }
        }


        /// <summary>
        /// Constructor
        /// </summary>
        internal CIwDALVINIAEditGroup()
            : base()
        {
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="i_attachEditGroup">Edit group class on Concrete Native Program Layer</param>
        /// <param name="i_attachThread">Synchronous thread destination for which column operation has been carried out</param>
        public CIwDALVINIAEditGroup(Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditGroup i_attachEditGroup, CIwSynchronousThread i_attachThread)
        {
            // Both arguments are checked before anything is attached, so a failed check throws
            // with no managed object attached and no thread stored.
            try
            {
                Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAEditObject tempManagedEditObject = null;

                //null確認
                if (i_attachEditGroup == null)
                {
                    // The exception is built first so its message can be logged before it is
                    // thrown; its InnerException is always null, since only a parameter name is
                    // given.
                    ArgumentNullException tempException = new ArgumentNullException("i_attachEditGroup");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;
                }
                if (i_attachThread == null)
                {
                    ArgumentNullException tempException = new ArgumentNullException("i_attachThread");
                    CIwDefines.LOGGER.LogError("{0}, InnerException : {1}", tempException.Message, tempException.InnerException);
                    throw tempException;
                }


                // The managed group goes through a base-typed local because Attach takes the
                // general edit object; ManagedEditGroup recovers the group type later through its
                // cast.
                tempManagedEditObject = i_attachEditGroup;

                Attach(tempManagedEditObject);
                // Every public method below hands its work to CIwThread.Run, so this must be set
                // for any of them to work.
                CIwThread = i_attachThread;
            }
            finally
            {
            }
        }


        /// <summary>
        /// Convert to string
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            return this.GetType().FullName;

        }


        /// <summary>
        /// Get Contents edit class.
        /// </summary>
        /// <param name="io_patternMatchingOption">[IN]pattern matching option / [OUT]pattern matching option</param>
        /// <returns>Contents edit class</returns>
        public CIwDALVINIAContentsEditor GetContentsEditor(ref IwPatternMatchingOption io_patternMatchingOption)
        {
            // The delegate given to Run cannot throw out to the caller here, so it records any
            // exception in this local, and verifyWrapperException receives it once Run has
            // returned.
            System.Exception wrapperException = null;
            CIwDALVINIAContentsEditor returnContentsEditor = null;
            // The option is converted to uint under checked arithmetic before any thread work. An
            // option whose int value is negative, such as -1, throws OverflowException here.
            uint patternMatchingOption = checked((uint)(int)io_patternMatchingOption);

            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(delegate()
                {
                    try
                    {
                        Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAContentsEditor managedContentsEditor = null;
                        // The captured uint lets the managed call update the option. The result is
                        // wrapped with the same CIwThread, so the returned editor sends its work
                        // to this object's thread.
                        managedContentsEditor = ManagedEditGroup.GetContentsEditor(ref patternMatchingOption);
                        returnContentsEditor = new CIwDALVINIAContentsEditor(managedContentsEditor, CIwThread);
                    }
                    catch (Exception tempException)
                    {
                        CIwDefines.LOGGER.LogErrorException(tempException);
                        wrapperException = tempException;
                    }
                });
                // The option is written back only after this check. The checked cast back to int
                // throws OverflowException for a returned value above int.MaxValue, for example
                // 0x80000000.
                CIwCommon.verifyWrapperException(wrapperException);
                io_patternMatchingOption = (IwPatternMatchingOption)checked((int)patternMatchingOption);
            }
            finally
            {
            }
            // This stays null if the delegate failed before assigning it.
            return returnContentsEditor;
        }


        /// <summary>
        /// Set optional content
        /// </summary>
        /// <param name="i_optionalContent">optional content</param>
        public void SetOptionalContent(CIwDALVINIAOptionalContent i_optionalContent)
        {
            System.Exception wrapperException = null;

            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(delegate()
                {
                    try
                    {
                        // i_optionalContent is dereferenced inside the delegate. A null argument
                        // therefore raises NullReferenceException there, which is logged and
                        // passed to verifyWrapperException rather than reported as an
                        // ArgumentNullException.
                        ManagedEditGroup.SetOptionalContent(i_optionalContent.ManagedOptionalContent);
                    }
                    catch (Exception tempException)
                    {
                        CIwDefines.LOGGER.LogErrorException(tempException);
                        wrapperException = tempException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
        }


        /// <summary>
        /// Priece information is generated in the information as a 1 page.
        /// </summary>
        /// <param name="i_batesNumberData">Bates number data</param>
        /// <returns>Priece information set by the old value when it has a nonzero value that retains a pointer to a new Piece information set and (nullptr) return.</returns>
        public CIwDALVINIAPieceInfo CreatePieceInfo(CIwBatesNumberData i_batesNumberData)
        {
            System.Exception wrapperException = null;
            CIwDALVINIAPieceInfo returnPieceInfo = null;

            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(delegate()
                {
                    try
                    {
                        Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAPieceInfo retManagedPieceInfo = null;
                        // The Bates number data is passed to the managed layer as given, without
                        // wrapping or conversion.
                        retManagedPieceInfo = ManagedEditGroup.CreatePieceInfo(i_batesNumberData);
                        // A null result from the managed layer is returned as null, not wrapped,
                        // so callers must test the returned piece information for null.
                        if (retManagedPieceInfo != null)
                        {
                            returnPieceInfo = new CIwDALVINIAPieceInfo(retManagedPieceInfo, CIwThread);
                        }
                    }
                    catch (Exception tempException)
                    {
                        CIwDefines.LOGGER.LogErrorException(tempException);
                        wrapperException = tempException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnPieceInfo;
        }


        /// <summary>
        /// Get Piece information
        /// </summary>
        /// <returns>When there were no Piece information, they are (nullptr).</returns>
        public CIwDALVINIAPieceInfo GetPieceInfo()
        {
            System.Exception wrapperException = null;
            CIwDALVINIAPieceInfo returnPieceInfo = null;

            try
            {
                verifyAccessThreadManaged();
                CIwThread.Run(delegate()
                {
                    try
                    {
                        Selnevel.iW.Wrapper.CPDFL.Managed.CIwDALVINIAPieceInfo retManagedPieceInfo = null;
                        // A null here means the group has no piece information. It is passed
                        // through as null, just as in CreatePieceInfo.
                        retManagedPieceInfo = ManagedEditGroup.GetPieceInfo();
                        if (retManagedPieceInfo != null)
                        {
                            returnPieceInfo = new CIwDALVINIAPieceInfo(retManagedPieceInfo, CIwThread);
                        }
                    }
                    catch (Exception tempException)
                    {
                        CIwDefines.LOGGER.LogErrorException(tempException);
                        wrapperException = tempException;
                    }
                });
                CIwCommon.verifyWrapperException(wrapperException);
            }
            finally
            {
            }
            return returnPieceInfo;
        }
    }
}
