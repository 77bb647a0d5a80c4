using System;
using Android.OS;
using Android.Runtime;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace SolviZa.ScenarioFrameworkCore
{
	/// <summary>
	/// Game host: full-screen landscape, variable time step, and errors from load, update or draw
	/// are shown in a dialog instead of ending at once.
	/// </summary>
	public abstract class CXnaGame : Game,IAppSystems
	{
		GraphicsDeviceManager Graphics;
		Exception UnhandledException;
		CDialogBase ErrorDialog;

		protected IPlatform _Platform;

		#region Game Framework Implementations
		protected abstract void Load();
		protected abstract void Unload();
		protected abstract void HandleBackButton();
		protected abstract bool InternalUpdate(GameTime gameTime);
		protected abstract void InternalDraw(GameTime gameTime);
		#endregion
		public IPlatform Platform { get { return _Platform;}}
		public IServiceProvider ContentServiceProvider { get { return Content.ServiceProvider; }}


		bool GameRunning = true;

		public CXnaGame (IPlatform platform_)
		{
			_Platform = platform_;
			//create the graphics device manager, an object used by the XNA framework to 
			//setup the screen size, toggle between windowed and fullscren etc
			Graphics = new GraphicsDeviceManager(this);
			
			//the root director of our content
			Content.RootDirectory = "Content";
			Graphics.IsFullScreen = true;	
			Graphics.SupportedOrientations = DisplayOrientation.LandscapeRight;
			// With a variable step, GameTime carries real elapsed time, which the sounds use to
			// time playback.
			IsFixedTimeStep = false;
		}

		protected override void LoadContent()
		{		
			try {
				Load ();
			} catch (Exception ex) {
				ShowError ("Content Error!", ex);
			}
		}

		protected override void  UnloadContent()
		{
			Unload ();
			// Set after Unload so Update stops calling into the game once content is gone.
			GameRunning = false;
			base.UnloadContent ();
		}

		protected override void Update(GameTime gameTime)
		{
			// While an error is pending, only the base update runs, so the dialog can be answered;
			// once it leaves Open the stored exception is rethrown.
			if (UnhandledException != null) {
				if (ErrorDialog.State != TDialogState.Open) {
					throw UnhandledException;
				}
				base.Update (gameTime);
				return;
			}
			try {
				base.Update (gameTime);
				if(!GameRunning)
					return;

				//Check also Android back key
				if(GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
				{
					HandleBackButton();
				}
				// InternalUpdate returning false ends the game.
				if(!InternalUpdate(gameTime))
					Exit();
			} catch (System.Exception ex) {
				ShowError ("Update Error!", ex);
			}
		}

		void ShowError(string title,Exception ex)
		{
			// Stored before the dialog opens, so the next Update and Draw skip game code.
			UnhandledException = ex;
			string message = ex.Message;
			// Only the message is shown; the exception object is kept for the rethrow.
			ErrorDialog = Platform.ShowSimpleDialog (title, message, TDialogStyle.Ok);
		}

		protected override void Draw(GameTime gameTime)
		{
			// Game drawing is skipped while an error is pending.
			if (UnhandledException != null) {
				base.Draw (gameTime);
				return;
			}
			try {
				InternalDraw (gameTime);
				base.Draw (gameTime);
			} catch (System.Exception ex) {
				ShowError ("Draw Error!", ex);
			}
		}

		#region IAppSystems implementation
		GraphicsDevice IAppSystems.GraphicsDevice { get { return GraphicsDevice; } }
		#endregion
	}
}
