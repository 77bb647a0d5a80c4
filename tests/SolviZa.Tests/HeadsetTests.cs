using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SolviZa.LemonAndroid;
using SolviZa.LemonCore;
using Xunit;

namespace SolviZa.Tests
{
	/// <summary>
	/// The headset jobs, with the stand-in headset streaming the sample files in EegData.
	/// </summary>
	[Collection("SOLVIZA_EEG_FILE")]
	public class HeadsetTests : IDisposable
	{
		public void Dispose()
		{
			Environment.SetEnvironmentVariable("SOLVIZA_EEG_FILE", null);
		}

		static void UseHeadsetFile(string name)
		{
			Environment.SetEnvironmentVariable("SOLVIZA_EEG_FILE", name == null ? null : Path.Combine(AppContext.BaseDirectory, "EegData", name));
		}

		[Fact]
		public void ConnectionManagerConnectsRemembersAndReconnectsAfterResume()
		{
			using (CGameHarness harness = new CGameHarness())
			{
				CLemonAndroidPlatform platform = new CLemonAndroidPlatform();
				using (CEegConnectionManager manager = new CEegConnectionManager(platform))
				{
					manager.ConnectAny();
					Assert.Equal(TEegConnectionState.Failed_Searching, manager.State);

					UseHeadsetFile("clean.txt");
					manager.ConnectAny();
					Assert.Equal(new[] { TEegConnectionState.Connecting, TEegConnectionState.Handshaking, TEegConnectionState.Connected }, StatesUntilConnected(manager));

					platform.GetResumeManager().InvokeSuspend();
					Assert.Equal(TEegConnectionState.Disconnected, manager.State);
					Assert.False(manager.EegReader.IsConnected);
					platform.GetResumeManager().InvokeResume();
					Assert.Contains(TEegConnectionState.Connected, StatesUntilConnected(manager));
					Assert.Equal("MindWave Mobile", manager.EegReader.Adapter.Name);
				}
			}
		}

		/// <summary>
		/// Polls the manager as CMainGame's Update does, noting each state it passes through.
		/// </summary>
		static List<TEegConnectionState> StatesUntilConnected(CEegConnectionManager manager)
		{
			List<TEegConnectionState> states = new List<TEegConnectionState> { manager.State };
			DateTime end = DateTime.Now.AddSeconds(10);
			while (manager.State != TEegConnectionState.Connected && DateTime.Now < end)
			{
				Thread.Sleep(5);
				manager.Update();
				if (states[states.Count - 1] != manager.State)
					states.Add(manager.State);
			}
			return states;
		}
	}
}
