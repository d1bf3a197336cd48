/*
 * Holds the geometry for a line with a marker at each end. The line endpoints are set directly,
 * and each end's marker points are derived 4 units away from that end. When both X ends coincide,
 * every marker coordinate becomes 0.
 */
using System;

namespace SolbeRex.Dialogs.BuildingAnimation.ViewModel
{
    public class ActivityGroupMarkerViewModel : BaseViewModel
    {
        public double LineX1 { get; set; }
        public double LineY1 { get; set; }
        /// <summary>
        /// X1 minus X2, positive when X1 lies to the right of X2; the marker getters use only its
        /// absolute value, as a test for whether the line has any length.
        /// </summary>
        public double LineWidth
        {
            get { return this.LineX1 - this.LineX2; }
        }
        public double Arrow1_X 
        { 
            get 
            {
                // Example: with X1=100, Y1=20 and X2=40, the first marker has X 104 and Y values
                // 24 and 16.
                if (Math.Abs(this.LineWidth) > Double.Epsilon)
                    return this.LineX1 + 4;
                else
                    return 0;
            }
        }
        public double Arrow1_Y1
        {
            get
            {
                if (Math.Abs(this.LineWidth) > Double.Epsilon)
                    return this.LineY1 + 4;
                else
                    return 0;
            }
        }
        public double Arrow1_Y2
        {
            get
            {
                if (Math.Abs(this.LineWidth) > Double.Epsilon)
                    return this.LineY1 - 4;
                else
                    return 0;
            }
        }
        public double LineX2 { get; set; }
        public double LineY2 { get; set; }
        /// <summary>
        /// Mirrors the first marker at the other end: with X2=40 and Y2=20, X is 36 and the Y
        /// values are 24 and 16.
        /// </summary>
        public double Arrow2_X
        {
            get
            {
                if (Math.Abs(this.LineWidth) > Double.Epsilon)
                    return this.LineX2 - 4;
                else
                    return 0;
            }
        }
        public double Arrow2_Y1
        {
            get
            {
                if (Math.Abs(this.LineWidth) > Double.Epsilon)
                    return this.LineY2 + 4;
                else
                    return 0;
            }
        }
        public double Arrow2_Y2
        {
            get
            {
                if (Math.Abs(this.LineWidth) > Double.Epsilon)
                    return this.LineY2 - 4;
                else
                    return 0;
            }
        }
    }
}
