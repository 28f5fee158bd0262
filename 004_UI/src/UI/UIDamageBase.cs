/*
 * Base for pooled floating battle texts. Init resets state and hooks the first tweener's
 * OnFinished. Refresh stores the data and its id, lets the subclass fill the content, and restarts
 * every tweener. Each Update runs CheckFollow, which attaches a FollowUnitPosition to a fixed
 * position or to a unit's HitPoint with an offset picked once per use. Finishing the tween, or
 * losing the unit, sets IsRemove, after which UIBattleDamageHelper releases the element.
 */
using Logic;
using Map;
using UnityEngine;
using Tween;

namespace UI
{
/// <summary>
/// Tween keeps no offset; the other values pick the x and y ranges for a random screen offset.
/// </summary>
public enum BattleFloatRandomType
{
    Tween,
    MinXMaxY,
    MinXMinY,
    MaxXMaxY,
    MaxMinY,
}

public abstract class UIBattleFloatTipsBase : HUDUIElement {
    private const int MIN_X_VALUE = 10;
    private const int MAX_X_VALUE = 50;
    private const int MIN_Y_VALUE = 50;
    private const int MAX_Y_VALUE = 200;
    private const float WORLD_RADIUS = 2f;

    private const float UI_TEXT_HEIGHT = 50f;
    private const float WORLD_TEXT_HEIGHT = 2f;

    public long ID { get; private set; }

    protected UITweener[] mTweener;
    protected Vector3? mOffsetPos;
    protected Vector3? mOffsetUIPos;
    protected BattleDamageData mDamageData;
    public bool IsRemove { get; set; }
    private bool mUI;

    protected override void OnLoad() {
        if (mTweener == null)
        {
            // Collected once per pooled object; Init needs at least one.
            mTweener = GameObject.GetComponentsInChildren<UITweener>();
        }
    }

    public virtual void Init(bool isUI)
    {
        IsRemove = false;
        mOffsetPos = null;
        mOffsetUIPos = null;
        mUI = isUI;
        // Starts invisible until something sets its scale.
        GameObject.transform.localScale = Vector3.zero;
        // Subscribed on each Init, and OnFinished unsubscribes, so a reused element holds one
        // subscription after a normal finish.
        mTweener[0].OnFinished += OnFinished;
    }

    private void RandomUIOffsetPos(Vector3 followPos, BattleFloatRandomType randomType)
    {
        if (randomType == BattleFloatRandomType.Tween)
        {
            mOffsetPos = null;
            mOffsetUIPos = null;
            return;
        }
        // Offsets already chosen are kept, so repeated CheckFollow calls do not jitter.
        if (mOffsetPos != null || mOffsetUIPos != null)
        {
            return;
        }

        var xMinValue = MIN_X_VALUE;
        var yMinValue = MIN_X_VALUE;

        switch (randomType)
        {
            case BattleFloatRandomType.MinXMaxY:
                xMinValue = MIN_X_VALUE;
                yMinValue = MAX_Y_VALUE;
                break;
            case BattleFloatRandomType.MinXMinY:
                xMinValue = MIN_X_VALUE;
                yMinValue = MIN_Y_VALUE;
                break;
            case BattleFloatRandomType.MaxXMaxY:
                xMinValue = MAX_X_VALUE;
                yMinValue = MAX_Y_VALUE;
                break;
            case BattleFloatRandomType.MaxMinY:
                xMinValue = MAX_X_VALUE;
                yMinValue = MIN_Y_VALUE;
                break;
        }

        if (mUI)
        {
            // Indexed texts stack vertically by index times 25 with alternating sign: index 3
            // gives y = -75, and index 4 gives +100. x comes from the int Random.Range, so it lies
            // within [-xMinValue, xMinValue - 1].
            if (mDamageData.randomPosIndex > 0)
            {
                float offsetHeight = (mDamageData.randomPosIndex) * UI_TEXT_HEIGHT / 2;
                var sign = mDamageData.randomPosIndex % 2 == 0 ? 1 : -1;
                mOffsetUIPos = new Vector3(Random.Range(-xMinValue, xMinValue), sign * offsetHeight, 0);
            }
            else
            {
                mOffsetUIPos = new Vector3(Random.Range(-xMinValue, xMinValue), Random.Range(-yMinValue, yMinValue), 0);
            }
        }
        else
        {
            // 随机一个球形位置
            float radius = 100 * 1;


            // In world mode, a direction scaled to length 2.
            mOffsetPos = new Vector3(Random.Range(-radius, radius), Random.Range(radius, radius), Random.Range(radius, radius)).normalized * 2;
            if (mDamageData.randomPosIndex > 0)
            {
                // The index cycles modulo 6 and shifts along z by the index, negative for odd and
                // positive for even: randomPosIndex 7 gives z -1.
                var index = mDamageData.randomPosIndex % 6; 
                float offsetHeight = (index) * 2 / 2;
                var sign = index % 2 == 0 ? 1 : -1;
                mOffsetPos += new Vector3(0, 0, sign * offsetHeight);
            }
        }
    }

