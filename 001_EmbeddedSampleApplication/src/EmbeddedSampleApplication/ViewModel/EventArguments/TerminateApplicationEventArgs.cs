/*
 * Carries the ExitCodes value reported when the application is asked to terminate.
 */
using System;
using EmbeddedSampleApplication.Model.Domain;

namespace EmbeddedSampleApplication.ViewModel.EventArguments
{
    public class TerminateApplicationEventArgs : EventArgs
    {
        public ExitCodes ExitCode { get; set; }
    }
}
