/*
 * Shows a notice board window with two category tabs (activity and system), a recycled list of the
 * notices in the chosen category, and a web view that renders the selected notice's HTML. Open
 * picks the starting category from the requested notice id and passes it, with the id, to OnShow,
 * which calls OnNoticeTypeTab. That method rebuilds the filtered, start-time-sorted list and asks
 * the recycle view to draw cells. Each drawn cell goes through OnRefreshTab, which decides the
 * selection and, through OnNoticeTab, loads the content and clears that notice's red point. The
 * web view is hidden when the window hides, pauses or closes, and shown again on resume.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cysharp.Threading.Tasks;
using Framework.GameBasic;
using Framework.GameScene;
using Framework.Utility;
using Framework.Utility.OC;
using Framework.Utility.RedPoint;
using Gameplay;
using GameWrapper;
using PhxhSDK;
using PhxhSDK.DataGenerator;
using PhxhSDK.RecycleViewComponent;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class UI_NoticeController : UIWindow
{
    /// <summary>
    /// One wrapper per category tab, keyed by type; OnNoticeTypeTab looks up the old and new
    /// entries here to flip their selected look.
    /// </summary>
    private readonly Dictionary<E_NoticeType, NoticeTypeTab> dicNoticeTypeTab = new Dictionary<E_NoticeType, NoticeTypeTab>();
    //改变ID查找词典，用于红点管理
    private readonly Dictionary<int, NoticeTab> dicNoticeTap = new Dictionary<int, NoticeTab>();
    private Button buttonClose;
    private  RecycleView tabRecycleView;
    private RawImage rawImageGaussianBlurMask;
    private NoticeContent noticeContent;
    
    /// <summary>
    /// An id of -1, or an id the manager returns no display data for, opens on the activity
    /// category; otherwise the notice's own type is used. Idx carries the notice id at this point
    /// and is turned into a list position later by RefreshNoticeList.
    /// </summary>
    public static async UniTask<UIWindow> Open(int id = -1)
    {
        E_NoticeType realType = E_NoticeType.Activity;
        var noticeData=Singlenton<NoticeManager>.Instance.GetNoticeDataForDisplay(id);
        if (noticeData != null)
        {
            realType=noticeData.Type;
        }
        InputData inputData = new InputData()
        {
            OpenType = realType,
            Idx = id
        };
        return await UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Notice, inputData);
    }

    protected override void OnInit()
    {
        buttonClose = GetComponent<Button>("Image_NoticeBG/Button_Close");
        tabRecycleView=GetComponent<RecycleView>("Image_NoticeBG/Tabs");
        
        dicNoticeTypeTab.Add(E_NoticeType.Activity, new NoticeTypeTab(FindObj("Image_NoticeBG/Notices/ActivityNotice"), E_NoticeType.Activity, OnNoticeTypeTab));
        dicNoticeTypeTab.Add(E_NoticeType.System, new NoticeTypeTab(FindObj("Image_NoticeBG/Notices/SystemNotice"), E_NoticeType.System, OnNoticeTypeTab));
        noticeContent=new NoticeContent(FindObj("Image_NoticeBG/ContentRoot/Viewport/Content"));
        contentScrollRect=GetComponent<ScrollRect>("Image_NoticeBG/ContentRoot");
        // OnRefreshTab is the per-cell callback the recycle view invokes whenever it binds a cell
        // to a list position.
        tabRecycleView.Init(OnRefreshTab);
        BindButton(buttonClose, OnClose);
    }

    private void OnShowNewWindow(string windowName)
    {
        if (windowName != UINameConst.UI_Notice)
        {
            // 公告打开状态下，无法打开新窗口
            var window = UIManager.Instance.GetLoadedWindowByPath(UINameConst.UI_Notice);
            if (window != null)
            {
                CloseWindow(true);
            }
        }
    }

    /// <summary>
    /// Holds the open request. Idx starts as a notice id, becomes a display position in
    /// RefreshNoticeList, and is set to -1 once consumed so later redraws keep the user's own
    /// selection.
    /// </summary>
    private InputData inputData = new InputData();
    protected override void OnShow(object data)
    {
        // Without data nothing is refreshed, and the window keeps whatever category and list it
        // already had.
        if (data == null)
            return;
        inputData = (InputData)data;
        // If the requested type equals the current one, OnNoticeTypeTab returns at once, so
        // reopening on the same category keeps the existing list and selection.
        OnNoticeTypeTab(inputData.OpenType);
    }

    protected override void OnHide()
    {
        // UniWebView is a native view drawn over the Unity UI, so it is hidden whenever this
        // window stops being the visible one.
        noticeContent?.HideWebView();
    }

    protected override void OnResume()
    {
        // Shown again only when the current category has notices; with an empty list
        // RefreshNoticeList has hidden the content, and the web view stays hidden.
        if (noticeDataForDisplays.Count > 0)
            noticeContent?.ShowWebView();
    }

    protected override void OnPause()
    {
        noticeContent?.HideWebView();
    }

    protected override void OnRelease()
    {
        // Dispose removes the web view event subscriptions. Nulling the field makes the
        // null-conditional calls in OnHide and OnPause do nothing afterwards.
        noticeContent.Dispose();
        noticeContent = null;
    }
    
    /// <summary>
    /// None is neither Activity nor System, so the first OnNoticeTypeTab call with either of them
    /// always proceeds.
    /// </summary>
    private E_NoticeType curSelectNoticeType = E_NoticeType.None;

    /// <summary>
    /// Notice id to display data, for the current category only.
    /// </summary>
    private Dictionary<int,NoticeDataForDisplay> noticeDataForDisplays=new Dictionary<int, NoticeDataForDisplay>();
    /// <summary>
    /// Display position (0-based, in sorted order) to notice id. Together with the map above, it
    /// lets OnRefreshTab turn a cell index into a notice.
    /// </summary>
    private Dictionary<int,int> noticeDataIndex=new Dictionary<int, int>();

    private int GetShowTabCount()
    {
        return noticeDataForDisplays.Count;
    }

    private void RefreshNoticeList()
    {   
        // Both maps are rebuilt from scratch on every category change.
        noticeDataForDisplays.Clear();
        noticeDataIndex.Clear();
        int index = 0;
        //按开始时间排序
        var sortedNoticeData =
            Singlenton<NoticeManager>.Instance.AllNoticeData.OrderByDescending(x => x.Value.StartTime);
        // Newest first. For notices with ids 7, 3 and 9 and start times 300, 200 and 100, the
        // positions are 0, 1 and 2, and a request for id 3 sets Idx to 1.
        foreach (var pair in sortedNoticeData)
        {
            if (pair.Value != null && pair.Value.Type == curSelectNoticeType)
            {
                if (pair.Key==inputData.Idx)
                {
                    inputData.Idx=index;
                }
                noticeDataForDisplays.Add(pair.Key,pair.Value);
                noticeDataIndex.Add(index,pair.Key);
                index++;
            }
        }

        // With no notices in this category, the content pane and web view are hidden, and the
        // recycle view is still asked to show zero cells.
        if (noticeDataForDisplays.Count <= 0)
        {
            noticeContent.HideNoticeContent();
        }
    }
    
    private void OnRefreshTab(GameObject cell, int index)
    {
        // Cells are pooled and reused by the recycle view, so the wrapper is created once per cell
        // and then rebound to whatever position the cell now shows.
        if (!dicNoticeTap.TryGetValue(cell.GetInstanceID(),out var tab))
        {
            tab=new NoticeTab(cell, OnNoticeTab);
            dicNoticeTap[cell.GetInstanceID()] = tab;
        }

        // A cell index beyond the current list is logged and the cell keeps its previous binding.
        if (index >= noticeDataForDisplays.Count)
        {
            DebugUtil.LogError("索引{0}错误，公告列表数量：{1}",index,noticeDataForDisplays.Count);
            return;
        }
        if (noticeDataIndex.TryGetValue(index,out int id)&& noticeDataForDisplays.TryGetValue(id, out var data))
        {
            tab.SetInfo(data, index);
            //如果没选择过 或者 外部打开需要选择
            if ((inputData.Idx == -1 && curSelectTab == null )|| inputData.Idx==tab.Index)
            {
                inputData.Idx = -1;
                OnNoticeTab(tab);
            }
            else if (curSelectTab!=null&& curSelectIndex == tab.Index)
            {
                curSelectTab = tab;
                tab.IsSelect = true;
            }
            else
            {
                // Any other position gets the normal look, which also clears a selected look left
                // on a reused cell.
                tab.IsSelect = false;
            }
        }
    }
    private void OnClose()
    {
        // 关闭窗口时隐藏webview
        if (noticeContent != null)
        {
            noticeContent.HideWebView();
        }
        CloseWindow(true);
    }

    private void OnNoticeTypeTab(E_NoticeType noticeType)
    {
        // Clicking the category that is already active does nothing, so its list and selection are
        // not rebuilt.
        if (curSelectNoticeType == noticeType)
        {
            return;
        }


        if (dicNoticeTypeTab.TryGetValue(curSelectNoticeType,out var oldTab))
        {
            oldTab.IsSelect = false;
        }   
        
        curSelectNoticeType = noticeType;
        
        // Must run after curSelectNoticeType changes, because the filter uses it, and before the
        // selection reset, because it converts inputData.Idx into a position.
        RefreshNoticeList();
        // A pending target is dropped if a tab was already selected before this change. On the
        // first call curSelectTab is still null, so the target survives to OnRefreshTab.
        if (inputData.Idx!=-1&& curSelectTab != null)
        {
            inputData.Idx=-1;
        }
        curSelectTab = null;
        curSelectIndex = -1;
        if(dicNoticeTypeTab.TryGetValue(curSelectNoticeType,out  var curTab))
        {
            curTab.IsSelect=true;
        }
        // Redraws the cell list with the new count; each visible cell then passes through
        // OnRefreshTab, which picks the selection.
        tabRecycleView.ShowList(GetShowTabCount(), true);
    }
    private NoticeTab curSelectTab;
    private int curSelectIndex = -1;
    private ScrollRect contentScrollRect;
    /// <summary>
    /// Called from a cell click or from OnRefreshTab. Moves the selected look to this tab and
    /// records its position for later redraws.
    /// </summary>
    private void OnNoticeTab(NoticeTab tab)
    {
        if (curSelectTab != null)
        {
            curSelectTab.IsSelect = false;
        }
        curSelectTab = tab;
        curSelectIndex = tab.Index;
        curSelectTab.IsSelect = true;
        // A vertical normalized position of 1 is the top, so each newly chosen notice starts
        // scrolled to its beginning.
        contentScrollRect.verticalNormalizedPosition = 1;
        noticeContent.SetInfo(curSelectTab.NoticeInfo,curSelectTab.Index);
        // Clears the red point by notice id, so the tab loses its badge as soon as it is opened.
        Singlenton<NoticeManager>.Instance.CloseRedNode(tab.NoticeInfo.NoticeID);
    }
    
    /// <summary>
    /// 选择两个公告类型Tab
    /// Image_NoticeBG/Notices/ActivityNotice
    /// Image_NoticeBG/Notices/SystemNotice
    /// </summary>
    private class NoticeTypeTab : UIGameObjectWrapper
    {
        /// <summary>
        /// Only one of these two buttons is visible at a time. Both call OnClick, so clicking
        /// either reports the same category.
        /// </summary>
        private Button buttonChoose;
        private Button buttonNormal;
        
        private readonly E_NoticeType noticeType;
        private readonly int index;
        private readonly Action<E_NoticeType> clickAction;
        private RedPointUIController redPointChoose;
        private RedPointUIController redPointNormal;

        public bool IsSelect
        {
            set
            {
                // Write-only: true shows the chosen button and hides the normal one, and false
                // does the reverse.
                buttonChoose.gameObject.IsScaleShow(value);
                buttonNormal.gameObject.IsScaleShow(!value);
            }
        }

        public NoticeTypeTab(GameObject root, E_NoticeType noticeType, Action<E_NoticeType> click) : base(root, true)
        {
            this.noticeType = noticeType;
            clickAction = click;

            buttonChoose = GetComponent<Button>("ButtonChoose");
            buttonNormal = GetComponent<Button>("ButtonNormal");
            redPointChoose = GetComponent<RedPointUIController>("ButtonChoose/UI_RedPoint");
            redPointNormal = GetComponent<RedPointUIController>("ButtonNormal/UI_RedPoint");

            // Both red point controllers are bound to the category-level node from NoticeManager
            // when one exists; otherwise they stay unbound.
            if (Singlenton<NoticeManager>.Instance.RedPointNodeNoticeTypes.TryGetValue(noticeType, out var node))
            {
                if (node != null)
                {
                    redPointChoose.SetNode(node.ID,node.MessageCount);
                    redPointNormal.SetNode(node.ID,node.MessageCount);
                }
            }

            // Starts unselected; the controller selects a category only through OnNoticeTypeTab.
            IsSelect = false;

            buttonChoose.BindButton(OnClick);
            buttonNormal.BindButton(OnClick);
        }

        private void OnClick()
        {
            clickAction?.Invoke(noticeType);
        }
    }


    /// <summary>
    /// 选择左侧公告列表Tab
    /// Image_NoticeBG/Tabs
    /// </summary>
    private class NoticeTab : UIGameObjectWrapper
    {
        private  Button buttonChoose;
        private  Button buttonNormal;

        private  TMP_Text textSelectTitle;
        private  TMP_Text textSelectDay;
        private  TMP_Text textSelectWeek;
        private  TMP_Text textSelectMonth;
        private  TMP_Text textTitle;
        private  TMP_Text textDay;
        private  TMP_Text textWeek;
        private  TMP_Text textMonth;
        private  RedPointUIController redPointChoose;
        private  RedPointUIController redPointNormal;
        
        /// <summary>
        /// Display position this cell was last bound to; OnRefreshTab compares it with
        /// inputData.Idx and curSelectIndex.
        /// </summary>
        public int Index;
        private readonly Action<NoticeTab> selectAction;

        public bool IsSelect
        {
            set
            {
                buttonChoose.gameObject.IsScaleShow(value);
                buttonNormal.gameObject.IsScaleShow(!value);
            }
        }

        private NoticeDataForDisplay noticeInfo;

        public NoticeDataForDisplay NoticeInfo
        {
            get => noticeInfo;
        }

        public NoticeTab(GameObject root, Action<NoticeTab> select) : base(root,false)
        {
            selectAction = select;

            buttonChoose = GetComponent<Button>("ButtonChoose");
            buttonNormal = GetComponent<Button>("ButtonNormal");

            textSelectTitle = GetComponent<TMP_Text>("ButtonChoose/TextTitle");
            textSelectDay = GetComponent<TMP_Text>("ButtonChoose/TextDay");
            textSelectWeek = GetComponent<TMP_Text>("ButtonChoose/TextWeek");
            textSelectMonth = GetComponent<TMP_Text>("ButtonChoose/TextMonth");

            textTitle = GetComponent<TMP_Text>("ButtonNormal/TextTitle");
            textDay = GetComponent<TMP_Text>("ButtonNormal/TextDay");
            textWeek = GetComponent<TMP_Text>("ButtonNormal/TextWeek");
            textMonth = GetComponent<TMP_Text>("ButtonNormal/TextMonth");
            
            redPointChoose = GetComponent<RedPointUIController>("ButtonChoose/UI_RedPoint");
            redPointNormal = GetComponent<RedPointUIController>("ButtonNormal/UI_RedPoint");

            IsSelect = false;

            buttonChoose.BindButton(OnClick);
            buttonNormal.BindButton(OnClick);
        }

        /// <summary>
        /// A null notice hides the cell. Otherwise the method stores the notice and position, fills
        /// the title and date texts on both the selected and the normal look, and binds the
        /// per-notice red point when one is present.
        /// </summary>
        public void SetInfo(NoticeDataForDisplay notice, int index)
        {
            if (notice == null)
            {
                IsScaleShow = false;
            }
            else
            {
                noticeInfo = notice;
                this.Index = index;

                textSelectTitle.text = notice.Title;
                textTitle.text = notice.Title;
                
                ConvertTime();

                if (notice.RedPointNodeNotice != null)
                {
                    redPointChoose.SetNode(notice.RedPointNodeNotice.ID,notice.RedPointNodeNotice.MessageCount);
                    redPointNormal.SetNode(notice.RedPointNodeNotice.ID,notice.RedPointNodeNotice.MessageCount);
                }
                
                IsScaleShow = true;
            }
        }

        private void OnClick()
        {
            selectAction?.Invoke(this);
        }

        private void ConvertTime()
        {
            try
            {
                // StartTime is read as Unix seconds and shown in device local time. Day and month
                // are two digits and the weekday is an abbreviated English name from the invariant
                // culture; for example, a local date of 5 March on a Tuesday gives "05", "03/" and
                // "Tue".
                var dateTime = DateTimeOffset.FromUnixTimeSeconds(noticeInfo.StartTime).LocalDateTime;
                var day = dateTime.Day.ToString("D2");
                var month = dateTime.Month.ToString("D2");
                var week = dateTime.ToString("ddd", CultureInfo.InvariantCulture);
                textSelectDay.text = day;
                textDay.text = day;
                textMonth.text = month + "/";
                textSelectMonth.text = month + "/";
                textWeek.text = week;
                textSelectWeek.text = week;
            }
            catch (Exception e)
            {
                // Out-of-range seconds throw inside the try block. The error is logged, and the
                // date texts keep whatever the cell showed before.
                DebugUtil.LogError("公告时间转换异常:{0}, Error:{1}",noticeInfo.StartTime, e);
            }
        }
    }

    /// <summary>
    /// 公告内容
    /// Image_NoticeBG/ContentRoot/Viewport/Content
    /// </summary>
    private class NoticeContent : UIGameObjectWrapper
    {
        private TMP_Text textActivityName;
        /// <summary>
        /// Renders the notice HTML. Every use checks it for null, and without it only the title
        /// text is set.
        /// </summary>
        private UniWebView webView;

        private int noticeID;

        public NoticeContent(GameObject root):base(root, false)
        {
            textActivityName = GetComponent<TMP_Text>("ImageTitle/TextActivityName");
            webView= GetComponent<UniWebView>("TextContent");

            // 初始化 WebView 消息回调
            if (webView != null)
            {
                DebugUtil.Log("NoticeContent: 初始化webView");
                // These three subscriptions are removed again in Dispose.
                webView.OnMessageReceived += HandleMessageReceived;
                webView.OnPageStarted += HandlePageStarted;
                webView.OnPageFinished += HandlePageFinished;
            }
                
        }

        public void SetInfo(NoticeDataForDisplay noticeInfo, int index)
        {
            if (noticeInfo == null)
            {
                IsScaleShow = false;
            }
            else
            {
                IsScaleShow = true;
                noticeID = noticeInfo.NoticeID;
                if (webView != null)
                {
                    DebugUtil.Log($"NoticeContent: 设置公告内容，ID={noticeID}");
                    // Rewrites mailto and tel links before loading, so that clicks on them come
                    // back to HandleMessageReceived as messages.
                    var editorText = PreprocessMailtoAndTelLinks(noticeInfo.Content);
                    webView.SetZoomEnabled(false);
                    webView.EmbeddedToolbar.Hide();
                    webView.UpdateFrame();
                    webView.Show();
                    // Loads the HTML with a null base URL.
                    webView.LoadHTMLString(editorText, null);
                }
                textActivityName.text = noticeInfo.Title;
                
                IsScaleShow = true;
            }
        }

        /// <summary>
        /// 预处理HTML内容，将mailto和tel链接转换为Unity可以捕获的自定义协议
        /// </summary>
        /// <param name="htmlContent">原始HTML内容</param>
        /// <returns>处理后的HTML内容</returns>
        private string PreprocessMailtoAndTelLinks(string htmlContent)
        {
            // Null or empty content is returned unchanged, with no script added.
            if (string.IsNullOrEmpty(htmlContent))
                return htmlContent;

            var originalContent = htmlContent;
            try
            {
                DebugUtil.Log("NoticeContent: 开始预处理HTML中的mailto和tel链接");

                // 使用正则表达式匹配mailto链接
                
                // 匹配 href="mailto:email@domain.com" 或 href='mailto:email@domain.com'
                htmlContent = System.Text.RegularExpressions.Regex.Replace(
                    htmlContent,
                    @"href\s*=\s*[""']mailto:([^""'?]+)([^""']*)[""']",
                    match => {
                        // Group 1 is the text after "mailto:" up to the first quote or question
                        // mark, so any query part (group 2) is dropped. The href becomes "#" with
                        // an onclick that calls handleEmailClick with that address.
                        var email = match.Groups[1].Value;
                        DebugUtil.Log($"NoticeContent: 发现邮箱链接: {email}");
                        // 替换为uniwebview协议
                        return $@"href=""#"" onclick=""handleEmailClick('{email}'); return false;""";
                    },
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase
                );

                // 匹配 href="tel:phone_number" 或 href='tel:phone_number'
                htmlContent = System.Text.RegularExpressions.Regex.Replace(
                    htmlContent,
                    @"href\s*=\s*[""']tel:([^""']+)[""']",
                    match => {
                        // Group 1 is everything after "tel:" up to the closing quote; the link is
                        // rewritten the same way to call handlePhoneClick.
                        var phone = match.Groups[1].Value;
                        DebugUtil.Log($"NoticeContent: 发现电话链接: {phone}");
                        // 替换为uniwebview协议
                        return $@"href=""#"" onclick=""handlePhoneClick('{phone}'); return false;""";
                    },
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase
                );

                // 添加JavaScript处理函数
                var jsHandler = @"
<script>
function handleEmailClick(email) {
    console.log('邮箱链接被点击:', email);
    // 通过自定义协议通知Unity
    window.location.href = 'uniwebview://email?address=' + encodeURIComponent(email);
    return false;
}

function handlePhoneClick(phone) {
    console.log('电话链接被点击:', phone);
    // 通过自定义协议通知Unity
    window.location.href = 'uniwebview://phone?number=' + encodeURIComponent(phone);
    return false;
}

// 确保页面加载完成后再执行
document.addEventListener('DOMContentLoaded', function() {
    console.log('页面JavaScript已加载');
});
</script>";

                // 将JavaScript代码插入到HTML中
                if (htmlContent.Contains("</body>"))
                {
                    htmlContent = htmlContent.Replace("</body>", jsHandler + "</body>");
                }
                else if (htmlContent.Contains("</html>"))
                {
                    htmlContent = htmlContent.Replace("</html>", jsHandler + "</html>");
                }
                else
                {
                    htmlContent += jsHandler;
                }

                DebugUtil.Log("NoticeContent: HTML预处理完成");
                // Logs at most the first 200 characters of the result.
                DebugUtil.Log($"NoticeContent: 预处理后的HTML片段: {htmlContent.Substring(0, Math.Min(200, htmlContent.Length))}...");

                return htmlContent;
            }
            catch (Exception ex)
            {
                DebugUtil.LogError($"NoticeContent: HTML预处理失败: {ex.Message}");
                // On any failure the unmodified HTML is loaded, with its links left as they were.
                return originalContent; // 返回原始内容
            }
        }


        protected override void Dispose(bool isDisposing)
        {
            if (webView != null)
            {
                // Hides the native view and removes the handlers added in the constructor before
                // the base disposal runs.
                webView.Hide();
                webView.OnMessageReceived -= HandleMessageReceived;
                webView.OnPageStarted -= HandlePageStarted;
                webView.OnPageFinished -= HandlePageFinished;
            }
            base.Dispose(isDisposing);
        }
        // WebView请求
        private void HandlePageStarted(UniWebView webView, string url)
        {
            DebugUtil.Log($"NoticeContent: 页面开始加载 - URL: {url}");
        }

        private void HandlePageFinished(UniWebView webView, int statusCode, string url)
        {
            DebugUtil.Log($"NoticeContent: 页面加载完成 - StatusCode: {statusCode}, URL: {url}");
        }

        private void HandleMessageReceived(UniWebView web, UniWebViewMessage message)
        {
            DebugUtil.Log("NoticeContent: ===== 成功拦截消息 =====");
            DebugUtil.Log($"NoticeContent: 收到消息 - RawMessage: {message.RawMessage}");
            DebugUtil.Log($"NoticeContent: 消息详情 - Scheme: {message.Scheme}, Path: {message.Path}");

            // 处理邮箱跳转
            if (message.Scheme.Equals("uniwebview") && message.Path.Equals("email"))
            {
                var emailAddress = message.Args["address"];
                DebugUtil.Log($"NoticeContent: 处理邮箱跳转 - {emailAddress}");
                HandleEmailAction(emailAddress);
            }
            // 处理电话跳转
            else if (message.Scheme.Equals("uniwebview") && message.Path.Equals("phone"))
            {
                var phoneNumber = message.Args["number"];
                DebugUtil.Log($"NoticeContent: 处理电话跳转 - {phoneNumber}");
                HandlePhoneAction(phoneNumber);
            }
            // 兼容旧的跳转方式
            else if (message.Path.Equals("open"))
            {
                var openUrl = message.Args["url"];
                DebugUtil.Log($"NoticeContent: 处理自定义跳转 - {openUrl}");
                if (!string.IsNullOrEmpty(openUrl))
                    Application.OpenURL(openUrl);
            }
        }

        private void HandleEmailAction(string emailAddress)
        {
            if (string.IsNullOrEmpty(emailAddress))
                return;

            DebugUtil.Log($"NoticeContent: 准备处理邮箱跳转: {emailAddress}");
            
            // 构建mailto链接
            var mailtoUrl = $"mailto:{emailAddress}";
            
            try
            {
                // 在iOS和Android上都适用的方式
                Application.OpenURL(mailtoUrl);
                DebugUtil.Log($"NoticeContent: 已调用邮箱打开: {emailAddress}");
                // OpenURL returns no result, so success is guessed afterwards from focus changes.
                // The check runs without being awaited.
                CheckEmailOpenResult(emailAddress).Forget();
            }
            catch (System.Exception e)
            {
                DebugUtil.LogError($"NoticeContent: 打开邮箱应用异常: {e.Message}");
                ShowEmailFallbackDialog(emailAddress);
            }
        }

        private void HandlePhoneAction(string phoneNumber)
        {
            if (string.IsNullOrEmpty(phoneNumber))
                return;

            DebugUtil.Log($"NoticeContent: 准备处理电话跳转: {phoneNumber}");
            
            // 构建tel链接
            var telUrl = $"tel:{phoneNumber}";
            
            try
            {
                Application.OpenURL(telUrl);
                DebugUtil.Log($"NoticeContent: 成功尝试打开拨号应用: {phoneNumber}");   
            }
            catch (System.Exception e)
            {
                DebugUtil.LogError($"NoticeContent: 打开拨号应用失败: {e.Message}");
                
                // 检查是否是设备不支持拨号的错误
                if (e.Message.Contains("ActivityNotFoundException") || 
                    e.Message.Contains("No Activity found"))
                {
                    DebugUtil.Log("NoticeContent: 检测到设备没有拨号应用，显示备选方案");
                    ShowEmailFallbackDialog(phoneNumber);
                }
                else
                {
                    DebugUtil.LogError($"NoticeContent: 未知电话打开错误: {e}");
                    ShowEmailFallbackDialog(phoneNumber); // 对于其他错误也显示备选方案
                }
            }
        }

        /// <summary>
        /// If the app had focus at the start and has lost it after 500 ms, the mail app is taken as
        /// opened. Otherwise the method waits 1500 ms more, 2 s in total, and shows the fallback
        /// tip if the app is focused at that point.
        /// </summary>
        private async UniTaskVoid CheckEmailOpenResult(string emailAddress)
        {
            DebugUtil.Log("NoticeContent: 开始检查邮箱打开结果...");
            
            // 记录当前应用状态
            var initialFocusState = Application.isFocused;
            
            // 等待短暂时间
            await UniTask.Delay(500);
            
            // 检查应用是否失去焦点（如果邮箱成功打开，应用通常会失去焦点）
            if (!Application.isFocused && initialFocusState)
            {
                DebugUtil.Log("NoticeContent: 应用失去焦点，邮箱应用可能已成功打开");
                // 应用已切换到邮箱，不需要显示备选方案
                return;
            }
            
            // 继续等待更长时间来确认
            await UniTask.Delay(1500);
            
            // 再次检查焦点状态
            if (Application.isFocused)
            {
                DebugUtil.Log("NoticeContent: 应用仍在前台，邮箱应用可能未成功打开，显示备选方案");
                ShowEmailFallbackDialog(emailAddress);
            }
            else
            {
                DebugUtil.Log("NoticeContent: 应用已失去焦点，邮箱应用应该已打开");
            }
        }

        private void ShowEmailFallbackDialog(string emailAddress)
        {
            // Shows the localized "notice_mail_fail" error tip; the argument is not used in the
            // text.
            UITipsManager.ShowTips(CommonUtils.GetLocalizeText("notice_mail_fail"), EShowTipType.Error);
        }

        // WebView显示/隐藏管理方法
        public void HideWebView()
        {
            if (webView != null)
            {
                webView.Hide();
                DebugUtil.Log("NoticeContent: WebView已立即隐藏");
            }
        }
        public void ShowWebView()
        {
            if (webView != null)
            {
                webView.Show();
                DebugUtil.Log("NoticeContent: WebView已立即显示");
            }
        }

        /// <summary>
        /// Used when a category has no notices: hides the native view and scales the content pane
        /// out.
        /// </summary>
        public void HideNoticeContent()
        {
            HideWebView();
            IsScaleShow = false;
        }
    }
    /// <summary>
    /// A value type copied into the window's field in OnShow, so later changes to Idx there do not
    /// reach the caller's copy.
    /// </summary>
    private struct InputData
    {
        public E_NoticeType OpenType;
        public int Idx;
    }
}
