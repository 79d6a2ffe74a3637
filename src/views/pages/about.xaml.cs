/*
 * Runs the About page's actions: it opens the documentation and discussion sites in the default
 * browser, and checks a remote JSON feed for a newer release. checkForUpdates works out the
 * running version from settings, then downloads and parses the server's AppVersion into
 * serverVersion and compares the two. If the server has a newer release, it fetches the release
 * notes and passes them to showUpdatePrompt, which shows them in an updateDialog on the UI thread.
 * The caller sets isSilentUpdate before the check; it hides the informational dialogs and makes
 * the check respect a stored skipped version. Each failed step returns early instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json.Linq;

using SWATPlusToolbox.modules;
using Markdig;
using SWATPlusToolbox.views.controls;
using SWATPlusToolbox.modules.dataStructures;

namespace SWATPlusToolbox.views.pages
{
    /// <summary>
    /// Interaction logic for about.xaml
    /// </summary>
    public partial class about : UserControl
    {
        /// <summary>
        /// When true, failures and the up-to-date result end without a dialog, and a version named
        /// in the skipVersion file is not offered.
        /// </summary>
        public bool isSilentUpdate = false;
        /// <summary>
        /// Static, so it is shared by all instances and holds the most recently created update
        /// dialog.
        /// </summary>
        private static updateDialog updateDialogWindow = null;

        public AppVersion currentVersion = new AppVersion();
        /// <summary>
        /// Replaced by the parsed server JSON in checkForUpdates and handed to the dialog as
        /// publicServerVersion.
        /// </summary>
        public AppVersion serverVersion = new AppVersion();

        public about()
        {
            InitializeComponent();
        }

        void visitDocumentationPage(object sender, RoutedEventArgs e)
        {
            var url = @"https://toolbox-docs.example/SWATPlusToolbox";
            // UseShellExecute makes the operating system open the URL with the default browser
            // instead of running it as an executable.
            var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                }
            };
            process.Start();
        }

        void visitDiscussionsPage(object sender, RoutedEventArgs e)
        {
            var url = @"https://groups.google.com/g/sptoolbox";
            var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = url,
                    UseShellExecute = true
                }
            };
            process.Start();
        }

        public void checkForUpdates(object sender, RoutedEventArgs e)
        {
            string currentVersionString = "";
            // A pre-release build reports the version just below its own number, so the final
            // release with that number counts as newer. For example, 3.2.0 becomes 3.1.9 and 4.0.0
            // becomes 3.9.9, with 9 standing in as the highest minor or micro part.
            if (settings.currentSettings.isPreRelease)
            {
                
                if (settings.currentSettings.microVersion > 0)
                {
                    currentVersionString = $"{settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion - 1}";
                }
                else if (settings.currentSettings.minorVersion > 0)
                {
                    currentVersionString = $"{settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion - 1}.{9}";
                }
                else
                {
                    currentVersionString = $"{settings.currentSettings.majorVersion - 1}.{9}.{9}";
                }
            }

            else
            {
                currentVersionString = $"{settings.currentSettings.majorVersion}.{settings.currentSettings.minorVersion}.{settings.currentSettings.microVersion}";
            }
            
            currentVersion.version = currentVersionString ?? "";
            
            string updateJsonUrl = "https://updates.example/assets/downloads/swatPlusToolboxThreeSeries.json";
            string jsonContent = "";

            try
            {
                // Any exception here, such as a network or HTTP error, ends the check.
                jsonContent = new WebClient().DownloadString(updateJsonUrl);
            }
            catch (Exception)
            {
                if (!isSilentUpdate)
                {
                    toolboxFunctions.showInfoDialog("Could not connect to the update server.", "Update not successful", "information", "ok");
                }
                return;
            }

            // Malformed JSON ends the check the same way as a download failure.
            try
            {
                serverVersion = JObject.Parse(jsonContent).ToObject<AppVersion>();
            }
            catch (Exception)
            {
                if (!isSilentUpdate)
                {
                    toolboxFunctions.showInfoDialog("Could not read the update information from the server.", "Update not successful", "information", "ok");
                }
                return;
            }

            // Only when the server version counts as more recent does the check go on. Otherwise
            // the else branch reports that no update is available.
            if (toolboxFunctions.IsVersionMoreRecent(serverVersion.version, currentVersion.version))
            {
                string html;
                try
                {
                    // releaseNotesUrl comes from the server JSON. The notes are fetched before any
                    // prompt, so a failed fetch ends the check without showing the dialog.
                    html = new WebClient().DownloadString(serverVersion.releaseNotesUrl);
                }
                catch (Exception)
                {
                    if (!isSilentUpdate)
                    {
                        toolboxFunctions.showInfoDialog("A new release is available but details are not available, please try again later.", "Update cannot be retrieved", "information", "ok");
                    }
                    return;
                }

                if (isSilentUpdate)
                {
                    // In silent mode only, the first line of skipVersion names a version to skip.
                    // An exact string match with the server version stops the prompt, and any
                    // other version is still offered.
                    if (File.Exists(settings.AppBaseDirectory + "\\\\assets\\\\other\\\\skipVersion"))
                    {
                        string[] skipped = File.ReadAllLines(settings.AppBaseDirectory + "\\\\assets\\\\other\\\\skipVersion");
                        if (serverVersion.version == skipped[0])
                            return;
                        showUpdatePrompt(html);
                    }
                    else
                    {
                        showUpdatePrompt(html);
                    }
                }
                else
                {
                    showUpdatePrompt(html);
                }
            }
            else
            {
                if (!isSilentUpdate)
                {
                    toolboxFunctions.showInfoDialog("No updates available.", "SWAT+ Toolbox is up to date", "information", "ok");
                }
            }
        }

        bool showUpdatePrompt(string htmlReleaseNotes, bool skipped = false)
        {
            // Dispatcher.Invoke runs the dialog on the UI thread, so this can be called from a
            // background thread. ShowDialog blocks until the dialog closes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                updateDialogWindow = new updateDialog();
                // The downloaded notes are Markdown, which Markdig turns into HTML. The doubled
                // braces in the interpolated page below are literal CSS braces.
                string releaseNotes = Markdown.ToHtml(htmlReleaseNotes);
                string htmlContent = $@"<html> <head> <style> body {{ font-size: 12px; font-family: Arial, sans-serif; }} </style> </head>  <body> {releaseNotes} </body> </html>";
                updateDialogWindow.webBrowser.NavigateToString(htmlContent);
                updateDialogWindow.publicServerVersion = serverVersion;
                updateDialogWindow.ShowDialog();
            });
            return true;
        }
    }
}
