/*
 * IDStaticParser takes a type id, an index and an optional belong id (0 by default) through Set
 * and returns an int through Get; IDataEditComp writes itself to a Stream.
 */
using GameCommon;
using System;
using System.IO;
using EasyBuildSystem.Features;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Assertions;
using Random = UnityEngine.Random;

namespace EasyBuildSystem.Features
{
    public interface IDStaticParser
    {
        void Set(int typID, int index, int belongID = 0);
        int Get();
    }
}

namespace Extend
{
    public interface IDataEditComp
    {
        void Write(Stream stream);
    }
}
