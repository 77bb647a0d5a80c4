/*
 * A glow on the ball that times the player's reaction. It cycles between a hidden wait of random
 * length and a visible glow that lasts up to GlowMs. Update advances the timer for the current
 * state; when a glow runs out, Missed fires and a new wait begins. GetPoints scores a kick from
 * how long the glow has been showing, and setting Enabled to false hides the sprite and stops the
 * cycle until it is enabled again or reset.
 */
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using System;
using System.Linq;

namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
    class CGlow
    {
        public delegate void Event(CGlow sender);
        /// <summary>
        /// Disabled ignores Update. NotGlowing counts down to the next glow, and Glowing counts up
        /// towards a miss.
        /// </summary>
        enum TState { Disabled, NotGlowing, Glowing }

        CTextureDrawable Sprite;
        Random Rng = new Random();
        TState State = TState.NotGlowing;
        int NextGlowMs;

        public Event Missed;

        TimeSpan _StateTime;
        public TimeSpan StateTime { get { return _StateTime; } }

        public Vector2 Position
        {
            get { return Sprite.Position; }
            set { Sprite.Position = value; }
        }

        public bool Enabled
        {
            get { return State != TState.Disabled; }
            set
            {
                //Check if no change
                if(Enabled == value)
                    return;

                // Re-enabling always starts a fresh random wait rather than resuming the old
                // state.
                if(value)
                    StartNotGlowing();
                else
                {
                    State = TState.Disabled;
                    Sprite.Visible = false;
                }
            }
        }

        public CGlow(IScenarioSystems scenarioSystems, int zLayer)
        {
            Sprite = new CTextureDrawable(scenarioSystems, zLayer, Constants.BallStartCenter, Textures.FootballGlow) { Alignment = TImageAlignment.Center };
            StartNotGlowing();
        }

        private void StartNotGlowing()
        {
            Sprite.Visible = false;
            // Random.Next excludes its upper bound, so the wait is 1000 to 8999 ms with the
            // current constants.
            NextGlowMs = Rng.Next(Constants.MinNonGlowMs, Constants.MaxNonGlowMs);
            _StateTime = TimeSpan.Zero;
            State = TState.NotGlowing;
        }

        public void Update(GameTime gameTime)
        {
            switch(State)
            {
                default:
                    break;
                case TState.Glowing:
                    _StateTime += gameTime.ElapsedGameTime;

                    //Check if we have gone too long, thus "missing" this glow
                    if(StateTime.TotalMilliseconds >= Constants.GlowMs)
                    {
                        //Fail
                        if(Missed != null)
                            Missed(this);

                        //And restart
                        StartNotGlowing();
                    }
                    break;
                case TState.NotGlowing:
                    _StateTime += gameTime.ElapsedGameTime;

                    //Time to glow
                    if(StateTime.TotalMilliseconds >= NextGlowMs)
                    {
                        //Make glow
                        State = TState.Glowing;
                        Sprite.Visible = true;
                        // The timer restarts at zero so that StateTime measures how long the glow
                        // has been visible, which is what GetPoints scores.
                        _StateTime = TimeSpan.Zero;
                    }
                    break;
            }
        }

        /// <summary>
        /// Kicking with no glow showing returns ErrantKickPoints. Otherwise the first threshold at
        /// or above the elapsed glow time wins, with the thresholds in ascending order; for
        /// example, 450 ms is past 400 but within 500, so it scores 95.
        /// </summary>
        public int GetPoints()
        {
            if(State != TState.Glowing)
                return Constants.ErrantKickPoints;

            //Get points
            foreach(var key in Constants.ReactionThresholds.Keys)
                if(StateTime.TotalMilliseconds <= key)
                    return Constants.ReactionThresholds[key];

            //If we went to long, it gets the final score, same as if we just went below the min threshold
            return Constants.ReactionThresholds.Values.Last();
        }

        /// <summary>
        /// Also re-enables a disabled glow, because StartNotGlowing always sets the NotGlowing
        /// state.
        /// </summary>
        public void Reset()
        {
            StartNotGlowing();
        }
    }
}
