/*
 * Event data for map progress, carrying a current progress count and a maximum.
 */
using System;

namespace EvmeRa.WPF.Model
{
    public class GoogleMapsEvalArgs : EventArgs
    {
        private int progress;
        private int maximum;

        public int Progress
        {
            get => this.progress;
            set => this.progress = value;
        }

        public int Maximum
        {
            get => this.maximum;
            set => this.maximum = value;
        }

        public GoogleMapsEvalArgs()
        {
        }

        /// <summary>
        /// Callers fill only one field: start events pass progress 0 and update events pass maximum
        /// 0.
        /// </summary>
        public GoogleMapsEvalArgs(int progress, int maximum)
        {
            this.Progress = progress;
            this.Maximum = maximum;
        }
    }
}
