/*
 * Presents a health warning, a button that opens the EULA in a web browser, a checkbox with its
 * label, and Cancel and Agree buttons, all at the same z level. Agree starts disabled and then
 * follows the checkbox's selected state. Agreeing stores AgreedToEula, saves the settings and
 * requests the main screen through the base class's ScreenChange event. Cancel and the back button
 * only set a flag, and Update then calls EndScenario.
 */
using Microsoft.Xna.Framework;

using SolviZa.LemonCore;
using SolviZa.ScenarioFrameworkCore;
using Color = Microsoft.Xna.Framework.Color;


namespace SolviZa.LemonCore.FrontEndScenario
{
    internal class CEulaScreen : CScreenBase
    {
        CWrapTextDrawable HealthWarning;
        CImageButton EulaButton;
        CToggleButton CheckBox;
        CImageTextDrawable CheckText;
        CImageButton CancelButton;
        CDisableButton AgreeButton;


        /// <summary>
        /// Set by Cancel and by the back button and never cleared. Once it is set, every later
        /// Update call invokes EndScenario.
        /// </summary>
        bool Canceled = false;


        /// <summary>
        /// Must be assigned before a cancel reaches Update, since Update calls it directly.
        /// </summary>
        public SimpleDelegate<CEulaScreen> EndScenario;


        public CEulaScreen(IScenarioSystems scenarioSystems_, int zBase)
        : base(scenarioSystems_)
        {
            HealthWarning = new CWrapTextDrawable(ScenarioSystems, zBase, EulaConstants.HealthWarningTopLeft,
              Fonts.LongText, EulaConstants.HealthText);
            HealthWarning.Alignment = TImageAlignment.TopLeft;
            HealthWarning.MaxWidthPx = EulaConstants.WarningWidth;
            HealthWarning.Tint = Color.Black;


            // TouchManager already exists here because the base constructor runs before this body.
            EulaButton = new CImageButton(ScenarioSystems, TouchManager, zBase, EulaConstants.EulaButtonCenter, Textures.EulaButton);
            EulaButton.Clicked += EulaButton_Clicked;


            CheckBox = new CToggleButton(ScenarioSystems, TouchManager, zBase, EulaConstants.CheckboxCenter,
              Textures.CheckBox, true);
            CheckBox.Clicked += CheckBox_Clicked;


            CheckText = new CImageTextDrawable(ScenarioSystems, zBase, EulaConstants.CheckboxTextMiddleLeft,
              Fonts.Medium, EulaConstants.CheckboxText);
            CheckText.Alignment = TImageAlignment.MiddleLeft;
            CheckText.Tint = Color.Black;

            CancelButton = new CImageButton(ScenarioSystems, TouchManager, zBase, EulaConstants.CancelCenter,
              Textures.ExitButton);
            CancelButton.Clicked += CancelButton_Clicked;


            AgreeButton = new CDisableButton(ScenarioSystems, TouchManager, zBase, EulaConstants.AgreeCenter,
              Textures.AgreeButton);
            AgreeButton.Enabled = false; // must check the box to enable
            AgreeButton.Clicked += AgreeButton_Clicked;
        }

        void EulaButton_Clicked(CButtonBase sender)
        {
            ScenarioSystems.AppSystems.Platform.OpenWebBrowser(Constants.EulaUrl);
        }

        void CheckBox_Clicked(CButtonBase sender)
        {
            // Agree mirrors the checkbox, so unchecking the box disables it again.
            AgreeButton.Enabled = CheckBox.Selected;
        }

        void CancelButton_Clicked(CButtonBase sender)
        {
            Canceled = true;
        }


        public override void Dispose()
        {
            SafeDispose.Dispose(ref HealthWarning);
            SafeDispose.Dispose(ref EulaButton);
            SafeDispose.Dispose(ref CheckBox);
            SafeDispose.Dispose(ref CheckText);
            SafeDispose.Dispose(ref CancelButton);
            SafeDispose.Dispose(ref AgreeButton);

            base.Dispose();
        }

        public override void SetVisible(bool visible_)
        {
            base.SetVisible(visible_);

            // Uses the Visible field that the base call just set, rather than the parameter.
            HealthWarning.Visible = Visible;
            EulaButton.SetVisible(Visible);
            CheckBox.SetVisible(Visible);
            CheckText.Visible = Visible;
            CancelButton.SetVisible(Visible);
            AgreeButton.SetVisible(Visible);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            // This check runs even while the screen is hidden, because base.Update's early return
            // skips only touch handling.
            if (Canceled)
            {
                EndScenario(this);
            }
        }


        void AgreeButton_Clicked(CButtonBase sender)
        {
            PlayerSettings.AgreedToEula = true;
            // If the guest file is active, Save writes nothing, so the agreement then lasts only
            // in memory.
            PlayerSettings.Save();
            InvokeScreenChange(TScreenType.Main);
        }

        public override bool HandleBackButton()
        {
            Canceled = true;
            return true;
        }
    }
}
