/*
 * Turns a string into a readable stream placed at its start, written with StreamWriter's default
 * UTF-8 encoding.
 */
using System.IO;

namespace SolbeRex.Cloud
{
    public class StreamHelper
    {
        public static Stream GenerateStreamFromString(string str)
        {
            MemoryStream memoryStream = new MemoryStream();
            // The writer is not disposed, because disposing it would also close the memory stream
            // being returned.
            StreamWriter writer = new StreamWriter(memoryStream);
            writer.Write(str);
            writer.Flush();
            memoryStream.Position = 0;
            return memoryStream;
        }
    }
}
