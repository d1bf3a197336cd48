/*
 * The start of the render window. In the product the renderer opens it; here the stand-in renderer
 * (JaldaRaRender.Lib.CLIRender, stubs/JaldaRaRender.Lib) takes the renderer's place:
 *     JaldaRaRender.exe [<strings .po file>]
 * The strings are loaded first, the way the host has 005's DialogCaller load them (the view model reads two of
 * them as it is built); without a file named, the English JaldaRaRender.po beside the program. Then the
 * renderer, its view model and the window are made; when the window has loaded, the renderer starts and sends
 * its frames.
 */
using System;
using System.IO;
using System.Windows;
using ElnoDor;
using JaldaRaRender.Lib;
using JaldaRaRender.View;
using JaldaRaRender.ViewModel;

namespace JaldaRaRender
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            string poFile = e.Args.Length > 0 ? e.Args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JaldaRaRender.po");
            if (!new DialogCaller().InitResourceStrings(poFile, out string result))
                MessageBox.Show(result, "JaldaRaRender");

            var render = new CLIRender();
            var viewModel = new RenderingViewModel(render);
            MainWindow = new RenderWindow(viewModel);
            MainWindow.Show();
        }
    }
}
