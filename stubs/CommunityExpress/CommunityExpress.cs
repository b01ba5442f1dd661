// Stand-in for the CommunityExpress Steam wrapper. Steam is the sign-in service and launcher; here
// there is no Steam: the game is never restarted through it, initialisation succeeds, the signed-in
// user is the OS user, and achievements and their reset are kept in memory.
using System;
using System.Collections.Generic;

namespace CommunityExpressNS
{
    public sealed class CommunityExpress
    {
        private static readonly CommunityExpress instance = new CommunityExpress();

        private CommunityExpress()
        {
            User = new User();
            UserAchievements = new Achievements();
            UserStats = new Stats(UserAchievements);
        }

        public static CommunityExpress Instance { get { return instance; } }

        public User User { get; private set; }
        public Achievements UserAchievements { get; private set; }
        public Stats UserStats { get; private set; }

        /// <summary>False: no launcher is there to restart the game through.</summary>
        public bool RestartAppIfNecessary(uint appID)
        {
            return false;
        }

        public bool Initialize()
        {
            return true;
        }

        /// <summary>Dispatches pending service callbacks; nothing here ever queues one.</summary>
        public void RunCallbacks()
        {
        }
    }

    /// <summary>The signed-in user: the OS user, always logged on, with no Steam level or badge.</summary>
    public sealed class User
    {
        public string PersonaName { get { return Environment.UserName; } }
        public bool LoggedOn { get { return true; } }
        public int SteamLevel { get { return 0; } }

        public int GetGameBadgeLevel(int series, bool foil)
        {
            return 0;
        }
    }

    public sealed class Achievement
    {
        internal Achievement(string achievementName)
        {
            AchievementName = achievementName;
        }

        public string AchievementName { get; private set; }
        public bool IsAchieved { get; internal set; }
    }

    public sealed class Achievements
    {
        private readonly List<Achievement> achievementList = new List<Achievement>();

        public IList<Achievement> AchievementList { get { return achievementList; } }

        /// <summary>Builds the list, one locked achievement per name, in the order given.</summary>
        public void InitializeAchievementList(IEnumerable<string> achievements)
        {
            achievementList.Clear();
            foreach (string name in achievements)
            {
                achievementList.Add(new Achievement(name));
            }
        }

        public void UnlockAchievement(Achievement achievement, bool storeStats)
        {
            achievement.IsAchieved = true;
        }
    }

    public sealed class Stats
    {
        private readonly Achievements achievements;

        internal Stats(Achievements achievements)
        {
            this.achievements = achievements;
        }

        /// <summary>Resets the stats (none are kept) and, when asked, locks every achievement again.</summary>
        public void ResetAllStats(bool achievementsToo)
        {
            if (achievementsToo)
            {
                foreach (Achievement achievement in achievements.AchievementList)
                {
                    achievement.IsAchieved = false;
                }
            }
        }
    }
}
