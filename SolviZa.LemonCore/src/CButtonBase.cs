/*
 * Wraps a rectangular touch area as a button: derived classes call InitTouchArea, which subscribes
 * to the area's Clicked, Pressed and MovedOut events, and each event is routed through an
 * overridable Handle method. The default click handling raises the public Clicked delegate, and
 * Dispose unsubscribes the touch handlers again.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore
{
    internal abstract class CButtonBase : IDisposable
    {
        public SimpleDelegate<CButtonBase> Clicked;
        private CTouchEventArea TouchArea;

        /// <summary>
        /// Builds the rectangle centred on center and truncates each value to int, so center
        /// (200,100) with width 120 and height 50 gives Rectangle(140, 75, 120, 50).
        /// </summary>
        protected void InitTouchArea(CTouchManager touchManager, Vector2 center, float width, float height)
        {
            Rectangle rect = new Rectangle((int)(center.X - width / 2f), (int)(center.Y - height / 2f), (int)width, (int)height);
            TouchArea = new CTouchEventArea(touchManager, rect);
            RigEvents(true);
        }

        public virtual void Dispose()
        {
            RigEvents(false);
        }

        /// <summary>
        /// Stays false until InitTouchArea subscribes, so Dispose on a button whose touch area was
        /// never created skips the removal instead of dereferencing a null TouchArea.
        /// </summary>
        private bool EventsRigged = false;
        private void RigEvents(bool add)
        {
            if(add)
            {
                TouchArea.Clicked += new SimpleDelegate<CTouchEventArea>(TouchArea_Clicked);
                TouchArea.Pressed += new SimpleDelegate<CTouchEventArea>(TouchArea_Pressed);
                TouchArea.MovedOut += new SimpleDelegate<CTouchEventArea>(TouchArea_MovedOut);
            }
            else
            {
                if (EventsRigged)
                {
                    // Removal works with fresh delegate instances because delegates compare equal
                    // by target and method.
                    TouchArea.Clicked -= new SimpleDelegate<CTouchEventArea>(TouchArea_Clicked);
                    TouchArea.Pressed -= new SimpleDelegate<CTouchEventArea>(TouchArea_Pressed);
                    TouchArea.MovedOut -= new SimpleDelegate<CTouchEventArea>(TouchArea_MovedOut);
                }
            }
            EventsRigged = add;
        }

        public virtual void SetVisible(bool visible)
        {
            TouchArea.Enabled = visible;
        }

        protected void InvokeClicked()
        {
            if (Clicked != null)
            {
                Clicked(this);
            }
        }

        private void TouchArea_Clicked( CTouchEventArea sender)
        {
            HandleClicked();
        }

        protected virtual void HandleClicked()
        {
            InvokeClicked();
        }

        private void TouchArea_MovedOut( CTouchEventArea sender)
        {
            HandleMovedOut();
        }

        protected virtual void HandleMovedOut()
        {
        }

        private void TouchArea_Pressed( CTouchEventArea sender)
        {
            HandlePressed();
        }

        protected virtual void HandlePressed()
        {
        }
    }
}
