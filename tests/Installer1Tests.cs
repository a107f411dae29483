/*
 * Exercises Installer1 end to end. One test installs twice, expecting the note in the user's
 * sealed folder to keep its edit and one more FileSealerService process per install. The other
 * starts three services and kills one mid-uninstall, expecting the rest to exit.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CSharpInstallerClassLibrary;
using Xunit;

public class Installer1Tests {
    static String outDir = AppDomain.CurrentDomain.BaseDirectory;
    static String fileName = "Place your files to be sealed in this folder.txt";

    static Process[] Services() {
        return Process.GetProcessesByName("FileSealerService");
    }

    static void InstallAndCommit() {
        Installer1 installer = new Installer1();
        installer.Context = new InstallContext();
        // Points the td parameter at the test output folder, with backslashes appended.
        installer.Context.Parameters["td"] = outDir + @"\\";
        Hashtable state = new Hashtable();
        installer.Install(state);
        installer.Commit(state);
    }

    [Fact]
    public void InstallCopiesNoteOnceAndStartsService() {
        String note = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "sealed", fileName);
        Process[] before = Services();
        InstallAndCommit();
        Assert.Equal(File.ReadAllText(Path.Combine(outDir, fileName)), File.ReadAllText(note));
        // Counts are compared against the earlier snapshot, so services already running don't skew
        // the check.
        Assert.Equal(before.Length + 1, Services().Length);
        File.WriteAllText(note, "changed");
        InstallAndCommit();
        // The edited text surviving shows the second install left the existing note alone.
        Assert.Equal("changed", File.ReadAllText(note));
        Assert.Equal(before.Length + 2, Services().Length);
        // Kills only processes absent from the snapshot, matched by id.
        foreach (Process process in Services())
            if (!Array.Exists(before, p => p.Id == process.Id))
                process.Kill();
    }

    [Fact]
    public async Task UninstallStopsServices() {
        Process first = Process.Start(Path.Combine(outDir, "FileSealerService.exe"));
        Process second = Process.Start(Path.Combine(outDir, "FileSealerService.exe"));
        Process third = Process.Start(Path.Combine(outDir, "FileSealerService.exe"));
        Task uninstall = Task.Run(() => new Installer1().Uninstall(null));
        // second exits by itself while Uninstall waits on first.
        Thread.Sleep(750);
        second.Kill();
        second.WaitForExit();
        await uninstall;
        Assert.True(first.WaitForExit(1000));
        Assert.True(third.WaitForExit(1000));
    }
}
