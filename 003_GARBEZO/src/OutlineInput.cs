/*
 * Polls RegisterOutine each frame and registers or unregisters this object's child MeshRenderers
 * with the RenderManager as friendly-side outline unit 0, once per change of the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using RenderSystem;
using GARBEZO;

public class OutlineInput : MonoBehaviour
{
    public bool RegisterOutine = false;
    bool registered = false;

    private void Update()
    {
        if (RegisterOutine && !registered)
        {
            Register();
            registered = true;
        }
        else if (!RegisterOutine && registered)
        {
            UnRegister();
            registered = false;
        }
    }

    void Register()
    {
        // Renderers are collected at registration time, so ones added later are not included.
        MeshRenderer[] meshs = gameObject.GetComponentsInChildren<MeshRenderer>();
        Singleton<RenderManager>.Instance.RegisterOutlineUnit(0L, new List<MeshRenderer>(meshs), CampType.FREIND_SIDE);
    }

    void UnRegister()
    {
        Singleton<RenderManager>.Instance.UnRegisterOutlineUnit(0L, CampType.FREIND_SIDE);
    }
}
