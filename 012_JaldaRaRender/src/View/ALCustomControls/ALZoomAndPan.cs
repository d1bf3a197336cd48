/*
 * Wraps an image child in a translate-plus-scale render transform so the user can pan by dragging,
 * zoom with the wheel and reset with a middle double click. Assigning Child builds the transform
 * group and hooks the mouse handlers. Each update sets the applied scale to the user zoom times a
 * correction factor, which keeps the image at its given pixel size however layout stretches it.
 * Resizes and HandleRenderImageChangedEvent recompute the correction. Zoom and Reset change the
 * zoom part and raise ZoomChangedEvent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Common;

namespace JaldaRaRender.View.ALCustomControls
{
    public class ALZoomAndPanImage : System.Windows.Controls.Image
    {
        public ALZoomAndPanImage() : base()
        {
        }
    }

    public class ALZoomAndPan : System.Windows.Controls.Border
    {
        private UIElement child;
        private Point origin;
        private Point start;
        public event EventHandler ZoomChangedEvent;
        /// <summary>
        /// Size passed to HandleRenderImageChangedEvent. Until then it is zero, so a resize yields
        /// a zero correction scale.
        /// </summary>
        private Size imgSize = new Size(0, 0);
        /// <summary>
        /// Correction factor: an image 800 wide laid out at 400 gives 2.0, so it shows 800 wide.
        /// </summary>
        private ScaleTransform scale1to1 = new ScaleTransform(1.0, 1.0);
        /// <summary>
        /// User zoom, starting at 1 and moved in steps of zoomFactor.
        /// </summary>
        private ScaleTransform scaleZoom = new ScaleTransform(1.0, 1.0);
        private const double zoomFactor = 0.1;
        /// <summary>
        /// The check runs before the step, so the last allowed zoom-out can end one step below this
        /// value.
        /// </summary>
        private const double zoomScaleMin = 0.4;

        public ALZoomAndPan() : base()
        {
            this.SizeChanged += HandleSizeChangeEvent;
        }

        /// <summary>
        /// First throws unless the child's RenderTransform is the group built in Initialize; the
        /// same holds for GetScaleTransform.
        /// </summary>
        private TranslateTransform GetTranslateTransform(UIElement element)
        {
            return (TranslateTransform)((TransformGroup)element.RenderTransform)
              .Children.First(tr => tr is TranslateTransform);
        }

        private ScaleTransform GetScaleTransform(UIElement element)
        {
            return (ScaleTransform)((TransformGroup)element.RenderTransform)
              .Children.First(tr => tr is ScaleTransform);
        }

        /// <summary>
        /// A null pair keeps the stored factor, and each pair needs both values. Zoom 1.2 with
        /// correction 2.0 gives an applied scale of 2.4.
        /// </summary>
        private void UpdateTransforms(double? s1to1X, double? s1to1Y, double? sX, double? sY, Point? relative)
        {
            ScaleTransform scaleTransform = GetScaleTransform(child);

            if (s1to1X.HasValue && s1to1Y.HasValue)
            {
                this.scale1to1 = new ScaleTransform((double)s1to1X, (double)s1to1Y);
            }

            if (sX.HasValue && sY.HasValue)
            {
                this.scaleZoom = new ScaleTransform((double)sX, (double)sY);
            }

            scaleTransform.ScaleX = scaleZoom.ScaleX * scale1to1.ScaleX;
            scaleTransform.ScaleY = scaleZoom.ScaleY * scale1to1.ScaleY;
        }

        public override UIElement Child
        {
            get { return base.Child; }
            set
            {
                // Initialize runs only for a new non-null element and before base.Child is set, so
                // the transforms exist when the element joins the tree.
                if (value != null && value != this.Child)
                    this.Initialize(value);

                base.Child = value;
            }
        }

        private Image GetImage()
        {
            return (Image)Child;
        }

        public void Initialize(UIElement element)
        {
            this.child = element;

            if (child != null)
            {
                TransformGroup group = new TransformGroup();
                TranslateTransform tt = new TranslateTransform();
                // Translation comes first and scaling second, about the centre, so pan offsets are
                // scaled along with the image.
                group.Children.Add(tt);
                // Starts at zero, so the child stays invisible until a resize or image change
                // computes the scale.
                ScaleTransform st = new ScaleTransform(0.0f, 0.0f);
                group.Children.Add(st);
                child.RenderTransform = group;
                child.RenderTransformOrigin = new Point(0.5f, 0.5f);

                // Handlers sit on the border, so wheel and drag also work over empty margins
                // around the image.
                this.MouseMove -= HandleMouseMoveEvent;
                this.MouseWheel -= HandleMouseWheelEvent;
                this.MouseDown -= HandleMouseButtonDownEvent;
                this.MouseUp -= HandleMouseButtonUpEvent;
                this.MouseMove += HandleMouseMoveEvent;
                this.MouseWheel += HandleMouseWheelEvent;
                this.MouseDown += HandleMouseButtonDownEvent;
                this.MouseUp += HandleMouseButtonUpEvent;
            }
        }

        public void ZoomEvent()
        {
            ZoomChangedEvent?.Invoke(this, System.EventArgs.Empty);
        }

        private void HandleSizeChangeEvent(object sender, SizeChangedEventArgs e)
        {
            var image = GetImage();
            if (image == null)
                return;
            double drawWidth = image.RenderSize.Width;
            double drawHeight = image.RenderSize.Height;

            // Skips unusable or near-zero layout sizes, which would make the division below blow
            // up.
            if (!ALMath.HasValue(drawWidth) || !ALMath.HasValue(drawHeight) || ALMath.FloatEqZero(drawWidth, 0.001) || ALMath.FloatEqZero(drawHeight, 0.001))
                return;

            UpdateTransforms(imgSize.Width / drawWidth, imgSize.Height / drawHeight, null, null, null);
        }

        public void HandleRenderImageChangedEvent(double w, double h)
        {
            // Stored before the image check, so a later resize can still use it.
            this.imgSize.Width = w;
            this.imgSize.Height = h;

            var image = GetImage();
            if (image == null)
                return;
            double drawWidth = image.RenderSize.Width;
            double drawHeight = image.RenderSize.Height;

            if (!ALMath.HasValue(drawWidth) || !ALMath.HasValue(drawHeight) || ALMath.FloatEqZero(drawWidth, 0.001) || ALMath.FloatEqZero(drawHeight, 0.001))
                return;

            UpdateTransforms(w / drawWidth, h / drawHeight, null, null, null);
        }

        public void Reset()
        {
            if (child != null)
            {
                TranslateTransform tt = GetTranslateTransform(child);
                tt.X = 0f;
                tt.Y = 0f;

                UpdateTransforms(null, null, 1, 1, null);
                ZoomEvent();
            }
        }

        public void Zoom(bool bZoomIn, Point? relative)
        {
            if (child != null)
            {
                // Zoom-in is unbounded; zoom-out stops once either axis falls below zoomScaleMin.
                if (!bZoomIn && (scaleZoom.ScaleX < zoomScaleMin || scaleZoom.ScaleY < zoomScaleMin))
                    return;

                double zoomDelta = bZoomIn == true ? zoomFactor : -zoomFactor;
                UpdateTransforms(null, null, scaleZoom.ScaleX + zoomDelta, scaleZoom.ScaleY + zoomDelta, relative);
                ZoomEvent();
            }
        }

        public int CalcZoomFactor()
        {
            // Reports only the X zoom, truncated and without the correction factor: 1.2 gives 120,
            // and 0.3999 gives 39.
            if (child == null)
                return 100;
            
            return (int)(scaleZoom.ScaleX * 100);
        }

        #region Mouse handling
        private void HandleMouseMoveEvent(object sender, MouseEventArgs e)
        {
            if (child != null)
            {
                if (child.IsMouseCaptured)
                {
                    TranslateTransform translateTransform = GetTranslateTransform(child);
                    // Offset of the pointer from the press point, added to the translation saved
                    // at the press.
                    Vector v = start - e.GetPosition(this);
                    translateTransform.X = origin.X - v.X;
                    translateTransform.Y = origin.Y - v.Y;
                }
            }
        }

        private void HandleMouseWheelEvent(object sender, MouseWheelEventArgs e)
        {
            if (child != null)
            {
                bool bZoomIn = e.Delta > 0;
                Point pos = e.GetPosition(child);

                Zoom(bZoomIn, pos);
            }
        }

        /// <summary>
        /// Any press other than a middle double click starts a drag.
        /// </summary>
        private void HandleMouseButtonDownEvent(object sender, MouseButtonEventArgs e)
        {
            if (child != null)
            {
                // Double click for reset zoom and position
                if (e.ChangedButton == MouseButton.Middle && e.ClickCount >= 2)
                {
                    Reset();
                    return;
                }

                TranslateTransform translateTransform = GetTranslateTransform(child);
                start = e.GetPosition(this);
                origin = new Point(translateTransform.X, translateTransform.Y);
                this.Cursor = Cursors.Hand;
                // Capture keeps moves outside the area flowing here, and the move handler pans
                // only while it holds.
                child.CaptureMouse();
            }
        }

        private void HandleMouseButtonUpEvent(object sender, MouseButtonEventArgs e)
        {
            if (child != null)
            {
                // Ends the drag, since the move handler stops panning once capture is gone.
                child.ReleaseMouseCapture();
                this.Cursor = Cursors.Arrow;
            }
        }
        #endregion Mouse handling
    }
}
