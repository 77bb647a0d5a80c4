/*
 * Builds a vertical slider from a bar texture and a draggable ball, and maps the ball's height
 * within its drag bounds to a 0-to-1 Percent, with the top at 1 and the bottom at 0. CMuteSlider
 * adds a toggle button below the bar: dragging near the bottom mutes it, and unmuting near the
 * bottom lifts the ball. Bar must be built before Ball, because the ball's position and bounds
 * come from the bar.
 */
using System;
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.LemonCore.FrontEndScenario
{
    class CSlider : IDisposable
    {
        protected CTextureDrawable Bar;
        protected CDragImage Ball;
        public float Percent
        {
            get
            {
                // For example, bounds Y 100, height 200 and center Y 150 give 1 - 50/200 = 0.75.
                return 1 - ( Ball.Center.Y - Ball.Bounds.Y ) / Ball.Bounds.Height;
            }
            set
            {
                // The value is clamped and inverted, so 0.75 puts the center at 200 * 0.25 + 100 =
                // 150, and 1.5 pins it to the top.
                float clamped = Math.Max( 0, Math.Min( 1, value ) );
                clamped = 1 - clamped;
                float toSet = Ball.Bounds.Height * clamped + Ball.Bounds.Y;
                Ball.Center = new Vector2( Ball.Center.X, toSet );
            }
        }
        public CSlider( IScenarioSystems scenarioSystems, CTouchManager touchManager, Vector2 topCenter, int zBase )
        {
            Bar = new CTextureDrawable( scenarioSystems, zBase, topCenter, Textures.SliderBar );
            Bar.Alignment = TImageAlignment.TopCenter;
            Vector2 ballCenter = Bar.GetRelativePosition( TImageAlignment.Center );
            Vector2 barTopLeft = Bar.GetRelativePosition( TImageAlignment.TopLeft );
            // The bounds span the bar's full height from its top-left corner, with a fixed width
            // of 100.
            Rectangle ballBounds = new Rectangle( (int)barTopLeft.X, (int)barTopLeft.Y, 100, (int)Bar.Height );
            Ball = new CDragImage( scenarioSystems, touchManager, ballCenter, zBase + 1, ballBounds, Textures.SliderBall );
            Ball.DragStyle = TDragStyle.Vertical;
        }
        public virtual void Dispose()
        {
            SafeDispose.Dispose( ref Bar );
            SafeDispose.Dispose( ref Ball );
        }
        public virtual void SetVisible( bool visible )
        {
            Bar.Visible = visible;
            Ball.SetVisible( visible );
        }
    }
    class CMuteSlider : CSlider
    {
        private CToggleButton MuteButton;
        public bool Muted
        {
            get
            {
                return MuteButton.Selected;
            }
            set
            {
                MuteButton.Selected = value;
            }
        }
        public CMuteSlider( IScenarioSystems scenarioSystems, CTouchManager touchManager, Vector2 topCenter, int zBase, CMultiframeTextureInfo buttonTexture, Vector2 bottomCenterOffset )
            : base( scenarioSystems, touchManager, topCenter, zBase )
        {
            Vector2 buttonCenter = Bar.GetRelativePosition( TImageAlignment.BottomCenter );
            buttonCenter += bottomCenterOffset;
            MuteButton = new CToggleButton( scenarioSystems, touchManager, zBase, buttonCenter, buttonTexture, true );
            MuteButton.Clicked += MuteButton_Clicked;
            Ball.Moved += Ball_Moved;
        }

        public override void  Dispose()
        {
 	        // The button is disposed first, then the base releases the bar and the ball.
 	        SafeDispose.Dispose(ref MuteButton);
            base.Dispose();
 	 
        }

        public override void  SetVisible( bool visible )
        {
 	        base.SetVisible( visible );
            MuteButton.SetVisible( visible );
        }

        void MuteButton_Clicked( CButtonBase sender )
        {
            // The ball is raised only when the button is unmuted and the ball sits below
            // MuteThreshold, so 0.005 becomes 0.2 and the position no longer reads as muted.
            if ( !Muted && Percent < Constants.MuteThreshold )
            {
                Percent = Math.Max( Percent, Constants.UnMutePercent );
            }
        }
        void Ball_Moved( CDragImage sender )
        {
            // A Percent below 0.01 mutes and anything higher unmutes, overriding the button.
            Muted = Percent < Constants.MuteThreshold;
        }
    }
}
