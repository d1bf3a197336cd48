/*
 * The start: "EmbeddedSampleApplication.exe -ipc <channel id>" (JaldaRa.XP passes the channel id). It creates the
 * window, connects the model to JaldaRa.XP with the window's handle (so JaldaRa.XP can embed it), shows the
 * XAML-based control with its view model in the window and ends the application on close, on a failed
 * connection and when JaldaRa.XP exits.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using EmbeddedSampleApplication.Model;
using EmbeddedSampleApplication.Model.Domain;
using EmbeddedSampleApplication.View;
using EmbeddedSampleApplication.ViewModel;

[assembly: InternalsVisibleTo("EmbeddedSampleApplication.Tests")]

namespace EmbeddedSampleApplication
{
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            var index = Array.IndexOf(e.Args, "-ipc");
            var channelId = index >= 0 && index + 1 < e.Args.Length ? e.Args[index + 1] : "";

            var window = new MainWindow();
            MainWindow = window;
            var model = new MainModel(channelId, window.GetWindowHwnd());
            model.HandlerRegistrationFailed += (_, __) =>
                Fail("The command handler could not be registered for JaldaRa.XP.", ExitCodes.HandlerRegistrationFailed);
            model.IpcConnectionFailed += (_, __) =>
                Fail($"No connection to JaldaRa.XP on the IPC channel '{channelId}'.", ExitCodes.IpcConnectionFailed);
            model.JaldaRaXPWasClosed += (_, __) =>
                Dispatcher.Invoke(() => Shutdown((int)ExitCodes.JaldaRaXPWasClosed));

            var viewModel = new XamlBasedViewModel(model);
            viewModel.CloseApplication += (_, __) => Shutdown((int)ExitCodes.Success);
            viewModel.BlockUI += (_, __) => window.IsEnabled = false;
            viewModel.UnblockUI += (_, __) => window.IsEnabled = true;
            ((Panel)window.Content).Children.Add(new XamlBasedControl { DataContext = viewModel });
            Exit += (_, __) => model.CloseConnection();

            if (model.Connect())
                window.Show();
        }

        private void Fail(string message, ExitCodes exitCode)
        {
            MessageBox.Show(message, "Connection failed", MessageBoxButton.OK, MessageBoxImage.Error);
            Shutdown((int)exitCode);
        }
    }
}
