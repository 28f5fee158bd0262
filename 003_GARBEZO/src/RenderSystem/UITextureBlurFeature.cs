using System.Collections.Generic;
using UnityEngine;

namespace RenderSystem
{
    /// <summary>
    /// The render-pipeline feature that blurs each user's source texture and hands the blurred
    /// copy back to it. The blur runs in the engine's renderer, which the stand-in engine does not
    /// rebuild, so here the feature only keeps its users.
    /// </summary>
    public static class UITextureBlurFeature
    {
        public interface IUser
        {
            Texture GetSourceTexture();
            void SetBlurTexture(Texture texture);
        }

        private static readonly List<IUser> sUsers = new List<IUser>();

        public static IReadOnlyList<IUser> Users => sUsers;

        public static void AddUser(IUser user)
        {
            if (!sUsers.Contains(user))
            {
                sUsers.Add(user);
            }
        }

        public static void RemoveUser(IUser user)
        {
            sUsers.Remove(user);
        }
    }
}
