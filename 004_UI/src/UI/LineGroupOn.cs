/*
 * Holds the same eight keyed line segments as the off group, built in Init from OnLoad. Here
 * ShowLine lets the caller choose which of the chosen segment's three parts to show, and each part
 * defaults to off. Every other segment is hidden, and an unknown id hides them all.
 */
using GameEvent;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI {
    public class LineGroupOn : UIWidget
    {
        #region Auto Generate

        private GameObject mGoLineOn11;
        private GameObject mGoLineOn12;
        private GameObject mGoLineOn13;
        private GameObject mGoLineOn21;
        private GameObject mGoLineOn22;
        private GameObject mGoLineOn31;
        private GameObject mGoLineOn32;
        private GameObject mGoLineOn33;
        private GameObject mGoLineUnit;

        public LineGroupOn() {}

        public LineGroupOn(GameObject go) {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoLineOn11 = mGo.FindByFullPath("11");
            mGoLineOn12 = mGo.FindByFullPath("12");
            mGoLineOn13 = mGo.FindByFullPath("13");
            mGoLineOn21 = mGo.FindByFullPath("21");
            mGoLineOn22 = mGo.FindByFullPath("22");
            mGoLineOn31 = mGo.FindByFullPath("31");
            mGoLineOn32 = mGo.FindByFullPath("32");
            mGoLineOn33 = mGo.FindByFullPath("33");
            mGoLineUnit = mGo.FindByFullPath("LineUnit");
        }

        #endregion
        
        /// <summary>
        /// Keys match the child names 11 to 33, and Init fills the map.
        /// </summary>
        private  Dictionary<int,LineUnit> mLineUnits = new();

        protected override void OnLoad ()
        {
            OnAutoLoad();

            Init();
        }

        private void Init()
        {
            // Clearing first lets Init run more than once, since Dictionary.Add throws on an
            // existing key.
            mLineUnits.Clear();
            
            mLineUnits.Add(11,new LineUnit(mGoLineOn11));
            mLineUnits.Add(12,new LineUnit(mGoLineOn12));
            mLineUnits.Add(13,new LineUnit(mGoLineOn13));
            
            mLineUnits.Add(21,new LineUnit(mGoLineOn21));
            mLineUnits.Add(22,new LineUnit(mGoLineOn22));
            
            mLineUnits.Add(31,new LineUnit(mGoLineOn31));
            mLineUnits.Add(32,new LineUnit(mGoLineOn32));
            mLineUnits.Add(33,new LineUnit(mGoLineOn33));
        }
        
        /// <summary>
        /// With only lineID given, the matching segment is activated with all three parts hidden.
        /// Example: ShowLine(21, true) shows segment 21 with only its left part.
        /// </summary>
        public void ShowLine(int lineID,bool showLeft = false,bool showMiddle = false,bool showRight = false)
        {
            foreach (var lineUnit in mLineUnits)
            {
                if (lineUnit.Key == lineID)
                {
                    lineUnit.Value.ShowLine(showLeft,showMiddle,showRight);
                }
                else
                {
                   lineUnit.Value.Hide();
                }
            }
        }
    }
}
