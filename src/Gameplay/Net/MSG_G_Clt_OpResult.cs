using UnityEngine;
using PhxhSDK;

namespace Gameplay.Net
{
	/// <summary>
	/// Handles the server's operation result. A nonzero Result is a failure: the code may be logged
	/// or shown, it is broadcast, and the method returns. A zero Result raises the success event
	/// for the request named by MsgId.
	/// </summary>
	public sealed class MSG_G_Clt_OpResult : IMessage
	{
		private NORSANIX.G_Clt_OpResult m_PB = null ;
		
		public override FENRATIA.MSGID ID
		{
			get 
			{
				return FENRATIA.MSGID.GCltOpResult;
			}
		}
		/// <summary>
		/// Created on first read, so Export and Execute work on an empty message even when Import
		/// was never called.
		/// </summary>
		public NORSANIX.G_Clt_OpResult mPB
		{
			get 
			{
				if (m_PB == null)
					m_PB = new NORSANIX.G_Clt_OpResult();
				return m_PB;
			}
		}
		/// <summary>
		/// The buffer is sized exactly by CalculateSize, so WriteTo fills it with no spare bytes.
		/// </summary>
		public override byte[] Export ()
		{
			byte[] wiredata = new byte[mPB.CalculateSize()];
			global::Google.Protobuf.CodedOutputStream cos = new global::Google.Protobuf.CodedOutputStream(wiredata);
			mPB.WriteTo(cos);
			return wiredata;
		}

		public override string ToString()
		{
			if (m_PB == null)
				return string.Format("message {0} is null", this.ID);
			return m_PB.ToString();
		}

