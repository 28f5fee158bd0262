/*
 * Text outline effect that scales and shifts the glyph vertices about a chosen point of their
 * bounds, then stacks tinted copies around them in eight directions. When m_bShadow is set, eight
 * more copies are added, shifted vertically by m_fShadowOffset. The copies are made by
 * Shadow.ApplyShadowZeroAlloc on a pooled vertex list, and the result replaces the mesh.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Pool;
using System.Collections.Generic;

[AddComponentMenu("UI/ToJ Effects/Better Outline", 0)]
[RequireComponent(typeof(Text))]
public class BetterOutline : Shadow
{
    [SerializeField] public bool m_bShadow;
    [SerializeField] public float m_fShadowOffset;
    [SerializeField] public Vector2 m_TextOffset = new Vector2(0, 0);
    [SerializeField] public Vector2 m_TextScale = new Vector2(1.0f, 1.0f);
    [SerializeField] public Vector2 m_TextScaleUV = new Vector2(0.5f, 0.5f);

    protected BetterOutline()
    { }

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }
        // Meshes above this index count are left untouched. The bound is lower with m_bShadow
        // because each vertex is then repeated 17 times instead of 9.
        int nMaxIndex = m_bShadow ? 2548 : 4814;
        if(vh.currentIndexCount > nMaxIndex)
        {
            Debug.LogErrorFormat("{0}'s indices count {1} is too large. will not apply outline effect.", GARBEZO.Common.GetHierarchyPath(transform, null), vh.currentIndexCount);
            return;
        }       
        using var _ = CollectionPool<List<UIVertex>, UIVertex>.Get(out var verts);
        vh.GetUIVertexStream(verts);

        // x and y hold the min and max X, and z and w hold the min and max Y. Starting at the
        // infinities lets the first vertex set all four.
        var zero = new Vector4(float.PositiveInfinity, float.NegativeInfinity, float.PositiveInfinity, float.NegativeInfinity);
        var count = verts.Count;
        for (int i = 0; i != count; i++)
        {
            if (verts[i].position.x < zero.x)
                zero.x = verts[i].position.x;

            if (verts[i].position.x > zero.y)
                zero.y = verts[i].position.x;

            if (verts[i].position.y < zero.z)
                zero.z = verts[i].position.y;

            if (verts[i].position.y > zero.w)
                zero.w = verts[i].position.y;
        }

        // The pivot sits at m_TextScaleUV fractions of the bounds. With X from 0 to 100 and a
        // fraction of 0.5, the pivot X is 50, and an m_TextScale.x of 2 moves a vertex at 100 to
        // 150 before m_TextOffset is added.
        Vector2 vCenterOffset = new Vector2(zero.x + (zero.y - zero.x) * m_TextScaleUV.x, zero.z + (zero.w - zero.z) * m_TextScaleUV.y);
        for (int i = 0; i != count; i++)
        {
            UIVertex vertex = verts[i];
            vertex.position = new Vector3(m_TextScale.x * (vertex.position.x - vCenterOffset.x) + vCenterOffset.x, m_TextScale.y * (vertex.position.y - vCenterOffset.y) + vCenterOffset.y);
            vertex.position += new Vector3(m_TextOffset.x, m_TextOffset.y);
            verts[i] = vertex;
        }

        // ApplyShadowZeroAlloc offsets and tints the range it is given and appends an untouched
        // copy of it. Each step therefore moves start to the previous end so it works on that
        // newest copy, and the final untouched block stays last, drawing over every outline.
        var start = 0;
        var end = 0;
        for (int k = -1; k <= 1; k++)
        {
            for (int j = -1; j <= 1; j++)
            {
                // Only the four diagonals run here. 0.707 is about 1/√2, so an effectDistance of
                // (2, 2) gives offsets of about ±1.41 on each axis, a diagonal step of length 2
                // like the axis steps.
                if(k != 0 && j != 0)
                {
                    start = end;
                    end = verts.Count;
                    ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, k * effectDistance.x * 0.707f, j * effectDistance.y * 0.707f);
                    if (m_bShadow)
                    {
                        start = end;
                        end = verts.Count;
                        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, k * effectDistance.x * 0.707f, j * effectDistance.y * 0.707f + m_fShadowOffset);
                    }  
                }
            }
        }
        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, 0f);
        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, 0f);
        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, -effectDistance.y);
        start = end;
        end = verts.Count;
        ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, effectDistance.y);
        
        // The axis passes are repeated with m_fShadowOffset added to Y to form the drop shadow.
        if (m_bShadow)
        {
            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, effectDistance.y + m_fShadowOffset);
            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, 0f, -effectDistance.y + m_fShadowOffset);
            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, -effectDistance.x, m_fShadowOffset);
            start = end;
            end = verts.Count;
            ApplyShadowZeroAlloc(verts, effectColor, start, verts.Count, effectDistance.x, m_fShadowOffset);
        }

        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}
