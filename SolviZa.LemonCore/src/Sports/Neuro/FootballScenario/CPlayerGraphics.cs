/*
 * Builds and runs one player's football scene: a background, a goalpost with a glow overlay,
 * animated fans, referees and a football, each placed at an offset from that player's position. Z
 * order is TZOffset added to a base of 1, so the ball's back and front layers straddle the glow
 * and the post. The football's RefCall event is hooked in the constructor and unhooked in Dispose.
 * Update advances the referees and the ball, while Shoot and AnimatingShot go straight to the
 * ball.
 */
using System.Linq;
using System;
using SolviZa.ScenarioFrameworkCore;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace SolviZa.LemonCore.Sports.Neuro.FootballScenario {
   internal class CPlayerGraphics : CPlayerGraphicsBase {
      /// <summary>
      /// Layer offsets from the base z; a higher value draws over a lower one, and the football's
      /// two layers (3 and 6) enclose the glow (4) and the post (5).
      /// </summary>
      private enum TZOffset{
         Background = 0,
         Fans = 1,
         Referees = 2,
         FootballBackground = 3,
         GoalGlow = 4,
         GoalPost = 5,
         FootballForeground = 6
      }
      private readonly Random Rng = new Random();

      private CTextureDrawable Background;
      private CTextureDrawable GoalPost;
      private CTextureDrawable GoalPostGlow;
      private readonly List<CAnimatedDrawable> Fans;
      private readonly List<CReferee> Referees;
      private CFootball Football;
      private readonly CSoundSystem SoundSystem;

      private bool EventsRigged = false;
      public CPlayerGraphics(IScenarioSystems scenarioSystems, CSoundSystem soundSystem_, int playerIndex) {
         // Only player 0 hands a sound system to its football; every other player passes null.
         SoundSystem = (playerIndex == 0)? soundSystem_ : null;
         int baseZ = 1;
         Vector2 playerPosition = FootballConstants.PlayerPositions[playerIndex];
         
         //The background
         CAssetInfo background = Textures.Backgrounds[playerIndex];
         Vector2 center = playerPosition + FootballConstants.BackgroundOffset;
         Background = new CTextureDrawable(scenarioSystems, baseZ, center, background);

         //The goalpost object
         center = playerPosition + FootballConstants.GoalPostCenterOffset;
         GoalPost = new CTextureDrawable(scenarioSystems, baseZ + (int)TZOffset.GoalPost, center, Textures.GoalPost) {
            Alignment = TImageAlignment.Center
         };
         // The glow shares the post's centre, one layer beneath it, and starts invisible until
         // SetGlow raises it.
         GoalPostGlow = new CTextureDrawable(scenarioSystems, baseZ + (int)TZOffset.GoalGlow, center, Textures.GoalPostGlow) {
            Alignment = TImageAlignment.Center,
            Opacity = 0//We're currently off
         };

         // The loop count comes from FanAssets, so FanOffsets needs at least as many entries or
         // indexing throws.
         int fanCount = FootballConstants.FanAssets.Count();
         Fans = new List<CAnimatedDrawable>(fanCount);
         for(int i = 0; i < fanCount; i++){
            center = playerPosition + FootballConstants.FanOffsets[i];
            CAnimatedTextureInfo anim = FootballConstants.FanAssets[i];
            CAnimatedDrawable fan = new CAnimatedDrawable(scenarioSystems, baseZ + (int)TZOffset.Fans, center, anim, true);
            Fans.Add(fan);
         }

         int refCount = FootballConstants.RefereeOffsets.Count();
         Referees = new List<CReferee>(refCount);
         for(int i = 0; i < refCount; i++){
            center = playerPosition + FootballConstants.RefereeOffsets[i];
            CReferee refObj = new CReferee(scenarioSystems, baseZ + (int)TZOffset.Referees, center);
            Referees.Add(refObj);
         }

         // The target is half the draw width times the player index: player 0 gives x 0, and
         // player 1 on a 1024-px-wide screen gives 512.
         int targetX = (int)(scenarioSystems.DrawManager.Width / 2f * playerIndex);
         int foreZ = baseZ + (int)TZOffset.FootballForeground;
         int backZ = baseZ + (int)TZOffset.FootballBackground;
         Football = new CFootball(scenarioSystems, SoundSystem, foreZ, backZ, targetX);
         RigEvents(true);
      }
      public override void Dispose() {
         RigEvents(false);
         SafeDispose.Dispose(ref Background);
         SafeDispose.Dispose(ref GoalPost);
         SafeDispose.Dispose(ref GoalPostGlow);
         SafeDispose.DisposeList(Fans);
         SafeDispose.Dispose(ref Football);
         base.Dispose();
      }
      /// <summary>
      /// EventsRigged stops Dispose from removing a handler that was never added; the add path does
      /// not check it, so adding twice hooks the handler twice.
      /// </summary>
      private void RigEvents(bool add){
         if(add){
            Football.RefCall += Football_RefCall;
         }else if(EventsRigged){
            Football.RefCall -= Football_RefCall;
         }
         
         EventsRigged = add;
      }

      public override void Update(GameTime gameTime) {
         foreach(CReferee refObj in Referees){
            refObj.Update(gameTime);
         }

         Football.Update(gameTime);
      }
      public override bool AnimatingShot {
         get{return Football.Animating;}  
      }
      public override void Shoot(bool success) {
         Football.Shoot(success);
      }
      /// <summary>
      /// The glow is set directly, with no fade; the constructor and Reset start it at 0.
      /// </summary>
      public override void SetGlow(float opacity) {
         GoalPostGlow.Opacity = opacity;
      }
      /// <summary>
      /// The ball and referees are restored and the glow is turned off; the background and fans are
      /// left untouched.
      /// </summary>
      public override void Reset() {
         Football.Reset();
         foreach(CReferee refObj in Referees){
            refObj.Reset();
         }
         GoalPostGlow.Opacity = 0;
      }
      /// <summary>
      /// A score starts every referee's score animation and then raises InvokeScore at the ball's
      /// position; a miss starts only the referees' miss animation.
      /// </summary>
      private void Football_RefCall(CFootball football, bool success) {
         if(success){
            foreach(CReferee refObj in Referees){
               refObj.StartScore();
            }
            InvokeScore(Football.Position);
         }else{
            foreach(CReferee refObj in Referees){
               refObj.StartMiss();
            }
         }
      }
   }
}
