/*
 * Reads an XML configuration text from the pre-config component and turns it into app settings: a
 * forced-update flag, download links, the backend base URL, the BI switch, the App Store flag and
 * a list of game servers. Init must run first, because it creates the server list and seeds it
 * with a local entry that later inserts keep at the end. UnityRequest fetches the text if needed
 * and hands it to OnServerInfo. That method also starts a one-time activation POST, and it
 * finishes by raising a load-finished event. Select then fixes Current, and the two key properties
 * read Current before falling back to the packaged local keys.
 */
using RenterelSDK;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using UnityEngine;
using Cysharp.Threading.Tasks;
using Assets.RenterelSDK.AOT.BI;
using Framework.EventManager;
using LC.Newtonsoft.Json;
using UnityEngine.Networking;

namespace Gameplay.Net
{
    public sealed class AppConfig : Singlenton<AppConfig>, IInitable
    {
        /// <summary>
        /// 各个服务器登录地址
        /// </summary>
        List<ServerInfo> m_ServerInfos;

        /// <summary>
        /// Base address for backend calls; the activation URL is built by appending "nld/activate"
        /// directly, so the configured value must carry its own trailing separator.
        /// </summary>
        public string PostURL { get; private set; }

        /// <summary>
        /// 更新包信息
        /// </summary>
        public CompulsoryUpdate UpdateInfo { get; private set; }

        /// <summary>
        /// 是否启用phSDK的BI上报
        /// 默认值为True
        /// </summary>
        public bool BiRenterelEnabled { get; private set; } = true;


        /// <summary>
        /// 当前选择的服务器信息
        /// </summary>
        public ServerInfo Current { get; private set; }

        /// <summary>
        /// 当前选中的服务器地址信息
        /// </summary>
        public AddrInfo CurSelectAddrInfo { get; set; }


        //Http签名密钥
        public string httpAccessKey
        {
            get
            {
                // If Select has not run yet, Current is the default struct whose key is null, so
                // the packaged local key is returned instead.
                if (!string.IsNullOrEmpty(Current.httpAccessKey))
                    return Current.httpAccessKey;
                return RenterelSDK.AOT.VersionUpdate.PackDataInst.Inst.localInfo.httpAccessKey;
            }
        }

        //Http请求密钥
        public string httpKey
        {
            get
            {
                // Same fallback rule as httpAccessKey: a server-specific key wins only when it is
                // non-empty.
                if (!string.IsNullOrEmpty(Current.httpKey))
                    return Current.httpKey;
                return RenterelSDK.AOT.VersionUpdate.PackDataInst.Inst.localInfo.httpKey;
            }

        }




        /// <summary>
        /// 是否是App Store版（模拟审核机制，方便测试）
        /// </summary>
        public bool IsAppStore { get; private set; } = false;



        public void Init()
        {
            var curAppVer = Application.version;
            DebugUtil.Log("AppConfig Current App Version:{0}", curAppVer);


            // Replaces any earlier list, so calling Init again drops servers loaded by
            // OnServerInfo.
            m_ServerInfos = new List<ServerInfo>();

            //加载本地服信息, 方便测试
            ServerInfo serverInfo = default;
            serverInfo.name = "本地服";
            serverInfo.addrs = new AddrInfo[2];
            AddrInfo addrInfo = new AddrInfo();
            addrInfo.ip = "127.0.0.1";
            addrInfo.port = 40000;
            serverInfo.addrs[0] = addrInfo;
            // AddrInfo is a value type (it is filled from default elsewhere), so slot 0 keeps its
            // own copy with port 40000 while slot 1 gets 40001.
            addrInfo.port = 40001;
            serverInfo.addrs[1] = addrInfo;
            m_ServerInfos.Add(serverInfo);

        }

        /// <summary>
        /// 获取服务器列表
        /// </summary>
        public List<ServerInfo> GetServerInfo()
        {
            return m_ServerInfos;
        }


