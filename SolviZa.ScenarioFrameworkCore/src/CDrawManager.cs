/*
 * Keeps the drawables sorted by ZLayer and draws them each frame through one sprite batch scaled
 * from a fixed virtual size to the real viewport. Draw first lets every drawable prepare, then
 * clears the screen and draws them in list order. The camera matrix and its inverse are built
 * lazily on first use.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
    public class CDrawManager
    {
        public readonly float Width;
        public readonly float Height;

        public Matrix CameraMatrix
        {
            get 
            {
                if (CameraDirty)
                {
                    RecalculateCamera();
                }
                return _CameraMatrix;
            }
        }

        public Matrix InvertedCameraMatrix
        {
            get
            {
                if (CameraDirty)
                {
                    RecalculateCamera();
                }
                return _InvertedCameraMatrix;
            }
        }

        /// <summary>
        /// Animated drawables compare this with their own allowed state to decide whether they
        /// advance.
        /// </summary>
        public int AnimationState;

        public void SetAnimationState<TEnum>(TEnum value)
            where TEnum : struct
        {
            // Unboxing to int works for int-based enums and for int itself; an enum with another
            // underlying type throws InvalidCastException.
            AnimationState = (int)(object)value;
        }

        private SpriteBatch SpriteBatch;
        private GraphicsDevice GraphicsDevice;

        private List<CDrawableBase> Drawables = new List<CDrawableBase>();

        private bool CameraDirty = true;
        private Matrix _CameraMatrix;
        private Matrix _InvertedCameraMatrix;

        public CDrawManager(GraphicsDevice graphicsDevice_, float width_, float height_)
        {
            GraphicsDevice = graphicsDevice_;

            Width = width_;
            Height = height_;

            SpriteBatch = new SpriteBatch(GraphicsDevice);
        }

        public void Draw(GameTime gameTime)
        {
            foreach (CDrawableBase drawable in Drawables)
            {
                // PreRender runs on every drawable before the screen is cleared and the shared
                // batch begins.
                drawable.PreRender();
            }

            GraphicsDevice.Clear(Color.CornflowerBlue);

            // Draws in the list's ZLayer order with the camera scale, so higher layers end on top.
            SpriteBatch.Begin(SpriteSortMode.Deferred, 
                              null,
                              null,
                              null,
                              null,
                              null,
                              CameraMatrix);

            foreach (CDrawableBase drawable in Drawables)
            {
                drawable.Draw(SpriteBatch, gameTime);
            }

            SpriteBatch.End();
        }

        /// <summary>
        /// Inserts before the first drawable with a higher ZLayer, so equal layers keep the order
        /// they were added: into layers 0, 1, 1, 3 a new 1 goes after both existing 1s.
        /// </summary>
        public void AddDrawable(CDrawableBase newDrawable)
        {
            for (int i = 0; i < Drawables.Count; i++)
            {
                if (Drawables[i].ZLayer > newDrawable.ZLayer)
                {
                    Drawables.Insert(i, newDrawable);
                    return;
                }
            }
            Drawables.Add(newDrawable);
        }

        public void RemoveDrawable(CDrawableBase deadDrawable)
        {
            Drawables.Remove(deadDrawable);
        }

        private void RecalculateCamera()
        {
            if (!CameraDirty)
            {
                return;
            }

            CameraDirty = false;

            // Maps virtual units to pixels: a 1280 by 720 viewport over a 640 by 360 virtual size
            // scales by 2 each way. The inverse maps a screen point at 100, 50 back to 50, 25.
            _CameraMatrix = Matrix.CreateScale(GraphicsDevice.Viewport.Width / Width,
                                               GraphicsDevice.Viewport.Height / Height,
                                               1);
            _InvertedCameraMatrix = Matrix.Invert(_CameraMatrix);
            
        }
    }
}
