/*
 * Offers the choices for a newer version described by publicServerVersion: open the documentation,
 * skip that version, or update. Skipping writes the version string to a file under the
 * application's assets folder. Updating streams the installer from downloadUrl into the user's
 * roaming AppData folder and reports progress on the bar. It then starts the downloaded executable
 * and shuts the application down. Whether the update goes ahead depends only on whether the file
 * exists after the download attempt.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
namespace SWATPlusToolbox.views.controls
{
    public partial class updateDialog : Window
    {
        public updateDialog()
        {
            InitializeComponent();
            var chrome = new System.Windows.Shell.WindowChrome();
            System.Windows.Shell.WindowChrome.SetWindowChrome(this, chrome);

        }
        /// <summary>
        /// startUpdate reads downloadUrl from this object and skipVersion reads version. Both see
        /// empty defaults unless the object is replaced or filled before a button is used.
        /// </summary>
        public modules.dataStructures.AppVersion publicServerVersion = new modules.dataStructures.AppVersion();

        private void visitDocumentation(object sender, RoutedEventArgs e)
        {
            string url = "https://toolbox-docs.example/SWATPlusToolbox";
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = url,
                UseShellExecute = true // Ensures default browser is used
            });
        }

        private async void startUpdate(object sender, RoutedEventArgs e)
        {
            uiButtonTabs.SelectedIndex = 1; // Switch to the progress tab

            string downloadUrl = publicServerVersion.downloadUrl;
            string destinationPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SWATPlusToolbox\\updates.exe";

            // Failures here are ignored. Deleting a leftover file means the existence check below
            // reflects only this download.
            try { Directory.CreateDirectory(Path.GetDirectoryName(destinationPath)); } catch (Exception) { }
            try { File.Delete(destinationPath); } catch (Exception) { }

            try
            {
                await downloadFileWithProgressAsync(downloadUrl, destinationPath);
            }
            catch (Exception)
            {
                // Any failure removes the partial file, so the existence check fails and the user
                // sees the error dialog instead.
                try { File.Delete(destinationPath); } catch (Exception) { }
            }

            if (!File.Exists(destinationPath))
            {
                modules.toolboxFunctions.showInfoDialog("Failed to download the update. Please try again later.", "Update Failed", "information", "ok");
                return;
            }

            // The installer is run directly rather than through the shell, and the application
            // exits right after starting it.
            Process.Start(new ProcessStartInfo
            {
                FileName = destinationPath,
                CreateNoWindow = true,
                UseShellExecute = false
            });
            Application.Current.Shutdown();
        }
        private async Task downloadFileWithProgressAsync(string url, string destinationPath)
        {
            using var httpClient = new HttpClient();
            // Reading only the headers first lets the body be streamed in chunks, so progress can
            // be reported while it arrives.
            using var response = await httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
            response.EnsureSuccessStatusCode();

            // Without a Content-Length header the total is -1, and no progress is reported.
            long totalBytes = response.Content.Headers.ContentLength ?? -1L;
            var canReportProgress = totalBytes != -1;

            using var contentStream = await response.Content.ReadAsStreamAsync();
            using var fileStream = new FileStream(destinationPath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true);

            var buffer = new byte[8192];
            long totalRead = 0;
            int bytesRead;

            // Progress created on the UI thread runs its callback there, so it may set controls.
            // The callback reads totalRead when it runs, not when the value was reported.
            var progress = new Progress<int>(percent =>
            {
                progressBar.Value = percent;

                // The long division drops fractions before the double conversion, so the text
                // always shows a whole percentage.
                double Progress = totalRead * 100 / totalBytes;
                uiProgressText.Text = $"Downloading Updates: {Progress:F0} %";
            });

            while ((bytesRead = await contentStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                await fileStream.WriteAsync(buffer, 0, bytesRead);
                totalRead += bytesRead;

                if (canReportProgress)
                {

                    // With 4,000,000 of 10,000,000 bytes read, 400,000,000 / 10,000,000 gives 40.
                    var progressPercentage = (int)((totalRead * 100) / totalBytes);
                    ((IProgress<int>)progress)?.Report(progressPercentage);
                }
            }
        }
        private void skipVersion(object sender, RoutedEventArgs e)
        {
            string verstion = publicServerVersion.version;

            try { Directory.CreateDirectory(modules.settings.AppBaseDirectory + "\\\\assets\\\\other"); } catch (Exception) { }
            // Any earlier skipVersion file is overwritten, so only the most recently skipped
            // version is kept.
            File.WriteAllText(modules.settings.AppBaseDirectory + "\\\\assets\\\\other\\\\skipVersion", verstion);
            this.Close(); // Close the update dialog

        }
    }
}
