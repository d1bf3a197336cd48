/*
 * The render window, the view of RenderingViewModel. It joins the view model and the zoom control (the frame's
 * size goes in, the zoom percentage comes out), starts the renderer when it has loaded, and answers the
 * Callbacks that the view model leaves to its view: the renderer's events, the render list, showing and closing
 * the window, and the start and end of rendering.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Common;
using JaldaRaRender.Lib;
using JaldaRaRender.ViewModel;

namespace JaldaRaRender.View
{
    public partial class RenderWindow : Window
    {
        private readonly RenderingViewModel vm;

        public RenderWindow(RenderingViewModel vm)
        {
            InitializeComponent();
            this.vm = vm;
            DataContext = vm;

            // Layout first, so that the control measures the image that now shows the new frame.
            vm.HandleRenderImageChangedEvent = (w, h) => { zoom.UpdateLayout(); zoom.HandleRenderImageChangedEvent(w, h); };
            zoom.ZoomChangedEvent += (s, e) => vm.HandleZoomEvent(zoom.CalcZoomFactor());

            Callbacks callbacks = vm.Callbacks;
            // The renderer's events carry the values of 009's events (see JaldaRaRender.Lib.RenderEvents).
            callbacks.sendEventToUI = (e, p) => Dispatcher.Invoke(() => vm.HandleEventFromCore((RenderEvents.eRenderEvent)e, p));
            callbacks.updateRenderList = () => Dispatcher.Invoke(FillRenderList);
            callbacks.showMainWindow = show => Dispatcher.Invoke(() => { if (show) { Show(); Activate(); } else Hide(); });
            callbacks.closeApp = _ => Dispatcher.Invoke(Close);
            callbacks.renderStartStopEvent = started => Dispatcher.Invoke(() => vm.IsRenderInProgress = started);

            Loaded += (s, e) =>
            {
                vm.MainWindowLoaded();
                vm.FinishInit();
                vm.HandleZoomEvent(zoom.CalcZoomFactor());
            };
        }

        private void StartClick(object sender, RoutedEventArgs e) => vm.StartRender(true);

        private void QualityChanged(object sender, SelectionChangedEventArgs e) => vm.RenderQualityChanged.Execute(null);

        private void ZoomInClick(object sender, RoutedEventArgs e) => zoom.Zoom(true, null);

        private void ZoomOutClick(object sender, RoutedEventArgs e) => zoom.Zoom(false, null);

        private void OriginalSizeClick(object sender, RoutedEventArgs e) => zoom.Reset();

        /// <summary>
        /// One row for each render-list item: whether it is rendered, its view (a click makes it the current item,
        /// which the up and down buttons move) and its state. The items' fields can't be bound, so the rows are
        /// built here each time the renderer sends the list.
        /// </summary>
        private void FillRenderList()
        {
            renderList.Children.Clear();
            if (vm.RenderListItems == null)
                return;
            for (int i = 0; i < vm.RenderListItems.Count; i++)
            {
                RenderListPageItemUI item = vm.RenderListItems[i];
                int index = i;
                var check = new CheckBox { IsChecked = item.checkBox_checked, ToolTip = vm.EnableRenderThisViewInRenderList, VerticalAlignment = VerticalAlignment.Center };
                check.Visibility = item.checkBox_show ? Visibility.Visible : Visibility.Hidden;
                check.Click += (s, e) => item.checkBox_checked = check.IsChecked == true;
                var view = new RadioButton { GroupName = "renderList", Content = item.viewButton_text, IsChecked = item.viewButton_checked, ToolTip = item.viewButton_toolTip };
                view.Style = (Style)FindResource(typeof(ToggleButton));
                view.Checked += (s, e) => vm.ActRenderListItemIdx = index;
                var state = new TextBlock { Text = StateText(item.nState), ToolTip = item.status_toolTip, Width = 90, Margin = new Thickness(4, 0, 0, 0) };
                var row = new DockPanel();
                DockPanel.SetDock(check, Dock.Left);
                DockPanel.SetDock(state, Dock.Right);
                row.Children.Add(check);
                row.Children.Add(state);
                row.Children.Add(view);
                renderList.Children.Add(row);
            }
        }

        private string StateText(RenderListItemState state)
        {
            switch (state)
            {
                case RenderListItemState.eDisable: return vm.DisabledItem;
                case RenderListItemState.eRendering: return vm.RenderingInProgress;
                case RenderListItemState.eComplete:
                case RenderListItemState.eCompleteToRestart: return vm.RenderingComplete;
                default: return vm.RenderingWaiting;
            }
        }
    }
}
