using System;
using System.Text.Json;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Services;

namespace RenbeRen.LoginPlugin.Utils
{
    /// <summary>Sends messages to the JaldaRa host; implemented by the host window (LoginPluginManager.GlobalMessageCenter).</summary>
    public interface IJaldaraMessageSender
    {
        void SendMessageToJaldara(int messageType, string payload);
        void SendStructuredMessageToJaldara(string messageType, object payload);
    }

    /// <summary>Takes the country that the user chose on a web page; implemented by the host window.</summary>
    public interface IWebCountryReceiver
    {
        void UpdateCountryFromWeb(string country);
    }

    /// <summary>A structured message between the plug-in's windows, the host and JaldaRa.</summary>
    public class WindowMessage
    {
        public string Type { get; set; }
        public string From { get; set; }
        public DateTime Timestamp { get; set; }
        public object Payload { get; set; }
    }

    /// <summary>
    /// Turns a structured message into the WM_COPYDATA form that JaldaRa reads: message type and JSON text. The JSON is
    /// the WindowMessage itself, as the windows send it to each other and as the client reads JaldaRa's messages.
    /// </summary>
    public static class JaldaraMessageAdapter
    {
        public const int StructuredMessageType = 1001;

        public static (int messageType, string payload) FormatToJaldara(WindowMessage message, string from)
        {
            string json = JsonSerializer.Serialize(new WindowMessage
            {
                Type = message.Type,
                From = from ?? message.From,
                Timestamp = message.Timestamp,
                Payload = message.Payload
            });
            return (StructuredMessageType, json);
        }
    }

    /// <summary>Sends login and logout news to JaldaRa through the message center that the host hands in.</summary>
    public static class JaldaraMessageBridge
    {
        public static bool TrySendLoginSuccess(object messageCenter, UserInfo user, string source)
            => TrySendStructured(messageCenter, "login-success", user, source);

        public static bool TrySendLogout(object messageCenter, string source)
            => TrySendStructured(messageCenter, "logout", new { }, source);

        public static bool TrySendStructured(object messageCenter, string messageType, object payload, string source)
        {
            if (!(messageCenter is IJaldaraMessageSender sender))
            {
                LoggingHelper.LogWarning($"[{source}] MessageCenter cannot send to JaldaRa: {messageType}");
                return false;
            }
            try
            {
                sender.SendStructuredMessageToJaldara(messageType, payload);
                LoggingHelper.LogInfo($"[{source}] Sent {messageType} to JaldaRa");
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.LogError($"[{source}] Sending {messageType} to JaldaRa failed: {ex.Message}", ex);
                return false;
            }
        }
    }
}
