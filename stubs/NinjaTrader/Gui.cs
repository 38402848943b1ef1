// Stand-in for the NinjaTrader 8 platform's NinjaTrader.Gui types: plot strokes and styles,
// the property grid's category order, brush serialization and the media-to-Direct2D brush.
using System;
using System.Globalization;
using System.Windows.Media;
using SharpDX.Mathematics.Interop;

namespace NinjaTrader.Gui
{
	public enum DashStyleHelper
	{
		Solid,
		Dash,
		DashDot
	}

	public enum PlotStyle
	{
		Dot,
		Hash,
		Line
	}

	public class Stroke
	{
		public Stroke(Brush brush, DashStyleHelper dashStyleHelper, float width)
		{
			Brush = brush;
			DashStyleHelper = dashStyleHelper;
			Width = width;
		}

		public Brush Brush { get; set; }

		public DashStyleHelper DashStyleHelper { get; set; }

		public float Width { get; set; }
	}

	public class Plot : Stroke
	{
		public Plot(Stroke stroke, PlotStyle plotStyle, string name) : base(stroke.Brush, stroke.DashStyleHelper, stroke.Width)
		{
			PlotStyle = plotStyle;
			Name = name;
		}

		public PlotStyle PlotStyle { get; set; }

		public string Name { get; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class CategoryOrderAttribute : Attribute
	{
		public CategoryOrderAttribute(string category, int order)
		{
		}
	}

	/// <summary>Writes a solid colour with its opacity as "#AARRGGBB;opacity" and reads it back.</summary>
	public static class Serialize
	{
		public static string BrushToString(Brush brush)
		{
			return ((SolidColorBrush)brush).Color + ";" + brush.Opacity.ToString(CultureInfo.InvariantCulture);
		}

		public static Brush StringToBrush(string value)
		{
			string[] sParts = value.Split(';');
			uint nArgb = uint.Parse(sParts[0].TrimStart('#'), NumberStyles.HexNumber);
			SolidColorBrush pBrush = new SolidColorBrush(Color.FromArgb((byte)(nArgb >> 24), (byte)(nArgb >> 16), (byte)(nArgb >> 8), (byte)nArgb));
			pBrush.Opacity = double.Parse(sParts[1], CultureInfo.InvariantCulture);
			pBrush.Freeze();
			return pBrush;
		}
	}

	public static class DxExtensions
	{
		/// <summary>The Direct2D brush of a media brush on a render target: same colour, same opacity.</summary>
		public static SharpDX.Direct2D1.Brush ToDxBrush(this Brush brush, SharpDX.Direct2D1.RenderTarget renderTarget)
		{
			Color pColor = ((SolidColorBrush)brush).Color;
			return new SharpDX.Direct2D1.SolidColorBrush(renderTarget, new RawColor4(pColor.R / 255f, pColor.G / 255f, pColor.B / 255f, pColor.A / 255f)) { Opacity = (float)brush.Opacity };
		}
	}
}
