// Stand-in for the image-vectorising server that 005's ZalteRo.VectorizerAI_API posts to: POST api/v1/vectorize
// takes a multipart form with the image (a PNG, 8 bits a channel, not interlaced) and output.file_format=dxf, and
// answers with a DXF of the outline of the image's shape: the dark pixels, or the opaque ones where the image has
// transparency, traced along the pixel edges into LINE entities. It needs a Basic credential (401 without).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace WebStandIn
{
    public sealed class VectorizerService : IWebService
    {
        public void Register(WebServer server)
        {
            server.Map("POST", "/api/v1/vectorize", (context, match) =>
            {
                // Any non-empty Basic credential is accepted here; Vectorizer.AI checks the API id
                // and secret and answers 401 to unknown ones.
                if (!(context.Request.Headers["Authorization"] ?? "").StartsWith("Basic ") || context.Request.Headers["Authorization"].Trim().Length == 5)
                {
                    WebServer.Reply(context, 401, "{\"error\":{\"message\":\"Unauthorized\"}}");
                    return;
                }
                var parts = Multipart(context);
                // The image is taken only from the image part; Vectorizer.AI also accepts it as
                // image.base64 or image.url, which get 400 here.
                if (!parts.TryGetValue("image", out byte[] image))
                {
                    WebServer.Reply(context, 400, "{\"error\":{\"message\":\"No image\"}}");
                    return;
                }
                // A request without output.file_format also gets DXF here, while Vectorizer.AI
                // then answers with SVG; any format other than dxf gets 400, though the real
                // service offers others as well.
                if (parts.TryGetValue("output.file_format", out byte[] format) && Encoding.UTF8.GetString(format) != "dxf")
                {
                    WebServer.Reply(context, 400, "{\"error\":{\"message\":\"Only dxf is served here\"}}");
                    return;
                }
                bool[,] shape;
                try
                {
                    shape = Shape(image);
                }
                catch (InvalidDataException ex)
                {
                    WebServer.Reply(context, 400, "{\"error\":{\"message\":\"" + ex.Message + "\"}}");
                    return;
                }
                WebServer.Reply(context, 200, Encoding.ASCII.GetBytes(OutlineDxf(shape)), "application/dxf");
            });
        }

        /// <summary>The parts of a multipart form by name.</summary>
        private static Dictionary<string, byte[]> Multipart(HttpListenerContext context)
        {
            byte[] body = WebServer.ReadBody(context);
            string boundary = "--" + context.Request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None).Last().Trim('"');
            var latin1 = Encoding.GetEncoding("ISO-8859-1");
            string text = latin1.GetString(body);
            var parts = new Dictionary<string, byte[]>();
            for (int at = text.IndexOf(boundary, StringComparison.Ordinal); at >= 0;)
            {
                int headersEnd = text.IndexOf("\r\n\r\n", at, StringComparison.Ordinal);
                int next = text.IndexOf("\r\n" + boundary, at + boundary.Length, StringComparison.Ordinal);
                if (headersEnd < 0 || next < 0 || headersEnd > next)
                    break;
                string name = Regex.Match(text.Substring(at, headersEnd - at), "(?<!file)name=\"?(?<n>[^\";\r\n]+)").Groups["n"].Value;
                parts[name] = latin1.GetBytes(text.Substring(headersEnd + 4, next - headersEnd - 4));
                at = next + 2;
            }
            return parts;
        }

        /// <summary>Decodes a PNG; true where a pixel belongs to the shape.</summary>
        private static bool[,] Shape(byte[] png)
        {
            // Only PNG is decoded, 8 bits a channel and not interlaced; Vectorizer.AI also takes
            // other image formats such as JPEG.
            if (png.Length < 8 || png[0] != 0x89 || png[1] != 'P' || png[2] != 'N' || png[3] != 'G')
                throw new InvalidDataException("Not a PNG image");
            int width = 0, height = 0, colorType = 0;
            byte[] palette = null;
            var data = new MemoryStream();
            for (int at = 8; at + 8 <= png.Length;)
            {
                int length = (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
                string type = Encoding.ASCII.GetString(png, at + 4, 4);
                if (type == "IHDR")
                {
                    width = (png[at + 8] << 24) | (png[at + 9] << 16) | (png[at + 10] << 8) | png[at + 11];
                    height = (png[at + 12] << 24) | (png[at + 13] << 16) | (png[at + 14] << 8) | png[at + 15];
                    colorType = png[at + 17];
                    if (png[at + 16] != 8 || png[at + 20] != 0)
                        throw new InvalidDataException("Only 8-bit, not interlaced PNG images are served here");
                }
                else if (type == "PLTE")
                    palette = png.Skip(at + 8).Take(length).ToArray();
                else if (type == "IDAT")
                    data.Write(png, at + 8, length);
                at += 12 + length;
            }
            int channels = colorType == 0 ? 1 : colorType == 2 ? 3 : colorType == 3 ? 1 : colorType == 4 ? 2 : 4;
            int stride = width * channels;
            var raw = new MemoryStream();
            data.Position = 2; // zlib header
            using (var inflate = new DeflateStream(data, CompressionMode.Decompress))
                inflate.CopyTo(raw);
            byte[] bytes = raw.ToArray();
            if (bytes.Length < height * (stride + 1))
                throw new InvalidDataException("Truncated PNG image");

            // Undo the row filters (none, sub, up, average, Paeth) in place.
            var pixels = new byte[height * stride];
            for (int y = 0; y < height; y++)
            {
                byte filter = bytes[y * (stride + 1)];
                for (int i = 0; i < stride; i++)
                {
                    int a = i >= channels ? pixels[y * stride + i - channels] : 0;
                    int b = y > 0 ? pixels[(y - 1) * stride + i] : 0;
                    int c = i >= channels && y > 0 ? pixels[(y - 1) * stride + i - channels] : 0;
                    int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                    int predictor = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                    pixels[y * stride + i] = (byte)(bytes[y * (stride + 1) + 1 + i] + predictor);
                }
            }

            // Gray/alpha per pixel, then the shape: the opaque pixels if any is transparent, else the dark ones.
            var gray = new int[width, height];
            var alpha = new int[width, height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int at = y * stride + x * channels;
                    int r, g, b;
                    if (colorType == 3)
                    {
                        r = palette[pixels[at] * 3]; g = palette[pixels[at] * 3 + 1]; b = palette[pixels[at] * 3 + 2];
                    }
                    else if (channels < 3)
                        r = g = b = pixels[at];
                    else
                    {
                        r = pixels[at]; g = pixels[at + 1]; b = pixels[at + 2];
                    }
                    gray[x, y] = (r * 299 + g * 587 + b * 114) / 1000;
                    alpha[x, y] = colorType == 4 ? pixels[at + 1] : colorType == 6 ? pixels[at + 3] : 255;
                }
            bool transparency = alpha.Cast<int>().Any(a => a < 128);
            var shape = new bool[width, height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    shape[x, y] = alpha[x, y] >= 128 && (transparency || gray[x, y] < 128);
            return shape;
        }

        /// <summary>The edges between shape and background, joined into runs along each grid line; y points up.</summary>
        private static string OutlineDxf(bool[,] shape)
        {
            int width = shape.GetLength(0), height = shape.GetLength(1);
            bool In(int x, int y) => x >= 0 && y >= 0 && x < width && y < height && shape[x, y];
            var dxf = new StringBuilder("0\nSECTION\n2\nENTITIES\n");
            // The outline is made of straight LINE entities along pixel edges, with no curve
            // fitting and no colours, unlike the traced shapes Vectorizer.AI returns.
            void Line(int x1, int y1, int x2, int y2) => dxf.Append(string.Format(CultureInfo.InvariantCulture,
                "0\nLINE\n8\n0\n10\n{0}\n20\n{1}\n30\n0\n11\n{2}\n21\n{3}\n31\n0\n", x1, height - y1, x2, height - y2));
            // Horizontal edges lie on the grid line y, between pixel rows y-1 and y; vertical ones on x likewise.
            for (int y = 0; y <= height; y++)
                for (int x = 0; x < width;)
                {
                    if (In(x, y - 1) == In(x, y)) { x++; continue; }
                    bool above = In(x, y - 1);
                    int start = x;
                    while (x < width && In(x, y - 1) != In(x, y) && In(x, y - 1) == above)
                        x++;
                    Line(start, y, x, y);
                }
            for (int x = 0; x <= width; x++)
                for (int y = 0; y < height;)
                {
                    if (In(x - 1, y) == In(x, y)) { y++; continue; }
                    bool left = In(x - 1, y);
                    int start = y;
                    while (y < height && In(x - 1, y) != In(x, y) && In(x - 1, y) == left)
                        y++;
                    Line(x, start, x, y);
                }
            return dxf.Append("0\nENDSEC\n0\nEOF\n").ToString();
        }
    }
}
