/*
 * Startup attaches a new Boot component to the game object it is given.
 */
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace GameBootHotfix
{
    public static class Main
    {
        public static void Startup(GameObject gameBoot)
        {
            gameBoot.AddComponent<Boot>();
        }
    }
}
