/*
 * Wraps a UI object that shows one player resource: its icon, its current count and, while the
 * count is below the cap, a growth progress slider. The constructor binds the child components.
 * SetResID picks the resource and sets its icon, and it must run before Refresh, which reads the
 * count, cap and progress from the player's ResMeta. The last count written is cached, so the text
 * and color are rewritten only when the count changes.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.Localization;
using TFWUI = GARBEZO.UI;
using Logic;
using GameCommon.Cfg;
using GARBEZO;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using alteria;
using Spine.Unity;
using Spine;
using Animancer;
using TMPro;

namespace UI
{
    public class UIResourceItem
    {
        public GameObject m_Go;
        public GameObject m_GoItemTemplate;
        public Slider m_SliderProgress;
        public TFWUI.GARBEZOText m_TextCount;
        public TFWUI.GARBEZOImage m_ImgIcon;

        protected void OnAutoLoad()
        {
            m_GoItemTemplate = m_Go.FindByFullPath("");
            m_SliderProgress = m_Go.GetComponent<Slider>("SliderProgress");
            m_TextCount = m_Go.GetComponent<TFWUI.GARBEZOText>("TxtCount");
            m_ImgIcon = m_Go.GetComponent<TFWUI.GARBEZOImage>("ImgIcon");
        }

        private int mResID;

        /// <summary>
        /// Starts at -1 so the first Refresh writes text and color for any count other than -1.
        /// After that it holds the last count written.
        /// </summary>
        private long mCurCount = -1;

        public UIResourceItem(GameObject go)
        {
            m_Go = go;
            OnAutoLoad();
        }

        public void Destroy()
        {
            Object.Destroy(m_Go);
            m_Go = null;
        }

        public void SetActive(bool visible)
        {
            m_Go.SetActive(visible);
        }

        /// <summary>
        /// Reads the cap, count and growth progress for mResID on every call. Example: with cap 100
        /// and count 40 it shows "40", colors it with the flag set to true and shows the slider at
        /// the growth progress. At 100 the slider is hidden.
        /// </summary>
        public void Refresh()
        {
            var resMeta = G.Player.GetMeta<ResMeta>();
            var maxCount = resMeta.GetResMaxCount(mResID);
            var curCount = resMeta.GetRes(mResID);
            if (curCount != mCurCount)
            {
                m_TextCount.text = curCount.ToString();
                UIHelper.SetColorToWhiteOrGreen(m_TextCount, curCount < maxCount);
                mCurCount = curCount;
            }

            if (curCount < maxCount)
            {
                m_SliderProgress.gameObject.SetActive(true);
                m_SliderProgress.value = resMeta.GetResGrowthProgress(mResID);
            }
            else
            {
                m_SliderProgress.gameObject.SetActive(false);
            }
        }

        public void SetResID(int resID)
        {
            // The ID is stored before the config check, so Refresh uses the new ID even when no
            // item config exists, and the previous icon stays.
            mResID = resID;
            var itemCfg = CItem.I(resID);
            if (itemCfg == null)
                return;
            UIHelper.SetImageWithDisplayKey(m_ImgIcon, itemCfg.DKIcon, false);
        }

        public int GetResID()
        {
            return mResID;
        }
    }
}
