/*
 * Builds the main screen for the restricted edition by overriding the base screen's
 * button-creation hooks. The Attention game button and the first game-count button come from the
 * base class. The other game button and the other game-count buttons are replaced with plain text
 * buttons that, like the upgrade button, switch to the Ad screen. A device button opens a web
 * page, and a buy overlay is drawn one layer above it. All of these controls follow the screen's
 * visibility and are released in Dispose.
 */
using System.Collections.Generic;
using SolviZa.ScenarioFrameworkCore;
using SolviZa.EegCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    class CFreeMainScreen
        : CMainScreenBase
    {
        CImageButton UpgradeButton = null;

        CImageButton MindWaveButton = null;

        CTextureDrawable MindWaveButtonOverlay = null;

        CTwoLineTextImageButton NeuroGameButton = null;

        /// <summary>
        /// Stores the replacement count buttons created for index 1 and up, so SetVisible and
        /// Dispose can reach them.
        /// </summary>
        List<CTwoLineTextImageButton> GameCountButtons =
            new List<CTwoLineTextImageButton>(2);

        public CFreeMainScreen(IScenarioSystems scenarioSystems, int zBase_)
            : base(scenarioSystems, zBase_)
        {
            this.UpgradeButton = new CImageButton(ScenarioSystems, TouchManager,
                this.ZBase, MainConstants.UpgradeCenter, Textures.UpgradeButton);
            this.UpgradeButton.Clicked += this.UpgradeButton_Click;

            this.MindWaveButton = new CImageButton(ScenarioSystems, TouchManager,
                this.ZBase, MainConstants.ConnectionButtonCenter, Textures.Device);
            this.MindWaveButton.Clicked += this.MindWaveButton_Click;

            // Placed at ZBase + 1 and at the same centre as the device button, so it draws on top
            // of that button.
            this.MindWaveButtonOverlay = new CTextureDrawable(
                ScenarioSystems, this.ZBase + 1, MainConstants.ConnectionButtonCenter,
                Textures.DeviceBuyOverlay);

            this.MindWaveButtonOverlay.Alignment = TImageAlignment.Center;

            // Starts hidden, after every control exists, because SetVisible touches each one.
            this.SetVisible(false);
        }

        public override void Dispose()
        {
            SafeDispose.Dispose<CImageButton>(ref this.UpgradeButton);
            SafeDispose.Dispose<CTwoLineTextImageButton>(ref this.NeuroGameButton);
            SafeDispose.Dispose<CImageButton>(ref this.MindWaveButton);
            SafeDispose.Dispose<CTextureDrawable>(ref this.MindWaveButtonOverlay);

            // Each count button is unhooked from the shared Ad handler before it is disposed, then
            // the list is emptied.
            foreach (CTwoLineTextImageButton button in this.GameCountButtons)
            {
                button.Clicked -= this.UpgradeButton_Click;
                button.Dispose();
            }
            this.GameCountButtons.Clear();

            base.Dispose();
        }

        public override void SetVisible(bool visible_)
        {
            base.SetVisible(visible_);

            // Follows this.Visible, as set by the base call, rather than the raw argument.
            this.UpgradeButton.SetVisible(this.Visible);
            this.NeuroGameButton.SetVisible(this.Visible);

            this.MindWaveButton.SetVisible(this.Visible);
            this.MindWaveButtonOverlay.Visible = this.Visible;

            foreach (CTwoLineTextImageButton button in this.GameCountButtons)
            {
                button.SetVisible(this.Visible);
            }
        }

        protected override void AddGameButton(CToggleGroup group,
            TGameType gameType, Vector2 position)
        {
            // The Attention game keeps the base class behaviour. Any other game type gets a button
            // that sends the user to the Ad screen instead of selecting the game.
            if (gameType == TGameType.Attention)
            {
                base.AddGameButton(group, gameType, position);
                return;
            }

            string buttonText = GameType.GetDisplayName(gameType);

            // This button is not added to the toggle group passed in, so it cannot become a
            // selected game.
            this.NeuroGameButton = new CTwoLineTextImageButton(ScenarioSystems, TouchManager,
                this.ZBase, position, Textures.LargeButton, 
                buttonText, Fonts.Medium, Color.Black);

            this.NeuroGameButton.Clicked += this.UpgradeButton_Click;
        }

        protected override void AddGameCountButton(CToggleGroup group, int index)
        {
            // Only index 0 is built by the base class. Every higher index uses the position and
            // text at that index of MainConstants and leads to the Ad screen.
            if (index == 0)
            {
                base.AddGameCountButton(group, index);
                return;
            }

            Vector2 buttonPosition = MainConstants.GameCenters[index];
            string buttonText = MainConstants.GameTexts[index];

            CTwoLineTextImageButton button = new CTwoLineTextImageButton(
                ScenarioSystems, TouchManager, this.ZBase, buttonPosition, Textures.SmallButton, 
                buttonText, Fonts.Medium, Color.Black);

            button.Clicked += this.UpgradeButton_Click;

            this.GameCountButtons.Add(button);
        }

        /// <summary>
        /// Shared by the upgrade button, the non-Attention game button and every replacement count
        /// button.
        /// </summary>
        void UpgradeButton_Click(CButtonBase sender)
        {
            this.InvokeScreenChange(TScreenType.Ad);
        }

        void MindWaveButton_Click(CButtonBase sender)
        {
            ScenarioSystems.AppSystems.Platform.OpenWebBrowser(Constants.MindWaveUrl);
        }
    }
}
