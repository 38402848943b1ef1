/*
 * Runs the example host for each of the three indicators on the sample history, captures its
 * console output and restores the console even if Main throws, then checks that the output holds
 * the expected text; the panel indicator gets no ZoneOpacity setting.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class ExampleTests
{
	[Theory]
	[InlineData("OBVIVAN_ATRFibZones", "#FF006400 30")]
	[InlineData("ABC123siATRFibZones", "Zone1")]
	[InlineData("ABC123siATRFibZonePanel", "WK:Z2")]
	public void Prints_what_the_indicator_computed_over_the_sample_history(string sIndicator, string sExpected)
	{
		StringWriter pOutput = new StringWriter();
		TextWriter pConsole = Console.Out;
		Console.SetOut(pOutput);
		try
		{
			Assert.Equal(0, Program.Main(new[] { sIndicator, Host.SamplePath, "ZoneOpacity=30" }.Take(sIndicator.EndsWith("Panel") ? 2 : 3).ToArray()));
		}
		finally
		{
			Console.SetOut(pConsole);
		}
		Assert.Contains(sExpected, pOutput.ToString());
	}
}
