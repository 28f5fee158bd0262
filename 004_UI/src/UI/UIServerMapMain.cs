/*
 * Runs the search panel of the server map popup. Typing toggles the empty hint, and finishing an
 * edit searches the servers held by the scene's ServerMapSystem. The search shows one of three
 * result groups: a direct match, a merged-server notice, or a miss. Both the match and the merged
 * case store mServerID, and the jump button then selects that server's bubble on the map. OnShown
 * hides every result group and clears the input, so each opening starts blank.
 */
using Render.Scene;
using GARBEZO;
using GameCommon;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;

namespace UI
{
    [Identifier(1472211752)]
    [UIDescribe("Assets/Res/UI/Prefab/ServerMap/UIServerMapMain.prefab", "Window", UILabel.Popup)]
    public class UIServerMapMain : UIBase<UIServerMapMainData>
    {
        #region FrameWork Auto Generate
        //===================================================
        //        !!!Attention!!!
        //===================================================

        protected GameObject mGoResult;
        protected GameObject mGoServerMatched;
        protected GameObject mGoSearchMiss;
        protected GameObject mGoServerMerge;
        protected GARBEZOInputField mInputFieldSearch;
        protected GARBEZOText mTextEmpty;
        protected GARBEZOText mTextMergeServerID;
        protected GARBEZOText mTextMatchedServerID;
        protected GARBEZOText mTextMatchedServerSegment;
        protected GARBEZOText mTextMatchedServerName;
        protected GARBEZOText mTextMergeServerInfo;
        protected GameObject mBtnClose;
        protected GameObject mBtnSearch;
        protected GameObject mBtnJump;
        /// <summary>
        /// Set by OnInputEnd on a match or merged-server hit and read by the jump button. For a
        /// merged server it holds the new server id, not the typed one.
        /// </summary>
        private int mServerID;

