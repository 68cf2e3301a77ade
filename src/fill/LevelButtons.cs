/*
 * Wires each level button of one mode. A click plays the sound, stores the mode and the 1-based
 * level in GameManager, loads StageSelect and then runs the boot-time interstitial step. Each
 * level's completed count is shown against GameConst.MaxStage, with the complete image shown only
 * when the level is full. The three arrays are read by the same index, so the text and image
 * arrays need at least as many entries as the button array.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Belravio;


namespace fill {
    public class LevelButtons : MonoBehaviour {
        #region PrivateFields

        [SerializeField]
        StageMode stageMode = 0;
        [SerializeField]
        GameObject[] objButtonLevels = null;
        [SerializeField]
        GameObject[] objTextCompleteCounts = null;
        [SerializeField]
        GameObject[] objImageCompletes = null;

        static readonly string SecondOrAfterTimeBoot = "SecondOrAfterTimeBoot";

        #endregion

        #region PrivateMethods

        // Use this for initialization
        void Start () {
            for (int i = 0; i < objButtonLevels.Length; i++) {
                // A fresh local on each pass lets every closure keep its own level; index 0
                // becomes level 1.
                int level = i + 1;
                GameObject objButtonLevel = objButtonLevels[i];
                Button buttonLevel = objButtonLevel.GetComponent<Button> ();
                // Clears runtime listeners already on the button, so handlers do not pile up
                // before this one is added.
                buttonLevel.onClick.RemoveAllListeners ();
                buttonLevel.onClick.AddListener (() => {
                    SoundManager.Instance.PlaySE ("se_select");
                    GameManager.Instance.PlayStageMode = stageMode;
                    GameManager.Instance.PlayStageLevel = level;
                    SceneManager.LoadScene ("StageSelect");
                    // Runs after LoadScene, which in Unity finishes loading on a later frame, so
                    // this call still executes.
                    ShowBootTimeInterstitialTop ();
                });
                GameObject objTextCompleteCount = objTextCompleteCounts[i];

                int completeCount = stageMode.GetCompleteCount (level);
                objTextCompleteCount.GetComponent<Text> ().text = string.Format ("{0} / {1}", completeCount, GameConst.MaxStage);

                if (completeCount >= GameConst.MaxStage) {
                    objImageCompletes[i].SetActive (true);
                } else {
                    objImageCompletes[i].SetActive (false);
                }
            }
        }

        /// <summary>
        /// アプリ初回起動時後にインタースティシャルと広告付き復帰で起動した時に再度広告を表示しない対応
        /// </summary>
        void ShowBootTimeInterstitialTop()
        {
            // When the stored flag is false, this counts as the first boot. It sets the flag,
            // enables resume interstitials and returns without an ad. Every later call shows the
            // boot-time interstitial and enables resume interstitials when it closes.
            bool isFirstBootTime = !PlayerPrefHelper.GetBool(SecondOrAfterTimeBoot);

            if (isFirstBootTime)
            {
                PlayerPrefHelper.SetBool(SecondOrAfterTimeBoot, true);

                AdManager.EnableInterstitialTopByResume = true;

                return;
            }

            AdSwitcher.ShowBootTimeInterstitialTop((config, result, skip) => OnCloseInterstitialTop(config, result, skip));
        }

        /// <summary>
        /// アプリ初回起動時後にインタースティシャルと広告付き復帰で起動した時に再度広告を表示しない対応
        /// </summary>
        void OnCloseInterstitialTop(AdConfig config, bool result, bool skip)
        {
            // Ignores config, result and skip, so resume interstitials are enabled whatever the
            // ad's outcome.
            AdManager.EnableInterstitialTopByResume = true;
        }

        #endregion
    }
} //namespace fill
