/*
 * Behavior-tree action that runs one UI guide step. OnStart applies the optional shared-variable
 * overrides to the serialized target config, then starts UIHelper.GuideAsync with the action
 * config, the target config and the player-lifetime cancellation token. The continuation writes
 * the async result into mStatus. OnUpdate only reports that field, so the node stays Running until
 * the guide finishes and then turns Success or Failure. The nested config classes expose their
 * serialized fields through the IGuideActionCfg and IGuideTargetCfg properties, and the other
 * guide tasks also build them directly.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Guide;
using Logic;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("引导")]
    [TaskCategory("Custom/Action")]
    public partial class Guide : Action
    {
        [SerializeField]
        private SharedString overrideOwnerName;

        [SerializeField]
        private SharedString overrideTargetPath;

        [SerializeField]
        private CustomGuideActionCfg actionCfg = new CustomGuideActionCfg();

        [SerializeField]
        private CustomerGuideTargetCfg targetCfg = new CustomerGuideTargetCfg();

        private TaskStatus mStatus;

        public override void OnStart()
        {
            // An override takes effect only when the shared variable is assigned and non-empty.
            // The value is written into targetCfg itself, so it remains on later runs of this node
            // even after the variable is cleared.
            if (overrideOwnerName != null && !string.IsNullOrEmpty(overrideOwnerName.Value))
            {
                this.targetCfg.ownerName = overrideOwnerName.Value;
            }

            if (overrideTargetPath != null && !string.IsNullOrEmpty(overrideTargetPath.Value))
            {
                this.targetCfg.targetPath = overrideTargetPath.Value;
            }

            // This must run before GuideAsync starts. If the guide completes synchronously, the
            // continuation sets the final status at once, and setting Running afterwards would
            // overwrite it.
            this.mStatus = TaskStatus.Running;
            UIHelper.GuideAsync(this.actionCfg, this.targetCfg, G.GetCancellationTokenOnPlayerDestroyed()).ContinueWith((bool res) =>
            {
                this.mStatus = res ? TaskStatus.Success : TaskStatus.Failure;
            });
        }

        public override TaskStatus OnUpdate()
        {
            return this.mStatus;
        }

        [Serializable]
        public class CustomGuideActionCfg : IGuideActionCfg
        {
            public GuideTypeEnum guideMode = GuideTypeEnum.Click;
            public int guideType;
            public int tipsID;
            public int cameraTarget;
            public int mask;
            public int next;

            /// <summary>
            /// Enum fields are exposed as their integer values because the interfaces carry plain
            /// ints.
            /// </summary>
            public int GuideMode => (int)guideMode;
            public int GuideType => guideType;
            public int TipsID => tipsID;
            public int CameraTarget => cameraTarget;
            public int Mask => mask;
            public int Next => next;
        }

        [Serializable]
        public class CustomerGuideTargetCfg : IGuideTargetCfg
        {
            public int objectType = 1;
            public string ownerName;
            public string targetPath;
            public int extra;
            public string extraData;
            public GuideArrowDir arrowDir = GuideArrowDir.Top;

            public int ObjectType => objectType;
            public string OwnerName => ownerName;
            public string TargetPath => targetPath;
            public int Extra => extra;
            public string ExtraData => extraData;
            /// <summary>
            /// ArrowOffset carries the arrow direction enum cast to int.
            /// </summary>
            public int ArrowOffset => (int)arrowDir;
        }
    }
}
