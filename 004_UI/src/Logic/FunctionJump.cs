/*
 * Runs "function jumps": each FunctionJumpType maps to an external BehaviorDesigner tree asset,
 * loaded on first use and hosted on its own GameObject under a persistent BehaviorManager root.
 * Jump loads or reuses that tree's host, stops the tree, copies the caller's variables and the
 * jump type into it, and restarts it. TaskJump turns task config into a jump, with
 * JumpWithParameters wrapping the arguments in a list. OnInit must succeed before Jump, because
 * new hosts are parented to mRoot. Losing the server or destroying the player stops every tree but
 * keeps the hosts for reuse.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Pool;
using GameCommon.Task;
using GARBEZO;
using UI;
using UnityEngine;

namespace Logic
{
    /// <summary>
    /// 功能跳转
    /// </summary>
    [Order(9)]
    public class FunctionJump : GameFlowModule
    {
        /// <summary>
        /// Prefix of every tree asset path; GetJumpBehaviorTreeAssetPath appends the type name and
        /// ".asset".
        /// </summary>
        public const string JUMP_BEHAVIOR_TREE_ASSET_PATH = "Assets/Res/Config/FunctionJump/";
        public const string VARIABLE_JUMP_TYPE = "jumpType";

        /// <summary>
        /// Name of the tree variable that receives the List&lt;T&gt; built by JumpWithParameters.
        /// </summary>
        private const string PARAMETERS = "parameters";

        /// <summary>
        /// Path cache shared by all instances, because GetJumpBehaviorTreeAssetPath is static.
        /// </summary>
        private static readonly Dictionary<FunctionJumpType, string> BehaviorTreeAssetPaths = new();
        
        /// <summary>
        /// One tree host per jump type, kept for reuse; it uses FunctionJumpTypeComparer, so keys
        /// match by enum value.
        /// </summary>
        private readonly Dictionary<FunctionJumpType, GameObject> BehaviorTreeLookup = new(FunctionJumpTypeComparer.Instance);
        private Transform mRoot;

        public override bool OnInit()
        {
            BehaviorManager bm = Behavior.CreateBehaviorManager();
            if (bm == null)
            {
                D.I?.Error("CreateBehaviorManager failed");
                return false;
            }

            // The root persists across scene loads, so tree hosts under it survive scene changes;
            // returning false above reports failed module init.
            Object.DontDestroyOnLoad(bm.gameObject);
            mRoot = bm.transform;
            return true;
        }

        public override void OnDestroy()
        {
            BehaviorTreeLookup.Clear();
            if (mRoot != null)
            {
                // Destroying the root also destroys every tree host parented under it.
                Object.Destroy(mRoot.gameObject);
                mRoot = null;
            }
        }
        
        public override void OnLoseServer()
        {
            DisableAll();
        }

        public override void OnPlayerDestroyed(bool silent)
        {
            DisableAll();
        }

        public void TaskJump(ITaskCfg taskCfg)
        {
            if (taskCfg != null)
            {
                TaskJump(taskCfg.TaskType, taskCfg.Parameter1, taskCfg.Parameter2);
            }
        }

        public void TaskJump(int taskType, int parameter1 = 0, int parameter2 = 0)
        {
            var taskTypeCfg = CTaskType.I(taskType);
            if (taskTypeCfg != null)
            {
                // An item-obtain route takes precedence; if its config row is missing, control
                // falls through to the JumpType path.
                if (taskTypeCfg.ItemObtain != 0) //获得途径 优先级最高
                {
                    var itemObtainCfg = CItemObtain.I(taskTypeCfg.ItemObtain);
                    if (itemObtainCfg != null)
                    {
                        UIHelper.ItemObtainFunctionJump(itemObtainCfg);
                        return;
                    }
                }

                if (taskTypeCfg.JumpType == 0)
                {
                    return;
                }

                // Example: (p1=5, p2=0) passes the list [5]; (p1=0, p2=7) passes [0, 7], because a
                // non-zero second parameter always sends both.
                if (parameter2 != 0)
                {
                    JumpWithParameters((FunctionJumpType)taskTypeCfg.JumpType, parameter1, parameter2);
                }
                else if (parameter1 != 0)
                {
                    JumpWithParameters((FunctionJumpType)taskTypeCfg.JumpType, parameter1);
                }
                else
                {
                    Jump((FunctionJumpType)taskTypeCfg.JumpType, null);
                }
            }
        }

        public void JumpWithParameters<T>(FunctionJumpType type, T param)
        {
            // The pooled dictionary returns to the pool after Jump returns; this works because
            // Jump copies every entry into the tree before returning.
            using var _ = DictionaryPool<string, object>.Get(out var variableValues);
            variableValues.Add(PARAMETERS, new List<T> { param });
            Jump(type, variableValues);
        }

        public void JumpWithParameters<T>(FunctionJumpType type, T param1, T param2)
        {
            using var _ = DictionaryPool<string, object>.Get(out var variableValues);
            variableValues.Add(PARAMETERS, new List<T> { param1, param2 });
            Jump(type, variableValues);
        }

        public void JumpWithParameters<T>(FunctionJumpType type, IEnumerable<T> parameters)
        {
            using var _ = DictionaryPool<string, object>.Get(out var variableValues);
            variableValues.Add(PARAMETERS, new List<T>(parameters));
            Jump(type, variableValues);
        }

        public void Jump(FunctionJumpType type, IReadOnlyDictionary<string, object> variableValues)
        {
            var needCreateBehaviorTree = false;
            if (!BehaviorTreeLookup.TryGetValue(type, out GameObject bt))
            {
                needCreateBehaviorTree = true;
            }
            else if (bt == null)
            {
                needCreateBehaviorTree = true;
                TraceExceptionUtils.TraceWithCaptureStacktrace($"FunctionJump_Null_{type}");
                D.I?.ErrorFormat($"FunctionJump_Null_{type}");
            }

            if (needCreateBehaviorTree)
            {
                //没有创建行为树
                string btAssetPath = GetJumpBehaviorTreeAssetPath(type);
                if (string.IsNullOrEmpty(btAssetPath))
                {
                    D.I?.ErrorFormat("FunctionJumpType {0} 未找到对应的BehaviorTree", type);
                    return;
                }

                var externalBT = ResourceMgr.LoadScriptableObject<ExternalBehaviorTree>(btAssetPath);
                if (externalBT == null)
                {
                    D.I?.ErrorFormat("FunctionJumpType {0} 未找到对应的BehaviorTree", type);
                    return;
                }

                bt = new GameObject($"FunctionJump_{type}");
                // The new host is registered at once, so later jumps of this type reuse it.
                BehaviorTreeLookup[type] = bt;
                bt.transform.SetParent(mRoot);
                BehaviorTree behaviorTree = bt.AddComponent<BehaviorTree>();
                behaviorTree.ExternalBehavior = externalBT;
                // With both flags off, the tree starts only through EnableBehavior below and runs
                // once per jump.
                behaviorTree.StartWhenEnabled = false;
                behaviorTree.RestartWhenComplete = false;
            }

            var behavior = bt.GetComponent<BehaviorTree>();
            // Disabling first stops a run left over from an earlier jump before its variables are
            // overwritten.
            behavior.DisableBehavior();
            if (variableValues != null && variableValues.Count > 0)
            {
                foreach ((string key, object value) in variableValues)
                {
                    behavior.SetVariableValue(key, value);
                }
            }

            // Set after the caller's values, so it overrides any caller key with the same name.
            behavior.SetVariable(VARIABLE_JUMP_TYPE, new SharedFunctionJumpType
            {
                Value = type
            });
            behavior.EnableBehavior();
        }

        public static string GetJumpBehaviorTreeAssetPath(FunctionJumpType type)
        {
            if (!BehaviorTreeAssetPaths.TryGetValue(type, out string path))
            {
                // Example: a type named Foo gives "Assets/Res/Config/FunctionJump/Foo.asset",
                // computed once and then served from the cache.
                path = $"{JUMP_BEHAVIOR_TREE_ASSET_PATH}{type}.asset";
                BehaviorTreeAssetPaths.Add(type, path);
            }

            return path;
        }

        private void DisableAll()
        {
            foreach ((FunctionJumpType _, GameObject go) in BehaviorTreeLookup)
            {
                go.GetComponent<BehaviorTree>().DisableBehavior();
            }
        }
    }
}