    protected void OnFinished()
    {
        if (mTweener.Length > 0)
        {
            mTweener[0].OnFinished -= OnFinished;
        }
        IsRemove = true;
    }

    void Play()
    {
        if (mTweener == null || mTweener.Length <= default(int))
        {
            return;
        }

        foreach (var tween in mTweener)
        {
            tween.ResetToBegin();
            tween.PlayForward();
        }
    }

    public virtual void Refresh(BattleDamageData damageData)
    {
        mDamageData = damageData;
        // ID lets UIBattleDamageHelper send later data with the same id back to this element.
        ID = mDamageData.id;
        OnRefresh();
        Play();
    }
    
    public abstract void OnRefresh();

    private void CheckFollow()
    {
        // Fixed-point tips reapply followPos and offsets on each update; the offset holds because
        // RandomUIOffsetPos keeps an existing one.
        if (mDamageData.followUnit == null)
        {
            var follow = FollowUnitPosition.Get(GameObject);
            follow.followPos = mDamageData.position;
            RandomUIOffsetPos(mDamageData.position, mDamageData.randomType);
            follow.offsetWorldUI = mOffsetPos ?? Vector3.zero;
            follow.offsetUI = mOffsetUIPos ?? Vector3.zero;
            // The default of -1 leaves FollowUnitPosition's own scaleFactor in place.
            if (mDamageData.scaleFactor > 0)
            {
                follow.scaleFactor = mDamageData.scaleFactor;
            }
            return;
        }

        var unit = mDamageData.followUnit;
        if (unit.IsDestroyed)
        {
            OnFinished();
            return;
        }
            
        // Binding happens while FollowTrans is null; it is assigned below, so later updates skip
        // this block.
        if (FollowTrans == null)
        {
            var display = unit?.GetComponent<DisplayComp>();
            if (display == null || display.GameObject == null)
            {
                OnFinished();
                return;
            }
            var hitPointTran = display.GetMountPoint("HitPoint");
            var follow = FollowUnitPosition.Get(GameObject);
            FollowTrans = display.GameObject.transform;
            // followPos takes precedence in FollowUnitPosition, so the tip stays where the
            // HitPoint was when bound, even if the unit moves.
            follow.followPos = hitPointTran.position;
            RandomUIOffsetPos(hitPointTran.position, mDamageData.randomType);
            follow.offsetWorldUI = mOffsetPos ?? Vector3.zero;
            follow.offsetUI = mOffsetUIPos ?? Vector3.zero;
            if (mDamageData.scaleFactor > 0)
            {
                follow.scaleFactor = mDamageData.scaleFactor;
            }
        }
    }
    
    public virtual void Update() {
        CheckFollow();
    }
}
}
