using System;
using Android.App;
using Android.Content;
using Microsoft.Xna.Framework;
using SolviZa.ScenarioFrameworkAndroid;
using SolviZa.ScenarioFrameworkCore;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolviZa.Tests
{
	public class FrameworkTests
	{
		[Fact]
		public void ResumeManagerRaisesFirstResumeFrameOncePerResume()
		{
			CResumeManager resumeManager = new CAndroidPlatform().GetResumeManager();
			int frames = 0;
			resumeManager.FirstResumeFrame += m => frames++;

			resumeManager.Update(new GameTime());
			Assert.Equal(0, frames);
			resumeManager.InvokeSuspend();
			resumeManager.InvokeResume();
			Assert.Equal(0, frames);
			resumeManager.Update(new GameTime());
			resumeManager.Update(new GameTime());
			Assert.Equal(1, frames);
			resumeManager.InvokeResume();
			resumeManager.Update(new GameTime());
			Assert.Equal(2, frames);
		}

		[Theory]
		[InlineData(TDialogStyle.Ok, "OK", null)]
		[InlineData(TDialogStyle.OkCancel, "OK", "Cancel")]
		[InlineData(TDialogStyle.YesNo, "Yes", "No")]
		[InlineData(TDialogStyle.SaveDiscard, "Save", "Discard")]
		public void SimpleDialogButtonsConfirmOrCancel(TDialogStyle style, string positive, string negative)
		{
			Game.Activity = new AndroidGameActivity();
			CDialogBase dialog = new CAndroidPlatform().ShowSimpleDialog("Title", "Message", style);
			AlertDialog shown = AlertDialog.Latest;
			Assert.Equal(positive, shown.PositiveText);
			Assert.Equal(negative, shown.NegativeText);
			Assert.Equal(TDialogState.Open, dialog.State);

			// Not cancelable: Back leaves the dialog open.
			shown.Cancel();
			Assert.True(shown.IsShowing);
			shown.Click(DialogButtonType.Negative);
			Assert.Equal(negative == null ? TDialogState.Open : TDialogState.Canceled, dialog.State);

			dialog = new CAndroidPlatform().ShowSimpleDialog("Title", "Message", style);
			AlertDialog.Latest.Click(DialogButtonType.Positive);
			Assert.Equal(TDialogState.Confirmed, dialog.State);
		}
	}
}
