using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [Identifier(UIIdentifier.PlayerChangeName)]
    [UIDescribe( "Assets/Res/UI/Prefab/Player/UIPlayerChangeName.prefab", nameof(UILayer.Window) )]
    public class UIPlayerChangeName : UIBase<UIPlayerChangeNameData>
    {
        private const int GemsResID = 1002;

        protected UnityEngine.GameObject		       mGoFree;
        protected UnityEngine.GameObject		       mGoImgGems;
        protected GARBEZO.UI.GARBEZOText		       mGARBEZOTextNum;
        protected GARBEZO.UI.GARBEZOInputField		       mGARBEZOInputFieldInputName;
        protected GARBEZO.UI.GARBEZOText		       mGARBEZOTextTips;
        protected UnityEngine.GameObject		       mBtnChangeName;
        protected UnityEngine.GameObject		       mBtnClose;
        
        
        private void OnAutoLoad()
        {
            mGoFree = GameObject.FindByFullPath("Root/Btn/Free");
            mGoImgGems = GameObject.FindByFullPath("Root/Btn/ImgGems");
            mGARBEZOTextNum = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Btn/ImgGems/Num");
            mGARBEZOInputFieldInputName = GameObject.GetComponent<GARBEZO.UI.GARBEZOInputField>("Root/Name/InputName");
            mGARBEZOTextTips = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Tips");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Btn", OnBtnChangeNameTrigger, out mBtnChangeName);
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Close", OnBtnCloseTrigger, out mBtnClose);
        }

        public override bool IsInputDataRequired => false;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        protected override void OnShown()
        {
            base.OnShown();

            PanelTabRecord.TabIndex.RenameTip = true;
            
            var isFree = G.Player.GetMeta<BasicMeta>().ChangeNameIsFree();
            if (isFree)
            {
                mGoFree.SetActive( true );
                mGoImgGems.SetActive( false );
            }
            else
            {
                mGoFree.SetActive( false );
                mGoImgGems.SetActive( true );
                mGARBEZOTextNum.text = CConstCfg.Instance.ChangeNameGems.ToString();
            
                //资源
                ShowResInfo();
            }
            
            mGARBEZOTextTips.gameObject.SetActive(Data.showTips);
        }

        private void ShowResInfo()
        {
            var ec = G.Player.GetMeta<StorageMeta>().CheckItemEnough( GemsResID, CConstCfg.Instance.ChangeNameGems );
            UIHelper.SetColorToWhiteOrRed( mGARBEZOTextNum, ec);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent( this );
        }

        protected override void OnDestroyed()
        {
            
        }

        private void OnResChanged( int resID, long value, string reason )
        {
            if (resID != GemsResID)
                return;
            
            ShowResInfo();
        }

        //修改昵称
        private void OnBtnChangeNameTrigger( GameObject go, UnityEngine.EventSystems.PointerEventData data )
        {
            //名字为空
            var name = mGARBEZOInputFieldInputName.text;
            if (string.IsNullOrEmpty( name ))
            {
                UIHelper.PopErrCodeTips( ErrCode.ErrCodeInvalidName );
                return;
            }
            //名字不合法
            var lengthLimit = CConstCfg.Instance.ChangeNameLengthLimit;
            var ec = UIHelper.CheckNameValid(name, lengthLimit[0], lengthLimit[1]);
            if (ec != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips( ec );
                return;
            }

            ReqChangeNameAsync( name ).Forget();
        }

        async private UniTaskVoid ReqChangeNameAsync( string name )
        {
            var ec = await G.Player.GetMeta<BasicMeta>().ReqChangeName( name );
            if (ec != ErrCode.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips( ec );
                return;
            }
            
            CloseSelf();
        }

        //关闭
        private void OnBtnCloseTrigger( GameObject go, UnityEngine.EventSystems.PointerEventData data )
        {
            CloseSelf();
        }
    }
}
