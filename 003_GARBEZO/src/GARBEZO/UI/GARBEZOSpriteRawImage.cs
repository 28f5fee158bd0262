/*
 * Lets a raw image take its texture from an asset reference when it wakes up. Awake starts an
 * async load that is cancelled when the object is destroyed. The load resolves the reference as a
 * Sprite and uses that sprite's texture, but only while no texture has been assigned by other
 * code.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using GARBEZO.ResourceManagement;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GARBEZO.UI
{
    public class GARBEZOSpriteRawImage : GARBEZORawImage, ISerializationCallbackReceiver
    {
        [AssetRefLabel("Texture", typeof(Texture))]
        public TextureRef _texture;

        protected override void Awake()
        {
            base.Awake();
            // Forget runs the load without waiting for it, so Awake returns before the texture
            // arrives.
            SetTextureByPathAsync(gameObject.GetCancellationTokenOnDestroy()).Forget();
        }

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize() { }
        
        private async UniTaskVoid SetTextureByPathAsync(CancellationToken cancellationToken)
        {
            if (texture)
            {
                return;
            }

            if (string.IsNullOrEmpty(_texture?.assetPath))
            {
                return;
            }

            var sprite = await _texture.ResolveAsync<Sprite>(this, cancellationToken);
            // This is checked again after the await, so a texture assigned while the load was
            // running is kept.
            if (sprite && !texture)
            {
                texture = sprite.texture;
            }
        }
    }
}
