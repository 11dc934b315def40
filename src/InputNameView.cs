/*
 * Screen where a new player names a team and creates the role. On Start it sends
 * "guideInputNameViewOpened", finds its widgets, and fills the field with a random name that
 * passes the keyword check. Every edit, submit and OK click trims the name to a weighted length,
 * then checks it against the keyword list. Submitting only asks the server whether the name is
 * unique. OK does the same but sets isWantCreateRole, so a positive uniqueness response goes on to
 * a create-role request. A successful create closes the guide views and brings back the login
 * loader.
 */
using UnityEngine;
using System.Text;

public class InputNameView : BaseMonoBehaviour
{
    private Transform panel;
    private Transform bg;
    private UISprite commanderIcon;
    private Transform userBgIcon;
    private Transform getRandomNameButton;
    private Transform okButton;
    private UIInput inputNameField;
    private EventDelegate inputCallback;

    /// <summary>
    /// Budget in weighted units for stringLimitLength: a CJK ideograph costs 2 and any other char
    /// costs 1, so 12 allows 6 ideographs or 12 Latin letters.
    /// </summary>
    private int maxLength = 12;




    /// <summary>
    /// Set by the OK button and cleared by submit. onRoleNameConfirmResponse reads it to choose
    /// between only checking the name and also creating the role.
    /// </summary>
    private bool isWantCreateRole = false;

    // Use this for initialization
    void Start()
    {
        loadData();

    }

    private void loadData()
    {
        // Sent before the widgets are set up. GuideManagerView reacts to this message by closing
        // its battle button view and destroying its new-player battle guide.
        MessageManger.sendMessage("guideInputNameViewOpened");
        initData();
        initEvent();
        initUI();
    }

    private void initData()
    {
        panel = transform.Find("Panel");
        bg = panel.Find("bg");
        commanderIcon = bg.Find("commanderIcon").GetComponent<UISprite>();
        inputNameField = commanderIcon.transform.Find("inputNameField").GetComponent<UIInput>();

        commanderIcon.atlas = AtlasManager.getAtlasById(com.welnora.module.atlas.AtlasType.Commander, 109, "e");
        commanderIcon.spriteName = GameData.Instance.controller.getCommanderLogoName("e", 109);

        userBgIcon = bg.Find("userBgIcon");
        var getRandomNameButtonParent = bg.Find("getRandomNameButtonParent");
        getRandomNameButton = getRandomNameButtonParent.Find("getRandomNameButton");
        okButton = bg.Find("okButton");

    }

    private void initEvent()
    {
        UIEventListener.Get(getRandomNameButton.gameObject).onClick = onGetRandomNameBtnClick;
        UIEventListener.Get(okButton.gameObject).onClick = onOkBtnClick;
        inputCallback = new EventDelegate(onInputSubmit);
        inputNameField.onSubmit.Add(inputCallback);
        inputNameField.onChange.Add(new EventDelegate(onInputNameChange));
        // Responses arrive by message name, so onRoleNameConfirmResponse and onCreateRoleResponse
        // each expect a bool success flag in datas[0].
        addMessage("rele_name_confirm_response", new CallFun(onRoleNameConfirmResponse), gameObject);
        addMessage("create_role_response", new CallFun(onCreateRoleResponse), gameObject);
    }


    private void onInputNameChange()
    {
        inputNameField.value = stringLimitLength(maxLength, inputNameField.value);
    }

    private void onCreateRoleResponse(params object[] datas)
    {
        bool success = (bool)datas[0];
        if (success)
        {
            if (SceneManger.Instance.hasScene(GamePrefabPath.GuideViewPrefab01()))
            {
                SceneManger.Instance.exit(GamePrefabPath.GuideViewPrefab01());   //防止引导卡死
            }

            SceneManger.Instance.exit(GamePrefabPath.InputNameViewPrefab());   //防止引导卡死
            SceneManger.Instance.exit(GamePrefabPath.StandAloneMusicPrefab());   //防止引导卡死
            // The loader may only be hidden (GuideManagerView deactivates it before the new-player
            // guide), so it is reactivated when present rather than entered twice.
            if (SceneManger.Instance.hasScene(GamePrefabPath.LoginLoaderPrefab()))
            {
                SceneManger.Instance.getScene(GamePrefabPath.LoginLoaderPrefab()).SetActive(true);
            }
            else
            {
                SceneManger.Instance.enter(GamePrefabPath.LoginLoaderPrefab(), GameLayer.MAPLAYER.GetHashCode(), false);
            }
            
            MessageManger.sendMessage("platform_role_data");
        }
        else
        {
            GameTools.alert("创建角色失败！");
        }
    }