        public ServerInfo GetCurrent()
        {
            return Current;
        }


        public void Release()
        {

        }

        /// <summary>
        /// Downloads the config only when no text is cached yet; returns false if the text is still
        /// empty afterwards, otherwise the result of OnServerInfo.
        /// </summary>
        public async UniTask<bool> UnityRequest()
        {
            if (string.IsNullOrEmpty(RenterelSDK.AOT.PreConfig.PreConfig.instance.appConfigText))
            {
                await RenterelSDK.AOT.PreConfig.PreConfig.instance.DownloadConfig();
            }

            string result = RenterelSDK.AOT.PreConfig.PreConfig.instance.appConfigText;

            if (string.IsNullOrEmpty(result))
            {
                Debug.LogError("[AppConfig] Download Config Failed");
                return false;
            }

            return OnServerInfo(result);
        }

        /// <summary>
        /// Returns true whenever it completes; malformed XML, a missing required node or a bad
        /// value throws instead of returning false.
        /// </summary>
        private bool OnServerInfo(string text)
        {

            global::System.Xml.XmlReaderSettings settings = new global::System.Xml.XmlReaderSettings();
            settings.IgnoreComments = true;//忽略文档里面的注释
            global::System.Xml.XmlReader reader = global::System.Xml.XmlReader.Create(new MemoryStream(global::System.Text.Encoding.UTF8.GetBytes(text)), settings);
            global::System.Xml.XmlDocument xml = new global::System.Xml.XmlDocument();
            xml.Load(reader);
            UpdateInfo = new CompulsoryUpdate();
            XmlNode nodeConfig = xml.SelectSingleNode("root/config");

            // AppUpdate is required: bool.Parse throws on a missing node or on text other than
            // true/false.
            UpdateInfo.NeedUpdate = bool.Parse(nodeConfig.SelectSingleNode("AppUpdate").InnerText);
            DebugUtil.Log("Need to force update:{0}", UpdateInfo.NeedUpdate);
            // In the forced-update branch nothing else is read, so PostURL, the server list and
            // the load-finished event are all left untouched.
            if (UpdateInfo.NeedUpdate)
            {
                //打开强制更新界面
                OpenNeedUpdateWindows();
            }
            else
            {

                //更新包地址
                XmlNodeList itemlist = nodeConfig.SelectNodes("AppUrl/u");
                UpdateInfo.AppUrl = new Dictionary<string, string>();
                foreach (XmlNode node in itemlist)
                {
                    var type = node.Attributes["type"].Value;
                    var url = node.Attributes["data"].Value;
                    // Dictionary.Add throws if two u elements share the same type attribute.
                    UpdateInfo.AppUrl.Add(type, url);
                }

                //后台接口地址
                var nodeUrl = nodeConfig.SelectSingleNode("ApiUrl");
                PostURL = nodeUrl.InnerText;
                DebugUtil.Log("AppConfig LoginURL={0}", PostURL);

                //phyx BI 数据上报开关。
                var biRenterelSwitchNode = nodeConfig.SelectSingleNode("BIRenterelEnabled");
                // A missing or unparseable BIRenterelEnabled element defaults the switch to true.
                if (biRenterelSwitchNode != null && bool.TryParse(biRenterelSwitchNode.InnerText, out bool result))
                {
                    BiRenterelEnabled = result;
                }
                else
                {
                    BiRenterelEnabled = true;
                }
                // Pushes the switch into the static BI service so reporting follows the downloaded
                // config.
                RenterelBIService.Enabled = BiRenterelEnabled;
                DebugUtil.Log("AppConfig BIRenterelEnabled={0}", BiRenterelEnabled);

                var appStoreNode = nodeConfig.SelectSingleNode("IsAppStore");
                // Unlike the BI switch, a missing or invalid IsAppStore element leaves the
                // previous value (false at start) unchanged.
                if (appStoreNode != null && bool.TryParse(appStoreNode.InnerText, out bool isAppStore))
                {
                    IsAppStore = isAppStore;
                }
                DebugUtil.Log("AppConfig IsAppStore={0}", IsAppStore);

                // Fire-and-forget; it must come after PostURL and IsAppStore are set, since the
                // request URL and the CAID device info depend on them.
                AsyncReportActive();

                XmlNode rootNode = xml.SelectSingleNode("root");
                XmlNodeList serverlist = rootNode.SelectSingleNode("ServerList").ChildNodes;
                for (int i = 0; i < serverlist.Count; i++)
                {
                    XmlElement xe = serverlist[i] as XmlElement;
                    ServerInfo si = default;
                    si.name = xe.GetAttribute("name");
                    si.label = xe.GetAttribute("label");
                    si.httpAccessKey = xe.GetAttribute("httpAccessKey");
                    si.httpKey = xe.GetAttribute("httpKey");
                    // One address slot per child element; each server needs at least one, because
                    // the log line below reads addrs[0].
                    si.addrs = new AddrInfo[xe.ChildNodes.Count];
                    for (int j = 0; j < xe.ChildNodes.Count; j++)
                    {
                        XmlElement normalxe = xe.ChildNodes[j] as XmlElement;
                        AddrInfo addr = default;
                        addr.ip = normalxe.GetAttribute("ip");
                        string port = normalxe.GetAttribute("port");
                        // GetAttribute returns an empty string for a missing port, which makes
                        // Convert.ToUInt32 throw.
                        addr.port = Convert.ToUInt32(port);
                        si.addrs[j] = addr;
                    }

                    DebugUtil.Log("AppConfig.OnServerInfo name={0} label={1},count={2} ip={3}, port={4}", si.name, si.label, si.addrs.Length, si.addrs[0].ip, si.addrs[0].port);

                    // Inserting before the last item keeps the local server at the end. With
                    // [local], the first server goes to index 0 giving [A, local], and the next
                    // goes to index 1 giving [A, B, local]. Running this again appends the same
                    // servers a second time.
                    m_ServerInfos.Insert(m_ServerInfos.Count - 1, si);
                }


                EventManager<EventName>.Instance?.Send(EventName.OnServerInfoloadFinish);
            }

            return true;
        }

