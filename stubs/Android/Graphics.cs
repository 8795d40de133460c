// Stand-in of the Android host: Android.Graphics (Color, Bitmap with real pixels, a PNG codec,
// a Canvas that draws paths and bitmaps) and Android.Graphics.Drawables.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Android.Content.Res;

namespace Android.Graphics
{
	public struct Color : IEquatable<Color>
	{
		private readonly uint m_iArgb;

		public Color(int argb) { m_iArgb = unchecked((uint)argb); }
		public Color(int r, int g, int b) : this(255, r, g, b, true) { }
		public Color(int r, int g, int b, int a) : this(a, r, g, b, true) { }
		private Color(int a, int r, int g, int b, bool _) { m_iArgb = (uint)((a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff)); }

		public byte A { get { return (byte)(m_iArgb >> 24); } }
		public byte R { get { return (byte)(m_iArgb >> 16); } }
		public byte G { get { return (byte)(m_iArgb >> 8); } }
		public byte B { get { return (byte)m_iArgb; } }

		public static Color Argb(int a, int r, int g, int b) { return new Color(a, r, g, b, true); }
		public static Color Rgb(int r, int g, int b) { return new Color(255, r, g, b, true); }
		public static Color ParseColor(string colorString)
		{
			// Only hex strings are read, with or without the leading '#', unlike Android, which
			// needs the '#' and also accepts colour names such as "red"; bad input throws
			// FormatException here rather than IllegalArgumentException.
			string s = colorString.TrimStart('#');
			uint v = Convert.ToUInt32(s, 16);
			if (s.Length <= 6) v |= 0xff000000;
			return new Color(unchecked((int)v));
		}

		public int ToArgb() { return unchecked((int)m_iArgb); }

		public static Color Black { get { return new Color(unchecked((int)0xff000000)); } }
		public static Color White { get { return new Color(unchecked((int)0xffffffff)); } }
		public static Color Red { get { return new Color(unchecked((int)0xffff0000)); } }
		public static Color Green { get { return new Color(unchecked((int)0xff00ff00)); } }
		public static Color Blue { get { return new Color(unchecked((int)0xff0000ff)); } }
		public static Color Gray { get { return new Color(unchecked((int)0xff888888)); } }
		public static Color Yellow { get { return new Color(unchecked((int)0xffffff00)); } }
		public static Color Transparent { get { return new Color(0); } }

		public bool Equals(Color other) { return m_iArgb == other.m_iArgb; }
		public override bool Equals(object obj) { return obj is Color c && Equals(c); }
		public override int GetHashCode() { return (int)m_iArgb; }
		public static bool operator ==(Color a, Color b) { return a.Equals(b); }
		public static bool operator !=(Color a, Color b) { return !a.Equals(b); }
		public static implicit operator int(Color c) { return c.ToArgb(); }
		public override string ToString() { return string.Format("Color [A={0}, R={1}, G={2}, B={3}]", A, R, G, B); }
	}

	public struct PointF
	{
		public PointF(float x, float y) { X = x; Y = y; }
		public float X;
		public float Y;
	}

	public class Rect : Java.Lang.Object
	{
		public Rect() { }
		public Rect(int left, int top, int right, int bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width() { return Right - Left; }
		public int Height() { return Bottom - Top; }
	}

	public class RectF : Java.Lang.Object
	{
		public RectF() { }
		public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
		public float Left { get; set; }
		public float Top { get; set; }
		public float Right { get; set; }
		public float Bottom { get; set; }
	}

	/// <summary>A 2-D transform; PreRotate/PostScale etc. compose as on Android.</summary>
	public class Matrix : Java.Lang.Object
	{
		internal double A = 1, B, C, D = 1;

		public bool PreRotate(float degrees)
		{
			double r = degrees * Math.PI / 180, cos = Math.Cos(r), sin = Math.Sin(r);
			double a = A * cos + C * sin, b = B * cos + D * sin, c = -A * sin + C * cos, d = -B * sin + D * cos;
			A = a; B = b; C = c; D = d;
			return true;
		}

