/*
 * LOD elements take a context exposing the current LOD and are activated, updated, deactivated or
 * exited; a gear provider reports LOD changes as two ints, and a retriever lists the elements for
 * a LOD.
 */
using System;
using System.Collections.Generic;

namespace Render.LOD
{
    public interface IContext
    {
        int LOD { get; }
    }

    public interface ILODElement 
    {
        IContext Context { set; }
        void Activate();
        void Deactivate();
        void UpdateLOD();
        void OnExit();
    }
    
    public interface ILODGearProvider
    {
        int LOD { get; }
        
        event Action<int, int> OnLODChanged;
    }

    public interface ILODElementRetriever
    {
        ICollection<ILODElement> GetElements(int lod);
    }
}
