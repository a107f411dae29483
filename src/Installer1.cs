/*
 * Installer hook run by the setup runtime because of the RunInstaller attribute. On commit it
 * reads the "td" folder from the install context, trims its trailing backslashes, and creates a
 * "sealed" folder under the user's documents. When that folder is new, it copies a text file into
 * it from td and opens it in Explorer. It then starts the service executable from td. On uninstall
 * it stops running processes that match three names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Security.Permissions;

namespace CSharpInstallerClassLibrary {
    [RunInstaller(true)]
    public class Installer1 : Installer {
        private IContainer components;
        public Installer1() {
            InitializeComponent();
        }
        public override void Install(IDictionary savedState) {
            base.Install(savedState);
        }
        public override void Commit(IDictionary savedState) {
            base.Commit(savedState);

            // Folder holding this installer assembly; it becomes the working directory that the
            // started process inherits.
            String appLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            StringDictionary parameters = this.Context.Parameters;
            // td must be supplied, since Regex.Replace throws on null input and Commit would fail.
            String user = parameters["logonUser"], td = parameters["td"];
            String personalDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\sealed";
            // Each pass removes one trailing backslash, and the loop stops when a pass changes
            // nothing: "C:\App\\" becomes "C:\App\", then "C:\App".
            while (true) { // remove trailing backslashes
                String wb = Regex.Replace(td, @"\\$", "");
                if (td.Equals(wb))
                    break;
                td = wb;
            }
            // The copy and the Explorer window happen only when the folder did not exist, so a
            // reinstall skips both; the copy cannot hit an existing file here.
            if (!(Directory.Exists(personalDirectory))) {
                Directory.CreateDirectory(personalDirectory);
                String fileName = "Place your files to be sealed in this folder.txt";
                File.Copy(td + @"\" + fileName, personalDirectory + @"\" + fileName, false);
                Process.Start("explorer.exe", "\"" + personalDirectory + "\"");
            }
            Directory.SetCurrentDirectory(appLocation);
            Process.Start(td + @"\FileSealerService.exe");
        }
        [SecurityPermission(SecurityAction.Demand)]
        public override void Uninstall(IDictionary savedState) {

            base.Uninstall(savedState);
            try {
                List<Process> processes = new List<Process>();
                processes.AddRange(Process.GetProcessesByName("Maker's Mint"));
                processes.AddRange(Process.GetProcessesByName("FileSealerService.exe"));
                processes.AddRange(Process.GetProcessesByName("FileSealerService"));
                foreach (Process process in processes) {
                    try {
                        process.CloseMainWindow();
                        // The wait is fixed, so three matches take about 4.5 s even if each exits
                        // at once.
                        System.Threading.Thread.Sleep(1500);
                        if (!process.HasExited)
                            process.Kill();
                    } catch (InvalidOperationException) {
                        // It exited by itself before it was closed or killed.
                    } catch (Exception ex) {
                        // Shown, and the loop goes on to the next match.
                        MessageBox.Show("Exception during uninstall: " + ex.ToString());
                    }
                }
            } catch (Exception ex) {
                // Catches failures in the process lookup itself, outside the per-process handling.
                MessageBox.Show("Exception during uninstall: " + ex.ToString());
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            components = new Container();
        }
    }
}
