using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using Logic;
using Newtonsoft.Json;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

namespace UI
{
}
