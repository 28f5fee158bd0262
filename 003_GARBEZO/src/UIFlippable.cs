/*
 * Mirrors a UI graphic's mesh about its rect centre, horizontally, vertically or both, by
 * rewriting vertex positions after the graphic builds them. The setters mark the vertices dirty,
 * so the mesh is rebuilt with the new flip.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform), typeof(Graphic))]
[DisallowMultipleComponent]
public class UIFlippable : MonoBehaviour, IMeshModifier
{
	/// <summary>
	/// Whether to flip the graphic horizontally.
	/// </summary>
	public bool horizontal
	{
		get { return _horizontal; }
		set
		{
			_horizontal = value;
			OnValidate();
		}
	}

	/// <summary>
	/// Whether to flip the graphic vertically.
	/// </summary>
	public bool vertical
	{
		get { return _veritical; }
		set
		{
			_veritical = value;
			OnValidate();
		}
	}

	[SerializeField]
	private bool _horizontal;

	[SerializeField]
	private bool _veritical;

	protected void OnValidate()
	{
		GetComponent<Graphic>().SetVerticesDirty();
	}

	public void ModifyMesh(VertexHelper verts)
	{
		var rect = transform as RectTransform;

		for (var i = 0; i < verts.currentVertCount; i++)
		{
			UIVertex vertex = new UIVertex();
			verts.PopulateUIVertex(ref vertex, i);
			// Each flipped coordinate becomes 2·centre − value: with centre x 10, x 30 becomes 30
			// + (10 − 30)·2 = −10.
			vertex.position = new Vector3(
				_horizontal ? vertex.position.x + (rect.rect.center.x - vertex.position.x) * 2 : vertex.position.x,
				_veritical ? vertex.position.y + (rect.rect.center.y - vertex.position.y) * 2 : vertex.position.y,
				vertex.position.z);
			verts.SetUIVertex(vertex, i);
		}
	}

	/// <summary>
	/// Left empty; all the flipping happens in the VertexHelper overload.
	/// </summary>
	public void ModifyMesh(Mesh mesh) { }
}
