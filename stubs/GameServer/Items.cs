// Stand-in for the game server: items used by their row of Config/Item.json (Param1: a gift opens
// into its Rewards rows, a chosen gift into the picked Selections, energy drinks into energy
// points, a skin item dresses its character), the exchanges a table defines (a skin bought with
// its SkinCfg price item), the patio-coin exchange (Config/Gacha.json) and the gift codes of
// GiftCodes.txt (a code and a Rewards row a line, each redeemed once per account).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using cfg.ActorCfg;
using FENRATIA;
using NORSANIX;

namespace GameServer
{
    public sealed partial class Account
    {
        public readonly HashSet<string> GiftCodes = new HashSet<string>();
    }

    sealed partial class Session
    {
        static cfg.Tables Tables => TableManager.Instance.Tables;

        /// <summary>The code → Rewards row pairs of GiftCodes.txt beside the program.</summary>
        static readonly Lazy<Dictionary<string, int>> GiftCodeRows = new Lazy<Dictionary<string, int>>(() =>
            File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "GiftCodes.txt"))
                .Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(p => p.Length == 2)
                .ToDictionary(p => p[0], p => int.Parse(p[1])));

        /// <summary>The requests neither Request nor Reply serves.</summary>
        OpResult Serve(MSGID id, byte[] body)
        {
            switch (id)
            {
                case MSGID.CltGUseItem:
                {
                    var r = Clt_G_UseItem.Parser.ParseFrom(body);
                    return UseItem(r.Id, r.Count, new[] { r.Param }, new[] { r.Count });
                }
                case MSGID.CltGUseItems:
                {
                    var r = Clt_G_UseItems.Parser.ParseFrom(body);
                    if (Tables.Item.GetOrDefault((int)r.Id)?.Param1 != (int)ItemUseType.OptionalGift) return OpResult.ItemCannotUse;
                    return r.Ids.Count != r.Counts.Count ? OpResult.ItemUseParamError : UseItem(r.Id, (uint)r.Counts.Sum(c => c), r.Ids.ToArray(), r.Counts.ToArray());
                }
                case MSGID.CltGExchangeItem:
                {
                    // The only exchange a table defines: a skin (its item) for one of the SkinCfg row's price item.
                    var r = Clt_G_ExchangeItem.Parser.ParseFrom(body);
                    var skin = Tables.SkinCfg.DataList.Find(s => s.ID == r.TargetId);
                    if (skin == null || skin.ItemID == 0 || skin.ItemID != r.Id || r.Count != 1 || Held(r.TargetId) > 0) return OpResult.ItemExchangeParamError;
                    return Trade(ItemSource.ExchangeItem, r.Id, new[] { (r.Id, 1u) }, (r.TargetId, 1u));
                }
                case MSGID.CltGPatioExchange:
                {
                    var r = Clt_G_PatioExchange.Parser.ParseFrom(body);
                    var gacha = Tables.Gacha.GetOrDefault((int)r.GachaId);
                    if (gacha == null) return OpResult.RaffleGachaNotExist;
                    if (r.Index >= gacha.PatioItemList.Length) return OpResult.RafflePatioIndexError;
                    uint character = (uint)gacha.PatioItemList[r.Index];
                    if (_account.Characters.ContainsKey(character)) return OpResult.RaffleNoPatioExchange; // owned already
                    var result = Trade(ItemSource.PatioExchange, r.GachaId, new[] { ((uint)gacha.PatioCoin, (uint)gacha.PatioPrice) });
                    if (result != OpResult.Ok) return OpResult.RaffleNotEnoughPatioCoin;
                    _server.GiveCharacter(_account.ActorId, character);
                    return result;
                }
                case MSGID.CltGGiftCode:
                {
                    string code = Clt_G_GiftCode.Parser.ParseFrom(body).Code.Trim();
                    if (!GiftCodeRows.Value.TryGetValue(code, out int row)) return OpResult.GiftCodeCodeInvalid;
                    if (!_account.GiftCodes.Add(code)) return OpResult.GiftCodeCountLimit;
                    return Trade(ItemSource.GiftCode, 0, new (uint, uint)[0], Rewards(row, 1));
                }
                default:
                    return ServeShop(id, body);
            }
        }

        uint Held(uint item) => _account.Items.GetValueOrDefault(item);

        /// <summary>The items of the Rewards rows with that Id, times n.</summary>
        static (uint id, uint count)[] Rewards(int row, uint n) =>
            Tables.Rewards.DataList.Where(r => r.Id == row).GroupBy(r => (uint)r.ItemID, r => r.MaxCount).Select(g => (g.Key, (uint)g.Sum() * n)).ToArray();

        /// <summary>
        /// Uses count of the item by its row's use; picks[i] × picks' counts[i] are a chosen gift's
        /// rows (the single use names one pick in its param).
        /// </summary>
        OpResult UseItem(uint id, uint count, uint[] picks, uint[] counts)
        {
            var row = Tables.Item.GetOrDefault((int)id);
            if (row == null) return OpResult.ItemCfgNotExist;
            if (count == 0) return OpResult.ItemUseCountError;
            if (Held(id) < count) return OpResult.ItemNotEnough;
            var spent = new[] { (id, count) };
            switch ((ItemUseType)row.Param1)
            {
                case ItemUseType.Gift:
                    return Trade(ItemSource.UseItemChest, id, spent, Rewards(row.Param2, count));
                case ItemUseType.OptionalGift:
                {
                    var chosen = picks.Select(p => row.Selections.Find(s => s.Id == p)).ToArray();
                    if (chosen.Contains(null)) return OpResult.ItemSelectedNotExist;
                    return Trade(ItemSource.UseSelectableChest, id, spent, chosen.Select((s, i) => ((uint)s.Id, (uint)s.Count * counts[i])).ToArray());
                }
                case ItemUseType.Energy:
                {
                    uint point = (uint)Gameplay.Common.GLConfig.Inst.data.EnergyPointID, cap = (uint)(Tables.Item.GetOrDefault((int)point)?.MaxCount ?? 0);
                    if (cap > 0 && Held(point) + row.Param2 * count > cap) return OpResult.ExchangeItemStaminaCountLimit;
                    return Trade(ItemSource.UseItem, id, spent, (point, (uint)row.Param2 * count));
                }
                case (ItemUseType)CategoryManager.SkinItemUse:
                {
                    // Worn, not spent: the skin is the character's while its item is held.
                    var skin = Tables.SkinCfg.DataList.Find(s => s.ID == id);
                    var character = _account.Characters.Values.FirstOrDefault(c => Tables.CharacterAttri.GetOrDefault((int)c.Id)?.RoleID == skin?.RoleID);
                    if (character == null) return OpResult.CharacterNotExist;
                    character.SkinId = (uint)skin.SkinID;
                    PushCharacters(false, new[] { character }, new MSG_VehicleInfo[0]);
                    return OpResult.Ok;
                }
                default:
                    return OpResult.ItemCannotUse;
            }
        }

        /// <summary>Spends and gives, if the bag holds what is spent: the new counts and what was given are pushed.</summary>
        OpResult Trade(ItemSource source, uint sourceId, (uint id, uint count)[] spent, params (uint id, uint count)[] given)
        {
            if (spent.Any(s => Held(s.id) < s.count)) return OpResult.ItemNotEnough;
            foreach (var (item, n) in spent) _account.Items[item] -= n;
            foreach (var (item, n) in given) _account.Items[item] = Held(item) + n;
            var counts = new G_Clt_ActorItem();
            counts.Infos.Add(spent.Select(s => new MSG_ItemInfo { Id = s.id, Count = Held(s.id) }));
            if (spent.Length > 0) Send(MSGID.GCltActorItem, counts);
            if (given.Length > 0) PushItems(source, sourceId, given);
            return OpResult.Ok;
        }
    }
}
