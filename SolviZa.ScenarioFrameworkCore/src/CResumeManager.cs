/*
 * Passes suspend and resume on to subscribers and, after a resume, raises FirstResumeFrame once on
 * the next Update.
 */
using Microsoft.Xna.Framework;

namespace SolviZa.ScenarioFrameworkCore
{
    public class CResumeManager
    {
        public SimpleDelegate<CResumeManager> Suspend;
        public SimpleDelegate<CResumeManager> Resume;
        public SimpleDelegate<CResumeManager> FirstResumeFrame;

        private bool ResumeNextFrame;

        public void InvokeSuspend()
        {
            if (Suspend != null)
            {
                Suspend(this);
            }
        }


        public void InvokeResume()
        {
            // Set before Resume runs, so the next Update raises FirstResumeFrame even with no
            // Resume subscribers. Two resumes before one Update raise it only once.
            ResumeNextFrame = true;
            if (Resume != null)
            {
                Resume(this);
            }
        }

        public void Update(GameTime gameTime)
        {
            if (!ResumeNextFrame)
            {
                return;
            }

            if (FirstResumeFrame != null)
            {
                FirstResumeFrame(this);
            }
            ResumeNextFrame = false;
        }


    }

    
}
