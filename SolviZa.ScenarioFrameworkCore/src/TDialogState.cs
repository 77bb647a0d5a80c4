/*
 * Holds a dialog's state; Open is 0, so a zero-initialized field of this type starts as Open.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion
namespace SolviZa.ScenarioFrameworkCore
{
    public enum TDialogState
    {
        Open,
        Confirmed,
        Canceled,
    }
}
