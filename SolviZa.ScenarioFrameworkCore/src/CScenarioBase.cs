/*
 * Base scenario that exposes the app systems, asset manager and a draw manager of its own to its
 * drawables through IScenarioSystems. Drawing goes through that draw manager, while Update is left
 * to subclasses. Subclasses ask the host to switch or end the scenario only through the protected
 * Invoke helpers, which raise the public events.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SolviZa.ScenarioFrameworkCore
{
	public abstract class CScenarioBase : IScenario, IScenarioSystems
	{
		//call InvokeRequestScenarioChange in-class
		public event ScenarioEvent RequestNewScenario;

		//call InvokeEndScenario in-class
		public event SimpleDelegate<IScenario> EndScenario;

		public IAppSystems AppSystems { get { return _AppSystems; } }
		public CDrawManager DrawManager { get {return _DrawManager; }}
		public CAssetManager AssetManager { get { return _AssetManager; } }

		readonly IAppSystems _AppSystems;
		readonly CDrawManager _DrawManager;

		CAssetManager _AssetManager;

		public CScenarioBase(IAppSystems appSystems_,CAssetManager assetManager_)
		{
			_AppSystems = appSystems_;
			_AssetManager = assetManager_;
			// Each scenario builds its own draw manager on the app's graphics device, passing 1024
			// and 768.
			_DrawManager = new CDrawManager (AppSystems.GraphicsDevice, 1024, 768);
		}

		#region IScenario impl
		public abstract void Update (GameTime gameTime);

		public virtual void Dispose() {
		}

		public virtual void Draw(GameTime gameTime)
		{
			DrawManager.Draw(gameTime);
		}

		public virtual bool HandleBackButton()
		{
			// Default returns false; subclasses override it to act on the back button.
			return false;
		}
		#endregion

		protected void InvokeRequestScenarioChange(bool killScenario,object scenarioRequest)
		{
			// Raises the event with this scenario as sender. Nothing happens when no handler is
			// attached.
			if (RequestNewScenario != null)
				RequestNewScenario (this, killScenario, scenarioRequest);
		}

		protected void InvokeEndScenario()
		{
			if (EndScenario != null)
				EndScenario (this);
		}
	}
}
