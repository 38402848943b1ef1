/*
 * Computes an ATR-style trailing stop, either on the chart's own bars or on an added minute
 * series. It tracks the extreme price reached since the trend last flipped, then derives three
 * retracement zones, a continuation line, an entry line and a stop line between that extreme and
 * the stop. OnStateChange sets defaults, optionally adds the minute series, reapplies the user's
 * plot styles and builds the working series. OnBarUpdate then works in three stages: band and
 * trend calculation on the chosen series, zone prices from that result, and on chart bars the
 * copying of those prices into plots and shaded regions. The stages share state only through
 * instance fields, so chart bars show whatever the latest calculating bar left there.
 */
#region Using declarations
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using System.Windows.Media;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.NinjaScript.Indicators;
#endregion

namespace NinjaTrader.NinjaScript.Indicators.OBVIVAN 
{
	/// <summary>
	/// The CategoryOrder attributes set the order of the property groups in the indicator's
	/// settings dialog, with Parameters first and Zone Colors last.
	/// </summary>
	[CategoryOrder("Parameters", 1)]
    [CategoryOrder("Zone Retrace Levels", 2)]
    [CategoryOrder("Continuation Line", 3)]
    [CategoryOrder("Zone 1", 4)]
    [CategoryOrder("Zone 2", 5)]
    [CategoryOrder("Zone 3", 6)]
    [CategoryOrder("Trailing Stop", 7)]
    [CategoryOrder("Swing Range", 8)]
    [CategoryOrder("Zone Colors", 9)]
    public class ABC123siATRFibZones : Indicator
	{
		#region Variables
		
		/// <summary>
		/// Minute period of the added series. It is read only in Configure, and only when
		/// UseSpecifiedTimeFrame is true. The TimeFrameInMinutes setter keeps it at 1 or more.
		/// </summary>
		private int nTimeFrameInMinutes = 5; // Default setting for TimeFrameInMinutes
		
		#region Start Variables
		
		// Series - data collection
		private Series<double> SeriesDHighLow;
		/// <summary>
		/// Per-bar range, either the modified or the classic true range depending on
		/// TrailingStopType. It feeds both the Wilder smoothing and the 14-bar SMA stored in
		/// SeriesDAverageTrueRange.
		/// </summary>
		private Series<double> SeriesDTrueRange;
		/// <summary>
		/// Wilder-smoothed range. Multiplied by SeriesDAverageTrueRangeFactor, it gives the
		/// distance of both bands from the close.
		/// </summary>
		private Series<double> SeriesDWildMovingAverage;
		/// <summary>
		/// Lower band, Close minus the scaled range. It ratchets upward while the previous close
		/// stays above it and serves as the trailing stop while the trend code is 1.
		/// </summary>
		private Series<double> SeriesDUpBand;
		/// <summary>
		/// Upper band, Close plus the scaled range. It ratchets downward while the previous close
		/// stays below it and is the trailing stop whenever the trend code is not 1.
		/// </summary>
		private Series<double> SeriesDDownBand;
		/// <summary>
		/// Trend code: 1 after a close above the previous upper band, -1 after a close below the
		/// previous lower band, otherwise carried from the prior bar. It is set to 0 on the first
		/// two bars.
		/// </summary>
		private Series<int> SeriesITrend;
		/// <summary>
		/// Built on the indicator itself, so it is synced to chart bars rather than to the
		/// calculating series. Each chart bar stores the latest 14-bar range average; it is not a
		/// plot.
		/// </summary>
		private Series<double> SeriesDAverageTrueRange;

		// Double - variables
		private double dHighLowPrice;
		/// <summary>
		/// Upward reach of the modified range, High[0] minus Close[1]. On a gap above the previous
		/// high, half of the gap is removed.
		/// </summary>
		private double dHighReferencePrice;
		/// <summary>
		/// Downward reach of the modified range, Close[1] minus Low[0]. On a gap below the previous
		/// low, half of the gap is removed.
		/// </summary>
		private double dLowReferencePrice;
		private double dUpPrice;
		private double dDownPrice;
		private double dLossPrice;

		/// <summary>
		/// Chart bar number on which the current trend began. It is part of each region tag and
		/// marks the left edge of the shading.
		/// </summary>
		private int nRegionCurrentBar;
		private bool bBullTrend;
		private bool bBearTrend;
		private double dEntryPrice;
		private double dStopPrice;
		private bool bOrderFilled;
		private bool bOrderEntered;
		private double dBreakEvenPrice;
		private bool bOrderClosed;
		private bool bTrendChange;
		private bool bLongPosition;
		private DateTime tEntryTime;
		private bool bInitialized;
		private double dBreakEvenPriceForList;
		private bool bBreakEvenHit;
		/// <summary>
		/// Set to 1 or -1 on every calculating bar from the third on. It is reset to 0 on the first
		/// two bars.
		/// </summary>
		public int nSeriesIAverageTrueRange = 1;
		/// <summary>
		/// Latest trend code, copied out of SeriesITrend so that chart-bar calls can read it. Its
		/// starting value of 999 matches neither 1 nor -1.
		/// </summary>
		public int nSeriesIAverageTrueRange0 = 999;
		private double dFibRetracePrice;
		/// <summary>
		/// Latest lower-band value. The trailing stop takes this while the trend code is 1.
		/// </summary>
		public double dDRangeUp;
		public double dDRangeDown;
		/// <summary>
		/// Previous bar's trend code. It is compared with the current code to detect the bar on
		/// which the trend flips.
		/// </summary>
		public int nSeriesIAverageTrueRange1;
		private int nTimeFrameChoice;
		/// <summary>
		/// Index of the series the calculation runs on: 0 for the chart's bars, 1 when the minute
		/// series is added in Configure.
		/// </summary>
		private int nBarsInProgress;
		#endregion
		
