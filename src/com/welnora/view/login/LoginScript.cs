/*
 * Drives the login screen: it checks for a newer app version, gets a user name from a platform SDK
 * or from a test input panel, logs in, builds a selectable server list and finally connects to the
 * chosen server. Start or onLoadComlpete runs initData, initEvent and initUI in that order,
 * because the events and UI use the references that initData caches. Much of the flow is
 * asynchronous through MessageManger messages: a login reply triggers loadServerData, a server
 * list arrives in onLoadWebDataComplete, and a session reply switches prefabs. Tween finish
 * callbacks and the isShowBtn flag together decide whether the account and server buttons end up
 * visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using com.welnora.module.game;
using LitJson;
using core.utils;
using UnityEngine.SceneManagement;

namespace com.welnora.view.login
{
    public partial class LoginScript : Base
    {
        private UILabel verLabel;
        private UISprite userInfoBgSprite;
        private UISprite statusSprite;
        private UILabel serverLabel;
        private UISprite maskClickSprite;
        private UILabel nameLabel;

        private UISprite selectServerSprite;
        private TweenPosition selectTwp;
        /// <summary>
        /// Filled by onLoadWebDataComplete in reversed JSON order, and cleared by getUsername and
        /// onLoadWebDataComplete before each reload.
        /// </summary>
        private List<ServerModule> serverModuleList = new List<ServerModule>();

        /// <summary>
        /// Saved in PlayerPrefs under "serverId" by startGame. If no listed server matches,
        /// initServerListData replaces it with the first eligible server.
        /// </summary>
        private String currentServerId;
        private UIGrid grid;
        private UIScrollView scrollView;
        private UISprite itemSprite1;
        private UISprite itemSprite2;

        private UISprite tencentSprite;
        private UISprite qqBtn;
        private UISprite wxBtn;
        /// <summary>
        /// Set only through showSelectServer. While it is null, OnClick shows an alert instead of
        /// starting the game.
        /// </summary>
        private ServerModule selectServer = null;

        private TweenPosition tankTweenPos;
        private TweenPosition flyTweenPos;
        private TweenPosition logTweenPos;

        private TweenPosition useInfoPos;

        private TweenScale loginTweenScale;
        private TweenScale chanageScale;
        private TweenScale serverScale;
        private TweenScale loginBtnScale;
        private TweenAlpha chanageAlpha;
        private TweenAlpha servergeAlpha;
        private TweenAlpha loginBtnAlpha;

        /// <summary>
        /// Set when the downloaded server list is empty. Update consumes it once and schedules a
        /// retry or sends an alert message.
        /// </summary>
        private bool isServerBreak = false;
        /// <summary>
        /// Clones of the item template that were added to the grid. They are destroyed on every
        /// rebuild, so the list never shows duplicates.
        /// </summary>
        private List<GameObject> newServerItems = new List<GameObject>();

        /// <summary>
        /// Update retries only while this is below 3.
        /// </summary>
        private int tryConnectCount = 0;

        private Transform selectServerAnchorSprite;

        private InputUsernamePanel testInputUsernamePanel;

        /// <summary>
        /// Platform data from the SDK login message, passed through unchanged to
        /// loginService.login.
        /// </summary>
        private string platInfo;

        /// <summary>
        /// Parsed from the login reply. It decides which servers are listed and whether status 2
        /// servers may be entered.
        /// </summary>
        private UserStatus usernameStatus;

        private Transform changeAccountSpriteBtn;

        private Transform chanageServerSpriteBtn;

        /// <summary>
        /// Read inside the tween finish callbacks, not when they are set up. A reverse effect
        /// started before the forward one finishes therefore leaves the buttons hidden.
        /// </summary>
        private bool isShowBtn;

        /// <summary>
        /// The order matters: initEvent and initUI dereference the fields that initData fills.
        /// </summary>
        void Start()
        {
            initData();
            initEvent();
            initUI();
        }

        /// <summary>
        /// Opens the server panel and the full-screen mask. A click on the mask (onClickMask)
        /// closes both again.
        /// </summary>
        public void onClickChanageServer(GameObject go)
        {
            selectServerSprite.gameObject.SetActive(true);
            selectTwp.PlayForward();
            maskClickSprite.gameObject.SetActive(true);
        }

        /// <summary>
        /// Errors from reconnecting or platform logout are only logged, so the reverse effect and
        /// the re-login still run.
        /// </summary>
        public void onChangeAccount(GameObject go)
        {
            try
            {
                if (!SocketManager.Instance.connected)
                {
                    MessageManger.sendMessage("socket_connect");
                }

                if (GameData.Instance.partnerPlatform != PlatformInfo.PLATFORM_NONE)
                {
                    PlatformManager.logout();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("onChangeAccount--------" + e);
            }
            
            playReverseEffect(null);
            // Unity's Invoke calls getUsername by name after 0.5 s. The reverse tweens use 0.2 s
            // durations with at most 0.2 s delay, so they take about 0.4 s.
            Invoke("getUsername", 0.5f);
        }

        /// <summary>
        /// go[0] must be an AssetBundle holding "LoginAtlas". The atlas is bound to all children
        /// before the same init sequence as Start runs.
        /// </summary>
        private void onLoadComlpete(object[] go)
        {
            AssetBundle assetBundle = (AssetBundle)go[0];
            UIAtlas sceneAtlas = assetBundle.Load("LoginAtlas", typeof(UIAtlas)) as UIAtlas;
            BoundUtils.boundChildAllAtlas(this.transform, sceneAtlas);

            initData();
            initEvent();
            initUI();
        }

        private void initData()
        {
            // Loads the alert prefab onto the map layer so that GameTools.alert calls made later
            // on this screen have somewhere to appear.
            Singleton<SceneManger>.Instance.enter("prefabs/components/AlertPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
            verLabel = transform.Find("verBgSprite").transform.Find("verLabel").GetComponent<UILabel>();
            userInfoBgSprite = transform.Find("userInfoBgSprite").GetComponent<UISprite>();
            statusSprite=  userInfoBgSprite.transform.Find("statusSprite").GetComponent<UISprite>();
            nameLabel = userInfoBgSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            serverLabel = userInfoBgSprite.transform.Find("serverLabel").GetComponent<UILabel>();

            selectServerAnchorSprite = this.transform.Find("selectServerAnchorSprite");
            selectServerSprite = selectServerAnchorSprite.Find("selectServerSprite").GetComponent<UISprite>();
            selectTwp = selectServerSprite.GetComponent<TweenPosition>();

            maskClickSprite = transform.Find("maskClickSprite").GetComponent<UISprite>();
            itemSprite1 = selectServerSprite.transform.Find("itemSprite1").GetComponent<UISprite>();
            itemSprite2 = selectServerSprite.transform.Find("itemSprite2").GetComponent<UISprite>();
            scrollView = selectServerSprite.transform.Find("Scroll View").GetComponent<UIScrollView>();
            grid = scrollView.transform.Find("Grid").GetComponent<UIGrid>();
            tankTweenPos = transform.Find("tankBgSprite").GetComponent<TweenPosition>();
            flyTweenPos = transform.Find("flyBgSprite").GetComponent<TweenPosition>();
            logTweenPos = transform.Find("logoBgSprite").GetComponent<TweenPosition>();
            useInfoPos = transform.Find("userInfoBgSprite").GetComponent<TweenPosition>();
            loginTweenScale = transform.Find("startBgSpriteBtn").GetComponent<TweenScale>();

            changeAccountSpriteBtn = transform.Find("changeAccountSpriteBtn");
            chanageServerSpriteBtn = transform.Find("chanageServerSpriteBtn");
            chanageScale = changeAccountSpriteBtn.GetComponent<TweenScale>();
            serverScale = chanageServerSpriteBtn.GetComponent<TweenScale>();
            loginBtnScale= transform.Find("startBgSpriteBtn").GetComponent<TweenScale>();
            chanageAlpha = changeAccountSpriteBtn.GetComponent<TweenAlpha>();
            servergeAlpha = chanageServerSpriteBtn.GetComponent<TweenAlpha>();
            loginBtnAlpha = transform.Find("startBgSpriteBtn").GetComponent<TweenAlpha>();
            // Both buttons stay hidden until the finish callback of useInfoPos in playEffect shows
            // them.
            changeAccountSpriteBtn.gameObject.SetActive(false);
            chanageServerSpriteBtn.gameObject.SetActive(false);

            tencentSprite = transform.Find("tencentSprite").GetComponent<UISprite>();
            qqBtn = tencentSprite.transform.Find("qqBtn").GetComponent<UISprite>();
            wxBtn = tencentSprite.transform.Find("wxBtn").GetComponent<UISprite>();
            testInputUsernamePanel = transform.Find("testInputUsernamePanel").GetComponent<InputUsernamePanel>();
            // Hidden until getUsername takes the no-platform branch and calls loadData.
            testInputUsernamePanel.gameObject.SetActive(false);
        }


        /// <summary>
        /// Plays every intro tween forward, and marks the buttons to be shown once the user-info
        /// tween ends.
        /// </summary>
        private void playEffect()
        {
            isShowBtn = true;
            tankTweenPos.PlayForward();
            flyTweenPos.PlayForward();
            logTweenPos.PlayForward();
            useInfoPos.SetOnFinished(delegate {
                changeAccountSpriteBtn.gameObject.SetActive(isShowBtn);
                chanageServerSpriteBtn.gameObject.SetActive(isShowBtn);
                // Swaps in an empty handler so that this show step runs only once per playEffect.
                useInfoPos.SetOnFinished(delegate {
                });
            });
            useInfoPos.PlayForward();
            loginTweenScale.PlayForward();
            loginBtnScale.PlayForward();
            chanageScale.PlayForward();
            serverScale.PlayForward();
            chanageAlpha.PlayForward();
            servergeAlpha.PlayForward();
            loginBtnAlpha.PlayForward();
        }

        /// <summary>
        /// Plays the intro in reverse and hides the buttons. The durations and delays assigned here
        /// stay on the tweens, so a later playEffect also uses the 0.2 s durations. onEffectFinish,
        /// if given, runs once when loginBtnAlpha finishes.
        /// </summary>
        private void playReverseEffect(Action onEffectFinish = null)
        {
            isShowBtn = false;
            tankTweenPos.duration = 0.2f;
            flyTweenPos.duration = 0.2f;
            logTweenPos.duration = 0.2f;
            useInfoPos.duration= 0.2f;
            loginTweenScale.duration = 0.2f;
            flyTweenPos.delay = 0.1f;
            logTweenPos.delay = 0.2f;
            useInfoPos.delay = 0.2f;
            chanageScale.delay = 0.0f;
            serverScale.delay = 0.0f;
            loginTweenScale.delay = 0.2f;
            chanageAlpha.delay = servergeAlpha.delay =  0.0f ;
            loginBtnAlpha.delay = 0.2f;
            tankTweenPos.PlayReverse();
            flyTweenPos.PlayReverse();
            logTweenPos.PlayReverse();
            useInfoPos.PlayReverse();
            loginTweenScale.PlayReverse();

            // When the server-button scale tween finishes reversing, the buttons are set to
            // isShowBtn, which is false at this point unless playEffect ran in the meantime.
            serverScale.SetOnFinished(delegate {
                changeAccountSpriteBtn.gameObject.SetActive(isShowBtn);
                chanageServerSpriteBtn.gameObject.SetActive(isShowBtn);
                useInfoPos.SetOnFinished(delegate {
                });
            });
            serverScale.PlayReverse();
            chanageScale.PlayReverse();
            chanageAlpha.PlayReverse();
            servergeAlpha.PlayReverse();
            loginBtnAlpha.PlayReverse();
            // Registered right after PlayReverse starts, so it is in place before the tween ends.
            // It then replaces itself with an empty handler, so onEffectFinish fires only once.
            loginBtnAlpha.SetOnFinished(delegate {
                if (onEffectFinish != null)
                {
                    onEffectFinish();
                }
                loginBtnAlpha.SetOnFinished(delegate { });
            });
        }

        /// <summary>
        /// Either hands off to the APK update and stops there, or makes sure the socket is
        /// connected, shows the version and starts getting a user name. It also runs again on
        /// relogin, after a blocked OnClick and after the server-list retry.
        /// </summary>
        private void initUI()
        {
            Debug.Log("====GameData.newApkVersion======" + GameData.newApkVersion);
            if (GameData.newApkVersion!=null&& GameData.newApkVersion!=string.Empty)
            {
                // Compares major, then minor, then patch. A later part is checked only when the
                // earlier parts are equal. For example, new "1.3.0" against current
                // "1.2.9" pops up at the minor part. An older major such as "0.9.9" against
                // "1.0.0" does not pop up.
                string[] newVersion = GameData.newApkVersion.Split('.');
                // Both strings are split on '.' and compared part by part with int.Parse.
                string[] versions = GameData.Instance.gameSetting.version.Split('.');
                bool isNeedPopUp = false;
                if (newVersion[0] != null && int.Parse(newVersion[0]) > int.Parse(versions[0]))
                {
                    isNeedPopUp = true;
                }
                else if (newVersion[1] != null && int.Parse(newVersion[0]) == int.Parse(versions[0]) && int.Parse(newVersion[1]) > int.Parse(versions[1]))
                {
                    isNeedPopUp = true;
                }
                else if (newVersion[2] != null && int.Parse(newVersion[0]) == int.Parse(versions[0]) && int.Parse(newVersion[1]) == int.Parse(versions[1]) && int.Parse(newVersion[2]) > int.Parse(versions[2]))
                {
                    isNeedPopUp = true;
                }
                Debug.Log(GameData.newApkVersion + "=" + isNeedPopUp + "===vesions==" + GameData.Instance.gameSetting.version);

                if (isNeedPopUp)
                {
                    updateApk();
                    return;
                }
            }

            // Asks for a socket connection only if there is none yet, so repeated calls to initUI
            // do not open more.
            if (!SocketManager.Instance.connected)
            {
                MessageManger.sendMessage("socket_connect");
            }

            verLabel.text = "v" + GameData.Instance.gameSetting.version;
            // Runs only when no update popup was needed, because of the early return above.
            getUsername();

        }

        private void updateApk()
        {
            Debug.Log("=======更新apk了=========");
            // Passes the download URL with the current and new version strings to the platform
            // layer. The login flow does not continue from here.
            PlatformManager.updateApk(GameData.downloadApkUrl,GameData.Instance.gameSetting.version,GameData.newApkVersion);
        }

        /// <summary>
        /// Chooses where the user name comes from. With a partner platform it waits for SDK init,
        /// reuses a change-account result, shows the QQ/WeChat choice for YYB or calls the SDK
        /// login. Without one it opens the test input panel. Clearing serverModuleList here empties
        /// the list before each new login.
        /// </summary>
        private void getUsername()
        {
            serverModuleList.Clear();
            if (GameData.Instance.partnerPlatform != PlatformInfo.PLATFORM_NONE)
            {
                if (GameData.Instance.isPlatformSdkInited)
                {
                    // A saved change-account result is fed back through the same message the SDK
                    // sends, so it is handled by onPlatformSdkLoginSuccess. onInputUsernameLogin
                    // then clears it.
                    String plat = GameData.Instance.platformChangeAccountSuccessPlatInfo;
                    if (plat != null && plat != string.Empty)
                    {
                        MessageManger.sendMessage("platformSdkLoginSuccess", plat);
                    }
                    else
                    {
                        if (GameData.Instance.partnerPlatform == PlatformInfo.PLATFORM_YYB)
                        {
                            // For YYB, login starts only after onQQBtnClick or onWXBtnClick sets
                            // platId.
                            tencentSprite.gameObject.SetActive(true);
                        }
                        else
                        {
                            PlatformManager.login();
                        }
                    }
                }
            }
            else
            {
                //用来测试
                testInputUsernamePanel.loadData(onInputUsernameLogin);
            }
        }

        /// <summary>
        /// Shared end point of the test panel and SDK logins. The label shows at most 20 characters
        /// (a 25-character name shows its first 20), but the full name is sent to login.
        /// </summary>
        private void onInputUsernameLogin(String username) {
            playEffect();
            var loginName=GameData.Instance.loginName;
            if (username.Length > 20)
            {
                nameLabel.text = username.Substring(0, 20);
            }
            else
            {
                nameLabel.text = username;
            }
            
            ServiceManager.Instance().loginService.login(username, "123", GameData.Instance.platId, platInfo, GameData.Instance.loginCode);
            // Clearing the change-account result stops the next getUsername from logging in with
            // it again.
            if (GameData.Instance.partnerPlatform != PlatformInfo.PLATFORM_NONE)
            {
                if (GameData.Instance.platformChangeAccountSuccessPlatInfo != null)
                {
                    GameData.Instance.platformChangeAccountSuccessPlatInfo = null;
                }
            }
        }

        /// <summary>
        /// Each message handler is registered against this gameObject, which is the key OnDestroy
        /// uses to remove them.
        /// </summary>
        private void initEvent()
        {
            MessageManger.addMessage("service_login", loginSuccess, gameObject);
            MessageManger.addMessage("service_login_session", loginSessionSuccess, gameObject);
            MessageManger.addMessage("relogin_event", onReloginEvent, this.gameObject);
            MessageManger.addMessage("platformSdkInitState", onPlatformSdkInitState, this.gameObject);
            MessageManger.addMessage("platformSdkLoginSuccess", onPlatformSdkLoginSuccess,this.gameObject);
            UIEventListener.Get(maskClickSprite.gameObject).onClick = onClickMask;
            UIEventListener.Get(changeAccountSpriteBtn.gameObject).onClick = onChangeAccount;
            UIEventListener.Get(chanageServerSpriteBtn.gameObject).onClick = onClickChanageServer;
            UIEventListener.Get(qqBtn.gameObject).onClick = onQQBtnClick;
            UIEventListener.Get(wxBtn.gameObject).onClick = onWXBtnClick;
        }

        /// <summary>
        /// go is the mask itself. onClickServerListItem passes maskClickSprite, so choosing a
        /// server also closes the panel.
        /// </summary>
        private void onClickMask(GameObject go)
        {
            go.SetActive(false);
            selectTwp.PlayReverse();
        }

        /// <summary>
        /// Removes the same five message registrations that initEvent adds.
        /// </summary>
        void OnDestroy()
        {
            MessageManger.remove("service_login", this.gameObject);
            MessageManger.remove("service_login_session", this.gameObject);
            MessageManger.remove("relogin_event", this.gameObject);
            MessageManger.remove("platformSdkInitState", this.gameObject);
            MessageManger.remove("platformSdkLoginSuccess", this.gameObject);
        }

        /// <summary>
        /// senders[0] must be a string. The account id stored in GameData, not the platform data,
        /// becomes the login name.
        /// </summary>
        private void onPlatformSdkLoginSuccess(params object[] senders) {
            this.platInfo = (string)senders[0];
            tencentSprite.gameObject.SetActive(false);
            this.onInputUsernameLogin(GameData.Instance.accountId);
        }

        /// <summary>
        /// senders[0] must be a bool. Only a successful init goes on to the SDK login.
        /// </summary>
        private void onPlatformSdkInitState(params object[] senders) {
            bool pass = (bool)senders[0];
            if (!pass)
            {
                GameTools.alert("渠道初始化失败！");
            }
            else
            {
                PlatformManager.login();
            }
        }

        /// <summary>
        /// go[0] is parsed as JSON. The parsed data is forced to array type and must hold objects
        /// with host, port, name, serverid and status fields, where port and status parse as ints.
        /// </summary>
        private void onLoadWebDataComplete(object[] go)
        {
            serverModuleList.Clear();
            JsonData data = JsonUtil.ToObject(go[0].ToString());
            if (null == data) return;
            data.SetJsonType(JsonType.Array);
            if (data.Count > 0)
            { isServerBreak = false; }
            else
            {
                // An empty list leaves serverModuleList empty and raises isServerBreak for Update
                // to retry. The UI is not rebuilt.
                isServerBreak = true;
                return;
            }
            for (int i = 0; i < data.Count; i++)
            {

                JsonData temp = data[i];
                ServerModule module = new ServerModule();
                module.host = temp["host"].ToString();
                module.port = int.Parse(temp["port"].ToString());
                module.name = temp["name"].ToString();
                module.serverid = temp["serverid"].ToString();               
                module.status = int.Parse(temp["status"].ToString());
                print(module.name + "--name-----status--" + module.status);
                serverModuleList.Add(module);

            }
            // The reversal puts JSON order [A, B, C] into the list as [C, B, A], and the server
            // list is built in that order.
            serverModuleList.Reverse();
            this.initServerListData();
        }

        /// <summary>
        /// A null server is ignored, so the previous selection and labels stay. The status icon
        /// uses one sprite for 2, another for 7 and a third for any other value.
        /// </summary>
        private void showSelectServer(ServerModule server)
        {
            if (server == null)
            {
                return;
            }
            this.selectServer = server;
            this.serverLabel.text = selectServer.name;
            if(selectServer.status == 2)
              this.statusSprite.spriteName = "login_input_a3";
            else if (selectServer.status == 7)
                this.statusSprite.spriteName = "login_input_a1";
            else
                this.statusSprite.spriteName = "login_input_a2";
        }

        /// <summary>
        /// Linear search that returns the first server whose serverid matches, or null.
        /// </summary>
        private ServerModule getServerModule(string serverId)
        {
            for (int i = 0; i < serverModuleList.Count; i++)
            {
                ServerModule module = serverModuleList[i];
                if (module.serverid == serverId)
                {
                    return serverModuleList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the server grid from serverModuleList, filtered by usernameStatus. It then
        /// selects the saved server, or else a fallback, and refreshes the grid layout and scroll
        /// position.
        /// </summary>
        private void initServerListData()
        {
            currentServerId = PlayerPrefs.GetString("serverId");
            // DestroyImmediate removes the old clones at once, so Reposition below lays out only
            // the new ones.
            for (int j = 0; j < newServerItems.Count; j++)
            {
                DestroyImmediate(newServerItems[j]);
            }
            newServerItems.Clear();
            // itemSprite1 is the template for the clones. It stays hidden unless the saved server
            // is found, in which case showServerListItem makes it visible as the recent entry.
            itemSprite1.gameObject.SetActive(false);
            ServerModule module;
            ServerModule currentModule = null;
            List<ServerModule> normalModuleList = new List<ServerModule>();
            List<ServerModule> breakModuleList = new List<ServerModule>();
            List<ServerModule> testModuleList = new List<ServerModule>();
            bool isGetCurrentModule = false;
            for (int i = 0; i < serverModuleList.Count; i++)
            {
                module = serverModuleList[i];

                // common skips statuses 3 and 8, platformTest keeps only status 8, and every other
                // UserStatus keeps all servers.
                switch (usernameStatus)
                {
                    case UserStatus.common:
                        if (module.status == 3 || module.status == 8)
                        {
                            continue;
                        }
                        break;
                    case UserStatus.platformTest:
                        if (module.status != 8)
                        {
                            continue;
                        }
                        break;
                    default:
                        break;
                }

                // The buckets feed only the fallback choice below. Servers with status 3, 4 or
                // other values are listed but fall into no bucket.
                if (module.status == 1)
                {
                    normalModuleList.Add(module);
                }
                else if (module.status == 5 || module.status == 6 || module.status == 7 || module.status == 2)
                {
                    breakModuleList.Add(module);
                }
                else if (module.status == 8)
                {
                    testModuleList.Add(module);
                }

                if (module.serverid == currentServerId)
                {
                    Debug.Log("-----currentServer---------" + module.name);
                    currentModule = module;
                    isGetCurrentModule = true;
                    // The template is filled before it is cloned, but each clone is refilled right
                    // after with isRecent false, so only the template shows the recent marker.
                    this.showServerListItem(module, itemSprite1, true);
                }



                // AddChild creates a copy of the template under the grid. Each listed server gets
                // its own item, including the current one.
                GameObject item = NGUITools.AddChild(grid.gameObject, itemSprite1.gameObject);
                UISprite curItem = item.GetComponent<UISprite>();
                item.SetActive(true);
                this.showServerListItem(module, curItem);
                newServerItems.Add(item.gameObject);
            }
            // Fallback when the saved id is missing or filtered out. Non-test users get the first
            // status 1 server, else the first status 2, 5, 6 or 7 server, and platformTest users
            // get the first status 8 server. If all buckets are empty, currentModule stays null.
            if (!isGetCurrentModule)
            {
                if (usernameStatus != UserStatus.platformTest)
                {
                    if (normalModuleList.Count > 0)
                    {
                        currentServerId = normalModuleList[0].serverid;
                        currentModule = normalModuleList[0];
                    }
                    else if (breakModuleList.Count > 0)
                    {
                        currentServerId = breakModuleList[0].serverid;
                        currentModule = breakModuleList[0];
                    }
                }
                else {
                    if (testModuleList.Count > 0)
                    {
                        currentServerId = testModuleList[0].serverid;
                        currentModule = testModuleList[0];
                    }
                }

            }
            // When currentModule is null, showSelectServer keeps whatever was selected before.
            showSelectServer(currentModule);
            grid.Reposition();
            scrollView.ResetPosition();
        }

        /// <summary>
        /// Fills one list item: the name, a recent marker when isRecent is set, a new badge and
        /// sprite for status 1, a sprite for status 2, a hot badge and sprite for status 7, and a
        /// default sprite for any other status.
        /// </summary>
        private void showServerListItem(ServerModule module, UISprite itemSprite, bool isRecent = false)
        {
            var serverNameLabel = itemSprite.transform.Find("nameLabel").GetComponent<UILabel>();
            var newSprite = itemSprite.transform.Find("newSprite").GetComponent<UISprite>();
            var hotSprite = itemSprite.transform.Find("hotSprite").GetComponent<UISprite>();
            var nearlySprite = itemSprite.transform.Find("nearlySprite").GetComponent<UISprite>();
            nearlySprite.gameObject.SetActive(isRecent);
            newSprite.gameObject.SetActive(false);
            hotSprite.gameObject.SetActive(false);
            serverNameLabel.text = module.name;
            bool isCanEnter = true;
            if (module.status == 1)
            {
                newSprite.gameObject.SetActive(true);
                itemSprite.spriteName = "login_btn_qu_2";
                isCanEnter = false;
            }
            else if (module.status == 2)
            {
                isCanEnter = false;
                itemSprite.spriteName = "login_btn_qu_3";
            }
            else if(module.status == 7)
            {
                itemSprite.spriteName = "login_btn_qu_1";
                hotSprite.gameObject.SetActive(true);
            }
            else
            {
                itemSprite.spriteName = "login_btn_qu_2";
            }
            // The serverid becomes the object's name. onClickServerListItem reads this name to
            // find the module again.
            itemSprite.name = module.serverid;
            itemSprite.gameObject.SetActive(true);
        }

        /// <summary>
        /// Has no parameters. It takes the clicked object from UICamera.currentTouch and finds the
        /// server by the object's name, which showServerListItem set to its serverid.
        /// </summary>
        public void onClickServerListItem()
        {
            UISprite itemSprite = UICamera.currentTouch.current.GetComponent<UISprite>();
            ServerModule module = this.getServerModule(itemSprite.name);
            this.showSelectServer(module);
            this.onClickMask(maskClickSprite.gameObject);
        }

        /// <summary>
        /// Status 2 servers are blocked unless the user is writeNameList. A blocked attempt shows
        /// an alert and reruns initUI, which gets the user name and server list again.
        /// </summary>
        public void OnClick()
        {
            if (selectServer != null)
            {
                if (usernameStatus != UserStatus.writeNameList && selectServer.status == 2)
                {
                    GameTools.alert("服务器正在维护，请稍后重试");
                    this.initUI();
                    return;
                }

                startGame();
            }
            else
            {
                GameTools.alert("请选择服务器！");
            }
        }

        /// <summary>
        /// Logs out of the partner platform if there is one, hides the screen elements and starts
        /// the login flow over.
        /// </summary>
        private void onReloginEvent(object[] senders)
        {
            if (GameData.Instance.partnerPlatform != PlatformInfo.PLATFORM_NONE)
            {
                PlatformManager.logout();
            }

            this.playReverseEffect(null);
            this.initUI();
        }

        /// <summary>
        /// The flag is cleared before acting, so one empty list leads to exactly one scheduled
        /// initUI after 5 s or one alert message.
        /// </summary>
        void Update()
        {
            if (this.isServerBreak)
            {
                this.isServerBreak = false;
                if (tryConnectCount < 3)
                {
                    this.Invoke("initUI", 5);
                }
                else
                {
                    MessageManger.sendMessage("alert_confirm_message");
                }
            }
        }

        /// <summary>
        /// Saving serverId lets the next initServerListData mark this server as the recent one. The
        /// user-info panel and both buttons are hidden before the connection starts.
        /// </summary>
        private void startGame()
        {
            print ("++++++++++selectServer+++++++++++++++" + selectServer.name);
            if (selectServer != null) {
                PlayerPrefs.SetString ("serverId", selectServer.serverid);
                GameData.Instance.serverId = selectServer.serverid;
                GameData.Instance.serverName = selectServer.name;
            }
            userInfoBgSprite.gameObject.SetActive(false);

            changeAccountSpriteBtn.gameObject.SetActive(false);
            chanageServerSpriteBtn.gameObject.SetActive(false);

            testDelay();
        }

        /// <summary>
        /// loadServerData runs first, before the reply is parsed. From sender[0], content "1"
        /// becomes the session id, content "3" becomes the login name and status is cast to
        /// UserStatus, which falls back to common if a UnityException is caught. The login socket
        /// is then closed.
        /// </summary>
        private void loginSuccess(params object[]  sender)
        {
            loadServerData();
            try {
            var status = (sender[0] as JsonData);
               GameData.Instance.gameSetting.sessionId = status["content"]["1"].ToString();
               GameData.Instance.loginName= status["content"]["3"].ToString();
                usernameStatus = (UserStatus)(int.Parse(status["status"].ToString()));
            }
            catch(UnityException e)
            {
                Debug.LogError(e);
                usernameStatus = UserStatus.common;
            }
            ServiceManager.Instance().loginService.socketClose();
        }

        /// <summary>
        /// Stores the chosen server in GameData and opens a socket to its host and port. The reply
        /// arrives as "service_login_session", which loginSessionSuccess handles.
        /// </summary>
        private void testDelay()
        {
            if (selectServer == null)
            {
                GameTools.alert("未选择服务器！");
                return;
            }
            string host = selectServer.host;
            int port = selectServer.port;
            GameData.Instance.selectServer = selectServer;
            ServiceManager.Instance().loginService.socketConnect(host, port);
        }

        /// <summary>
        /// Enters the loader prefab first, then exits both login prefabs, which closes this screen.
        /// </summary>
        private void loginSessionSuccess(params object[]  data)
        {
            Singleton<SceneManger>.Instance.enter("prefabs/loginLoader/LoginLoaderPrefab", GameLayer.MAPLAYER.GetHashCode(), false);
            Singleton<SceneManger>.Instance.exit("prefabs/login/LoginPrefab");
            Singleton<SceneManger>.Instance.exit("prefabs/loginServer/LoginServerPrefab");
        }

        /// <summary>
        /// platId must be set before platformLogin, which starts the SDK login.
        /// </summary>
        private void onQQBtnClick(GameObject go)
        {
            GameData.Instance.platId = PlatformInfo.PLATID_QQ;
            this.platformLogin();
        }

        private void onWXBtnClick(GameObject go)
        {
            GameData.Instance.platId = PlatformInfo.PLATID_WX;
            this.platformLogin();
        }

        /// <summary>
        /// Starts the SDK login and hides the QQ/WeChat choice. The result comes back through
        /// platformSdkLoginSuccess.
        /// </summary>
        private void platformLogin()
        {
            PlatformManager.login();
            tencentSprite.gameObject.SetActive(false);
        }
    }
}
