// Stand-in for the NinjaTrader 8 platform's NinjaScript basics: the script states, the
// calculate mode, the NinjaScriptProperty attribute, and the series an indicator reads and writes.
using System;
using System.Collections.Generic;
using NinjaTrader.Data;
using NinjaTrader.NinjaScript.Indicators;

namespace NinjaTrader.NinjaScript
{
	public enum State
	{
		SetDefaults,
		Configure,
		DataLoaded,
		Historical,
		Terminated
	}

	public enum Calculate
	{
		OnBarClose
	}

	[AttributeUsage(AttributeTargets.Property)]
	public class NinjaScriptPropertyAttribute : Attribute
	{
	}

	public interface ISeries<T>
	{
		T this[int barsAgo] { get; }

		int Count { get; }
	}

	/// <summary>
	/// One value per bar of the owner's primary series, or of the bars series it is made on: [0] is
	/// the slot of that series' current bar, whatever series is in progress, and a slot never set
	/// reads default(T). Reading brings a hosted owner up to its input's current bar first.
	/// </summary>
	public class Series<T> : ISeries<T>
	{
		private readonly Indicator pOwner;
		private readonly int nBarsIndex;
		private readonly List<T> lValues = new List<T>();
		private readonly List<bool> lIsSet = new List<bool>();

		public Series(Indicator owner)
		{
			pOwner = owner;
		}

		public Series(Bars bars)
		{
			pOwner = bars.pOwner;
			nBarsIndex = bars.nBarsIndex;
		}

		public T this[int barsAgo]
		{
			get
			{
				pOwner.Update();
				return GetValueAt(pOwner.CurrentBars[nBarsIndex] - barsAgo);
			}
			set
			{
				int nSlot = pOwner.CurrentBars[nBarsIndex] - barsAgo;
				while (lValues.Count <= nSlot)
				{
					lValues.Add(default(T));
					lIsSet.Add(false);
				}
				lValues[nSlot] = value;
				lIsSet[nSlot] = true;
			}
		}

		public int Count
		{
			get { return pOwner.CurrentBars[nBarsIndex] + 1; }
		}

		public bool IsValidDataPointAt(int barIndex)
		{
			return barIndex >= 0 && barIndex < lIsSet.Count && lIsSet[barIndex];
		}

		public T GetValueAt(int barIndex)
		{
			return barIndex >= 0 && barIndex < lValues.Count ? lValues[barIndex] : default(T);
		}
	}

	/// <summary>High, Low or Close of one bars series, at its owner's current bar of that series.</summary>
	public class PriceSeries : ISeries<double>
	{
		internal readonly Bars pBars;
		private readonly Func<Bar, double> fPrice;

		internal PriceSeries(Bars bars, Func<Bar, double> price)
		{
			pBars = bars;
			fPrice = price;
		}

		public double this[int barsAgo]
		{
			get { return fPrice(pBars[pBars.CurrentBar - barsAgo]); }
		}

		public int Count
		{
			get { return pBars.CurrentBar + 1; }
		}
	}
}
