/*
 * Panel payload holding a MarqueeMgr reference.
 */
using Logic;

namespace UI {
	public class UIMarqueeRuntipData : UIData
	{
		public MarqueeMgr marqueeMgr;
	}
}
