/*
 * A serializable fight-story team: a leader id plus a member list that starts empty.
 */
using System;
using System.Collections.Generic;

namespace Gameplay.Fight.FightStory.Data
{
    [Serializable]
    public class FightStoryTeamData
    {
        public int leaderId;
        public List<FightStoryNpcData> memberList = new List<FightStoryNpcData>();
    }
}
