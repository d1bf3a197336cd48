/*
 * Checks how WebMessageProtocol classifies web messages: only JSON objects whose string type is
 * one of the listed file types, matched case-sensitively, count as file messages, and a message
 * type is read only from JSON.
 */
using RenbeRen.LoginPlugin.Utils;
using Xunit;

namespace RenbeRenLoginPlugin.Tests
{
    public class WebMessageProtocolTests
    {
        [Theory]
        [InlineData("{\"type\":\"open-file\",\"link\":\"x\"}", true)]
        [InlineData("{\"type\":\"get-gray-env\"}", true)]
        [InlineData("{\"type\":\"close\"}", true)]
        [InlineData("{\"type\":\"login\",\"token\":\"x\"}", false)]
        [InlineData("{\"type\":\"Open-File\"}", false)]
        [InlineData("{\"kind\":\"open-file\"}", false)]
        [InlineData("{\"type\":7}", false)]
        [InlineData("contentHeight:300", false)]
        [InlineData("{not json", false)]
        public void FileMessages_AreTheListedTypesOfJsonMessages(string message, bool isFileMessage)
        {
            Assert.Equal(isFileMessage, WebMessageProtocol.IsFileMessagePayload(message));
        }

        [Fact]
        public void MessageType_IsReadFromJsonOnly()
        {
            // Leading whitespace before the JSON object is accepted.
            Assert.True(WebMessageProtocol.TryGetMessageType(" {\"type\":\"country_changed\",\"country\":\"KR\"}", out var type));
            Assert.Equal("country_changed", type);
            Assert.False(WebMessageProtocol.TryGetMessageType("close", out _));
        }
    }
}
