/*
 * Keeps scene units in step with the player's NPC data. OnSceneLoaded registers create and delete
 * handlers, then builds a unit for every NPC already held in NPCMeta. OnCreateNPC dispatches on
 * NPCKind to a builder; each builder assembles a component list and hands it to UnitSystem under a
 * unit type chosen for that kind. GetUnit maps the kind to the same unit type and matches on kind,
 * cfgID and linkID, so it serves both the guide-actor duplicate check and deletion. OnDestroy
 * unregisters the handlers and deletes units of all four NPC unit types.
 */
using GameCommon.Cfg;
using alteria;
using GameCommon;
using GameCommon.Pool;
using GARBEZO;
using UI.Guide;

namespace Render.Scene
{
    public class NPCSystem : SceneSystem
    {
        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
            GetSystem<EventSystem>().RegisterEvent<NPCData>(GameEvent.TEventType.CreateNPC, OnCreateNPC, this);
            GetSystem<EventSystem>().RegisterEvent<NPCData>(GameEvent.TEventType.DeleteNPC, OnDeleteNPC, this);
            // When the player or its NPCMeta is null, only the event handlers are set up and no
            // existing NPCs are built.
            var meta = Logic.G.Player?.GetMeta<Logic.NPCMeta>();
            if (meta != null)
            {
                using (ListPool<long>.Get(out var lsNPCID))
                {
                    // IDs are gathered into a pooled list first. Each is then resolved with GetNPC
                    // and sent through the same path a CreateNPC event takes.
                    meta.GetAllNPCIDs(lsNPCID);
                    foreach (var npcid in lsNPCID)
                    {
                        var npc = meta.GetNPC(npcid);
                        OnCreateNPC(npc);
                    }
                }
            }
        }

        public override void OnDestroy()
        {
            GetSystem<EventSystem>().UnregisterEvent(this);
            var unitSystem = GetSystem<UnitSystem>();
            // Deleting by type removes every NPC unit regardless of kind or link, including
            // guide-variant thieves.
            unitSystem.DeleteUnitsByType((int)UnitType.NPC);
            unitSystem.DeleteUnitsByType((int)UnitType.ThiefNPC);
            unitSystem.DeleteUnitsByType((int)UnitType.UpHeroNPC);
            unitSystem.DeleteUnitsByType((int)UnitType.ReciprocalTreatyNPC);
            base.OnDestroy();
        }

        private void OnCreateNPC(NPCData data)
        {
            // GuideActor, Thief, UpHero and ReciprocalTreaty each have a builder; any other kind
            // is logged and gets no unit.
            switch (data.kind)
            {
                case NPCKind.GuideActor:
                    CreateGuideActor(data);
                    break;
                case NPCKind.Thief:
                    CreateThief(data);
                    break;
                case NPCKind.UpHero:
                    CreateUpHero(data);
                    break;
                case NPCKind.ReciprocalTreaty:
                    CreateReciprocalTreaty(data);
                    break;
                default:
                    D.I?.ErrorFormat("npc kind {0} is not guide actor", data.kind);
                    break;
            }
        }

        private void CreateGuideActor(NPCData data)
        {
            // A second create for the same kind, cfgID and linkID is logged and ignored.
            if (GetUnit(data.kind, data.cfgID, data.linkID) != null)
            {
                D.I?.ErrorFormat("guide target {0} already exist", data.cfgID);
                return;
            }

            // The display key and parent come from the guide setup for this scene and cfgID; when
            // none is found, no unit is made.
            if (!UIGuideMgr.TryGetCreateGuideUnitInfo(Scene.Name, data.cfgID, out var displayKey, out var parent))
            {
                return;
            }

            using (ListPool<UnitComp>.Get(out var lsUnitComp))
            {
                lsUnitComp.Add(new DisplayComp { DisplayKey = displayKey, Parent = parent });
                lsUnitComp.Add(new GuideActorComp { NpcData = data, UseNavMeshModifier = true });
                GetSystem<UnitSystem>().CreateUnit((int)UnitType.NPC, lsUnitComp);
            }
        }