        /// <summary>
        /// 异步上报激活（由于角色功能未开启，角色创建无法使用，所以将激活特殊处理）
        /// </summary>
        private async void AsyncReportActive()
        {
            // As an async void method its exceptions cannot reach a caller, so this outer catch
            // covers the setup code and the inner one covers the request.
            try
            {
                int activeFlag = PlayerPrefs.GetInt("First_Active", 0);
                if (activeFlag == 0)
                {
                    // The flag is written before the request, so a failed activation is not
                    // retried on later launches.
                    PlayerPrefs.SetInt("First_Active", 1);

                    //全局服务器地址
                    string activateUrl = AppConfig.Instance.PostURL + "nld/activate";

                    DeviceIdHandle.DeviceIdInfo onActivateData = new DeviceIdHandle.DeviceIdInfo();
                    onActivateData.channel = RenterelSDK.AOT.VersionUpdate.PackDataInst.Inst.localInfo.workSpace;
                    onActivateData.caid_device_info_str = GetCAIDDeviceInfoJSON();


                    // These values, plus the timestamp, feed only the header signature; the
                    // request body is the onActivateData object itself.
                    Dictionary<string, string> collection = new Dictionary<string, string>();
                    collection.Add("adjust_adid", onActivateData.adjust_adid);
                    collection.Add("caid", onActivateData.caid);
                    collection.Add("oaid", onActivateData.oaid);
                    collection.Add("idfv", onActivateData.idfv);
                    collection.Add("idfa", onActivateData.idfa);
                    collection.Add("imei", onActivateData.imei);
                    collection.Add("android_id", onActivateData.android_id);
                    collection.Add("channel", onActivateData.channel);
                    collection.Add("package_name", onActivateData.package_name);
                    collection.Add("platform", onActivateData.platform.ToString());
                    collection.Add("identity_key", onActivateData.identity_key);
                    collection.Add("caid_device_info_str", onActivateData.caid_device_info_str);
                    collection.Add("timestamp", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());

                    //Post生成包头（会加签名）
                    var headData = PostHeader.PostHeaderInfo(collection, AppConfig.Instance.httpKey, AppConfig.Instance.httpAccessKey);

                    try
                    {
                        //Post包数据
                        global::WebRequestResult res = await HttpHelper.PostAsync(activateUrl, onActivateData, headData);

                        DebugUtil.Log("上报激活 http消息请求成功！\n返回内容：" + res.message);

                        // The raw response body in res.message is parsed a second time into the
                        // nested result type to read code and data.
                        if (HttpHelper.IsValidJson(res.message))
                        {
                            WebRequestResult nWebRequestResult = JsonConvert.DeserializeObject<WebRequestResult>(res.message);
                            if (nWebRequestResult.code == 0)
                            {
                                if (nWebRequestResult.data != null)
                                {
                                    // The caid returned by the server is persisted for later HTTP
                                    // requests.
                                    PlayerPrefs.SetString("Player_CAID", nWebRequestResult.data.caid);
                                    DebugUtil.Log("上报激活 成功，caid： " + nWebRequestResult.data.caid);
                                }
                                else
                                {
                                    DebugUtil.Log("上报激活 失败：data is null " + "\n原始数据：" + res.message);
                                }
                            }
                            else
                            {
                                DebugUtil.Log($"上报激活 失败：code = {nWebRequestResult.code}" + "\n原始数据：" + res.message);
                            }
                        }
                        else
                        {
                            DebugUtil.Log("上报激活 返回内容不是JSON：" + res.message);
                        }
                    }
                    catch (Exception e)
                    {
                        DebugUtil.LogError(string.Format("Activate Request Error:{0}", e));
                    }
                }

            }
            catch (Exception e)
            {
                DebugUtil.LogError(string.Format("Activate Request Error:{0}", e));
            }

        }