    private void onRoleNameConfirmResponse(params object[] datas)
    {
        bool success = (bool)datas[0];
        if (success)
        {
            if (isWantCreateRole)
            {
                // Sends the field's value as it is when the response arrives, not the value that
                // was checked.
                ServiceManager.Instance().guideService.createRoleRequest(inputNameField.value);
            }

        }
        else
        {
            GameTools.alert("您输入的名字已存在！请重新输入！");
        }
    }

    private void onInputSubmit()
    {
        onInputNameSubmit(inputNameField.gameObject);
    }
    private void onInputNameSubmit(GameObject go)
    {
        // A plain submit never creates the role, even if the OK button set this flag earlier.
        isWantCreateRole = false;
        inputNameField.value = stringLimitLength(maxLength, inputNameField.value);
        if (CheckKeyWord.Instance.checkKeyWord(inputNameField.value))
        {

            print("向服务器请求检查命名是否唯一！");
            ServiceManager.Instance().guideService.roleNameConfirmRequest(inputNameField.value);
        }
        else
        {

            GameTools.alert("您输入了非法字符！请重新输入！");
            // Passing the button object also replays its tweens, as if the player had clicked it.
            onGetRandomNameBtnClick(getRandomNameButton.gameObject);
        }
    }



    private string stringLimitLength(int maxLength, string str)
    {
        if (maxLength <= 0)
        {
            return string.Empty;
        }
        int count = 0;
        // Stops at the first char that would go over the budget, dropping it and everything after
        // it. For example, 11 Latin letters followed by an ideograph reach 13 > 12, so only the
        // letters are kept. An empty input returns empty.
        StringBuilder myStrBuilder = new StringBuilder(str.Length);
        for (int i = 0; i < str.Length; i++)
        {

            if (isChineseWord(str[i]))
            {
                count += 2;
            }
            else
            {
                count++;
            }
            if (count > maxLength)
            {
                break;
            }
            myStrBuilder.Append(str[i]);

        }
        return myStrBuilder.ToString();
    }


    /// <summary>
    /// 是否是中文字符
    /// </summary>
    /// <param name="c"></param>
    /// <returns></returns>
    private bool isChineseWord(char c)
    {
        // Code points 0x4E00 to 0x9FBB count as Chinese and cost 2 units in stringLimitLength.
        if (c >= 0x4e00 && c <= 0x9fbb)
        {
            return true;
        }
        return false;
    }

    private void initUI()
    {
        inputNameField.value = getRandomChineseName();

    }


    private string getRandomChineseName()
    {
        string name = ChineseNameCreator.getRandomChineseName();

        if (CheckKeyWord.Instance.checkKeyWord(name))
        {
            return name;
        }
        // Draws again, recursively, until the keyword check accepts a name.
        return getRandomChineseName();
    }
    /// <summary>
    /// /确定按钮
    /// </summary>
    /// <param name="go"></param>
    private void onOkBtnClick(GameObject go)
    {
        // Set before validation, so the confirm response made by this click leads to role
        // creation.
        isWantCreateRole = true;
        inputNameField.value = stringLimitLength(maxLength, inputNameField.value);
        if (!CheckKeyWord.Instance.checkKeyWord(inputNameField.value))
        {
            GameTools.alert("您输入了非法字符！请重新输入！");
            onGetRandomNameBtnClick(getRandomNameButton.gameObject);
            return;
        }
        // Runs after the keyword check, so an illegal name is replaced by a random one before
        // emptiness is looked at.
        if (string.IsNullOrEmpty(inputNameField.value))
        {
            GameTools.alert("请输入您的战队名字！");
            return;
        }
        ServiceManager.Instance().guideService.roleNameConfirmRequest(inputNameField.value);
    }

    private void onGetRandomNameBtnClick(GameObject go)
    {
       
        inputNameField.value = getRandomChineseName();
        // Resets and replays every UITweener on the given object, so repeated clicks animate from
        // the start each time.
        UITweener[] tweeners = go.GetComponents<UITweener>();
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].ResetToBeginning();
            tweeners[i].PlayForward();
        }
    }
}