		/// <summary>
		/// Brushes for the per-bar colouring of the TrailingStop plot. They are applied in
		/// OnBarUpdate only when Show_fib_entries is true.
		/// </summary>
		private Brush pTrailingStopUpColor = Brushes.Green;
		private Brush pTrailingStopDownColor = Brushes.Red;
		[Display(ResourceType = typeof(Custom.Resource), Name = "TrailStop UpTrend Color", GroupName = "Trailing Stop", Order = 1)]
		[XmlIgnore()]
		public Brush TrailingStopUpColor
		{
			get { return pTrailingStopUpColor; }
			set { pTrailingStopUpColor = value; }
		}

		/// <summary>
		/// String form of the brush, which is what gets saved with the settings; the Brush property
		/// itself is excluded by XmlIgnore.
		/// </summary>
		[Browsable(false)]
		public string pTrailingStopUpColorSerialize
		{
			get { return Serialize.BrushToString(pTrailingStopUpColor); }
			set { pTrailingStopUpColor = Serialize.StringToBrush(value); }
		}
		[Display(ResourceType = typeof(Custom.Resource), Name = "TrailStop DownTrend Color", GroupName = "Trailing Stop", Order = 2)]
		[XmlIgnore()]
		public Brush TrailingStopDownColor
		{
			get { return pTrailingStopDownColor; }
			set { pTrailingStopDownColor = value; }
		}

		[Browsable(false)]
		public string pTrailingStopDownColorSerialize
		{
			get { return Serialize.BrushToString(pTrailingStopDownColor); }
			set { pTrailingStopDownColor = Serialize.StringToBrush(value); }
		}
		/// <summary>
		/// modified selects the range that is capped by the expansion factor and reduced on gaps.
		/// unmodified selects the classic maximum of high-low and the two distances from the
		/// previous close.
		/// </summary>
		public enum TrailingStopChoice
		{
			modified,
			unmodified
		}
		[NinjaScriptProperty]
        [Display(Name = "Trailing Stop Type", Order = 1, GroupName = "Parameters")]   
		public TrailingStopChoice TrailingStopType	{get; set; }

		/// <summary>
		/// Period of the Wilder smoothing, and also of the SMA of high-low used by the expansion
		/// cap.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name = "Range Period", Order = 2, GroupName = "Parameters")]
		public int SeriesDAverageTrueRangePeriod	{get; set; }

		/// <summary>
		/// Multiplier on the smoothed range that sets how far the bands sit from the close; the
		/// default is 5.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name = "Range Factor", Order = 3, GroupName = "Parameters")]
		public double SeriesDAverageTrueRangeFactor	{get; set; }

		/// <summary>
		/// Hidden setting. In modified mode, a bar's high-low is capped at this many times its
		/// recent SMA, so 1.5 with an average of 4 caps a 10-point bar at 6.
		/// </summary>
		[Display(Name = "Expansion Factor", Order = 3, GroupName = "Parameters")]
		[Browsable(false)]
		public double dExpansionFactor	{get; set; }

		/// <summary>
		/// Hidden setting. When true, the trailing stop is coloured up or down per bar; when false,
		/// it keeps the red stroke from AddPlot.
		/// </summary>
		[NinjaScriptProperty]
		[Display(Name = "Show_fib_entries", Order = 4, GroupName = "Parameters")]
		[Browsable(false)]
		public bool Show_fib_entries	{get; set; }

		/// <summary>
		/// Percent of the distance from the swing extreme toward the trailing stop. The setter
		/// raises values below 1 to 1.0, so 0.5 becomes 1.0.
		/// </summary>
		private double dZone1Level = 61.8;
		[Display(Name = "Zone 1 Level", Order = 3, GroupName = "Zone Retrace Levels")]
		public double Zone1Level
		{
			get { return dZone1Level; }
			set { dZone1Level = Math.Max(1.0, value); }
		}
		private double dZone2Level = 78.6;
		[Display(Name = "Zone 2 Level", Order = 4, GroupName = "Zone Retrace Levels")]
		public double Zone2Level
		{
			get { return dZone2Level; }
			set { dZone2Level = Math.Max(1.0, value); }
		}
		private double dZone3Level = 88.6;
		[Display(Name = "Zone 3 Level", Order = 5, GroupName = "Zone Retrace Levels")]
		public double Zone3Level
		{
			get { return dZone3Level; }
			set { dZone3Level = Math.Max(1.0, value); }
		}
		/// <summary>
		/// Percent used for the BreakEvenTarget line, measured the same way as the zone levels.
		/// </summary>
		private double dContinuationLevel = 38.2;
		[Display(Name = "Continuation Level", Order = 6, GroupName = "Zone Retrace Levels")]
		public double ContinuationLevel
		{
			get { return dContinuationLevel; }
			set { dContinuationLevel = Math.Max(1.0, value); }
		}
		private bool bDisplayZones = true;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Display Zones", GroupName = "Zone Colors", Order = 0)]
		public bool DisplayZones
		{
			get { return bDisplayZones; }
			set { bDisplayZones = value; }
		}

		/// <summary>
		/// Opacity passed to Draw.Region for every shaded zone. The setter keeps it at 0 or above.
		/// </summary>
		private int nZoneOpacity = 20;
		[Display(Name = "Zone Opacity", Order = 1, GroupName = "Zone Colors")]
		public int ZoneOpacity
		{
			get { return nZoneOpacity; }
			set { nZoneOpacity = Math.Max(0, value); }
		}

