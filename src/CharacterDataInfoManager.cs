using System.Collections.Generic;
using System.Linq;
using Gameplay.Net;
using NORSANIX;

/// <summary>
/// A view of the actor's data by id: DataDic follows the actor's dictionary on each read, keeping
/// the same view object for an id while the actor has it, pointed at the latest info.
/// </summary>
public abstract class ActorDataManager<TSelf, TInfo, TData> : Singlenton<TSelf>
    where TSelf : class where TData : ActorDataManager<TSelf, TInfo, TData>.View, new()
{
    public abstract class View { public TInfo Info { get; internal set; } }

    readonly Dictionary<uint, TData> _dic = new Dictionary<uint, TData>();
    protected abstract Dictionary<uint, TInfo> Source { get; }

    public Dictionary<uint, TData> DataDic
    {
        get
        {
            var source = Source;
            foreach (var id in _dic.Keys.Where(id => !source.ContainsKey(id)).ToList()) _dic.Remove(id);
            foreach (var pair in source)
            {
                if (!_dic.TryGetValue(pair.Key, out var data)) _dic[pair.Key] = data = new TData();
                data.Info = pair.Value;
            }
            return _dic;
        }
    }

    public List<TData> DataList => DataDic.Values.ToList();
}

/// <summary>A character the actor owns: its levels, experience and skin from the actor's data, its row of CharacterAttri.</summary>
public class CharacterDataInfo : CharacterDataInfoManager.View
{
    public uint Uid => Info.Id;
    public uint ID => Info.Id;
    public uint Exp => Info.Exp;
    public uint Level => Info.Level;
    public uint BreakLevel => Info.BreakLevel;
    public uint AwakeLevel => Info.AwakeLevel;
    public uint LikelyExp => Info.LikelyExp;
    public uint LikelyLevel => Info.LikelyLevel;
    public uint SkinID => Info.SkinId;
    public cfg.CharacterCfg.DataCharacterAttri Cfg => TableManager.Instance.Tables.CharacterAttri.GetOrDefault((int)ID);
    public int WeaponId() => Cfg.WeaponId;
}

public class CharacterDataInfoManager : ActorDataManager<CharacterDataInfoManager, MSG_CharacterInfo, CharacterDataInfo>
{
    protected override Dictionary<uint, MSG_CharacterInfo> Source => Actor.Instance.Character.Characters;
    public CharacterDataInfo GetCharacterInfo(uint id) => DataDic.TryGetValue(id, out var info) ? info : null;
}
