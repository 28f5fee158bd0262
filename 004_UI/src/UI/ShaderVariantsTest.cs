/*
 * A debug component that runs when the PrintVariantsValue event fires. It logs three global shader
 * floats, whether each of seven named passes is enabled on every material of this object's
 * Renderer, and the current value of every shader property whose type number equals the event
 * argument. It listens only while enabled.
 */
using System.Collections.Generic;
using GameEvent;
using GARBEZO;
using UnityEngine;
using UnityEngine.Rendering;

namespace UI
{
    public class ShaderVariantsTest : MonoBehaviour
    {
        private List<string> PassNames = new()
        {
            "ForwardLit",
            "ShadowCaster",
            "GBuffer",
            "DepthOnly",
            "DepthNormals",
            "Meta",
            "Universal2D"
        };

        private void OnEnable()
        {
            // Subscribes while enabled; OnDisable removes every registration made with this
            // component as owner.
            EventMgr.I.RegisterEvent(TEventType.PrintVariantsValue,
                new System.Action<int>(PrintVariantsValue), this);
        }
        private void OnDisable()
        {
            EventMgr.I.UnregisterEvent(this);
        }

        public void PrintVariantsValue(int enumValue)
        {
            D.I?.Info(string.Format("GlobalFloat: _DebugSceneOverrideMode:{0} ", Shader.GetGlobalFloat("_DebugSceneOverrideMode")));
            D.I?.Info(string.Format("GlobalFloat: _DEBUG_DISPLAY:{0} ", Shader.GetGlobalFloat("_DEBUG_DISPLAY")));
            D.I?.Info(string.Format("GlobalFloat: _AlphaToMaskAvailable:{0} ", Shader.GetGlobalFloat("_AlphaToMaskAvailable")));
            // GetComponent<Renderer>() needs a Renderer on the same GameObject.
            var materials = GetComponent<Renderer>().materials;
            foreach (var m in materials)
            {
                var shader = m.shader;
                foreach (var passName in PassNames)
                {
                   // Passes are looked up by the names in PassNames, so that list decides which
                   // pass lines are logged for every material.
                   var pass= m.GetShaderPassEnabled(passName);
                   D.I?.Info(string.Format("shader:{0} pass:{1} enable:{2}", shader, passName, pass));
                }
                var propertyNumber = shader.GetPropertyCount();
                for (var i = 0; i < propertyNumber; i++)
                {
                    // The argument is compared with the numeric ShaderPropertyType. Passing
                    // (int)ShaderPropertyType.Texture, for example, logs only texture properties,
                    // each by texture name.
                    if ((int)shader.GetPropertyType(i) == enumValue)
                    {
                        string propertyName = shader.GetPropertyName(i);
                        string val = "";
                        switch ((ShaderPropertyType)enumValue)
                        {
                            case ShaderPropertyType.Color:
                                val = m.GetColor(propertyName).ToString();
                                break;
                            case ShaderPropertyType.Vector:
                                val = m.GetVector(propertyName).ToString();
                                break;
                            case ShaderPropertyType.Float:
                                val = m.GetFloat(propertyName).ToString();
                                break;
                            // Range properties hold a float, so they are read with GetFloat, the
                            // same as Float.
                            case ShaderPropertyType.Range:
                                val = m.GetFloat(propertyName).ToString();
                                break;
                            case ShaderPropertyType.Texture:
                                var texture = m.GetTexture(propertyName);
                                // An unassigned texture logs an empty value, and a type with no
                                // case also leaves val empty.
                                val = texture != null ? texture.name : "";
                                break;
                            case ShaderPropertyType.Int:
                                val = m.GetInt(propertyName).ToString();
                                break;
                        }
                        
                        D.I?.Info(string.Format("shader:{0} variants:{1} val:{2}", m, propertyName, val));
                    }
                }
            }
        }
    }
}
