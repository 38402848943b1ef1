// Stand-in for the NinjaTrader 8 platform's Indicator base class: the host's side of an
// indicator (its states, bars series, plots, drawings and hosted indicators), driven by the
// stand-in Chart. The indicators' generated part of this partial class is in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;

namespace NinjaTrader.NinjaScript.Indicators
{
	public partial class Indicator
	{
		private readonly List<Bars> lBarsArray = new List<Bars>();
		private readonly List<PriceSeries> lHighs = new List<PriceSeries>();
		private readonly List<PriceSeries> lLows = new List<PriceSeries>();
		private readonly List<PriceSeries> lCloses = new List<PriceSeries>();
		private readonly List<Indicator> lHosted = new List<Indicator>();
		private Chart pChart;
		private PriceSeries pInput;
		private bool bUpdating;

		/// <summary>SetDefaults runs on construction, so values set afterwards override the defaults.</summary>
		public Indicator()
		{
			SetState(State.SetDefaults);
		}

		[XmlIgnore]
		public State State { get; private set; }

		public string Description { get; set; }

		public string Name { get; set; }

		public Calculate Calculate { get; set; }

		public bool IsOverlay { get; set; }

		public bool DisplayInDataBox { get; set; }

		public bool DrawOnPricePanel { get; set; }

		public bool DrawHorizontalGridLines { get; set; }

		public bool DrawVerticalGridLines { get; set; }

		public bool PaintPriceMarkers { get; set; }

		public ScaleJustification ScaleJustification { get; set; }

		public bool IsSuspendedWhileInactive { get; set; }

		public bool ArePlotsConfigurable { get; set; }

		public bool IsAutoScale { get; set; }

		[XmlIgnore]
		public List<Plot> Plots { get; } = new List<Plot>();

		[XmlIgnore]
		public List<Series<double>> Values { get; } = new List<Series<double>>();

		[XmlIgnore]
		public List<Series<Brush>> PlotBrushes { get; } = new List<Series<Brush>>();

		[XmlIgnore]
		public Dictionary<string, Region> DrawObjects { get; } = new Dictionary<string, Region>();

		/// <summary>The Close series of each bars series, the inputs that hosted indicators are computed on.</summary>
		[XmlIgnore]
		public List<PriceSeries> Inputs
		{
			get { return lCloses; }
		}

		[XmlIgnore]
		public ChartControl ChartControl { get; internal set; }

		[XmlIgnore]
		public ChartPanel ChartPanel { get; internal set; }

		[XmlIgnore]
		public ChartBars ChartBars { get; internal set; }

		[XmlIgnore]
		public SharpDX.Direct2D1.RenderTarget RenderTarget { get; internal set; }

		protected internal int[] CurrentBars { get; private set; } = new int[0];

		protected int BarsInProgress { get; private set; }

		protected Bars[] BarsArray
		{
			get { return lBarsArray.ToArray(); }
		}

		protected int CurrentBar
		{
			get { return CurrentBars[BarsInProgress]; }
		}

		protected bool IsFirstTickOfBar
		{
			get { return true; }
		}

		protected double TickSize
		{
			get { return pChart.TickSize; }
		}

		protected PriceSeries High
		{
			get { return lHighs[BarsInProgress]; }
		}

		protected PriceSeries Low
		{
			get { return lLows[BarsInProgress]; }
		}

		protected PriceSeries Close
		{
			get { return lCloses[BarsInProgress]; }
		}

		protected PriceSeries Input
		{
			get { return Inputs[BarsInProgress]; }
		}

		protected virtual void OnStateChange()
		{
		}

		protected virtual void OnBarUpdate()
		{
		}

		public virtual void OnRenderTargetChanged()
		{
		}

		protected virtual void OnRender(ChartControl chartControl, ChartScale chartScale)
		{
		}

		protected void AddPlot(Stroke stroke, PlotStyle plotStyle, string name)
		{
			Plots.Add(new Plot(stroke, plotStyle, name));
			Values.Add(new Series<double>(this));
			PlotBrushes.Add(new Series<Brush>(this));
		}

		protected void AddDataSeries(BarsPeriodType barsPeriodType, int barsPeriodTypeValue)
		{
			// The added series is cut from the chart's own 1-minute history, where NinjaTrader
			// loads it from its data source, so a Day or Week series here only spans the days that
			// history covers.
			AddBars(new Bars(pChart.History, barsPeriodType, barsPeriodTypeValue));
		}

