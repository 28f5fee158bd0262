/*
 * Shows either a war date or a fighting label for a sculpture, depending on the battle state.
 */
using UnityEngine;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/HUD/UIHUDServerMapKvkSculptureName.prefab")]
    public class UIHUDServerMapKvkSculptureName : HUDUIElement
    {
        private GARBEZOText mTextWarDate;
        private GARBEZOText mTextFighting;
        public UIHUDServerMapKvkSculptureName()
        {
        }
        public UIHUDServerMapKvkSculptureName(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mTextWarDate = mGo.GetComponent<GARBEZOText>("Root/WarDate");
            mTextFighting = mGo.GetComponent<GARBEZOText>("Root/Fighting");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Show(alteria.KvkBattleState state, long stateEndTime)
        {
            base.Show();

            // Only Prepare shows the date, built by formatting stateEndTime into the localized
            // WarDate string; every other state shows the fighting label instead, and stateEndTime
            // is then unused.
            if (state == alteria.KvkBattleState.Prepare)
            {
                mTextFighting.enabled = false;
                mTextWarDate.enabled = true;
                mTextWarDate.text = LocalizationMgr.Format("Text_HUDServerMapKvkSculptureName_WarDate", UIHelper.FormatTimestamp(stateEndTime));
            }
            else
            {
                // Labels are switched through the text components' enabled flag rather than
                // SetActive, and the old date text stays in the hidden label.
                mTextWarDate.enabled = false;
                mTextFighting.enabled = true;
            }
        }
    }
}
