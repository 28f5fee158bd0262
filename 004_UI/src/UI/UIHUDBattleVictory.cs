/*
 * HUD card announcing a fight's winner. Refresh fills in the winner's name, tints three images by
 * how the result relates to the local player, sets a hero portrait, and can replay the entry
 * animation. Name and color are chosen by separate if-chains, so a winning player's name can
 * appear with a union-based color.
 */
using GARBEZO;
using GARBEZO.UI;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using Tween;
using Render.Scene;
using UnityEngine.UI;

namespace UI {
    [UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/HUD/UIHUDBattleVictory.prefab")]
    public class UIHUDBattleVictory : HUDUIElement {
        private GameObject mGoName;
        private GARBEZOImage mGARBEZOImageColor;
        private GARBEZOImage mGARBEZOImageHeroIcon;
        private GARBEZOImage mGARBEZOImageColor1;
        private GARBEZOText mGARBEZOTextName;
        private GARBEZOImage mGARBEZOImageColorOut;

        public UIHUDBattleVictory() { }

        public UIHUDBattleVictory(GameObject go) {
            GameObject = go;
        }

        private void OnAutoLoad() {
            mGoName = mGo.FindByFullPath("Root/Name");
            mGARBEZOImageColor = mGo.GetComponent<GARBEZOImage>("Root/bg/color");
            mGARBEZOImageHeroIcon = mGo.GetComponent<GARBEZOImage>("Root/bg/HeroIcon");
            mGARBEZOImageColor1 = mGo.GetComponent<GARBEZOImage>("Root/Name/color");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Root/Name/txt");
            mGARBEZOImageColorOut = mGo.GetComponent<GARBEZOImage>("Root/bg/colorOut");
        }

        protected override void OnLoad() {
            OnAutoLoad();
        }

        public void Refresh(HUDFightResultData resultData, bool resetAnimation) {
            // A winning player takes precedence over a winning union. When neither ID is positive,
            // the text is set to a fixed key string.
            if(resultData.winnerPlayerId > 0) {
                UIHelper.ShowPlayerBasicCacheInfo(resultData.winnerPlayerId, mGARBEZOTextName);
            } else if (resultData.winnerUnionId > 0) {
                UIHelper.ShowUnionBasicCacheInfo(resultData.winnerUnionId, mGARBEZOTextName);
            } else {
                mGARBEZOTextName.text = "Text_BattleResult_Default";
            }

            string hexColor = "#FFFFFFFF";
            long myUnionID = G.Player.GetMeta<Logic.UnionMeta>().UnionID;
            // The checks run in order, so the local player's own win takes precedence over the
            // union matches. The myUnionID > 0 guards stop a player with no union (ID 0) from
            // matching a result whose union IDs are also 0.
            if (resultData.winnerPlayerId == G.PlayerID) {
                hexColor = "#539428FF";
            } else if (resultData.winnerUnionId == myUnionID && myUnionID > 0) {
                hexColor = "#479BDCFF";
            } else if (resultData.loserUnionId == myUnionID && myUnionID > 0) {
                hexColor = "#B43D4AFF";
            } else {
                hexColor = "#222222FF";
            }

            if (ColorUtility.TryParseHtmlString(hexColor, out Color color)) {
                mGARBEZOImageColor1.color = color;
                mGARBEZOImageColor.color = color;
                mGARBEZOImageColorOut.color = color;
            }

            // Without a hero config ID, the portrait shows a fixed background image instead.
            if (resultData.heroCfgId > 0) {
                var cfg = CHero.I(resultData.heroCfgId);
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageHeroIcon, cfg.DKHeadIcon);
            } else {
                UIHelper.SetImageWithDisplayKey(mGARBEZOImageHeroIcon, "DK_img_Main_box_bg2");
            }

            if (resetAnimation) {
                // The animation root is the parent of the Name node. Its CanvasGroup alpha is set
                // back to 1 before all tweens under it are replayed.
                GameObject animRoot = mGoName.transform.parent.gameObject;
                animRoot.GetComponent<CanvasGroup>().alpha = 1;
                UIHelper.PlayAllTweenAnims(animRoot);
            }
        }
    }
}
