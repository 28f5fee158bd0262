/*
 * Reads a JSON table of named durations on first use and returns the duration for a key. When the
 * key is missing, the table is empty or the load fails, it returns 2. A failed load leaves the
 * cache null, so the next call tries to read the asset again.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Const;
using Newtonsoft.Json;
using GARBEZO;
using UnityEngine;

namespace Utils
{
    public class ModelBattleData
    {
        public Dictionary<string, float> duration = new Dictionary<string, float>();
    }
        
    public class ModelBattleUtils
    {
        private static ModelBattleData mBattleData = null;
        
        private const string ASSET_PATH = "Assets/Res/MapCommon/Unit/UnitBattleConfig.json";

        private static ModelBattleData Read()
        {
            var bytes = GARBEZO.ResourceMgr.LoadTextBytes(ASSET_PATH);
            if (bytes == null || bytes.Length <= 0)
                return null;

            return DataUtility.FromJsonBytes<ModelBattleData>(bytes);
        }

        public static float GetDuration(string dk)
        {
            if (mBattleData == null)
            {
                mBattleData = Read();
            }

            if (mBattleData == null || mBattleData.duration.Count <= 0)
            {
                return 2f;
            }

            return mBattleData.duration.GetValueOrDefault(dk, 2);
        }
    }
}
