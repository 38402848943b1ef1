// Stand-in for SharpDX.Direct2D1 and SharpDX.DirectWrite (Direct2D needs Windows): a render
// target that records what is filled, outlined and written, and the text formats written with,
// so that a render can be read back.
using System.Collections.Generic;
using System.Linq;
using SharpDX.Mathematics.Interop;

namespace SharpDX.Direct2D1
{
	public class Factory
	{
	}

	public enum AntialiasMode
	{
		PerPrimitive,
		Aliased
	}

	public enum FigureBegin
	{
		Filled
	}

	public enum FigureEnd
	{
		Closed
	}

	public class Brush
	{
		public float Opacity { get; set; } = 1f;

		public void Dispose()
		{
		}
	}

	public class SolidColorBrush : Brush
	{
		public SolidColorBrush(RenderTarget renderTarget, RawColor4 color)
		{
			Color = color;
		}

		public RawColor4 Color { get; }
	}

	/// <summary>One thing drawn: "fill", "outline", "text" or "geometry", with its bounds and brush.</summary>
	public record Drawing(string Kind, RawRectangleF Rectangle, string Text, RawColor4 Color, float Opacity);

	public class RenderTarget
	{
		public AntialiasMode AntialiasMode { get; set; }

		public List<Drawing> Drawings { get; } = new List<Drawing>();

		public List<DirectWrite.TextFormat> TextFormats { get; } = new List<DirectWrite.TextFormat>();

		/// <summary>
		/// Nothing is drawn: fills, outlines and text are only recorded with their bounds and
		/// colour in Drawings, where Direct2D paints them.
		/// </summary>
		public void FillRectangle(RawRectangleF rect, Brush brush)
		{
			Record("fill", rect, null, brush);
		}

		public void DrawRectangle(RawRectangleF rect, Brush brush, float strokeWidth)
		{
			// The stroke width is ignored here, unlike Direct2D, which strokes the outline that
			// wide.
			Record("outline", rect, null, brush);
		}

		public void DrawText(string text, DirectWrite.TextFormat textFormat, RawRectangleF layoutRect, Brush brush)
		{
			TextFormats.Add(textFormat);
			Record("text", layoutRect, text, brush);
		}

		public void FillGeometry(PathGeometry geometry, Brush brush)
		{
			List<Vector2> lPoints = geometry.Points;
			// Only the bounding box of the figure's points is recorded, not its shape.
			Record("geometry", new RawRectangleF(lPoints.Min(p => p.X), lPoints.Min(p => p.Y), lPoints.Max(p => p.X), lPoints.Max(p => p.Y)), null, brush);
		}

		private void Record(string sKind, RawRectangleF rect, string sText, Brush pBrush)
		{
			Drawings.Add(new Drawing(sKind, rect, sText, ((SolidColorBrush)pBrush).Color, pBrush.Opacity));
		}
	}

	public class PathGeometry
	{
		internal readonly List<Vector2> Points = new List<Vector2>();

		public PathGeometry(Factory factory)
		{
		}

		public GeometrySink Open()
		{
			return new GeometrySink(this);
		}

		public void Dispose()
		{
		}
	}

	public class GeometrySink
	{
		private readonly PathGeometry pGeometry;

		internal GeometrySink(PathGeometry geometry)
		{
			pGeometry = geometry;
		}

		public void BeginFigure(Vector2 startPoint, FigureBegin figureBegin)
		{
			pGeometry.Points.Add(startPoint);
		}

		public void AddLine(Vector2 point)
		{
			pGeometry.Points.Add(point);
		}

		public void EndFigure(FigureEnd figureEnd)
		{
		}

		public void Close()
		{
		}

		public void Dispose()
		{
		}
	}
}

namespace SharpDX.DirectWrite
{
	public class Factory
	{
	}

	public class TextFormat
	{
		public TextFormat(Factory factory, string fontFamilyName, float fontSize)
		{
		}

		public bool IsDisposed { get; private set; }

		public void Dispose()
		{
			IsDisposed = true;
		}
	}

	// Named by an alias in src/ABC123Trader; nothing reads its values.
	public enum TextAlignment
	{
	}
}