		protected SMA SMA(ISeries<double> input, int period)
		{
			// Returns a new, uncached SMA on each call that averages on every read and stores
			// nothing, where NinjaTrader's SMA is a cached indicator holding its own values.
			return new SMA(input, period);
		}

		protected void Log(string message, LogLevel logLevel)
		{
			// Writes to standard error, where NinjaTrader's Log writes to its Log tab.
			Console.Error.WriteLine(logLevel + ": " + message);
		}

		public bool EqualsInput(ISeries<double> input)
		{
			return ReferenceEquals(pInput, input);
		}

		/// <summary>Starts an indicator that this one hosts on one of its inputs, and adds it to the cache.</summary>
		protected T CacheIndicator<T>(T indicator, ISeries<double> input, ref T[] cache) where T : Indicator
		{
			indicator.pChart = pChart;
			indicator.pInput = (PriceSeries)input;
			indicator.AddBars(indicator.pInput.pBars);
			indicator.Start();
			lHosted.Add(indicator);
			Array.Resize(ref cache, cache == null ? 1 : cache.Length + 1);
			cache[cache.Length - 1] = indicator;
			return indicator;
		}

		/// <summary>Brings a hosted indicator up to its input's current bar.</summary>
		internal void Update()
		{
			if (pInput == null || bUpdating)
				return;
			bUpdating = true;
			try
			{
				while (CurrentBars[0] < pInput.pBars.CurrentBar)
				{
					CurrentBars[0]++;
					OnBarUpdate();
				}
			}
			finally
			{
				bUpdating = false;
			}
		}

		internal void Attach(Chart chart)
		{
			pChart = chart;
			ChartControl = chart.ChartControl;
			ChartPanel = chart.ChartPanel;
			ChartBars = chart.ChartBars;
			AddBars(chart.Bars);
		}

		/// <summary>Starts the indicator, then runs every bar of every series in time order, ties by lower series index first.</summary>
		internal void Run()
		{
			Start();
			foreach ((int nSeries, int nBar) in Enumerable.Range(0, lBarsArray.Count).SelectMany(i => lBarsArray[i].Select((b, j) => (i, j)))
				.OrderBy(e => lBarsArray[e.i][e.j].Time).ThenBy(e => e.i))
			{
				BarsInProgress = nSeries;
				CurrentBars[nSeries] = nBar;
				OnBarUpdate();
			}
		}

		internal void Render(SharpDX.Direct2D1.RenderTarget renderTarget, ChartScale chartScale)
		{
			RenderTarget = renderTarget;
			OnRenderTargetChanged();
			OnRender(ChartControl, chartScale);
		}

		internal void Terminate()
		{
			foreach (Indicator pHosted in lHosted)
				pHosted.Terminate();
			SetState(State.Terminated);
		}

		/// <summary>Configure (where series are added), DataLoaded and Historical.</summary>
		private void Start()
		{
			SetState(State.Configure);
			SetState(State.DataLoaded);
			// Stops at Historical: no Transition or Realtime state follows here, unlike a
			// NinjaTrader chart with live data.
			SetState(State.Historical);
		}

		private void SetState(State eState)
		{
			State = eState;
			OnStateChange();
		}

		private void AddBars(Bars pBars)
		{
			int nIndex = lBarsArray.Count;
			pBars = new Bars(pBars, this, nIndex);
			lBarsArray.Add(pBars);
			lHighs.Add(new PriceSeries(pBars, b => b.High));
			lLows.Add(new PriceSeries(pBars, b => b.Low));
			lCloses.Add(new PriceSeries(pBars, b => b.Close));
			CurrentBars = CurrentBars.Append(-1).ToArray();
		}
	}

	/// <summary>The simple average of the input's last period values, of fewer while fewer exist.</summary>
	public class SMA
	{
		private readonly ISeries<double> pInput;
		private readonly int nPeriod;

		internal SMA(ISeries<double> input, int period)
		{
			pInput = input;
			nPeriod = period;
		}

		public double this[int barsAgo]
		{
			get
			{
				int nCount = Math.Min(nPeriod, pInput.Count - barsAgo);
				double dSum = 0;
				for (int i = 0; i < nCount; i++)
					dSum += pInput[barsAgo + i];
				return dSum / nCount;
			}
		}
	}
}
