/*
 * Shows a panel where a user name is typed, prefilled from the last saved name, and passes the
 * entered name to the caller's callback when the button is clicked or the field is submitted.
 * loadData is the entry point: it caches the child references once, restarts the panel's tween,
 * rebinds the events and refills the field.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Text;

namespace com.welnora.view.login
{
    public class InputUsernamePanel : MonoBehaviour
    {

        private Action<String> onLogin;

        private Transform loginBtn;

        private UIInput inputField;

        private bool isInitedData;

        private UITweener tween;

        public InputUsernamePanel()
        {

        }

        /// <summary>
        /// Can be called again: the new callback replaces the old one, and initEvent clears
        /// onSubmit before adding, so submit handlers do not pile up.
        /// </summary>
        public void loadData(Action<String> onLogin)
        {
            if (!isInitedData)
            {
                initData();
            }

            this.onLogin = onLogin;
            this.gameObject.SetActive(true);
            this.tween.ResetToBeginning();
            this.tween.PlayForward();
            this.initEvent();
            this.initUI();
        }


        private void initData()
        {
            isInitedData = true;
            inputField = transform.Find("Input Field").GetComponent<UIInput>();
            loginBtn = transform.Find("loginBtn");
            tween = gameObject.GetComponent<UITweener>();
        }

        private void initUI()
        {
            // The default text stays only when no name is saved; names are stored URL-escaped by
            // onLoginBtnClick, so they are unescaped here.
            inputField.value = "welcome";
            var userName = WWW.UnEscapeURL(PlayerPrefs.GetString("userName"));
            if (!string.IsNullOrEmpty(userName))
            {
                inputField.value = userName;
            }
            // Selecting the field waits for the end of the frame in the coroutine, and happens
            // only in the Windows editor.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                this.StartCoroutine(selectInputFieldCoroutine());
            }
        }

        private IEnumerator selectInputFieldCoroutine()
        {
            yield return new WaitForEndOfFrame();
            UICamera.selectedObject = inputField.gameObject;
        }

        private void initEvent()
        {
            UIEventListener.Get(loginBtn.gameObject).onClick = onLoginBtnClick;
            inputField.onSubmit.Clear();
            inputField.onSubmit.Add(new EventDelegate(delegate
            {
                onLoginBtnClick(null);
            }));
        }

        private void onLoginBtnClick(GameObject go)
        {
            this.gameObject.SetActive(false);
            // The trimmed name is escaped for storage, but the callback gets the untrimmed field
            // text.
            String value = WWW.EscapeURL(inputField.value.Trim());
            PlayerPrefs.SetString("userName", value);
            if (onLogin != null)
            {
                onLogin(inputField.value);
            }
        }

    }
}
