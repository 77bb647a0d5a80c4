/*
 * Shows text wrapped to a pixel width by drawing it once into its own render target, then drawing
 * that texture each frame. Recalculate works through three dirty flags in a fixed order. Changed
 * text is re-wrapped and measured, which can dirty the rendering and the position; a dirty
 * rendering is redrawn into the target; a dirty position is recomputed from the measured size. The
 * first frame after a resume also forces a redraw of the target.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
    public class CWrapTextDrawable : CTextDrawableBase
    {
        /// <summary>
        /// The default of -1 turns wrapping off; any change marks the text for re-wrapping.
        /// </summary>
        public virtual int MaxWidthPx
        {
            get 
            {
                return _MaxWidthPx;
            }
            set
            {
                if (_MaxWidthPx == value)
                {
                    return;
                }
                _MaxWidthPx = value;
                TextDirty = true;
            }
        }

        /// <summary>
        /// -1 means no height limit.
        /// </summary>
        public virtual int MaxHeightPx
        {
            get
            {
                return _MaxHeightPx;
            }
        }

        public bool Ellipsis
        {
            get 
            { 
                return _Ellipsis;
            } 
        }


        private string ShownText;
        private Vector2 TextSize;
        private GraphicsDevice GraphicsDevice;
        private RenderTarget2D RenderTarget;
        private SpriteBatch LocalSpriteBatch;
        private CResumeManager ResumeManager;

        private bool RenderDirty = true;
        private int _MaxWidthPx = -1;
        private int _MaxHeightPx = -1;



        private bool _Ellipsis;


        public CWrapTextDrawable(IScenarioSystems scenarioSystems, int zLayer_, Vector2 position_, CAssetInfo fontInfo, string text_)
            : base(scenarioSystems, zLayer_, position_, fontInfo, text_)
        {
            GraphicsDevice = scenarioSystems.AppSystems.GraphicsDevice;
            LocalSpriteBatch = new SpriteBatch(GraphicsDevice);

            ResumeManager = scenarioSystems.AppSystems.Platform.GetResumeManager();
            // The handler is removed again in Dispose, so the resume manager stops calling a
            // disposed drawable.
            ResumeManager.FirstResumeFrame += FirstResumeFrameHandler;
        }

        public override void Dispose()
        {
            ResumeManager.FirstResumeFrame -= FirstResumeFrameHandler;
            SafeDispose.Dispose(ref LocalSpriteBatch);
            SafeDispose.Dispose(ref RenderTarget);
            base.Dispose();
        }

        private void FirstResumeFrameHandler(CResumeManager sender)
        {
            RenderDirty = true;
        }

        private void Render()
        {
            // The old target is disposed first because its size may no longer fit the text.
            SafeDispose.Dispose(ref RenderTarget);
            // At least one pixel each way, as empty text measures zero and a target can't be.
            RenderTarget = new RenderTarget2D(GraphicsDevice, Math.Max(1, (int)TextSize.X), Math.Max(1, (int)TextSize.Y));

            GraphicsDevice.SetRenderTarget(RenderTarget);
            // Clearing to transparent leaves only the glyphs visible when the target is drawn over
            // the scene.
            GraphicsDevice.Clear(Color.Transparent);

            LocalSpriteBatch.Begin();
            LocalSpriteBatch.DrawString(Font, ShownText, Vector2.Zero, DrawColor);
            LocalSpriteBatch.End();
            
            // Setting null sends drawing back to the back buffer.
            GraphicsDevice.SetRenderTarget(null);

            RenderDirty = false;
        }






        protected override void DrawSprite(SpriteBatch spriteBatch)
        {
            // White leaves the target's colors unchanged, since DrawColor was applied when the
            // text was rendered.
            spriteBatch.Draw(RenderTarget, DrawPosition, Color.White);
        }

        public override void Recalculate()
        {
            if (!PositionDirty && !TextDirty && !RenderDirty)
            {
                return;
            }

            // Text goes first because it can set both RenderDirty and PositionDirty for the steps
            // below.
            if (TextDirty)
            {
                GetTextSize();
            }

            if (RenderDirty)
            {
                Render();
            }

            if (PositionDirty)
            {
                DrawPosition = CalculateDrawPosition(Position, TextSize, Alignment);
                PositionDirty = false;
            }
        }



        

        private Vector2 GetTextSize()
        {
            if (TextDirty)
            {
                // Position is marked dirty only when the measured size actually changes.
                Vector2 previousSize = TextSize;
                CalculateDimentions();
                TextSize = Font.MeasureString(ShownText);
                if (previousSize != TextSize)
                {
                    PositionDirty = true;
                }
                TextDirty = false;
                RenderDirty = true;
            }
            return TextSize;
        }

        /// <summary>
        /// Re-wraps first if the text is dirty, so the height is current even before the next draw.
        /// </summary>
        public float GetMeasuredTextHeight()
        {
            GetTextSize();
            return TextSize.Y;
        }

        private void CalculateDimentions()
        {
            // Empty text, or no width limit, is shown unchanged without any wrapping.
            if (Text == "" || MaxWidthPx == -1)
            {
                ShownText = Text;
                return;
            }

            ShownText = "";
            bool doneBreaking = false;
            int i = 0;

            bool fullStringShown = false;

            while (!doneBreaking)
            {
                char textChar = Text[i];
                bool lastChar = (i == Text.Length - 1);

                // A character the font lacks that is not whitespace is left out of the shown text.
                if (Font.Characters.Contains(textChar) ||
                    char.IsWhiteSpace(textChar))
                {
                    ShownText += textChar;

                    bool weCouldBreak = (textChar == ' ' || textChar == '\t');
                    bool charsAreDone = (textChar == '\n');

                    Vector2? measuredSize = null;

                    // Width is only measured at break points, newlines and the end, so a single
                    // word wider than the limit stays on one line.
                    if (weCouldBreak || charsAreDone || lastChar)
                    {
                        measuredSize = Font.MeasureString(ShownText);
                        // Only the line that the character just added ends is held to the limit,
                        // so an earlier line wider than it does not push each later word onto its
                        // own line.
                        if (Font.MeasureString(ShownText.Substring(ShownText.LastIndexOf('\n', Math.Max(0, ShownText.Length - 2)) + 1)).X > MaxWidthPx)
                        {
                            // With a limit of 100 and "aaa bbb " measuring 110 at the second
                            // space, the last space before it, at index 3, becomes a newline,
                            // leaving "aaa" and then "bbb " on the next line.
                            string beforeSplit = ShownText.Substring(0, ShownText.Length - 1);
                            int lastWhitespace = beforeSplit.LastIndexOfAny(new char[] { ' ', '\t' });

                            if (lastWhitespace >= 0)
                            {
                                ShownText = ShownText.Substring(0, lastWhitespace) + '\n' + ShownText.Substring(lastWhitespace + 1);

                                // A wrap ends a line, which lets the height check below run.
                                charsAreDone = true;
                            }
                        }
                    }

                    
                    if (MaxHeightPx != -1 && (charsAreDone || lastChar) )
                    {
                        if (measuredSize == null)
                        {
                            measuredSize = Font.MeasureString(ShownText);
                        }
                        // Once the text is taller than the limit, everything from the last newline
                        // on is cut and scanning stops, so only the lines before it remain.
                        if (measuredSize.Value.Y > MaxHeightPx)
                        {
                            int lastNewLine = ShownText.LastIndexOf('\n');
                            ShownText = ShownText.Substring(0, lastNewLine);
                            doneBreaking = true;
                        }
                    }
                }

                if (lastChar)
                {
                    doneBreaking = true;
                    fullStringShown = true;
                }


                i++;
            }

            // Only a cut string gets an ellipsis. Its last three characters are replaced, so
            // "Hello wor" becomes "Hello ...".
            if (!fullStringShown && Ellipsis)
            {
                ShownText = ShownText.Substring(0, ShownText.Length - 3);
                ShownText += "...";
            }
        }
    }
}
