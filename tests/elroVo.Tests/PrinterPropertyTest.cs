/*
 * Reaches the dialog's private members by reflection: small helpers find types in the dialog's
 * assembly, invoke any method or property and rethrow the inner exception of a failed invocation.
 * The helper program's entry point runs in this process on a thread, with its arguments split as a
 * command line would split them, while the dialog's handlers send requests over the link. Both
 * ends pair up through the link ID that the dialog puts on the helper's command line after /link:.
 * Every wait has a timeout, so a stuck pipe fails the test instead of hanging it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Binder.PrinterProperty;
using Xunit;

namespace Selnevel.elroVo.Tests
{
    /// <summary>
    /// The printer property dialog (074) and its helper program elroVo.Binder.PrinterProperty.exe: the parent's start
    /// of the helper, and requests and answers over the two anonymous pipes of the link. Both ends run in this one
    /// process (Mono cannot hand the pipes to a child process); the printer driver's dialog is not here. The helper's
    /// start initializes and shuts down the common library, as the other CIwLib tests do.
    /// </summary>
    [Collection("CIwLib")]
    public class PrinterPropertyTest
    {
        private static readonly Assembly s_core = typeof(CDtPrinterPropertyDialog).Assembly;
        /// <summary>
        /// Public, non-public, instance and static together, so one lookup finds a member whatever
        /// its access or kind.
        /// </summary>
        private const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private static Type type(string i_name)
        {
            // Passing true makes GetType throw when the name is wrong, so a renamed class fails
            // here rather than as a null later.
            return s_core.GetType("Selnevel.elroVo.Binder.PrinterProperty." + i_name, true);
        }

        private static object call(Type i_type, object i_target, string i_method, params object[] i_args)
        {
            try
            {
                return i_type.GetMethod(i_method, ANY).Invoke(i_target, i_args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        private static object get(object i_target, string i_property)
        {
            return i_target.GetType().GetProperty(i_property, ANY).GetValue(i_target);
        }

        /// <summary>The start info the dialog hands its process manager before the manager starts the helper.</summary>
        private static ProcessStartInfo prepare(CDtPrinterPropertyDialog i_dialog)
        {
            object args = Activator.CreateInstance(type("CDtDialogProcessEventArgs"), true);
            // The handler is invoked with a null sender; it fills StartInfo on the args, which is
            // all the test reads.
            call(typeof(CDtPrinterPropertyDialog), i_dialog, "preparingDialogProcessEventHandler", null, args);
            return (ProcessStartInfo)get(args, "StartInfo");
        }

        /// <summary>The arguments as the runtime splits a command line: at spaces outside quotes, quotes dropped.</summary>
        private static string[] commandLine(string i_arguments)
        {
            // A match joins runs of characters that are neither space nor quote with whole quoted
            // stretches, so /link:abc "C:\a b" splits into /link:abc and C:\a b; backslashes stay
            // as written.
            return Regex.Matches(i_arguments, "(?:[^\\s\"]|\"[^\"]*\")+").Cast<Match>().Select(m => m.Value.Replace("\"", "")).ToArray();
        }

        private static int runHelper(string i_program, string[] i_args)
        {
            try
            {
                // The entry point gets the argument array and returns an int exit code, running on
                // whatever thread calls this.
                return (int)Assembly.LoadFrom(i_program).EntryPoint.Invoke(null, new object[] { i_args });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        [Fact]
        public void TheHelperProgramTheParentStartsServesItsLinkUntilTheParentsExitRequest()
        {
            using (CDtPrinterPropertyDialog dialog = new CDtPrinterPropertyDialog())
            {
                ProcessStartInfo start = prepare(dialog);
                // The helper program must sit beside the dialog's assembly; the second assertion
                // checks that the build actually put it there.
                Assert.Equal(Path.Combine(Path.GetDirectoryName(s_core.Location), "elroVo.Binder.PrinterProperty.exe"), start.FileName);
                Assert.True(File.Exists(start.FileName));

                int exitCode = int.MinValue;
                Thread helper = new Thread(() => exitCode = runHelper(start.FileName, commandLine(start.Arguments)));
                helper.Start();

                // What the process manager runs before it waits for the helper to end: the empty request, answered.
                object args = Activator.CreateInstance(type("CDtDialogProcessEventArgs"), true);
                // The exit request is sent on a task, so a helper that never answers shows up as a
                // timed-out wait rather than a blocked test.
                Task terminate = Task.Run(() => call(typeof(CDtPrinterPropertyDialog), dialog, "terminatingDialogProcessEventHandler", null, args));
                Assert.True(terminate.Wait(20000), "the helper did not answer the exit request");
                Assert.True(helper.Join(20000), "the helper did not end");
                // 0 is a normal exit for the parent's process manager (-1..-3 would mark the helper failed).
                Assert.Equal(0, exitCode);
            }
        }

        [Fact]
        public void ADialogRequestReachesTheHelperAndACancelledDialogComesBackAsNoDevMode()
        {
            using (CDtPrinterPropertyDialog dialog = new CDtPrinterPropertyDialog())
            {
                // The link ID is the rest of the one argument that starts with /link:; Single
                // fails if the start info carries that argument zero times or more than once.
                string linkID = commandLine(prepare(dialog).Arguments).Single(a => a.StartsWith("/link:", StringComparison.Ordinal)).Substring("/link:".Length);
                Type link = type("CDtInterProcessLink");
                Type data = type("CDtInterProcessData");

                // Passing ANY lets Activator use the constructor that takes the link ID, which
                // opens the other end of the dialog's pipes.
                IDisposable helperEnd = (IDisposable)Activator.CreateInstance(link, ANY, null, new object[] { linkID }, null);
                try
                {
                    // The helper's side: one request, answered with the empty reply its server sends when the
                    // driver's dialog does not return OK.
                    object request = null;
                    Task helper = Task.Run(() =>
                    {
                        request = call(data, null, "ReadData", helperEnd);
                        using (IDisposable reply = (IDisposable)Activator.CreateInstance(data))
                        {
                            call(data, null, "WriteData", reply, helperEnd);
                        }
                    });

                    // The values in order are parent window handle, limit flag, nullable paper
                    // size and copies; keeping the array lets the copies slot be read after the
                    // call.
                    object[] args = { new IntPtr(0x1234), true, (DT_PAPERSIZE?)new DT_PAPERSIZE(9, 595, 842, "A4"), (short)3 };
                    object devMode = call(typeof(CDtPrinterPropertyDialog), dialog, "showDialogCore", args);

                    Assert.True(helper.Wait(20000));
                    // The empty reply gives a null device mode, leaves the copies unchanged and
                    // clears IsShow.
                    Assert.Null(devMode);
                    Assert.Equal((short)3, args[3]);
                    Assert.False(dialog.IsShow);

                    Assert.Equal("DialogShow", get(request, "DataType").ToString());
                    Assert.Equal(new IntPtr(0x1234), get(request, "ParentWindowHandle"));
                    Assert.True((bool)get(request, "IsNecessaryLimit"));
                    Assert.Equal((short)3, get(request, "Copies"));
                    DT_PAPERSIZE paper = ((DT_PAPERSIZE?)get(request, "PaperSize")).Value;
                    Assert.Equal(new object[] { 9, 595, 842, "A4" }, new object[] { paper.PaperSizeID, paper.Width, paper.Height, paper.Name });
                    Assert.Null(get(request, "DevMode"));
                }
                finally
                {
                    helperEnd.Dispose();
                }
            }
        }

        [Fact]
        public void TwoRequestsSentBackToBackAreReadOneAfterTheOther()
        {
            Type link = type("CDtInterProcessLink");
            Type data = type("CDtInterProcessData");
            // Activator's true allows a non-public parameterless constructor; that constructor
            // creates the parent end and its LinkID, and the second end joins it by that ID.
            using (IDisposable parentEnd = (IDisposable)Activator.CreateInstance(link, true))
            using (IDisposable helperEnd = (IDisposable)Activator.CreateInstance(link, ANY, null, new object[] { get(parentEnd, "LinkID") }, null))
            {
                using (IDisposable dialogShow = (IDisposable)data.GetConstructor(new[] { typeof(IntPtr), typeof(DT_PAPERSIZE?), typeof(short), typeof(bool) })
                    .Invoke(new object[] { new IntPtr(0x1234), (DT_PAPERSIZE?)new DT_PAPERSIZE(9, 595, 842, "A4"), (short)3, true }))
                using (IDisposable exit = (IDisposable)Activator.CreateInstance(data))
                {
                    // Both requests are written before any read, so the first read must take only
                    // the first request and leave the second whole for the next read.
                    call(data, null, "WriteData", dialogShow, parentEnd);
                    call(data, null, "WriteData", exit, parentEnd);
                }

                // Two reads run in order on one task; the 5-second wait catches a reader blocked
                // on data the first read already consumed.
                Task<object[]> read = Task.Run(() => new[] { call(data, null, "ReadData", helperEnd), call(data, null, "ReadData", helperEnd) });
                Assert.True(read.Wait(5000), "the second request was not read");
                Assert.Equal("DialogShow", get(read.Result[0], "DataType").ToString());
                Assert.Equal((short)3, get(read.Result[0], "Copies"));
                Assert.Equal("None", get(read.Result[1], "DataType").ToString());
            }
        }

        [Fact]
        public void DisposingTheDialogWithNoHelperRunningClosesItsLink()
        {
            // There is no using here, because the test disposes the dialog itself while the
            // helper's end is still open.
            CDtPrinterPropertyDialog dialog = new CDtPrinterPropertyDialog();
            string linkID = commandLine(prepare(dialog).Arguments).Single(a => a.StartsWith("/link:", StringComparison.Ordinal)).Substring("/link:".Length);
            Type data = type("CDtInterProcessData");
            using (IDisposable helperEnd = (IDisposable)Activator.CreateInstance(type("CDtInterProcessLink"), ANY, null, new object[] { linkID }, null))
            {
                dialog.Dispose();

                // The helper's server reads the closed link as no request (null) and ends.
                Task<object> read = Task.Run(() => call(data, null, "ReadData", helperEnd));
                Assert.True(read.Wait(5000), "the dialog's end of the link stayed open");
                Assert.Null(read.Result);
            }
        }
    }
}
