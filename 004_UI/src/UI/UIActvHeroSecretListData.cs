/*
 * Carries the activity config id and the hero-picked callback into the hero list window.
 */
using System;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using GameCommon;
using GameCommon.Cfg;

namespace UI
{
    public class UIActvHeroSecretListData : UIData
    {
        public Action<int> selectAction;
        public int cfgId;
    }
}
