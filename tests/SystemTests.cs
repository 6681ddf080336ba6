using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SyvaBex.Common;
using SyvaBex.Common.FS;
using SyvaBex.Common.Processes;
using Xunit;

namespace SyvaBex.Tests
{
    public class SystemTests
    {
        [Fact]
        public void FileSearchRaisesStarted()
        {
            // A unique folder per run. It is removed in finally even when an assert fails.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                File.WriteAllText(Path.Combine(folder, "a.txt"), "abc");
                ManualResetEvent started = new ManualResetEvent(false);
                ManualResetEvent finished = new ManualResetEvent(false);
                FileSearch search = new FileSearch();
                search.RootFolder = folder;
                search.FileSearchStarted += delegate { started.Set(); };
                search.FileSearchFinished += delegate { finished.Set(); };
                search.Start();
                // Finished is awaited first. Started must already be set by then, and the short
                // timeout only adds a margin.
                Assert.True(finished.WaitOne(10000));
                Assert.True(started.WaitOne(2000));
                // The search reports 3 bytes, the length of "abc".
                Assert.Equal(3, search.TotalSize);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ExitDateUsesTheSameClockAsStartDate()
        {
            // The clock starts three days back. If either date used the system clock, the
            // difference would be about 4320 minutes instead of under one.
            RealDateTime.Start(DateTime.Now.AddDays(-3));
            try
            {
                ManualResetEvent exited = new ManualResetEvent(false);
                // This needs a "sleep" program on the path.
                Process p = Process.Start(new ProcessStartInfo("sleep", "1") { UseShellExecute = false });
                ProcessEntry entry = new ProcessEntry(p);
                p.Exited += delegate { exited.Set(); };
                Assert.True(exited.WaitOne(10000));
                Assert.InRange((entry.ExitDate - entry.StartDate).TotalMinutes, 0, 1);
            }
            finally
            {
                RealDateTime.Start(DateTime.Now);
            }
        }

        [Fact]
        public void AdjustDateFollowsTheRealDatePastMidnight()
        {
            // The clock starts 100 ms before midnight, so the 300 ms sleep crosses into 2 January.
            // AdjustDate keeps 10:00 and takes the real date.
            RealDateTime.Start(new DateTime(2020, 1, 1, 23, 59, 59, 900));
            try
            {
                Thread.Sleep(300);
                Assert.Equal(new DateTime(2020, 1, 2, 10, 0, 0), RealDateTime.AdjustDate(new DateTime(2000, 5, 5, 10, 0, 0)));
            }
            finally
            {
                // The clock is reset to now, so later tests do not see 2020.
                RealDateTime.Start(DateTime.Now);
            }
        }
    }
}
