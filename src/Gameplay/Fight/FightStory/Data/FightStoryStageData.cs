/*
 * A serializable fight-story stage pairing one trigger with a list of actions, which starts empty
 * rather than null.
 */
using System;
using System.Collections.Generic;

namespace Gameplay.Fight.FightStory.Data
{
    [Serializable]
    public class FightStoryStageData
    {
        public FightStoryTriggerData triggerData;
        public List<FightStoryActionData> actionList = new List<FightStoryActionData>();
    }
}
