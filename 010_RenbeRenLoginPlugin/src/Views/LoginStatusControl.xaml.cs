/*
 * A user control that switches between a not-logged-in panel and a logged-in panel showing the
 * user's name, email, avatar and level. BindManager subscribes to the manager's login-success and
 * logout events and renders the current state once. Those events are marshalled to the UI thread
 * before the panels change. The login and logout buttons only raise LoginRequested or
 * LogoutRequested and leave the action to the listener.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using RenbeRen.LoginPlugin.Models;
using RenbeRen.LoginPlugin.Resources;

namespace RenbeRen.LoginPlugin.Views
{
    /// <summary>
    /// 用户登录状态显示组件
    /// </summary>
    public partial class LoginStatusControl : UserControl
    {
        private LoginPluginManager? _pluginManager;

        public event EventHandler? LoginRequested;
        public event EventHandler? LogoutRequested;

        public LoginStatusControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 绑定登录管理器
        /// </summary>
        public void BindManager(LoginPluginManager manager)
        {
            _pluginManager = manager;
            
            // 订阅事件
            _pluginManager.OnLoginSuccess += OnLoginSuccess;
            _pluginManager.OnLogout += OnLogout;
            
            // 更新UI
            UpdateUI();
        }

        /// <summary>
        /// 更新UI显示状态
        /// </summary>
        public void UpdateUI()
        {
            // Before BindManager runs, the control shows the not-logged-in panel.
            if (_pluginManager == null)
            {
                ShowNotLoggedIn();
                return;
            }

            if (_pluginManager.IsLoggedIn)
            {
                // If the session or its user is null, the logged-in panel still shows, and the
                // text and avatar keep whatever they held before.
                ShowLoggedIn(_pluginManager.CurrentSession);
            }
            else
            {
                ShowNotLoggedIn();
            }
        }

        /// <summary>
        /// 显示未登录状态
        /// </summary>
        private void ShowNotLoggedIn()
        {
            NotLoggedInPanel.Visibility = Visibility.Visible;
            LoggedInPanel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 显示已登录状态
        /// </summary>
        private void ShowLoggedIn(UserSession? session)
        {
            NotLoggedInPanel.Visibility = Visibility.Collapsed;
            LoggedInPanel.Visibility = Visibility.Visible;

            if (session?.CurrentUser != null)
            {
                // NickName is preferred; Name is used when NickName is null or empty.
                UserNameText.Text = !string.IsNullOrEmpty(session.CurrentUser.NickName)
                    ? session.CurrentUser.NickName
                    : session.CurrentUser.Name;
                    
                // A null email leaves only the localized label.
                OrgText.Text = LocalizationManager.GetString("LoginStatus.EmailLabel") + (session.CurrentUser.Email ?? "");
                
                // 设置头像
                if (!string.IsNullOrEmpty(session.CurrentUser.Favicon))
                {
                    try
                    {
                        // A malformed or relative URI string makes the Uri constructor throw, and
                        // the catch then clears the avatar instead of failing.
                        AvatarImg.Source = new BitmapImage(new Uri(session.CurrentUser.Favicon));
                    }
                    catch
                    {
                        AvatarImg.Source = null;
                    }
                }
                else
                {
                    AvatarImg.Source = null;
                }
                
                // Level 2 with TrialName "Pro" gives the localized label followed by "2 (Pro)";
                // without a trial name only the label and level remain.
                string roleText = LocalizationManager.GetString("LoginStatus.LevelLabel") + session.CurrentUser.Level.ToString();
                if (!string.IsNullOrEmpty(session.CurrentUser.TrialName))
                {
                    roleText += " (" + session.CurrentUser.TrialName + ")";
                }
                RoleText.Text = roleText;
            }
        }

        /// <summary>
        /// 登录成功事件处理
        /// </summary>
        private void OnLoginSuccess(object? sender, UserSession? session)
        {
            // 切换到UI线程
            Dispatcher.Invoke(() => ShowLoggedIn(session));
        }

        /// <summary>
        /// 登出事件处理
        /// </summary>
        private void OnLogout(object? sender, EventArgs e)
        {
            // Invoke blocks the raising thread until the panel has switched.
            Dispatcher.Invoke(ShowNotLoggedIn);
        }

        private void OnLoginClick(object sender, RoutedEventArgs e)
        {
            // Only raises the event; this control makes no call to the manager.
            LoginRequested?.Invoke(this, EventArgs.Empty);
        }

        private void OnLogoutClick(object sender, RoutedEventArgs e)
        {
            LogoutRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
