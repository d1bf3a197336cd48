/*
 * Round-trips WindowMessage values through JaldaraMessageAdapter.FormatToJaldara and reads the
 * JSON back as a WindowMessage, checking that type, sender, timestamp and payload survive. The
 * payload comes back as a JsonElement, because it is deserialized into an object-typed property,
 * so its fields are read by name.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Utils;
using Xunit;

namespace RenbeRenLoginPluginClient.Tests
{
    /// <summary>The WM_COPYDATA text that the client sends to JaldaRa, read back as the client reads JaldaRa's messages.</summary>
    public class JaldaraMessageTests
    {
        private static WindowMessage SendAndRead(string type, object payload, out int messageType)
        {
            // A fixed timestamp lets the round trip be compared exactly.
            var sent = new WindowMessage { Type = type, From = "FastView365", Timestamp = new DateTime(2026, 1, 2, 3, 4, 5), Payload = payload };
            // The adapter returns the numeric message kind for dwData and the JSON text to send.
            var (dwData, json) = JaldaraMessageAdapter.FormatToJaldara(sent, "FastView365");
            messageType = dwData;
            return JsonSerializer.Deserialize<WindowMessage>(json);
        }

        [Fact]
        public void EachMessageKind_KeepsItsTypeSenderTimeAndPayload()
        {
            var user = SendAndRead("login-success", new UserInfo { Id = 7, Name = "Ann" }, out int messageType);
            // The login-success kind is expected to map to 1001.
            Assert.Equal(1001, messageType);
            Assert.Equal("login-success", user.Type);
            Assert.Equal("FastView365", user.From);
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), user.Timestamp);
            // The typed payload's property is read under the name Id, exactly as the test expects
            // it in the JSON.
            Assert.Equal(7, ((JsonElement)user.Payload).GetProperty("Id").GetInt32());

            // Dictionary keys keep their given names, and the long total is read back as Int64.
            var progress = SendAndRead("downloading", new Dictionary<string, object>
            {
                ["fileName"] = "plan.dwg", ["progress"] = 40, ["status"] = "downloading", ["transferType"] = "save-as", ["totalBytes"] = 1000L
            }, out _);
            var payload = (JsonElement)progress.Payload;
            Assert.Equal("downloading", progress.Type);
            Assert.Equal("plan.dwg", payload.GetProperty("fileName").GetString());
            Assert.Equal(40, payload.GetProperty("progress").GetInt32());
            Assert.Equal(1000L, payload.GetProperty("totalBytes").GetInt64());

            var open = SendAndRead("open-file", new Dictionary<string, object> { ["path"] = @"C:\cloud\7\plan.pro" }, out _);
            Assert.Equal(@"C:\cloud\7\plan.pro", ((JsonElement)open.Payload).GetProperty("path").GetString());

            // An empty anonymous object still arrives as a JSON object, not null.
            var logout = SendAndRead("logout", new { }, out _);
            Assert.Equal("logout", logout.Type);
            Assert.Equal(JsonValueKind.Object, ((JsonElement)logout.Payload).ValueKind);
        }
    }
}
