/*
 * Runs the title screen and the startup chain that a tap on it starts. The chain sets up master
 * data, then downloads asset bundles after a disk-space check and confirmation, then loads common
 * atlas materials, and then routes to registration, terms or login. After login, the player goes
 * to the home scene, or to a confirmation when a battle is to be restarted. Each loading step is
 * an ILoadingIndicatorCommand whose isDone becomes true once its callbacks raise count to
 * required. A cache-clear button wipes stored data and reboots, and Start shows a dialog that
 * quits the app in flagged environments.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Jackpot;
using Sisters;
using DataModel;
using Chat;
using Daughters;
using BattleController;
using AtlasManager;

public class Title : UISceneNode
{
        [SerializeField]
        private UILabel copyRight;
        [SerializeField]
        private UILabel cacheClear;
        [SerializeField]
        private GameObject logoPlus;

        /// <summary>
        /// Blocks repeated taps while the startup chain runs; Show resets it on each new title
        /// instance.
        /// </summary>
        private bool isMoving = false;

        private ILogger logger;

        public static readonly string TitleSceneName = "Title";

        public override string Name { get { return TitleSceneName; } }

        public override UISceneAttributes Attributes { get { return UISceneAttributes.None; } }

        protected override void Awake()
        {
                base.Awake();

                // Connection and social service setup happen in Awake, before any tap can start
                // loading.
                Model.Instance.InitConnection();

                SocialServiceManager.Initialize(false);

                logger = Jackpot.Logger.Get<Title>();
        }

        protected override void OnShowing()
        {
                base.OnShowing();

                SoundManager.Instance.PlayBGM("Play_BGM_TITLE");
        }

        public override void OnBackKey()
        {
                // Back quits only on Android; elsewhere it does nothing.
                if (Platform.IsAndroid()) {
                        Application.Quit();
                }
        }

        public static void Show()
        {
                UISceneManager.Instance.AddScreen("Prefabs/Startup/Title", new TransitionFade(), CategoryEnum.Opening, delegate(GameObject go) {
                        go.GetComponent<Title>().isMoving = false;
                });
        }

        public void OnClickScreen()
        {
                if (isMoving) {
                        return;
                }

                isMoving = true;
                SoundManager.Instance.PlaySE("Play_UI_TAPSTART", null);

                // Sleep stays disabled for the whole setup and download chain and is restored just
                // before the atlas materials load.
                Screen.sleepTimeout = SleepTimeout.NeverSleep;

                var loader = new MasterSetupCommand();
                // The order matters: master data comes first, then bundles through
                // DownloadAssetBundle, then materials, with EnterNextScreen only as the last
                // callback.
                UISceneManager.Instance.ProcessLoadingIndicatorCommand(loader, () => {
                        DownloadAssetBundle(delegate() {
                                Screen.sleepTimeout = SleepTimeout.SystemSetting;
                                ReplaceAtlasTextureService.Instance.LoadMaterials(CategoryEnum.Common, EnterNextScreen);
                        });
                }, true);
        }

        void Start()
        {
                Screen.sleepTimeout = SleepTimeout.SystemSetting;
                if (DeviceInfo.Instance.LanguageCode == LanguageCode.zht) {
                        logoPlus.SetActive(true);
                }
                copyRight.text = DMUtility.GetDicMappedString("START_UP_COPYRIGHT");
                cacheClear.text = DMUtility.GetDicMappedString("START_UP_CACHE");

                // An emulator, another attached process or USB debugging each shows a dialog whose
                // close button quits the app.
                if (Platform.IsEmulator() || Platform.SubscribeAssetStateLog() || Platform.IsUsbDebuggable()) {
                        string text = string.Empty;
                        // The checks run in the same order as the condition above, so only one
                        // message is shown even when several apply.
                        if (Platform.IsEmulator()) {
                                text = DMUtility.GetDicMappedString("ERROR_DIALOG_EMULATOR_ENV");
                        } else if (Platform.SubscribeAssetStateLog()) {
                                text = DMUtility.GetDicMappedString("ERROR_DIALOG_OTHER_PROCESS_ATTACHED");
                        } else if (Platform.IsUsbDebuggable()) {
                                text = DMUtility.GetDicMappedString("ERROR_DIALOG_ENV_DEVELOPER_MODE");
                        }
                        UICommonDialog.Show(text, UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("COMMON_CLOSE"), delegate(int type) {
                                Application.Quit();
                        }, true);
                }
        }

        public void OnClickCacheClear()
        {
                UICommonDialog.Show(DMUtility.GetDicMappedString("START_UP_CACHE_CONFIRM"), UICommonDialog.ButtonStyle.Negative, DMUtility.GetDicMappedString("START_UP_CACHE_CONFIRM_NO"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("START_UP_CACHE_CONFIRM_OK"), delegate(int clicked) {
                        // Any button other than index 1 cancels without touching stored data.
                        if (clicked != 1) {
                                return;
                        }
                        // Every stored layer is wiped before the reboot: the engine cache, the
                        // resource file system, the local database file and the stored master
                        // version.
                        Caching.CleanCache();
                        ResourceManager.FormatFilesystem();

                        if (System.IO.File.Exists(LoadDB.FilePath)) {
                                System.IO.File.Delete(LoadDB.FilePath);
                        }

                        DeviceInfo.Instance.MasterVersion = -1;

                        UICommonDialog.Show(DMUtility.GetDicMappedString("START_UP_CACHE_COMPLETE"), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("START_UP_CACHE_COMPLETE_OK"), delegate(int index) {
                                // The reboot runs whichever way the completion dialog is closed.
                                RebootController.Execute(true);
                        }, true);
                });
        }

        public void OnClickGraphicsQualitySetting()
        {
                GraphicsQualitySettingDialog.Show(true);
        }

        private void DownloadAssetBundle(Action callback)
        {
                // The file list is reset and fetched again, and CleanupDownloadList keeps only the
                // entries still to be downloaded.
                BundleUrlManager.SetFileList(null);
                var downloads = ResourceManager.CleanupDownloadList(BundleUrlManager.GetFileList());
                if (downloads.Count > 0) {
                        long size = 0;
                        foreach (var name in downloads) {
                                size += ResourceManager.SizeProviderFunc(name);
                        }

                        // Free space is multiplied by 1024 before it is compared with the summed
                        // bundle sizes. E.g. 300 MB needed with 200 MB free shows the 100 MB
                        // shortfall and reboots instead of downloading.
                        long freeSpace = Platform.GetDiskFreeSpace() * 1024;
                        var readableSize = Utility.ReadableSuffixes(size, true);
                        if (freeSpace < size) {
                                string freeSpaceSize = Utility.ReadableFreeSpaceSize(size - freeSpace);
                                UICommonDialog.Show(string.Format(DMUtility.GetDicMappedString("START_UP_NOT_DOWNLOAD"), freeSpaceSize), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("START_UP_NOT_DOWNLOAD_OK"), delegate(int i) {
                                        RebootController.Execute(true);
                                }, true);
                        } else {
                                UICommonDialog.Show(string.Format(DMUtility.GetDicMappedString("START_UP_DOWNLOAD_CONFIRM"), readableSize), UICommonDialog.ButtonStyle.Positive, DMUtility.GetDicMappedString("START_UP_DOWNLOAD_CONFIRM_OK"), delegate(int i) {
                                        var downloader = new PreDownloadCommand();
                                        UISceneManager.Instance.ProcessLoadingIndicatorCommand(downloader, () => {
                                                        // The list is recomputed after PreDownloadCommand so
                                                        // LoadingStoryScreen receives only what is still
                                                        // missing.
                                                        downloads = ResourceManager.CleanupDownloadList(BundleUrlManager.GetFileList());
                                                        LoadingStoryScreen.Show(downloads, callback);
                                        }, true);
                                }, true);
                        }
                } else {
                        // With nothing to download, PreDownloadCommand still runs and callback
                        // follows directly, skipping the story screen.
                        var downloader = new PreDownloadCommand();
                        UISceneManager.Instance.ProcessLoadingIndicatorCommand(downloader, callback, true);
                }
        }

        private void EnterNextScreen()
        {
                // A person id of 0 or below means no registered player. Terms are shown with
                // EnterNextScreen as their callback, so this method runs again once they are done.
                if (DeviceInfo.Instance.PersonId <= 0) {
                        if (Model.Instance.TutorialModel.Progress == TutorialModel.ProgressEnum.InputPlayerInfo) {
                                RegisterUI.Show();
                        } else {
                                TermsCtrl.Show(TermsCtrl.Mode.Startup, new TransitionFade(), EnterNextScreen);
                        }
                } else {
                        SmartBeat.SmartBeat.setUserId(DeviceInfo.Instance.PersonId.ToString());

                        var loginPreloader = new LoginPreloadCommand();
                        UISceneManager.Instance.ProcessLoadingIndicatorCommand(loginPreloader, () => {
                                        DataLinkServiceType dataLinkServiceType = SocialServiceManager.PlatformGameService.ServiceType;

                                        //Google playでログイン取れたけど連携してない場合のみ連携促す
                                        if(dataLinkServiceType == DataLinkServiceType.google_play && !Model.Instance.D.DataLinkService.IsPersonDataLinked(dataLinkServiceType)) {
                                                EnterHomeScene(true);
                                        } else {
                                                // Other cases authenticate with the platform game
                                                // service first, then enter home without a separate
                                                // loading indicator.
                                                SocialServiceManager.PlatformGameService.Authenticate(delegate() {
                                                       EnterHomeScene(false);
                                                }, null, true);
                                        }
                        }, true);
                }
        }

        private void EnterHomeScene(bool indicator)
        {
                // With indicator set, the command runs under the loading indicator and IsRestart
                // is read afterwards; otherwise Process is called directly with a callback. Both
                // paths either ask to restart a battle or change to the home scene.
                var enterHomeSceneComm = new EnterHomeSceneCommand();

                if(indicator) {
                        UISceneManager.Instance.ProcessLoadingIndicatorCommand(enterHomeSceneComm, () => {
                                if(enterHomeSceneComm.IsRestart) {
                                        BattleRestartCtrl.ShowConfirmDialog();
                                } else {
                                        Game.Instance.ChangeScene(SceneName.Home, true);
                                }
                        }, true);
                } else {
                        enterHomeSceneComm.Process((bool isRestart) => {
                             if(isRestart) {
                                        BattleRestartCtrl.ShowConfirmDialog();
                                } else {
                                        Game.Instance.ChangeScene(SceneName.Home, true);
                                }
                        });
                }
        }
}

internal class MasterSetupCommand : ILoadingIndicatorCommand
{
        /// <summary>
        /// isDone turns true once the master data callback has raised count from 0 to the required
        /// 1.
        /// </summary>
        private long count = 0;
        private long required = 1;
        public bool isDone { get { return (required == count); } }

        public void Process()
        {
                Model.Instance.PrepareMasterData(delegate() {
                        ++count;
                });
        }
}

internal class PreDownloadCommand : ILoadingIndicatorCommand
{
        private long count = 0;
        /// <summary>
        /// Two completions are needed: the bundle download and the font load.
        /// </summary>
        private long required = 2;
        public bool isDone { get { return (required == count); } }

        private bool isDownloadFinished = false;

        public void Process()
        {
                Model.Instance.PreDownloadAssetBundles(delegate() {
                        ++count;
                        isDownloadFinished = true;
                });

                Game.Instance.Launcher.Launch(LoadFont ());
        }

        /// <summary>
        /// Waits frame by frame until the bundle download has finished, so fonts load only after
        /// it.
        /// </summary>
        IEnumerator LoadFont ()
        {
                while (!isDownloadFinished) {
                        yield return null;
                }

                Game.Instance.LocalizationFont.LoadFont(delegate() {
                        ++count;
                });
        }
}

internal class LoginPreloadCommand : ILoadingIndicatorCommand
{
        private int count = 0;
        private int required = 1;
        public bool isDone { get { return (required == count); } }

        public void Process()
        {
                Model.Instance.Login(delegate() {
                        // Chat is initialised before count rises, so once isDone is true chat
                        // initialisation has already returned.
                        ChatManager.Instance.Initialize();
                        ++count;
                }, true);
        }
}

internal class EnterHomeSceneCommand : ILoadingIndicatorCommand
{
        private int count = 0;
        private int required = 1;
        public bool isDone { get { return (required == count); } }

        private bool isRestart = false;

        public bool IsRestart {
                get {return isRestart;}
        }

        public void Process()
        {
                // Stores the restart flag before raising count, so IsRestart is already set by the
                // time isDone is true.
                Process((bool isRestart)=>{
                        this.isRestart = isRestart;
                        ++count;
                });
        }

        public void Process(Action<bool> callback = null)
        {
                // Tutorial progress and age-based technology unlocks are updated before the battle
                // restore check. callback then receives the restore call's isRestart value.
                Model.Instance.TutorialModel.UpdateProgress();
                Model.Instance.D.City.TechnologyTree.AutoUnlockTechnologiesByAge();

                Model.Instance.D.BattleService.CallRestoreBattle((bool isRestart) =>{
                        callback(isRestart);
                });
        }
}
