/*
 * Draws sea mist as one quad fixed to the camera, whose shader reads a per-cell alpha texture.
 * Init sizes the texture to the tile grid and passes map offset, grid counts and cell size through
 * a shared property block. It then builds the quad and fills the texture from the data matrix. Set
 * rewrites every cell and RevealGrids clears chosen cells, and both re-upload the whole texture
 * from the cached color array. LateUpdate watches camera height and sends a sample size to the
 * shader only when the chosen value changes. Init writes into the property block that Awake
 * creates, so Awake must run first.
 */
using System.Collections.Generic;
using Extend;
using GameCommon;
using GameCommon.Const;
using Logic;
using UnityEngine;

namespace Render.Expedition.Mist
{
    /// <summary>
    /// 使用 Shader 画制海雾（格子方式，mask 通过独立贴图采样）
    /// 在相机平面上生成 Mesh，投影到 10 米平面
    /// </summary>
    public class GridMistCtrl : MonoBehaviour
    {
        [SerializeField] private MeshFilter mistMeshFilter;
        [SerializeField] private Renderer mistRenderer;
        /// <summary>
        /// Each entry pairs a height limit (x) with a sample size (y), and list order decides which
        /// entry matches (see GetSampleSize).
        /// </summary>
        [SerializeField] private List<Vector2Int> height2Sizes = new();
        
        private static readonly int MainSize = Shader.PropertyToID("_MainSize");
        private static readonly int MistTex = Shader.PropertyToID("_MistTex");
        private static readonly int MapParam = Shader.PropertyToID("_MapParam");
        private static readonly int CellSize = Shader.PropertyToID("_CellSize");
        
        private int mGridWidth;
        private int mGridHeight;
        private Texture2D mMistTex;
        /// <summary>
        /// CPU copy of the texture pixels in row-major order (index row * mGridWidth + col), kept
        /// so partial reveals can rewrite single cells without reading the texture back.
        /// </summary>
        private Color32[] mMistColors;
        private Mesh mMistMesh;
        /// <summary>
        /// Both start at zero, and LateUpdate compares against them to skip frames where nothing
        /// changed.
        /// </summary>
        private float mLastCameraHeight;
        private int mSampleSize;

        private MaterialPropertyBlock mMaterialPropertyBlock;
        
        public static GridMistCtrl Instance { get; private set; }
        
        public void Init(ExpdTileConfig config, int[,] data)
        {
            mGridWidth = config.gridWidth;
            mGridHeight = config.gridHeight;
            
            // Each cell is one alpha byte. Bilinear filtering blends alpha between neighbouring
            // cells, and Clamp keeps edge samples from wrapping to the opposite side.
            mMistTex = new Texture2D(mGridWidth, mGridHeight, TextureFormat.Alpha8, false);
            mMistTex.wrapMode = TextureWrapMode.Clamp;
            mMistTex.filterMode = FilterMode.Bilinear;
            mMistColors = new Color32[mGridWidth * mGridHeight];
            
            config.GetCoordOffset(out float baseX, out float baseY);
            // 用 x/y 表示偏移 z/w 表示格子个数，cell size 用 _CellSize
            Vector4 mapParam = new Vector4(baseX, baseY, mGridWidth, mGridHeight);
            // LateUpdate reuses this same block instance, so its later SetPropertyBlock still
            // carries the texture and map values set here.
            mMaterialPropertyBlock.SetTexture(MistTex, mMistTex);
            mMaterialPropertyBlock.SetVector(MapParam, mapParam);
            mMaterialPropertyBlock.SetFloat(CellSize, config.gridSize);
            mistRenderer.SetPropertyBlock(mMaterialPropertyBlock);
            
            CreateMistMesh();
            Set(data);
            SetVisible(ExpdConst.MistActive);
        }
        
        /// <summary>
        /// 设置数据
        /// </summary>
        public void Set(int[,] data)
        {
            for (int z = 0; z < mGridHeight; z++)
            {
                for (int x = 0; x < mGridWidth; x++)
                {
                    // Negative values become full mist (alpha 255) and any other value is clear.
                    // Data must have at least mGridHeight rows and mGridWidth columns, indexed
                    // [row, column].
                    var alpha = data[z, x] < 0 ? 255 : 0;
                    var color = new Color32(0, 0, 0, (byte)alpha);
                    int index = z * mGridWidth + x;
                    mMistColors[index] = color;
                }
            }
            // The texture was created without mipmaps, so Apply(false) uploads only the base
            // level.
            mMistTex.SetPixels32(mMistColors);
            mMistTex.Apply(false);
        }

        /// <summary>
        /// 在纹理中揭开若干格子：将其 Alpha 置为 0，并重新上传贴图。
        /// </summary>
        public void RevealGrids(IReadOnlyList<Expedition.Helper.TileCoord> coords)
        {
            var transparent = new Color32(0, 0, 0, 0);
            for (int i = 0; i < coords.Count; i++)
            {
                var coord = coords[i];
                // Uses the same row-major index as Set, so row and col must lie inside the grid.
                int index = coord.row * mGridWidth + coord.col;
                mMistColors[index] = transparent;
            }
            // The whole array is uploaded once after all cells change, not once per cell.
            mMistTex.SetPixels32(mMistColors);
            mMistTex.Apply(false);
        }
        