        private string GetCAIDDeviceInfoJSON()
        {
            // App Store builds send an empty CAID device info string instead of querying
            // DeviceIdHandle.
            if (IsAppStore)
            {
                return string.Empty;
            }
            else
            {
                return DeviceIdHandle.Instance.GetCAIDDeviceInfoJSON();
            }
        }

        /// <summary>
        /// Payload of a successful activation response.
        /// </summary>
        private class ActiveData
        {
            /// <summary>
            /// 客户端用来做Http请求参数的识别码
            /// </summary>
            public string caid;
        }

        /// <summary>
        /// Private shape of the activation JSON, distinct from the global WebRequestResult that
        /// HttpHelper returns, hence the global:: prefix used at the call site.
        /// </summary>
        private sealed class WebRequestResult
        {
            public int code;
            public string trace_id;
            public string message;
            public ActiveData data;
        }

        /// <summary>
        /// An index at or past the end falls back to entry 0; a negative index or an empty list
        /// throws instead.
        /// </summary>
        public void Select(int nIndex)
        {
            if (nIndex >= m_ServerInfos.Count)
            {
                Current = m_ServerInfos[0];
                DebugUtil.LogError("AppConfig Select nIndex:{0} >= m_ServerInfos.Count:{1}, set default as 0", nIndex, m_ServerInfos.Count);
            }
            else
            {
                Current = m_ServerInfos[nIndex];
                DebugUtil.Log("AppConfig Select name={0}, length={1}", Current.name, Current.addrs.Length);
            }
        }


        private void OpenNeedUpdateWindows()
        {
            // Opens the update window with no arguments; the load-finished event is not sent on
            // this path.
            UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_Update, null);

            DebugUtil.LogError("需要下载正确客户端版本");
        }

    }
    
    
}
