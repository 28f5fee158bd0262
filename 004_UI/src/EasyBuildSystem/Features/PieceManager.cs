/*
 * Keeps the list of placed pieces, creates pieces from furniture config, and answers queries over
 * them by config ID, category, instance ID or rectangle. Creation goes from GetPieceById to
 * GeneratePieceBehaviour: a tagged container gets a PieceBehaviour, its model loads asynchronously
 * from the prefab key of the category mapped from the config Type, and then collider size, bind
 * data and server ID are set. PlacePrefab registers the piece in Pieces, while CreatePreviewPrefab
 * marks it view-only and does not register it; both end in InternalPlacePrefab. DestroyPiece
 * unregisters a piece, fires OnPieceDestroyed, releases its models and destroys its object.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using Global;
using Logic;
using GARBEZO;
using UI;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EasyBuildSystem.Features
{
    public class PieceManager : BuildManagerBase
    {
        //默认外部组件配置，和脚本无关
        private static readonly Dictionary<FurnitureCategory, List<Type>> ExternalScriptsConfig = new()
        {
            {
                FurnitureCategory.furniture,
                new List<Type>
                {
                    typeof(ExternalCollisionCondition),
                    typeof(ExternalAreaCondition),
                    typeof(AreaUnitController)
                }
            },
            {
                FurnitureCategory.outerfurniture,
                new List<Type>
                {
                    typeof(ExternalCollisionCondition),
                    typeof(ExternalAreaCondition),
                    typeof(AreaUnitController)
                }
            },
            {
                FurnitureCategory.wallfurniture,
                new List<Type>
                {
                    typeof(ExternalCollisionCondition),
                    typeof(ExternalSocketCondition),
                    typeof(SocketFurnitureController)
                }
            },
            {
                FurnitureCategory.floorfurniture,
                new List<Type>
                {
                    typeof(ExternalCollisionCondition),
                    typeof(ExternalAreaCondition),
                    typeof(AreaUnitController)
                }
            },
            {
                FurnitureCategory.wall,
                new List<Type>
                {
                    typeof(PieceThroughController)
                }
            },
            {
                FurnitureCategory.cornerstone,
                new List<Type>
                {
                    typeof(PieceThroughController)
                }
            },
            {
                FurnitureCategory.beam,
                new List<Type>
                {
                    typeof(PieceThroughController)
                }
            },
            {
                FurnitureCategory.door,
                new List<Type>
                {
                    typeof(PieceThroughController)
                }
            },
            {
                FurnitureCategory.pillar,
                new List<Type>
                {
                    typeof(PieceThroughController)
                }
            },
            {
                FurnitureCategory.floor,
                new List<Type>
                {
                    typeof(AreaFloorController)
                }
            },
            {
                FurnitureCategory.wallpaper,
                new List<Type>
                {
                    typeof(WallFurnitureController)
                }
            }
        };


        /// <summary>
        /// Sentinel position; GetDefaultPosAndRotation starts from it and reports failure when the
        /// result still equals it.
        /// </summary>
        public static Vector3 DefaultMax = new Vector3(999999, 999999, 999999);


        /// <summary>
        /// Maps the config Type to a category; Types 2, 3, 7, 10 and 11 all give furniture, and any
        /// Type not listed falls back to furniture at each lookup.
        /// </summary>
        private static Dictionary<int, FurnitureCategory> IndexToCategory = new Dictionary<int, FurnitureCategory>
        {
            { 2, FurnitureCategory.furniture },
            { 3, FurnitureCategory.furniture },
            { 4, FurnitureCategory.outerfurniture },
            { 5, FurnitureCategory.floorfurniture },
            { 6, FurnitureCategory.wallfurniture },
            { 7, FurnitureCategory.furniture },
            { 10, FurnitureCategory.furniture }, //装饰
            { 11, FurnitureCategory.furniture }, //功能
        };

        /// <summary>
        /// Backing list for Pieces, passed by ref to GetBehavioursInChild.
        /// </summary>
        [NonSerialized] private List<PieceBehaviour> mPieces;

        /// <summary>
        /// Default categories that SetFurniturePieceVisible toggles when no list is passed.
        /// </summary>
        private List<FurnitureCategory> hideFurnitureCategory = new()
            { FurnitureCategory.furniture, FurnitureCategory.outerfurniture, FurnitureCategory.floorfurniture };

        public List<PieceBehaviour> Pieces => this.GetBehavioursInChild(ref mPieces);

        /// <summary>
        /// Adds each configured helper type the object lacks, and registers each newly added
        /// component that implements ILogicUpdate in the PieceBehaviour's updater list. Components
        /// already present are neither added again nor registered, and categories with no entry get
        /// nothing.
        /// </summary>
        public static void AddHelperComponent(GameObject obj, CategoryName category)
        {
            if (ExternalScriptsConfig.TryGetValue(category.FurnitureCategory, out var list))
            {
                var pieceBehaviour = obj.GetComponent<PieceBehaviour>();
                foreach (var type in list)
                {
                    if (obj.GetComponent(type) == null)
                        if (obj.AddComponent(type) is ILogicUpdate updater)
                            pieceBehaviour.mUpdater.Add(updater);
                }
            }
        }


        /// <summary>
        /// Checking Contains before Add keeps each piece in the list at most once.
        /// </summary>
        private void Add(PieceBehaviour piece)
        {
            if (!Pieces.Contains(piece))
                Pieces.Add(piece);
        }

        public void Remove(PieceBehaviour piece)
        {
            if (Pieces.Contains(piece))
                Pieces.Remove(piece);
        }

        /// <summary>
        /// Returns at once for an already destroyed piece. The event fires before the models are
        /// released and the object destroyed, so listeners still see the piece intact.
        /// </summary>
        public void DestroyPiece(PieceBehaviour piece)
        {
            if (piece.IsDestroyed()) return;
            Remove(piece);

            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.OnPieceDestroyed, piece);

            piece.ModelLoadTools.ReleaseModel();
            piece.ExtraLoadTools?.ReleaseModel();
            UnityEngine.Object.Destroy(piece.gameObject);
        }

        /// <summary>
        /// Returns the first piece with that config ID, or null when there is none.
        /// </summary>
        public PieceBehaviour GetBehaviourByCfgID(int cfgId)
        {
            return Pieces.Find(piece => piece.pieceBindData.cfgId == cfgId);
        }


        /// <summary>
        /// Appends without clearing behaviours, so entries already in the list are kept.
        /// </summary>
        public void GetBehaviorsByCfgID(int cfgId, List<PieceBehaviour> behaviours)
        {
            foreach (var piece in Pieces)
            {
                if (piece.pieceBindData.cfgId == cfgId)
                {
                    behaviours.Add(piece);
                }
            }
        }

        /// <summary>
        /// Sets Active on every piece in each listed category, and null selects
        /// hideFurnitureCategory. The pooled list can be reused per category because
        /// GetPiecesByCategory clears it before filling.
        /// </summary>
        public void
            SetFurniturePieceVisible(bool visible,
                List<FurnitureCategory> hideFurnitureCategories = null)
        {
            hideFurnitureCategories = hideFurnitureCategories ?? hideFurnitureCategory;
            using (GameCommon.Pool.ListPool<PieceBehaviour>.Get(out var piecesInEditArea))
            {
                foreach (var category in hideFurnitureCategories)
                {
                    this.GetManager<PieceManager>().GetPiecesByCategory(category, piecesInEditArea);
                    foreach (var piece in piecesInEditArea)
                    {
                        piece.Active = visible;
                    }
                }
            }
        }


        /// <summary>
        /// 根据矩形范围获取家具
        /// </summary>
        /// <param name="min"></param>
        /// <param name="xLength"></param>
        /// <param name="yLength"></param>
        /// <param name="category"></param>
        /// <param name="pieces"></param>
        public void GetPieceByRect(Vector3 min, float xLength, float yLength, string category,
            List<PieceBehaviour> pieces)
        {
            // Turns the min corner and side lengths into x and z bounds; yLength runs along z, and
            // min.y is ignored.
            GetPieceByRect(min.x, min.x + xLength, min.z, min.z + yLength, category, pieces);
        }

        /// <summary>
        /// Tests piece.Position plus Collider.center against the bounds, inclusive at both ends,
        /// only for active pieces of exactly this category. Results are appended, not cleared.
        /// </summary>
        public void GetPieceByRect(float xMin, float xMax, float zMin, float zMax, string category,
            List<PieceBehaviour> pieces)
        {
            foreach (var piece in Pieces)
            {
                if (piece.Active && piece.Category == category)
                {
                    var pos = piece.Position + piece.Collider.center;
                    if (pos.x >= xMin && pos.x <= xMax && pos.z >= zMin && pos.z <= zMax)
                    {
                        pieces.Add(piece);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first piece whose ID equals instanceID, or null when there is none.
        /// </summary>
        public PieceBehaviour GetBehaviourByID(long instanceID)
        {
            return Pieces.Find(piece => piece.ID == instanceID);
        }

        /// <summary>
        /// Clears the output list before filling it, so callers may reuse one list.
        /// </summary>
        public void GetPiecesByCategory(string category, List<PieceBehaviour> pieceBehaviours)
        {
            pieceBehaviours.Clear();
            foreach (var piece in Pieces)
            {
                if (piece.Category == category)
                {
                    pieceBehaviours.Add(piece);
                }
            }
        }

        public void GetPiecesByCategory(FurnitureCategory category, List<PieceBehaviour> pieceBehaviours)
        {
            pieceBehaviours.Clear();
            foreach (var piece in Pieces)
            {
                if (piece.Category == category)
                {
                    pieceBehaviours.Add(piece);
                }
            }
        }

        /// <summary>
        /// Returns the first match in list order, or null when none matches.
        /// </summary>
        public PieceBehaviour GetPieceByCategory(FurnitureCategory category)
        {
            PieceBehaviour target = null;

            foreach (var piece in Pieces)
            {
                if (piece.Category == category)
                {
                    target = piece;
                    break;
                }
            }
            
            return target;
        }

        /// <summary>
        /// The piece exists before the model load is awaited; if it is destroyed meanwhile, null is
        /// returned and ResetCollider is skipped.
        /// </summary>
        private static async UniTask<PieceBehaviour> GeneratePieceBehaviour(string dk, string category,
            CancellationToken token = default)
        {
            var piece = GeneratePieceBehaviour(category);

            await piece.ModelLoadTools
                .LoadModelAsync(dk, token);

            if (piece.IsDestroyed()) return null;
            piece.ResetCollider();
            return piece;
        }

        /// <summary>
        /// Builds an empty container tagged Furniture holding a PieceBehaviour, and ResetCondition
        /// runs only after the category is set.
        /// </summary>
        public static PieceBehaviour GeneratePieceBehaviour(string category)
        {
            var container = new GameObject("PieceBehaviour");
            container.tag = "Furniture";
            var pieceBehaviour = container.AddComponent<PieceBehaviour>();
            pieceBehaviour.category = category;
            pieceBehaviour.ResetCondition();
            return pieceBehaviour;
        }

        private static async UniTask<PieceBehaviour> GetPieceById(PieceBindData data, long signID = -1L,
            bool isOnlyView = false,
            CancellationToken token = default)
        {
            // Returns null when the config ID is unknown or when the category gives no prefab key.
            var cfgData = CFurnitureDecorate.I(data.cfgId);
            if (cfgData == null)
                return null;
            CategoryName category = IndexToCategory.TryGetValue(cfgData.Type, out var c)
                ? c
                : FurnitureCategory.furniture;

            var dk = data.GetPrefabsDk(category);
            if (string.IsNullOrEmpty(dk))
            {
                D.I?.Warn($"GetPieceById: Prefabs is null, cfgId={data.cfgId} skinId={data.skinId}", true);
                return null;
            }

            var piece = await GeneratePieceBehaviour(dk, category, token);
            if (piece.IsDestroyed()) return null;

            piece.OnlyView = isOnlyView;

            //假如是墙面装饰的就不设置collider的size
            if (category != FurnitureCategory.wallfurniture)
            {
                // Size[0] and Size[1] come from the config, while wall furniture keeps the
                // collider set by ResetCollider.
                piece.SetColliderSize(cfgData.Size[0], cfgData.Size[1]);
            }

            // Bind data is copied after the model has loaded; the server ID is then set and
            // conditions are reset again with the config in place.
            piece.pieceBindData.Copy(data);
            piece.IDParser.SetServerID(signID);
            piece.ResetCondition();
            return piece;
        }

        /// <summary>
        /// Returns false for an unknown config, when no empty spot is found, or when the result
        /// still equals DefaultMax. Wall furniture takes the socket manager's default point facing
        /// dir. Other furniture starts from viewPos or the camera's view point at height 0, falls
        /// back to the main area's centre when that point lies outside the area, and looks for the
        /// nearest empty spot of Size[0] by Size[1].
        /// </summary>
        public bool GetDefaultPosAndRotation(int cfgID, out Vector3 defaultPos, out Vector3 euler,
            Vector3? viewPos = null)
        {
            defaultPos = DefaultMax;
            euler = default;
            var cfg = CFurnitureDecorate.I(cfgID);
            if (cfg == null)
                return false;

            CategoryName categoryName = IndexToCategory.TryGetValue(cfg.Type, out var c)
                ? c
                : FurnitureCategory.furniture;


            if (categoryName == FurnitureCategory.wallfurniture)
            {
                var pos = this.GetManager<BuildSocketManager>().GetDefaultGridPoint(out var dir);
                defaultPos = pos;
                euler = Quaternion.LookRotation(dir).eulerAngles;
            }
            else
            {
                var startPos = viewPos ?? BuildRayManager.GetViewPosition();

                var targetArea = this.GetManager<AreaManager>().GetAreaByID(AreaFunctionType.Main);

                if (!targetArea.InRange(startPos))
                    startPos = targetArea.Center;

                var format = new AreaRectData(startPos, cfg.Size[0], cfg.Size[1]);

                if (!this.GetManager<AreaManager>()
                        .GetNearestEmptyAreaMinGridPoint(format,
                            categoryName, out defaultPos))
                {
                    return false;
                }
            }

            return defaultPos != DefaultMax;
        }


        /// <summary>
        /// Builds a view-only piece that is not added to Pieces. The view point is taken before the
        /// await, so it reflects the camera when the call started. Non-wall pieces search for an
        /// empty spot sized by their mesh bounds; on failure a second search runs with a final
        /// false argument, and whatever it writes to pos is used.
        /// </summary>
        public async UniTask<PieceBehaviour> CreatePreviewPrefab(int cfgID, int skinCfgId, long signID = -1L,
            CancellationToken token = default)
        {
            var viewPoint = BuildRayManager.GetViewPosition();
            var behaviour =
                await GetPieceById(new PieceBindData
                {
                    cfgId = cfgID,
                    skinId = skinCfgId,
                }, signID, true, token);

            if (behaviour.IsDestroyed()) return null;
            var pos = new Vector3();
            var rotEuler = new Vector3();
            //获取墙面装饰建议放置地板
            if (behaviour.Category == FurnitureCategory.wallfurniture)
            {
                pos = this.GetManager<BuildSocketManager>().GetDefaultGridPoint(out var dir);
                rotEuler = Quaternion.LookRotation(dir).eulerAngles;
            }
            else
            {
                var areaData = new AreaRectData(viewPoint, behaviour.MeshBound.size.x, behaviour.MeshBound.size.z);

                var am = this.GetManager<AreaManager>();

                if (!am.GetNearestEmptyAreaMinGridPoint(areaData, behaviour.category,
                        out pos))
                {
                    am.GetNearestEmptyAreaMinGridPoint(areaData, behaviour.category,
                        out pos, false);
                }
            }

            return InternalPlacePrefab(behaviour, pos, rotEuler, Vector3.one);
        }

        /// <summary>
        /// Unlike CreatePreviewPrefab, the piece is registered in Pieces before placement, and
        /// gridPos is used as given.
        /// </summary>
        public async
            UniTask<PieceBehaviour> PlacePrefab(PieceBindData data, long signID, Vector3 gridPos,
                Vector3 euler, CancellationToken token = default)
        {
            var piece = await GetPieceById(data, signID, token: token);
            if (piece.IsDestroyed()) return null;

            Add(piece);

            return InternalPlacePrefab(piece, gridPos, euler, Vector3.one);
        }

        /// <summary>
        /// The group name is Group_ plus the config ID, under a root named for the piece's
        /// category, so pieces of one config share a group. Pieces on the Entrance layer keep it;
        /// all others move recursively to Furniture, the layer PerspectiveManager's ray tests. The
        /// event fires after the transform is set, so listeners see the final pose.
        /// </summary>
        private PieceBehaviour InternalPlacePrefab(PieceBehaviour piece, Vector3 gridPos, Vector3 euler,
            Vector3 scale)
        {
            var groupBehaviour =
                this.GetManager<GroupManager>()
                    .GetGroupBehaviour($"Group_{piece.pieceBindData.cfgId}", piece.category);
            if (groupBehaviour != null)
            {
                groupBehaviour.AddPiece(piece);
            }

            piece.gameObject.transform.localScale = scale;
            piece.UnitTransform.Rotation = Quaternion.Euler(euler);
            var position = gridPos;
            piece.UnitTransform.GPosition = position;
            if (piece.gameObject.layer != (int)UnityLayers.Entrance)
                UI.UIHelper.SetLayerRecursively(piece.gameObject, UnityLayers.Furniture);
            BuildManager.EMgr?.FireEvent(GameEvent.TEventType.OnPieceInstantiated, piece);
            return piece;
        }
    }
}
