/*
 * Tests for Frm_Update. A class fixture starts the stub update server and makes it the
 * process-wide default web proxy, so the form's downloads reach that server. The tests call
 * private form methods by reflection, run the worker step on a pool thread while this thread pumps
 * the form's messages, and then check the installed files, captions or folders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrivoLin;
using Xunit;

namespace Update.Tests
{
    // Starts the stand-in update server of stubs/ and points the program's WebClient at it as its proxy.
    public class UpdateServer : IDisposable
    {
        /// <summary>
        /// Climbs five levels up from the test binary folder to reach stubs.
        /// </summary>
        public static readonly string Stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs"));
        readonly Process server;

        public UpdateServer()
        {
            // Binding to port 0 lets the OS choose a free port. The listener is stopped before the
            // server starts so that the server can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            server = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Stubs, "server.py") + "\" " + port) { UseShellExecute = false });
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            // Tries for about 5 s (50 × 100 ms) until the server accepts a connection. If it never
            // does, the constructor returns anyway and the tests run without a server.
            for (int i = 0; i < 50; i++)
            {
                try { new TcpClient("127.0.0.1", port).Close(); return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        /// <summary>
        /// Kills the server process once all tests in the class are done.
        /// </summary>
        public void Dispose() => server.Kill();
    }

    public class FrmUpdateTests : IClassFixture<UpdateServer>
    {
        static readonly string List = File.ReadAllText(Path.Combine(UpdateServer.Stubs, "Update", "Update_V5_AutoBeauty.txt"));

        /// <summary>
        /// The invoked method's own exceptions arrive wrapped in TargetInvocationException.
        /// </summary>
        static void Call(Frm_Update form, string name, params object[] args) =>
            typeof(Frm_Update).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

        // The worker's step on a pool thread, as the BackgroundWorker runs it, while this thread handles the form's messages.
        static Task DoWork(Frm_Update form)
        {
            var work = Task.Run(() => Call(form, "bw_DoWork", form, new DoWorkEventArgs(null)));
            // Waits at most about 60 s (6000 × 10 ms). DoEvents lets any call the worker marshals
            // onto the form's thread run here. The returned task may still be unfinished.
            for (int i = 0; i < 6000 && !work.IsCompleted; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return work;
        }

        [Fact]
        public void LoadShowsTheUpdateDescription()
        {
            using (var form = new Frm_Update())
            {
                form.Show();
                // Index 1 of the split is the text between the first opening and closing
                // UpdateDesr tags.
                Assert.Equal(List.Split(new[] { "<UpdateDesr>", "</UpdateDesr>" }, StringSplitOptions.None)[1], form.Controls["textBox1"].Text);
            }
        }

        [Fact]
        public void UpdatePutsEachListedFileIntoTheProgramFolder()
        {
            // Each pair is (name on the server, name once installed). The .ini and .dll files are
            // served with an extra .txt suffix.
            var files = new[] { ("Readme.txt", "Readme.txt"), ("Template/Shop.txt", "Template/Shop.txt"), ("AutoBeautyShops.ini.txt", "AutoBeautyShops.ini"), ("Shop.Data.dll.txt", "Shop.Data.dll") };
            // Removes earlier installs so that stale copies can't pass the comparison below.
            foreach (var (_, installed) in files)
                if (File.Exists(Path.Combine(Application.StartupPath, installed)))
                    File.Delete(Path.Combine(Application.StartupPath, installed));
            Control.CheckForIllegalCrossThreadCalls = true;   // the form's controls may be touched on its own thread only
            using (var form = new Frm_Update())
            {
                form.Show();
                // Wait(0) is true only if the work has already finished. A faulted task throws
                // here, which fails the test.
                Assert.True(DoWork(form).Wait(0));
            }
            foreach (var (served, installed) in files)
                Assert.Equal(File.ReadAllText(Path.Combine(UpdateServer.Stubs, "Update", "V5", served)), File.ReadAllText(Path.Combine(Application.StartupPath, installed)));
        }

        [Fact]
        public void UpdateWithoutTheListSaysItFailed()
        {
            var captions = new List<string>();
            var server = WebRequest.DefaultWebProxy;
            // Port 1 on loopback has no proxy, so the download fails.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", 1);   // no server there: the list can't be had
            var loop = new Thread(() =>
            {
                var form = new Frm_Update();
                var answer = new System.Windows.Forms.Timer { Interval = 100 };
                // On each tick, records the caption of one open window other than the update form
                // and closes it. The test expects two such windows, in order.
                answer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms)
                        if (box != form) { captions.Add(box.Text); box.Close(); return; }
                };
                answer.Start();
                form.Show();
                // Passes the worker's exception, or null, as the completion error, the way a
                // BackgroundWorker would.
                Call(form, "bw_RunWorkerCompleted", form, new RunWorkerCompletedEventArgs(null, DoWork(form).Exception, false));
            }) { IsBackground = true };
            // WinForms UI needs an STA thread.
            loop.SetApartmentState(ApartmentState.STA);
            loop.Start();
            Assert.True(loop.Join(30000));
            WebRequest.DefaultWebProxy = server;
            Assert.Equal(new[] { "", "更新提示" }, captions);
        }

        [Fact]
        public void ExitEndsTheMessageLoop()
        {
            var loop = new Thread(() =>
            {
                var form = new Frm_Update();
                // The test passes only if clicking Exit makes Application.Run return within the
                // join timeout.
                form.Shown += (s, e) => ((Button)form.Controls["btn_Exit"]).PerformClick();
                Application.Run(form);
            }) { IsBackground = true };
            loop.SetApartmentState(ApartmentState.STA);
            loop.Start();
            Assert.True(loop.Join(30000));
        }

        [Fact]
        public void DeleteFolderEmptiesTempButKeepsIt()
        {
            string temp = Application.StartupPath + "\\temp";
            Directory.CreateDirectory(Path.Combine(temp, "a", "b"));
            File.WriteAllText(Path.Combine(temp, "a", "b", "c.txt"), "c");
            File.WriteAllText(Path.Combine(temp, "d.txt"), "d");
            using (var form = new Frm_Update())
                Call(form, "DeleteFolder", temp);
            // Nested folders and files must be gone, but temp itself must remain.
            Assert.True(Directory.Exists(temp));
            Assert.Empty(Directory.GetFileSystemEntries(temp));
        }
    }
}
