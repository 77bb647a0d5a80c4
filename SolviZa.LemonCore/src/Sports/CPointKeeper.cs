/*
 * Keeps a running point total, shown as blue text, and animates each award or penalty as a star
 * that travels to the tally before the total changes. AddPoints and SubtractPoints only add a
 * star. The total changes in Update when a star reports Arrived, and is then clamped at zero and
 * reformatted. Update must therefore be called every frame for points to be counted. Clear
 * disposes pending stars and resets the total and the text to zero.
 */
using System;
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.LemonCore.Sports
{
	internal class CPointKeeper : IDisposable
	{
		private readonly IScenarioSystems ScenarioSystems;
		private CWrapTextDrawable PointTotalSprite;
		private int _PointTotal;
		public int PointTotal { get { return _PointTotal; } }
		/// <summary>
		/// True while at least one star is still travelling, so callers can wait for the tally to
		/// settle.
		/// </summary>
		public bool AnimatingPoints { get { return Stars.Count > 0; } }

		private List<CPointStar> Stars = new List<CPointStar>(1);

		public CPointKeeper(IScenarioSystems scenarioSystems_, int zLayer)
		{
			ScenarioSystems = scenarioSystems_;
			PointTotalSprite = new CWrapTextDrawable(ScenarioSystems,
													 zLayer,
													 SportsConstants.PointTallyMiddleLeft,
													 SportsFonts.PointTotal,
													 "0");
			PointTotalSprite.Alignment = TImageAlignment.MiddleLeft;
			PointTotalSprite.Tint = Color.Blue;
		}

		public void Dispose()
		{
			SafeDispose.Dispose(ref PointTotalSprite);
			SafeDispose.DisposeList(Stars);
		}

		public void AddPoints(int points, double scale, Vector2 location)
		{
			CPointStar star = new CPointStar(ScenarioSystems,
											  (int)TZLayer.PointStar,
											  location,
											  SportsConstants.PointStarDestination,
											  SportsConstants.PointStarSpeed,
											  points,
											  scale);
			Stars.Add(star);
		}

		public void SubtractPoints(int points, double scale, Vector2 location)
		{
			// Forces the value negative, so passing 5 or -5 both subtract 5.
			points = -Math.Abs(points);
			CPointStar star = new CPointStar(ScenarioSystems,
											  (int)TZLayer.PointStar,
											  location,
											  SportsConstants.PointStarDestination,
											  SportsConstants.PointStarSpeed,
											  points,
											  scale);
			Stars.Add(star);
		}

		public void Update(GameTime gameTime)
		{
			List<CPointStar> finishList = new List<CPointStar>(1);
			foreach (CPointStar star in Stars)
			{
				star.Update(gameTime);
				if (star.Arrived)
				{
					finishList.Add(star);
					_PointTotal += star.Points;
					// Clamped per star: a total of 3 and a star worth -5 leave 0, not -2.
					if (_PointTotal < 0)
					{
						_PointTotal = 0;
					}
					PointTotalSprite.Text = _PointTotal.ToString("N0");
				}
			}

			// Remove stars that made it to the destination:
			foreach (CPointStar doneStar in finishList)
			{
				doneStar.Dispose();
				Stars.Remove(doneStar);
			}
		}

		public void Clear()
		{
			SafeDispose.DisposeList(Stars);
			_PointTotal = 0;
			PointTotalSprite.Text = "0";
		}
	}
}
