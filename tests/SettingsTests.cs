/*
 * Round-trips each indicator type through XmlSerializer. Every public writable non-string property
 * declared on the type is moved off its default, the object is saved and reloaded, and each
 * property must come back equal.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Gui;
using NinjaTrader.NinjaScript.Indicators;
using NinjaTrader.NinjaScript.Indicators.OBVIVAN;
using Xunit;

public class SettingsTests
{
	[Theory]
	[InlineData(typeof(NinjaTrader.NinjaScript.Indicators.ABC123Trader.OBVIVAN_ATRFibZones))]
	[InlineData(typeof(ABC123siATRFibZones))]
	[InlineData(typeof(ABC123siATRFibZonePanel))]
	public void Colours_levels_and_parameters_survive_an_xml_save_and_load(Type pType)
	{
		Indicator pSaved = (Indicator)Activator.CreateInstance(pType);
		PropertyInfo[] pSettings = pType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
			.Where(p => p.CanWrite && p.PropertyType != typeof(string)).ToArray();
		// Incremented before each use, so brushes get red channels 24, 32, 40 and so on, and a
		// mix-up between two brush settings fails.
		byte nShade = 16;
		foreach (PropertyInfo pProperty in pSettings)
		{
			object pValue = pProperty.GetValue(pSaved);
			// Each value moves away from its default, so a property that is not saved reloads with
			// the old value and fails; any other property type throws with the property's name.
			pProperty.SetValue(pSaved, pValue switch
			{
				Brush => new SolidColorBrush(Color.FromArgb(255, nShade += 8, 40, 60)),
				bool b => !b,
				int n => n + 7,
				double d => d + 2.5,
				Enum e => Enum.GetValues(pProperty.PropertyType).Cast<object>().Last(v => !v.Equals(e)),
				_ => throw new InvalidOperationException(pProperty.Name)
			});
		}

		XmlSerializer pSerializer = new XmlSerializer(pType);
		StringWriter pXml = new StringWriter();
		pSerializer.Serialize(pXml, pSaved);
		Indicator pLoaded = (Indicator)pSerializer.Deserialize(new StringReader(pXml.ToString()));

		foreach (PropertyInfo pProperty in pSettings)
		{
			object pExpected = pProperty.GetValue(pSaved), pActual = pProperty.GetValue(pLoaded);
			// Brushes are compared through their serialized text.
			if (pExpected is Brush pBrush)
				Assert.Equal(Serialize.BrushToString(pBrush), Serialize.BrushToString((Brush)pActual));
			else
				Assert.Equal(pExpected, pActual);
		}
		// After loading, the panel's down-trend brush opacity follows the percentage, so 77 gives
		// 0.77.
		if (pLoaded is ABC123siATRFibZonePanel pPanel)
			Assert.Equal(pPanel.nRegionColorOpacity / 100d, pPanel.pDownTrendBrush.Opacity);
	}
}
