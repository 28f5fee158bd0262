/*
 * Displays a list of attribute rows, one UICommonAttributeUnit child per row under a
 * ChildGroupController. Each Refresh overload first sets the child count and then fills the
 * children by index. The overloads take a single property type and value, ready-made strings, or a
 * map from property type to value. Empty input sets the count to zero, so earlier rows disappear.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using Logic;
using GameCommon;
using GameCommon.Pool;
using UnityEngine.Rendering;

namespace UI {
    /// <summary>
    /// 公共 - 属性显示 对应的组件
    /// 该p 用法一般喂 List<string>
    /// </summary>
	[UINodeDescribe(path: "Assets/Res/UI/Prefab/Public/UICommonAttribute.prefab")]
    public class UICommonAttribute : UIWidget {
        public UICommonAttribute() {
        }

        public UICommonAttribute(GameObject go) {
            GameObject = go;
        }

        private void OnAutoLoad() {
            mChildGroupControllerAttribute = mGo.GetComponent<ChildGroupController>("Root/attribute");
        }

        protected override void OnLoad() {
            OnAutoLoad();
            // Registers the typed child binding that GetChildBindObject<UICommonAttributeUnit>
            // later relies on.
            mChildGroupControllerAttribute.AddRefreshBarEvent<UICommonAttributeUnit>(OnRefreshAttributeBar);
        }
        private void OnRefreshAttributeBar(int arg1, UICommonAttributeUnit arg2) {
        }

        private ChildGroupController mChildGroupControllerAttribute;

        public void Refresh(int propType, int propValue, bool needShowAddPlus) {
            // Property type 0 means no attribute, so every row is cleared.
            if (propType == 0) {
                mChildGroupControllerAttribute.RefreshChildCount(0);
                return;
            }
            mChildGroupControllerAttribute.RefreshChildCount(1);
            var attr = mChildGroupControllerAttribute.GetChildBindObject<UICommonAttributeUnit>(0);
            attr.Refresh(UIHelper.GetAffixInfo(propType, propValue, needShowAddPlus));
        }

        public void Refresh(List<string> affixDatas) {
            if (affixDatas == null) {
                mChildGroupControllerAttribute.RefreshChildCount(0);
                return;
            }
            // An empty list also ends with zero rows and skips the loop.
            mChildGroupControllerAttribute.RefreshChildCount(affixDatas.Count);
            for (int i = 0; i < affixDatas.Count; i++) {
                var unit = mChildGroupControllerAttribute.GetChildBindObject<UICommonAttributeUnit>(i);
                unit.Refresh(affixDatas[i]);
            }
        }

        public void Refresh(IReadOnlyDictionary<int, int> affixInfos, bool needShowAddPlus) {
            if (affixInfos == null || affixInfos.Count == 0) {
                mChildGroupControllerAttribute.RefreshChildCount(0);
                return;
            }
            // The pooled list goes back to the pool when the method's scope ends, so it must not
            // be kept after Refresh returns.
            using var _ = ListPool<int>.Get(out var keys);
            keys.Clear();
            keys.AddRange(affixInfos.Keys);
            // Keys are sorted ascending so rows appear in a stable order whatever the dictionary's
            // enumeration order. Example: {5:10, 2:3} shows type 2 first, then type 5.
            keys.Sort();
            mChildGroupControllerAttribute.RefreshChildCount(keys.Count);
            for (int i = 0; i < affixInfos.Count; i++) {
                var attr = mChildGroupControllerAttribute.GetChildBindObject<UICommonAttributeUnit>(i);
                int key = keys[i];
                int val = affixInfos[key];
                attr.Refresh(UIHelper.GetAffixInfo(key, val, needShowAddPlus));
            }
        }

    } // UICommonAttribute
} // UI
