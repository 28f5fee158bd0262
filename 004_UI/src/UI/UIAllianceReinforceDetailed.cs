/*
 * Shows the assistance list for the city unit in Data.cityUnitID. It works as a
 * request-then-redraw loop: each time the window is shown, and on some change events, ReqData
 * sends a request. The matching PullRallyPlayerAssistanceListAck stores the owner id, union id and
 * rally info, and RefreshRallyInfo then redraws the member list, the counts, the buttons and the
 * red tip from that stored state. The button handlers read the same stored state to open the join,
 * invite and edit windows or to recall a member's troop after a confirmation.
 */
namespace UI
{
  using System.Linq;
  using UnityEngine;
  using UnityEngine.EventSystems;

  using alteria;
  using GARBEZO;
  using Logic;
  using GameEvent;

  [GameCommon.Identifier(-552927456)]
  [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceReinforceDetailed.prefab", "Window", UILabel.PopWindow)]
  public class UIAllianceReinforceDetailed : UIBase<UIAllianceReinforceDetailedData>
  {
    protected GameObject mGoUIRallyTroopCommmonUnit;
    protected GameObject mGoRedTip;
    protected GameObject mBtnBtnClose;
    protected GameObject mBtnUIBtnJoin;
    protected GameObject mBtnUIBtnInvite;
    protected GameObject mBtnBtnEditDefense;

    /// <summary>
    /// Shared troop-list widget built in OnLoad; its quit, rule and per-row refresh callbacks route
    /// back into this window.
    /// </summary>
    private UIRallyTroopCommonUnit mRallyTroopUnit;
    /// <summary>
    /// Set only from an acknowledgement; compared with G.PlayerID to pick the owner-side or
    /// member-side behaviour in the visibility and quit logic.
    /// </summary>
    private long mPlayerID;
    private long mUnionID;
    /// <summary>
    /// Stays null until the first matching ack arrives, which is why the click handlers return
    /// early when it is null.
    /// </summary>
    private SpecialUnionWarRallyInfo mRallyInfo;

    private void OnAutoLoad()
    {
      mGoUIRallyTroopCommmonUnit = GameObject.FindByFullPath("Root/Animation/UIRallyTroopCommmonUnit");
      mGoRedTip = GameObject.FindByFullPath("Root/Animation/UIRallyTroopCommmonUnit/Top/BtnEditDefense/RedTip");
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/Down/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BtnRoot/UIBtnJoin", OnBtnUIBtnJoinTrigger, out mBtnUIBtnJoin);
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/BtnRoot/UIBtnInvite", OnBtnUIBtnInviteTrigger, out mBtnUIBtnInvite);
      UIHelper.AddListener(GARBEZO.EventTriggerType.Click, GameObject, "Root/Animation/UIRallyTroopCommmonUnit/Top/BtnEditDefense", OnBtnBtnEditDefenseTrigger, out mBtnBtnEditDefense);
    }

    protected override void OnLoad()
    {
      OnAutoLoad();

      mRallyTroopUnit = new UIRallyTroopCommonUnit(mGoUIRallyTroopCommmonUnit)
      {
        onClickQuitEvent = OnClickQuitBtn,
        onClickRuleEvent = OnBtnBtnRuleTrigger,
        onRefreshMemberUnit = OnRefreshMemberUnit,
      };
      RedPointComponentHelper.AddRedPoint(mBtnBtnEditDefense, Red.RedPointType.CityTroopEdit, Red.RedPointMode.Point, true);
    }

    protected override void OnShown()
    {
      base.OnShown();
      // The request is sent on every show, and nothing is drawn until the ack event fires.
      ReqData();
    }

    void ReqData()
    {
      G.Player.GetMeta<UnionMeta>().ReqPullPlayerAssistanceListInfo(Data.cityUnitID);
    }
    
    /// <summary>
    /// Shows the quit button on the rows this viewer may act on, matching the branches in
    /// OnClickQuitBtn. When mPlayerID equals G.PlayerID, every row except the one whose playerID
    /// equals G.PlayerID gets it; otherwise only that one row does.
    /// </summary>
    void OnRefreshMemberUnit(UIRallyDetailedInfoUnit unit, UnionWarRallyMember data)
    {
      unit.SetSetUpVisible(false);
      var islead = mPlayerID == G.PlayerID;
      var isSelf = data.playerID == G.PlayerID;

      unit.SetQuitBtnVisible((islead && !isSelf) || (!islead && isSelf));
    }

    void RefreshRallyInfo()
    {
      // With no rally info the list is cleared and all three action buttons are hidden, so no
      // button can act on a missing target.
      if (mRallyInfo == null)
      {
        mRallyTroopUnit.RefreshMember(null, null, UnionMeta.RallyInvitePlayerType.Assist);
        mBtnUIBtnInvite.SetActive(false);
        mBtnUIBtnJoin.SetActive(false);
        mBtnBtnEditDefense.SetActive(false);
        return;
      }

      
      var memberDatas = mRallyInfo.members.Values.ToList();
      // The comparer is given leaderPlayerID, so the display order can depend on which member
      // leads.
      memberDatas.Sort(new UnionWarRallyMemberComparer(mRallyInfo.leaderPlayerID));

      mRallyTroopUnit.RefreshMember(memberDatas, mRallyInfo.target, UnionMeta.RallyInvitePlayerType.Assist);
      mRallyTroopUnit.RefreshRallyTime(null, "Text_union_status_help");
      RefreshRallyTeamInfo();
      RefreshBtnVisible();
      mRallyTroopUnit.RefreshTargetInfo(mRallyInfo.target);
      // Only the owner (mPlayerID equal to G.PlayerID) can edit defense; the red tip below is
      // refreshed after the button's state is set.
      mBtnBtnEditDefense.SetActive(mPlayerID == G.PlayerID);
      RefreshTipsShow();
    }



    void RefreshRallyTeamInfo()
    {
      var teamMaxNum = mRallyInfo.memberCapacity;
      var maxTroop = mRallyInfo.rallyCapacity;

      mRallyTroopUnit.RefreshSoldierNum(mRallyInfo.TotalSoldierCount, maxTroop);
      mRallyTroopUnit.RefreshPlayerNum(mRallyInfo.members.Count, teamMaxNum);
      mRallyTroopUnit.RefreshPowerNum(mRallyInfo.RallyTotalPower);

      var curId = G.PlayerID;
      var isSelfLeader = mPlayerID == curId;
      var isLeader = mRallyInfo.leaderPlayerID == curId;

      // The minor-hurt count is flagged for display when G.PlayerID matches either the owner or
      // the rally leader.
      mRallyTroopUnit.RefreshMinorHurtSoldierNum((isSelfLeader || isLeader), mRallyInfo.TotalMinorHurtSoldierCount);
    }

    void RefreshBtnVisible()
    {
      bool isSelfLeader = mPlayerID == G.PlayerID;
      bool isCrossServer = G.Player.GetMeta<SceneMeta>().IsCrossing;
      // Owner side: invite is shown unless crossing, and join is always hidden.
      if (isSelfLeader)
      {
        mBtnUIBtnInvite.SetActive(!isCrossServer);
        mBtnUIBtnJoin.SetActive(false);
        return;
      }

      var joined = mRallyInfo.members.ContainsKey(G.PlayerID);
      // The mUnionID > 0 guard stops two zero ids from counting as the same union; for example,
      // with mUnionID 0 and a UnionMeta.UnionID of 0, join stays hidden.
      var isCurUnion = mUnionID == G.Player.GetMeta<UnionMeta>().UnionID && mUnionID > 0;
      mBtnUIBtnInvite.SetActive(joined && !isCrossServer);

      mBtnUIBtnJoin.SetActive(!joined && isCurUnion);
    }

    void OnPullRallyPlayerAssistanceListAck(PullRallyPlayerAssistanceListAck ack)
    {
      // Acks for other city units are ignored, so a reply meant for another window cannot
      // overwrite this one's state.
      if (Data.cityUnitID != ack.cityUnitID) return;
      mPlayerID = ack.playerID;
      mUnionID = ack.unionID;
      mRallyInfo = ack.info;
      RefreshRallyInfo();
    }

    void OnRallyAssistanceListChanged(long playerID)
    {
      // Only changes to the list owned by mPlayerID trigger a new request.
      if (playerID != mPlayerID) return;
      ReqData();
    }

    void RefreshTipsShow()
    {
      mGoRedTip.SetActive(Red.RedPointManager.Instance.GetRedCount(Red.RedPointType.CityTroopEdit) > 0);
    }

    void OnRefreshRedPoint(Red.RedPointType redPointType)
    {
      switch (redPointType)
      {
        case Red.RedPointType.CityTroopEdit:
          RefreshTipsShow();
          break;
      }
    }

    void OnModifyTroopTemplate(TroopTemplateData obj)
    {
      // Troop template changes only matter when this window shows G.CityID, so only then is the
      // list re-requested.
      if (Data.cityUnitID == G.CityID)
      {
        ReqData();
      }
    }

    void OnRemoveTroopTemplate(int obj)
    {
      if (Data.cityUnitID == G.CityID)
      {
        ReqData();
      }
    }

    protected override void RegisterEvent()
    {
      base.RegisterEvent();
      EventMgr.I.RegisterEvent<PullRallyPlayerAssistanceListAck>(TEventType.OnPullRallyPlayerAssistanceListAck, OnPullRallyPlayerAssistanceListAck, this);
      EventMgr.I.RegisterEvent<long>(TEventType.OnRallyAssistanceListChanged, OnRallyAssistanceListChanged, this);
      EventMgr.I.RegisterEvent<Red.RedPointType>(TEventType.RefreshRedPoint, OnRefreshRedPoint, this);
      EventMgr.I.RegisterEvent<TroopTemplateData>(TEventType.OnModifyTroopTemplate, OnModifyTroopTemplate, this);
      EventMgr.I.RegisterEvent<int>(TEventType.OnRemoveTroopTemplate, OnRemoveTroopTemplate, this);
    }

    protected override void UnregisterEvent()
    {
      base.UnregisterEvent();
      // Removes all five handlers registered above in one call.
      EventMgr.I.UnregisterEvent(this);
    }

    void OnBtnBtnRuleTrigger()
    {
      UIHelper.ShowRuleTips(7003);
    }


    private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
    {
      CloseSelf();
    }

    private void OnBtnUIBtnJoinTrigger(GameObject go, PointerEventData data)
    {
      if (mRallyInfo == null)
        return;
      // A failed troop-queue check stops the join before any window opens.
      if (!Map.TroopUnitHelper.CheckTroopQueue(true))
      {
        return;
      }

      WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData()
      {
        createData = new UITroopCreateDataMapUnit(mRallyInfo.target)
        {
          IsAttacker = Data.isAttacker,
        }
      });
    }

    private void OnBtnUIBtnInviteTrigger(GameObject arg0, PointerEventData arg1)
    {
      // The union check runs before the null check, so the tip appears even when no rally data has
      // arrived yet.
      if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
      {
        UIHelper.PopTips("Text_union_not_joined_union");
        return;
      }
      
      if (mRallyInfo == null)
        return;

      var showData = new UIAllianceRallyInvitePopData();
      // Member ids are passed only when there are any; otherwise memberPlayerIDs keeps whatever
      // default UIAllianceRallyInvitePopData gives it.
      if (mRallyInfo.members != null && mRallyInfo.members.Count > 0)
      {
        showData.memberPlayerIDs = mRallyInfo.members.Values.Select((m) => { return m.playerID; }).ToList();
      }

      showData.rallyInviteType = UnionMeta.RallyInvitePlayerType.Assist;
      showData.id = mRallyInfo.target.unitID;
      // The lambda reads the mRallyInfo field when it runs, not when it is created, so an ack that
      // arrives in between changes the target that is used.
      showData.confirmAction = (playerID) =>
      {
        G.Player.GetMeta<UnionMeta>().ReqRallyInviteFromSpecialRally(mRallyInfo.target,
            playerID);
      };
      WndMgr.Show<UIAllianceRallyInvitePop>(showData);
    }

    private void OnClickQuitBtn(UIRallyDetailedInfoUnit unit, GameObject obj)
    {
      if (mRallyInfo == null)
        return;

      // The owner can recall any troop except their own, and the request passes mPlayerID. Anyone
      // else can recall only their own troop, passing their own playerID. Rows that fit neither
      // case do nothing.
      if (unit.MemberData != null)
      {
        var curId = G.PlayerID;
        var isSelfLeader = mPlayerID == curId;
        var isSelf = unit.MemberData.playerID == curId;
        if (isSelfLeader)
        {
          if (isSelf)
            return;

          var target = mRallyInfo.target;
          // Prefers the mailbox passed in Data and falls back to the target's own mailbox.
          var mailbox = Data.mailbox ?? target.mailbox;
          UIHelper.ShowMsgBoxOptions(null, "Text_Rally_Repatriate_Pop", () =>
          {
            G.Player.GetMeta<UnionMeta>().ReqRecallTroopFromSpecialRally(mailbox, target.unitID, target.unitType, unit.MemberData.troopID, mUnionID, mPlayerID, false);
          });
          return;
        }

        if (isSelf)
        {
          var target = mRallyInfo.target;
          var mailbox = Data.mailbox ?? target.mailbox;
          UIHelper.ShowMsgBoxOptions(null, "Text_Rally_Assistance_Quit_Pop", () =>
          {
            G.Player.GetMeta<UnionMeta>().ReqRecallTroopFromSpecialRally(mailbox, target.unitID, target.unitType, unit.MemberData.troopID, mUnionID, unit.MemberData.playerID, false);
          });
        }
      }
    }

    private void OnBtnBtnEditDefenseTrigger(GameObject arg0, PointerEventData arg1)
    {
      WndMgr.Show<UIMapCreateTroop>(new UIMapCreateTroopData()
      {
        createData = new UITroopCreateData()
        {
          FillHeroType = UITroopCreateDataBase.HeroNumType.Num,
        },
        editorTemplateId = -1
      });
    }
  }
}