		/// <summary>
		/// Composes exactly as PreRotate does, unlike Android, where post-concatenation multiplies
		/// on the other side; the two agree only while the matrix holds rotations and uniform
		/// scales, and this matrix has no translation part.
		/// </summary>
		public bool PostRotate(float degrees) { return PreRotate(degrees); }

		public bool PreScale(float sx, float sy)
		{
			A *= sx; B *= sx; C *= sy; D *= sy;
			return true;
		}

		/// <summary>
		/// Same as PreScale, unlike Android's post-concatenation; with a rotation already in the
		/// matrix and sx different from sy, the result differs from a device.
		/// </summary>
		public bool PostScale(float sx, float sy) { return PreScale(sx, sy); }
	}

	public class Paint : Java.Lang.Object
	{
		public enum Style { Fill, Stroke, FillAndStroke }
		public enum Join { Miter, Round, Bevel }
		public enum Cap { Butt, Round, Square }

		public Paint() { }
		public Paint(PaintFlags flags) { AntiAlias = (flags & PaintFlags.AntiAlias) != 0; }

		public bool AntiAlias { get; set; }
		public Color Color { get; set; } = Color.Black;
		public float StrokeWidth { get; set; }
		public Join StrokeJoin { get; set; }
		public Cap StrokeCap { get; set; }
		public float TextSize { get; set; }
		public Style CurrentStyle { get; private set; }
		public void SetStyle(Style style) { CurrentStyle = style; }
		public void SetARGB(int a, int r, int g, int b) { Color = Color.Argb(a, r, g, b); }
	}

	[Flags]
	public enum PaintFlags
	{
		AntiAlias = 1
	}

	/// <summary>A path of line segments and circles (what the signature view records).</summary>
	public class Path : Java.Lang.Object
	{
		public enum Direction { Cw, Ccw }

		internal readonly List<List<PointF>> Contours = new List<List<PointF>>();
		internal readonly List<(float X, float Y, float R)> Circles = new List<(float, float, float)>();

		public void Reset()
		{
			Contours.Clear();
			Circles.Clear();
		}

		public bool IsEmpty { get { return Contours.Count == 0 && Circles.Count == 0; } }

		public void MoveTo(float x, float y) { Contours.Add(new List<PointF> { new PointF(x, y) }); }

		public void LineTo(float x, float y)
		{
			if (Contours.Count == 0) MoveTo(0, 0);
			Contours[Contours.Count - 1].Add(new PointF(x, y));
		}

		public void AddCircle(float x, float y, float radius, Direction dir) { Circles.Add((x, y, radius)); }
	}

	public sealed class Bitmap : Java.Lang.Object
	{
		public sealed class Config : Java.Lang.Object
		{
			private Config() { }
			public static readonly Config Argb8888 = new Config();
			public static readonly Config Rgb565 = new Config();
			public static readonly Config Alpha8 = new Config();
		}

		public sealed class CompressFormat : Java.Lang.Object
		{
			private CompressFormat() { }
			public static readonly CompressFormat Png = new CompressFormat();
			public static readonly CompressFormat Jpeg = new CompressFormat();
			public static readonly CompressFormat Webp = new CompressFormat();
		}

		internal int[] Pixels;

		internal Bitmap(int width, int height, bool opaque)
		{
			Width = width;
			Height = height;
			Pixels = new int[width * height];
			if (opaque) for (int i = 0; i < Pixels.Length; i++) Pixels[i] = unchecked((int)0xff000000);
		}

		public int Width { get; private set; }
		public int Height { get; private set; }
		public int ByteCount { get { return Width * Height * 4; } }
		public bool IsRecycled { get; private set; }

		public static Bitmap CreateBitmap(int width, int height, Config config)
		{
			return new Bitmap(width, height, config == Config.Rgb565);
		}

