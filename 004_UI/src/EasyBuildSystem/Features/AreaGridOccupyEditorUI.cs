/*
 * Shows a build area's occupancy as a field of coloured tiles under MgrRoot, one child per cell.
 * Refresh hides the root when no area is given. Otherwise it positions the root, asks for sizeL ×
 * sizeW children, lays them out through an AreaGridLayout on the root, and colours each tile by
 * its count. DrawMarkBoxRound then repaints rings of cells around MarkerCollider's footprint in
 * PreviewCheckColor, one colour per ring step, while occupied cells keep the denied colour. Tile
 * lookup relies on the child order matching GetChildIndex.
 */
using EasyBuildSystem.Features;
using EasyBuildSystem.Features.Areas;
using EasyBuildSystem.Features.Scripts.Extensions;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace EasyBuildSystem.Features
{
    public class AreaGridOccupyEditorUI : BuildManagerBase
    {
        private AreaGridLayout gridLayout;

        [SerializeField] private Color PreviewAllowedColor = new Color(0.0f, 1.0f, 0.0f, 0.5f);
        [SerializeField] private Color PreviewDeniedColor = new Color(1.0f, 0.0f, 0.0f, 0.5f);
        /// <summary>
        /// Colours cycled per ring step in DrawMarkBoxRound; if this is null or empty, no rings are
        /// drawn.
        /// </summary>
        [SerializeField] private Color[] PreviewCheckColor;
        public BoxCollider MarkerCollider;

        /// <summary>
        /// Number of rings drawn; step 0 is the ring right next to the marker's footprint.
        /// </summary>
        [SerializeField] private int showStep = 3;

        [SerializeField] private bool ShowByEditSelect;
        [SerializeField] private bool ShowByGameSelect;


        private BuildAreaBehaviour _showBuildAreaBehaviour;

        public BuildAreaBehaviour ShowBuildAreaBehaviour
        {
            get => _showBuildAreaBehaviour;
            // Only stores the area and does not redraw; Refresh writes the backing field directly.
            set
            {
                if (_showBuildAreaBehaviour != value)
                {
                    _showBuildAreaBehaviour = value;
                }
            }
        }

        /// <summary>
        /// Reuses an AreaGridLayout already on MgrRoot or adds one, then caches it.
        /// </summary>
        private AreaGridLayout GridLayout
        {
            get
            {
                if (gridLayout == null)
                {
                    gridLayout = MgrRoot.GetComponent<AreaGridLayout>();
                    if (gridLayout == null)
                    {
                        gridLayout = MgrRoot.AddComponent<AreaGridLayout>();
                    }
                }

                return gridLayout;
            }
        }

        private void Refresh(BuildAreaBehaviour buildAreaBehaviour)
        {
            if (buildAreaBehaviour == null)
            {
                MgrRoot.SetActive(false);
                return;
            }

            MgrRoot.SetActive(true);

            AreaGridOccupyCalculator calculator = buildAreaBehaviour.OccupyCalculator;
            _showBuildAreaBehaviour = buildAreaBehaviour;
            // The root is offset half a cell from the grid origin on both axes, which is the
            // centre of cell (0,0).
            MgrRoot.transform.position = calculator.mPosition +
                                         new Vector3(calculator.perL * 0.5f, 0,
                                             calculator.perW * 0.5f);
            MgrRoot.transform.CreateAndRefreshChildren(calculator.sizeL * calculator.sizeW);
            GridLayout.size = new Vector2(calculator.perL, calculator.perW);
            // fixRows takes sizeL, the number of L indexes GetChildIndex runs through before the W
            // index advances.
            GridLayout.fixRows = calculator.sizeL;
            GridLayout.SortChild();
            Draw(calculator);
            // Rings are drawn after the full grid so they overwrite those tiles' base colours.
            if (ShowByEditSelect || ShowByGameSelect)
            {
                DrawMarkBoxRound();
            }
        }

        private void Draw(AreaGridOccupyCalculator calculator)
        {
            var sizeL = calculator.GridState.GetLength(0);
            for (int i = 0; i < sizeL; i++)
            {
                var sizeW = calculator.GridState.GetLength(1);
                for (int j = 0; j < sizeW; j++)
                {
                    // Zero or negative counts are free, matching the test in
                    // AreaGridOccupyCalculator.CheckState.
                    Color col = calculator.GridState[i, j] <= 0 ? PreviewAllowedColor : PreviewDeniedColor;
                    SetColor(i, j, col);
                }
            }
        }

        /// <summary>
        /// Maps cell (i, j) to child i + j × sizeL; for example, with sizeL 4, cell (1, 2) is child
        /// 9.
        /// </summary>
        private int GetChildIndex(int rank1Index, int rank2Index)
        {
            var rank1Count = _showBuildAreaBehaviour.OccupyCalculator.GridState.GetLength(0);
            return rank2Index * rank1Count + rank1Index;
        }

        private void SetColor(int rank1Index, int rank2Index, Color color)
        {
            int index = GetChildIndex(rank1Index, rank2Index);
            var child = MgrRoot.transform.GetChild(index);
            var img = child.GetComponentInChildren<SpriteRenderer>();
            img.color = color;
        }

        /// <summary>
        /// Converts a world length to a whole cell count by rounding; for example, 2.6 over 1 gives
        /// 3 and 0.4 over 1 gives 0.
        /// </summary>
        public int FormatGrid(float length, float perSize)
        {
            return Mathf.RoundToInt(length / perSize);
        }

        public void DrawMarkBoxRound()
        {
            if (ShowBuildAreaBehaviour == null)
            {
                return;
            }

            if (MarkerCollider == null || PreviewCheckColor == null || PreviewCheckColor.Length == 0)
                return;

            var CalculateBuildArea = _showBuildAreaBehaviour.OccupyCalculator;

            var boxCollider = MarkerCollider;

            // outMin is relative to the marker's position, so worldCenterPos is the world minimum
            // corner of its bounds; the next line pulls it into the area if it lies outside.
            BoundCalculator.GetBounds(boxCollider, out var outMin, out var outSize);
            var worldCenterPos = boxCollider.transform.position + outMin;
            var startPoint = _showBuildAreaBehaviour.GetGetNearestBranchPoint(worldCenterPos);

            var list = GARBEZO.Utility.ListPool<Vector3Int>.Get();

            for (int step = 0; step < showStep; step++)
            {
                list.Clear();
                // Ring points are integer cell offsets around a footprint of rounded length and
                // width, with the corner order chosen from the direction the marker's back vector
                // faces.
                AreaRectangleRoundCalculator.GetRoundPoint(step,
                    FormatGrid(outSize.x, _showBuildAreaBehaviour.perSize.x),
                    FormatGrid(outSize.z, CalculateBuildArea.perW), boxCollider.transform.rotation * Vector3.back,
                    list);
                var col = PreviewCheckColor[step % PreviewCheckColor.Length];
                foreach (var roundPoint in list)
                {
                    var roundPos = (Vector3)roundPoint;
                    // GetWorldPos minus Min turns the cell offset into a world offset along the
                    // area's axes. That offset is added to the clamped start point and turned back
                    // into a cell index by rounding.
                    var worldPos = _showBuildAreaBehaviour.GetWorldPos(roundPos) - _showBuildAreaBehaviour.Min +
                                   startPoint;
                    Vector3 gridPos = _showBuildAreaBehaviour.GetGridPos(worldPos);
                    var x = (int)gridPos.x;
                    var z = (int)gridPos.z;

                    // Points outside the grid are skipped, and occupied cells keep the denied
                    // colour whatever the ring.
                    if (x >= 0 && x < CalculateBuildArea.sizeL && z >= 0 && z < CalculateBuildArea.sizeW)
                    {
                        Color color = CalculateBuildArea.GridState[x, z] <= 0
                            ? col
                            : PreviewDeniedColor;
                        SetColor(x, z, color);
                    }
                }
            }
        }
    }
}