        private void OnAutoLoad()
        {
            mGoResult = this.GameObject.FindByFullPath("Root/Bg_Bottom/Search/Result");
            mGoServerMatched = this.GameObject.FindByFullPath("Root/Bg_Bottom/Search/Result/Base");
            mGoSearchMiss = this.GameObject.FindByFullPath("Root/Bg_Bottom/Search/Result/SearchMiss");
            mGoServerMerge = this.GameObject.FindByFullPath("Root/Bg_Bottom/Search/Result/ServerMerge");
            mInputFieldSearch = GameObject.GetComponent<GARBEZOInputField>("Root/Bg_Bottom/Search/Flame/InputDescribe");
            mTextEmpty = GameObject.GetComponent<GARBEZOText>("Root/Bg_Bottom/Search/Flame/InputDescribe/EmptyTxt");
            mTextMergeServerID = GameObject.GetComponent<GARBEZOText>("Root/Bg_Bottom/Search/Result/ServerMerge/ServerID");
            mTextMatchedServerID = GameObject.GetComponent<GARBEZOText>("Root/Bg_Bottom/Search/Result/Base/ServerID");
            mTextMatchedServerSegment =
                GameObject.GetComponent<GARBEZOText>("Root/Bg_Bottom/Search/Result/Base/ServerSegment");
            mTextMatchedServerName = GameObject.GetComponent<GARBEZOText>("Root/Bg_Bottom/Search/Result/Base/ServerName");
            mTextMergeServerInfo = GameObject.GetComponent<GARBEZOText>("Root/Bg_Bottom/Search/Result/ServerMerge/Text");

            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Bg_Bottom/btn_close",
                (go, data) => OnBtnCloseTrigger(go, data), out mBtnClose);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Bg_Bottom/Search/Flame/Btn",
                (go, data) => OnBtnSearchTrigger(go, data), out mBtnSearch);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Bg_Bottom/Search/Result/JumpBtn",
                (go, data) => OnBtnJumpTrigger(go, data), out mBtnJump);
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();

            mInputFieldSearch.onValueChanged.AddListener(OnInputChanged);
            mInputFieldSearch.onEndEdit.AddListener(OnInputEnd);
        }
        
        protected override void OnShown()
        {
            base.OnShown();
            // Resets every result group and the jump button, so results from an earlier opening
            // are never shown.
            mGoResult.SetActive(false);
            mGoServerMatched.SetActive(false);
            mGoSearchMiss.SetActive(false);
            mGoServerMerge.SetActive(false);
            mBtnJump.SetActive(false);
            mTextEmpty.enabled = true;
            mInputFieldSearch.text = string.Empty;
        }

        /// <summary>
        /// A missing segment config clears the segment text, so a previous search's segment does
        /// not remain.
        /// </summary>
        private void RefreshServerMatched(alteria.ServerBubble bubble)
        {
            mTextMatchedServerID.text = UIHelper.GetServerName(bubble.serverInfo.serverID);
            mTextMatchedServerName.text = bubble.serverInfo.serverMapName;
            var segmentCfg = GameCommon.Cfg.CServerSegment.I(bubble.serverInfo.level);
            if (segmentCfg != null)
            {
                mTextMatchedServerSegment.text = segmentCfg.Name;
            }
            else
            {
                mTextMatchedServerSegment.text = string.Empty;
            }
        }

        void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnSearchTrigger(GameObject go, PointerEventData data)
        {
        }

        void OnBtnJumpTrigger(GameObject go, PointerEventData data)
        {
            // If the map system or the unit is missing, the click does nothing.
            var unit = Data.scene.GetSystem<ServerMapSystem>()?.GetUnitByServerID(mServerID);
            if (unit != null)
            {
                unit.GetComponent<ServerBubbleComp>().Select();
            }
        }

        /// <summary>
        /// Only toggles the hint and hides results. The search itself waits for end of edit.
        /// </summary>
        void OnInputChanged(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                mTextEmpty.enabled = true;
                mGoResult.SetActive(false);
                return;
            }
            mTextEmpty.enabled = false;
        }

        void OnInputEnd(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            // Without a scene the result area stays hidden and nothing changes.
            var scene = Data.scene.Scene;
            if (scene == null)
            {
                return;
            }

            mGoResult.SetActive(true);
            int? foundServerID = null;
            // Takes the first server whose display name equals the input, or is one character
            // longer and ends with it. This allows the name's first character to be left out, so a
            // four-character name matches a three-character input equal to its last three
            // characters.
            foreach (var serverID in scene.GetSystem<ServerMapSystem>().GetServerIDs())
            {
                var nameStr = UIHelper.GetServerName(serverID);
                //服格式可能存在
                //1. xx服人名
                //2. xx人名
                //3. 人名
                if (nameStr == text || (text.Length == nameStr.Length - 1 && nameStr.EndsWith(text)))
                {
                    foundServerID = serverID;
                    break;
                }
            }

            // A name match still needs a unit on the map. Without a unit the input falls through
            // to the merged-server check.
            var serverUnit = foundServerID.HasValue
                ? scene.GetSystem<ServerMapSystem>().GetUnitByServerID(foundServerID.Value)
                : null;

            if (serverUnit != null)
            {
                mServerID = foundServerID.Value;
                mGoSearchMiss.SetActive(false);
                mGoServerMerge.SetActive(false);
                mGoServerMatched.SetActive(true);
                mBtnJump.SetActive(true);
                RefreshServerMatched(serverUnit.GetComponent<ServerBubbleComp>().Data);
            }
            else if (TryParseMergedServer(text, out var oriServerID, out var newServerID))
            {
                mServerID = newServerID;
                //合服显示
                mGoServerMerge.SetActive(true);
                mTextMergeServerID.text = UIHelper.GetServerOriginalName(oriServerID);
                var newServerIDStr = UIHelper.GetServerOriginalName(newServerID);
                mTextMergeServerInfo.text = LocalizationMgr.Format("Text_ServerMapMain_ServerMerge", newServerIDStr);
                mGoSearchMiss.SetActive(false);
                mGoServerMatched.SetActive(false);
                mBtnJump.SetActive(true);
            }
            else
            {
                // A miss also hides the jump button, so a stale mServerID can't be jumped to.
                mGoSearchMiss.SetActive(true);
                mGoServerMerge.SetActive(false);
                mGoServerMatched.SetActive(false);
                mBtnJump.SetActive(false);
            }
        }

        /// <summary>
        /// Succeeds only when the input parses to an id that has a CServer config and GetServerId
        /// returns a different id. That differing id comes out as newServerID.
        /// </summary>
        private static bool TryParseMergedServer(string text, out int oriServerID, out int newServerID)
        {
            if (!TryParseServerID(text, out oriServerID))
            {
                newServerID = 0;
                return false;
            }

            var serverConfig = GameCommon.Cfg.CServer.I(oriServerID);
            if (serverConfig == null)
            {
                newServerID = 0;
                return false;
            }

            newServerID = Utils.M.GetServerId(oriServerID);
            return newServerID != oriServerID;
        }

        /// <summary>
        /// Accepts either a plain integer or any single character followed by an integer. For
        /// example, "25" gives 25, and a one-letter prefix before 25 also gives 25. Anything else
        /// gives 0 and false.
        /// </summary>
        private static bool TryParseServerID(string text, out int serverID)
        {
            if (string.IsNullOrEmpty(text))
            {
                serverID = 0;
                return false;
            }

            if (int.TryParse(text, out serverID))
            {
                return true;
            }

            // The first character is dropped without checking what it is. A single character that
            // is not a number fails here.
            if (text.Length > 1)
            {
                var serverIDText = text[1..];
                if (int.TryParse(serverIDText, out serverID))
                {
                    return true;
                }
            }

            serverID = 0;
            return false;
        }
    }
}
