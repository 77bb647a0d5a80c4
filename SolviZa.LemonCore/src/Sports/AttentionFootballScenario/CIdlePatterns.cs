/*
 * Moves a single position in an idle pattern chosen by a difficulty entry from
 * Constants.DifficultyInfos, with the index clamped to that table. Update runs once per frame: it
 * adds the elapsed time to StateTime and lets the current state move the position along a straight
 * line or a sine-shaped arc, or hold it and then jump it to a random point. Start picks the first
 * path from IdleStyle, and each finished path sets up the next one. This goes on until Reset puts
 * the position back at Constants.BallStartCenter and the state back to Start.
 */
using System;
using Microsoft.Xna.Framework;
using SolviZa.ScenarioFrameworkCore;
using SolviZa.LemonCore.Sports;

namespace SolviZa.LemonCore.Sports.AttentionFootballScenario
{
    internal class CIdlePatterns
    {
        private enum TState
        {
            Start,
            MoveToLeftPoint,
            MoveToRightPoint,
            ArcToLeftPoint,
            ArcToRightPoint,
            MoveToArbitraryPoint,
            HoldAndPop,
        }

        /// <summary>
        /// Set once at construction; when false, Reset ignores any index passed in and keeps the
        /// current difficulty.
        /// </summary>
        private readonly bool AutoAdjust;
        private Random Rng = new Random();
        private int _DifficultyIndex;
        private Vector2 _Position;
        private CDifficultyInfo DifficultyInfo;
        private TState State;
        /// <summary>
        /// Time spent in the current state; Update adds to it each frame, arcs and pops read it,
        /// and lines ignore it.
        /// </summary>
        private TimeSpan StateTime;
        private Vector2 StartPos;
        private Vector2 EndPos;
        private double LineDist2;
        private Vector2 LineDirection;
        private double ArcTime;

        public int DifficultyIndex { get { return _DifficultyIndex; } }
        public Vector2 Position { get { return _Position; } }

        public CIdlePatterns(CGameData gameSettings)
        {
            AutoAdjust = gameSettings.AutoAdjustDifficulty;
            InternalReset(gameSettings.DifficultyIndex);
        }

        private void SetDifficultyIndex(int difficultyIndex_)
        {
            // Clamps the index into the table range, so with five entries an index of 7 becomes 4
            // and -1 becomes 0.
            _DifficultyIndex = Math.Max(0, Math.Min(Constants.DifficultyInfos.Length - 1, difficultyIndex_));
            DifficultyInfo = Constants.DifficultyInfos[DifficultyIndex];
        }

        public void Reset(int? difficultyIndex_ = null)
        {
            // A new index is taken only when auto-adjust is on; otherwise the pattern restarts at
            // its current difficulty.
            if (difficultyIndex_.HasValue && AutoAdjust)
                InternalReset(difficultyIndex_.Value);
            else
                InternalReset(DifficultyIndex);
        }

        private void InternalReset(int difficultyIndex_)
        {
            SetDifficultyIndex(difficultyIndex_);
            State = TState.Start;
            _Position = Constants.BallStartCenter;
            StateTime = TimeSpan.Zero;
        }

        public void Update(GameTime gameTime)
        {
            StateTime += gameTime.ElapsedGameTime;

            switch (State)
            {
                case TState.Start:
                    Start();
                    break;
                case TState.MoveToLeftPoint:
                case TState.MoveToRightPoint:
                case TState.MoveToArbitraryPoint:
                    UpdateLine(gameTime);
                    break;
                case TState.ArcToLeftPoint:
                case TState.ArcToRightPoint:
                    UpdateArc(gameTime);
                    break;
                case TState.HoldAndPop:
                    UpdateHoldAndPop(gameTime);
                    break;
                default:
                    throw new Exception("Unexpected pattern state: " + State);
            }
        }

        private void Start()
        {
            switch (DifficultyInfo.IdleStyle)
            {
                case TIdleStyle.Straight:
                case TIdleStyle.Arch:
                    if (Rng.Next(2) == 1)
                    {
                        SetupLine(Position, Constants.BallLeftCorner);
                        State = TState.MoveToLeftPoint;
                    }
                    else
                    {
                        SetupLine(Position, Constants.BallRightCorner);
                        State = TState.MoveToRightPoint;
                    }
                    break;
                case TIdleStyle.RandomLine:
                    SetupLine(Position, PickRandomPoint());
                    State = TState.MoveToArbitraryPoint;
                    break;
                case TIdleStyle.RandomPop:
                    State = TState.HoldAndPop;
                    break;
                default:
                    throw new Exception("Unexpected pattern style: " + DifficultyInfo.IdleStyle);
            }
            StateTime = TimeSpan.Zero;
        }