		/// <summary>
		/// Import replaces m_PB with a new parsed object; nothing from an earlier message is kept.
		/// </summary>
		public override void Import (byte[] data, int offset, int length)
		{
			m_PB = NORSANIX.G_Clt_OpResult.Parser.ParseFrom(data, offset, length);
		}
		public override async void Execute(NetClient client)
		{
			if (mPB.Result != 0) //opResult error
			{
				// Logging is on by default; only the codes listed below turn it off.
				bool isLog = true;
				switch (m_PB.Result)
				{
					// These codes are not logged and nothing is shown; SendOpResult is still
					// broadcast below.
					case 32005: // Pvp_TeamDataNotExist
						isLog = false;
						break;
					case 32006: // Pvp_TooFast
						isLog = false;
						break;
					case 32024: // Pvp_Cheat
						isLog = false;
						break;
					case 500054:
						isLog = false;
						UITipsManager.ShowConfirmOne(CommonUtils.GetLocalizeText("ui_tip"), CommonUtils.GetLocalizeText("OpResult_500054"), null);
						break;
					case 500072: // Legion_MercenaryNotFound
						isLog = false;
						break;
					// Both codes force the logout notice, passing the LevelUnitsDataError name as
					// its text.
					case 22019:
					case 22020:
						isLog = false;
						Singlenton<ReconnectUIManager>.Instance.ShowLogoutNotice(NORSANIX.OpResult.LevelUnitsDataError.ToString());
						break;
					case 32021:
						isLog = false;
						break;
				}
				if (isLog)
				{
					// MsgId is cast through int to the enum, so the log shows the request's name
					// rather than its number.
					DebugUtil.Log("G_Clt_OpResult error, m_PB.MsgId={0},opResult={1}, param={2}",(FENRATIA.MSGID)(int)m_PB.MsgId,mPB.Result,m_PB.Param);
					CommonUtils.ConsoleOpResultError(mPB.Result);   
				}
				// Every failure code is broadcast here, including the ones that skip logging.
				Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<uint>(Framework.EventManager.EventName.SendOpResult, mPB.Result);
				// Failures with extra handling by request id: the name check, the level requests
				// (LevelManager) and a month card reward draw, which raises its fail event.
				switch (m_PB.MsgId)
				{
					case (uint)FENRATIA.MSGID.CltGStringCheck:
						Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<uint>(Framework.EventManager.EventName.EventNickNameIllegal, mPB.Result);
						break;
					case (uint)FENRATIA.MSGID.CltGEnterLevel:
					case (uint)FENRATIA.MSGID.CltGExitLevel:
						Singlenton<Gameplay.Level.LevelManager>.Instance.OnServerAnswer((FENRATIA.MSGID)m_PB.MsgId, false);
						break;
#if OTHER_PROTOCOL_VERSION // these cases name message ids of another protocol version, none of them in FENRATIA.MSGID
					case (uint)FENRATIA.MSGID.GCltDrawMoonCardFullReward:
						Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.MONTH_CARD_FULL_REWARD_FAIL);
						break;
#endif
				}
				// The return keeps failures out of the success events below.
				return;
			}
			DebugUtil.Log("Op Result:OK msgID:" + ((FENRATIA.MSGID)(int)m_PB.MsgId).ToString() + " ");
			switch (m_PB.MsgId)
			{
				case (uint)FENRATIA.MSGID.CltGStringCheck:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.EventNickNameLegal);
					break;
				case (uint)FENRATIA.MSGID.CltGSetNickname:
				case (uint)FENRATIA.MSGID.CltGSetActorBase:
					EventManager.Instance.Send(EventManager.EventName.PlayerInfoChange);
					break;
#if OTHER_PROTOCOL_VERSION // these cases name message ids of another protocol version, none of them in FENRATIA.MSGID
				case (uint)FENRATIA.MSGID.CltUpgrade:
					// Param picks the upgrade kind. Values 3 and 4 map to UtUltraSkill and
					// UtAwake, which is not the enum order. Any other value sends nothing.
					switch (m_PB.Param)
					{
						case 1:
							Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<NORSANIX.UpgradeType>(Framework.EventManager.EventName.SuccessUpgrade, NORSANIX.UpgradeType.UtLevel);
							break;
						case 2:
							Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<NORSANIX.UpgradeType>(Framework.EventManager.EventName.SuccessUpgrade, NORSANIX.UpgradeType.UtBreak);
							break;
						case 4:
							Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<NORSANIX.UpgradeType>(Framework.EventManager.EventName.SuccessUpgrade, NORSANIX.UpgradeType.UtAwake);
							break;
						case 3:
							Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<NORSANIX.UpgradeType>(Framework.EventManager.EventName.SuccessUpgrade, NORSANIX.UpgradeType.UtUltraSkill);
							break;
						default:
							break;
					}
					break;
				case (uint)FENRATIA.MSGID.GCltChangeEquipment:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.WearEquipSuccess);
					break;
				case (uint)FENRATIA.MSGID.CltSellItem:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.SellItemSuccess);
					break;
				case (uint)FENRATIA.MSGID.GCltVehicleRefreshStarResult:
					
					// RewardItems is handed to the event as the same object, so RestoreItems is
					// appended to it in place and handlers receive the combined list.
					var itemL = Singlenton<Actor>.Instance.RewardItems;
					itemL.Append(Singlenton<Actor>.Instance.RestoreItems);
					// RestoreItems is cleared after it is merged, so the next refresh result does
					// not add the same restored items a second time.
					Singlenton<Actor>.Instance.RestoreItems.Clear();
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<ItemList>(Framework.EventManager.EventName.AutoUpReFreshVehicleStar, itemL);
					break;
				// upgrade 升阶
				case (uint)FENRATIA.MSGID.CltVehicleRefreshStar:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.SuccessAutoLevel);
					break;
				case (uint)FENRATIA.MSGID.GCltPositionRefreshStarResult:
					// Same merge as the vehicle refresh: restored items are appended into
					// RewardItems, RestoreItems is emptied, and the merged list is sent.
					var arms = Singlenton<Actor>.Instance.RewardItems;
					arms.Append(Singlenton<Actor>.Instance.RestoreItems);
					Singlenton<Actor>.Instance.RestoreItems.Clear();
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<ItemList>(Framework.EventManager.EventName.AutoUpReFreshArmsStarResult, arms);
					break;
				case (uint)FENRATIA.MSGID.GCltMountsRefreshStar:// 候选幻兽刷新
					// Same merge again; only the event name differs, and this branch raises
					// GetArmsResult, not a vehicle or arms refresh event.
					var mounts = Singlenton<Actor>.Instance.RewardItems;
					mounts.Append(Singlenton<Actor>.Instance.RestoreItems);
					Singlenton<Actor>.Instance.RestoreItems.Clear();
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<ItemList>(Framework.EventManager.EventName.GetArmsResult, mounts);
					break;
				case (uint)FENRATIA.MSGID.CltPositionRefreshStar:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.SuccessAutoArms);
					break;
				case (uint)FENRATIA.MSGID.CltChallengeVehicleBossStage:
					// Only the item collection stored under key 6 of RewardItems is sent to the
					// boss stage listeners.
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<ItemCounts>(Framework.EventManager.EventName.CltChallengeVehicleBossStage, Singlenton<Actor>.Instance.RewardItems.Get(6));
					break;
				case (uint)FENRATIA.MSGID.G_CLT_REQ_OPEN_FREE_GIFT_BOX:
				case (uint)FENRATIA.MSGID.G_CLT_USE_GIFT_BOX_ITEM:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.RedeemExchangeFinish);
					// Because Execute is async void, this await only delays the rest of this case;
					// the message loop has already moved on, and any exception thrown here is not
					// seen by the caller.
					await UI_GetItemWindow_New2Controller.OpenWithoutClassify(Singlenton<Actor>.Instance.RewardItems);
					break;
				case (uint)FENRATIA.MSGID.G_CLT_REQ_OPEN_SELECT_GIFT_BOX:
				case (uint)FENRATIA.MSGID.G_CLT_USE_GIFT_CHEST_ITEM:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ShowChooseItemUI);
					break;
