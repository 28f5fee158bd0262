/*
 * Three statuses are numbered 0 to 2, and Grey at 0 is the default value.
 */
using alteria;
using DG.Tweening;
using GameCommon;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO;
using Utils;
using Object = UnityEngine.Object;

namespace UI
{
    public enum MFStatus
    {
        Grey,
        Normal,
        Master
    }
}
