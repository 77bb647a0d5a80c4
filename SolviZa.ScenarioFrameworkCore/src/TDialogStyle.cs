/*
 * Selects the style passed to IPlatform.ShowSimpleDialog; Ok is 0, so an unset value of this type
 * means Ok.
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
    public enum TDialogStyle
    {
        Ok,
        OkCancel,
        YesNo,
        SaveDiscard,
    }
}
