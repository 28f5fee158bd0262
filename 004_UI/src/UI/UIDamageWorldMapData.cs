/*
 * UI payloads: a damage batch holding one entry, a list, or both, and a widget list with a
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
public class UIBattleDamageList : UIData
{
    public List<BattleDamageData> damageDatas;
    public BattleDamageData damageData;
}

public class MapWorldWidgetsUIData : UIData
{
    public List<GameObject> objs;
    public Action ShowEvent = null;
}
}
