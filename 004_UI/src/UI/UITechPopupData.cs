/*
 * Parameters for the tech popup: the research ID it shows.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Framework;
using GameCommon.Cfg;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class UITechPopupData : UIData
    {
        public int ResearchID;
    }
}
