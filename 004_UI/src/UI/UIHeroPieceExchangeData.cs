/*
 * UIData payload pairing an ExchangeType with a config ID, cfgID.
 */
using alteria;

namespace UI
{
	public class UIHeroPieceExchangeData :UIData
	{
		public ExchangeType exchangeType;
		public int cfgID;
	}
}
