/*
 * Carries the result of sending a command: a success flag, the command text and a message.
 */
using System;

namespace EmbeddedSampleApplication.ViewModel.EventArguments
{
    public class CommandResultEventArgs : EventArgs
    {
        public bool Success { get; set; }

        public string SentCommand { get; set; }

        public string Message { get; set; }
    }
}
