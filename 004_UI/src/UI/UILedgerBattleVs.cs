/*
 * Shows a battle report mail as two sides facing each other. Each side has a name, coordinates, an
 * avatar or alliance flag, result badges and a power bar whose loss bar slides down to current
 * power. Show stores the mail and calls RefreshView. RefreshView hides every optional part, then
 * picks a layout from the mail type's UIType: alliance, pirate ship, monster, KvK tower or the
 * default player case. It fills both sides and starts one tween per side, which ReleaseTween
 * stops. It also records right-side name, image, share text id and win flag, which
 * GetChatShareMailInfo packs for sharing.
 */
using alteria;
using DG.Tweening;
using GameCommon;
using GameCommon.Cfg;
using TGS;
using TMPro;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/Mail/UILedgerBattleVs.prefab")]
    public class UILedgerBattleVs : UIWidget
    {
        #region Auto Attributes

        #region Variables

        /// <summary>
        /// Node references filled by OnAutoLoad from fixed child paths under Left/ and Right/; both
        /// sides have the same set of nodes except PirateShip, which exists only under Right.
        /// </summary>
        private GameObject mGoUIPlayerAvatarLeft;
        private GameObject mGoVictoryLeft;
        private GameObject mGoUIPlayerAvatarRight;
        private GameObject mGoVictoryRight;
        private GameObject mGoUIAllianceSymbolUnitLeft;
        private GameObject mGoUIAllianceSymbolUnitRight;
        private GameObject mGoPirateShip;
        private GameObject mGoDrawLeft;
        private GameObject mGoDrawRight;
        private GARBEZOText mTextCoordinateLeft;
        private GARBEZOText mTextNameLeft;
        private Slider mSliderPowerLeft;
        private Slider mSliderPowerLossLeft;
        private GARBEZOText mTextPowerPerLeft;
        private GARBEZOText mTextCoordinateRight;
        private GARBEZOText mTextNameRight;
        private Slider mSliderPowerRight;
        private Slider mSliderPowerLossRight;
        private GARBEZOText mTextPowerPerRight;

        #endregion

        /// <summary>
        /// Read-only access to the nodes found in OnAutoLoad; they are null until OnLoad has run.
        /// </summary>
        public GameObject GoUIPlayerAvatarLeft { get { return mGoUIPlayerAvatarLeft; } }
        public GameObject GoVictoryLeft { get { return mGoVictoryLeft; } }
        public GameObject GoUIPlayerAvatarRight { get { return mGoUIPlayerAvatarRight; } }
        public GameObject GoVictoryRight { get { return mGoVictoryRight; } }
        public GameObject GoUIAllianceSymbolUnitLeft { get { return mGoUIAllianceSymbolUnitLeft; } }
        public GameObject GoUIAllianceSymbolUnitRight { get { return mGoUIAllianceSymbolUnitRight; } }
        public GameObject GoPirateShip { get { return mGoPirateShip; } }
        public GameObject GoDrawLeft { get { return mGoDrawLeft; } }
        public GameObject GoDrawRight { get { return mGoDrawRight; } }
        public GARBEZOText TextCoordinateLeft { get { return mTextCoordinateLeft; } }
        public GARBEZOText TextNameLeft { get { return mTextNameLeft; } }
        public Slider SliderPowerLeft { get { return mSliderPowerLeft; } }
        public Slider SliderPowerLossLeft { get { return mSliderPowerLossLeft; } }
        public GARBEZOText TextPowerPerLeft { get { return mTextPowerPerLeft; } }
        public GARBEZOText TextCoordinateRight { get { return mTextCoordinateRight; } }
        public GARBEZOText TextNameRight { get { return mTextNameRight; } }
        public Slider SliderPowerRight { get { return mSliderPowerRight; } }
        public Slider SliderPowerLossRight { get { return mSliderPowerLossRight; } }
        public GARBEZOText TextPowerPerRight { get { return mTextPowerPerRight; } }

        public UILedgerBattleVs()
        {
        }

        /// <summary>
        /// Wraps an existing GameObject instead of loading the prefab named in the attribute.
        /// </summary>
        public UILedgerBattleVs(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoUIPlayerAvatarLeft = mGo.FindByFullPath("Left/UIPlayerAvatar");
            mGoVictoryLeft = mGo.FindByFullPath("Left/Victory");
            mGoUIPlayerAvatarRight = mGo.FindByFullPath("Right/UIPlayerAvatar");
            mGoVictoryRight = mGo.FindByFullPath("Right/Victory");
            mGoUIAllianceSymbolUnitLeft = mGo.FindByFullPath("Left/UIAllianceSymbolUnit");
            mGoUIAllianceSymbolUnitRight = mGo.FindByFullPath("Right/UIAllianceSymbolUnit");
            mGoPirateShip = mGo.FindByFullPath("Right/PirateShip");
            mGoDrawLeft = mGo.FindByFullPath("Left/Draw");
            mGoDrawRight = mGo.FindByFullPath("Right/Draw");
            mTextCoordinateLeft = mGo.GetComponent<GARBEZOText>("Left/Coordinate");
            mTextNameLeft = mGo.GetComponent<GARBEZOText>("Left/Name");
            mSliderPowerLeft = mGo.GetComponent<Slider>("Left/SliderPower");
            // The loss bar and the percent label are children of the power bar node, so both move
            // with it.
            mSliderPowerLossLeft = mGo.GetComponent<Slider>("Left/SliderPower/SliderPowerLoss");
            mTextPowerPerLeft = mGo.GetComponent<GARBEZOText>("Left/SliderPower/PowerPer");
            mTextCoordinateRight = mGo.GetComponent<GARBEZOText>("Right/Coordinate");
            mTextNameRight = mGo.GetComponent<GARBEZOText>("Right/Name");
            mSliderPowerRight = mGo.GetComponent<Slider>("Right/SliderPower");
            mSliderPowerLossRight = mGo.GetComponent<Slider>("Right/SliderPower/SliderPowerLoss");
            mTextPowerPerRight = mGo.GetComponent<GARBEZOText>("Right/SliderPower/PowerPer");
        }

        protected override void OnLoad()
        {
            // OnAutoLoad has to run first, because the AddSingle calls below take the avatar and
            // symbol GameObjects that it assigns.
            OnAutoLoad();
            mPlayerAvatarLeft = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(this.mGoUIPlayerAvatarLeft);
            mPlayerAvatarRight = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(this.mGoUIPlayerAvatarRight);
            mSymbolUnitLeft = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(this.mGoUIAllianceSymbolUnitLeft);
            mSymbolUnitRight = (UIAllianceSymbolUnit)WidgetContainer.AddSingle<UIAllianceSymbolUnit>(this.mGoUIAllianceSymbolUnitRight);
        }

        /// <summary>
        /// Hides the child avatar and flag widgets along with this one; running slider tweens are
        /// not stopped here, only by ReleaseTween.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            mPlayerAvatarRight.Hide();
            mPlayerAvatarLeft.Hide();

            mSymbolUnitLeft.Hide();
            mSymbolUnitRight.Hide();
        }
        #endregion

        public void Show(MailDataEx mailDataEx)
        {
            // RefreshView reads mMailData, so the mail is stored before the refresh and after the
            // widget is shown.
            Show();
            mMailData = mailDataEx;
            RefreshView();
        }

        /// <summary>
        /// Kill(false) stops each tween without jumping it to its end value, so a loss bar stays
        /// where it was; nulling the field lets RefreshView call this again without killing a tween
        /// twice.
        /// </summary>
        public void ReleaseTween()
        {
            if (mSliderLeftTween != null)
            {
                mSliderLeftTween.Kill(false);
                mSliderLeftTween = null;
            }

            if (mSliderRightTween != null)
            {
                mSliderRightTween.Kill(false);
                mSliderRightTween = null;
            }
        }

        #region View

        /// <summary>
        /// Child widgets created in OnLoad; RefreshView and OnHide use them, so Show must not be
        /// called before OnLoad.
        /// </summary>
        UIPlayerAvatar mPlayerAvatarLeft;
        UIPlayerAvatar mPlayerAvatarRight;
        UIAllianceSymbolUnit mSymbolUnitLeft;
        UIAllianceSymbolUnit mSymbolUnitRight;

        MailDataEx mMailData;
        /// <summary>
        /// Kept so the next RefreshView or ReleaseTween can stop the bar animations.
        /// </summary>
        Tweener mSliderLeftTween, mSliderRightTween;
        /// <summary>
        /// Each loss bar waits 0.5 s, then moves linearly for 0.2 s.
        /// </summary>
        const float SLIDER_TWEEN_DELAY = 0.5f, SLIDER_TWEEN_DURATION = 0.2f;

        /// <summary>
        /// These share fields are not cleared at the start of RefreshView. The default layout
        /// resets the image and player id; other layouts overwrite only what they set, and some
        /// values arrive later through cache callbacks.
        /// </summary>
        string mRightImageDK;  //分享 图片
        long mRightPlayerID;   //分享 右边玩家ID
        string mRightName;  //分享 右边名字
        bool mIsWin;        //分享 胜负
        string mShareContentTid; //分享 说明id

        /// <summary>
        /// 刷新布局
        /// </summary>
        private void RefreshView()
        {
            // Stops the previous mail's tweens first, so they cannot keep writing old values into
            // the bars and percent labels of this one.
            ReleaseTween();
            // Every optional part starts hidden; each layout below turns on only the pieces it
            // uses.
            this.mPlayerAvatarLeft.Hide();
            this.mPlayerAvatarRight.Hide();
            this.mSymbolUnitLeft.Hide();
            this.mSymbolUnitRight.Hide();
            this.mGoPirateShip.SetActive(false);
            this.mGoVictoryLeft.SetActive(false);
            this.mGoVictoryRight.SetActive(false);
            // A missing mail type config, detail info or battle extra info returns here, with all
            // optional parts hidden. Bar values, texts and share fields keep whatever the last
            // refresh left.
            CMailTypeCfg cfg = CMailType.I(mMailData.MailType);
            if (cfg == null)
            {
                return;
            }
            if (mMailData.MailTypeDetailInfo == null)
            {
                return;
            }
            var portData = mMailData.MailTypeDetailInfo.battleExtraInfo;
            if (portData == null)
            {
                return;
            }
            //进度条
            var leftSliderPer = 0.0f;
            // Ratios default to 0, so a side with no battle info or a totalPower of 0 shows empty
            // bars. Example: curPower 300, startPower 800 and totalPower 1000 give 0.3 and 0.8;
            // the loss bar starts at 0.8 and slides to 0.3.
            var leftLossSliderPer = 0.0f;
            var rightSliderPer = 0.0f;
            var rightLossSliderPer = 0.0f;
            var playerBattleInfo = portData.playerBattleInfo;
            if (playerBattleInfo != null && playerBattleInfo.totalPower > 0)
            {
                leftSliderPer = (float)playerBattleInfo.curPower / playerBattleInfo.totalPower;
                leftLossSliderPer = (float)playerBattleInfo.startPower / playerBattleInfo.totalPower;
            }
            //显示进度条
            this.mSliderPowerLeft.gameObject.SetActive(true);
            // Both bars are shown by default; the monster, KvK and default layouts may hide one of
            // them.
            this.mSliderPowerRight.gameObject.SetActive(true);
            var enemyBattleInfo = portData.enemyBattleInfo;
            // Cleared only for UIType 16 and 17, where no victory, defeat or draw badge is shown.
            var isShowResultFlag = true;
            // Feeds the win or fail key that GetChatShareMailInfo puts into the share parameters.
            mIsWin = portData.IsWin;
            switch (cfg.UIType)
            {
                //联盟成员
                case 10:
                {
                    // Alliance against alliance. The left side uses the own alliance's flag, and
                    // its name is shown as "[nick]name", e.g. nick ABC and name Wolves give
                    // "[ABC]Wolves".
                    var unionInfo = portData.playerBattleInfo.unionInfo;
                    this.mSymbolUnitLeft.Show();
                    this.mSymbolUnitLeft.Refresh(unionInfo.unionFlag);
                    this.mTextNameLeft.text = "[" + unionInfo.unionNickName + "]" + unionInfo.unionName;
                    // The displayed Y is the position's z component, passed through
                    // UIHelper.MapInt like x.
                    this.mTextCoordinateLeft.text = string.Format("X:{0} Y:{1}", UIHelper.MapInt(unionInfo.pos.x), UIHelper.MapInt(unionInfo.pos.z));
                    var unionInfoEn = portData.enemyBattleInfo?.unionInfo;
                    // The right flag, name and coordinates are written only when the enemy carries
                    // alliance info.
                    if (unionInfoEn != null)
                    {
                        this.mSymbolUnitRight.Show();
                        this.mSymbolUnitRight.Refresh(unionInfoEn.unionFlag);
                        this.mTextNameRight.text = "[" + unionInfoEn.unionNickName + "]" + unionInfoEn.unionName;
                        this.mTextCoordinateRight.text = string.Format("X:{0} Y:{1}", UIHelper.MapInt(unionInfoEn.pos.x), UIHelper.MapInt(unionInfoEn.pos.z));
                    }
                    if (enemyBattleInfo != null && enemyBattleInfo.totalPower > 0)
                    {
                        rightSliderPer = (float)enemyBattleInfo.curPower / enemyBattleInfo.totalPower;
                        rightLossSliderPer = (float)enemyBattleInfo.startPower / enemyBattleInfo.totalPower;
                    }
                }
                //联盟 集结
                break;
            case 13:
                {
                    // Own alliance against a pirate ship: the left side is built as in UIType 10,
                    // and the right side shows the ship node with no coordinates.
                    var unionInfo = portData.playerBattleInfo.unionInfo;
                    this.mSymbolUnitLeft.Show();
                    this.mSymbolUnitLeft.Refresh(unionInfo.unionFlag);
                    this.mTextNameLeft.text = "[" + unionInfo.unionNickName + "]" + unionInfo.unionName;
                    this.mTextCoordinateLeft.text = string.Format("X:{0} Y:{1}", UIHelper.MapInt(unionInfo.pos.x), UIHelper.MapInt(unionInfo.pos.z));
                    //海盗船
                    this.mGoPirateShip.SetActive(true);
                    this.mTextCoordinateRight.text = string.Empty;
                    var target = mMailData.MailTypeDetailInfo.targetInfo;
                    if (target != null)
                    {
                        // The right name comes from the target's unit type and type id rather than
                        // from enemy battle info.
                        var name = UIHelper.GetUnitName(target.unitType, target.typeID);
                        this.mTextNameRight.text = name;
                    }
                    if (enemyBattleInfo != null && enemyBattleInfo.totalPower > 0)
                    {
                        rightSliderPer = (float)enemyBattleInfo.curPower / enemyBattleInfo.totalPower;
                        rightLossSliderPer = (float)enemyBattleInfo.startPower / enemyBattleInfo.totalPower;
                    }
                }
                //联盟怪物
                break;
            case 2:
                // Own player on the left. The name and avatar are passed to the cache helper, and
                // the callback fills the avatar and city coordinates from the player's basic info.
                UIHelper.ShowPlayerBasicCacheInfo(playerBattleInfo.playerID, mTextNameLeft, mPlayerAvatarLeft, onGetCacheCallback: p =>
                {
                    mPlayerAvatarLeft.Show(p.BasicInfo);
                    this.mTextCoordinateLeft.text = p.ShowCityPos;
                });
                var target3 = mMailData.MailTypeDetailInfo.targetInfo;
                // Monster target. When its config is found, the config's name and head image fill
                // the right side and the share fields.
                var monsterCfg = UIHelper.GetUnitCfg(target3.unitType, target3.typeID);
                if (monsterCfg != null)
                {
                    this.mTextNameRight.text = monsterCfg.Name;
                    mPlayerAvatarRight.Show(new UIPlayerAvatar.CustomData(monsterCfg.DKHead, 0));
                    mRightName = monsterCfg.Name;
                    mRightImageDK = monsterCfg.DKHead;
                }
                mShareContentTid = "Text_Log_Share_Tips_02";
                // A missing target position shows as X and Y taken from 0.
                this.mTextCoordinateRight.text = string.Format("X:{0} Y:{1}", UIHelper.MapInt(target3.targetPos?.x ?? 0), UIHelper.MapInt(target3.targetPos?.z ?? 0));
                //怪物攻城类型，boss为-1 不显示负重，其余显示
                var bossInfo = portData.bossExtraInfo;
                // A bossTotalPower of -1 hides the right bar. Ratios are computed only when the
                // total is positive, e.g. current 50, start 200 and total 400 give 0.125 and 0.5.
                var isKillBoss = bossInfo.bossTotalPower == -1;
                this.mSliderPowerRight.gameObject.SetActive(!isKillBoss);
                if (bossInfo.bossTotalPower > 0)
                {
                    rightSliderPer = (float)bossInfo.bossCurPower / bossInfo.bossTotalPower;
                    rightLossSliderPer = (float)bossInfo.bossStartPower / bossInfo.bossTotalPower;
                }
                break;
            case 16:
            case 17:
                //kvk塔有结果，胜利一方会在其中
                //kvk奇观是没有胜负结果的
                //kvk自爆船是没有胜负结果的
                isShowResultFlag = false;
                var towerAttackInfo = portData.kvkTowerInfo;
                // A unitType of 0 or less falls back to the KvK tower type before the config
                // lookup.
                var unitType = towerAttackInfo.unitType > 0 ? towerAttackInfo.unitType : (int)EUnitType.KvkTower;
                var keyTowerCfg = UIHelper.GetUnitCfg(unitType, towerAttackInfo.typeID);
                // With own battle info, the player is on the left and the tower on the right with
                // the right bar hidden. Otherwise the enemy player is on the right and the tower
                // on the left with the left bar hidden.
                if (portData.playerBattleInfo != null)
                {
                    UIHelper.ShowPlayerBasicCacheInfo(playerBattleInfo.playerID, mTextNameLeft, mPlayerAvatarLeft, onGetCacheCallback: p =>
                    {
                        mPlayerAvatarLeft.Show(p.BasicInfo);
                        this.mTextCoordinateLeft.text = p.ShowCityPos;
                    });
                    if (keyTowerCfg != null)
                    {
                        //kvk自爆船
                        var name2 = towerAttackInfo.isBombTroop ? LocalizationMgr.Format("Text_Union_Skill_Ship_Name", towerAttackInfo.playerName) : keyTowerCfg.Name;
                        this.mTextNameRight.text = name2;
                        mPlayerAvatarRight.Show(new UIPlayerAvatar.CustomData(keyTowerCfg.DKHead, 0));
                        mRightName = name2;
                        mRightImageDK = keyTowerCfg.DKHead;
                    }
                    this.mSliderPowerRight.gameObject.SetActive(false);
                    this.mTextCoordinateRight.text = string.Empty;
                    // Recomputes the left ratios from the same numbers used before the switch.
                    if (portData.playerBattleInfo.totalPower > 0)
                    {
                        leftSliderPer = (float)portData.playerBattleInfo.curPower / portData.playerBattleInfo.totalPower;
                        leftLossSliderPer = (float)portData.playerBattleInfo.startPower / portData.playerBattleInfo.totalPower;
                    }
                }
                else
                {
                    // The enemy player's cache callback also records the share name and player id
                    // once the info is available.
                    UIHelper.ShowPlayerBasicCacheInfo(enemyBattleInfo.playerID, mTextNameRight, mPlayerAvatarRight, onGetCacheCallback: p =>
                    {
                        mPlayerAvatarRight.Show(p.BasicInfo);
                        this.mTextCoordinateRight.text = p.ShowCityPos;
                        mRightName = p.ShowRankName;
                        mRightPlayerID = p.playerID;
                    });
                    if (keyTowerCfg != null)
                    {
                        //kvk自爆船
                        var name2 = towerAttackInfo.isBombTroop ? LocalizationMgr.Format("Text_Union_Skill_Ship_Name", towerAttackInfo.playerName) : keyTowerCfg.Name;
                        this.mTextNameLeft.text = name2;
                        mPlayerAvatarLeft.Show(new UIPlayerAvatar.CustomData(keyTowerCfg.DKHead, 0));
                    }
                    this.mSliderPowerLeft.gameObject.SetActive(false);
                    this.mTextCoordinateLeft.text = string.Empty;
                    if (portData.enemyBattleInfo.totalPower > 0)
                    {
                        rightSliderPer = (float)portData.enemyBattleInfo.curPower / portData.enemyBattleInfo.totalPower;
                        rightLossSliderPer = (float)portData.enemyBattleInfo.startPower / portData.enemyBattleInfo.totalPower;
                    }
                }
                break;
            default:
                //玩家个人被攻
                //右侧怪物 或 玩家
                if (portData.playerBattleInfo.playerID == 0)
                {
                    //磷矿研究野怪 左侧怪物 右侧玩家
                    var target = mMailData.MailTypeDetailInfo.targetInfo;
                    if (target.unitType == (int)EUnitType.MineMonster)
                    {
                        this.mTextNameLeft.text = UIHelper.GetExpdMonsterName(playerBattleInfo.name, false);
                        // Mine monsters use one fixed avatar image key instead of a per-unit
                        // config.
                        this.mPlayerAvatarLeft.Show(new UIPlayerAvatar.CustomData("DK_img_research_monsteravatar"));
                        this.mTextCoordinateLeft.text = string.Format("X:{0} Y:{1}", UIHelper.MapInt(target.targetPos?.x ?? 0), UIHelper.MapInt(target.targetPos?.z ?? 0));
                    }
                }
                else
                {
                    UIHelper.ShowPlayerBasicCacheInfo(playerBattleInfo.playerID, mTextNameLeft, mPlayerAvatarLeft, onGetCacheCallback: p =>
                    {
                        mPlayerAvatarLeft.Show(p.BasicInfo);
                        this.mTextCoordinateLeft.text = p.ShowCityPos;
                    });
                }
                // Right-side share id and image are reset here, so a report with no enemy shares
                // empty values for them.
                mRightPlayerID = 0;
                mRightImageDK = "";
                //右侧
                if (enemyBattleInfo?.playerID == 0)
                {
                    var target = mMailData.MailTypeDetailInfo.targetInfo;
                    if (target.unitType == (int)EUnitType.MineMonster)
                    {
                        this.mTextNameRight.text = UIHelper.GetExpdMonsterName(enemyBattleInfo.name, false);
                        this.mPlayerAvatarRight.Show(new UIPlayerAvatar.CustomData("DK_img_research_monsteravatar"));
                        mRightName = enemyBattleInfo.name;
                        mRightImageDK = "DK_img_research_monsteravatar";

                        // Each right-side kind picks its own share text id: 05 for mine monster,
                        // 02 for other monsters, 01 for players.
                        mShareContentTid = "Text_Log_Share_Tips_05";
                    }
                    else
                    {
                        //怪物
                        IUnitConfigBase unitCfg = UIHelper.GetUnitCfg(target.unitType, target.typeID);
                        // If the unit config is missing, the right name and avatar stay unset, but
                        // the share text id is still set.
                        if (unitCfg != null)
                        {
                            this.mTextNameRight.text = unitCfg.Name;
                            mPlayerAvatarRight.Show(new UIPlayerAvatar.CustomData(unitCfg.DKHead, 0));
                            mRightName = unitCfg.Name;
                            mRightImageDK = unitCfg.DKHead;
                        }

                        mShareContentTid = "Text_Log_Share_Tips_02";
                    }
                    this.mTextCoordinateRight.text = string.Format("X:{0} Y:{1}", UIHelper.MapInt(target.targetPos?.x ?? 0), UIHelper.MapInt(target.targetPos?.z ?? 0));
                    this.mSliderPowerRight.gameObject.SetActive(true);
                    if (enemyBattleInfo.totalPower > 0)
                    {
                        rightSliderPer = (float)enemyBattleInfo.curPower / enemyBattleInfo.totalPower;
                        rightLossSliderPer = (float)enemyBattleInfo.startPower / enemyBattleInfo.totalPower;
                    }
                }
                else if (enemyBattleInfo != null)
                {
                    mShareContentTid = "Text_Log_Share_Tips_01";
                    //EnemyBattleInfo对应玩家
                    if (enemyBattleInfo.totalPower > 0)
                    {
                        rightSliderPer = (float)enemyBattleInfo.curPower / enemyBattleInfo.totalPower;
                        rightLossSliderPer = (float)enemyBattleInfo.startPower / enemyBattleInfo.totalPower;
                    }
                    UIHelper.ShowPlayerBasicCacheInfo(portData.enemyBattleInfo.playerID, mTextNameRight, mPlayerAvatarRight, onGetCacheCallback: p =>
                    {
                        mPlayerAvatarRight.Show(p.BasicInfo);
                        this.mTextCoordinateRight.text = p.ShowCityPos;
                        mRightName = p.ShowRankName;
                        mRightPlayerID = p.playerID;
                    });
                }
                break;
            }
            // Draw badges start hidden; only the Draw case below can turn one on.
            this.mGoDrawLeft.SetActive(false);
            this.mGoDrawRight.SetActive(false);
            if (isShowResultFlag)
            {
                // Win lights the left victory badge and Lose the right one. Draw lights neither,
                // and for UIType 1 and 10 it shows the left draw badge when not attacker or the
                // right one when attacker.
                switch (portData.battleResult)
                {
                case BattleResult.Win:
                    this.mGoVictoryLeft.SetActive(true);
                    this.mGoVictoryRight.SetActive(false);
                    break;
                case BattleResult.Lose:
                    this.mGoVictoryLeft.SetActive(false);
                    this.mGoVictoryRight.SetActive(true);
                    break;
                case BattleResult.Draw:
                    this.mGoVictoryLeft.SetActive(false);
                    this.mGoVictoryRight.SetActive(false);
                    switch (cfg.UIType)
                    {
                    case 1:
                    case 10:
                        this.mGoDrawLeft.SetActive(!portData.isAttacker);
                        this.mGoDrawRight.SetActive(portData.isAttacker);
                        break;
                    }
                    break;
                }
            }

            //设置滑动条进度
            //左边防御方
            mSliderPowerLeft.value = leftSliderPer;
            // The label reads the loss bar back after it is assigned. Values above 0.01 show as a
            // truncated whole percent, e.g. 0.756 gives "75%"; smaller ones keep one decimal, e.g.
            // 0.005 gives "0.5%".
            mSliderPowerLossLeft.value = leftLossSliderPer;
            var lossValL = mSliderPowerLossLeft.value > 0.01f ? $"{(int)(mSliderPowerLossLeft.value * 100)}" : $"{mSliderPowerLossLeft.value * 100:F1}";
            mTextPowerPerLeft.text = lossValL + "%";

            // After the delay, the loss bar moves from its start ratio to the current-power ratio.
            // OnUpdate rewrites the label each step, so it counts down, e.g. from 80% to 30%.
            mSliderLeftTween = mSliderPowerLossLeft.DOValue(mSliderPowerLeft.value,
                    duration: SLIDER_TWEEN_DURATION)
                .SetDelay(SLIDER_TWEEN_DELAY)
                .SetEase(Ease.Linear)
                .OnUpdate(() =>
                {
                    var per = mSliderPowerLossLeft.value > 0.01f ? $"{(int)(mSliderPowerLossLeft.value * 100)}" : $"{mSliderPowerLossLeft.value * 100:F1}";
                    mTextPowerPerLeft.text = per + "%";
                });


            // The right side repeats the left-side steps with the enemy or monster ratios.
            mSliderPowerRight.value = rightSliderPer;
            mSliderPowerLossRight.value = rightLossSliderPer;
            var lossValR = mSliderPowerLossRight.value > 0.01f ? $"{(int)(mSliderPowerLossRight.value * 100)}" : $"{mSliderPowerLossRight.value * 100:F1}";
            mTextPowerPerRight.text = lossValR + "%";

            //slider增加动画
            mSliderRightTween = mSliderPowerLossRight.DOValue(mSliderPowerRight.value,
                    duration: SLIDER_TWEEN_DURATION)
                .SetDelay(SLIDER_TWEEN_DELAY)
                .SetEase(Ease.Linear)
                .OnUpdate(() =>
                {
                    var per = mSliderPowerLossRight.value > 0.01f ? $"{(int)(mSliderPowerLossRight.value * 100)}" : $"{mSliderPowerLossRight.value * 100:F1}";
                    mTextPowerPerRight.text = per + "%";
                });
        }

        /// <summary>
        /// 获取分享数据
        /// </summary>
        /// <returns></returns>
        public ChatShareMailInfo GetChatShareMailInfo()
        {
            // Built from the fields the last RefreshView and its cache callbacks left. The
            // parameters are the right-side name, then the win or fail text key chosen by mIsWin.
            var shareData = new ChatShareMailInfo()
            {
                imageDK = mRightImageDK,//分享右边图片
                contentTid = mShareContentTid,
                contentParams =
                {
                    mRightName,
                    mIsWin ? "Text_Log_Share_Win" : "Text_Log_Share_Fail",
                },
            };

            return shareData;
        }
        #endregion
    }
}
