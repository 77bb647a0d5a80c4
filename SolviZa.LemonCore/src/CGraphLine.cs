/*
 * Draws a scrolling line graph of dots, each joined to the next one. AddData clamps a value into
 * the Y range, places a new dot and links the previous dot to it. Once the line holds
 * maxPointCount dots, the oldest one is dropped and the rest shift one slot left. Each position is
 * mapped into the rectangle from Origin to TopRight, scaled by GraphScale, and offset by
 * BackingCenter. SetScaleAndPosition rebuilds every dot so the new layout takes effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore
{
	internal class CGraphLine : IDisposable
	{
		private readonly IScenarioSystems ScenarioSystems;
		private readonly Vector2 Origin;
		private readonly Vector2 TopRight;
		private readonly double MinYValue;
		private readonly double MaxYValue;
		/// <summary>
		/// XScale is the index of the last slot. For example, maxPointCount 5 gives XScale 4, so
		/// slot 2 sits at half the width.
		/// </summary>
		private readonly int XScale;
		private readonly int ZBase;
		private readonly Color Color;
		private readonly CAssetInfo DotTextureInfo;
		private Vector2 BackingCenter;
		private float GraphScale = 1f;
		private bool _Visible = true;
		/// <summary>
		/// Setting this updates every existing dot. Dots added later take the current value when
		/// they are created.
		/// </summary>
		public bool Visible
		{
			get { return _Visible; }
			set
			{
				_Visible = value;
				foreach (CGraphDatum d in Dots)
				{
					d.Visible = value;
				}
			}
		}

		private List<CGraphDatum> Dots;

		public CGraphLine(IScenarioSystems scenarioSystems_, int zBase_, double minYValue_, double maxYValue_, Vector2 backingCenter_, Vector2 origin_, Vector2 topRight_, int maxPointCount, Color color_, CAssetInfo dotTextureInfo_)
		{
			ScenarioSystems = scenarioSystems_;
			ZBase = zBase_;
			MinYValue = minYValue_;
			MaxYValue = maxYValue_;
			Origin = origin_;
			TopRight = topRight_;
			Color = color_;
			DotTextureInfo = dotTextureInfo_;
			BackingCenter = backingCenter_;

			XScale = maxPointCount - 1;
			Dots = new List<CGraphDatum>(XScale);
		}

		public void Dispose()
		{
			SafeDispose.DisposeList(Dots);
		}

		public void Clear()
		{
			SafeDispose.DisposeList(Dots);
		}

		public void AddData(double value)
		{
			value = Math.Max(MinYValue, Math.Min(MaxYValue, value));

			// The line is full, so the oldest dot goes and the others move to the left before the
			// new dot is placed in the last slot.
			if (Dots.Count() == XScale + 1)
			{
				Dots[0].Dispose();
				Dots.RemoveAt(0);
				Reposition();
			}

			CGraphDatum dot = new CGraphDatum(ScenarioSystems, value, ZBase, Visible, GraphScale, Color, DotTextureInfo);
			Vector2 v = GetDotLocation(Dots.Count, value);
			dot.SetPosition(v);
			Dots.Add(dot);

			// The previous dot draws its connecting line to the new dot's position.
			if (Dots.Count > 1)
			{
				CGraphDatum prevDot = Dots[Dots.Count - 2];
				prevDot.SetLine(v);
			}
		}

		private void Reposition()
		{
			for (int i = 0; i < Dots.Count; i++)
			{
				CGraphDatum dot = Dots[i];
				Vector2 v = GetDotLocation(i, dot.YValue);
				dot.SetPosition(v);

				if (i > 0)
				{
					CGraphDatum prevDot = Dots[i - 1];
					prevDot.SetLine(v);
				}
			}
		}

		/// <summary>
		/// For example, with a Y range of 0 to 100, a value of 25 gives percentY 0.25, which
		/// becomes 0.75 after the flip. So y lies three quarters of the way from TopRight.Y toward
		/// Origin.Y, and that result is then multiplied by GraphScale.
		/// </summary>
		private Vector2 GetDotLocation(int xValue, double yValue)
		{
			double percentX = (double)xValue / (double)XScale;
			percentX = Math.Min(1.0, Math.Max(0.0, percentX));
			double x = Lerp(Origin.X, TopRight.X, percentX);
			x *= GraphScale;

			double totalY = MaxYValue - MinYValue;
			double percentY = (yValue - MinYValue) / totalY;
			percentY = Math.Min(1.0, Math.Max(0, percentY));
			percentY = 1.0 - percentY; // Flip the y axis so 0 is at the top.
			double y = Lerp(TopRight.Y, Origin.Y, percentY);
			y *= GraphScale;
			return new Vector2((float)x, (float)y) + BackingCenter;
		}

		private double Lerp(double start, double end, double percent)
		{
			return ((end - start) * percent) + start;
		}

		public void SetScaleAndPosition(Vector2 newCenter, float scale)
		{
			BackingCenter = newCenter;
			GraphScale = scale;

			//	Dots need to be recreated to reposition them, and at the new scale.
			List<CGraphDatum> oldDots = Dots;
			// The list is swapped before the loop because AddData places dots by the current count
			// of Dots. Each value is re-added into the empty list and then the old dots are
			// disposed.
			Dots = new List<CGraphDatum>(Dots.Count);

			foreach (CGraphDatum d in oldDots)
			{
				AddData(d.YValue);
			}
			SafeDispose.DisposeList(oldDots);
		}
	}
}
