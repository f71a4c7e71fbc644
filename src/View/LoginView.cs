/*
 * Collects credentials and a server choice for login. The mediator calls Init to prefill the form,
 * and the input listeners mirror field text into cached strings that gate the login button. A
 * click sends the server index and the fields' current text through OnLoginClick, Tab moves focus
 * between the fields and Escape raises BackSignal.
 */
using System.Collections.Generic;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class LoginView : ScreenView
    {
        public Signal BackSignal = new Signal();

        [SerializeField]
        [FormerlySerializedAs("BtnLogin")]
        private Button _btnLogin;

        [SerializeField]
        [FormerlySerializedAs("InputPassword")]
        private InputField _inputPassword;

        [SerializeField]
        [FormerlySerializedAs("InputUsername")]
        private InputField _inputUsername;

        /// <summary>
        /// Arguments are server index, username and password, in that order.
        /// </summary>
        public Signal<int, string, string> OnLoginClick = new Signal<int, string, string>();
        private string _password = string.Empty;

        [SerializeField]
        private UnityEngine.UI.Dropdown _serverSelector;

        [SerializeField]
        private Text _txtBuildVersion;

        private string _username = string.Empty;

        protected override void Start()
        {
            base.Start();

            _btnLogin.onClick.AddListener(OnClick);
            _inputPassword.onValueChanged.AddListener(OnPasswordChanged);
            _inputUsername.onValueChanged.AddListener(OnUsernameChanged);
        }

        protected override void OnDestroy()
        {
            _btnLogin.onClick.RemoveListener(OnClick);
            _inputPassword.onValueChanged.RemoveListener(OnPasswordChanged);
            _inputUsername.onValueChanged.RemoveListener(OnUsernameChanged);

            base.OnDestroy();
        }

        /// <summary>
        /// serverId is used as a position in serverList, since the dropdown value picks an option
        /// by index; only the username is prefilled.
        /// </summary>
        public void Init(string username, int serverId, string[] serverList, string build)
        {
            _inputUsername.text = username;
            _username = username;

            var options = new List<UnityEngine.UI.Dropdown.OptionData>();
			foreach (var server in serverList) 
			{
				options.Add(new UnityEngine.UI.Dropdown.OptionData(server));
			}
			_serverSelector.options = options;
            _serverSelector.value = serverId;

            _txtBuildVersion.text = build;

            // The button state is recomputed because _username was set directly rather than
            // through OnUsernameChanged.
            CheckInput();
        }

        protected void Update()
        {
            // Tab is read on release and Escape on press, so Escape is ignored on a frame in which
            // Tab is released.
            if (Input.GetKeyUp(KeyCode.Tab))
            {
                if (_inputUsername.isFocused)
                {
                    // From the username field focus moves to the password; from the password or
                    // from no focus it moves to the username.
                    _inputPassword.Select();
                }
                else
                {
                    _inputUsername.Select();
                }
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                BackSignal.Dispatch();
            }
        }

        private void CheckInput()
        {
            // Needs a password of at least 4 characters and a username of at least 3: "abc" with
            // "abcd" passes, but "ab" does not.
            _btnLogin.interactable = _password.Length > 3 && _username.Length > 2;
        }

        public void Reset()
        {
            _btnLogin.interactable = false;
            _password = string.Empty;
            _username = string.Empty;

            _inputPassword.text = _password;
            _inputUsername.text = _username;
        }

        public void OnClick()
        {
            // Reads the input fields directly, not the cached strings.
            OnLoginClick.Dispatch(_serverSelector.value, _inputUsername.text, _inputPassword.text);
        }

        public void OnPasswordChanged(string input)
        {
            _password = input;
            CheckInput();
        }

        private void OnUsernameChanged(string input)
        {
            _username = input;
            CheckInput();
        }
    }
}
