/*
 * A ScriptableObject asset that holds a list of PieceBehaviour references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    public class PieceCollection : ScriptableObject
    {
        public List<PieceBehaviour> Pieces = new List<PieceBehaviour>();

    }
}
