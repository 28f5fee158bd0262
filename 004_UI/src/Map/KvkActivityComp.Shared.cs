using Extend;
using GameCommon;
using GameCommon.Pool;
using GameEvent;
using MapCommon;
using GARBEZO;
using UI;
using UnityEngine;

namespace Map
{
    public sealed partial class KvkActivityComp : UnitComp
    {
    }
}