#endif
				case (uint)FENRATIA.MSGID.CltMlClaimMailItems:
					var attachments = Singlenton<Actor>.Instance.RewardItems;
					MailEventUse mailEventUse = new MailEventUse()
					{
						itemList = attachments.Get(8)
					};
					// The mail ids come from this message, while the attachment items come from
					// Actor.RewardItems, so the reward data must already be on the Actor by the
					// time this result is handled.
					mailEventUse.listId.AddRange(this.m_PB.MailId);
					// HandleIds is called before the event is sent, so the mail system has
					// processed the ids by the time listeners react to GetOrOverlookMailPrize.
					Singlenton<MailSystem>.Instance.HandleIds(mailEventUse.listId);
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<MailEventUse>(Framework.EventManager.EventName.GetOrOverlookMailPrize, mailEventUse);
					break;
				case (uint)FENRATIA.MSGID.CltMlDeleteMail:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.DeleteMailSuccess);
					break;
				case (uint)FENRATIA.MSGID.CltGSetDefenceTeamForPvp:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.OnDefenceSavePrepareUnitSuc);
					break;
				case (uint)FENRATIA.MSGID.CltGExitLevel:
					Singlenton<Gameplay.Level.LevelManager>.Instance.OnServerAnswer(FENRATIA.MSGID.CltGExitLevel, true);
					break;
