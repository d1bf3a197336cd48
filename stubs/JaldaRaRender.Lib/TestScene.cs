/*
 * Part of the renderer stand-in (see CLIRender.cs): the small test scene that it draws in place of the CAD
 * model, a ball on a checkered floor lit by the sun (and a lamp when lights are on), seen from one of three
 * views, in front of the window's background setting. Trace returns the linear colour seen through one point
 * of the image.
 */
using System;
using System.Collections.Generic;
using MediaColor = System.Windows.Media.Color;

namespace JaldaRaRender.Lib
{
    internal class TestScene
    {
        public static readonly string[] ViewNames = { "Front", "Side", "Top" };
        private static readonly V[] eyes = { new V(0, 2.5, 7), new V(7, 2.5, 0), new V(0, 9, 3) };
        private static readonly V ballCentre = new V(0, 1, 0), lampPos = new V(2, 3, 2);

        public readonly int Width, Height;
        private readonly V eye, forward, right, up, sunDir, sunColour, bg1, bg2, bg3, bg4;
        private readonly double ambient, lamp;
        private readonly bool shadows;
        private readonly int backgroundType;

        public TestScene(IDictionary<string, object> p)
        {
            Width = 800; Height = 600;
            var m = System.Text.RegularExpressions.Regex.Match(Get(p, "ResolutionValue", ""), @"(\d+)\D+(\d+)");
            if (m.Success)
            {
                Width = Math.Min(Math.Max(int.Parse(m.Groups[1].Value), 16), 4096);
                Height = Math.Min(Math.Max(int.Parse(m.Groups[2].Value), 16), 4096);
            }

            eye = eyes[Math.Min(Math.Max(Get(p, "ViewIndex", 0), 0), eyes.Length - 1)];
            forward = (ballCentre - eye).Norm();
            right = forward.Cross(new V(0, 1, 0)).Norm();
            up = right.Cross(forward);

            // Sun types in the window's order: clear, cloudy, sunset, night, without shadow.
            int sunType = Get(p, "SunTypeIndex", 0);
            double elevation = sunType == 2 ? 8 : 50, sun = sunType == 1 ? 0.3 : sunType == 3 ? 0.05 : 1.0;
            sunColour = (sunType == 2 ? new V(1, 0.55, 0.3) : sunType == 3 ? new V(0.5, 0.6, 1) : new V(1, 0.97, 0.9)) * (sun * Get(p, "SunScale", 50) / 50.0);
            double e = elevation * Math.PI / 180;
            sunDir = new V(Math.Cos(e) * 0.6, Math.Sin(e), Math.Cos(e) * 0.8).Norm();
            ambient = sunType == 1 ? 0.6 : sunType == 3 ? 0.05 : sunType == 2 ? 0.2 : 0.35;
            shadows = sunType != 4;
            lamp = Get(p, "UseLight", false) ? 8.0 * Get(p, "LightScale", 100) / 100.0 : 0;

            backgroundType = Get(p, "BackgroundTypeIndex", 0);
            double scale = Get(p, "BackGroundIntensityScaling", 100) / 100.0;
            bg1 = Linear(Get(p, backgroundType == 1 ? "GradientColor1" : "UniformColor", MediaColor.FromRgb(128, 128, 128))) * scale;
            bg2 = Linear(Get(p, "GradientColor2", MediaColor.FromRgb(128, 128, 128))) * scale;
            bg3 = Linear(Get(p, "GradientColor3", MediaColor.FromRgb(128, 128, 128))) * scale;
            bg4 = Linear(Get(p, "GradientColor4", MediaColor.FromRgb(128, 128, 128))) * scale;
            if (backgroundType >= 2)
                bg1 = (backgroundType == 4 ? new V(1, 1, 1) : new V(0.3, 0.3, 0.3)) * scale;
        }

        /// <summary>Colour through the image point (x, y), in pixels from the top left corner.</summary>
        public V Trace(double x, double y)
        {
            double t = Math.Tan(25 * Math.PI / 180);
            V dir = (forward + right * ((x / Width - 0.5) * 2 * t * Width / Height) + up * ((0.5 - y / Height) * 2 * t)).Norm();

            double tBall = HitBall(eye, dir), tFloor = dir.Y < 0 ? -eye.Y / dir.Y : -1;
            V point, normal, albedo;
            if (tBall > 0)
            {
                point = eye + dir * tBall;
                normal = (point - ballCentre).Norm();
                albedo = new V(0.8, 0.3, 0.2);
            }
            else if (tFloor > 0 && Math.Abs((eye + dir * tFloor).X) < 6 && Math.Abs((eye + dir * tFloor).Z) < 6)
            {
                point = eye + dir * tFloor;
                normal = new V(0, 1, 0);
                albedo = ((int)Math.Floor(point.X) + (int)Math.Floor(point.Z)) % 2 == 0 ? new V(0.8, 0.8, 0.8) : new V(0.35, 0.35, 0.35);
            }
            else
                return Background(y / Height);

            V start = point + normal * 1e-4;
            V light = new V(ambient, ambient, ambient);
            double sunLight = Math.Max(0, normal.Dot(sunDir));
            if (sunLight > 0 && !(shadows && HitBall(start, sunDir) > 0))
                light = light + sunColour * sunLight;
            if (lamp > 0)
            {
                V toLamp = lampPos - point;
                double d2 = toLamp.Dot(toLamp);
                light = light + new V(1, 0.9, 0.7) * (lamp * Math.Max(0, normal.Dot(toLamp.Norm())) / d2);
            }
            return new V(albedo.X * light.X, albedo.Y * light.Y, albedo.Z * light.Z);
        }

        private V Background(double v)
        {
            if (backgroundType != 1)
                return bg1;
            // Two gradients, as in the window's preview: the upper half from colour 1 to 2, the lower from 3 to 4.
            return v < 0.5 ? bg1 + (bg2 - bg1) * (v * 2) : bg3 + (bg4 - bg3) * (v * 2 - 1);
        }

        private static double HitBall(V from, V dir)
        {
            V o = from - ballCentre;
            double b = o.Dot(dir), c = o.Dot(o) - 1, d = b * b - c;
            if (d < 0)
                return -1;
            double t = -b - Math.Sqrt(d);
            return t > 1e-6 ? t : -1;
        }

        private static V Linear(MediaColor c) => new V(Math.Pow(c.R / 255.0, 2.2), Math.Pow(c.G / 255.0, 2.2), Math.Pow(c.B / 255.0, 2.2));

        private static T Get<T>(IDictionary<string, object> p, string name, T otherwise)
            => p.TryGetValue(name, out object value) && value is T t ? t : otherwise;

        internal struct V
        {
            public readonly double X, Y, Z;
            public V(double x, double y, double z) { X = x; Y = y; Z = z; }
            public static V operator +(V a, V b) => new V(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
            public static V operator -(V a, V b) => new V(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
            public static V operator *(V a, double s) => new V(a.X * s, a.Y * s, a.Z * s);
            public double Dot(V b) => X * b.X + Y * b.Y + Z * b.Z;
            public V Cross(V b) => new V(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X);
            public V Norm() => this * (1 / Math.Sqrt(Dot(this)));
        }
    }
}
