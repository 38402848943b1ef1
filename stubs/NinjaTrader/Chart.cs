// Stand-in for the NinjaTrader 8 chart, the host of the indicators: it holds one 1-minute
// history, builds the bars series from it, starts and runs the indicators added to it, renders
// them on a recording render target, and closes. ChartControl, ChartPanel, ChartBars and
// ChartScale stand in for the chart's surface.
using System.Collections.Generic;
using System.Linq;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.Gui.Chart
{
	public enum ScaleJustification
	{
		Right
	}

	public class Chart
	{
		private readonly List<Indicator> lIndicators = new List<Indicator>();

		/// <summary>A chart over a history of 1-minute bars; its primary series is 1 minute unless another period is given.</summary>
		public Chart(IList<Bar> history, BarsPeriodType periodType = BarsPeriodType.Minute, int periodValue = 1)
		{
			History = history;
			Bars = new Bars(history, periodType, periodValue);
			ChartBars = new ChartBars { FromIndex = 0, ToIndex = Bars.Count - 1 };
		}

		public IList<Bar> History { get; }

		public Bars Bars { get; }

		/// <summary>The chart instrument's tick size.</summary>
		public double TickSize { get; set; } = 0.25;

		public ChartControl ChartControl { get; } = new ChartControl();

		public ChartPanel ChartPanel { get; } = new ChartPanel();

		public ChartBars ChartBars { get; }

		public void Add(Indicator indicator)
		{
			lIndicators.Add(indicator);
			indicator.Attach(this);
		}

		public void Run()
		{
			foreach (Indicator pIndicator in lIndicators)
				pIndicator.Run();
		}

		/// <summary>Sets a new render target on a panel of the given size, renders every indicator on it and returns it.</summary>
		public SharpDX.Direct2D1.RenderTarget Render(int width, int height)
		{
			SharpDX.Direct2D1.RenderTarget pTarget = new SharpDX.Direct2D1.RenderTarget();
			ChartPanel.W = width;
			ChartPanel.H = height;
			ChartScale pScale = new ChartScale(Bars.Min(b => b.Low), Bars.Max(b => b.High), height);
			foreach (Indicator pIndicator in lIndicators)
				pIndicator.Render(pTarget, pScale);
			return pTarget;
		}

		public void Close()
		{
			foreach (Indicator pIndicator in lIndicators)
				pIndicator.Terminate();
		}
	}

	public class ChartControlProperties
	{
		public int BarMarginRight { get; set; } = 8;
	}

	public class ChartControl
	{
		private const int nBarDistance = 10;

		public ChartControlProperties Properties { get; } = new ChartControlProperties();

		public int GetXByBarIndex(ChartBars chartBars, int barIndex)
		{
			return (barIndex - chartBars.FromIndex) * nBarDistance;
		}
	}

	public class ChartPanel
	{
		public int X { get; set; }

		public int Y { get; set; }

		public int W { get; set; }

		public int H { get; set; }
	}

	public class ChartBars
	{
		public int FromIndex { get; set; }

		public int ToIndex { get; set; }
	}

	/// <summary>The price axis: the chart's lowest low at the bottom of the panel, its highest high at the top.</summary>
	public class ChartScale
	{
		private readonly double dMinValue;
		private readonly double dMaxValue;
		private readonly int nHeight;

		internal ChartScale(double minValue, double maxValue, int height)
		{
			dMinValue = minValue;
			dMaxValue = maxValue;
			nHeight = height;
		}

		public int GetYByValue(double value)
		{
			return (int)(nHeight * (dMaxValue - value) / (dMaxValue - dMinValue));
		}
	}
}
