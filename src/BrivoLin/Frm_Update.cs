/*
 * Fetches a text update manifest when the form loads and shows its description, then, on the
 * button click, uses a BackgroundWorker to download the listed directories and files into a temp
 * folder under the startup path and copy that tree over the application folder. The manifest text
 * is kept in updateList and parsed by GetTagText, which returns the text between a tag such as
 * <File> and its closing </File>; lists inside a tag are separated by '#'. The progress bar is set
 * to 10, 35 and 65 as each download stage starts. The completion handler and the failure branch in
 * bw_DoWork both start AutoBeautyShops.exe and then exit this program.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace BrivoLin
{
    public partial class Frm_Update : Form
    {
        #region 初始化界面

        //更新列表
        string updateList = "";
        //最新版本号
        string newestVersion = "";
        /// <summary>
        /// ■●■●■●■●■■●■●■●■■
        /// ■正 式 服 务 器■
        /// ■●■●■●■●■■●■●■●■■
        /// </summary>
        string updateServer = "http://update.example/Update/Update_V5_AutoBeauty.txt";

        //异步更新
        BackgroundWorker bw = null;
        //构造函数
        public Frm_Update()
        {
            InitializeComponent();
        }
        //读取参数并且从网络获取需要更新的文件列表
        private void frm_BrivoLin_Load(object sender, EventArgs e)
        {
            //设定默认属性
            process.Visible = false;

            //从网络获取更新列表
            WebClient MyWebClientUpdateList = new WebClient();
            MyWebClientUpdateList.Encoding = System.Text.Encoding.UTF8;
            // On failure the method returns early, so updateList stays empty and the text box
            // stays blank.
            try
            {
                updateList = MyWebClientUpdateList.DownloadString(updateServer);
            }
            catch
            {
                MessageBox.Show("网络连接失败，请检查网络");
                return;
            }

            //显示更新列表
            textBox1.Text = GetTagText("<UpdateDesr>", updateList);
            newestVersion = GetTagText("<Version>", updateList);

        }
        #endregion

        #region 升级操作
        //更新操作完成后
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // This runs on the UI thread after bw_DoWork returns. It is reached only if the catch
            // block in bw_DoWork did not run, because that block detaches this handler.
            btn_Exit.Enabled = true;
            process.Visible = false;
            process.Value = 100;
            // DeleteFolder empties temp but keeps the temp folder itself, because of its final
            // path check.
            DeleteFolder(Application.StartupPath + "\\temp");
            if (e.Error != null)
                MessageBox.Show("软件更新失败！服务器断开或者网络连接失败，请稍后再试！", "更新提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show("恭喜您，软件更新成功", "更新成功", MessageBoxButtons.OK, MessageBoxIcon.Information);
            btn_Update.Enabled = true;
            btn_Update.Text = "开始升级";
            // The main program is restarted whether or not e.Error is set, and then this program
            // exits.
            System.Diagnostics.Process.Start(Application.StartupPath + "\\AutoBeautyShops.exe");
            this.BtnExit_Click(sender, e);
        }
        //执行更新
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            #region 升级操作

            //进度条开始
            this.Invoke(new MethodInvoker(delegate
            {
                // bw_DoWork runs on a worker thread, so every control change is marshalled to the
                // UI thread through Invoke.
                process.Visible = true;
                btn_Update.Text = "正在升级..";
                btn_Update.Enabled = false;
            }));

            //将服务器的升级列表文件放入数组
            string[] updateDir = GetTagText("<Dir>", updateList).Split('#');
            // Each tag holds '#'-separated relative paths. For example,
            // <File>img/a.png#img/b.png</File> gives ["img/a.png", "img/b.png"]. Each entry is
            // trimmed before use, and empty entries are skipped in the download loops.
            string[] updateFile = GetTagText("<File>", updateList).Split('#');
            string[] configFile = GetTagText("<Config>", updateList).Split('#');
            string[] dllFile = GetTagText("<Dll>", updateList).Split('#');

            //提取远程服务器路径
            string serverPath = GetTagText("<ServerPath>", updateList).Trim();

            //更新主界面进度条
            this.Invoke(new MethodInvoker(delegate { process.Value = 10; }));

            //把更新文件拷贝到临时文件夹
            WebClient Down = new WebClient();
            try
            {
                foreach (string s in updateDir)
                {
                    // Folders are created before any download so that DownloadFile has a target
                    // folder. An empty entry maps to temp itself, so temp is created even when
                    // <Dir> is empty.
                    if (!Directory.Exists(Application.StartupPath + "\\temp\\" + s.Trim()))
                    {
                        this.Invoke(new MethodInvoker(delegate { textBox1.Text += "更新目录：" + s; }));
                        Directory.CreateDirectory(Application.StartupPath + "\\temp\\" + s.Trim());
                    }
                }

                foreach (string s in updateFile)
                {
                    if (s.Trim() != "")
                    {
                        this.Invoke(new MethodInvoker(delegate { textBox1.Text += "更新模板文件：" + s; }));
                        Down.DownloadFile(serverPath + s.Trim(), Application.StartupPath + "\\temp\\" + s.Trim().Replace('/', '\\'));
                    }
                }

                //更新主界面进度条
                this.Invoke(new MethodInvoker(delegate { process.Value = 35; }));

                foreach (string s in configFile)
                {
                    if (s.Trim() != "")
                    {
                        this.Invoke(new MethodInvoker(delegate { textBox1.Text += "更新配置文件：" + s; }));
                        // ".txt" is appended to the URL and removed from the local name. For
                        // example, "conf/app.ini" is fetched as serverPath + "conf/app.ini.txt"
                        // and saved as temp\conf\app.ini. Replace removes every ".txt" in the
                        // local name, not only a suffix.
                        Down.DownloadFile(serverPath + s.Trim()+".txt", Application.StartupPath + "\\temp\\" + s.Trim().Replace('/', '\\').Replace(".txt", ""));
                    }
                }

                //更新主界面进度条
                this.Invoke(new MethodInvoker(delegate { process.Value = 65; }));

                foreach (string s in dllFile)
                {
                    if (s.Trim() != "")
                    {
                        this.Invoke(new MethodInvoker(delegate { textBox1.Text += "更新程序文件：" + s; }));
                        Down.DownloadFile(serverPath + s.Trim()+".txt", Application.StartupPath + "\\temp\\" + s.Trim().Replace('/', '\\').Replace(".txt", ""));
                        // Keeps the caret, and with it the view, at the newest log text.
                        this.Invoke(new MethodInvoker(delegate { textBox1.ScrollToCaret(); }));
                    }
                }

                //拷贝文件到主目录
                DirectoryCopy(Application.StartupPath + "\\temp", Application.StartupPath);
            }
            catch (Exception)
            {
                DeleteFolder(Application.StartupPath + "\\temp");
                // Once the exception is caught here, DoWork returns normally. Detaching the
                // handler stops bw_RunWorkerCompleted from then reporting success and starting the
                // main program a second time.
                bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                MessageBox.Show("软件更新失败！服务器断开或者网络连接失败，请稍后再试！", "更新提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.Invoke(new MethodInvoker(delegate
                {
                    btn_Update.Enabled = true;
                    btn_Update.Text = "开始升级";
                }));
                System.Diagnostics.Process.Start(Application.StartupPath + "\\AutoBeautyShops.exe");
                this.BtnExit_Click(sender, e);
            }

            #endregion
        }
        //点击更新按钮
        private void BtnUpdate_Click(object sender, EventArgs e)
        {
            #region 升级按钮

            // The worker and its two handlers are created only on the first click and reused on
            // later clicks.
            if (bw == null)
            {
                bw = new BackgroundWorker();
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            }
            // Both buttons are disabled so that no second RunWorkerAsync call is made while the
            // worker is busy; BackgroundWorker throws InvalidOperationException in that case.
            btn_Exit.Enabled = false;
            btn_Update.Enabled = false;



            bw.RunWorkerAsync();

            #endregion
        }
        //点击退出
        private void BtnExit_Click(object sender, EventArgs e)
        {
            #region 退出按钮

            //关闭并且退出主程序
            Application.ExitThread();
            // Ends this thread's message loop and then asks every message loop to close, which
            // ends the process.
            Application.Exit();

            #endregion

        }
        #endregion

        #region 异步操作方法
        //获取XML文件相关标签的文本
        private string GetTagText(string tag, string text)
        {
            //提取相应标签的文件内容
            string EndTag = tag.Insert(1, "/");
            // EndTag puts '/' after the '<', so "<Version>" becomes "</Version>". For
            // "<Version>5.1</Version>", the start is 0 + 9 = 9 and the end tag is at 12, so
            // Substring(9, 3) returns "5.1". Only the first occurrence of each tag is used. If
            // either tag is missing, the computed index or length is invalid and Substring throws.
            return text.Substring(text.IndexOf(tag) + tag.Length, text.IndexOf(EndTag) - (text.IndexOf(tag) + tag.Length));

        }
        //拷贝文件夹
        public void DirectoryCopy(string fileName, string targetFileName)
        {
            // Copies the fileName tree into targetFileName recursively. Subfolders are created as
            // needed, and existing files are overwritten.
            DirectoryInfo directory = new DirectoryInfo(fileName);

            foreach (FileSystemInfo info in directory.GetFileSystemInfos())
            {
                string newName = Path.Combine(targetFileName, info.Name);
                if (info is DirectoryInfo)
                {
                    System.IO.Directory.CreateDirectory(newName);
                    DirectoryCopy(info.FullName, newName);
                }
                else
                {
                    System.IO.File.Copy(info.FullName, newName, true);
                }
            }
        }

        //删除文件夹
        private void DeleteFolder(string fileName)
        {
            // Returns without doing anything when the folder does not exist.
            if (!System.IO.Directory.Exists(fileName))
                return;
            // 遍历文件
            string[] fileList = System.IO.Directory.GetFileSystemEntries(fileName);
            foreach (string file in fileList)
            {
                // Entries that are not files are treated as subfolders and cleared recursively.
                if (System.IO.File.Exists(file))
                {
                    FileInfo tempFile = new FileInfo(file);
                    if (tempFile.Attributes.ToString().IndexOf("Readonly") != 1)
                        tempFile.Attributes = FileAttributes.Normal;
                    System.IO.File.Delete(file);
                }
                else
                    DeleteFolder(file);
            }
            // Nested folders are removed, but the top-level temp folder is only emptied.
            if (!fileName.Equals(Application.StartupPath + "\\temp"))
                System.IO.Directory.Delete(fileName);
        }

        #endregion
    }


}
