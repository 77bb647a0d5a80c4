/*
 * Names animation playback styles; values are implicit, so None is 0 through Random at 6, and
 * reordering renumbers them.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace SolviZa.ScenarioFrameworkCore
{
	public enum TAnimationStyle
	{
		None,
		ForwardLoop,
		BackwardLoop,
		ToLastFrame,
		ToFirstFrame,
		Bounce,
		Random
	}
}