#if OTHER_PROTOCOL_VERSION
				case (uint)FENRATIA.MSGID.GCltLegionAssaultSweepResult:
					// The reward window opens only when RewardItems is set, but CheckSignInEnable
					// is sent in both cases, after the window call has finished.
					if(Singlenton<Actor>.Instance.RewardItems!=null)
						await UI_GetItemWindow_New2Controller.OpenWithoutClassify(Singlenton<Actor>.Instance.RewardItems);
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.CheckSignInEnable);
					break;
				case (uint)FENRATIA.MSGID.GclWorldBossGetRankAwardResult:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.GetWorldBossRankAwardOKShowAwardUI);
					break;
				case (uint)FENRATIA.MSGID.G_CLT_WORLD_BOSS_GET_BOX_AWARD://获取个人伤害排行奖励
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.GetWorldBossRankAwardOKShowAwardUI);
					break;
				case (uint)FENRATIA.MSGID.CltWorldBossGetPreRefreshBossReward:  // 获取世界Boss木材奖励
					// Param is forwarded unchanged as the reward key.
					uint key = m_PB.Param;
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<uint>(Framework.EventManager.EventName.GetWorldBossPreRefreshBossAwardRqeust,key);
					break;
				case (uint)FENRATIA.MSGID.CltPvpChallenge:
					// The shared RewardItems reference is stored on the PVP manager before the
					// event fires, so listeners of UpdataChallengeRespond can already read it.
					Singlenton<PVPManager>.Instance.RewardItemList = Singlenton<Actor>.Instance.RewardItems;
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.UpdataChallengeRespond);
					Singlenton<PVPManager>.Instance.GetPVPInformation();
					break;
				case (uint)FENRATIA.MSGID.PvpTakeRewardAchievement:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.ArenaOpenTaskOK);
					break;
				case (uint)FENRATIA.MSGID.CltMainTownWatchNotice:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.CltMainTownWatchNoticeOk);
					break;
				case (uint)FENRATIA.MSGID.G_CLT_CREATE_PAY_ORDER:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send<string>(Framework.EventManager.EventName.CreatePayOrderCallBack, this.m_PB.TransactionId);
					break;
				case (uint)FENRATIA.MSGID.G_CLT_RECHARGE_SUCCESS:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.CltRechargeSuccessOk);
					break;
				case (uint)FENRATIA.MSGID.GetMonthCardPaidRewardMsgId:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.MONTH_CARD_FULL_REWARD);
					break;
				case (uint)FENRATIA.MSGID.CltReviveDemonOcean://恶魔海峡,复活成功
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.DemonOceanRestartOK);
					break;
				case (uint)FENRATIA.MSGID.G_CLT_REQ_FAST_BATTLE_A_DEMON_OCEAN:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.DemonOceanSweepNotice);
					break;
				case (uint)FENRATIA.MSGID.CltEnterCommonBattle:
					ItemList itemlist = Singlenton<Actor>.Instance.RewardItems;
					// The reward list goes out through the untyped Send overload here, unlike the
					// other item-list events, which use Send<ItemList>.
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.UpdataSweepItemList, itemlist);
					break;
				case (uint)FENRATIA.MSGID.G_CLT_REQ_REFRESH_TRIAL_VEHICLE_ONE_TIME:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.G_CLT_REQ_REFRESH_TRIAL_VEHICLE);
					break;
				case (uint)FENRATIA.MSGID.OPERATE_TIMELIMIT_SIGN_IN:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.UpdateTimeLimitSignInState);
					break;
				case (uint)FENRATIA.MSGID.CltVehicleDevelopmentComplete:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.OnVehicleDevelopmentComplete);
					string introdution = "VehicleDevelopment,msg content: ";
					// Param is logged as the message content once the development-complete event
					// has been sent.
					DebugUtil.Log(introdution + m_PB.Param);
					break;
				case (uint)FENRATIA.MSGID.GCltResetAndEvolutionResult://座驾重置升阶
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.OnVehicleRecovered);
					break;
				case (uint)FENRATIA.MSGID.G_CLT_UPDATE_TRIAL_VEHICLE:// 刷新臻选座驾展示，刷新成功
					uint _itemtype = m_PB.Param;
					// Param selects the refresh kind: 2 refreshes vehicle info, 3 refreshes the
					// vehicle list, and any other value does nothing.
					switch (_itemtype)
					{
						case 0:
							break;
						case 1:
							break;
						case 2:
							Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.RefreshVehicleInfo);
							break;
						case 3:
							Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.UpdateVehicleListInfo);
							break;
						default:
							break;
					}    
					break;
				case (uint)FENRATIA.MSGID.RecycleVehicleMsgId:  // 回收座驾
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.RecoveryVehicel);
					break;
				case (uint)FENRATIA.MSGID.CllWatchPvpReplayMsgId:
                    Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.WatchPvpReplay);
					break;
				case (uint)FENRATIA.MSGID.OperateOpenStageMsgId:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.OnVehicleDevelopmentOpen);
					break;
				case (uint)FENRATIA.MSGID.EquipRefining: // 装备精制
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.EquipRefingOk);
					break;
				case (uint)FENRATIA.MSGID.NMsgIdRedemptionCode:  // 兑换码
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.UIRedemption);
					break;
				case (uint)FENRATIA.MSGID.NMsgIdPropLogeRest:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.PropLogeRest);
					break;
				case (uint)FENRATIA.MSGID.NMsgIdVehicleDevelopmentSkillCollection: // 技能收集，技能池同步
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.SkillPoolRequest);
					break;
				case (uint)FENRATIA.MSGID.GCltPreferentialChestBuy: // 购买优选界面
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.GCltPreferentialChestBuyOpen);
					break;

				// 赛季
				case (uint)FENRATIA.MSGID.GclSeason7DayTaskGetRewardMsgId: // 获取奖励
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.OnRecvSeasonTaskReward);
					break;
				case (uint)FENRATIA.MSGID.CltEnterLegionBattle:
					Gameplay.LegionBattle.OldLegionBattleManager.Debug("收到服务器进入军团战");
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.OnEnterLegionBattle);
					break;
				case (uint)FENRATIA.MSGID.CltEnterLegionBattleFinish:
					Gameplay.LegionBattle.OldLegionBattleManager.Debug("收到服务器进入军团战完成");
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.OnEnterLegionBattleFinish);
					break;
				case (uint)FENRATIA.MSGID.CltExitLegionBattle:
					Gameplay.LegionBattle.OldLegionBattleManager.Debug("收到服务器退出军团战");
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.OnExitLegionBattle);
					break;
				case (uint)FENRATIA.MSGID.CltLegionBattleSignUp:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.LegionBattleSignUpOk);
					break;
				case (uint)FENRATIA.MSGID.CltLegionMercenarySign:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.LegionMercenarySignOk);
					// The success text is shown with the Error tip type.
					UITipsManager.ShowTips(CommonUtils.GetLocalizeText("legion_mercenary_sign_ok"), EShowTipType.Error, 0);
					break;
				case (uint)FENRATIA.MSGID.CltLegionMercenaryPost:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.LegionMercenaryPostOk);
					UITipsManager.ShowTips(CommonUtils.GetLocalizeText("legion_mercenary_post_ok"), EShowTipType.Error, 0);
					break;
				case (uint)FENRATIA.MSGID.CltLegionMercenaryCancel:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.LegionMercenaryCancelOk);
					break;
				case (uint)FENRATIA.MSGID.CltLegionMercenaryRecall:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.LegionMercenaryRecallOk);
					break;
				case (uint)FENRATIA.MSGID.CltLegionAssaultChallenge:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.LegionAssaultChallengeOk);
					break;
				case (uint)FENRATIA.MSGID.CltLegionAssaultReward:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.LegionAssaultRewardOk);
					break;
				case (uint)FENRATIA.MSGID.CltLegionAssaultStart:
					Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.LegionAssaultStartOk);
					break;
                case (uint)FENRATIA.MSGID.MsgIdOpenOrCloseNewUserBuyMsgId: // 新人礼包购买推送
                    Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.NewUserBuyNotice);

                    break;
                case (uint)FENRATIA.MSGID.GCltTriggerNewUserBuyMsgId:    // 触发新人礼包
                    // IsFirstPurchase is true only when Param is exactly 1; every other value,
                    // including 0, sets it to false.
                    Gameplay.Pay.PurchaseOrderBITracker.IsFirstPurchase = (m_PB.Param == 1U);
                    Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Send(Framework.EventManager.EventName.PopNewUserPropBagNotice);
                    break;
                case (uint)FENRATIA.MSGID.NMsgIdUnlockBattlePass:
					// The first battle pass is shown only while HasLastReward is false.
					if (!Singlenton<BattlePassManager>.Instance.HasLastReward)
						Singlenton<BattlePassManager>.Instance.ShowFirstBattlePass();
					break;
#endif
			}
		}
	}
}
