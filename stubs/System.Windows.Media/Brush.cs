// Stand-in for WPF's System.Windows.Media brushes, which don't run here: only the colour
// values the indicators use. A frozen brush refuses changes, as in WPF.
using System;

namespace System.Windows.Media
{
	public struct Color
	{
		/// <summary>
		/// Plain fields here, where WPF's Color exposes A, R, G and B as properties.
		/// </summary>
		public byte A, R, G, B;

		public static Color FromArgb(byte a, byte r, byte g, byte b)
		{
			return new Color { A = a, R = r, G = g, B = b };
		}

		public override string ToString()
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
		}
	}

	public abstract class Brush
	{
		private double dOpacity = 1.0;

		public double Opacity
		{
			get { return dOpacity; }
			set
			{
				if (IsFrozen)
					throw new InvalidOperationException("Cannot set a property on object '" + this + "' because it is in a read-only state.");
				dOpacity = value;
			}
		}

		public bool IsFrozen { get; private set; }

		public void Freeze()
		{
			IsFrozen = true;
		}

		public Brush Clone()
		{
			Brush pClone = (Brush)MemberwiseClone();
			pClone.IsFrozen = false;
			return pClone;
		}
	}

	public class SolidColorBrush : Brush
	{
		public SolidColorBrush(Color color)
		{
			Color = color;
		}

		public Color Color { get; }

		public override string ToString()
		{
			return Color.ToString();
		}
	}

	public static class Brushes
	{
		/// <summary>
		/// Only these named brushes exist here, where WPF's Brushes offers every named colour.
		/// </summary>
		public static SolidColorBrush Chocolate { get; } = Named(0xFFD2691E);
		public static SolidColorBrush DarkGreen { get; } = Named(0xFF006400);
		public static SolidColorBrush DarkRed { get; } = Named(0xFF8B0000);
		public static SolidColorBrush Green { get; } = Named(0xFF008000);
		public static SolidColorBrush LightGreen { get; } = Named(0xFF90EE90);
		public static SolidColorBrush Lime { get; } = Named(0xFF00FF00);
		public static SolidColorBrush OliveDrab { get; } = Named(0xFF6B8E23);
		public static SolidColorBrush Orange { get; } = Named(0xFFFFA500);
		public static SolidColorBrush Orchid { get; } = Named(0xFFDA70D6);
		public static SolidColorBrush Red { get; } = Named(0xFFFF0000);
		public static SolidColorBrush Transparent { get; } = Named(0x00FFFFFF);
		public static SolidColorBrush White { get; } = Named(0xFFFFFFFF);
		public static SolidColorBrush Yellow { get; } = Named(0xFFFFFF00);

		private static SolidColorBrush Named(uint nArgb)
		{
			SolidColorBrush pBrush = new SolidColorBrush(Color.FromArgb((byte)(nArgb >> 24), (byte)(nArgb >> 16), (byte)(nArgb >> 8), (byte)nArgb));
			pBrush.Freeze();
			return pBrush;
		}
	}
}
