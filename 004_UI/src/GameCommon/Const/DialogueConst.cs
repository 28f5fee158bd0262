/*
 * Works out where a dialogue goes after the player picks an option: it reads the CDialogue config
 * row and returns the next dialogue id together with a reward id.
 */
using GameCommon.Cfg;

namespace GameCommon.Const
{
    public class DialogueConst
    {
        /// <summary>
        /// 无效选项
        /// </summary>
        public const int INVALID_CHOICE_OPTION = -1;
        /// <summary>
        /// 选项1
        /// </summary>
        public const int CHOICE_OPTION_1 = 1;
        /// <summary>
        /// 选项2
        /// </summary>
        public const int CHOICE_OPTION_2 = 2;
        //单个选项结束后跳转下一步
        public const int CHOICE_HANDLE_TYPE_NEXT = 1;
        //单个选项结束后发放奖励
        public const int CHOICE_HANDLE_TYPE_REWARD = 2;
        
        /// <summary>
        /// Returns (0, 0) when no config row exists for dialogueCfgID. Options 1 and 2 each carry a
        /// handle type and a value. With OptionsNextType1 = 1 and OptionsValue1 = 42, choosing
        /// option 1 gives (42, 0); with OptionsNextType1 = 2 it gives (NextID, 42).
        /// </summary>
        public static (int nextCfgID,int rewardID) ResolveNextStep(int dialogueCfgID, int choiceOption)
        {
            var dialogueCfg = CDialogue.I(dialogueCfgID);
            if (dialogueCfg == null)
            {
                return (0,0);
            }
            
            int nextType, optionValue;
            switch (choiceOption){
                case CHOICE_OPTION_1:
                    nextType = dialogueCfg.OptionsNextType1;
                    optionValue = dialogueCfg.OptionsValue1;
                    break;
                case CHOICE_OPTION_2:
                    nextType = dialogueCfg.OptionsNextType2;
                    optionValue = dialogueCfg.OptionsValue2;
                    break;
                // Any other option, INVALID_CHOICE_OPTION (-1) included, follows the row's default
                // NextID and DialogueReward.
                default:
                    return (dialogueCfg.NextID,dialogueCfg.DialogueReward);
            }
            
            switch (nextType)
            {
                case CHOICE_HANDLE_TYPE_NEXT:
                    return (optionValue,0);
                case CHOICE_HANDLE_TYPE_REWARD:
                    return (dialogueCfg.NextID,optionValue);
                // An unknown handle type keeps the default next id and grants no reward.
                default:
                    return (dialogueCfg.NextID,0);
            }
        }
    }
}
