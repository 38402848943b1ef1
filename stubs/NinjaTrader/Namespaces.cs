// Stand-in for the rest of the NinjaTrader 8 platform that the indicators name: the log level,
// the shared Direct2D/DirectWrite factories, the resource type of their display names, and the
// namespaces their using lines import but nothing here needs (declared empty).
namespace NinjaTrader.Cbi
{
	public enum LogLevel
	{
		Error
	}
}

namespace NinjaTrader.Core
{
	public static class Globals
	{
		public static readonly SharpDX.DirectWrite.Factory DirectWriteFactory = new SharpDX.DirectWrite.Factory();
		public static readonly SharpDX.Direct2D1.Factory D2DFactory = new SharpDX.Direct2D1.Factory();
	}
}

namespace NinjaTrader.Custom
{
	public static class Resource
	{
	}
}

namespace NinjaTrader.Core.FloatingPoint { }
namespace NinjaTrader.Custom.AddOns { }
namespace NinjaTrader.Gui.NinjaScript { }
namespace NinjaTrader.Gui.SuperDom { }
namespace NinjaTrader.Gui.Tools { }
namespace System.Windows.Controls { }
