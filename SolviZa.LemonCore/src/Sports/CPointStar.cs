/*
 * Moves a point value, drawn as text over an optional star, in a straight line from a start
 * position to an end position at a fixed speed. Update advances it by the elapsed time. It sets
 * Arrived once the end is reached or passed, and after that the sprites stay put.
 */
using System;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.Sports
{
  class CPointStar: IDisposable
  {
    public readonly int Points;

    readonly Vector2 Velocity;
    readonly Vector2 EndPos;

    CTextureDrawable StarSprite;
    CImageTextDrawable TextSprite;

    bool _Arrived = false;
    public bool Arrived { get { return _Arrived; } }

    public CPointStar(IScenarioSystems scenarioSystems, int zBase, Vector2 startPos, Vector2 endPos_, float speed, int points_, double scale)
    {
      Points = points_;
      EndPos = endPos_;

      // The direction is scaled to speed, so each frame moves speed times the elapsed
      // milliseconds.
      Velocity = EndPos - startPos;
      Velocity.Normalize();
      Velocity *= speed;

      // Star Sprite 

      if (Points > 0)
      {
        // Only positive points get a star, and non-positive points get red text; scale resizes the
        // star, with its size truncated to whole units.
        StarSprite = new CTextureDrawable(scenarioSystems, zBase, startPos, SportsTextures.PointStar);
        StarSprite.Alignment = TImageAlignment.Center;
        StarSprite.Width = (int)(StarSprite.Width * scale);
        StarSprite.Height = (int)(StarSprite.Height * scale);
      }

      var text = points_.ToString("N0");

      TextSprite = new CImageTextDrawable(scenarioSystems, zBase + 1, // +1 is so that text appears above Star
        startPos, SportsFonts.PointStar, text);
      TextSprite.Alignment = TImageAlignment.Center;
      TextSprite.Scale = (float)scale;
      TextSprite.Tint = Points > 0 ? Color.White : Color.Red;
    }

    public void Dispose()
    {
      SafeDispose.Dispose(ref StarSprite);
      SafeDispose.Dispose(ref TextSprite);
    }

    public void Update(GameTime gameTime)
    {
      if (Arrived)
      {
        // Done.
        return;
      }

      // Move towards end.
      var prospectivePos = TextSprite.Position + Velocity * gameTime.ElapsedGameTime.Milliseconds;
      // The text sprite always exists, so its position serves as the position of both sprites.
      var oldPos = TextSprite.Position;

      // Did we go past the destination?
      var afterDelta = EndPos - prospectivePos;
      var beforeDelta = EndPos - oldPos;
      // A sign change on either axis means the end was reached or passed. Example: end X is 100
      // and speed is 0.5, so 16 ms frames move 8 per frame; from X 96 the next position is 104,
      // the X delta goes from 4 to -4, and the star snaps to 100. An axis with no travel keeps
      // sign 0 and never triggers this.
      if (Math.Sign(afterDelta.X) != Math.Sign(beforeDelta.X) || Math.Sign(afterDelta.Y) != Math.Sign(beforeDelta.Y))
      {
        // We went past the destination.
        _Arrived = true;
        prospectivePos = EndPos;
      }

      // Update position
      if (StarSprite != null)
        StarSprite.Position = prospectivePos;
      TextSprite.Position = prospectivePos;
    }
  }
}
