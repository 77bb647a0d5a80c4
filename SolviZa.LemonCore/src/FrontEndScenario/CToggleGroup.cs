/*
 * Groups toggle buttons so that exactly one of them is selected. The first button added becomes
 * selected. A click selects the clicked button and then raises Toggled. Each button's Clicked
 * event is hooked when the button is added and unhooked in Dispose before the button is disposed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using SolviZa.ScenarioFrameworkCore;

namespace SolviZa.LemonCore.FrontEndScenario
{
	internal class CToggleGroup : IDisposable
	{
		private List<CToggleButton> Buttons = new List<CToggleButton>();

		private IScenarioSystems ScenarioSystems;
		private CTouchManager TouchManager;

		/// <summary>
		/// The value is -1 only while the group has no buttons.
		/// </summary>
		private int _SelectedIndex = -1;
		public int SelectedIndex
		{
			get { return _SelectedIndex; }
			set
			{
				// Setting the current value returns before the range check, so setting -1 on an
				// empty group does not throw.
				if (value == _SelectedIndex)
				{
					return;
				}

				if ((value < 0) || (value >= Buttons.Count))
				{
					throw new Exception("Toggle group index out of range.");
				}

				_SelectedIndex = value;
				// Every button is updated, which clears the old selection and marks the new one.
				for (int i = 0; i < Buttons.Count; i++)
				{
					Buttons[i].Selected = (value == i);
				}
			}
		}

		public SimpleDelegate<CToggleGroup> Toggled;

		public CToggleGroup(IScenarioSystems scenarioSystems_, CTouchManager touchManager_)
		{
			ScenarioSystems = scenarioSystems_;
			TouchManager = touchManager_;
		}

		public void Dispose()
		{
			foreach (CToggleButton b in Buttons)
			{
				RigButtonEvents(b, false);
				b.Dispose();
			}
			Buttons.Clear();
		}

		public void SetVisible(bool visible)
		{
			foreach (CToggleButton b in Buttons)
			{
				b.SetVisible(visible);
			}
		}

		public void AddButton(int zBase, Vector2 center, CMultiframeTextureInfo imageInfo)
		{
			CToggleButton button = new CToggleButton(ScenarioSystems, TouchManager, zBase, center, imageInfo, false);
			AddButton(button);
		}

		public void AddTextButton(int zBase, Vector2 center, CMultiframeTextureInfo imageInfo, string text, CAssetInfo fontInfo, Color textColor)
		{
			CTextToggleButton button = new CTextToggleButton(ScenarioSystems, TouchManager, zBase, center, imageInfo, text, fontInfo, textColor, false);
			AddButton(button);
		}

		private void AddButton(CToggleButton button)
		{
			RigButtonEvents(button, true);

			Buttons.Add(button);
			// The backing field is written directly, so the first button becomes selected without
			// the setter's range check and loop.
			if (SelectedIndex == -1)
			{
				_SelectedIndex = 0;
				button.Selected = true;
			}
		}

		private void RigButtonEvents(CToggleButton button, bool add)
		{
			if (add)
			{
				button.Clicked += Button_Clicked;
			}
			else
			{
				button.Clicked -= Button_Clicked;
			}
		}

		private void Button_Clicked(CButtonBase button)
		{
			// Toggled is raised even when the clicked button was already selected, because the
			// setter only skips the update.
			SelectedIndex = Buttons.IndexOf((CToggleButton)button);

			if (Toggled != null)
			{
				Toggled(this);
			}
		}
	}
}
