/*
 * Provides pixel buffers for tiling floor textures. PieceTextureDataBase holds a width, height and
 * row-major color array and can cut sub-rectangles from it. PieceTextureDataTemp fills that array
 * by resampling a texture to a chosen size. PieceTextureData wraps a target Texture2D and writes
 * source pixels into it, either once or repeated as tiles. The tiling writers are async and yield
 * a frame after every nine SetPixels calls; none of the writers upload, so ApplySelf must run
 * afterwards.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;

namespace EasyBuildSystem.Features
{
    [Serializable]
    public class PieceTextureDataBase
    {
        public int mWidth;
        public int mHeight;
        public Color[] mTempColors;


        /// <summary>
        /// Only the size is taken here; mTempColors stays unset unless a subclass fills it, as
        /// PieceTextureDataTemp does.
        /// </summary>
        public PieceTextureDataBase(Texture2D texture)
        {
            D.I?.InfoFormat("Set texture: {0} {1}", texture.width, texture.height);
            mWidth = texture.width;
            mHeight = texture.height;
        }

        public Color[] GetColors()
        {
            return mTempColors;
        }

        /// <summary>
        /// A request for the whole buffer returns the stored array itself, not a copy. Otherwise w
        /// and h are clipped to the buffer and the block is copied row by row; with mWidth 4, a 2
        /// by 1 request at (1, 2) returns source indices 9 and 10.
        /// </summary>
        public Color[] GetColors(int x, int y, int w, int h)
        {
            if (w == mWidth && h == mHeight && x == 0 && y == 0)
            {
                return mTempColors;
            }

            w = Mathf.Min(w, mWidth - x);
            h = Mathf.Min(h, mHeight - y);
            var colors = new Color[w * h];
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    colors[i + j * w] = mTempColors[x + i + (y + j) * mWidth];
                }
            }

            return colors;
        }
    }

    public class PieceTextureDataTemp : PieceTextureDataBase
    {
        public PieceTextureDataTemp(Texture2D texture, int width, int height, float u = 1, float v = 1) : base(texture)
        {
            mWidth = width;
            mHeight = height;
            if (width == texture.width && height == texture.height)
            {
                // GetPixels needs the texture to be readable.
                mTempColors = texture.GetPixels();
                return;
            }
            // u and v set how much of the texture is spanned; with width 4 and u 1 the samples
            // fall at 0, 0.25, 0.5 and 0.75.
            var xStep = u / width;
            var yStep = v / height;

            mTempColors = new Color[width * height];
            for (int i = 0; i < width; i++)
            {
                for (int j = 0; j < height; j++)
                {
                    mTempColors[i + j * width] = texture.GetPixelBilinear(i * xStep, j * yStep);
                }
            }
        }
    }
    /// <summary>
    /// 支持循环采样后进行填充
    /// </summary>
    [Serializable]
    public class PieceTextureData : PieceTextureDataBase
    {
        /// <summary>
        /// Number of SetPixels blocks written before yielding one frame.
        /// </summary>
        const int mMaxCalculateCount = 9;

        public Texture2D mTexture2D;
        public FloorSkinCombineTool.FloorTextureCombineType mType;

        public PieceTextureData(Texture2D texture) : base(texture)
        {
            mTexture2D = texture;
        }

        public void Fill(PieceTextureDataBase textureData, int startX, int startY)
        {
            Fill(startX, startY, textureData.mWidth, textureData.mHeight, textureData.GetColors());
        }

        /// <summary>
        /// Only the upper edges are checked; a block that overruns the texture, or whose color
        /// count differs from width times height, is rejected without writing.
        /// </summary>
        public void Fill(int startX, int startY, int width, int height, Color[] color)
        {
            if (startX + width > mWidth || startY + height > mHeight)
            {
                D.I?.ErrorFormat("Fill out of range: {0} {1} {2} {3}", startX, startY, width, height);
                return;
            }

            if (width * height != color.Length)
            {
                D.I?.ErrorFormat("Fill color length not match: {0} {1} {2} {3}", startX, startY, width, height);
                return;
            }

            mTexture2D.SetPixels(startX, startY, width, height, color);
        }
        /// <summary>
        /// End coordinates are exclusive and both corners are clamped to the texture; start (-2, 0)
        /// with end (3, 2) paints 3 by 2 pixels from (0, 0).
        /// </summary>
        public void Fill(int startX, int startY, int endX, int endY, Color color)
        {
            startX = Mathf.Max(startX, 0);
            startY = Mathf.Max(startY, 0);
            endX = Mathf.Min(endX, mWidth);
            endY = Mathf.Min(endY, mHeight);
            var fillColor = new Color[(endX - startX) * (endY - startY)];
            for (int i = 0; i < fillColor.Length; i++)
            {
                fillColor[i] = color;
            }

            mTexture2D.SetPixels(startX, startY, endX - startX, endY - startY, fillColor);
        }


        /// <summary>
        /// isStartOriginal aligns tiles to multiples of the source size, so a fill starting
        /// mid-tile begins mid-image; otherwise whole copies are stamped starting exactly at startX
        /// and startY.
        /// </summary>
        public async UniTask FillWithLoop(PieceTextureDataBase textureData, int startX, int startY, int fillWidth, int fillHeight,bool isStartOriginal = false, CancellationToken token = default)
        {
            if (isStartOriginal)
            {
                await FillWithLoopWithOriginal(startX, startY, textureData, fillWidth, fillHeight, token);
            }
            else
            {
                await FillWithLoop(startX, startY, textureData.mWidth, textureData.mHeight,
                    textureData.GetColors(), fillWidth, fillHeight, token);
            }
        }


        public async UniTask FillWithLoopWithOriginal(int startX, int startY,
            PieceTextureDataBase textureData, int fillWidth, int fillHeight, CancellationToken token = default)
        {
            fillWidth = Mathf.Min(fillWidth, mWidth - startX);
            fillHeight = Mathf.Min(fillHeight, mHeight - startY);

            if (fillHeight <= 0 || fillWidth <= 0)
            {
                D.I?.ErrorFormat("Fill out of range: {0} {1} {2} {3}", startX, startY, fillWidth, fillHeight);
                return;
            }

            int calculateCount = 0;
            var curTime = Time.realtimeSinceStartup;
            int width = textureData.mWidth;
            int height = textureData.mHeight;
            int endX = startX + fillWidth;
            int endY = startY + fillHeight;

            // Tile index range covering the fill; with source width 4, startX 6 and fillWidth 5
            // this gives tiles 1 and 2, a 2-pixel strip from source column 2 at x 6 and a 3-pixel
            // strip from column 0 at x 8.
            var startLoopX = Mathf.FloorToInt((float)startX / width);
            var endLoopX = Mathf.CeilToInt((float)(startX + fillWidth) / width);
            var startLoopY = Mathf.FloorToInt((float)startY / height);
            var endLoopY = Mathf.CeilToInt((float)(startY + fillHeight) / height);

            for (var x = startLoopX; x < endLoopX; x++)
            {
                for (var y = startLoopY; y < endLoopY; y++)
                {
                    int startSingleTextXPos = x * width;
                    int endSingleTextXPos = (x + 1) * width;

                    int startSingleTextYPos = y * height;
                    int endSingleTextYPos = (y + 1) * height;

                    var startCalXPos = Mathf.Max(startX, startSingleTextXPos);
                    var startCalYPos = Mathf.Max(startY, startSingleTextYPos);


                    var endCalXPos = Mathf.Min(endX, endSingleTextXPos);
                    var endCalYPos = Mathf.Min(endY, endSingleTextYPos);

                    var colors = textureData.GetColors(startCalXPos - startSingleTextXPos,
                        startCalYPos - startSingleTextYPos, endCalXPos - startCalXPos,
                        endCalYPos - startCalYPos);

                    //因为是平铺会重复填充所以使用循环填充逻辑
                    mTexture2D.SetPixels(startCalXPos, startCalYPos, endCalXPos - startCalXPos,
                        endCalYPos - startCalYPos, colors);

                    if (++calculateCount < mMaxCalculateCount) continue; //每九次分帧进行处理
                    calculateCount = 0;
                    // Cancellation is checked only after a yield, so a cancelled fill leaves the
                    // texture partly written.
                    await UniTask.NextFrame();
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }

            // calculateCount here is only the remainder since the last yield, not the total.
            D.I?.InfoFormat("FillWithLoopWithOriginal cost time: {0} {1}", Time.realtimeSinceStartup - curTime,
                calculateCount);
        }

        /// <summary>
        /// 重复采样后进行填充
        /// </summary>
        public async UniTask FillWithLoop(int startX, int startY, int width, int height, Color[] color, int fillWidth,
            int fillHeight, CancellationToken token = default)
        {
            // Clipping to the texture happens before the tile count, so a fill running past the
            // edge loses its partial tiles.
            fillWidth = Mathf.Min(fillWidth, mWidth - startX);
            fillHeight = Mathf.Min(fillHeight, mHeight - startY);

            if (fillHeight <= 0 || fillWidth <= 0)
            {
                D.I?.ErrorFormat("Fill out of range: {0} {1} {2} {3}", startX, startY, fillWidth, fillHeight);
                return;
            }

            int calculateCount = 0;
            var curTime = Time.realtimeSinceStartup;
            // Integer division keeps whole tiles only; with fillWidth 10 and width 4, two copies
            // are written and the last 2 columns stay untouched.
            var loopX = fillWidth / width;
            var loopY = fillHeight / height;

            for (int i = 0; i < loopX; i++)
            {
                for (int j = 0; j < loopY; j++)
                {
                    //因为是平铺会重复填充所以使用循环填充逻辑
                    mTexture2D.SetPixels(startX + i * width, startY + j * height, width, height, color);
                    if (++calculateCount < mMaxCalculateCount) continue; //每九次分帧进行处理
                    calculateCount = 0;
                    await UniTask.NextFrame();
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }

            D.I?.InfoFormat("FillWithLoopWithOriginal cost time: {0}", Time.realtimeSinceStartup - curTime);
        }

        /// <summary>
        /// Uploads all pending SetPixels writes to the GPU texture.
        /// </summary>
        public void ApplySelf()
        {
            mTexture2D.Apply();
        }
    }
}
