/*
 * Shows a server's id and, optionally, its map name in a small widget. Refresh writes the id at
 * once. When the name is wanted, it starts an async fetch of the server's basic record bound to
 * the widget's GameObject lifetime, and that fetch fills the name text when it completes.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    [UINodeDescribe("Assets/Res/UI/Prefab/Map/ServerName.prefab")]
    public class UIServerNameUnit : UIWidget
    {
        #region FrameWork Auto Generate
        //===================================================
        //        !!!Attention!!!
        //===================================================

        private GARBEZOText mGARBEZOTextID;
        private GARBEZOText mGARBEZOTextName;

        #region Constructor
        public UIServerNameUnit()
        {
        }

        public UIServerNameUnit(GameObject go)
        {
            GameObject = go;
        }
        #endregion

        private void OnAutoLoad()
        {
            mGARBEZOTextID = mGo.GetComponent<GARBEZOText>("ID");
            mGARBEZOTextName = mGo.GetComponent<GARBEZOText>("Name");
        }
        #endregion

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// With showChangeName true, the Name text keeps whatever it held until the fetch finishes.
        /// </summary>
        public void Refresh(int serverId, bool showChangeName = true)
        {
            mGARBEZOTextID.text = UIHelper.GetServerName(serverId);
            if (showChangeName)
            {
                // The token ends when the GameObject is destroyed, so a fetch still running then
                // is cancelled instead of writing to a destroyed text.
                RefreshServerName(serverId, mGo.GetCancellationTokenOnDestroy()).Forget();
            }
            else
            {
                mGARBEZOTextID.text = UIHelper.GetServerName(serverId);
                mGARBEZOTextName.text = string.Empty;
            }
        }
        
        async UniTaskVoid RefreshServerName(int serverId, CancellationToken token)
        {
            var basicRecord = await G.Player.GetMeta<SceneMeta>().GetServerBasicRecordCacheAsync(serverId, token);
            // A null or empty map name clears the text instead of leaving an earlier server's
            // name.
            if (string.IsNullOrEmpty(basicRecord.serverMapName))
            {
                mGARBEZOTextName.text = string.Empty;
            }
            else
            {
                mGARBEZOTextName.text =  basicRecord.serverMapName;
            }
        }
    }
}
