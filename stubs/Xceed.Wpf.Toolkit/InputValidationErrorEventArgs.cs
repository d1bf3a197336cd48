/*
 * Stand-in for the Extended WPF Toolkit (not served by NuGet): the arguments of an up-down
 * control's InputValidationError event.
 */
using System;

namespace Xceed.Wpf.Toolkit.Core.Input
{
    public delegate void InputValidationErrorEventHandler(object sender, InputValidationErrorEventArgs e);

    public partial class InputValidationErrorEventArgs : EventArgs
    {
        public InputValidationErrorEventArgs(Exception e) { Exception = e; }

        public Exception Exception { get; private set; }
    }
}
