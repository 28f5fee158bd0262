/*
 * Holds the troop and scene ids handed to a UI as its data.
 */
using DataModel;
using UnityEngine;

namespace UI
{
    public class UIChatEmoticonsPopData : UIData
    {
        public long troopId;
        public long sceneId;
    }  
}