		private Brush pZone1UpColor = Brushes.LightGreen;
		private Brush pZone2UpColor = Brushes.Lime;
		private Brush pZone3UpColor = Brushes.DarkGreen;
		private Brush pZone1DownColor = Brushes.Chocolate;
		private Brush pZone2DownColor = Brushes.Red;
		private Brush pZone3DownColor = Brushes.DarkRed;

		[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 1 UpTrend Color", GroupName = "Zone Colors", Order = 2)]
		[XmlIgnore()]
		public Brush Zone1UpColor
		{
			get { return pZone1UpColor; }
			set { pZone1UpColor = value; }
		}

		[Browsable(false)]
		public string pZone1UpColorSerialize
		{
			get { return Serialize.BrushToString(pZone1UpColor); }
			set { pZone1UpColor = Serialize.StringToBrush(value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 2 UpTrend Color", GroupName = "Zone Colors", Order = 3)]
		[XmlIgnore()]
		public Brush Zone2UpColor
		{
			get { return pZone2UpColor; }
			set { pZone2UpColor = value; }
		}

		[Browsable(false)]
		public string pZone2UpColorSerialize
		{
			get { return Serialize.BrushToString(pZone2UpColor); }
			set { pZone2UpColor = Serialize.StringToBrush(value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 3 UpTrend Color", GroupName = "Zone Colors", Order = 4)]
		[XmlIgnore()]
		public Brush Zone3UpColor
		{
			get { return pZone3UpColor; }
			set { pZone3UpColor = value; }
		}

		[Browsable(false)]
		public string pZone3UpColorSerialize
		{
			get { return Serialize.BrushToString(pZone3UpColor); }
			set { pZone3UpColor = Serialize.StringToBrush(value); }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 1 DownTrend Color", GroupName = "Zone Colors", Order = 5)]
		[XmlIgnore()]
		public Brush Zone1DownColor
		{
			get { return pZone1DownColor; }
			set { pZone1DownColor = value; }
		}

		[Browsable(false)]
		public string pZone1DownColorSerialize
		{
			get { return Serialize.BrushToString(pZone1DownColor); }
			set { pZone1DownColor = Serialize.StringToBrush(value); }
		}
		[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 2 DownTrend Color", GroupName = "Zone Colors", Order = 6)]
		[XmlIgnore()]
		public Brush Zone2DownColor
		{
			get { return pZone2DownColor; }
			set { pZone2DownColor = value; }
		}

		[Browsable(false)]
		public string pZone2DownColorSerialize
		{
			get { return Serialize.BrushToString(pZone2DownColor); }
			set { pZone2DownColor = Serialize.StringToBrush(value); }
		}
		[Display(ResourceType = typeof(Custom.Resource), Name = "Zone 3 DownTrend Color", GroupName = "Zone Colors", Order = 7)]
		[XmlIgnore()]
		public Brush Zone3DownColor
		{
			get { return pZone3DownColor; }
			set { pZone3DownColor = value; }
		}

		[Browsable(false)]
		public string pZone3DownColorSerialize
		{
			get { return Serialize.BrushToString(pZone3DownColor); }
			set { pZone3DownColor = Serialize.StringToBrush(value); }
		}

		
		
		/// <summary>
		/// Hidden toggle. When true, Configure adds a minute series and all band and trend maths
		/// run on that series instead of the chart's bars.
		/// </summary>
		private bool bUseSpecifiedTimeFrame;
		[Browsable(false)]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Use Different Time Frame", GroupName = "Time Frame", Order = 0)]
		public bool UseSpecifiedTimeFrame
		{
			get { return bUseSpecifiedTimeFrame; }
			set { bUseSpecifiedTimeFrame = value; }
		}
		[Display(Name = "Time Frame to use", Order = 1, GroupName = "Time Frame")]
		[Browsable(false)]
		public int TimeFrameInMinutes
		{
			get { return nTimeFrameInMinutes; }
			set { nTimeFrameInMinutes = Math.Max(1, value); }
		}
		
		
		
		
		/// <summary>
		/// Values indices follow the AddPlot order in SetDefaults, so Zone1 is plot 0 and
		/// FibZoneStopLine is plot 8.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> Zone1
		{
			get { return Values[0]; }
		}

		[XmlIgnore]
		[Browsable(false)]
		public Series<double> Zone2
		{
			get { return Values[1]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> Zone3
		{
			get { return Values[2]; }
		}

		[XmlIgnore]
		[Browsable(false)]
		public Series<double> TrailingStop
		{
			get { return Values[3]; }
		}

		[XmlIgnore]
		[Browsable(false)]
		public Series<double> SwingRange
		{
			get { return Values[4]; }
		}

		/// <summary>
		/// Carries the raw trend code. Its stroke is transparent, so it is seen only as a value,
		/// for example in the data box.
		/// </summary>
		[Browsable(false)]
		[XmlIgnore]
		public Series<double> TestInt
		{
			get { return Values[5]; }
		}

		[XmlIgnore]
		[Browsable(false)]
		public Series<double> BreakEvenTarget
		{
			get { return Values[6]; }
		}

		[XmlIgnore]
		[Browsable(false)]
		public Series<double> LimitEntryLine
		{
			get { return Values[7]; }
		}

		[Browsable(false)]
		[XmlIgnore]
		public Series<double> FibZoneStopLine
		{
			get { return Values[8]; }
		}

		/// <summary>
		/// Applied to Plots[0] in Configure. AddPlot in SetDefaults only sees the field's initial
		/// value.
		/// </summary>
		private Brush bZone1Color = Brushes.Green;
		[Display(Name = "Line Color", Description = "", GroupName = "Zone 1", Order = 1)]
		[XmlIgnore()]
		public Brush Zone1Color
		{
			get { return bZone1Color; }
			set { bZone1Color = value; }
		}

		[Browsable(false)]
		public string bZone1ColorSerialize
		{
			get { return Serialize.BrushToString(bZone1Color); }
			set { bZone1Color = Serialize.StringToBrush(value); }
		}

		private DashStyleHelper eZone1LineStyle;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Zone 1", Order = 2)]
		public DashStyleHelper Zone1LineStyle
		{
			get { return eZone1LineStyle; }
			set { eZone1LineStyle = value; }
		}

		private int nZone1LineWidth = 1;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Zone 1", Order = 3)]
		public int Zone1LineWidth
		{
			get { return nZone1LineWidth; }
			set { nZone1LineWidth = Math.Max(1, value); }
		}

		private Brush bZone2Color = Brushes.Yellow;
		[Display(Name = "Line Color", Description = "", GroupName = "Zone 2", Order = 4)]
		[XmlIgnore()]
		public Brush Zone2Color
		{
			get { return bZone2Color; }
			set { bZone2Color = value; }
		}

		[Browsable(false)]
		public string bZone2ColorSerialize
		{
			get { return Serialize.BrushToString(bZone2Color); }
			set { bZone2Color = Serialize.StringToBrush(value); }
		}

		private DashStyleHelper eZone2LineStyle;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Zone 2", Order = 5)]
		public DashStyleHelper Zone2LineStyle
		{
			get { return eZone2LineStyle; }
			set { eZone2LineStyle = value; }
		}

		private int nZone2LineWidth = 1;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Zone 2", Order = 6)]
		public int Zone2LineWidth
		{
			get { return nZone2LineWidth; }
			set { nZone2LineWidth = Math.Max(1, value); }
		}

		private Brush bZone3Color = Brushes.Orange;
		[Display(Name = "Line Color", Description = "", GroupName = "Zone 3", Order = 4)]
		[XmlIgnore()]
		public Brush Zone3Color
		{
			get { return bZone3Color; }
			set { bZone3Color = value; }
		}

		[Browsable(false)]
		public string bZone3ColorSerialize
		{
			get { return Serialize.BrushToString(bZone3Color); }
			set { bZone3Color = Serialize.StringToBrush(value); }
		}

		private DashStyleHelper eZone3LineStyle;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Zone 3", Order = 5)]
		public DashStyleHelper Zone3LineStyle
		{
			get { return eZone3LineStyle; }
			set { eZone3LineStyle = value; }
		}

		private int nZone3LineWidth = 1;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Zone 3", Order = 6)]
		public int Zone3LineWidth
		{
			get { return nZone3LineWidth; }
			set { nZone3LineWidth = Math.Max(1, value); }
		}

		
		private DashStyleHelper eTrailingStopLineStyle;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Trailing Stop", Order = 5)]
		public DashStyleHelper TrailingStopLineStyle
		{
			get { return eTrailingStopLineStyle; }
			set { eTrailingStopLineStyle = value; }
		}

		private int nTrailingStopLineWidth = 3;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Trailing Stop", Order = 6)]
		public int TrailingStopLineWidth
		{
			get { return nTrailingStopLineWidth; }
			set { nTrailingStopLineWidth = Math.Max(1, value); }
		}

		private Brush bSwingRangeColor = Brushes.Red;
		[Display(Name = "Line Color", Description = "", GroupName = "Swing Range", Order = 4)]
		[XmlIgnore()]
		public Brush SwingRangeColor
		{
			get { return bSwingRangeColor; }
			set { bSwingRangeColor = value; }
		}

		[Browsable(false)]
		public string bSwingRangeColorSerialize
		{
			get { return Serialize.BrushToString(bSwingRangeColor); }
			set { bSwingRangeColor = Serialize.StringToBrush(value); }
		}

		private DashStyleHelper eSwingRangeLineStyle;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Swing Range", Order = 5)]
		public DashStyleHelper SwingRangeLineStyle
		{
			get { return eSwingRangeLineStyle; }
			set { eSwingRangeLineStyle = value; }
		}

		/// <summary>
		/// Plot style of the swing-extreme line; Configure reapplies it to Plots[4].
		/// </summary>
		private PlotStyle eSwingRangePlotStyle = PlotStyle.Hash;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Plot Style", GroupName = "Swing Range", Order = 6)]
		public PlotStyle SwingRangePlotStyle
		{
			get { return eSwingRangePlotStyle; }
			set { eSwingRangePlotStyle = value; }
		}

		private int nSwingRangeLineWidth = 3;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Swing Range", Order = 7)]
		public int SwingRangeLineWidth
		{
			get { return nSwingRangeLineWidth; }
			set { nSwingRangeLineWidth = Math.Max(1, value); }
		}

		private Brush bContinuationRangeColor = Brushes.Orange;
		[Display(Name = "Line Color", Description = "", GroupName = "Continuation Line", Order = 4)]
		[XmlIgnore()]
		public Brush ContinuationRangeColor
		{
			get { return bContinuationRangeColor; }
			set { bContinuationRangeColor = value; }
		}

		[Browsable(false)]
		public string bContinuationRangeColorSerialize
		{
			get { return Serialize.BrushToString(bContinuationRangeColor); }
			set { bContinuationRangeColor = Serialize.StringToBrush(value); }
		}

		private DashStyleHelper eContinuationRangeLineStyle = DashStyleHelper.DashDot;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Continuation Line", Order = 5)]
		public DashStyleHelper ContinuationRangeLineStyle
		{
			get { return eContinuationRangeLineStyle; }
			set { eContinuationRangeLineStyle = value; }
		}

		private int nContinuationRangeLineWidth = 1;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Continuation Line", Order = 7)]
		public int ContinuationRangeLineWidth
		{
			get { return nContinuationRangeLineWidth; }
			set { nContinuationRangeLineWidth = Math.Max(1, value); }
		}
		
		
		
		/// <summary>
		/// Percent of the gap between Zone 2 and Zone 3 by which the entry line sits beyond Zone 3.
		/// The setter keeps it at 0.01 or more.
		/// </summary>
		private double dEntryPercent = 23.6;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Fib Perent Entry", GroupName = "Entry Line", Order = 1)]
		public double EntryPercent
		{
			get { return dEntryPercent; }
			set { dEntryPercent = Math.Max(0.01, value); }
		}

		private int nEntryLineWidth = 1;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Entry Line", Order = 2)]
		public int EntryLineWidth
		{
			get { return nEntryLineWidth; }
			set { nEntryLineWidth = Math.Max(1, value); }
		}

		private Brush bEntryLineColor = Brushes.OliveDrab;
		[Display(Name = "Line Color", Description = "", GroupName = "Entry Line", Order = 4)]
		[XmlIgnore()]
		public Brush EntryLineColor
		{
			get { return bEntryLineColor; }
			set { bEntryLineColor = value; }
		}

		[Browsable(false)]
		public string bEntryLineColorSerialize
		{
			get { return Serialize.BrushToString(bEntryLineColor); }
			set { bEntryLineColor = Serialize.StringToBrush(value); }
		}

		private DashStyleHelper eEntryLineStyle = DashStyleHelper.DashDot;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Entry Line", Order = 5)]
		public DashStyleHelper EntryLineStyle
		{
			get { return eEntryLineStyle; }
			set { eEntryLineStyle = value; }
		}
		
		
		/// <summary>
		/// Distance in ticks from the entry line to the stop line; it is converted to price with
		/// TickSize. The setter keeps it at 1 or more.
		/// </summary>
		private int nStopInTicks = 20;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Stop Loss in Ticks", GroupName = "StopEntry Line", Order = 2)]
		public int StopInTicks
		{
			get { return nStopInTicks; }
			set { nStopInTicks = Math.Max(1, value); }
		}
		
		
		private int nStopLossLineWidth = 1;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "Stop Loss Parameters", Order = 3)]
		public int StopLossLineWidth
		{
			get { return nStopLossLineWidth; }
			set { nStopLossLineWidth = Math.Max(1, value); }
		}

		private Brush bStopLossFibColor = Brushes.Orchid;
		[Display(Name = "Line Color", Description = "", GroupName = "Stop Loss Parameters", Order = 4)]
		[XmlIgnore()]
		public Brush StopLossFibColor
		{
			get { return bStopLossFibColor; }
			set { bStopLossFibColor = value; }
		}

		[Browsable(false)]
		public string bStopLossFibColorSerialize
		{
			get { return Serialize.BrushToString(bStopLossFibColor); }
			set { bStopLossFibColor = Serialize.StringToBrush(value); }
		}

		private DashStyleHelper eStopLossLineStyle = DashStyleHelper.DashDot;
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Style", GroupName = "Stop Loss Parameters", Order = 5)]
		public DashStyleHelper StopLossLineStyle
		{
			get { return eStopLossLineStyle; }
			set { eStopLossLineStyle = value; }
		}

        /// <summary>
        /// Latest computed prices, written by the calculation stage and copied into the plots on
        /// chart bars.
        /// </summary>
        public double dZone1Price;
        public double dZone2Price;
        public double dZone3Price;
        public double dSwingRangePrice;
        public double dLimitEntryLinePrice;
        public double dFibZoneStopLinePrice;
        public double dBreakEvenPrice1;
        public double dTrailingStopPrice;
        public double dSeriesDAverageTrueRangePrice;

        			
		public class StopLossData
		{
			public DateTime LimitTime;
			public double LimitEntryPrice;
			public double LimitStopPrice;
			public bool LongEntered;
			public bool ShortEntered;
			public DateTime LimitExitTime;
			public double BreakEvenPrice;
			public double Zone3HighLow;
		}
				
        #endregion

        /// <summary>
        /// Sets defaults and plots, attaches the optional minute series, then builds the working
        /// series once the bars are loaded.
        /// </summary>
        protected override void OnStateChange()
		{
			if (State == State.SetDefaults)
			{
				Description							= @"Enter the description for your new custom Indicator here.";
				Name								= "ABC123siATRFibZones";
				Calculate							= Calculate.OnBarClose;
				IsOverlay							= true;
				DisplayInDataBox					= true;
				DrawOnPricePanel					= true;
				DrawHorizontalGridLines				= true;
				DrawVerticalGridLines				= true;
				PaintPriceMarkers					= true;
				ScaleJustification					= NinjaTrader.Gui.Chart.ScaleJustification.Right;
				//Disable this property if your indicator requires custom values that cumulate with each new market data event. 
				//See Help Guide for additional information.
				TrailingStopType = TrailingStopChoice.modified;
				IsSuspendedWhileInactive			= true;
				SeriesDAverageTrueRangePeriod		= 28;
				SeriesDAverageTrueRangeFactor		= 5;
				dExpansionFactor					= 1.5;
				Show_fib_entries					= true;   	
								
				
				// The order of these calls fixes the plot indices used by the Values properties
				// and by Plots[] in Configure.
				AddPlot(new Stroke(bZone1Color, eZone1LineStyle, nZone1LineWidth), PlotStyle.Dot, "Zone1");
				AddPlot(new Stroke(bZone2Color, eZone2LineStyle, nZone2LineWidth), PlotStyle.Dot, "Zone2");
				AddPlot(new Stroke(bZone3Color, eZone3LineStyle, nZone3LineWidth), PlotStyle.Dot, "Zone3");
				AddPlot(new Stroke(Brushes.Red, eTrailingStopLineStyle, nTrailingStopLineWidth), PlotStyle.Dot, "TrailingStop"); 
				AddPlot(new Stroke(bSwingRangeColor, eSwingRangeLineStyle, nSwingRangeLineWidth), eSwingRangePlotStyle, "SwingRange"); 
				// The trend-code plot has a transparent stroke of width 3, so it never shows on
				// the chart.
				AddPlot(new Stroke(Brushes.Transparent, 0, 3), PlotStyle.Hash, "TestInt");
				AddPlot(new Stroke(bContinuationRangeColor, eContinuationRangeLineStyle, nContinuationRangeLineWidth), PlotStyle.Dot, "BreakEvenTarget");
				AddPlot(new Stroke(bContinuationRangeColor, eContinuationRangeLineStyle, nContinuationRangeLineWidth), PlotStyle.Dot, "LimitEntryLine");
				AddPlot(new Stroke(bContinuationRangeColor, eContinuationRangeLineStyle, nContinuationRangeLineWidth), PlotStyle.Dot, "FibZoneStopLine");
				
			// Turning off plot configuration leaves styling to the indicator's own properties,
			// which Configure copies into Plots.
			ArePlotsConfigurable				= false;
			IsAutoScale							= false;
			}
			else if (State == State.Configure)
			{
				// Resetting to 999 keeps the trend code matching neither 1 nor -1 until the first
				// real calculation.
				nSeriesIAverageTrueRange0 = 999;
				
				// AddDataSeries is allowed only in Configure. The added minute series becomes
				// BarsArray[1], which is why nBarsInProgress is set to 1.
				if (bUseSpecifiedTimeFrame)
				{
					nBarsInProgress = 1;
					AddDataSeries(BarsPeriodType.Minute, nTimeFrameInMinutes);
				}
				else
					nBarsInProgress = 0;
				
				
				// User values are loaded after SetDefaults, so the strokes are copied again here.
				// Plots[3] gets no brush because it is coloured per bar, and Plots[5] stays
				// transparent.
				Plots[0].Brush						= bZone1Color;
				Plots[0].DashStyleHelper			= eZone1LineStyle;
				Plots[0].Width						= nZone1LineWidth;
				Plots[1].Brush						= bZone2Color;
				Plots[1].DashStyleHelper			= eZone2LineStyle;
				Plots[1].Width						= nZone2LineWidth;
				Plots[2].Brush						= bZone3Color;
				Plots[2].DashStyleHelper			= eZone3LineStyle;
				Plots[2].Width						= nZone3LineWidth;
				Plots[3].DashStyleHelper			= eTrailingStopLineStyle;
				Plots[3].Width						= nTrailingStopLineWidth;
				Plots[4].Brush						= bSwingRangeColor;
				Plots[4].DashStyleHelper			= eSwingRangeLineStyle;
				Plots[4].Width						= nSwingRangeLineWidth;
				Plots[4].PlotStyle					= eSwingRangePlotStyle;
				Plots[6].Brush						= bContinuationRangeColor;
				Plots[6].DashStyleHelper			= eContinuationRangeLineStyle;
				Plots[6].Width						= nContinuationRangeLineWidth;
				Plots[7].Brush						= bEntryLineColor;
				Plots[7].DashStyleHelper			= eEntryLineStyle;
				Plots[7].Width						= nEntryLineWidth;
				Plots[8].Brush						= bStopLossFibColor;
				Plots[8].DashStyleHelper			= eStopLossLineStyle;
				Plots[8].Width						= nStopLossLineWidth;
			}
			else if (State == State.DataLoaded)
            {				
                // These series are synced to the calculating bars, so [1] means that series'
                // previous bar, not the chart's previous bar.
                SeriesDHighLow						= new Series<double>(BarsArray[nBarsInProgress]);
				SeriesDTrueRange					= new Series<double>(BarsArray[nBarsInProgress]);
                SeriesDWildMovingAverage			= new Series<double>(BarsArray[nBarsInProgress]);
                SeriesDUpBand						= new Series<double>(BarsArray[nBarsInProgress]);
                SeriesDDownBand						= new Series<double>(BarsArray[nBarsInProgress]);
                SeriesITrend						= new Series<int>(BarsArray[nBarsInProgress]);
                // Synced to chart bars because it is written in the chart-bar stage.
                SeriesDAverageTrueRange				= new Series<double>(this);
            }
		}

		/// <summary>
		/// Each call runs up to three stages in order. With nBarsInProgress 0, all three run in the
		/// same call, so the plots get the values computed on that bar.
		/// </summary>
		protected override void OnBarUpdate()
		{
			// The band and trend maths advance only on bars of the calculating series.
			if (BarsInProgress == nBarsInProgress)
			{
				// The first two bars only seed zero values, because the later steps read [1]
				// values and the previous band values. The return leaves the whole method, so no
				// plots or regions are set on these calls.
				if (CurrentBar < 2)
				{
					SeriesDWildMovingAverage[0] = 0;
	                SeriesITrend[0] = 0;
	                nSeriesIAverageTrueRange = 0;
	                SwingRange[0] = 0;         
	                return;
				}
				
	
	            // High-low is stored as a series so that SMA can average it for the expansion cap.
	            SeriesDHighLow[0] = High[0] - Low[0];
	            //Expansion range: reference: https://www.mql5.com/en/code/10044
	            dHighLowPrice = Math.Min((High[0] - Low[0]), dExpansionFactor*SMA(SeriesDHighLow, SeriesDAverageTrueRangePeriod)[0]);
	            //reference:https://www.daytrading.com/true-range
	            dHighReferencePrice = Low[0] <= High[1] ? High[0] - Close[1] : High[0] - Close[1]  - 0.5 * (Low[0] - High[1]);
	            // Example: Close[1] 99, Low[1] 98, High[0] 95, Low[0] 93. There is a 3-point gap
	            // down, so the value is 99 - 93 - 1.5 = 4.5 instead of 6.
	            dLowReferencePrice = High[0] >= Low[1] ? Close[1] - Low[0] : Close[1] - Low[0]  - 0.5 * (Low[1] - High[0]);
	           // Example with no gaps: High 105, Low 101, Close[1] 100, and cap 6. Modified gives
	           // max(4, 5, -1) = 5; unmodified gives max(4, 5, 1) = 5.
	           if (TrailingStopType == TrailingStopChoice.modified)
	                SeriesDTrueRange[0] = Math.Max(dHighLowPrice, Math.Max(dHighReferencePrice, dLowReferencePrice));
				else
					SeriesDTrueRange[0] = Math.Max(SeriesDHighLow[0], Math.Max(Math.Abs(High[0] - Close[1]), Math.Abs(Low[0] - Close[1])));
	
	            // Wilders smoothing, also known as running moving average, exponential smoothing with an α = 1/N
	            SeriesDWildMovingAverage[0] = SeriesDWildMovingAverage[1] + (SeriesDTrueRange[0] - SeriesDWildMovingAverage[1]) / SeriesDAverageTrueRangePeriod;
	            // Example: previous average 2.0, true range 3.4, period 28. The average becomes
	            // 2.0 + 1.4/28 = 2.05, and with factor 5 the loss distance is 10.25.
	            dLossPrice = SeriesDAverageTrueRangeFactor * SeriesDWildMovingAverage[0];
	            dUpPrice = Close[0] - dLossPrice;
	            dDownPrice = Close[0] + dLossPrice;
	            // Example: Close 100 and loss 10.25 give a candidate of 89.75. If Close[1] was
	            // above the previous band of 90, the band stays 90; otherwise it resets to 89.75.
	            SeriesDUpBand[0]	= Close[1] > SeriesDUpBand[1] ? Math.Max(dUpPrice, SeriesDUpBand[1]) : dUpPrice;
	            dDRangeUp = SeriesDUpBand[0];
				SeriesDDownBand[0]	= Close[1] < SeriesDDownBand[1] ? Math.Min(dDownPrice, SeriesDDownBand[1]) : dDownPrice;
				dDRangeDown = SeriesDDownBand[0];
				// Each new close is compared with the previous bar's bands, so a break is judged
				// against the levels set before this bar.
				SeriesITrend[0] = Close[0] > SeriesDDownBand[1] ? 1 : Close[0] < SeriesDUpBand[1] ? -1 : SeriesITrend[1];
	            // The codes are copied to fields because chart-bar calls on the other series
	            // cannot index SeriesITrend at the same point.
	            nSeriesIAverageTrueRange0 = SeriesITrend[0];
	            nSeriesIAverageTrueRange1 = SeriesITrend[1];
			}
            
			

			

			// Runs only after the calculation has produced a trend code on this call.
			if ((BarsInProgress == nBarsInProgress) && (CurrentBars[nBarsInProgress] > 1))
			{
				TestInt[0] = nSeriesIAverageTrueRange0;
				// Any code other than 1, including 0 or the starting 999, takes the upper band.
				dTrailingStopPrice = nSeriesIAverageTrueRange0 == 1 ? dDRangeUp : dDRangeDown;
				// On the bar where the trend turns up, the swing extreme restarts at that bar's
				// high; on a turn down, at its low.
				if (nSeriesIAverageTrueRange0 > 0 && nSeriesIAverageTrueRange1 <= 0){
					
					dSwingRangePrice = High[0];
				}
				else if ((nSeriesIAverageTrueRange0 < 0 && nSeriesIAverageTrueRange1 >= 0 )){
					dSwingRangePrice = Low[0];
				}
				else if (nSeriesIAverageTrueRange0 == 1){
					// While the uptrend holds, the extreme only rises. A code of 0 matches none of
					// the branches and leaves it unchanged.
					dSwingRangePrice = Math.Max(dSwingRangePrice, High[0]);
				}
				else if (nSeriesIAverageTrueRange0 == -1){
					dSwingRangePrice = Math.Min(dSwingRangePrice, Low[0]);
				}
                // Example: swing high 120, stop 100. Zone 1 at 61.8 is 120 - 20 × 0.618 = 107.64,
                // Zone 2 is 104.28 and Zone 3 is 102.28.
                dZone1Price = dSwingRangePrice + ((dTrailingStopPrice - dSwingRangePrice) * dZone1Level / 100);
                dZone2Price = dSwingRangePrice + ((dTrailingStopPrice - dSwingRangePrice) * dZone2Level / 100);
                dZone3Price = dSwingRangePrice + ((dTrailingStopPrice - dSwingRangePrice) * dZone3Level / 100);
                // With the same numbers, 38.2 percent gives 120 - 7.64 = 112.36.
                dBreakEvenPrice = dSwingRangePrice + (dTrailingStopPrice - dSwingRangePrice) * dContinuationLevel/100;
				// Abs makes the offset positive in both trends. Here |102.28 - 104.28| × 23.6 /
				// 100 = 0.472.
				dFibRetracePrice = (Math.Abs(dZone3Price-dZone2Price))*dEntryPercent/100;
				
				// In an uptrend, the entry and stop lines move from Zone 3 toward the stop;
				// otherwise they move upward from Zone 3.
				if (nSeriesIAverageTrueRange0 == 1)
				{
					dLimitEntryLinePrice = dZone3Price-dFibRetracePrice;
					// Continuing the example: the entry line is 101.808, and with 20 ticks of 0.25
					// the stop line is 96.808.
					dFibZoneStopLinePrice = dLimitEntryLinePrice-nStopInTicks*TickSize;
				}
				else
				{
					dLimitEntryLinePrice = dZone3Price+dFibRetracePrice;
					dFibZoneStopLinePrice = dLimitEntryLinePrice+nStopInTicks*TickSize;
				}
                // This average uses a fixed period of 14, not SeriesDAverageTrueRangePeriod.
                dSeriesDAverageTrueRangePrice = SMA(SeriesDTrueRange, 14)[0];
                // The trend flags change only on the bar where the direction flips.
                // nRegionCurrentBar therefore marks the chart bar on which the current trend began,
                // which the shaded regions start from.
                if (nSeriesIAverageTrueRange0 == 1)
				{
					// Any code other than 1 is treated as a bear trend for the region logic.
					nSeriesIAverageTrueRange = 1;
                    if (!bBullTrend) {
                        bBullTrend = true;
                        bBearTrend = false;
                        // Records the chart bar number, because the regions are drawn on chart-bar
                        // calls and measured against CurrentBar there.
                        nRegionCurrentBar = CurrentBars[0];                 
                    }			
                }
				else
				{
					nSeriesIAverageTrueRange = -1;
                    if (!bBearTrend) {
                        bBullTrend = false;
                        bBearTrend = true;
                        nRegionCurrentBar = CurrentBars[0];                 
                    }
                }

            }
			
			
			
			// Every chart bar copies the latest field values, so with a minute series the lines
			// hold steady between minute bars.
			if (BarsInProgress == 0)
			{
				Zone1[0] = dZone1Price;
				Zone2[0] = dZone2Price;
				Zone3[0] = dZone3Price;
				BreakEvenTarget[0] = dBreakEvenPrice;
				SwingRange[0] = dSwingRangePrice;
				TrailingStop[0] = dTrailingStopPrice;
				LimitEntryLine[0] = dLimitEntryLinePrice;
				FibZoneStopLine[0] = dFibZoneStopLinePrice;
				SeriesDAverageTrueRange[0] = dSeriesDAverageTrueRangePrice;
				// Colouring applies to the TrailingStop plot only. It uses the code left by the
				// latest calculation, so it matches the band chosen for the stop.
				if (Show_fib_entries)
				{
                    if (nSeriesIAverageTrueRange0 == 1)
                    {
                        PlotBrushes[3][0] = pTrailingStopUpColor;
                    }
                    else
                    {
                        PlotBrushes[3][0] = pTrailingStopDownColor;
                    }
				}
			}
			// With OnBarClose calculation, IsFirstTickOfBar is true on each call. The bar-count
			// check waits for more than 10 calculating bars before any shading.
			if (IsFirstTickOfBar && BarsInProgress == 0 && CurrentBars[nBarsInProgress] > 10 && bDisplayZones == true)
            {
                if (bBullTrend)
                {
                    // Tags include the trend's start bar, so redrawing each bar replaces the same
                    // objects and stretches them back to that start. A trend that began at bar
                    // 500, drawn at bar 512, spans 12 bars.
                    Draw.Region(this, "Zone1" + nRegionCurrentBar.ToString(), 0, (CurrentBar - nRegionCurrentBar), Zone1, Zone2, Brushes.Transparent, pZone1UpColor, nZoneOpacity);
                    Draw.Region(this, "Zone2" + nRegionCurrentBar.ToString(), 0, (CurrentBar - nRegionCurrentBar), Zone2, Zone3, Brushes.Transparent, pZone2UpColor, nZoneOpacity);
                    Draw.Region(this, "Zone3" + nRegionCurrentBar.ToString(), 0, (CurrentBar - nRegionCurrentBar), Zone3, TrailingStop, Brushes.Transparent, pZone3UpColor, nZoneOpacity);
                }
                // Only one flag is true at a time, since each branch above clears the other. Only
                // one set of colours is drawn per bar.
                if (bBearTrend)
                {
                    Draw.Region(this, "Zone1" + nRegionCurrentBar.ToString(), 0, (CurrentBar - nRegionCurrentBar), Zone1, Zone2, Brushes.Transparent, pZone1DownColor, nZoneOpacity);
                    Draw.Region(this, "Zone2" + nRegionCurrentBar.ToString(), 0, (CurrentBar - nRegionCurrentBar), Zone2, Zone3, Brushes.Transparent, pZone2DownColor, nZoneOpacity);
                    Draw.Region(this, "Zone3" + nRegionCurrentBar.ToString(), 0, (CurrentBar - nRegionCurrentBar), Zone3, TrailingStop, Brushes.Transparent, pZone3DownColor, nZoneOpacity);
                }
            }
		}
		
		
		
	}
}
