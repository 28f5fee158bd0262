/*
 * Behavior-tree action that copies values by position from a source int list into a list of shared
 * int variables, and fills any variables past the end of the source with invalidValue. With
 * checkCount on, it fails when the source has fewer entries than there are variables. Extra source
 * entries are ignored either way.
 */
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GARBEZO;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("将参数源中的数值传递到variables中")]
    public class SetSharedInt : Action
    {
        [SerializeField, Tooltip("参数源")]
        private SharedIntList source;
        [SerializeField]
        private bool checkCount = true;
        [SerializeField]
        private List<SharedInt> variables;
        [SerializeField]
        private int invalidValue = 0;

        public override TaskStatus OnUpdate()
        {
            // A null source list counts as zero entries, and so does a null variables list on the
            // next line.
            var sourceCount = source.Value?.Count ?? 0;
            var variableCount = variables?.Count ?? 0;
            if (checkCount && sourceCount < variableCount)
            {
                D.I?.ErrorFormat("source count {0} does not match variable count {1}", sourceCount, variableCount);
                return TaskStatus.Failure;
            }
            
            // 设置指定长度的参数
            var copyCount = Mathf.Min(sourceCount, variableCount);
            if (copyCount > 0)
            {
                for (int i = 0; i < copyCount; i++)
                {
                    variables[i].Value = source.Value[i];
                }    
            }

            // 将剩余参数设置默认值
            if (copyCount < variableCount)
            {
                for (var i = copyCount; i < variableCount; i++)
                {
                    // invalidValue defaults to 0 but can be set per task.
                    variables[i].Value = invalidValue;
                }
            }
            
            return TaskStatus.Success;
        }
    }
}
