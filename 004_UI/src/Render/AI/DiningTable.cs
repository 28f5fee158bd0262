/*
 * Manages the seats of one dining table: which seats are taken, the chair slide between its empty
 * and sitting positions, and food props mounted at each seat's food point. Per-seat state lives in
 * three arrays that share indices with the serialized seats list and are built in Awake, so that
 * list must not change afterwards. Callers occupy a seat, move the chair with Sitting and StandUp,
 * mount a prop, and then release the seat, which also releases its prop. Disabling the component
 * frees every seat and puts each chair back at its empty position.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Render.Effect;
using UnityEngine;

namespace Render.AI
{
    [DisallowMultipleComponent]
    public class DiningTable : MonoBehaviour
    {
        /// <summary>
        /// One place at the table. sitPoint and foodPoint give the facing for GetSeatRotation,
        /// foodPoint anchors the prop, and the two positions are the chair's local targets for the
        /// empty and sitting moves.
        /// </summary>
        [Serializable]
        public class Seat
        {
            public Transform chair;
            public Transform sitPoint;
            public Transform foodPoint;
            public Vector3 chairEmptyPosition;
            public Vector3 chairSittingPosition;
        }

        [SerializeField] private float sittingHeight = 0.3f;
        [SerializeField] private float sittingDuration = 0.3f;
        [SerializeField] private List<Seat> seats = new List<Seat>();

        /// <summary>
        /// Occupancy per seat, true from a successful OccupySeat until ReleaseSeat or OnDisable;
        /// moving the chair never changes it.
        /// </summary>
        private bool[] mUseFlags;
        /// <summary>
        /// Created on demand by GetOrCreatePropMount and reused for later mounts on the same seat.
        /// </summary>
        private PropMount[] mPropMounts;
        /// <summary>
        /// Most recent chair tween per seat, kept so that a new tween or OnDisable can kill it
        /// first.
        /// </summary>
        private Tweener[] mSittingTweeners;

        public float SittingHeight => sittingHeight;

        public float SittingDuration => sittingDuration;

        private void Awake()
        {
            mUseFlags = new bool[seats.Count];
            mPropMounts = new PropMount[seats.Count];
            mSittingTweeners = new Tweener[seats.Count];
        }

        /// <summary>
        /// Resets occupancy directly instead of going through ReleaseSeat, then releases props and
        /// stops chair tweens.
        /// </summary>
        private void OnDisable()
        {
            for (int i = 0; i < mUseFlags.Length; i++)
            {
                mUseFlags[i] = false;
            }

            foreach (PropMount propMount in mPropMounts)
            {
                propMount?.Release();
            }

            foreach (Tweener tweener in mSittingTweeners)
            {
                if (tweener != null)
                {
                    tweener.Kill();
                }
            }

            // Snaps every chair, including one that was mid-tween, straight to its empty position.
            foreach (Seat seat in seats)
            {
                seat.chair.localPosition = seat.chairEmptyPosition;
            }
        }

        public Seat GetSeat(int index)
        {
            if (index < 0 || index >= seats.Count) return null;
            return seats[index];
        }

        /// <summary>
        /// Zeroing both y values keeps the rotation a pure turn about the vertical axis. For
        /// example, sitPoint (0,0,0) and foodPoint (0,0.5,1) give a rotation facing +Z with no
        /// tilt. An out-of-range index returns identity.
        /// </summary>
        public Quaternion GetSeatRotation(int index)
        {
            if (index < 0 || index >= seats.Count) return Quaternion.identity;

            Seat seat = seats[index];
            Vector3 sitPosition = seat.sitPoint.position;
            sitPosition.y = 0f;
            Vector3 foodPosition = seat.foodPoint.position;
            foodPosition.y = 0f;
            return Quaternion.LookRotation(foodPosition - sitPosition, Vector3.up);
        }

        /// <summary>
        /// First free seat in list order, or -1 when every seat is taken or the table has no seats.
        /// </summary>
        public int FindIndexOfEmptySeat()
        {
            for (int i = 0; i < mUseFlags.Length; i++)
            {
                if (!mUseFlags[i])
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// checkFunc reports whether a free seat is usable and how far away it is. Occupied seats
        /// are skipped before checkFunc runs. The smallest distance among valid seats wins, and
        /// ties keep the lower index because the comparison is strict. When no seat qualifies it
        /// returns false with distance float.MaxValue.
        /// </summary>
        public bool FindNearestEmptySeat(Func<Seat, (bool, float)> checkFunc, out int index, out float distance)
        {
            index = -1;
            float minDistance = float.MaxValue;
            for (int i = 0; i < mUseFlags.Length; i++)
            {
                if (mUseFlags[i]) continue;

                (bool isValid, float seatDistance) = checkFunc(seats[i]);
                if (isValid && seatDistance < minDistance)
                {
                    minDistance = seatDistance;
                    index = i;
                }
            }

            distance = minDistance;
            return index != -1;
        }

        /// <summary>
        /// Claims a seat. It returns null for a bad index, and a second call for the same seat also
        /// returns null until that seat is released.
        /// </summary>
        public Seat OccupySeat(int index)
        {
            if (index < 0 || index >= seats.Count) return null;
            if (mUseFlags[index]) return null;

            mUseFlags[index] = true;
            return seats[index];
        }

        /// <summary>
        /// Kills the previous tween first so two tweens never drive the same chair. With
        /// immediately set, the chair snaps to the sitting position and the slot keeps the killed
        /// tweener.
        /// </summary>
        public void Sitting(int seatIndex, bool immediately)
        {
            if (seatIndex < 0 || seatIndex >= seats.Count) return;

            Tweener tweener = mSittingTweeners[seatIndex];
            if (tweener != null)
            {
                tweener.Kill();
            }

            Seat seat = seats[seatIndex];
            if (immediately)
            {
                seat.chair.localPosition = seat.chairSittingPosition;
                return;
            }

            // Linear slide over sittingDuration, 0.3 by default.
            mSittingTweeners[seatIndex] = seat.chair.DOLocalMove(seat.chairSittingPosition, sittingDuration).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Always animated; unlike Sitting there is no immediate option.
        /// </summary>
        public void StandUp(int seatIndex)
        {
            if (seatIndex < 0 || seatIndex >= seats.Count) return;

            Tweener tweener = mSittingTweeners[seatIndex];
            if (tweener != null)
            {
                tweener.Kill();
            }

            Seat seat = seats[seatIndex];
            mSittingTweeners[seatIndex] = seat.chair.DOLocalMove(seat.chairEmptyPosition, sittingDuration).SetEase(Ease.Linear);
        }

        /// <summary>
        /// Returns false for an out-of-range index or a seat that is already free; otherwise frees
        /// the seat and releases any prop mounted on it.
        /// </summary>
        public bool ReleaseSeat(int index)
        {
            if (index < 0 || index >= seats.Count) return false;
            if (!mUseFlags[index]) return false;

            mUseFlags[index] = false;
            mPropMounts[index]?.Release();
            return true;
        }

        /// <summary>
        /// Does not check occupancy. Any previous prop is released before the new display key is
        /// mounted at the seat's food point.
        /// </summary>
        public void MountPropToSeat(int index, string propDisplayKey)
        {
            if (index < 0 || index >= seats.Count) return;

            mPropMounts[index]?.Release();
            GetOrCreatePropMount(index).Mount(propDisplayKey, MountableConfig.MountType.DiningTable);
        }

        public void ReleasePropFromSeat(int index)
        {
            if (index < 0 || index >= seats.Count) return;

            mPropMounts[index]?.Release();
        }

        private PropMount GetOrCreatePropMount(int index)
        {
            PropMount propMount = mPropMounts[index];
            if (propMount == null)
            {
                propMount = new PropMount(seats[index].foodPoint);
                mPropMounts[index] = propMount;
            }

            return propMount;
        }
    }
}
