/*
 * Routes every setting and data property to one of two CPlayerSettingsFile objects, one for the
 * real player and one for a guest. The Guest property chooses which one is active. Save writes
 * only when the real player's file is active, so guest changes live only in memory. Switching back
 * to guest later reuses the same guest object, along with its unsaved changes.
 */
using System.Collections.Generic;

using SolviZa.ScenarioFrameworkCore;


namespace SolviZa.LemonCore
{
    /*
     * This class abstracts different player-accessible files.  Changes made by guests are not saved.
     */
    class CPlayerSettings
    {
        enum TFiles
        {
            RealPlayer,
            Guest
        }
        /// <summary>
        /// Both files are created in the constructor and never replaced, so the reference
        /// comparison in Guest stays valid.
        /// </summary>
        Dictionary<TFiles, CPlayerSettingsFile> Files =
          new Dictionary<TFiles, CPlayerSettingsFile>(2);

        CPlayerSettingsFile ActiveFile;
        public bool Guest
        {
            // True only while ActiveFile is the guest instance.
            get { return ActiveFile == Files[TFiles.Guest]; }
            set { ActiveFile = Files[value ? TFiles.Guest : TFiles.RealPlayer]; }
        }

        public CPlayerSettings()
        {
            Files[TFiles.RealPlayer] = new CPlayerSettingsFile(CPlayerSettingsFile.MainFileName);
            Files[TFiles.Guest] =
              new CPlayerSettingsFile("Guest" + CPlayerSettingsFile.MainFileName);

            // Selects the real player's file. Until this line ActiveFile is null, so no forwarding
            // member works before it.
            Guest = false;
        }

        public void Save()
        {
            // While the guest file is active nothing is written; its changes stay on the in-memory
            // guest object.
            if (!Guest)
            {
                ActiveFile.Save();
            }
        }

        public float GetEffectiveMusicVolume()
        {
            return ActiveFile.GetEffectiveMusicVolume();
        }

        public float GetEffectiveSoundEffectVolume()
        {
            return ActiveFile.GetEffectiveSoundEffectVolume();
        }

        public CGameData GetGameData(TGameType gameType)
        {
            return ActiveFile.GetGameData(gameType);
        }


        /// <summary>
        /// These properties read and write whichever file is active at the moment of the call, so a
        /// value set as a guest is not seen after switching back.
        /// </summary>
        public int GameCount
        {
            get { return ActiveFile.GameCount; }
            set { ActiveFile.GameCount = value; }
        }

        public bool MusicEnabled
        {
            get { return ActiveFile.MusicEnabled; }
            set { ActiveFile.MusicEnabled = value; }
        }

        public float MusicVolumePercent
        {
            get { return ActiveFile.MusicVolumePercent; }
            set { ActiveFile.MusicVolumePercent = value; }
        }

        public bool SoundEffectsEnabled
        {
            get { return ActiveFile.SoundEffectsEnabled; }
            set { ActiveFile.SoundEffectsEnabled = value; }
        }

        public float SoundEffectVolumePercent
        {
            get { return ActiveFile.SoundEffectVolumePercent; }
            set { ActiveFile.SoundEffectVolumePercent = value; }
        }

        public bool AgreedToEula
        {
            get { return ActiveFile.AgreedToEula; }
            set { ActiveFile.AgreedToEula = value; }
        }

        public int AiDifficultyIndex
        {
            get { return ActiveFile.AiDifficultyIndex; }
            set { ActiveFile.AiDifficultyIndex = value; }
        }

        // All game types share a file so that selected game type is the same everywhere.
        public TGameType SelectedGameType
        {
            get { return ActiveFile.SelectedGameType; }
            set { ActiveFile.SelectedGameType = value; }
        }

        /// <summary>
        /// These return the active file's objects. A reference held across a Guest switch still
        /// points at the earlier file.
        /// </summary>
        public CAssessmentData AssessmentData { get { return ActiveFile.AssessmentData; } }
        public CPlayerSessionData SessionData { get { return ActiveFile.SessionData; } }

        public List<CAttentionData> AttentionData { get { return ActiveFile.AttentionData; } }
    }
}