        private void SetupLine(Vector2 start_, Vector2 end_)
        {
            StartPos = start_;
            EndPos = end_;
            var diff = end_ - start_;
            LineDist2 = diff.LengthSquared();
            // Unit direction: the difference divided by its length, so a (300, 400) difference has
            // length 500 and gives (0.6, 0.8).
            LineDirection = diff / (float)Math.Sqrt(LineDist2);
        }

        private void SetupArc(Vector2 start_, Vector2 end_)
        {
            StartPos = start_;
            EndPos = end_;
            var w = Math.Abs(EndPos.X - StartPos.X);
            // Speed is distance per millisecond, so a span of 800 at 0.5 gives an ArcTime of 1600
            // ms.
            ArcTime = w / DifficultyInfo.Speed;
            StateTime = TimeSpan.Zero;
        }

        private void UpdateLine(GameTime gameTime)
        {
            // Step length for this frame is speed times elapsed milliseconds, so 0.5 over 16 ms
            // moves 8 units.
            var dist = (float)(DifficultyInfo.Speed * gameTime.ElapsedGameTime.TotalMilliseconds);
            var newPos = Position + LineDirection * dist;
            // Arrival is judged from the position before this step: once that position is at least
            // the line's length from StartPos, the position snaps to EndPos and the next path is
            // set up.
            var dist2 = (Position - StartPos).LengthSquared();
            if (dist2 >= LineDist2)
            {
                newPos = EndPos;
                switch (State)
                {
                    case TState.MoveToLeftPoint:
                        // Straight keeps bouncing between the corners on lines; Arch uses this
                        // first line only to reach a corner and then switches to arcs.
                        if (DifficultyInfo.IdleStyle == TIdleStyle.Straight)
                        {
                            State = TState.MoveToRightPoint;
                            SetupLine(newPos, Constants.BallRightCorner);
                        }
                        else
                        {
                            State = TState.ArcToRightPoint;
                            SetupArc(newPos, Constants.BallRightCorner);
                        }
                        break;
                    case TState.MoveToRightPoint:
                        if (DifficultyInfo.IdleStyle == TIdleStyle.Straight)
                        {
                            State = TState.MoveToLeftPoint;
                            SetupLine(newPos, Constants.BallLeftCorner);
                        }
                        else
                        {
                            State = TState.ArcToLeftPoint;
                            SetupArc(newPos, Constants.BallLeftCorner);
                        }
                        break;
                    case TState.MoveToArbitraryPoint:
                        // RandomLine stays in the same state and chains a new line to a fresh
                        // random target.
                        SetupLine(newPos, PickRandomPoint());
                        break;
                    default:
                        throw new Exception("Unexpected line pattern state: " + State);
                }
            }
            _Position = newPos;
        }

        private void UpdateArc(GameTime gameTime)
        {
            var frac = StateTime.TotalMilliseconds / ArcTime;
            Vector2 newPos;
            if (frac >= 1)
            {
                newPos = EndPos;
                // Swaps the ends so the next arc runs back the other way; SetupArc also restarts
                // the timer.
                SetupArc(EndPos, StartPos);
                State = State == TState.ArcToLeftPoint ? TState.ArcToRightPoint : TState.ArcToLeftPoint;
            }
            else
            {
                var speed = DifficultyInfo.Speed;
                if (State == TState.ArcToLeftPoint)
                    speed = -speed;
                // X moves at constant speed, negated toward the left point, so it covers the
                // horizontal span in ArcTime.
                double x = Position.X + gameTime.ElapsedGameTime.TotalMilliseconds * speed;
                double sin = Math.Sin(frac * Math.PI);
                // The Y offset follows sin(frac·π): it is 0 at both ends and 200 units toward
                // smaller Y at the midpoint, so at 800 of 1600 ms Y is StartPos.Y - 200.
                double y = StartPos.Y + sin * -200;
                newPos = new Vector2((float)x, (float)y);
            }
            _Position = newPos;
        }

        private void UpdateHoldAndPop(GameTime gameTime)
        {
            // Here Speed is read as the hold time in milliseconds before the next jump.
            if (StateTime.TotalMilliseconds >= DifficultyInfo.Speed)
            {
                _Position = PickRandomPoint();
                StateTime = TimeSpan.Zero;
            }
        }

        private Vector2 PickRandomPoint()
        {
            var bottomLeft = new Vector2(Constants.BallRndLeft, Constants.BallBottom);
            Vector2 newTarget;
            do
            {
                // Random.Next excludes its upper bound, so the +1 makes both edges of the range
                // reachable.
                var x = Rng.Next(Constants.BallRndLeft, Constants.BallRndRight + 1);
                var y = Rng.Next(Constants.BallTop, Constants.BallBottom + 1);
                newTarget = new Vector2(x, y);
            } while (!(ValidDist(newTarget, Position) && ValidDist(newTarget, bottomLeft)));
            return newTarget;
        }

        private bool ValidDist(Vector2 a, Vector2 b)
        {
            var delta = a - b;
            var dist2 = delta.LengthSquared();
            return dist2 > 200f * 200f;
        }
    }
}
