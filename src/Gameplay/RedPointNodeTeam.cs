/*
 * Computes a team slot's red-point count: the node's param must be a team index, and the count is
 * 1 when that team's ShowRedNode is set or TeamRedStorage lists the index, else 0.
 */
using System.Collections.Generic;
using Framework;
using RenterelSDK;

namespace Gameplay
{
    public class RedPointNodeTeam : RedPointNode
    {
        public RedPointNodeTeam(int id) : base(id)
        {
        }

        protected override EventManager.EventName[] eventsToRegister => new[]
        {
            EventManager.EventName.EDTeamRedPointState,
            EventManager.EventName.EDTeamNodeRed
        };
        protected override int GetCount()
        {
            // A missing or non-int param gives 0 without querying TeamEditManager at all.
            if (!(param is int teamIndex)) return 0;
            var team = Singlenton<TeamEditManager>.Instance.GetTeamByIndex(teamIndex);
            if (team.ShowRedNode)
                return 1;
            return Singlenton<TeamEditManager>.Instance.TeamRedStorage.Check(teamIndex) ? 1 : 0;
        }
    }
    
    public class TeamRedStorage
    {
        public List<int> teamIds = new List<int>();
        
        public bool Check(int index)
        {
            return teamIds.Contains(index);
        }
    }
}
