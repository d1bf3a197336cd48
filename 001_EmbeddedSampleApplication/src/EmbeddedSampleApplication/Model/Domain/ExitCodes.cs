namespace EmbeddedSampleApplication.Model.Domain
{
    // The codes the application ends with.
    public enum ExitCodes
    {
        Success = 0,
        HandlerRegistrationFailed = 1,
        IpcConnectionFailed = 2,
        JaldaRaXPWasClosed = 3
    }
}
