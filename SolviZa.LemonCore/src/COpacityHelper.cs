/*
 * Drives a sprite's opacity through timed fades between shown and hidden, with an on/off switch
 * that can hide it outright. Setting SoftVisibility starts a fade. Update, called each frame with
 * the elapsed game time, advances the fade and pushes the result to the sprite.
 * SetSoftVisibilityWithoutFade jumps straight to either end state. OpaquePercent is the shared
 * fade progress from 0 to 1, and Opacity maps it into the MinOpacity to MaxOpacity band.
 * HardVisibility overrides all of this with opacity 0 and a hidden sprite.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System;

namespace SolviZa.LemonCore {
   internal class COpacityHelper {
      private enum TSoftVisibilityState{FadingIn, FadingOut, Visible, Invisible}
      /// <summary>
      /// Fade progress from 0 (hidden) to 1 (shown), not the drawn opacity; Opacity scales it into
      /// the MinOpacity to MaxOpacity band.
      /// </summary>
      private double OpaquePercent = 1.0;
      private double _MaxOpacity = 1.0;
      public double MaxOpacity {
         get{return _MaxOpacity;}
         // The value is clamped to the range MinOpacity to 1 and pushed to the sprite at once, so
         // the change shows without waiting for Update.
         set{  _MaxOpacity = Math.Max(MinOpacity, Math.Min(1.0, value));
               RefreshManagedSprite();}
      }
      private readonly int MaxFadeInMs;
      private readonly int MaxFadeOutMs;
      private readonly ISprite ManagedSprite;
      /// <summary>
      /// Milliseconds elapsed in the current fade. When a fade reverses partway, this is reseeded
      /// so the new fade carries on from the present opacity instead of jumping.
      /// </summary>
      private double CurFadeMs = 0;
      private readonly double MinOpacity;
      private bool _HardVisibility = true;
      public float Opacity {
         // Example: with MinOpacity 0.2, MaxOpacity 1 and OpaquePercent 0.5, the result is 0.8 *
         // 0.5 + 0.2 = 0.6.
         get{return HardVisibility? (float)((MaxOpacity - MinOpacity) * OpaquePercent + MinOpacity) : 0;}
      }
      public bool HardVisibility {
         get{return _HardVisibility;}
         set{_HardVisibility = value;
            RefreshManagedSprite();}
      }
      private TSoftVisibilityState SoftVisibilityState = TSoftVisibilityState.Visible;
      public bool SoftVisibility {
         // A fade-in counts as visible and a fade-out as hidden, so this reports the target state
         // rather than what is drawn right now.
         get{return SoftVisibilityState == TSoftVisibilityState.FadingIn ||
               SoftVisibilityState == TSoftVisibilityState.Visible;}
         set{
            // Setting the current target again does nothing, so a running fade is not restarted.
            if(value != SoftVisibility){
               if(value){//We're going visible
                  if(SoftVisibilityState == TSoftVisibilityState.Invisible){
                     CurFadeMs = 0;
                  }else{//Out fading
                     // This reverses a fade-out from its current level. Example: OpaquePercent
                     // 0.25 with a 400 ms fade-in gives 100 ms, so the fade-in starts at 25% and
                     // needs 300 ms more.
                     CurFadeMs = OpaquePercent * MaxFadeInMs;
                  }
                  SoftVisibilityState = TSoftVisibilityState.FadingIn;
               }else{//Going invisible
                  if(SoftVisibilityState == TSoftVisibilityState.Visible){
                     CurFadeMs = 0;
                  }else{//In fading
                     // This reverses a fade-in from its current level. Example: OpaquePercent 0.75
                     // with a 400 ms fade-out gives 100 ms, and Update's 1 - 100/400 resumes at
                     // 0.75.
                     CurFadeMs = (1.0 - OpaquePercent) * MaxFadeOutMs;
                  }
                  SoftVisibilityState = TSoftVisibilityState.FadingOut;
               }
            }
         }
      }
      /// <summary>
      /// Update also calls this to finish a fade. CurFadeMs is left alone because the next fade
      /// started from a resting state resets it to 0.
      /// </summary>
      public void SetSoftVisibilityWithoutFade(bool newVisibility) {
         if(newVisibility){
            OpaquePercent = 1;
            SoftVisibilityState = TSoftVisibilityState.Visible;
         }else{
            OpaquePercent = 0;
            SoftVisibilityState = TSoftVisibilityState.Invisible;
         }
         RefreshManagedSprite();
      }
      public COpacityHelper(ISprite managedSprite_, int fadeInMs, int fadeOutMs, bool startSoftVisible) {
         ManagedSprite = managedSprite_;
         MaxFadeInMs = fadeInMs;
         MaxFadeOutMs = fadeOutMs;
         SetSoftVisibilityWithoutFade(startSoftVisible);
      }
      private void RefreshManagedSprite() {
         // A null sprite is allowed; the fade state and Opacity are still tracked.
         if(ManagedSprite != null){
            ManagedSprite.Visible = HardVisibility;
            ManagedSprite.Opacity = Opacity;
         }
      }
      public void Update(GameTime gameTime) {
         // While hard-invisible, a fade freezes: no time accumulates, and it resumes where it
         // stopped once HardVisibility is true again.
         if(HardVisibility){
            switch(SoftVisibilityState) {
               case TSoftVisibilityState.FadingIn://On our way in
                  CurFadeMs += gameTime.ElapsedGameTime.TotalMilliseconds;
                  // Reaching or passing the duration snaps to the end state, so a long frame never
                  // overshoots full or zero opacity. A zero-length fade finishes on the first
                  // Update.
                  if(CurFadeMs >= MaxFadeInMs){
                     SetSoftVisibilityWithoutFade(true);
                  }else{
                     OpaquePercent = CurFadeMs / MaxFadeInMs;
                     RefreshManagedSprite();
                  }
                  return;
               case TSoftVisibilityState.FadingOut://On our way out
                  CurFadeMs += gameTime.ElapsedGameTime.TotalMilliseconds;
                  if(CurFadeMs >= MaxFadeOutMs){
                     SetSoftVisibilityWithoutFade(false);
                  }else{
                     OpaquePercent = 1.0 - (CurFadeMs / MaxFadeOutMs);
                     RefreshManagedSprite();
                  }
                  return;
               case TSoftVisibilityState.Visible:
               case TSoftVisibilityState.Invisible:
                  return;//We're done, pretend as though we're in a constant state
               default:
                  throw new Exception("Unexpected soft visibility state: " + SoftVisibilityState);
            }
         }//else there's nothing left to do--we're hard-invisible
      }
   }
}