		public static Bitmap CreateBitmap(Bitmap source)
		{
			var oCopy = new Bitmap(source.Width, source.Height, false);
			Array.Copy(source.Pixels, oCopy.Pixels, source.Pixels.Length);
			return oCopy;
		}

		/// <summary>A region of the source through the matrix (rotations by multiples of 90 degrees and scales).</summary>
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			m = m ?? new Matrix();
			double[] aX = new double[4], aY = new double[4];
			int[][] aCorners = { new[] { 0, 0 }, new[] { width, 0 }, new[] { 0, height }, new[] { width, height } };
			for (int i = 0; i < 4; i++)
			{
				aX[i] = m.A * aCorners[i][0] + m.C * aCorners[i][1];
				aY[i] = m.B * aCorners[i][0] + m.D * aCorners[i][1];
			}
			double dMinX = aX.Min(), dMinY = aY.Min();
			int iW = Math.Max(1, (int)Math.Round(aX.Max() - dMinX)), iH = Math.Max(1, (int)Math.Round(aY.Max() - dMinY));
			var oResult = new Bitmap(iW, iH, false);
			double dDet = m.A * m.D - m.B * m.C;
			for (int j = 0; j < iH; j++)
			{
				for (int i = 0; i < iW; i++)
				{
					double u = i + 0.5 + dMinX, v = j + 0.5 + dMinY;
					int sx = (int)Math.Floor((m.D * u - m.C * v) / dDet), sy = (int)Math.Floor((-m.B * u + m.A * v) / dDet);
					if (sx >= 0 && sy >= 0 && sx < width && sy < height) oResult.Pixels[j * iW + i] = source.GetPixel(x + sx, y + sy);
				}
			}
			return oResult;
		}

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
		{
			// Nearest-neighbour only, whatever filter says.
			var oResult = new Bitmap(dstWidth, dstHeight, false);
			for (int j = 0; j < dstHeight; j++)
				for (int i = 0; i < dstWidth; i++)
					oResult.Pixels[j * dstWidth + i] = src.Pixels[(j * src.Height / dstHeight) * src.Width + i * src.Width / dstWidth];
			return oResult;
		}

		public int GetPixel(int x, int y)
		{
			if (x < 0 || y < 0 || x >= Width || y >= Height) throw new Java.Lang.IllegalArgumentException("x and y must be within the bitmap (" + Width + "x" + Height + ")");
			return Pixels[y * Width + x];
		}

		public void SetPixel(int x, int y, int color)
		{
			// Coordinates outside the bitmap are silently skipped, unlike Android, which throws
			// IllegalArgumentException.
			if (x >= 0 && y >= 0 && x < Width && y < Height) Pixels[y * Width + x] = color;
		}

		/// <summary>Writes the bitmap as PNG (the JPEG and WebP formats are written as PNG too: no encoder here).</summary>
		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			PngCodec.Encode(this, stream);
			return true;
		}

