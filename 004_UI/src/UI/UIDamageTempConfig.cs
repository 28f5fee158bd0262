/*
 * Static display settings per DamageType: a text colour for each listed type, and a displayKey for
 * Attack and Defense only. TotalDamage and Fishing have no entry, so a lookup by them finds
 * nothing. DPSClear and the injured colour are shared, writable statics.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
public class UIDamageTempConfig
{
    public class DamageConfig
    {
        //纯文本
        public Color textColor;
        //图片
        public string displayKey;
    }

    public static int DPSClear = 5000;
    public static Color sInjuredDefaultColor = UIHelper.GameColors.red;

    public static readonly Dictionary<DamageType,DamageConfig> Config = new Dictionary<DamageType, DamageConfig>
    {
        { DamageType.Normal, new DamageConfig {textColor = UIHelper.GameColors.white}},
        { DamageType.Skill, new DamageConfig {textColor = UIHelper.GameColors.yellow }},
        { DamageType.Collider, new DamageConfig {textColor = UIHelper.GameColors.yellow }},
        { DamageType.Recovery, new DamageConfig {textColor = UIHelper.GameColors.green }},
        { DamageType.Attack, new DamageConfig {textColor = UIHelper.GameColors.red, displayKey = "DK_img_cm_Att_icon_gongji" }},
        { DamageType.Defense, new DamageConfig {textColor = UIHelper.GameColors.green, displayKey = "DK_img_cm_Att_icon_fangyu" }},
    };
}
}
