/*
 * Holds eight line segments keyed 11 to 13, 21 to 22 and 31 to 33, and wraps each child in a
 * LineUnit when the widget loads. ShowLine displays the segment whose key matches, with all three
 * parts on, and hides every other segment. An id with no matching key hides all eight.
 */
using GameEvent;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI {
    public class LineGroupOff : UIWidget
    {
        #region Auto Generate

        private GameObject mGoLineOff11;
        private GameObject mGoLineOff12;
        private GameObject mGoLineOff13;
        private GameObject mGoLineOff21;
        private GameObject mGoLineOff22;
        private GameObject mGoLineOff31;
        private GameObject mGoLineOff32;
        private GameObject mGoLineOff33;

        public LineGroupOff() {}

        public LineGroupOff(GameObject go) {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mGoLineOff11 = mGo.FindByFullPath("11");
            mGoLineOff12 = mGo.FindByFullPath("12");
            mGoLineOff13 = mGo.FindByFullPath("13");
            mGoLineOff21 = mGo.FindByFullPath("21");
            mGoLineOff22 = mGo.FindByFullPath("22");
            mGoLineOff31 = mGo.FindByFullPath("31");
            mGoLineOff32 = mGo.FindByFullPath("32");
            mGoLineOff33 = mGo.FindByFullPath("33");
        }

        #endregion
        
        /// <summary>
        /// Keys are the child names, and the map is filled only once OnLoad has run.
        /// </summary>
        private  Dictionary<int,LineUnit> mLineUnits = new();

        protected override void OnLoad ()
        {
            OnAutoLoad();
            
            // The map is cleared before adding because Dictionary.Add throws on a key already
            // present, which a second OnLoad would otherwise hit.
            mLineUnits.Clear();
            
            mLineUnits.Add(11,new LineUnit(mGoLineOff11));
            mLineUnits.Add(12,new LineUnit(mGoLineOff12));
            mLineUnits.Add(13,new LineUnit(mGoLineOff13));
            
            mLineUnits.Add(21,new LineUnit(mGoLineOff21));
            mLineUnits.Add(22,new LineUnit(mGoLineOff22));
            
            mLineUnits.Add(31,new LineUnit(mGoLineOff31));
            mLineUnits.Add(32,new LineUnit(mGoLineOff32));
            mLineUnits.Add(33,new LineUnit(mGoLineOff33));
        }

        public void ShowLine(int lineID)
        {
            foreach (var lineUnit in mLineUnits)
            {
                if (lineUnit.Key == lineID)
                {
                    // The off group always lights the left, middle and right parts together.
                    lineUnit.Value.ShowLine(true,true,true);
                }
                else
                {
                    lineUnit.Value.Hide();
                }
            }
        }
    }
}
