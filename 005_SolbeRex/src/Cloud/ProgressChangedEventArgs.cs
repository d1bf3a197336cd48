/*
 * Carries one progress percent, which the cloud managers compute as bytes moved over the total
 * times 100.
 */
using System;

namespace SolbeRex.Cloud
{
    public class ProgressChangedEventArgs : EventArgs
    {
        public int ValueInPercent { get; set; }

        public ProgressChangedEventArgs(int value)
        {
            ValueInPercent = value;
        }
    }
}
