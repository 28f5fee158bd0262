/*
 * Component that shows a red point badge on a UI object for one RedPointType. It uses a child
 * named RedPointTips if there is one; otherwise it loads one from GameObjectPool asynchronously.
 * It then caches that object's optional count, point, arrow, new, star and gift children. The
 * component registers itself with RedPointManager, which later calls ShowRedPoint with a count;
 * ShowRedPoint toggles the children by the flags in mRedPointMode. On enable it asks the manager
 * for one refresh, at most once per enable and once per frame.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;
using System;
using GARBEZO.UI;
using Services.Pool.UObjectPool;
using GARBEZO;

namespace Red
{

    /// <summary>
    /// RedPointTips
    /// 逻辑：
    ///     优先使用子节点中已有的红点对象
    ///     没有的时候，才生成预制体
    /// </summary>
    public class RedPointUnit : MonoBehaviour
    {

        /// <summary>
        /// Child name searched for in AddRedPoint and given to a loaded object, so once attached it
        /// is found by name on later lookups.
        /// </summary>
        private const string NAME = "RedPointTips";

        #region Public Fields
        /// <summary>
        /// 红点类型
        /// </summary>
        [SerializeField]
        public RedPointType redPointType;
        #endregion

        #region Public Properties
        /// <summary>
        /// Last count passed to ShowRedPoint; replayed when the async load finishes, since a call
        /// made before then could not reach the children.
        /// </summary>
        public int Count { get; private set; }
        #endregion

        #region Private Fields
        /// <summary>
        /// 红点显示模式
        /// 可以组合（[Flags]）
        /// </summary>
        [SerializeField]
        private RedPointMode mRedPointMode = RedPointMode.Point;

        /// <summary>
        /// 红点参数
        /// </summary>
        private RedPointParamBase mParam;
        /// <summary>
        /// 上次检查的帧号
        /// </summary>
        private int mUpdatedFrameID = 0;
        /// <summary>
        /// 红点UI存根
        /// </summary>
        private GameObject mGoRedPoint;
        /// <summary>
        /// Parent of the number display; shown only in Count mode.
        /// </summary>
        private GameObject mCountRoot;
        /// <summary>
        /// 数量显示
        /// </summary>
        private GARBEZOText mCountText;
        /// <summary>
        /// 红点图标
        /// </summary>
        private GameObject mPointRoot;
        /// <summary>
        /// The optional indicator children, each shown only when its mode flag is set and the count
        /// is positive.
        /// </summary>
        private GameObject mGreenArrowRoot;
        private GameObject mYellowArrowRoot;
        private GameObject mNewRoot;
        private GameObject mStarRoot;
        private GameObject mGiftRoot;
        /// <summary>
        /// True at start and after every disable, so each enable triggers one refresh request
        /// through Check.
        /// </summary>
        private bool mBWaitForChecked = true;
        /// <summary>
        /// Cleared before the first async load so later AddRedPoint calls never start a second
        /// load.
        /// </summary>
        private bool mCanCreate = true;

        #endregion

        #region Unity LifeCycle
        /// <summary>
        /// Finds or starts loading the badge and registers with the manager before the first
        /// enable.
        /// </summary>
        private void Awake()
        {
            AddRedPoint();
        }

        /// <summary>
        /// Registration here needs the badge object; while the async load is pending, the
        /// registration done by AddRedPoint in Awake is the one in effect.
        /// </summary>
        private void OnEnable()
        {
            Check();

            if ((redPointType != RedPointType.None) && mGoRedPoint != null)
            {
                RedPointManager.Instance.RegisterRedPointScript(this);
            }
        }

        /// <summary>
        /// Makes the next OnEnable request a fresh refresh.
        /// </summary>
        private void OnDisable()
        {
            mBWaitForChecked = true;
        }

        private void OnDestroy()
        {
            RedPointManager.Instance.UnRegisterRedPointScript(this);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Unregisters first so the manager drops this component under its old type, then switches
        /// type, parameter and mode. AddRedPoint runs only when the type really changed, and the
        /// default mode here is Count, not the serialized default Point.
        /// </summary>
        public void Init(RedPointType redPointID, RedPointParamBase param, RedPointMode redPointMode = RedPointMode.Count)
        {
            RedPointManager.Instance.UnRegisterRedPointScript(this);

            RedPointType temp = redPointType;
            redPointType = redPointID;

            this.mParam = param;
            this.mRedPointMode = redPointMode;

            if(temp != redPointID)
            {
                AddRedPoint();
            }

            //这样在对象没激活之前，不会执行对象的RefreshRedpoint
            if (this.gameObject.activeInHierarchy)
            {
                RedPointManager.Instance.RegisterRedPointScript(this);
            }
        }

        public RedPointParamBase GetParam()
        {
            return mParam;
        }

        /// <summary>
        /// Example: Count|Point mode with count 150 activates the badge, shows the count root with
        /// "99+" and shows the point. A GreenArrow mode without a GreenArrow child leaves bShow
        /// false, so the point is shown as a fallback. A count of 0 hides every part.
        /// </summary>
        public void ShowRedPoint(int count)
        {
            Count = count;
            if (mGoRedPoint != null)
            {
                mGoRedPoint.SetActive(count > 0);
            }

            // Every part is hidden first so parts for flags not in the current mode stay hidden.
            if (mPointRoot != null)
                mPointRoot.SetActive(false);
            if (mCountRoot != null)
                mCountRoot.SetActive(false);
            if (mGreenArrowRoot != null)
                mGreenArrowRoot.SetActive(false);
            if (mYellowArrowRoot != null)
                mYellowArrowRoot.SetActive(false);
            if (mNewRoot != null)
                mNewRoot.SetActive(false);
            if (mStarRoot != null)
                mStarRoot.SetActive(false);
            if (mGiftRoot != null)
                mGiftRoot.SetActive(false);

            bool bShow = false;
            if (mRedPointMode.HasFlag(RedPointMode.Count) && mCountRoot != null)
            {
                mCountRoot.SetActive(count > 0);
                if (mCountText != null)
                {
                    // Counts above 99 are capped in the text.
                    string str = count > 99 ? "99+" : count.ToString();
                    mCountText.text = str;
                }
                bShow = true;
            }
            
            if (mRedPointMode.HasFlag(RedPointMode.GreenArrow) && mGreenArrowRoot != null)
            {
                mGreenArrowRoot.SetActive(count > 0);
                bShow = true;
            }

            if (mRedPointMode.HasFlag(RedPointMode.New) && mNewRoot != null)
            {
                mNewRoot.SetActive(count > 0);
                bShow = true;
            }

            if (mRedPointMode.HasFlag(RedPointMode.YellowArrow) && mYellowArrowRoot != null)
            {
                mYellowArrowRoot.SetActive(count > 0);
                bShow = true;
            }

            if (mRedPointMode.HasFlag(RedPointMode.Star) && mStarRoot != null)
            {
                mStarRoot.SetActive(count > 0);
                bShow = true;
            }
            
            if (mRedPointMode.HasFlag(RedPointMode.Gift) && mGiftRoot != null)
            {
                mGiftRoot.SetActive(count > 0);
                bShow = true;
            }

            // The point is shown when asked for, or as a fallback when no other requested part
            // exists.
            if (mRedPointMode.HasFlag(RedPointMode.Point) || !bShow)
            {
                if (mPointRoot != null)
                {
                    mPointRoot.SetActive(count > 0);
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Asks the manager to refresh this component, guarded to run once per enable cycle and at
        /// most once per frame.
        /// </summary>
        private void Check()
        {
            if (!mBWaitForChecked)
            {
                return;
            }
            
            if (mUpdatedFrameID == Time.frameCount)
            {
                return;
            }

            mUpdatedFrameID = Time.frameCount;


            mBWaitForChecked = false;

            RedPointManager.Instance.RefreshSingleRedPoint(this);
        }

        /// <summary>
        /// 添加红点：查找子节点中的红点对象，没有则生成
        /// </summary>
        private void AddRedPoint()
        {
            // Types at or below None skip finding, loading and registering entirely.
            if (!(redPointType > RedPointType.None)) return;

            // Reuses an existing badge child and loads one only if none is found.
            if (mGoRedPoint == null)
            {
                Transform trans = transform.Find(NAME);
                if (trans != null)
                {
                    mGoRedPoint = trans.gameObject;
                    InitGameObject(mGoRedPoint);
                }
                else if (mCanCreate)
                {
                    // Cleared before the load starts so that a call made while it is pending does
                    // not start another.
                    mCanCreate = false;
                    // The token is cancelled when this object is destroyed, stopping a pending
                    // load.
                    CreateRedPointAsync(gameObject.GetCancellationTokenOnDestroy()).Forget();
                }
            }

            // Registration happens even while the badge is still loading.
            RedPointManager.Instance.RegisterRedPointScript(this);
        }

        private const string COUNT_DEFAULT_ROOT = "RedCount";
        private const string POINT_DEFAULT_ROOT = "RedPoint";
        private const string GREEN_ARROW_DEFAULT_ROOT = "GreenArrow";
        private const string YELLOW_ARROW_DEFAULT_ROOT = "YellowArrow";
        private const string NEW_DEFAULT_ROOT = "New";
        private const string STAR_ROOT = "Star";
        private const string GIFT_ROOT = "Gift";

        /// <summary>
        /// Parents the pooled badge under this object, resets its scale and position, sizes it to
        /// this object's rect and caches its children. Both transforms must be RectTransforms or
        /// the casts throw. It then replays the stored Count.
        /// </summary>
        async UniTaskVoid CreateRedPointAsync(CancellationToken cancellationtoken) 
        {
            this.mGoRedPoint = await GameObjectPool.Instance.GetWithDisplayKeyAsync(
                "DK_RedPointTips", 0, cancellationtoken);
            RectTransform rectTransfrom = (RectTransform)mGoRedPoint.transform;
            Rect rect = ((RectTransform)transform).rect;
            rectTransfrom.SetParent(transform);
            rectTransfrom.localScale = Vector3.one;
            rectTransfrom.anchoredPosition3D = Vector3.zero;
            rectTransfrom.SetSize(new Vector2(rect.width, rect.height));
            InitGameObject(mGoRedPoint);

            if(redPointType != RedPointType.None)
            {
                ShowRedPoint(this.Count);
            }
        }

        /// <summary>
        /// 初始化红点对象
        /// </summary>
        /// <param name="obj"></param>
        private void InitGameObject(GameObject obj)
        {
            // Renaming lets transform.Find(NAME) locate this badge later.
            obj.name = NAME;
            Transform trans = obj.transform;
            // Each child is optional; a missing one leaves its field null and ShowRedPoint skips
            // it.
            Transform countTrans = trans.Find(COUNT_DEFAULT_ROOT);
            if (countTrans != null)
            {
                this.mCountRoot = countTrans.gameObject;
                this.mCountText = countTrans.GetComponentInChildren<GARBEZOText>();
            }

            Transform pointTrans = trans.Find(POINT_DEFAULT_ROOT);
            this.mPointRoot = pointTrans != null ? pointTrans.gameObject : null;

            Transform greenTrans = trans.Find(GREEN_ARROW_DEFAULT_ROOT);
            this.mGreenArrowRoot = greenTrans != null ? greenTrans.gameObject : null;

            Transform yellowTrans = trans.Find(YELLOW_ARROW_DEFAULT_ROOT);
            this.mYellowArrowRoot = yellowTrans != null ? yellowTrans.gameObject : null;

            Transform newTrans = trans.Find(NEW_DEFAULT_ROOT);
            this.mNewRoot = newTrans != null ? newTrans.gameObject : null;

            Transform starTrans = trans.Find(STAR_ROOT);
            this.mStarRoot = starTrans != null ? starTrans.gameObject : null;

            Transform giftTrans = trans.Find(GIFT_ROOT);
            this.mGiftRoot = giftTrans != null ? giftTrans.gameObject : null;
        }

        /// <summary>
        /// Returns the existing component, or adds one, so callers never attach a second copy.
        /// </summary>
        public static RedPointUnit Get(GameObject obj)
        {
            RedPointUnit red = obj.GetComponent<RedPointUnit>();
            if (red == null)
                red = obj.AddComponent<RedPointUnit>();
            return red;
        }
        #endregion
    }
}
