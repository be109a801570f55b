using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;

namespace articleoreUpdater
{
    internal class Program
    {
        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        const int SW_HIDE = 0;
        const int SW_SHOW = 5;
        static void Main(string[] args)
        {
            Console.WriteLine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\\\articleorePortable");
            var handle = GetConsoleWindow();
            Console.WriteLine("Starting to download new version...");
            WebClient clientVersion = new WebClient();

            String[] linkGit = clientVersion.DownloadString(Environment.GetEnvironmentVariable("ARTICLEORE_VERSION_URL") ?? "https://updates.example/articleore/version.txt").Split('\n');

            WebClient client = new WebClient();
            client.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
            client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
            client.DownloadFileAsync(new Uri(linkGit[2]), "articleorePortable.zip");
            Console.ReadKey();
        }

        private static void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            Console.Write("\r" + e.ProgressPercentage + "%");
        }

        private static void clearFolder(string FolderName)
        {
            String[] ignoredFiles = { "database.db", "articleoreUpdater.exe", "settings.ao", "articleorePortable.zip" };
            try
            {
                DirectoryInfo dir = new DirectoryInfo(FolderName);

                FileInfo[] fi = dir.GetFiles();
                foreach (FileInfo file in fi)
                {
                    if (!Array.Exists(ignoredFiles, fileName => fileName == file.Name))
                        file.Delete();
                }

                foreach (DirectoryInfo di in dir.GetDirectories())
                {
                    di.Delete(true);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Hata: " + ex.Message);
            }
        }

        private static void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                clearFolder(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                ZipFile.ExtractToDirectory(@"articleorePortable.zip", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                File.Delete("articleorePortable.zip");
                System.Diagnostics.Process.Start(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\articleore.exe");


                Environment.Exit(0);
            }
            catch
            {

            }
        }
    }
}
