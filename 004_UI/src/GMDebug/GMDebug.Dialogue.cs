/*
 * Two content debug commands: one fills a daily news entry from JSON after checking that the news
 * ID exists, and one opens the NPC dialogue window at a given dialogue config.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.GM;
using Logic;
using Newtonsoft.Json;
using GARBEZO;
using UI;

namespace GMDebug
{
    public partial class GMDebug
    {
        [GMHandler(GMMenuType.Dialogue, "[每日新闻]填充新闻")]
        private void GMAddDailyNews(int newsId, string content)
        {
            var newsCfg = CNews.I(newsId);
            if (newsCfg == null)
            {
                UIHelper.PopTips("error newsId");
                return;
            }

            // content must be a JSON object such as {"name":"x"}; anything else makes the
            // deserializer throw.
            var json = JsonConvert.DeserializeObject<Dictionary<string, object>>(content);
            G.Player.GetMeta<DailyNewsMeta>().AddDailyNews(newsId, json);
        }

        [GMHandler(GMMenuType.Dialogue, "[系统_对话]打开剧情对话")]
        private void GMOpenDialogue(int dialogueId)
        {
            var cfg = CDialogue.I(dialogueId);
            if (null == cfg)
            {
                D.I?.WarnFormat("Can not find dialogue by ID {0}", dialogueId);
                return;
            }

            WndMgr.Show<UINpcDialogue>(new UINpcDialogueData{ firstDialogueCfgID = dialogueId });
        }
    }
}