		public void Recycle()
		{
			// Only sets the flag: the pixels stay readable, unlike Android, where GetPixel and
			// drawing throw IllegalStateException after Recycle.
			IsRecycled = true;
		}
	}

	public static class BitmapFactory
	{
		public class Options : Java.Lang.Object
		{
			public bool InJustDecodeBounds { get; set; }
			public int InSampleSize { get; set; }
			public Bitmap.Config InPreferredConfig { get; set; }
			public int OutWidth { get; set; }
			public int OutHeight { get; set; }
		}

		/// <summary>Reads a PNG with its pixels, or a JPEG's size (its pixels stay blank: no JPEG decoder here).</summary>
		public static Bitmap DecodeFile(string pathName, Options opts)
		{
			if (!File.Exists(pathName)) return null;
			using (FileStream oStream = File.OpenRead(pathName)) return DecodeStream(oStream, null, opts);
		}

		public static Bitmap DecodeFile(string pathName)
		{
			return DecodeFile(pathName, null);
		}

		public static Bitmap DecodeStream(Stream stream, Rect outPadding, Options opts)
		{
			var oMemory = new MemoryStream();
			stream.CopyTo(oMemory);
			byte[] aData = oMemory.ToArray();
			Bitmap oBitmap = PngCodec.IsPng(aData) ? PngCodec.Decode(aData) : JpegSize(aData);
			if (oBitmap == null) return null;
			// Any sample size above 1 is used as given, unlike Android, which rounds it down to a
			// power of two; InPreferredConfig is ignored.
			int iSample = Math.Max(1, opts?.InSampleSize ?? 1);
			if (opts != null)
			{
				opts.OutWidth = oBitmap.Width / iSample;
				opts.OutHeight = oBitmap.Height / iSample;
				if (opts.InJustDecodeBounds) return null;
			}
			return iSample > 1 ? Bitmap.CreateScaledBitmap(oBitmap, Math.Max(1, oBitmap.Width / iSample), Math.Max(1, oBitmap.Height / iSample), false) : oBitmap;
		}

		public static Bitmap DecodeResource(Resources res, int id)
		{
			// The Resources argument is ignored; the bitmap is read from the resource file by id.
			return Drawables.Drawable.LoadBitmap(id);
		}

		private static Bitmap JpegSize(byte[] data)
		{
			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return null;
			int i = 2;
			while (i + 9 < data.Length)
			{
				if (data[i] != 0xFF) { i++; continue; }
				byte bMarker = data[i + 1];
				int iLength = data[i + 2] << 8 | data[i + 3];
				if (bMarker >= 0xC0 && bMarker <= 0xCF && bMarker != 0xC4 && bMarker != 0xC8 && bMarker != 0xCC)
				{
					int iHeight = data[i + 5] << 8 | data[i + 6];
					int iWidth = data[i + 7] << 8 | data[i + 8];
					return new Bitmap(iWidth, iHeight, true);
				}
				i += 2 + iLength;
			}
			return null;
		}
	}

	/// <summary>Draws into a bitmap: colours, paths (strokes of the paint's width), bitmaps and drawables.</summary>
	public class Canvas : Java.Lang.Object
	{
		private readonly Bitmap m_oBitmap;

		public Canvas(Bitmap bitmap)
		{
			m_oBitmap = bitmap;
		}

		public int Width { get { return m_oBitmap.Width; } }
		public int Height { get { return m_oBitmap.Height; } }

		public void DrawColor(Color color)
		{
			for (int i = 0; i < m_oBitmap.Pixels.Length; i++) m_oBitmap.Pixels[i] = color.ToArgb();
		}

		public void DrawPath(Path path, Paint paint)
		{
			// Style, StrokeJoin, StrokeCap and AntiAlias are ignored: every contour is stroked
			// with round ends and never filled, unlike Android, where Fill style fills the path.
			float fRadius = Math.Max(0.5f, paint.StrokeWidth / 2);
			foreach (List<PointF> oContour in path.Contours)
			{
				if (oContour.Count == 1) Disc(oContour[0].X, oContour[0].Y, fRadius, paint.Color);
				for (int i = 1; i < oContour.Count; i++) Line(oContour[i - 1], oContour[i], fRadius, paint.Color);
			}
			foreach (var c in path.Circles) Disc(c.X, c.Y, c.R + fRadius, paint.Color);
		}

		public void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint)
		{
			Line(new PointF(startX, startY), new PointF(stopX, stopY), Math.Max(0.5f, paint.StrokeWidth / 2), paint.Color);
		}

		public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
		{
			// The paint is ignored, so its alpha does not fade the bitmap as it does on Android.
			for (int j = 0; j < bitmap.Height; j++)
				for (int i = 0; i < bitmap.Width; i++)
					Blend((int)left + i, (int)top + j, bitmap.Pixels[j * bitmap.Width + i], 255);
		}

		/// <summary>Draws a bitmap stretched over the whole canvas, with an alpha (0-255).</summary>
		internal void DrawBitmapStretched(Bitmap bitmap, int alpha)
		{
			for (int j = 0; j < Height; j++)
				for (int i = 0; i < Width; i++)
					Blend(i, j, bitmap.Pixels[(j * bitmap.Height / Height) * bitmap.Width + i * bitmap.Width / Width], alpha);
		}

		private void Blend(int x, int y, int argb, int alpha)
		{
			if (x < 0 || y < 0 || x >= Width || y >= Height) return;
			int a = ((argb >> 24) & 0xff) * alpha / 255;
			if (a == 0) return;
			int iOld = m_oBitmap.Pixels[y * Width + x];
			if (a == 255) { m_oBitmap.Pixels[y * Width + x] = argb; return; }
			int Mix(int shift) { return (((argb >> shift) & 0xff) * a + ((iOld >> shift) & 0xff) * (255 - a)) / 255; }
			// The result's alpha is the larger of source and destination alpha, not Android's
			// source-over value Sa + Da·(1 − Sa), so half-transparent layers over transparent
			// pixels come out with different alpha.
			int iAlpha = Math.Max(a, (iOld >> 24) & 0xff);
			m_oBitmap.Pixels[y * Width + x] = iAlpha << 24 | Mix(16) << 16 | Mix(8) << 8 | Mix(0);
		}

		private void Line(PointF a, PointF b, float radius, Color color)
		{
			float dx = b.X - a.X, dy = b.Y - a.Y;
			int iSteps = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(dx * dx + dy * dy)));
			for (int i = 0; i <= iSteps; i++) Disc(a.X + dx * i / iSteps, a.Y + dy * i / iSteps, radius, color);
		}

		private void Disc(float cx, float cy, float radius, Color color)
		{
			int r = (int)Math.Ceiling(radius);
			for (int y = (int)cy - r; y <= (int)cy + r; y++)
				for (int x = (int)cx - r; x <= (int)cx + r; x++)
					if ((x - cx) * (x - cx) + (y - cy) * (y - cy) <= radius * radius + 0.5f) Blend(x, y, color.ToArgb(), 255);
		}
	}

	/// <summary>PNG reading (8-bit grey, RGB, RGBA, palette; not interlaced) and writing (RGBA).</summary>
	internal static class PngCodec
	{
		private static readonly byte[] s_aSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public static bool IsPng(byte[] data)
		{
			return data.Length > 8 && data.Take(8).SequenceEqual(s_aSignature);
		}

		public static Bitmap Decode(byte[] data)
		{
			int iPos = 8, iWidth = 0, iHeight = 0, iDepth = 0, iType = 0;
			byte[] aPalette = null, aAlpha = null;
			var oData = new MemoryStream();
			while (iPos + 8 <= data.Length)
			{
				int iLength = data[iPos] << 24 | data[iPos + 1] << 16 | data[iPos + 2] << 8 | data[iPos + 3];
				string sType = System.Text.Encoding.ASCII.GetString(data, iPos + 4, 4);
				int iStart = iPos + 8;
				if (sType == "IHDR")
				{
					iWidth = data[iStart] << 24 | data[iStart + 1] << 16 | data[iStart + 2] << 8 | data[iStart + 3];
					iHeight = data[iStart + 4] << 24 | data[iStart + 5] << 16 | data[iStart + 6] << 8 | data[iStart + 7];
					iDepth = data[iStart + 8];
					iType = data[iStart + 9];
					if (data[iStart + 12] != 0) throw new NotSupportedException("Interlaced PNG");
				}
				else if (sType == "PLTE") aPalette = data.Skip(iStart).Take(iLength).ToArray();
				else if (sType == "tRNS") aAlpha = data.Skip(iStart).Take(iLength).ToArray();
				else if (sType == "IDAT") oData.Write(data, iStart, iLength);
				else if (sType == "IEND") break;
				iPos = iStart + iLength + 4;
			}
			if (iDepth != 8) throw new NotSupportedException("PNG bit depth " + iDepth);
			int iChannels = iType == 0 ? 1 : iType == 2 ? 3 : iType == 3 ? 1 : iType == 4 ? 2 : 4;
			int iStride = iWidth * iChannels;
			oData.Position = 0;
			var oRaw = new MemoryStream();
			using (var oZ = new ZLibStream(oData, CompressionMode.Decompress)) oZ.CopyTo(oRaw);
			byte[] aRaw = oRaw.ToArray();
			var oBitmap = new Bitmap(iWidth, iHeight, false);
			byte[] aPrev = new byte[iStride], aLine = new byte[iStride];
			for (int y = 0; y < iHeight; y++)
			{
				int iRow = y * (iStride + 1);
				byte bFilter = aRaw[iRow];
				for (int i = 0; i < iStride; i++)
				{
					int a = i >= iChannels ? aLine[i - iChannels] : 0, b = aPrev[i], c = i >= iChannels ? aPrev[i - iChannels] : 0;
					int x = aRaw[iRow + 1 + i];
					switch (bFilter)
					{
						case 1: x += a; break;
						case 2: x += b; break;
						case 3: x += (a + b) / 2; break;
						case 4:
							int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
							x += pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
							break;
					}
					aLine[i] = (byte)x;
				}
				for (int i = 0; i < iWidth; i++)
				{
					int o = i * iChannels, r, g, bl, al = 255;
					switch (iType)
					{
						case 0: r = g = bl = aLine[o]; break;
						case 2: r = aLine[o]; g = aLine[o + 1]; bl = aLine[o + 2]; break;
						case 3:
							int k = aLine[o];
							r = aPalette[k * 3]; g = aPalette[k * 3 + 1]; bl = aPalette[k * 3 + 2];
							if (aAlpha != null && k < aAlpha.Length) al = aAlpha[k];
							break;
						case 4: r = g = bl = aLine[o]; al = aLine[o + 1]; break;
						default: r = aLine[o]; g = aLine[o + 1]; bl = aLine[o + 2]; al = aLine[o + 3]; break;
					}
					oBitmap.Pixels[y * iWidth + i] = al << 24 | r << 16 | g << 8 | bl;
				}
				byte[] t = aPrev; aPrev = aLine; aLine = t;
			}
			return oBitmap;
		}

		public static void Encode(Bitmap bitmap, Stream stream)
		{
			stream.Write(s_aSignature, 0, 8);
			var oHeader = new MemoryStream();
			WriteInt(oHeader, bitmap.Width);
			WriteInt(oHeader, bitmap.Height);
			oHeader.Write(new byte[] { 8, 6, 0, 0, 0 }, 0, 5);
			Chunk(stream, "IHDR", oHeader.ToArray());
			var oRaw = new MemoryStream();
			using (var oZ = new ZLibStream(oRaw, CompressionLevel.Optimal, true))
			{
				for (int y = 0; y < bitmap.Height; y++)
				{
					oZ.WriteByte(0);
					for (int x = 0; x < bitmap.Width; x++)
					{
						int p = bitmap.Pixels[y * bitmap.Width + x];
						oZ.WriteByte((byte)(p >> 16)); oZ.WriteByte((byte)(p >> 8)); oZ.WriteByte((byte)p); oZ.WriteByte((byte)(p >> 24));
					}
				}
			}
			Chunk(stream, "IDAT", oRaw.ToArray());
			Chunk(stream, "IEND", new byte[0]);
		}

		private static void WriteInt(Stream s, int v)
		{
			s.WriteByte((byte)(v >> 24)); s.WriteByte((byte)(v >> 16)); s.WriteByte((byte)(v >> 8)); s.WriteByte((byte)v);
		}

		private static void Chunk(Stream s, string type, byte[] data)
		{
			WriteInt(s, data.Length);
			byte[] aType = System.Text.Encoding.ASCII.GetBytes(type);
			s.Write(aType, 0, 4);
			s.Write(data, 0, data.Length);
			uint c = Crc(Crc(0xffffffff, aType), data) ^ 0xffffffff;
			WriteInt(s, unchecked((int)c));
		}

		private static uint Crc(uint crc, byte[] data)
		{
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}
}

