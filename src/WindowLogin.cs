/*
 * Drives the login screen and a second "free trial" page that slides over it. Start subscribes to
 * the logout event, binds the named buttons and pre-fills any saved credentials; OnDestroy removes
 * the subscription. A login click checks both fields, calls ModelManager.OnLogin and then
 * ModelInfo.GetStoreInfo, and ends in either the ad window or the home window plus a scene unload.
 * The trial page checks a phone number, requests a trial account, and on confirmation copies the
 * returned credentials into the login fields before sliding back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UIFrameWork;
using com.sytelor;


public class WindowLogin : BaseWindow
{
    #region Variables

    [SerializeField]
    private Transform _loginTrans;
    [SerializeField]
    private TweenPosition _loginTween;
    [SerializeField]
    private UIInput _accountInput;
    [SerializeField]
    private UIInput _passwordInput;
    /// <summary>
    /// These widgets are not serialized; InitializeButtons looks each one up by its child name and
    /// leaves it null if it is not found.
    /// </summary>
    private WindowWidget _loginButton;
    private WindowWidget _freeTrialButton;
    private WindowWidget _mVRButton;
    private WindowWidget _mallButton;
    private WindowWidget _consultButton;
    [SerializeField]
    private UIToggle _rememberToggle;

    [SerializeField]
    private Transform _freeTrialTrans;
    [SerializeField]
    private TweenPosition _freeTrialsTween;
    [SerializeField]
    private UIInput _phoneInput;
    private WindowWidget _backButton;
    private WindowWidget _getFreeTrialsButton;
    #endregion

    #region Unity Methods
    protected override void SetWindowID()
    {
        ID = WindowID.WindowID_Login;
    }

    protected override void InitWindowOnAwake()
    {
        base.InitWindowOnAwake();
    }

    void Start()
    {
        // Paired with the removal in OnDestroy, so a logout closes this window only while it
        // exists.
        ModelManager.onLogoutEvent += OnCloseWindow;
        InitializeButtons();
        InitializeLoginInfo();
    }

    /// <summary>
    /// The account is always restored from the saved record, but the password and the remember
    /// toggle only when KeepPassword is set; the toggle is never cleared here.
    /// </summary>
    void InitializeLoginInfo()
    {
        if (LoginInfo.Read() != null)
        {
            _accountInput.value = LoginInfo.Read().Account;
            if (LoginInfo.Read().KeepPassword)
            {
                _passwordInput.value = LoginInfo.Read().Password;
                _rememberToggle.value = true;
            }
        }
    }
    /// <summary>
    /// Tab moves focus between the two fields. If Tab is pressed while neither field is selected,
    /// the method returns before the Enter check for that frame.
    /// </summary>
    void Update()
    {
        // tab按键切换输入框
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            if (_accountInput.isSelected)
                _passwordInput.isSelected = true;
            else if (_passwordInput.isSelected)
                _accountInput.isSelected = true;
            else
                return;
        }
        // PC登录快捷键
        if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return))
        {
            // The first Enter with no field focused only focuses the account field; a later Enter
            // submits only when both fields hold text.
            if (!_accountInput.isSelected && !_passwordInput.isSelected)
            {
                _accountInput.isSelected = true;
            }
            else if (!string.IsNullOrEmpty(_accountInput.value) && !string.IsNullOrEmpty(_passwordInput.value))
            {
                OnLoginButtonClick(_loginButton);
            }
        }
    }

    #endregion

    void InitializeButtons()
    {
        // login button
        _loginButton = GetWidget("Login_Button");
        if (_loginButton != null)
            _loginButton.OnMouseClick = OnLoginButtonClick;

        // free trial button
        _freeTrialButton = GetWidget("FreeTrials_Button");
        if (_freeTrialButton != null)
            _freeTrialButton.OnMouseClick = OnFreeTrialButtonClick;

        // mall button
        _mallButton = GetWidget("Mall_Button");
        if (_mallButton != null)
            _mallButton.OnMouseClick = OnMallButtonClick;

        // consult button
        _consultButton = GetWidget("Consult_Button");
        if (_consultButton != null)
            _consultButton.OnMouseClick = OnConsultButtonClick;

        // mvr button
        _mVRButton = GetWidget("VR_Button");
        if (_mVRButton != null)
        {
            // Only mobile platforms bind the VR button; elsewhere it is hidden and the mall and
            // consult buttons move to x = -150 and x = 150 to take the freed space.
            if (Application.isMobilePlatform)
            {
                if (_mVRButton != null)
                    _mVRButton.OnMouseClick = OnVRButtonClick;
            }
            else
            {
                _mVRButton.gameObject.SetActive(false);
                _mallButton.transform.localPosition = new Vector3(-150, 18, 0);
                _consultButton.transform.localPosition = new Vector3(150, 18, 0);
            }
        }

        // return button
        _backButton = GetWidget("Back_Button");
        if (_backButton != null)
            _backButton.OnMouseClick = OnBackButtonClick;

        // get free trial button
        _getFreeTrialsButton = GetWidget("GetFreeTrials_Button");
        if (_getFreeTrialsButton != null)
            _getFreeTrialsButton.OnMouseClick = OnGetFreeTrialButtonClick;
    }


    #region 登陆页面
    /// <summary>
    /// Empty fields stop the request with an alert. Otherwise a loading popup opens and stays until
    /// the store lookup finishes; when the store has a poster the ad window is created and the
    /// popup is not closed here.
    /// </summary>
    void OnLoginButtonClick(WindowWidget eventObj)
    {
        // 空值
        if (string.IsNullOrEmpty(_accountInput.value) || string.IsNullOrEmpty(_passwordInput.value))
        {
            PopupsManager.ShowAlert(Configuration.Prompts[PromptID.LoginInfoMissing], "知道了", null);
            return;
        }
        // 非空

        PopupsManager.ShowLoading();

        // 登陆
        ModelManager.OnLogin(_accountInput.value, _passwordInput.value, _rememberToggle.value, tokenKV =>
        {
            // Key is the success flag; on failure Value still carries an errmsg that is shown when
            // not empty, and the configured FailureLogin prompt is shown otherwise.
            if (tokenKV.Key)
            {
                // 获取门店信息
                ModelInfo.GetStoreInfo(storeKV =>
                {
                    if (storeKV.Key)
                    {
                        // The store is stored globally before choosing the next window, so either
                        // path can read it.
                        Global.Store = storeKV.Value;

                        if (storeKV.Value.HasPoster())
                        {
                            WindowManager.Instance.CreateWindow(WindowID.WindowID_Ad);
                        }
                        else
                        {
                            PopupsManager.Close();
                            CoroutineManager.Execute(UnLoadBackScene());
                        }
                    }
                    else
                    {
                        PopupsManager.Close();
                        if (!string.IsNullOrEmpty(storeKV.Value.errmsg))
                            PopupsManager.ShowAlert(storeKV.Value.errmsg, "知道了", null);
                        else
                            PopupsManager.ShowAlert(Configuration.Prompts[PromptID.FailureLogin], "知道了", null);
                    }
                }, false);
            }
            else
            {
                PopupsManager.Close();
                if (!string.IsNullOrEmpty(tokenKV.Value.errmsg))
                    PopupsManager.ShowAlert(tokenKV.Value.errmsg, "知道了", null);
                else
                    PopupsManager.ShowAlert(Configuration.Prompts[PromptID.FailureLogin], "知道了", null);
                return;
            }
        });
    }
    /// <summary>
    /// The home window is created first, then the scene at build index 3 is unloaded; the login
    /// window is closed only after the unload operation reports done.
    /// </summary>
    IEnumerator UnLoadBackScene()
    {
        WindowManager.Instance.CreateWindow(WindowID.WindowID_Home);
        AsyncOperation operation = UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(3);
        yield return operation;
        if (operation.isDone)
            WindowManager.Instance.CloseWindow(WindowID.WindowID_Login, null);
    }
    /// <summary>
    /// Both pages slide together; CloseFreeTrialsPage plays the same two tweens in reverse.
    /// </summary>
    void OnFreeTrialButtonClick(WindowWidget eventObj)
    {
        _loginTween.PlayForward();
        _freeTrialsTween.PlayForward();
    }
    /// <summary>
    /// The VR window is created only after the hide finishes, and it is given this window as
    /// LastWindow.
    /// </summary>
    void OnVRButtonClick(WindowWidget eventObj)
    {
        WindowManager.Instance.HideWindow(WindowID.WindowID_Login, () =>
        {
            WindowManager.Instance.CreateWindow(WindowID.WindowID_VR);
            WindowVR.Instance.LastWindow = this;
        });
    }
    void OnMallButtonClick(WindowWidget eventObj)
    {
        NativeManager.OpenURL("http://www.tile-mall.example/");
    }
    void OnConsultButtonClick(WindowWidget eventObj)
    {
        NativeManager.CallPhone("4000000000");
        // On iPhone and Android the message box found under the UI root as ConfirmWithoutTitle is
        // widened to 500.
        if (
         Application.platform == RuntimePlatform.IPhonePlayer ||
         Application.platform == RuntimePlatform.Android
        )
        {

            Transform go = GameUtility.FindChild(Global.UIRoot, "ConfirmWithoutTitle");
            MessageBox messageBox = go.GetComponent<MessageBox>();

            messageBox.BackgroundWidth = 500;
        }
    }

    #endregion





    #region 创建限免账户页面
    void OnGetFreeTrialButtonClick(WindowWidget eventObj)
    {
        string phoneNum = _phoneInput.value;
        if (string.IsNullOrEmpty(phoneNum))
        {
            PopupsManager.ShowToastShortTime(Configuration.Prompts[PromptID.EmptyPhone]);
            return;
        }
        else
        {
            // Both patterns must match: eleven digits, starting with 1, and a second digit from 3
            // to 8. A number whose second digit is 2 fails regPhone and shows the invalid-format
            // toast.
            Regex regEx = new Regex("^\\d{11}$");
            Regex regPhone = new Regex("^[1][3-8][0-9]{9}$");
            if (!regEx.IsMatch(phoneNum) || phoneNum.Length != 11 || !regPhone.IsMatch(phoneNum))
            {
                PopupsManager.ShowToastShortTime(Configuration.Prompts[PromptID.InvalidPhoneFormat]);
                return;
            }

            ModelInfo.OnApplyOfficialTryout("Anonymity", phoneNum, applyOfficialKV =>
            {
                if (applyOfficialKV.Key)
                {
                    // The returned tryout_name is inserted between NGUI bold and colour tags
                    // inside the alert text.
                    PopupsManager.ShowAlert(Configuration.Prompts[PromptID.SuccessApply],
                        Configuration.Prompts[PromptID.ReminderApplyAcount] +
                        "[b][FF6333]" + applyOfficialKV.Value.tryout_name + "[-][/b].\n" +
                        Configuration.Prompts[PromptID.UseHappy],
                        Configuration.Prompts[PromptID.LoginImmediatele],
                        () =>
                        {
                            // Confirming the alert clears the phone field, puts the phone number
                            // in the account field and tryout_name in the password field, then
                            // slides back to the login page.
                            _phoneInput.value = null;
                            _accountInput.value = phoneNum;
                            _passwordInput.value = applyOfficialKV.Value.tryout_name;
                            CloseFreeTrialsPage();
                        });
                }
                else
                {
                    // A failed request shows only the server's errmsg as a short toast.
                    PopupsManager.ShowToastShortTime(applyOfficialKV.Value.errmsg);
                }
            });
        }
    }
    void OnBackButtonClick(WindowWidget eventObj)
    {
        CloseFreeTrialsPage();
    }
    void CloseFreeTrialsPage()
    {
        _freeTrialsTween.PlayReverse();
        _loginTween.PlayReverse();
    }

    #endregion

    void OnCloseWindow()
    {
        WindowManager.Instance.CloseWindow(ID, null);
    }

    void OnDestroy()
    {
        ModelManager.onLogoutEvent -= OnCloseWindow;
    }
}
