// Stand-in for the NinjaTrader 8 platform's historical data: bars of one period built from a
// history of 1-minute bars, each stamped with the time its period closes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NinjaTrader.Data
{
	public enum BarsPeriodType
	{
		Minute,
		Day,
		Week
	}

	public record Bar(DateTime Time, double Open, double High, double Low, double Close);

	public class Bars : List<Bar>
	{
		/// <summary>The indicator that holds these bars, and their index in its BarsArray.</summary>
		internal readonly NinjaScript.Indicators.Indicator pOwner;
		internal readonly int nBarsIndex;

		internal Bars(Bars bars, NinjaScript.Indicators.Indicator owner, int barsIndex) : base(bars)
		{
			pOwner = owner;
			nBarsIndex = barsIndex;
		}

		/// <summary>The bar that the owner is at on these bars.</summary>
		internal int CurrentBar
		{
			get { return pOwner.CurrentBars[nBarsIndex]; }
		}

		/// <summary>
		/// n-minute bars by clock bucket from midnight, the bar's time being the bucket's end (the
		/// 1-minute bar closing at 10:00 belongs to the 5-minute bar closing at 10:00); Day bars by
		/// date and Week bars by ISO week, each ending at the midnight after it.
		/// </summary>
		public Bars(IEnumerable<Bar> history, BarsPeriodType periodType, int value)
		{
			foreach (Bar pBar in history)
			{
				DateTime tEnd = periodType == BarsPeriodType.Day ? pBar.Time.Date.AddDays(1)
					: periodType == BarsPeriodType.Week ? pBar.Time.Date.AddDays(7 - ((int)pBar.Time.DayOfWeek + 6) % 7)
					: pBar.Time.Date.AddMinutes(Math.Ceiling(pBar.Time.TimeOfDay.TotalMinutes / value) * value);
				Bar pLast = Count > 0 ? this[Count - 1] : null;
				if (pLast != null && pLast.Time == tEnd)
					this[Count - 1] = new Bar(tEnd, pLast.Open, Math.Max(pLast.High, pBar.High), Math.Min(pLast.Low, pBar.Low), pBar.Close);
				else
					Add(pBar with { Time = tEnd });
			}
		}

		/// <summary>Reads 1-minute bars from a CSV file of time,open,high,low,close with a header line.</summary>
		public static List<Bar> ReadCsv(string path)
		{
			return File.ReadLines(path).Skip(1).Where(s => s.Trim().Length > 0).Select(s => s.Split(',')).Select(a => new Bar(
				DateTime.Parse(a[0], CultureInfo.InvariantCulture), double.Parse(a[1], CultureInfo.InvariantCulture), double.Parse(a[2], CultureInfo.InvariantCulture),
				double.Parse(a[3], CultureInfo.InvariantCulture), double.Parse(a[4], CultureInfo.InvariantCulture))).ToList();
		}
	}
}
