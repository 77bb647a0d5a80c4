/*
 * Lays out the license acceptance screen: the checkbox and its prompt, the disclaimer text and its
 * area, and the buttons to view the full license, cancel and agree.
 */
using SolviZa.LemonCore.FrontEndScenario;
using SolviZa.ScenarioFrameworkCore;
using Microsoft.Xna.Framework;

namespace SolviZa.LemonCore.FrontEndScenario
{
    static class EulaConstants
    {
        public static readonly string CheckboxText = "I agree to the End User License Agreement.";

        public static readonly string HealthText =
            "Terms of Use and Disclaimer\n\nMind Attuned apps are provided for entertainment and recreational purposes only. Our mission is to provide technology tools to explore the infinite potential of the human mind. These educational and self-development apps are provided to help users learn to become more mentally relaxed, alert and positive. Any other use including commercial activities, whether or not fees are charged, violates the licensing terms. They are not intended for the identification, diagnosis, monitoring, or treatment of any medical condition, disease or other health care use. Any information provided should not be treated or used as medical advice. Unless otherwise stated or legally required, all LorveMex products are provided with no warranties. The full licensing agreement is available on our website for review. Tap the button below to view it. You must accept and agree to the terms of this end user license (EULA) in full in order to use this app.";
        /// <summary>
        /// This must stay declared above WarningWidth, because static readonly fields initialize in
        /// textual order. Moved below, it would make WarningWidth read X as 0 and yield 1024.
        /// </summary>
        public static readonly Vector2 HealthWarningTopLeft = new Vector2( 50, 145 );
        /// <summary>
        /// 1024 - 50 * 2 = 924, which leaves equal margins of 50 on either side.
        /// </summary>
        public static readonly int WarningWidth = (int)( 1024 - HealthWarningTopLeft.X * 2 );
        public static readonly Vector2 EulaButtonCenter = new Vector2( 512, 670 );

        public static readonly Vector2 CheckboxCenter = new Vector2( 175, 555 );
        /// <summary>
        /// It shares Y 555 with the checkbox and starts 55 to the right of the checkbox's center.
        /// </summary>
        public static readonly Vector2 CheckboxTextMiddleLeft = new Vector2( 230, 555 );
        public static readonly Vector2 CancelCenter = new Vector2( 875, 75 );
        /// <summary>
        /// It shares X 875 with Cancel, but sits at Y 700 instead of 75.
        /// </summary>
        public static readonly Vector2 AgreeCenter = new Vector2( 875, 700 );
    }
}