namespace Android.Graphics.Drawables
{
	/// <summary>
	/// A drawable: a drawable resource (res/drawable*/NAME.png when present) with an alpha. As on
	/// Android, drawables got from the same resource share their state (alpha) until Mutate().
	/// </summary>
	public class Drawable : Java.Lang.Object
	{
		internal sealed class SharedState
		{
			public int Alpha = 255;
			public Bitmap Bitmap;
			public bool Loaded;
		}

		private static readonly Dictionary<int, SharedState> s_oStates = new Dictionary<int, SharedState>();
		private SharedState m_oState = new SharedState();

		public int ResourceId { get; private set; }
		public int Alpha { get { return m_oState.Alpha; } }

		internal static Drawable FromResource(int id)
		{
			lock (s_oStates)
			{
				if (!s_oStates.TryGetValue(id, out SharedState oState)) s_oStates[id] = oState = new SharedState();
				return new Drawable { ResourceId = id, m_oState = oState };
			}
		}

		public void SetAlpha(int alpha) { m_oState.Alpha = alpha; }

		public Drawable Mutate()
		{
			m_oState = new SharedState { Alpha = m_oState.Alpha, Bitmap = m_oState.Bitmap, Loaded = m_oState.Loaded };
			return this;
		}

		public virtual int IntrinsicWidth { get { return Bitmap?.Width ?? -1; } }
		public virtual int IntrinsicHeight { get { return Bitmap?.Height ?? -1; } }

