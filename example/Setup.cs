/*
 * Runs Installer1 from the command line. Each argument becomes a context parameter. With /u it
 * uninstalls; otherwise it installs and commits using one shared state table.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using CSharpInstallerClassLibrary;

// Does the setup program's part: runs Installer1 with the custom action's data.
class Setup {
    static void Main(String[] args) {
        Installer1 installer = new Installer1();
        installer.Context = new InstallContext();
        foreach (String arg in args) {
            // Drops the leading switch character and splits at the first '=' only, so "/td=out"
            // gives key td and value out, and "/u" gives key u with an empty value.
            String[] pair = arg.Substring(1).Split(new char[] { '=' }, 2);
            installer.Context.Parameters[pair[0]] = pair.Length > 1 ? pair[1] : "";
        }
        if (Array.IndexOf(args, "/u") >= 0) {
            installer.Uninstall(null);
            return;
        }
        Hashtable state = new Hashtable();
        installer.Install(state);
        installer.Commit(state);
    }
}
