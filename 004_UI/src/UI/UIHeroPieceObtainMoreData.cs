/*
 * Declares two plain holders: a UIData payload with one hero config ID, and a record for one
 * obtain entry with its type, title, description, icon and close callback.
 */
using System;

namespace UI
{
	public class UIHeroPieceObtainMoreData : UIData
	{
		public int heroCfgID;
	}
	
	public class HeroPieceObtainMoreData
    {
        public int heroCfgID;
        public HeroPieceObtainType obtainType;
        public string obtainTitle;
        public string obtainDesc;
        public string obtainIcon;
        public Action onClose;
    }
}
