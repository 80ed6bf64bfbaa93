/*
 * Wraps the Wwise-based Sound singleton behind a MonoBehaviour that Initialize creates together
 * with a separate listener object. Both objects survive scene loads until CleanOnReboot destroys
 * them and lets Initialize run again, and Instance throws until Initialize has finished. BGM calls
 * record the playing event in curBgmName so StopBGM can post its paired stop event. PlayBGM and
 * PlaySE are skipped while the static CanPlaySound is false. Most wrapper calls catch exceptions
 * and log them as warnings, but the volume setters throw for values outside 0 to 100.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Jackpot;

public class BuiltInSoundBank : MonoBehaviour
{
}

public class SoundManager : MonoBehaviour
{
        public const float MinVolume = 0f;
        public const float MaxVolume = 100f;
        const float AwayDistance = 10000f;//x4など処理が重くならなそうで、論理的に問題なさそうな値
        static SoundManager instance;
        static GameObject managerGo;
        static GameObject listenerGo;
        /// <summary>
        /// isAwayListener and stashDistance together remember the listener height to restore after
        /// SetAwayListenerDistance.
        /// </summary>
        bool isAwayListener = false;
        float stashDistance;

        /// <summary>
        /// Empty means no BGM is recorded as playing; every stop path resets it to empty.
        /// </summary>
        string curBgmName = string.Empty;

        [SerializeField]
        private float Distance = 200f;
        [SerializeField]
        private Quaternion Rotation = Quaternion.Euler(30, 45, 0);

        public static readonly string InitBank = "Init.bnk";
        /// <summary>
        /// Maps bank file names to the event names each bank holds.
        /// </summary>
        public static readonly Dictionary<string, List<string>> BuiltInSounds = new Dictionary<string, List<string>>{
                { "PRE.bnk", new List<string>{"Play_BGM_TITLE", "Stop_BGM_TITLE", "SYSTEM_SE_ALLSTOP", "Play_UI_TAPSTART"}},
                { "PRE_02.bnk", new List<string>{"Play_UI_DECIDE", "Play_UI_CANCEL", "Play_UI_SWIPE", "Play_UI_DIALOG", "Play_UI_TOGGLE"}},
        };

        public static readonly float HOME_LISTENER_DISTANCE = 200f;
        public static readonly float BATTLE_LISTENER_DISTANCE = 1000f;

        /// <summary>
        /// Set only at the end of Initialize and cleared by CleanOnReboot; Instance checks this
        /// flag rather than instance.
        /// </summary>
        private static bool isCreated = false;

        public static SoundManager Instance {
                get {
                        if (!isCreated) {
                                throw new UnityException("call Initialize() before use this instance");
                        }
                        return instance;
                }
        }

        /// <summary>
        /// Static and not reset by CleanOnReboot, so its value carries across a reboot of the sound
        /// objects.
        /// </summary>
        private static bool canPlaySound = true;
        public static bool CanPlaySound {
                get { return canPlaySound; }
                set { canPlaySound = value; }
        }

        public string CurBgmName {
                get {return curBgmName;}
        }

        public static void Initialize(Jackpot.Wwise.Sound.BankListResoponseDelegate d)
        {
                // The wrapper is initialised before any object is created, and d is passed
                // straight to it.
                Jackpot.Wwise.Sound.Instance.Initialize(d);

                var soundObj = new GameObject("SoundManager");
                SoundManager.managerGo = soundObj;
                instance = soundObj.AddComponent<SoundManager>();
                // DontDestroyOnLoad keeps the manager and listener alive across scene changes;
                // only CleanOnReboot removes them.
                DontDestroyOnLoad(soundObj);

                var listenerObj = new GameObject("SoundListener");
                listenerObj.AddComponent<AkAudioListener>();
                SoundManager.listenerGo = listenerObj;
                DontDestroyOnLoad(listenerObj);

                // Device settings can mute a category at startup by setting its volume to 0 in the
                // wrapper.
                if (!DeviceInfo.Instance.CanPlayBgm) {
                        Jackpot.Wwise.Sound.Instance.SetBGMVolume(0f);
                }

                if (!DeviceInfo.Instance.CanPlaySe) {
                        Jackpot.Wwise.Sound.Instance.SetSEVolume(0f);
                }

                if (!DeviceInfo.Instance.CanPlayVoice) {
                        Jackpot.Wwise.Sound.Instance.SetVoiceVolume(0f);
                }

                // Set last, so Instance still throws if any step above throws.
                isCreated = true;
        }

        public static void CleanOnReboot()
        {
                // Stopping and unloading run even when Initialize was never called; only the
                // object teardown depends on isCreated.
                Jackpot.Wwise.Sound.Instance.StopAllEvent();
                Jackpot.Wwise.Sound.Instance.UnloadAllBank();

                //destory sound obj
                if (isCreated) {
                        GameObject.Destroy(listenerGo);
                        GameObject.Destroy(managerGo);
                        instance = null;
                        isCreated = false;
                }
        }


        public static void UnloadAllBank()
        {
                Jackpot.Wwise.Sound.Instance.UnloadAllBank();
        }

        /// <summary>
        /// Re-places the listener every frame so it follows the main camera; a changed Distance
        /// takes effect here on the next frame.
        /// </summary>
        void Update()
        {
                if (listenerGo != null) {
                        SetListenerPoint(listenerGo.transform, Distance, 0f);
                }
        }

        public void StopAllSEEvents()
        {
                try {
                        // Posts the all-stop event on the manager object; unlike PlaySE, it is not
                        // blocked by CanPlaySound.
                        Jackpot.Wwise.Sound.Instance.PlaySE("SYSTEM_SE_ALLSTOP", gameObject);
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// BGMを再生
        /// </summary>
        public void PlayBGM(string eventName)
        {
                if (!CanPlaySound) {
                        return;
                }

                try {
                        Jackpot.Wwise.Sound.Instance.PlayBGM(eventName, gameObject);
                        // Recorded only after the wrapper call returns, so a throwing call leaves
                        // the previous name in place.
                        curBgmName = eventName;

                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// BGMを再生終了
        /// </summary>
        public void StopBGM(bool isForce = false)
        {
                // Known BGM events are stopped by posting their paired stop event. E.g. with
                // Play_BGM_WORLDMAP recorded, Stop_BGM_WORLDMAP is posted and the name is cleared.
                // Forced stops and unlisted names go to the wrapper's StopBGM instead.
                string stop_name = GetStopBGMEventName();
                if(!isForce && stop_name != null) {
                        PlayBGM(stop_name);
                        // PlayBGM records the stop event as current, so the name is cleared again
                        // here; this also happens when CanPlaySound made PlayBGM return early.
                        curBgmName = string.Empty;
                        return;
                }

            try {
                        Jackpot.Wwise.Sound.Instance.StopBGM();
                        curBgmName = string.Empty;
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// BGMを一時停止
        /// </summary>
        public void PauseBGM()
        {
                try {
                        Jackpot.Wwise.Sound.Instance.PauseBGM();
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// BGMの一時停止解除
        /// </summary>
        public void ResumeBGM()
        {
                try {
                        Jackpot.Wwise.Sound.Instance.ResumeBGM();
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// BGMのリソース読み込み
        /// </summary>
        public void PreloadBGM(string bankName)
        {
                try {
                        Jackpot.Wwise.Sound.Instance.PreloadBGM(bankName);
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// BGMのリソース解放
        /// </summary>
        public void UnloadBGM(string bankName)
        {
                try {
                        Jackpot.Wwise.Sound.Instance.UnloadBGM(bankName);
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        public void UnloadAllBGM()
        {
                try {
                        Jackpot.Wwise.Sound.Instance.UnloadBGMList();
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        public bool IsPlayBGM(string eventName)
        {
                // Nothing recorded means nothing counts as playing, even when eventName is empty.
                if (curBgmName == string.Empty) {
                        return false;
                }

                if (eventName != curBgmName) {
                        return false;
                }

                return true;
        }

        /// <summary>
        /// Returns null for no recorded BGM or for any name without a listed pair, which makes
        /// StopBGM fall back to the wrapper.
        /// </summary>
        private string GetStopBGMEventName()
        {
                if (string.IsNullOrEmpty(curBgmName)) {
                        return null;
                }

                switch (curBgmName) {
                case "Play_BGM_TITLE":
                        return "Stop_BGM_TITLE";
                case "Play_BGM_NAISEI_AGE_1":
                        return "Stop_BGM_NAISEI_AGE_1";
                case "Play_BGM_NAISEI_AGE_2":
                        return "Stop_BGM_NAISEI_AGE_2";
                case "Play_BGM_NAISEI_AGE_3":
                        return "Stop_BGM_NAISEI_AGE_3";
                case "Play_BGM_NAISEI_AGE_4":
                        return "Stop_BGM_NAISEI_AGE_4";
                case "Play_BGM_WORLDMAP":
                        return "Stop_BGM_WORLDMAP";
                case "Play_BGM_BATTLE_A":
                        return "Stop_BGM_BATTLE_A";
                default:
                        return null;
                }
        }

        /// <summary>
        /// SEを再生 別の3Dポイントから音を鳴らしたい場合にはgameObjectに対象を指定して下さい
        /// </summary>
        public void PlaySE(string eventName, GameObject targetObject = null)
        {
                if (!CanPlaySound) {
                        return;
                }

                // Without a target, the manager object is the emitter, so the sound plays from its
                // position.
                if (targetObject == null) {
                        targetObject = gameObject;
                }

                try {
                        Jackpot.Wwise.Sound.Instance.PlaySE(eventName, targetObject);
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// SEを停止
        /// </summary>
        public void StopSE(string eventName)
        {
                try {
                        Jackpot.Wwise.Sound.Instance.StopSE(eventName);
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// SEのリソース読み込み
        /// </summary>
        public void PreloadSE(string bankName)
        {
                try {
                        Jackpot.Wwise.Sound.Instance.PreloadSE(bankName);
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// SEのリソース解放
        /// </summary>
        public void UnloadSE(string bankName)
        {
                try {
                        Jackpot.Wwise.Sound.Instance.UnloadSE(bankName);
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        public void UnloadAllSE()
        {
                try {
                        Jackpot.Wwise.Sound.Instance.UnloadSEList();
                } catch (Exception e) {
                        Debug.LogWarning(e);
                }
        }

        /// <summary>
        /// SEのボリュームを変更
        /// </summary>
        public void SetSEVolume(float volume)
        {
                // Accepts 0 to 100 inclusive; e.g. 100 passes, while 100.5 throws before reaching
                // the wrapper. The BGM and voice setters below use the same check.
                if (MinVolume > volume || MaxVolume < volume) {
                        throw new UnityException("volume Value was OutOfRange");
                }
                Jackpot.Wwise.Sound.Instance.SetSEVolume(volume);
        }

        /// <summary>
        /// BGMのボリュームを変更
        /// </summary>
        public void SetBGMVolume(float volume)
        {
                if (MinVolume > volume || MaxVolume < volume) {
                        throw new UnityException("volume Value was OutOfRange");
                }
                Jackpot.Wwise.Sound.Instance.SetBGMVolume(volume);
        }

        /// <summary>
        /// Voiceのボリュームを変更
        /// </summary>
        public void SetVoiceVolume(float volume)
        {
                if (MinVolume > volume || MaxVolume < volume) {
                        throw new UnityException("volume Value was OutOfRange");
                }
                Jackpot.Wwise.Sound.Instance.SetVoiceVolume(volume);
        }

        /// <summary>
        /// 音量レベルを設定
        /// </summary>
        public void SetDistanceLevel(float distance, float minDistance, float maxDistance)
        {
                // Maps distance linearly onto a 0 to 100 RTPC value: full volume at or below
                // minDistance, silence at or beyond maxDistance. E.g. min 100, max 500 and
                // distance 200 give step 0.25 and level 75. When min equals max, one of the first
                // two branches always applies, so the division never uses zero.
                float level = 0f;
                float step = 0f;

                float maxRangeDis = maxDistance - minDistance;

                if (distance <= minDistance) {
                        level = MaxVolume;

                } else if (distance >= maxDistance) {
                        level = MinVolume;

                } else {
                        step = (distance - minDistance) / maxRangeDis;
                        level = (1f - step) * MaxVolume;
                }

                AkSoundEngine.SetRTPCValue("SET_3DSOUND_VEL", level);
        }

				public void SetTownSoundLevel (bool isOn)
				{
						// The town-sound RTPC is only ever set to full or to zero.
						float levelValue = isOn ? MaxVolume : MinVolume;
						AkSoundEngine.SetRTPCValue("SET_TOWNSOUND_VEL", levelValue);
				}

        /// <summary>
        /// Listenerの距離を変更
        /// </summary>
        public void SetListenerDistance(float distance)
        {
                // Applies the new height immediately instead of waiting for the next Update.
                Distance = distance;

                if (listenerGo != null) {
                        SetListenerPoint(listenerGo.transform, Distance, 0f);
                }
        }

        void OnDrawGizmos()
        {
                // Editor debug drawing of the listener's position and of a line from it to the
                // main camera.
                if (listenerGo != null) {
                        Gizmos.color = Color.cyan * 0.8f;
                        Gizmos.DrawWireSphere(listenerGo.transform.position, 50f);

                        Gizmos.color = Color.cyan;
                        Gizmos.DrawWireSphere(listenerGo.transform.position, 2.5f);
                        Gizmos.DrawWireSphere(listenerGo.transform.position, MaxVolume);
                        Gizmos.DrawLine(listenerGo.transform.position + Vector3.up * MaxVolume, listenerGo.transform.position - Vector3.up * MaxVolume);
                        Gizmos.DrawIcon(listenerGo.transform.position, "listener_icon");
                        Gizmos.DrawLine(listenerGo.transform.position + listenerGo.transform.forward * 40, Camera.main.transform.position);
                }
        }

        /// <summary>
        /// リスナーの位置を設定
        /// </summary>
        private void SetListenerPoint(Transform aTrn, float distance, float flatY = 0f)
        {
                // Intersects the camera's forward ray with the horizontal plane y = flatY, where
                // mag is how far along forward that plane lies. E.g. a camera at y 50 with
                // forward.y of -0.5 gives mag 100.
                float differY = flatY - Camera.main.transform.position.y;
                float forwardY = Camera.main.transform.forward.y;
                // A forward y within 0.01 of zero is pushed to plus or minus 0.01 so the division
                // never uses zero; exactly 0 becomes -0.01.
                if (forwardY < 0.01f && forwardY > 0f) {
                        forwardY = 0.01f;
                }
                if (forwardY > -0.01f && forwardY <= 0f) {
                        forwardY = -0.01f;
                }
                float mag = differY / forwardY;

                aTrn.position = Camera.main.transform.position + Camera.main.transform.forward * mag;
                // Only x and z come from the intersection; the listener's height is replaced by
                // distance.
                aTrn.position = new Vector3(aTrn.position.x, distance, aTrn.position.z);
                aTrn.transform.rotation = Rotation;
        }


        /// <summary>
        /// リスナーの距離を遠くに持っていく
        /// </summary>
        public void SetAwayListenerDistance()
        {
                // Moves the listener only by changing Distance; Update applies the far height on
                // the next frame.
                stashDistance = Distance;
                Distance = AwayDistance;
                isAwayListener = true;
        }

        /// <summary>
        /// リスナーの距離を元に戻す
        /// </summary>
        public void SetComebackListenerDistance()
        {
                // Restores only after an away call, so calling this alone leaves Distance
                // unchanged.
                if (isAwayListener) {
                        isAwayListener = false;
                        Distance = stashDistance;
                }
        }
}
