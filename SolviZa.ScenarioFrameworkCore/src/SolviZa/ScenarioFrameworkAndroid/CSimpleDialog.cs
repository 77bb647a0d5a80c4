/*
 * Builds and immediately shows a non-cancelable Android alert whose buttons depend on the dialog
 * style. The positive button leads to HandleOk and the negative one to HandleCancel. The builder
 * is made in BuildDialog, which the constructor calls before showing, and is kept until Dispose.
 */
using System;

using Android.Content;
using Android.App;

namespace SolviZa.ScenarioFrameworkAndroid
{
    public class CSimpleDialog : SolviZa.ScenarioFrameworkCore.CDialogBase
    {
        protected AlertDialog.Builder AndroidDialogBuilder;
        

        public CSimpleDialog(string title, string message, SolviZa.ScenarioFrameworkCore.TDialogStyle style)
        {
            // BuildDialog is virtual and runs from this constructor, so an override executes
            // before the subclass's own constructor body.
            BuildDialog(title, message, style);
            AndroidDialogBuilder.Show();
        }
        

        public override void Dispose()
        {
            SolviZa.ScenarioFrameworkCore.SafeDispose.Dispose(ref AndroidDialogBuilder);
            base.Dispose();
        }

        protected virtual void BuildDialog(string title, string message, SolviZa.ScenarioFrameworkCore.TDialogStyle style)
        {
            AndroidDialogBuilder = new AlertDialog.Builder(Microsoft.Xna.Framework.Game.Activity);
            AndroidDialogBuilder.SetTitle(title);
            AndroidDialogBuilder.SetMessage(message);
            // Back presses and outside taps cannot close it, so one of the buttons must be chosen.
            AndroidDialogBuilder.SetCancelable(false);

            string positiveButtonText;
            string negativeButtonText;

            // Ok and OkCancel share "OK"; an unknown style throws before any button is added.
            switch (style)
            {
                case SolviZa.ScenarioFrameworkCore.TDialogStyle.Ok:
                case SolviZa.ScenarioFrameworkCore.TDialogStyle.OkCancel:
                    positiveButtonText = "OK";
                    break;
                case SolviZa.ScenarioFrameworkCore.TDialogStyle.SaveDiscard:
                    positiveButtonText = "Save";
                    break;
                case SolviZa.ScenarioFrameworkCore.TDialogStyle.YesNo:
                    positiveButtonText = "Yes";
                    break;
                default:
                    throw new Exception("Unexpected dialog style: " + style.ToString());
            }
            AndroidDialogBuilder.SetPositiveButton(positiveButtonText, OnOkClicked);

            // Ok shows a single button, and each other style also gets a negative one: Cancel,
            // Discard or No.
            if (style != SolviZa.ScenarioFrameworkCore.TDialogStyle.Ok)
            {
                switch (style)
                {
                    
                    case SolviZa.ScenarioFrameworkCore.TDialogStyle.OkCancel:
                        negativeButtonText = "Cancel";
                        break;
                    case SolviZa.ScenarioFrameworkCore.TDialogStyle.SaveDiscard:
                        negativeButtonText = "Discard";
                        break;
                    case SolviZa.ScenarioFrameworkCore.TDialogStyle.YesNo:
                        negativeButtonText = "No";
                        break;
                    default:
                        throw new Exception("Unexpected dialog style: " + style.ToString());
                }

                AndroidDialogBuilder.SetNegativeButton(negativeButtonText, OnCancelClicked);
            }
        }

        

        /// <summary>
        /// Both click handlers ignore the sender and arguments and just call the matching handler.
        /// </summary>
        private void OnOkClicked(object sender, DialogClickEventArgs e)
        {
            HandleOk();
        }

        private void OnCancelClicked(object sender, DialogClickEventArgs e)
        {
            HandleCancel();
        }
    }
}
