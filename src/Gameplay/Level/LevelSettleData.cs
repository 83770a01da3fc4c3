/*
 * Gathers values for level settlement. The constructor copies each team character's favor and
 * experience levels, the player's experience and level, and the count of the hero experience item,
 * next to the level ID and fight count. Every value is read once in the constructor and stored as
 * value types, so later changes in the source managers do not show up here. A second class
 * captures the PVP score and rank the same way.
 */
using System.Collections.Generic;
using PhxhSDK;

namespace Gameplay.Level {
    public struct LvExp
	{
		public uint Lv;
		public uint Exp;
		/// <summary>
		/// Experience comes first and level second, the reverse of the field order, so callers pass
		/// (exp, level).
		/// </summary>
		public LvExp(uint exp, uint lv)
		{
			Lv = lv;
			Exp = exp;
		}
	}
	public class LevelSettleData
	{
		private readonly int _levelID;
		private readonly Team _team;
		//<character,exp>
		private readonly Dictionary<uint, LvExp> _favorDic;
		//<character,exp>
		private readonly Dictionary<uint, LvExp> _expDic;
		//主角
		private LvExp _playerLvEXp;
		//关卡进行次数
		private int _fightCount;
		public int LevelID
		{
			get { return _levelID; }
		}

		public Team Team
		{
			get { return _team; }
		}

		public Dictionary<uint, LvExp> FavorDic
		{
			get { return _favorDic; }
		}

		public Dictionary<uint, LvExp> ExpDic
		{
			get { return _expDic; }
		}

		public LvExp PlayerLvExp
		{
			get { return _playerLvEXp; }
		}

		public int CommonExp
		{
			get { return _commonExpCount; }
		}

		public int FightCount
		{
			get { return _fightCount; }
		}

		public int _commonExpCount;
		public LevelSettleData(int levelId, Team team, int fightCount)
		{
			_levelID = levelId;
			_team = team;
			_fightCount = fightCount;
			_favorDic = new Dictionary<uint, LvExp>();
			_expDic = new Dictionary<uint, LvExp>();
			// These calls must follow the dictionary creation, since SetCharacterExp fills both
			// dictionaries.
			SetCharacterExp();
			SetPlayerExp();
			_commonExpCount = GetCommonExp();
		}

		private void SetCharacterExp()
		{
			var characters = _team.GetAllCharacters();
			for (int i = 0; i < characters.Count; i++)
            {
                var tmpChar = characters[i];
                // Character ID 0 is skipped, as is any ID with no entry in
                // CharacterDataInfoManager; Add throws if the same ID appears twice in the team.
                if (tmpChar != 0)
                {
                    if (Singlenton<CharacterDataInfoManager>.Instance.DataDic.TryGetValue(characters[i], out var characterDataInfo))
                    {
                        var likelyExp = new LvExp(characterDataInfo.LikelyExp, characterDataInfo.LikelyLevel);
                        var exp = new LvExp(characterDataInfo.Exp, characterDataInfo.Level);
                        _favorDic.Add(tmpChar, likelyExp);
                        _expDic.Add(tmpChar, exp);
                    }
                }
			}
		}

		private void SetPlayerExp()
		{
			var playerExp = Singlenton<Net.Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.Exp);
			var playerLv = Singlenton<Net.Actor>.Instance.Base.GetProp(NORSANIX.ActorProp.Level);
			_playerLvEXp = new LvExp(playerExp, playerLv);
		}

		private int GetCommonExp()
		{
			int commonExpCount = (int)CommonUtils.GetItemCount(Common.GLConfig.Inst.data.HeroExpItem);
			return commonExpCount;
		}
	}

    public class PVPSettleData
    {
		public int Score;
		public int Rank;
        public PVPSettleData()
        {
			Score = (int)Singlenton<PVPManager>.Instance.score;
			Rank = (int)Singlenton<PVPManager>.Instance.order;
        }
    }
}
