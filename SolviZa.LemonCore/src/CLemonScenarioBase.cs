/*
 * Abstract scenario that records which TScenarioType it is and requires derived scenarios to
 * handle being shown or hidden.
 */
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore
{
	internal abstract class CLemonScenarioBase : CScenarioBase
	{
		private readonly TScenarioType _ScenarioType;
		public TScenarioType ScenarioType
		{
			get { return _ScenarioType; }
		}


		public CLemonScenarioBase(TScenarioType scenarioType_, IAppSystems appSystems_, CAssetManager assetManager_)
			: base(appSystems_, assetManager_)
		{
			_ScenarioType = scenarioType_;
		}

		/// <summary>
		/// Derived scenarios choose what this does; CSportsScenarioBase leaves it empty.
		/// </summary>
		public abstract void SetVisible(bool visible);
	}
}
