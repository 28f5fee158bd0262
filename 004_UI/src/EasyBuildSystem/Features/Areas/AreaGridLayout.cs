/*
 * Places this object's children on a flat X–Z grid in child order. Each row holds fixRows
 * children, each cell is size.x wide and size.y deep, and the grid fills row by row.
 */
using UnityEngine;

namespace EasyBuildSystem.Features.Areas
{
	public class AreaGridLayout : MonoBehaviour
	{
		public Vector2 size;

		public int fixRows;

		public void SortChild()
		{
			var count = transform.childCount;

			var row = Mathf.CeilToInt(count / (float)fixRows);

			for (var r = 0; r < row; r++)
			{
				for (var c = 0; c < fixRows; c++)
				{
					// Example: with fixRows 3, child 4 is row 1, column 1, at (size.x, 0, size.y).
					var index = r * fixRows + c;

					if (index >= count)
						break;

					var childTrans = transform.GetChild(index);

					if (childTrans == null)
						continue;

					childTrans.transform.localPosition = new Vector3(size.x * c, 0, size.y * r);
				}
			}
		}
	}
}
