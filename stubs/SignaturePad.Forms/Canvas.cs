// Part of the SignaturePad.Forms stand-in: an RGBA pixel buffer the strokes are painted on, a
// round pen of the given radius dragged along each segment.
using System;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// Paints every pixel whose centre lies within the radius. A line stamps dots at most half a
    /// pixel apart, after its start point: a 3-pixel segment gets 6 dots.
    /// </summary>
    class Canvas
    {
        public Canvas(int width, int height)
        {
            Width = width;
            Height = height;
            Pixels = new byte[width * height * 4];
        }

        public int Width { get; }
        public int Height { get; }
        public byte[] Pixels { get; }

        public void Line(Point from, Point to, double radius, Color color)
        {
            double length = Math.Sqrt((to.X - from.X) * (to.X - from.X) + (to.Y - from.Y) * (to.Y - from.Y));
            int steps = Math.Max(1, (int)Math.Ceiling(length * 2));
            for (int i = 1; i <= steps; i++)
                Dot(new Point(from.X + (to.X - from.X) * i / steps, from.Y + (to.Y - from.Y) * i / steps), radius, color);
        }

        public void Dot(Point center, double radius, Color color)
        {
            int x0 = (int)Math.Floor(center.X - radius), x1 = (int)Math.Ceiling(center.X + radius);
            int y0 = (int)Math.Floor(center.Y - radius), y1 = (int)Math.Ceiling(center.Y + radius);
            for (int y = Math.Max(0, y0); y <= Math.Min(Height - 1, y1); y++)
                for (int x = Math.Max(0, x0); x <= Math.Min(Width - 1, x1); x++)
                {
                    double dx = x + 0.5 - center.X, dy = y + 0.5 - center.Y;
                    if (dx * dx + dy * dy > radius * radius)
                        continue;
                    int i = (y * Width + x) * 4;
                    Pixels[i] = (byte)Math.Round(color.R * 255);
                    Pixels[i + 1] = (byte)Math.Round(color.G * 255);
                    Pixels[i + 2] = (byte)Math.Round(color.B * 255);
                    Pixels[i + 3] = (byte)Math.Round(color.A * 255);
                }
        }
    }
}
