/*
 * A ScriptableObject asset that holds a blueprint's data string, its source scene name and a piece
 * model.
 */
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class BlueprintTemplate : ScriptableObject
    {
        public string Data;
        public string SourceSceneName;
        public PieceData Model = new PieceData();
    }
}
