/*
 * Browser service for AI-render pages that turns specially formed link clicks into local actions:
 * copying an image to the clipboard or opening a video in the system's default handler. Such
 * clicks are refused as navigations and other requests pass. Completed downloads go to the base
 * class handling.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media.Imaging;
using CefSharp;

namespace EvmeRa.WPF.Model
{
    class AIRenderBrowserService : BrowserServiceBase
    {
        BitmapImage bi;

        public AIRenderBrowserService(browserData inputData, string url) : base(inputData, url)
        {

        }

        public override bool AllowBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request,
           bool userGesture, bool isRedirect)
        {
            try
            {
                if (request.TransitionType == TransitionType.LinkClicked)
                {
                    string argumentName = "";
                    string argumentValue = "";

                    string url = request.Url;

                    int iFirstSeparator = url.IndexOf("?"); // first separator
                    int iSecondSeparator = url.IndexOf("=");   // second separator

                    if (iFirstSeparator != -1 && iSecondSeparator != -1 && iSecondSeparator > iFirstSeparator)
                    {
                        argumentName = url.Substring(iFirstSeparator + 1, iSecondSeparator - iFirstSeparator - 1);
                        argumentValue = url.Substring(iSecondSeparator + 1);
                    }

                    if (argumentName == "COPYTOCLIPBOARD")
                    {
                        // The image is kept in a field so it stays referenced while an
                        // asynchronous download finishes. The clipboard is then set from
                        // DownloadCompleted, or at once if the source needed no download.
                        bi = new BitmapImage();
                        bi.BeginInit();
                        bi.DownloadCompleted += (sender, args) =>
                        {
                            Clipboard.SetImage((BitmapSource)sender);
                        };
                        bi.UriSource = new Uri(argumentValue);
                        bi.EndInit();
                        if (!bi.IsDownloading)
                            Clipboard.SetImage(bi);

                        // Returning false makes ALRequestHandler cancel the navigation, so the
                        // page stays where it is.
                        return false;
                    }
                    else if (argumentName == "OPENAIVIDEO")
                    {
                        Uri videoUri;
                        // Only absolute http or https addresses are handed to the shell.
                        if (Uri.TryCreate(argumentValue, UriKind.Absolute, out videoUri) &&
                            (videoUri.Scheme == Uri.UriSchemeHttps || videoUri.Scheme == Uri.UriSchemeHttp))
                        {
                            Process.Start(new ProcessStartInfo
                            {
                                FileName = videoUri.AbsoluteUri,
                                UseShellExecute = true
                            });
                        }

                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override void OnDownloadCompleted(DownloadCompletedEventArgs e, bool multipleDownload)
        {
            DownloadCompleted(e);
        }
    }
}
