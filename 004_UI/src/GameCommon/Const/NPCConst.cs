namespace GameCommon.Const
{
    public class NPCConst
    {
        /// <summary> 小偷NPC ID </summary>
        public const int NPC_THIEF_ID = 1000000;
        
        /// <summary> 小偷对话  - 开始交谈</summary>
        public const int NPC_THIEF_DIALOGUE_TYPE_START = 1;
        /// <summary> 小偷对话  - 盗窃成功</summary>
        public const int NPC_THIEF_DIALOGUE_TYPE_SUCCESS = 2;
        /// <summary> 小偷对话  - 一轮单人盗窃失败</summary>
        public const int NPC_THIEF_DIALOGUE_TYPE_SINGLE_FAIL = 3;
        /// <summary> 小偷对话  - 盗窃失败 </summary>
        public const int NPC_THIEF_DIALOGUE_TYPE_FAIL = 4;
        /// <summary> 小偷对话  - 战胜引导结束 </summary>
        public const int NPC_THIEF_DIALOGUE_TYPE_SUCCESS_GUIDE = 5;
        /// <summary>  小偷对话起始ID</summary>
        public const int NPC_THIEF_DIALOGUE_START_ID = 101;
        
        /// <summary>  小偷结果--偷钱成功</summary>
        public const int NPC_THIEF_FRISK_TYPE_SUCCESS = 2;
        /// <summary>  小偷结果--一轮单人失败</summary>
        public const int NPC_THIEF_FRISK_TYPE_SINGLE_FAIL = 3;
        /// <summary>  小偷结果--盗窃失败 </summary>
        public const int NPC_THIEF_FRISK_TYPE_FAIL = 4;
        
        /// <summary> 小偷动画 </summary>
        public const string NPC_THIEF_ANIM_TAKE = "Thief@Take";
        /// <summary>
        /// Animation state names in the form character@clip; they must match the animator state
        /// names exactly.
        /// </summary>
        public const string NPC_THIEF_ANIM_MINCING = "Thief@Mincing";
        public const string NPC_THIEF_ANIM_QIBU = "Thief@Qibu";
        public const string NPC_THIEF_ANIM_PAO = "Thief@Pao";
        public const string NPC_THIEF_ANIM_FRISK = "Thief@Frisk";
        
        /// <summary> 小偷技能 互惠公约 </summary>
        public const string NPC_THIEF_SKILL_RECIPROCAL_TREATY = "BunnyDance";
    }
}