        private void CreateThief(NPCData data)
        {
            using (ListPool<UnitComp>.Get(out var lsUnitComp))
            {
                // A nonzero linkID selects the guide variant: its parent comes from the guide
                // entry keyed on linkID, and it carries GuideActorComp instead of an AIComp. With
                // linkID 0 the thief is driven by the DK_ThiefAI asset and has no parent set.
                if (data.linkID != 0)
                {
                    // 引导1中插入坏人（可能有点丑陋的代码）
                    if (!UIGuideMgr.TryGetCreateGuideUnitInfo(Scene.Name, (int)data.linkID, out var displayKey, out var parent))
                    {
                        return;
                    }
                    lsUnitComp.Add(new DisplayComp { DisplayKey = "DK_Role_Thief", Name = "Thief", Parent = parent });
                    lsUnitComp.Add(new MovementComp());
                    lsUnitComp.Add(new ThiefComp { NpcData = data });
                    lsUnitComp.Add(new GuideActorComp { NpcData = data });
                }
                else
                {
                    lsUnitComp.Add(new DisplayComp { DisplayKey = "DK_Role_Thief", Name = "Thief" });
                    lsUnitComp.Add(new MovementComp());
                    lsUnitComp.Add(new ThiefComp { NpcData = data });
                    lsUnitComp.Add(new AIComp { AIAssetDisplayKey = "DK_ThiefAI" });
                }
                GetSystem<UnitSystem>().CreateUnit((int)UnitType.ThiefNPC, lsUnitComp);
            }
        }

        private void CreateUpHero(NPCData data)
        {
            using (ListPool<UnitComp>.Get(out var lsUnitComp))
            {
                // The cfgID is used as the draw-card ID, and its Hero field leads to the hero
                // config whose DKModel becomes the display key.
                var drawCardCfg = CDrawCards.I(data.cfgID);
                var heroCfg = CHero.I(drawCardCfg.Hero);
                lsUnitComp.Add(new DisplayComp { DisplayKey = heroCfg.DKModel, Name = "UpHero" });
                lsUnitComp.Add(new MovementComp());
                lsUnitComp.Add(new UpHeroComp { NpcData = data });
                lsUnitComp.Add(new AIComp { AIAssetDisplayKey = "DK_UpHeroAI" });
                GetSystem<UnitSystem>().CreateUnit((int)UnitType.UpHeroNPC, lsUnitComp);
            }
        }

        private void CreateReciprocalTreaty(NPCData data)
        {
            // The guide target ID comes from CConstCfg, not from the NPC data, so every
            // ReciprocalTreaty NPC uses the same display key and parent.
            if (!UIGuideMgr.TryGetCreateGuideUnitInfo(
                    Scene.Name,
                    CConstCfg.Instance.SkillReciprocalTreatyGuideTargetID,
                    out var displayKey,
                    out var parent))
            {
                return;
            }

            using (ListPool<UnitComp>.Get(out var lsUnitComp))
            {
                lsUnitComp.Add(new DisplayComp { DisplayKey = displayKey, Parent = parent });
                lsUnitComp.Add(new HeroSKillReciprocalTreatyComp { NpcData = data });
                GetSystem<UnitSystem>().CreateUnit((int)UnitType.ReciprocalTreatyNPC, lsUnitComp);
            }
        }

        private void OnDeleteNPC(NPCData data)
        {
            // Does nothing when no matching unit is found.
            GetUnit(data.kind, data.cfgID, data.linkID)?.DestroySelf();
        }

        public Unit GetUnit(NPCKind kind, int cfgID, long linkID)
        {
            var unitSystem = GetSystem<UnitSystem>();
            // GuideActor and any unlisted kind map to the plain NPC type, which is the type
            // CreateGuideActor creates under.
            var unitType = kind switch
            {
                NPCKind.Thief => (int)UnitType.ThiefNPC,
                NPCKind.UpHero => (int)UnitType.UpHeroNPC,
                NPCKind.ReciprocalTreaty => (int)UnitType.ReciprocalTreatyNPC,
                _ => (int)UnitType.NPC,
            };
            foreach (var unit in unitSystem.GetUnitsByType(unitType))
            {
                if (unit.TryGetComponent<NPCCompBase>(out var comp))
                {
                    var npcData = comp.NpcData;
                    // All three fields must match. For example, a thief with cfgID 5 and linkID 0
                    // and one with cfgID 5 and linkID 7 are separate units. The first match in
                    // UnitSystem order wins, and null is returned when nothing matches or a unit
                    // lacks an NPCCompBase.
                    if (npcData.kind == kind && npcData.cfgID == cfgID && npcData.linkID == linkID)
                    {
                        return unit;
                    }
                }
            }
            return null;
        }
    }
}
