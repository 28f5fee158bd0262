/*
 * One row in the alliance application list. It shows an applicant's avatar, name, power and level,
 * plus agree and refuse buttons for members with permission. Refresh stores the applicant and the
 * permission flag and fills the texts from cached player info. Each button sends
 * HandleUnionApplyReq for the stored player ID, true to agree and false to refuse, and shows a tip
 * when the returned code fails.
 */
using alteria;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class UIAllianceApplyItem : UIWidget
    {
        private UnionPlayer mApplyPlayer;
        private bool mHavePermission;

        private UIPlayerAvatar mPlayerAvatar;
        private GameObject mGoUIPlayerAvatar;
        private GARBEZOText mTextName;
        private GARBEZOText mTextPower;
        private GARBEZOText mTextLevel;
        private GameObject mBtnAgree;
        private GameObject mBtnRefuse;

        public UIAllianceApplyItem()
        {
        }

        public UIAllianceApplyItem(GameObject go)
        {
            GameObject = go;
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();

            // The avatar widget is created after OnAutoLoad because it needs mGoUIPlayerAvatar,
            // which is found there.
            mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatar = mGo.FindByFullPath("UIPlayerAvatar");
            mTextName = mGo.GetComponent<GARBEZOText>("Name");
            mTextPower = mGo.GetComponent<GARBEZOText>("Power/Text");
            mTextLevel = mGo.GetComponent<GARBEZOText>("Level");
            mBtnAgree = mGo.FindByFullPath("Agree");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnAgree, OnBtnAgreeTrigger, false);
            mBtnRefuse = mGo.FindByFullPath("Refuse");
            UIHelper.AddListener(GARBEZO.EventTriggerType.Click, mBtnRefuse, OnBtnRefuseTrigger, false);
        }

        public void Refresh(UnionPlayer applyPlayer, bool havePermission)
        {
            mApplyPlayer = applyPlayer;
            mHavePermission = havePermission;

            // Without permission, both buttons are hidden, so their handlers cannot be reached
            // from this row.
            mBtnAgree.gameObject.SetActive(mHavePermission);
            mBtnRefuse.gameObject.SetActive(mHavePermission);

            UIHelper.ShowPlayerBasicCacheInfo<GARBEZOText>(mApplyPlayer.playerID, mTextName, mPlayerAvatar, mTextPower, mTextLevel);
        }

        private void OnBtnAgreeTrigger(GameObject go, PointerEventData data)
        {
            GameCommon.ErrorCode ret = G.Player.GetMeta<UnionMeta>().HandleUnionApplyReq(mApplyPlayer.playerID, true);
            // ErrorCode is tested as a bool, and only failure is shown. The row does not redraw
            // itself after the request; the list redraws when it receives OnRemoveUnionApply.
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
            }
        }
        
        private void OnBtnRefuseTrigger(GameObject go, PointerEventData data)
        {
            GameCommon.ErrorCode ret = G.Player.GetMeta<UnionMeta>().HandleUnionApplyReq(mApplyPlayer.playerID, false);
            if (!ret)
            {
                UIHelper.PopErrCodeTips(ret);
            }
        }
    }
}