		internal Bitmap Bitmap
		{
			get
			{
				if (!m_oState.Loaded) { m_oState.Bitmap = LoadBitmap(ResourceId); m_oState.Loaded = true; }
				return m_oState.Bitmap;
			}
			set { m_oState.Bitmap = value; m_oState.Loaded = true; }
		}

		public virtual void Draw(Canvas canvas)
		{
			// Stretches over the whole canvas, unlike Android, where a drawable draws only inside
			// its bounds.
			if (Bitmap != null) canvas.DrawBitmapStretched(Bitmap, Alpha);
		}

		internal static Bitmap LoadBitmap(int id)
		{
			if (id == 0 || !ResourceRegistry.TryGetName(id, out string sType, out string sName)) return null;
			string sFile = ResourceRegistry.FindFile(sType, sName);
			if (sFile == null || !sFile.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) return null;
			return PngCodec.Decode(File.ReadAllBytes(sFile));
		}
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; }
	}

	public class ColorDrawable : Drawable
	{
		public ColorDrawable(Color color) { Color = color; }
		public Color Color { get; private set; }
		/// <summary>
		/// Fills the whole canvas with the colour, ignoring bounds and the alpha set by SetAlpha,
		/// unlike Android's ColorDrawable.
		/// </summary>
		public override void Draw(Canvas canvas) { canvas.DrawColor(Color); }
	}

	/// <summary>Layers drawn in order, each stretched over the canvas.</summary>
	public class LayerDrawable : Drawable
	{
		public LayerDrawable(Drawable[] layers)
		{
			Layers = layers;
		}

		public Drawable[] Layers { get; private set; }
		public int NumberOfLayers { get { return Layers.Length; } }
		public Drawable GetDrawable(int index) { return Layers[index]; }

		public override int IntrinsicWidth { get { return Layers.Length > 0 ? Layers.Max(l => l.IntrinsicWidth) : -1; } }
		public override int IntrinsicHeight { get { return Layers.Length > 0 ? Layers.Max(l => l.IntrinsicHeight) : -1; } }

		public override void Draw(Canvas canvas)
		{
			foreach (Drawable d in Layers) d.Draw(canvas);
		}
	}
}
