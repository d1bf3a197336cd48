/*
 * Stand-in for the render window's bridge into the native renderer (JaldaRaRender.Lib.CLIRender, C++/CLI; neither
 * it nor the renderer is here). It is not a renderer; it plays the renderer's side of the window:
 * - MainWindow_Init (the window has loaded): hands the window, through Callbacks.setProperty, what only the
 *   renderer knows (views, resolutions, background files, colours, the render list), shows the window, sets its
 *   title and starts rendering;
 * - a start of rendering draws the TestScene pass by pass on a worker thread and sends each pass as a BGRA frame
 *   through updateRenderImage and updateProgressBar, on the window's thread; renderStartStopEvent tells the
 *   window when it starts and ends;
 * - it keeps every property that it is handed: the effects re-tone the last frame at once; a scene setting
 *   restarts the real-time preview or, in the other qualities, asks the window to show its restart warning;
 * - the render-list events select all or move the current item; the save event asks the window for a file name
 *   (the open-save-dialog event) and writes the last frame there.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Common;
using MediaColor = System.Windows.Media.Color;

namespace JaldaRaRender.Lib
{
    public class CLIRender
    {
        public Callbacks callbacks;

        private static int quality;
        private static readonly string[] sceneProperties = { "ViewIndex", "ResolutionValue", "SunTypeIndex", "SunScale",
            "UseLight", "LightScale", "BackgroundTypeIndex", "UniformColor", "GradientColor1", "GradientColor2",
            "GradientColor3", "GradientColor4", "BackGroundIntensityScaling", "PixelSample", "RenderPassCount" };
        private static readonly string[] effectProperties = { "Brightness", "Contrast", "Saturation", "Expose" };
        private const string saveFilter = "PNG Image (*.png)|*.png|JPEG Image (*.jpg)|*.jpg|Windows BMP Image (*.bmp)|*.bmp|TIFF Image (*.tif)|*.tif";

        private readonly object sync = new object();
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        private readonly Dictionary<string, object> initialProperties;
        private readonly List<RenderListPageItemUI> renderList = new List<RenderListPageItemUI>();
        private SynchronizationContext ui;
        private volatile int generation;
        private bool started;
        // The last pass in linear colour, 3 floats a pixel, before the effects.
        private float[] lastImage;
        private int lastWidth, lastHeight;

        public CLIRender()
        {
            properties["ViewCombo"] = TestScene.ViewNames.ToList();
            properties["ResolutionCombo"] = new List<string> { "640 x 480", "800 x 600", "1280 x 720", "1920 x 1080" };
            properties["ResolutionValue"] = "800 x 600";
            properties["UniformColor"] = MediaColor.FromRgb(170, 200, 230);
            properties["GradientColor1"] = MediaColor.FromRgb(70, 120, 200);
            properties["GradientColor2"] = MediaColor.FromRgb(190, 215, 240);
            properties["GradientColor3"] = MediaColor.FromRgb(200, 190, 170);
            properties["GradientColor4"] = MediaColor.FromRgb(110, 100, 90);
            // Each list ends with the custom entry (picked with Browse).
            List<string> backgrounds = ResourceFiles("BG_Images", ".png", ".jpg", ".bmp", ".tif");
            properties["BackgroundFiles"] = backgrounds;
            properties["BackgroundImageCombo"] = backgrounds.Select(Path.GetFileNameWithoutExtension).Concat(new[] { "Custom" }).ToList();
            List<string> panoramas = ResourceFiles("Panoramas", ".hdr", ".bgi", ".png");
            properties["PanoramaFiles"] = panoramas;
            properties["BackgroundPanoramaCombo"] = panoramas.Select(Path.GetFileNameWithoutExtension).Concat(new[] { "Custom" }).ToList();
            initialProperties = new Dictionary<string, object>(properties);

            for (int i = 0; i < TestScene.ViewNames.Length; i++)
                renderList.Add(new RenderListPageItemUI
                {
                    m_nID = i, m_nSubID = 0, nState = RenderListItemState.eWait, checkBox_checked = true, checkBox_show = true,
                    viewButton_text = TestScene.ViewNames[i], viewButton_toolTip = TestScene.ViewNames[i], line_show = true,
                });
        }

        public static string GetRenderResourcesPath()
        {
            return Path.Combine(Path.GetDirectoryName(typeof(CLIRender).Assembly.Location), "RenderResources");
        }

        public static void OnQuality(int q)
        {
            quality = q;
        }

        /// <summary>The window has loaded: it gets the renderer's lists and settings, shows, and the preview starts.</summary>
        public void MainWindow_Init()
        {
            ui = SynchronizationContext.Current;
            foreach (var p in initialProperties)
                callbacks?.setProperty?.Invoke(new SetPropertyParams(p.Key, p.Value));
            SendRenderList();
            callbacks?.showMainWindow?.Invoke(true);
            callbacks?.setWindowTitle?.Invoke("");
            StartRendering();
        }

        public void CustomEvent(RenderEvents.eRenderEvent e)
        {
            CustomEvent(e, null);
        }

        public void CustomEvent(RenderEvents.eRenderEvent e, object parameter)
        {
            switch (e)
            {
                case RenderEvents.eRenderEvent.kRenderEvent_UIStartRendering:
                    StartRendering();
                    break;
                case RenderEvents.eRenderEvent.kRenderEvent_UIUpdateTitle:
                    callbacks?.setWindowTitle?.Invoke("");
                    break;
                case RenderEvents.eRenderEvent.kRenderEvent_UISelectionOnAll:
                    foreach (var item in renderList)
                        item.checkBox_checked = (bool)parameter;
                    SendRenderList();
                    break;
                case RenderEvents.eRenderEvent.kRenderEvent_SwitchCurrentItemWithLowerOne:
                    MoveCurrentItem(1);
                    break;
                case RenderEvents.eRenderEvent.kRenderEvent_SwitchCurrentItemWithUpperOne:
                    MoveCurrentItem(-1);
                    break;
                case RenderEvents.eRenderEvent.kRenderEvent_UserRequestSaveDialog:
                    SaveImage();
                    break;
            }
        }

        public void HandlePropertyChange(string name, object value)
        {
            lock (sync)
                properties[name] = value;

            if (effectProperties.Contains(name))
                SendFrame();
            else if (started && sceneProperties.Contains(name))
            {
                if (quality == 0)
                    StartRendering();
                else
                    SendEventToUI(RenderEvents.eRenderEvent.kRenderEvent_PropertyChanged, true);
            }
        }

        /// <summary>
        /// The renderer turns .hdr and .bgi panoramas into a .png for the preview. The stand-in converts nothing: it
        /// returns the .png of the same name beside the file (or the file itself), or "" when there is none.
        /// </summary>
        public string CreateOrLoadPNGfromBGIorHDR(string path)
        {
            string png = Path.ChangeExtension(path, ".png");
            return File.Exists(png) ? png : "";
        }

        private void StartRendering()
        {
            TestScene scene;
            int passes, samples, gen, view;
            lock (sync)
            {
                gen = ++generation;
                scene = new TestScene(properties);
                passes = Get("RenderPassCount", 0) > 0 ? Get("RenderPassCount", 0) : 30;
                samples = Math.Max(Get("PixelSample", 1), 1);
                view = Get("ViewIndex", 0);
            }
            started = true;
            foreach (var item in renderList)
                item.nState = item.m_nID == view ? RenderListItemState.eRendering
                    : item.nState == RenderListItemState.eRendering ? RenderListItemState.eWait : item.nState;
            SendRenderList();
            new Thread(() => Render(gen, scene, passes, samples, view)) { IsBackground = true }.Start();
        }

        private void Render(int gen, TestScene scene, int passes, int samples, int view)
        {
            int w = scene.Width, h = scene.Height;
            var sum = new double[w * h * 3];
            var random = new Random(gen);
            OnUi(() => callbacks?.renderStartStopEvent?.Invoke(true));
            for (int pass = 1; pass <= passes; pass++)
            {
                for (int y = 0; y < h; y++)
                {
                    if (gen != generation)
                        return;
                    for (int x = 0; x < w; x++)
                        for (int s = 0; s < samples; s++)
                        {
                            var c = scene.Trace(x + random.NextDouble(), y + random.NextDouble());
                            int i = (y * w + x) * 3;
                            sum[i] += c.X; sum[i + 1] += c.Y; sum[i + 2] += c.Z;
                        }
                }
                var image = new float[sum.Length];
                for (int i = 0; i < sum.Length; i++)
                    image[i] = (float)(sum[i] / (pass * samples));
                lock (sync)
                {
                    if (gen != generation)
                        return;
                    lastImage = image; lastWidth = w; lastHeight = h;
                }
                int done = pass;
                OnUi(() =>
                {
                    if (gen != generation)
                        return;
                    SendFrame();
                    callbacks?.updateProgressBar?.Invoke(new UpdateProgessBarParams(done + " / " + passes, done * 100 / passes));
                });
            }
            OnUi(() =>
            {
                if (gen != generation)
                    return;
                foreach (var item in renderList.Where(i => i.m_nID == view))
                    item.nState = RenderListItemState.eComplete;
                SendRenderList();
                callbacks?.renderStartStopEvent?.Invoke(false);
            });
        }

        /// <summary>Sends the last pass with the effects applied.</summary>
        private void SendFrame()
        {
            if (LastFrame(out byte[] bgra, out int w, out int h))
                callbacks?.updateRenderImage?.Invoke(new UpdateRenderImageParams(bgra, w, h));
        }

        /// <summary>The last pass with the effects applied, as BGRA; false before the first pass.</summary>
        private bool LastFrame(out byte[] bgra, out int w, out int h)
        {
            lock (sync)
            {
                bgra = lastImage == null ? null : ToBgra(lastImage);
                w = lastWidth; h = lastHeight;
                return bgra != null;
            }
        }

        /// <summary>Exposure (330 is neutral) and saturation on the linear colour, then gamma, contrast and brightness.</summary>
        private byte[] ToBgra(float[] image)
        {
            double exposure = Get("Expose", 330) / 330.0, saturation = 1 + Get("Saturation", 0) / 100.0;
            double contrast = 1 + Get("Contrast", 0) / 100.0, brightness = Get("Brightness", 0) / 100.0;
            var bgra = new byte[image.Length / 3 * 4];
            for (int p = 0, i = 0; i < image.Length; p += 4, i += 3)
            {
                double r = image[i] * exposure, g = image[i + 1] * exposure, b = image[i + 2] * exposure;
                double luminance = 0.2126 * r + 0.7152 * g + 0.0722 * b;
                bgra[p + 2] = ToByte(luminance + (r - luminance) * saturation, contrast, brightness);
                bgra[p + 1] = ToByte(luminance + (g - luminance) * saturation, contrast, brightness);
                bgra[p] = ToByte(luminance + (b - luminance) * saturation, contrast, brightness);
                bgra[p + 3] = 255;
            }
            return bgra;
        }

        private static byte ToByte(double linear, double contrast, double brightness)
        {
            double v = (Math.Pow(Math.Max(linear, 0), 1 / 2.2) - 0.5) * contrast + 0.5 + brightness;
            return (byte)Math.Round(Math.Min(Math.Max(v, 0), 1) * 255);
        }

        private void MoveCurrentItem(int step)
        {
            int current = Get("ActRenderListItemIdx", 0), other = current + step;
            if (current < 0 || current >= renderList.Count || other < 0 || other >= renderList.Count)
                return;
            var item = renderList[current];
            renderList[current] = renderList[other];
            renderList[other] = item;
            lock (sync)
                properties["ActRenderListItemIdx"] = other;
            callbacks?.setProperty?.Invoke(new SetPropertyParams("ActRenderListItemIdx", other));
            SendRenderList();
        }

        private void SendRenderList()
        {
            int current = Get("ActRenderListItemIdx", 0);
            for (int i = 0; i < renderList.Count; i++)
                renderList[i].viewButton_checked = i == current;
            callbacks?.setProperty?.Invoke(new SetPropertyParams("RenderListItems", new List<RenderListPageItemUI>(renderList)));
            callbacks?.updateRenderList?.Invoke();
        }

        /// <summary>Asks the window for a file name and writes the last frame there, in the format of its extension.</summary>
        private void SaveImage()
        {
            string initPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "render.png");
            var p = new UIEvent_OpenSaveDialog_params("", initPath, saveFilter, 1, true);
            SendEventToUI(RenderEvents.eRenderEvent.kRenderEvent_OpenSaveDialog, p);
            if (string.IsNullOrEmpty(p.returnValue) || !LastFrame(out byte[] bgra, out int w, out int h))
                return;

            using (var bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                var data = bitmap.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                for (int y = 0; y < h; y++)
                    Marshal.Copy(bgra, y * w * 4, data.Scan0 + y * data.Stride, w * 4);
                bitmap.UnlockBits(data);
                string ext = Path.GetExtension(p.returnValue).ToLowerInvariant();
                bitmap.Save(p.returnValue, ext == ".jpg" || ext == ".jpeg" ? ImageFormat.Jpeg : ext == ".bmp" ? ImageFormat.Bmp
                    : ext == ".tif" || ext == ".tiff" ? ImageFormat.Tiff : ImageFormat.Png);
            }
        }

        private void SendEventToUI(RenderEvents.eRenderEvent e, object parameter)
        {
            callbacks?.sendEventToUI?.Invoke((Common.RenderEvents.eRenderEvent)e, parameter);
        }

        /// <summary>Runs on the window's thread (the one that called MainWindow_Init) and waits for it.</summary>
        private void OnUi(Action action)
        {
            if (ui != null)
                ui.Send(_ => action(), null);
            else
                action();
        }

        private static List<string> ResourceFiles(string folder, params string[] extensions)
        {
            string dir = Path.Combine(GetRenderResourcesPath(), folder);
            if (!Directory.Exists(dir))
                return new List<string>();
            return Directory.GetFiles(dir).Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .Select(Path.GetFileName).OrderBy(f => f).ToList();
        }

        private T Get<T>(string name, T otherwise)
        {
            lock (sync)
                return properties.TryGetValue(name, out object value) && value is T t ? t : otherwise;
        }
    }
}
