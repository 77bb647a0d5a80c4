/*
 * Groups several sprites so they act as one: each property setter passes the value to every
 * member, adding that member's stored Z and position offsets, while the getters read the base
 * sprite given to the constructor. A sprite added later is first brought in line with the group's
 * current state, so it matches the rest however late it joins. Dispose disposes every member and
 * empties the list.
 */
using System;
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore
{
    internal class CSpriteCollection : ISprite
    {
        /// <summary>
        /// Pairs a member sprite with its offsets from the group; the offsets are fixed when the
        /// sprite is added and reapplied on every later ZLayer or Position change.
        /// </summary>
        private class CCollectedSprite
        {
            public readonly ISprite Sprite;
            public readonly int ZOffset;
            public readonly Vector2 PositionOffset;

            public CCollectedSprite(ISprite sprite_, int zOffset_, Vector2 positionOffset_)
            {
                this.Sprite = sprite_;
                this.ZOffset = zOffset_;
                this.PositionOffset = positionOffset_;
            }
        }

        /// <summary>
        /// Index 0 holds the base sprite from the constructor, with zero offsets, so its values are
        /// the group's values.
        /// </summary>
        private List<CCollectedSprite> Collection = new List<CCollectedSprite>();

        public CSpriteCollection(ISprite baseSprite)
        {
            // The base sprite keeps its own current state, and it becomes the reference that every
            // getter reads.
            this.AddSprite(baseSprite, 0, Vector2.Zero);
        }

        public void Dispose()
        {
            foreach (var iCollected in Collection)
            {
                iCollected.Sprite.Dispose();
            }
            Collection.Clear();
        }

        public void AddSprite(ISprite sprite, int zOffset, Vector2 positionOffset)
        {
            var newCollected = new CCollectedSprite(sprite, zOffset, positionOffset);
            Collection.Add(newCollected);
            // The first sprite is skipped because the getters would read that same sprite; later
            // ones copy the group's state. For example, a group at ZLayer 10 with a zOffset of 2
            // puts the new sprite on layer 12.
            if (Collection.Count > 1)
            {
                sprite.ZLayer = this.ZLayer + zOffset;
                sprite.Visible = this.Visible;
                sprite.Position = this.Position + positionOffset;
                sprite.Tint = this.Tint;
                sprite.Opacity = this.Opacity;
            }
        }

        public int ZLayer
        {
            get { return this.Collection[0].Sprite.ZLayer; }
            set
            {
                foreach (var iCollected in Collection)
                {
                    iCollected.Sprite.ZLayer = value + iCollected.ZOffset;
                }
            }
        }

        public Boolean Visible
        {
            get { return this.Collection[0].Sprite.Visible; }
            set
            {
                foreach (var iCollected in Collection)
                {
                    iCollected.Sprite.Visible = value;
                }
            }
        }

        public Vector2 Position
        {
            get { return this.Collection[0].Sprite.Position; }
            set
            {
                // Each member keeps its offset from the group position: setting (100, 50) puts a
                // member with offset (8, -4) at (108, 46).
                foreach (var iCollected in Collection)
                {
                    iCollected.Sprite.Position = value + iCollected.PositionOffset;
                }
            }
        }

        public Color Tint
        {
            get { return this.Collection[0].Sprite.Tint; }
            set
            {
                foreach (var iCollected in Collection)
                {
                    iCollected.Sprite.Tint = value;
                }
            }
        }

        public float Opacity
        {
            get { return this.Collection[0].Sprite.Opacity; }
            set
            {
                foreach (var iCollected in Collection)
                {
                    iCollected.Sprite.Opacity = value;
                }
            }
        }
    }
}
