/*
 * Handles selecting a hero-talent NPC. The first time, it plays the tavern event's opening
 * dialogue and then opens the talent trail window. A per-role saved flag makes later selections
 * skip straight to the window. If the event's first dialogue has no config, the window opens at
 * once and the flag is set.
 */
using alteria;
using GameCommon.Cfg;
using System.Collections.Generic;
using System.Linq;
using UI;
using Logic;

namespace Render.Scene
{
    public class HeroTalentTrailComp : UnitComp
    {
        private const string HERO_TALENT_TRAIL_KEY = "hero_talent_trail_key";
        public CustomerData CustomerData { get; init; }

        public void Select()
        {
            // Once the per-role flag is true, the dialogue is never shown again for that role.
            if (GamePlayerPrefs.GetBoolByRole(HERO_TALENT_TRAIL_KEY, false))
            {
                OpenHeroTalentTrail();
                return;
            }

            // The customer ID doubles as the talent config ID. A missing talent or event config
            // ends the method with no window and no flag change.
            var talentCfg = CHeroTalent.I((int)CustomerData.ID);
            if(talentCfg == null)
                return;

            var eventCfg = CSpecialEventRefresh.I(talentCfg.TavernEvent);
            if (eventCfg == null)
                return;

            if(CDialogue.I(eventCfg.Value.FirstOrDefault()) == null)
            {
                OpenHeroTalentTrail();
                GamePlayerPrefs.SetByRole(HERO_TALENT_TRAIL_KEY, true);
                return;
            }

            var uiData = new UINpcDialogueData()
            {
                firstDialogueCfgID = eventCfg.Value.FirstOrDefault(),
            };
            var npcWnd = WndMgr.Show<UINpcDialogue>(uiData);
            // The flag is set only when the dialogue window hides, so closing the game
            // mid-dialogue shows it again next time.
            npcWnd.OnHiddenCallback += OnNpcDialogueEnd;
        }

        private void OpenHeroTalentTrail()
        {
            var cfg = CHero.Instance;
            // Maps the talent ID to a hero group. GetValueOrDefault gives 0 when there is no
            // entry.
            var groupID = cfg.TalentTrailI2HeroGroup.GetValueOrDefault((int)CustomerData.ID);
            var data = new UIHeroTalentTrailData()
            {
                heroCfgID = groupID,
                showBusyBtn = true,
            };
            WndMgr.Show<UIHeroTalentTrail>(data);
        }
        void OnNpcDialogueEnd()
        {
            var unit = Master;
            // The unit may be gone by the time the dialogue closes. Nothing is saved or opened
            // then.
            if (unit == null || unit.IsDestroyed)
                return;

            GamePlayerPrefs.SetByRole(HERO_TALENT_TRAIL_KEY, true);
            OpenHeroTalentTrail();
        }
    }
}