        /// <summary>
        /// 设置可见性
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (mistRenderer != null)
                mistRenderer.enabled = visible;
        }
        
        /// <summary>
        /// 创建薄雾Mesh
        /// </summary>
        private void CreateMistMesh()
        {
            DestroyMistMesh();
            
            var cam = G.MainCamera;
            var camTrans = cam.transform;
            var camPos = camTrans.position;
            var camRay = new Ray(camPos, camTrans.forward);
            // A horizontal plane goes through the point 10 units along the camera's view
            // direction, and the view corners are projected onto it.
            var planeCenter = camRay.GetPoint(10);
            var pointPlane = new Plane(Vector3.up, planeCenter);
            
            // Rays run from the camera through the four viewport corners at the near clip plane,
            // with u and v as viewport coordinates from 0 to 1.
            var rayLB = GetFrustumRay(cam, camPos, 0f, 0f);
            var rayRB = GetFrustumRay(cam, camPos, 1f, 0f);
            var rayLT = GetFrustumRay(cam, camPos, 0f, 1f);
            var rayRT = GetFrustumRay(cam, camPos, 1f, 1f);
            
            // Each corner ray is intersected with the plane, giving the world point where that
            // screen corner meets it.
            pointPlane.Raycast(rayLB, out float enter);
            var p1 = rayLB.GetPoint(enter);
            pointPlane.Raycast(rayRB, out enter);
            var p2 = rayRB.GetPoint(enter);
            pointPlane.Raycast(rayLT, out enter);
            var p3 = rayLT.GetPoint(enter);
            pointPlane.Raycast(rayRT, out enter);
            var p4 = rayRT.GetPoint(enter);
            
            // The object moves to the plane center and is parented with worldPositionStays true,
            // so it keeps this pose and then moves with the camera.
            transform.position = planeCenter;
            transform.SetParent(camTrans,true);
            
            // Vertices are stored relative to the plane center, which is now the object's
            // position.
            Vector3 LB = p1 - planeCenter;
            Vector3 RB = p2 - planeCenter;
            Vector3 LT = p3 - planeCenter;
            Vector3 RT = p4 - planeCenter;

            mMistMesh = new Mesh
            {
                // 顶点顺序：左下、左上、右上、右下
                vertices = new Vector3[] { LB, LT, RT, RB },
                // 2 个三角形，保持顶点顺序一致
                triangles = new[] { 0, 1, 2, 0, 2, 3 },
            };
            mistMeshFilter.mesh = mMistMesh;
            return;

            static Ray GetFrustumRay(Camera cam, Vector3 camPos, float u, float v)
            {
                var worldP = cam.ViewportToWorldPoint(new Vector3(u, v, cam.nearClipPlane));
                var dir = (worldP - camPos).normalized;
                return new Ray(camPos, dir);
            }
        }
        
        private void DestroyMistMesh()
        {
            if (mMistMesh != null)
            {
                Destroy(mMistMesh);
                mMistMesh = null;
            }
        }
        
        /// <summary>
        /// 根据高度获取采样大小
        /// </summary>
        /// <returns></returns>
        private int GetSampleSize(float height)
        {
            // Returns 10 for an empty list. Otherwise it returns the y of the first entry whose x
            // is at least the height, or the last entry's y if none is. Example: entries
            // (20,4),(50,8) give 4 for height 15, 8 for height 30 and 8 for height 80.
            int sample = 10;
            if (height2Sizes.Count > 0)
            {
                foreach (var pair in height2Sizes)
                {
                    sample = pair.y;
                    if (height <= pair.x)
                        break;
                }
            }
            return sample;
        }

        private void Awake()
        {
            // The most recently awakened instance becomes Instance, and OnDestroy clears it
            // unconditionally.
            Instance = this;
            mMaterialPropertyBlock = new MaterialPropertyBlock();
        }
        
        private void OnDestroy()
        {
            DestroyMistMesh();
            Instance = null;
            mMaterialPropertyBlock.Clear();
        }

        private void LateUpdate()
        {
            var cameraT = G.MainCamera;
            if (cameraT == null)
                return;

            var camPos = cameraT.transform.position;
            var camH = camPos.y;
            // A height change matters only if it changes the chosen sample size, which is checked
            // next; both checks avoid resetting the property block every frame.
            if (Mathf.Approximately(camH, mLastCameraHeight))
                return;
            mLastCameraHeight = camH;
            
            var sample = GetSampleSize(camH);
            if (sample == mSampleSize)
                return;
            mSampleSize = sample;
            mMaterialPropertyBlock.SetInt(MainSize, sample);
            mistRenderer.SetPropertyBlock(mMaterialPropertyBlock);
        }
    }
}
