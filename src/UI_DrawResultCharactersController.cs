/*
 * Shows the result of a character draw: a row of cards, each with a drawn character that may flip
 * to the item it was converted into, plus two currency counters at the top. Open runs a white
 * screen fade around creating the window. OnShow fills the cards and counters from the
 * RaffleResultData. OnUpdate then ticks both counters up one unit every 0.1 seconds while the
 * patio counter's IsPlayAnim flag is set. Each card loads its sprites and runs its delayed flip in
 * its own async chain, which its token source cancels on disposal. Closing tears down the cards,
 * clears the raffle show models, stops audio and may open the next queued reward window.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using cfg.ActorCfg;
using cfg.CharacterCfg;
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay;
using Gameplay.Common;
using Gameplay.Net;
using Gameplay.Show;
using RenterelSDK;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UI_DrawResultCharactersController : UIWindow
{
    /// <summary> CardItem列表（管理所有 CardItem 的生命周期）</summary>
    private readonly List<CardItem> listCard = new List<CardItem>();
    private Button buttonBack;

    private const float ROTIA_ANIM_TIME = 0.1f;
    /// <summary>雪松币管理</summary>
    private PatioItem patioItem;
    /// <summary>星空币管理</summary>
    private StarItem starItem;
    /// <summary>
    /// Patio value currently displayed; it starts at drawData.PatioCount and OnUpdate increments it
    /// until it reaches targetCount.
    /// </summary>
    private int initCount;
    /// <summary>
    /// Patio count the animation stops at, read from the actor's current item count, so the counter
    /// climbs from the stored PatioCount to the live balance.
    /// </summary>
    private int targetCount;
    /// <summary>
    /// Number of drawn characters; it is subtracted from the live star coin balance to get the star
    /// counter's starting value.
    /// </summary>
    private int initstarCount;
    /// <summary>
    /// Star value being displayed; it starts at the live balance minus the card count and is
    /// incremented on every patio tick.
    /// </summary>
    private int starTargetCount;

    /// <summary>
    /// Seconds gathered toward the next counter tick; OnUpdate subtracts ROTIA_ANIM_TIME instead of
    /// resetting, so leftover time carries over to the next tick.
    /// </summary>
    private float timer;

    private int starCount;

    /// <summary>
    /// Fades in over 0.25 s, creates the window with drawData as its show data, fades out over 0.25
    /// s and ends the transition, so the cards are built while the screen is covered.
    /// </summary>
    public static async UniTask<UIWindow> Open(RaffleResultData drawData)
    {
        await Singlenton<ShowTransitionMgr>.Instance.EnterWhiteTransition(false);
        await Singlenton<ShowTransitionMgr>.Instance.EnterWhite(0.25f);
        var window = await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_DrawResultCharacters, drawData);
        await Singlenton<ShowTransitionMgr>.Instance.ExitWhite(0.25f);
        Singlenton<ShowTransitionMgr>.Instance.ExitTransition();
        return window;
    }

    protected override void OnInit()
    {
        buttonBack = GetComponent<Button>("ImageBg");
        // 卡牌-处理
        var nodeBottom = FindObj("Bottom").transform;
        // Every child under Bottom becomes one CardItem, in child order; OnShow fills them by that
        // same index, so the child count caps how many drawn characters can be shown.
        for (int i = 0; i < nodeBottom.childCount; i++)
        {
            listCard.Add(new CardItem(nodeBottom.GetChild(i).gameObject));
        }

        // 雪松币-处理
        patioItem = new PatioItem(FindObj("Top/Patio"));

        // 星空币-处理
        starItem = new StarItem(FindObj("Top/StarCoin"));

        BindButton(buttonBack, _OnBack);
        // The debug-version event refreshes the ID overlay on each card; OnRelease unregisters it.
        Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Register(Framework.EventManager.EventName. debugShowVersion, OnDebug);
    }

    protected override void OnShow(object data = null)
    {
        // Any other show data leaves the window unfilled.
        if (!(data is RaffleResultData drawData)) return;
        // 开始界面卡牌动画
        Singlenton<AudioManager>.Instance.StopAllOfType(EAudioType.Se);
        Singlenton<AudioManager>.Instance.PlayAudio("SE_ui_gacha_finish", EAudioType.Se);

        // 星空币处理
        starItem.SetInfo(GLConfig.Inst.data.RaffleExtraReward[0]);
        
        // This local hides the starCount field. Example: a live balance of 25 with 10 cards gives
        // a starting display of 15.
        int starCount = (int)Singlenton<CategoryManager>.Instance.GetItemCount(GLConfig.Inst.data.RaffleExtraReward[0]); // 实时星空币数量
        initstarCount = drawData.ListCharacter.Count; // 初始星空币数量
        starTargetCount = starCount - initstarCount; // 获得数量
        // 天井币剩余数量已经计算出来，无需再重复计算
        if (drawData.IsGetPatio)
        {
            patioItem.SetInfo(drawData.GachaData.PatioCoin);

            initCount = drawData.PatioCount;
            targetCount = (int)Singlenton<Actor>.Instance.Item.GetItemCount(drawData.GachaData.PatioCoin);

            PlayRatioCoinAnim();
        }
        else
        {
            patioItem.IsScaleShow = false;
            patioItem.IsPlayAnim = true;
        }

        // A length mismatch returns before any card is filled or the gain text is set; the counter
        // animation started above still runs.
        if (drawData.ListCharacter.Count != drawData.ListIsNew.Count)
        {
            DebugUtil.LogError("数量不一致");
            return;
        }
        // Cards past the drawn count keep their constructed state, and drawn characters past the
        // card count are not shown.
        for (int i = 0; i < listCard.Count; i++)
        {
            if (drawData.ListCharacter.Count <= i)
                continue;
            listCard[i].SetInfo(drawData.ListCharacter[i], drawData.ListIsNew[i], drawData, i);
        }

        // The gain text is the second RaffleExtraReward entry times the card count, e.g. 2 per
        // card and 10 cards show 20.
        starItem.UpdateGainCount(drawData.ListCharacter.Count);
    }
    protected override void OnUpdate(float dt)
    {

        // The patio item's flag gates both counters.
        if (!patioItem.IsPlayAnim) return;

        timer += dt;
        // At most one step per frame: with dt 0.25 one step happens and timer keeps 0.15, so the
        // next frame steps again.
        if (timer >= ROTIA_ANIM_TIME)
        {
            // Example with initCount 3 and targetCount 6: ticks show 4, 5 and 6, the loop stops at
            // 6, and the star counter advances three times in the same ticks.
            patioItem.UpdateCount(++initCount);
            starItem.UpdateCount(++starTargetCount);
            if (initCount >= targetCount) patioItem.IsPlayAnim = false;
            timer -= ROTIA_ANIM_TIME;
        }

    }

    /// <summary>
    /// Disposing the cards cancels their pending flip delays. Background music, sound effect and
    /// Shi audio are all stopped when the window is released.
    /// </summary>
    protected override void OnRelease()
    {
        Singlenton<EventManager<Framework.EventManager.EventName>>.Instance.Unregister(Framework.EventManager.EventName. debugShowVersion, OnDebug);
        foreach (var item in listCard)
        {
            item?.Dispose();
        }


        patioItem?.Dispose();
        starItem?.Dispose();
        if(Singlenton<ShowManager>.Instance.TryGetRaffleShowController(out var controller))
        {
            controller.ClearModels();
        }
        Singlenton<AudioManager>.Instance.StopAllOfType(EAudioType.Bgm);
        Singlenton<AudioManager>.Instance.StopAllOfType(EAudioType.Se);
        Singlenton<AudioManager>.Instance.StopAllOfType(EAudioType.Shi);
    }

    /// <summary>
    /// System back does the same as tapping the background, then returns true.
    /// </summary>
    protected override async UniTask<bool> OnBack()
    {
        _OnBack();
        await UniTask.CompletedTask;
        return true;
    }

    /// <summary>
    /// Writes the starting values at once so they show before any tick, and zeroes the timer so the
    /// first step comes a full 0.1 s later.
    /// </summary>
    private void PlayRatioCoinAnim()
    {
        patioItem.UpdateCount(initCount);
        starItem.UpdateCount(starTargetCount);
        timer = 0f;
        patioItem.IsPlayAnim = true;
    }

    /// <summary>
    /// Closes the draw panel window, then this window, clears the raffle manager's showing flag,
    /// and opens the get-item window without awaiting it if the reward queue has more entries.
    /// </summary>
    private void _OnBack()
    {
        UIManager.Instance.CloseWindow(UINameConst.UI_DrawPannelCharacter);
        CloseWindow();   // 关闭自身

        Singlenton<RaffleManager>.Instance.SetDrawResultShowing(false);

        if(Singlenton<RewardQueueManager>.Instance.HasNext())
        {
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_GetItemWindow).Forget();
        }
    }

    private void OnDebug()
    {
        foreach (var item in listCard)
        {
            item.SetDebug();
        }
    }

    /// <summary>
    /// 卡牌子项管理类
    /// 负责管理单个卡牌的UI表现（角色/道具切换动画）
    /// </summary>
    private class CardItem : UIGameObjectWrapper
    {
        private GameObject goDebug;
        private TMP_Text textDebug;

        /// <summary>动画取消令牌源</summary>
        private CancellationTokenSource cancellationTokenSource;

        private Image imageCharatorHead;
        private Image imageProfession;
        private GameObject goNew;
        private GameObject goWhite;
        private GameObject goBlue;
        private GameObject goRed;
        private GameObject[] stars;

        /// <summary>旋转节点（用于缩放动画）</summary>
        private Transform rotateNode;

        /// <summary>反转动画器</summary>
        private Animator transAnimator;

        /// <summary>道具节点（初始隐藏）</summary>
        private GameObject itemNode;

        /// <summary>角色显示节点（初始显示）</summary>
        private GameObject charatorNode;

        /// <summary>普通物品子节点（需要通用道具管理）</summary>
        private GameObject normalItemNode;

        /// <summary>通用道具管理类（仅用于普通物品）</summary>
        private GenericItem genericItem;

        /// <summary>星空币Image节点（直接设置sprite，不使用通用道具管理）</summary>
        private Image starCoinImageNode;

        /// <summary>物品名称显示文本</summary>
        private TMP_Text itemNameLabel;

        /// <summary>物品数量显示文本</summary>
        private TMP_Text itemCountLabel;

        /// <summary>角色配置</summary>
        private DataCharacterAttri cfg;

        /// <summary>抽卡结果数据</summary>
        private RaffleResultData raffleData;

        /// <summary>是否新获得</summary>
        private bool isNew;

        /// <summary>卡牌序号</summary>
        private int cardIndex;

        public bool IsShowDebug
        {
            set => goDebug.IsScaleShow(value);
        }

        /// <summary>
        /// Item ID this card was converted into, stored by SetItem; PlayItemAnimation reads it, so
        /// SetItem has to finish first.
        /// </summary>
        private int conversionItemId = 0;

        /// <summary>
        /// Each card starts on the character face at full scale with the item face hidden. Star
        /// icons are collected in child order. The token source is created once per card and lives
        /// until Dispose.
        /// </summary>
        public CardItem(GameObject root) : base(root)
        {
            goDebug = FindObj("RotateNode/UI_Rarity/SRDebugger");
            textDebug = GetComponent<TMP_Text>("RotateNode/UI_Rarity/SRDebugger/Text_ID");
            imageCharatorHead = GetComponent<Image>("RotateNode/UI_Rarity/Image_HeadIcon");
            imageProfession = GetComponent<Image>("RotateNode/UI_Rarity/Image_Job/Image_JobIcon");
            goNew = FindObj("RotateNode/UI_Rarity/Image_TipNew");
            goWhite = FindObj("ImageBgWhite");
            goBlue = FindObj("ImageBgBlue");
            goRed = FindObj("ImageBgRed");
            var starNode = FindObj("RotateNode/UI_Rarity/Stars").transform;

            // 初始化动画相关节点
            rotateNode = FindObj("RotateNode").transform;
            transAnimator = GetComponent<Animator>("RotateNode");
            itemNode = FindObj("RotateNode/Item");
            charatorNode = FindObj("RotateNode/UI_Rarity");

            // 初始化道具子节点
            normalItemNode = FindObj("RotateNode/Item/NormalItem");
            
            // 初始化星空币Image节点（直接设置sprite，不使用通用道具管理）
            starCoinImageNode = GetComponent<Image>("RotateNode/Item/StarCoin");
            
            // 初始化通用道具管理类（仅用于普通物品）
            genericItem = new GenericItem(FindObj("RotateNode/Item/NormalItem/GenericItem"));
            
            // 初始化物品名称和数量节点
            itemNameLabel = GetComponent<TMP_Text>("RotateNode/Item/TextItemName");
            itemCountLabel = GetComponent<TMP_Text>("RotateNode/Item/ItemCountLabel");

            // 初始化动画状态
            rotateNode.localScale = Vector3.one;  // 初始显示
            itemNode.SetActive(false);            // 道具节点初始隐藏
            charatorNode.SetActive(true);         // 角色节点初始显示

            stars = new GameObject[starNode.childCount];
            for (int i = 0; i < starNode.childCount; i++)
            {
                stars[i] = starNode.GetChild(i).gameObject;
            }

            // 创建取消令牌源
            cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// 设置道具显示
        /// 若该卡牌被转换为道具，则显示对应的道具图标、名称与数量：
        /// - 星空币或天井币直接加载 cfg.Item.IconPath 设置到星空币Image节点
        /// - 普通物品交由通用道具管理类显示
        /// </summary>
        private async Task SetItem()
        {
            //检查是否需要转换
            conversionItemId = raffleData.GetConvertedItemIdByIndex(cardIndex);
            int itemCount = raffleData.GetConvertedItemCountByIndex(cardIndex);
            // Returns as not converted when the converted ID is not positive and differs from the
            // role ID. A converted ID equal to the role ID still gets its item face filled in
            // below, but PlayItemAnimation's gate rejects it, so no flip plays.
            if (conversionItemId <= 0 && cfg.RoleID!=conversionItemId)
            {
                DebugUtil.Log($"[Draw Result] Index:{cardIndex}, RoleID:{cfg.RoleID} - 未转换");
                return;
            }
            DebugUtil.Log($"[Draw Result] Index:{cardIndex}, RoleID:{cfg.RoleID} -> ConversionItemID:{conversionItemId}, Count:{itemCount}");
            
            // 获取道具配置
            var itemCfg = Singlenton<TableManager>.Instance.Tables.Item.Get(conversionItemId);
            if (itemCfg == null)
            {
                DebugUtil.LogError($"[Draw Result] 无法获取物品配置,ItemID:{conversionItemId}");
                return;
            }

            DebugUtil.Log($"[Draw Result] ItemName:{CommonUtils.GetLocalizeText(itemCfg.NameLocal, false)}, ItemID:{itemCfg.ID}, Count:{itemCount}");
            
            // 判断是否为星空币或天井币（货币类型）
            bool isCoin = false;
            int starCoinId = GLConfig.Inst.data.RaffleExtraReward[0];
            int patioCoinId = raffleData.GachaData.PatioCoin;
            isCoin = itemCfg.ID == starCoinId || itemCfg.ID == patioCoinId;
            DebugUtil.Log($"[Draw Result] IsCoin:{isCoin}, StarCoinID:{starCoinId}, PatioCoinID:{patioCoinId}");
            
            if (isCoin)
            {
                // 显示星空币图标
                starCoinImageNode.gameObject.SetActive(true);
                normalItemNode.SetActive(false);
                
                // 加载 IconPath 并设置到星空币Image节点
                var coinSprite = await LoadAssetAsync<Sprite>(itemCfg.IconPath);
                starCoinImageNode.sprite = coinSprite;
            }
            else
            {
                // 显示普通物品图标
                starCoinImageNode.gameObject.SetActive(false);
                normalItemNode.SetActive(true);
                
                // 将道具数据传递给 GenericItem
                genericItem.SetInfo(itemCfg, itemCount);
            }
            //设置标题与描述
            itemNameLabel.gameObject.IsScaleShow(false);
            itemNameLabel.text = CommonUtils.GetLocalizeText(itemCfg.NameLocal, false);
            if (itemCfg.StorageType == StorageItemType.Char)
                itemNameLabel.text = string.Empty;

            // Count text reads X3 for a count of 3.
            itemCountLabel.text = $"X{itemCount}";
        }

        /// <summary>
        /// 设置角色卡牌显示
        /// 根据星级显示对应底图和星级图标
        /// </summary>
        private async Task SetCharator()
        {
            // 根据星级设置底框颜色
            switch (cfg.StartStar)
            {
                case StartStar.One_star:    // 白卡
                case StartStar.Two_star:
                case StartStar.Three_star:
                    goWhite.IsScaleShow(true);
                    goBlue.IsScaleShow(false);
                    goRed.IsScaleShow(false);
                    break;
                case StartStar.Four_star:   // 蓝卡
                    goWhite.IsScaleShow(false);
                    goBlue.IsScaleShow(true);
                    goRed.IsScaleShow(false);
                    break;
                default:                    // 红卡（5星及以上）
                    goWhite.IsScaleShow(false);
                    goBlue.IsScaleShow(false);
                    goRed.IsScaleShow(true);
                    break;
            }

            // 显示/隐藏星级图标
            for (int i = 0; i < stars.Length; i++)
            {
                // Shows every star whose index is below the enum's integer value, capped by the
                // number of star children.
                stars[i].IsScaleShow(i < (int)cfg.StartStar);
            }

            // 显示"新"标记
            goNew.IsScaleShow(isNew);

            // 加载职业图标
            string jobPath = JobHelper.GetJobSpritePath(cfg.Job);

            // 加载头像图标
            string headPath = CommonUtils.GetCharacterPicPath(cfg.RoleID, CommonUtils.ECharacterPicPathType.HeadPic, 1, false);
            // The head sprite loads before the job sprite, and the card becomes visible only after
            // both loads finish.
            var headSprite = await LoadAssetAsync<Sprite>(headPath);
            imageProfession.sprite = await LoadAssetAsync<Sprite>(jobPath);
            CommonUtils.RefreshCharacter2DPic(imageCharatorHead, headSprite);

            IsScaleShow = true;
        }


        /// <summary>
        /// 播放道具切换动画
        /// 卡牌被转换为道具时，延时后显示道具节点并通过 Animator 播放反转动画
        /// </summary>
        private async Task PlayItemAnimation()
        {
            // Flips only for a positive converted ID that differs from the role ID, one second
            // after SetItem has finished.
            if (conversionItemId > 0 && cfg.RoleID!= conversionItemId)
            {
                // 等待指定延时
                try
                {
                    
                    // Cancelling the card's token during this wait throws
                    // OperationCanceledException, which the catch below handles, so a disposed
                    // card never touches its nodes.
                    await UniTask.WaitForSeconds(1f, cancellationToken: cancellationTokenSource.Token);
                    // 检查对象是否仍然有效
                    if (charatorNode == null || itemNode == null)
                    {
                        return;
                    }
                    
                    // 切换显示节点
                    itemNode.SetActive(true);

                    // 播放反转动画
                    transAnimator.Play("Transform");
                    
                    // 再次检查对象状态
                    if (charatorNode == null || itemNode == null)
                    {
                        return;
                    }
                }
                catch (OperationCanceledException)
                {
                    DebugUtil.Log("[CardItem] PlayItemAnimation 任务被取消");
                }
            }
        }

        /// <summary>
        /// 执行消失动画（X轴缩放）
        /// </summary>
        /// <param name="duration">动画时长</param>
        private async Task ApplyDispearAnimation(float duration)
        {
            if (rotateNode == null)
                return;
                
            float elapsedTime = 0f;
            Vector3 startScale = rotateNode.localScale;
            Vector3 targetScale = new Vector3(0f, startScale.y, startScale.z);

            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                float t = elapsedTime / duration;
                
                // 检查对象是否已被销毁
                if (rotateNode == null)
                    return;
                    
                rotateNode.localScale = Vector3.Lerp(startScale, targetScale, t);
                
                // 检查对象是否已被销毁
                if (rotateNode == null)
                    return;
                    
                await UniTask.Yield(PlayerLoopTiming.Update, cancellationTokenSource.Token);
            }
            
            if (rotateNode != null)
                rotateNode.localScale = targetScale;
        }

        /// <summary>
        /// 执行恢复动画（X轴缩放）
        /// </summary>
        /// <param name="duration">动画时长</param>
        private async Task ApplyResumeAnimation(float duration)
        {
            if (rotateNode == null)
                return;
                
            float elapsedTime = 0f;
            Vector3 startScale = rotateNode.localScale;
            Vector3 targetScale = new Vector3(1f, startScale.y, startScale.z);

            while (elapsedTime < duration)
            {
                elapsedTime += Time.deltaTime;
                float t = elapsedTime / duration;
                
                // 检查对象是否已被销毁
                if (rotateNode == null)
                    return;
                    
                rotateNode.localScale = Vector3.Lerp(startScale, targetScale, t);
                
                await UniTask.Yield(PlayerLoopTiming.Update, cancellationTokenSource.Token);
            }
            
            if (rotateNode != null)
                rotateNode.localScale = targetScale;
        }

        /// <summary>
        /// 设置角色信息（首位）并更新显示
        /// </summary>
        /// <param name="chatacterCfg">角色数据</param>
        /// <param name="isNew">是否新获得</param>
        /// <param name="data">抽卡结果数据</param>
        /// <param name="index">卡牌序号</param>
        public async void SetInfo(DataCharacterAttri chatacterCfg, bool isNew, RaffleResultData data, int index)
        {
            cfg = chatacterCfg;
            this.isNew = isNew;
            raffleData = data;
            cardIndex = index;
            if (chatacterCfg== null)
            {
                return;
            }
            SetDebug();
            
            await SetCharator();
            await SetItem();
            await PlayItemAnimation();
        }

        /// <summary>
        /// 设置角色信息（首位）并更新显示
        /// </summary>
        /// <param name="chatacterCfg">角色数据</param>
        /// <param name="isNew">是否新获得</param>
        public async void SetInfo(DataCharacterAttri chatacterCfg, bool isNew)
        {
            SetInfo(chatacterCfg, isNew, null, -1);
        }

        /// <summary>
        /// Shows the card's role ID on the debug overlay only while DisplayIDForCeHua.IsDisplayID
        /// is set.
        /// </summary>
        public void SetDebug()
        {
            if (DisplayIDForCeHua.IsDisplayID)
            {
                textDebug.text = cfg.RoleID.ToString();
                IsShowDebug = true;
            }
            else
                IsShowDebug = false;
        }

        /// <summary>
        /// 取消正在执行的动画
        /// </summary>
        public void CancelAnimations()
        {
            // Skips a second Cancel, and also a source Dispose has already set to null.
            if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested)
            {
                cancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// Cancels before disposing the source so waiting tasks get the cancellation; setting the
        /// field to null makes later CancelAnimations calls do nothing.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            // 取消动画
            CancelAnimations();
            cancellationTokenSource?.Dispose();
            cancellationTokenSource = null;
            
            genericItem?.Dispose();

            base.Dispose(isDisposing);
        }
    }

    private class PatioItem : UIGameObjectWrapper
    {
        private Image imageIcon;
        private TMP_Text textCount;

        /// <summary>
        /// The window sets this to start and stop its counter ticks, and OnUpdate reads it every
        /// frame.
        /// </summary>
        public bool IsPlayAnim = false;

        public PatioItem(GameObject root) : base(root)
        {
            imageIcon = GetComponent<Image>("ImageIcon");
            textCount = GetComponent<TMP_Text>("TextCount");
        }

        /// <summary>
        /// Tries CoinIconPath first, then IconPath. If both fail it logs, assigns the null sprite
        /// and still shows the node. A missing item config hides the node instead.
        /// </summary>
        public async void SetInfo(int patioId)
        {
            var patioCfg = Singlenton<TableManager>.Instance.Tables.Item.Get(patioId);
            if (patioCfg == null)
            {
                DebugUtil.LogError($"没有获取到天井币道具数据，id:{patioId}");
                IsScaleShow = false;
                return;
            }
            var sprite = await LoadAssetAsync<Sprite>(patioCfg.CoinIconPath);
            if(null == sprite)
                sprite = await LoadAssetAsync<Sprite>(patioCfg.IconPath);
            if(null == sprite)
            {
                DebugUtil.LogError($"天井币图标获取不到,id：{patioId}, 货币图标路径：{patioCfg.CoinIconPath}，道具图标路径：{patioCfg.IconPath}");
            }
            imageIcon.sprite = sprite;

            IsScaleShow = true;
        }

        public void UpdateCount(int count)
        {
            // Passes a digit count of 6 and a yellow highlight color to the shared formatter.
            textCount.text = CommonUtils.GetShowFixedDigitInteger(count, 6, new Color32(248, 252, 0, 255));
        }
    }

    private class StarItem : UIGameObjectWrapper
    {
        private Image imageIcon;
        private TMP_Text textCount;
        private TMP_Text cacheCount;

        public bool isPlayAnim = false;

        public StarItem(GameObject go) : base(go)
        {
            imageIcon = GetComponent<Image>("ImageIcon");
            textCount = GetComponent<TMP_Text>("TextCount");
            cacheCount = GetComponent<TMP_Text>("TextGainCount");
        }

        /// <summary>
        /// Same lookup and icon fallback as PatioItem.SetInfo, applied to the star coin ID.
        /// </summary>
        public async void SetInfo(int StarId)
        {
            var StarCfg = Singlenton<TableManager>.Instance.Tables.Item.Get(StarId);
            if (StarCfg == null)
            {
                DebugUtil.LogError($"没有获取到星空币道具数据，id:{StarId}");
                IsScaleShow = false;
                return;
            }

            var sprite = await LoadAssetAsync<Sprite>(StarCfg.CoinIconPath);
            if (null == sprite)
                sprite = await LoadAssetAsync<Sprite>(StarCfg.IconPath);
            if (null == sprite)
            {
                DebugUtil.LogError($"星空币图标获取不到,id：{StarId}, 货币图标路径：{StarCfg.CoinIconPath}，道具图标路径：{StarCfg.IconPath}");
            }
            imageIcon.sprite = sprite;

            IsScaleShow = true;
        }

        public void UpdateCount(int count)
        {
            textCount.text = CommonUtils.GetShowFixedDigitInteger(count, 6, new Color32(248, 252, 0, 255));
        }

        public void UpdateGainCount(int time)
        {
            // Gain text is RaffleExtraReward[1] times the given count, as plain ToString with no
            // fixed width.
            cacheCount.text = (GLConfig.Inst.data.RaffleExtraReward[1] * time).ToString();
        }
    }
}
