using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ScenarioFrameworkCore
{
	/*
	 * ISprite:
	 * Contract for things that will appear on the screen.
	 * 
	 * Core methods/properties are assumed to operate as follows:
	 * Position - the x/y position of the *center* of the object
	 * ZLayer - the z index for the object (ordering when drawn)
	 */
	public interface ISprite : IDisposable
    {
        /// <summary>
        /// Higher or lower values change draw order relative to other sprites.
        /// </summary>
        int ZLayer { get; set; }
        bool Visible { get; set; }
        /// <summary>
        /// Centre of the sprite, so placement does not depend on its size.
        /// </summary>
        Vector2 Position { get; set; }
        Color Tint { get; set; }
		/// <summary>
		/// Applied together with Tint when drawing.
		/// </summary>
		float Opacity { get; set; }
    }
}
