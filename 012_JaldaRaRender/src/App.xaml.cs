/*
 * The start of the render window. In the product the renderer opens it; here the stand-in renderer
 * (JaldaRaRender.Lib.CLIRender, stubs/JaldaRaRender.Lib) takes the renderer's place:
 *     JaldaRaRender.exe
 * The strings are loaded first (the view model reads two of them as it is built), then the renderer, its view
 * model and the window are made; when the window has loaded, the renderer starts and sends its frames.
 */
using System.Windows;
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
            var render = new CLIRender();
            var viewModel = new RenderingViewModel(render);
            MainWindow = new RenderWindow(viewModel);
            MainWindow.Show();
        }
    }
}
