using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript;
using NinjaTrader.NinjaScript.Indicators;

/// <summary>Histories and a chart run for the tests.</summary>
static class Host
{
	public static readonly DateTime tStart = new DateTime(2026, 1, 5, 10, 0, 0);

	public static string SamplePath
	{
		get
		{
			string sDir = AppContext.BaseDirectory;
			// Climbs from the test binary's folder until one holds stubs/history.csv.
			while (!File.Exists(Path.Combine(sDir, "stubs", "history.csv")))
				sDir = Path.GetDirectoryName(sDir);
			return Path.Combine(sDir, "stubs", "history.csv");
		}
	}

	/// <summary>1-minute bars from (open, high, low, close) tuples.</summary>
	public static List<Bar> Bars(params (double, double, double, double)[] bars)
	{
		List<Bar> lBars = new List<Bar>();
		foreach ((double dOpen, double dHigh, double dLow, double dClose) in bars)
			lBars.Add(new Bar(tStart.AddMinutes(lBars.Count), dOpen, dHigh, dLow, dClose));
		return lBars;
	}

	/// <summary>A seeded walk whose drift turns every 40 bars, so that the trend flips both ways.</summary>
	public static List<Bar> Walk(int nCount, TimeSpan step, int nSeed = 7)
	{
		Random pRandom = new Random(nSeed);
		List<Bar> lBars = new List<Bar>();
		double dPrice = 100, dDrift = 0.4;
		for (int i = 0; i < nCount; i++)
		{
			// The drift flips at i = 39, 79, 119 and so on: bars 0 to 38 drift up by 0.4 a bar,
			// the next forty drift down.
			if (i % 40 == 39)
				dDrift = -dDrift;
			// Rounded to a multiple of 0.25: 100 + 0.4 + 0.3 gives 100.7, times 4 is 402.8, which
			// rounds to 403, so 100.75.
			double dClose = Math.Round((dPrice + dDrift + pRandom.NextDouble() * 2 - 1) * 4) / 4;
			lBars.Add(new Bar(tStart.Add(step * i), dPrice, Math.Max(dPrice, dClose) + pRandom.NextDouble(), Math.Min(dPrice, dClose) - pRandom.NextDouble(), dClose));
			dPrice = dClose;
		}
		return lBars;
	}

	public static T Run<T>(T pIndicator, IList<Bar> history) where T : Indicator
	{
		Chart pChart = new Chart(history);
		pChart.Add(pIndicator);
		pChart.Run();
		pChart.Close();
		return pIndicator;
	}

	public static Indicator Create(Type pType, params (string, object)[] settings)
	{
		Indicator pIndicator = (Indicator)Activator.CreateInstance(pType);
		foreach ((string sName, object pValue) in settings)
			Set(pIndicator, sName, pValue);
		return pIndicator;
	}

	public static void Set(Indicator pIndicator, string sName, object pValue)
	{
		PropertyInfo pProperty = pIndicator.GetType().GetProperty(sName);
		// Only a string given for an enum property is parsed; any other value must already be of
		// the property's type.
		pProperty.SetValue(pIndicator, pValue is string s && pProperty.PropertyType.IsEnum ? Enum.Parse(pProperty.PropertyType, s) : pValue);
	}

	public static Series<double> Plot(Indicator pIndicator, string sName)
	{
		return pIndicator.Values[pIndicator.Plots.FindIndex(p => p.Name == sName)];
	}
}
