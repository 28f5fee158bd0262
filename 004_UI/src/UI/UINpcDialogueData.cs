/*
 * UIData payload with the first dialogue config ID, an async step-finish callback, and mask and
 * skip flags.
 */
using Cysharp.Threading.Tasks;
using System;

namespace UI
{
	public class UINpcDialogueData : UIData
	{
		public int firstDialogueCfgID;
		public Func<int?, UniTask<int>> onFinishStep;

		public bool showMask = true;
		public bool canSkip = true;
		public bool showSkip = false;
	}
}
