namespace GameCommon
{
    namespace Const
    {
        /// <summary>
        /// Member action ids. DISMISS and Impeach carry the same comment but are separate values.
        /// </summary>
        public enum AllianceMemberOptType
        {
            MEMBER_INFO = 1,        //玩家信息
            SEND_MESSAGE = 2,       //私聊
            Down = 3,				//降职
            UP = 4,				    //升职
            DISMISS = 5,			//弹劾
            TRANSFER = 6,			//转会
            KICK = 7,				//踢出
            Impeach = 8,			//弹劾
            Visit = 9,              //访问
            SendLike = 10,          // named by UIAllianceOptTips; the code gives no value
        }

        /// <summary>
        /// ClassCnt shares the value 5 with Class5, so it works as a count and not as a distinct
        /// class.
        /// </summary>
        public enum AllianceClassEnum
        {
            Class1 = 1,
            Class2 = 2,
            Class3 = 3,
            Class4 = 4,
            Class5 = 5,
            ClassCnt = 5
        }

        /// <summary>
        /// Rank permission ids, as a rank's config lists them in CUnionClass.Permission.
        /// </summary>
        public enum AlliancePermissionEnum
        {
            Chat = 1,               //聊天
            UpdateJoinApply = 2,    //修改入会请求
            QuitUnion = 3,          //退出联盟
            SetMapFlag = 4,         //地图标记
            UpdateJoinCond = 5,     //入会条件
            Invite = 6,             //邀请新成员
            Kick = 7,               //踢人
            SetClass = 8,           //阶层管理
            CheckOnline = 9,        //查看在线
            UpdateDesc = 10,        //修改简介
            UpdateManifesto = 11,   //修改宣言
            UpdateFlag = 12,        //修改会旗
            UpdateNickname = 13,    //修改外号
            UpdateName = 14,        //修改联盟名称
            UpdateLang = 15,        //修改语言类型
            UpdateGov = 16,         //修改联盟类型
            LeaderTrans = 17,       //转让盟主
            Dissolution = 18,       //解散联盟
            MapMark = 19,           //世界地图标记
            UpdateLimitLv = 20,     //修改玩家等级限制
            Recruit = 21,           //修改招募频道
            
            //以下权限重新规划
            UnionAuthorityUnionWarKick = 22,            //联盟战驱逐权限
            UnionAuthorityAbandonWonder = 23,           //放弃奇迹权限
            UnionAuthorityWonderRegister = 24,          //奇迹齿轮登记权限
            UnionAuthorityTechSuggest = 25,             //科技建议权限
            UnionAuthorityTechResearch = 26,            //科技研究权限
            UnionAuthorityGarrisonHandOver = 27,        //驻防资产权限
            UnionAuthorityBuildingManage = 28,          //建筑管理权限
            UnionAuthoritySelectDonateMaterial = 29,    //选择捐赠材料权限
            UnionAuthorityBuildShip = 30,               //建造船只权限
            UnionAuthorityUpgradeShip = 31,             //升级舰船权限
            UnionAuthorityRecruitSailor = 32,           //招募水手权限
            UnionAuthorityActivityManage = 33,          //活动管理权限
            UnionAuthorityMail = 34,                    //联盟邮件权限
            
            /// <summary>
            /// Count is 35, one past the last id, and includes no 0 entry.
            /// </summary>
            Count                                       //总数量
        }

    }
}
