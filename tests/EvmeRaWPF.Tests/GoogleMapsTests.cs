/*
 * Tests the map view models. Start writes the input file, subscribes to the view model's events
 * and lets the service ask the page to run its function. Each test then plays the page's side by
 * calling the bridge directly. requestFinished ends the run: it raises FinishedProcessingHandler
 * and writes result.xml into the test folder, and for elevations it also writes elevations.txt.
 */
using System.IO;
using System.Linq;
using EvmeRa.WPF.Model;
using EvmeRa.WPF.ViewModel;
using Xunit;

namespace EvmeRaWPF.Tests
{
    /// <summary>
    /// The map types as the progress dialog drives them: the service reads inputGoogleMaps.txt and asks the page to run
    /// a function; the page answers through the bridge (done here as the page would).
    /// </summary>
    public class GoogleMapsTests : TestFolder
    {
        /// <summary>
        /// These two files sit directly in the temp folder, not in the per-test folder, so Dispose
        /// deletes them separately.
        /// </summary>
        private readonly string _input = Path.Combine(Path.GetTempPath(), "inputGoogleMaps.txt");
        private readonly string _elevations = Path.Combine(Path.GetTempPath(), "elevations.txt");

        /// <summary>
        /// Set by the view model's finished event. It stays false until requestFinished is called.
        /// </summary>
        private bool _finished;

        /// <summary>The dialog's part: creates the view model, listens to it and lets the service run its function.</summary>
        private GoogleMapsViewModel Start(BrowserType type, string firstLine, out GoogleMapsEventArgs call)
        {
            // The first line holds the function's parameters, the second a map type, and the third
            // a hint entry.
            File.WriteAllLines(_input, new[] { firstLine, "terrain", "HintText;Drag the map" });
            var viewModel = new GoogleMapsViewModel(Input<browserData>(type, "http://localhost"));
            GoogleMapsEventArgs asked = null;
            // The handler is attached before ExecuteFunction, so the call it raises is captured
            // and handed back through call.
            viewModel.ExecuteFunctionGoogleMapsHandler += (s, e) => asked = e;
            viewModel.FinishedProcessingHandler += (s, e) => _finished = true;
            viewModel.Service.ExecuteFunction();
            call = asked;
            return viewModel;
        }

        [Fact]
        public void ElevationsFromThePageGoToElevationsTxtAndTheResult()
        {
            var viewModel = Start(BrowserType.GoogleMaps_GetTerrainElevationsVersion, "47.5 19.04 12 2", out var call);
            Assert.Equal("askForElevations", call.FunctionName);
            // The line's four numbers become the function's parameters: the first two as doubles,
            // the last two as whole numbers.
            Assert.Equal(new object[] { 47.5, 19.04, 12, 2 }, call.FunctionParams.ToArray());

            var bridge = viewModel.Service.Bridge;
            bridge.setBoundsBottomLeft(47.4, 18.9);
            bridge.setBoundsTopRight(47.6, 19.2);
            bridge.setMaximumProgress(2);
            bridge.setSamplesElevation(0, 47.4, 18.9, 101.5);
            bridge.increaseProgress();
            bridge.setSamplesElevation(1, 47.6, 19.2, 250);
            bridge.increaseProgress();
            // The progress text reads as the count of increases over the maximum. Here two
            // increases against a maximum of 2 gives "2 / 2".
            Assert.Equal("2 / 2", viewModel.ProgressPrecentage);
            bridge.requestFinished();

            Assert.True(_finished);
            // Each sample is written as "latitude longitude elevation" in index order. The
            // whole-number elevation 250 is written without a fraction.
            Assert.Equal(new[] { "47.4 18.9 101.5", "47.6 19.2 250" }, File.ReadAllLines(_elevations));
            var result = Read<googleFormsResult>(Path.Combine(Folder, "result.xml"));
            Assert.True(result.isSelected);
            Assert.Equal(_elevations, result.path);
            Assert.Equal(47.4, result.blLatitude);
            // The result's bounds come from the bottom-left and top-right corners set above.
            Assert.Equal(19.2, result.trLongitude);
        }

        [Fact]
        public void ViewportChosenOnThePageGoesToTheResult()
        {
            var viewModel = Start(BrowserType.GoogleMaps_AskForViewportVersion, "47.5 19.04 12 0", out var call);
            Assert.Equal("askForViewport", call.FunctionName);

            var bridge = viewModel.Service.Bridge;
            bridge.setViewportCenter(47.51, 19.05);
            bridge.setViewportZoom(14);
            bridge.setViewportType("satellite");
            bridge.requestFinished();

            Assert.True(_finished);
            var result = Read<googleFormsResult>(Path.Combine(Folder, "result.xml"));
            Assert.True(result.isSelected);
            Assert.Equal(47.51, result.latitude);
            Assert.Equal(19.05, result.longitude);
            Assert.Equal(14, result.zoom);
            Assert.Equal("satellite", result.maptype);
        }

        public override void Dispose()
        {
            File.Delete(_input);
            File.Delete(_elevations);
            base.Dispose();
        }
    }
}
